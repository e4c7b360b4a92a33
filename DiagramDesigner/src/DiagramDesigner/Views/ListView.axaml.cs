/*
 * Code-behind for a list view whose add-row and delete-row buttons forward to a ListViewModel,
 * which is read from the DataContext on the first click and then cached.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using MVVM_Framework;
using DiagramDesigner.ViewModels;
using System;

namespace DiagramDesigner.Views;

public partial class ListView : UserControl
{
    /// <summary>
    /// Set lazily by whichever click handler runs first, not by the constructor.
    /// </summary>
    private ListViewModel? ThisModel;
    public ListView()
    {
        this.InitializeComponent();
    }

    private void ButAddRow_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null)
            {
                ThisModel = this.DataContext as ListViewModel;
            }
            ThisModel.AddRow();
        }
        catch (Exception exc)
        {
        }
    }
    private void ButDeleteRow_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null)
            {
                ThisModel = this.DataContext as ListViewModel;
            }
            // The `as` cast passes null when nothing is selected or the selection is not a
            // Wrapper<string>.
            ThisModel.DeleteRow(MainGrid.SelectedItem as Wrapper<string>);
        }
        catch (Exception exc)
        {
        }
    }
}
