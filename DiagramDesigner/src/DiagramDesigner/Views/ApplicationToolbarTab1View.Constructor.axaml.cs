/*
 * Code-behind for a toolbar tab: outside the designer it binds to the shared application model,
 * and a menu click opens a recent project.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Platform;
using Avalonia.Interactivity;

namespace DiagramDesigner.Views
{
    public partial class ApplicationToolbarTab1View : UserControl
    {

        static Action<object> bar;

        public ApplicationToolbarTab1View()
        {
            InitializeComponent();

            // In the designer preview the control stays unbound from App.MainModel.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            DataContext = App.MainModel;


        }

		private void LastTenProjects_Click(object sender, RoutedEventArgs e)
		{
            // The clicked item's DataContext, turned into a string, is the file name to open; a
            // null model skips the call.
            if (e.Source is MenuItem lmi)
                App.MainModel?.OpenFromFileName($"{lmi.DataContext}");
		}
    }
}
