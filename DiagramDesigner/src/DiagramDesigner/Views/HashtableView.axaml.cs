/*
 * Avalonia view whose two button handlers forward add-row and delete-row requests to the
 * HashtableViewModel found in its DataContext.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using DiagramDesigner.ViewModels;

namespace DiagramDesigner.Views;
public partial class HashtableView :UserControl
{
    /// <summary>
    /// Set from DataContext on the first button click and reused for later clicks.
    /// </summary>
    private HashtableViewModel ThisModel;
    public HashtableView()
    {
        InitializeComponent();
    }
    private void ButAddRow_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null)
            {
                ThisModel = this.DataContext as HashtableViewModel;
            }
            ThisModel.AddRow();
        }
        catch
        {
        }
    }
    private void ButDeleteRow_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null)
            {
                ThisModel = this.DataContext as HashtableViewModel;
            }
            // The cast gives null when no grid row is selected or the item is another type.
            ThisModel.DeleteRow(MainGrid.SelectedItem as MutableKeyValuePair);
        }
        catch
        {
        }
    }
}
