/*
 * Loads this control's XAML layout, then, outside design mode, uses the application's shared main
 * model as its data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using System.Reactive;

namespace DiagramDesigner.Views
{
    public class ApplicationToolbarTab2View : UserControl
    {
        public ApplicationToolbarTab2View()
        {
            InitializeComponent();
            // The designer skips the model assignment, so the control shows no bound data there.
            if (Design.IsDesignMode)
            {
                return;
            }
            DataContext = App.MainModel;
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
