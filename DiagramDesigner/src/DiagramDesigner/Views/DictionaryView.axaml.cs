/*
 * Edits dictionary rows: InitializeComponent loads the markup and finds the named controls, and
 * the click handlers pass add and delete requests to the view model taken from DataContext.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using DiagramDesigner.ViewModels;

namespace DiagramDesigner.Views
{
    public class DictionaryView : UserControl
    {

        /// <summary>
        /// Taken from DataContext on the first click, then reused by both handlers.
        /// </summary>
        private DictionaryViewModel? ThisModel;

        internal Button? ButAddRow;
        internal Button? ButDeleteRow;
        internal DataGrid? MainGrid;

        public DictionaryView()
        {
            InitializeComponent();
        }

        private void ButAddRow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ThisModel ??= DataContext as DictionaryViewModel;
                ThisModel.AddRow();
            }
            catch (Exception ex)
            {

            }
        }

        private void ButDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ThisModel ??= DataContext as DictionaryViewModel;

                // No selection, or a selected item of another type, passes null.
                ThisModel.DeleteRow(MainGrid.SelectedItem as MutableKeyValuePair);

            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// With loadXaml false the markup is skipped, but the named controls are still looked up.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            ButAddRow = this.FindNameScope()?.Find<Button>("ButAddRow");
            ButDeleteRow = this.FindNameScope()?.Find<Button>("ButDeleteRow");
            MainGrid = this.FindNameScope()?.Find<DataGrid>("MainGrid");
        }
    }
}
