/*
 * Loads the second toolbar tab's markup and, outside the designer, binds it to the shared
 * App.MainModel.
 */
using System.Runtime.Loader;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.VisualTree;

namespace DiagramDesigner.Views;

public partial class ApplicationToolbarTab2View : UserControl
{
    public ApplicationToolbarTab2View()
    {
        InitializeComponent();
        // This comes after InitializeComponent, so the model replaces any data context the markup
        // set.
        if (!Avalonia.Controls.Design.IsDesignMode)
            DataContext = App.MainModel;
    }
}
