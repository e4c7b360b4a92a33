/*
 * Code-behind for a control that edits a grid of diagram arguments. The first Loaded event caches
 * the owning window and the view model, then fills the suggestion list. From then on the handlers
 * read that cached state to filter variable names by the typed text, append a chosen variable to
 * the selected argument's expression, open an expression editor dialog, delete a row, or save and
 * close the window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using DiagramDesigner.Models;
using ToolboxDesigner;
using ToolboxDesigner.Core;
using ToolboxDesigner.Windows;

namespace DiagramDesigner.Views
{
    public class RobotEditArgumentView : UserControl
    {
        private Window ParentWindow;
        private ViewModels.RobotEditArgumentViewModel ThisModel;
        internal Button butAddRow;
        internal Button butDeleteRow;
        internal AutoCompleteBox comboInsertVariable;
        internal DataGrid argumentsDataGrid;
        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree, so this flag keeps the
        /// window and model lookup and the first list fill to a single run.
        /// </summary>
        bool IsFirstLoaded = true;

        public RobotEditArgumentView()
        {
            InitializeComponent();
            // In the designer no view model exists, so Loaded is never hooked and no lookups run.
            if (Design.IsDesignMode)
            {
                return;
            }
            this.Loaded += UserControl_Loaded;
        }

        private void UserControl_Loaded(object? sender, RoutedEventArgs e)
        {
            if (IsFirstLoaded)
            {
                if (ParentWindow == null)
                {
                    ParentWindow = this.FindParent<Window>();
                }
                if (ThisModel == null)
                {
                    ThisModel = this.DataContext as ViewModels.RobotEditArgumentViewModel;
                }
                // Runs with the box text empty or null, so every variable from
                // ListCurrentVariables is copied into the filtered list.
                FillFilteredListCurrentVariables();
                IsFirstLoaded = false;
            }
        }

        private void ButtonClose_Click(object? sender, RoutedEventArgs e)
        {
            if (ParentWindow != null)
            {
                ParentWindow.Close();
            }
        }

        private void ButtonSave_Click(object? sender, RoutedEventArgs e)
        {
            ThisModel?.Save();
            if (ParentWindow != null)
            {
                ParentWindow.Close();
            }
        }

        private void butDeleteRow_Click(object? sender, RoutedEventArgs e)
        {
            try
            {
                // Only the first selected row is passed to the model, even when several rows are
                // selected.
                if (argumentsDataGrid.SelectedItems.Count == 0) { return; }
                object? obj = argumentsDataGrid.SelectedItems[0];
                ThisModel?.Delete(obj);
            }
            catch { }
        }

        private void comboInsertVariable_KeyUp(object? sender, Avalonia.Input.KeyEventArgs e)
        {
            FillFilteredListCurrentVariables();
        }

        private void FillFilteredListCurrentVariables()
        {
            try
            {
                // The filtered collection is cleared and rebuilt on each call rather than patched.
                // The match is a case-insensitive substring test: filter "Pos" becomes "pos" and
                // matches "RobotPosition".
                ThisModel.FilteredListCurrentVariables.Clear();
                string filter = (comboInsertVariable.Text ?? "").ToLower();
                foreach (string variable in ThisModel.ListCurrentVariables)
                {
                    if (filter.IsEmpty())
                    {
                        ThisModel.FilteredListCurrentVariables.Add(variable);
                    }
                    else
                    {
                        if (variable.ToLower().Contains(filter))
                        {
                            ThisModel.FilteredListCurrentVariables.Add(variable);
                        }
                    }
                }
            }
            catch { }
        }

        private void Button_Click(object? sender, RoutedEventArgs e)
        {
            try
            {
                // The dropdown is closed first, so it shuts even if no argument is selected and
                // the method returns early.
                comboInsertVariable.IsDropDownOpen = false;

                if (!(sender is Button button)) { return; }
                if (argumentsDataGrid.SelectedItems.Count == 0) { return; }
                DiagramArgument? argument = argumentsDataGrid.SelectedItems[0] as DiagramArgument;
                if (argument == null) { return; }
                // The variable name is read from the TextBlock inside the clicked button, so the
                // button content must be a TextBlock for anything to be inserted.
                TextBlock? textBlock = button.Content as TextBlock;
                if (textBlock == null) { return; }
                string value = textBlock.Text ?? "";
                // Appends the name with a '$' prefix. For example, expression "X+" plus button
                // text "Speed" gives "X+$Speed".
                argument.Expression = argument.Expression + '$' + value;
                // The change notification is raised by hand so the grid cell shows the new
                // expression.
                argument.OnPropertyChanged("Expression");
            }
            catch { }
        }

        private void comboInsertVariable_MouseUp(object? sender, RoutedEventArgs e)
        {
            comboInsertVariable.IsDropDownOpen = true;
        }

        private void butExpressionEdit_Click(object? sender, RoutedEventArgs e)
        {
            try
            {
                if (argumentsDataGrid.SelectedItems.Count == 0) { return; }
                object? obj = argumentsDataGrid.SelectedItems[0];
                OnExpressionEdit(obj);
            }
            catch { }
        }

        private async void OnExpressionEdit(object? item)
        {
            try
            {
                DiagramArgument? arg = item as DiagramArgument;
                if (arg == null) { return; }
                // The editor works on a wrapper object, and its Value is copied back only after
                // the modal dialog has closed.
                Expression expression1 = new(arg.Expression);
                await new ExpressionWindow(expression1).ShowDialog(ParentWindow);
                arg.Expression = expression1.Value;
                arg.OnPropertyChanged("Expression");
                // Brings the owning window back to the front on the UI thread after the dialog
                // closes.
                Dispatcher.UIThread.Invoke(() =>
                {
                    ParentWindow?.Activate();
                });
            }
            catch { }
        }

        /// <summary>
        /// Loads the XAML and then looks up the named controls into fields. The handlers depend on
        /// these fields, so the lookup must happen after loading.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            butAddRow = this.FindNameScope()?.Find<Button>("butAddRow");
            butDeleteRow = this.FindNameScope()?.Find<Button>("butDeleteRow");
            comboInsertVariable = this.FindNameScope()?.Find<AutoCompleteBox>("comboInsertVariable");
            argumentsDataGrid = this.FindNameScope()?.Find<DataGrid>("argumentsDataGrid");
        }
    }
}
