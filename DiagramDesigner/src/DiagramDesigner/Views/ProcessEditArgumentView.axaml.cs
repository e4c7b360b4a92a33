/*
 * Code-behind for a user control that edits a process's argument list through a
 * ProcessEditArgumentViewModel taken from the DataContext. On the first Loaded event it caches the
 * hosting Window and the view model, then fills the filtered variable list from the combo box
 * text. Button handlers close the window, save and close it, import rows, or act on the first
 * selected grid row: deleting it, appending a variable to its expression, or opening an expression
 * dialog. Several handlers swallow exceptions silently.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using DiagramDesigner.Models;
using DiagramDesigner.ViewModels;
using ToolboxDesigner.Core;
using ToolboxDesigner.Windows;

namespace DiagramDesigner.Views;

public partial class ProcessEditArgumentView : UserControl
{
    private Window ParentWindow;
    private bool IsFirstLoaded = true;
    private ProcessEditArgumentViewModel ThisModel;

    public ProcessEditArgumentView()
    {
        InitializeComponent();

        // In the designer, Loaded is never hooked, so no window or model lookup runs there.
        if (Design.IsDesignMode)
        {
            return;
        }

        Loaded += UserControl_Loaded;
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        // Loaded can fire again when the control is re-attached. The flag limits the window
        // lookup, model capture and list fill to the first time.
        if (IsFirstLoaded)
        {
            if (ParentWindow == null)
            {
                ParentWindow = this.FindParent<Window>();
            }

            if (ThisModel == null)
            {
                ThisModel = DataContext as ProcessEditArgumentViewModel;
            }

            // This needs ThisModel. If DataContext is not that view model, the null dereference is
            // caught inside and the list is left as it is.
            FillFilteredListCurrentVariables();

            IsFirstLoaded = false;
        }
    }

    private void ButtonClose_Click(object sender, RoutedEventArgs e)
    {
        ParentWindow?.Close();
    }

    private void ButtonSave_Click(object sender, RoutedEventArgs e)
    {
        ThisModel?.Save();

        ParentWindow?.Close();
    }

    private void butDeleteRow_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (argumentsDataGrid.SelectedItems.Count == 0)
            {
                return;
            }

            var arg = argumentsDataGrid.SelectedItems[0];

            ThisModel?.Delete(arg);
        }
        catch
        {

        }
    }

    private void FillFilteredListCurrentVariables()
    {
        try
        {
            ThisModel.FilteredListCurrentVariables.Clear();

            // Lower-casing both the filter and each key makes the match case-insensitive. For
            // example, the filter "AB" keeps "TabName" because "tabname" contains "ab".
            string txtFilter = (comboInsertVariable.Text ?? "").ToLower();

            foreach (string key in ThisModel.ListCurrentVariables)
            {
                if (txtFilter.IsEmpty())
                {
                    ThisModel.FilteredListCurrentVariables.Add(key);
                }
                else if (key.ToLower().Contains(txtFilter))
                {
                    ThisModel.FilteredListCurrentVariables.Add(key);
                }
            }
        }
        catch
        {

        }
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            comboInsertVariable.IsDropDownOpen = false;

            var btn = sender as Button;
            if (btn == null)
            {
                return;
            }

            if (argumentsDataGrid.SelectedItems.Count == 0)
            {
                return;
            }

            var arg = argumentsDataGrid.SelectedItems[0] as DiagramArgument;
            if (arg == null)
            {
                return;
            }

            TextBlock tbContent = btn.Content as TextBlock;
            if (tbContent == null)
            {
                return;
            }
            string txt = tbContent.Text ?? "";

            // The button's text is appended after a "$" marker. For example, expression "x+" and
            // button text "Count" give "x+$Count".
            arg.Expression = arg.Expression + "$" + txt;
            // This is raised by hand so that cells bound to Expression refresh after the direct
            // assignment.
            arg.OnPropertyChanged("Expression");
        }
        catch
        {

        }
    }

    private void butImportRow_Click(object sender, RoutedEventArgs e)
    {
        ThisModel?.ImportArguments();
    }

    private void butExpressionEdit_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (argumentsDataGrid.SelectedItems.Count == 0)
            {
                return;
            }

            var arg = argumentsDataGrid.SelectedItems[0];

            OnExpressionEdit(arg);
        }
        catch
        {

        }
    }

    private async void OnExpressionEdit(object item)
    {
        try
        {
            DiagramArgument arg = item as DiagramArgument;
            if (arg == null)
            {
                return;
            }

            // The dialog edits exp in place, and its Value is read back only after the awaited
            // dialog closes.
            Expression exp = new Expression(arg.Expression);

            var wndWatchExtension = new ExpressionWindow(exp);

            await wndWatchExtension.ShowDialog(ParentWindow);

            arg.Expression = exp.Value;

            arg.OnPropertyChanged("Expression");

            // The owning window is re-activated after the modal dialog so that focus returns to
            // the editor.
            Dispatcher.UIThread.Invoke(() =>
            {
                if (ParentWindow != null)
                {
                    ParentWindow.Activate();
                }
            });
        }
        catch
        {

        }
    }
}
