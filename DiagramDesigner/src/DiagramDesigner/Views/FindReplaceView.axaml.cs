/*
 * Code-behind for a find/replace panel. On load it caches the host window and view model, opens
 * the Find or Replace tab as the model's InitialShow asks, focuses that tab's find box and selects
 * its text. It also keeps at least one search-area checkbox ticked and closes the host window on
 * request.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Threading;
using Avalonia.Input;
using Avalonia.Interactivity;
using DiagramDesigner.ViewModels;
using System;

namespace DiagramDesigner.Views
{
  public partial class FindReplaceView : UserControl
  {
    private Window ParentWindow = null;
    private FindReplaceViewModel ThisModel = null;

    public FindReplaceView()
    {
      InitializeComponent();
      // In the designer the Loaded handler is not attached, so no window or model lookup runs.
      if (Design.IsDesignMode)
      {
        return;
      }
      Loaded += FindReplaceView_Loaded;
    }
    private void FindReplaceView_Loaded(object sender, RoutedEventArgs e)
    {
      // Found once and reused; a later Loaded event keeps the first window and model.
      if (ParentWindow == null)
      {
        ParentWindow = this.FindParent<Window>();
      }
      if (ThisModel == null)
      {
        ThisModel = DataContext as FindReplaceViewModel;
      }
      if (ThisModel == null) { return; }

      if (ThisModel.InitialShow == FindReplaceViewModel.InitialShowEnum.Find)
      {
        maintab.SelectedIndex = 0;
        comboFind1.Focus();
        // The combo's inner editable text box is looked up by its template part name. Selecting
        // its text lets new typing replace the previous search term.
        var p1 = comboFind1.FindChild<TextBox>("PART_EditableTextBox");
        if (p1 != null)
        {
          p1.SelectAll();
        }
      }
      else if (ThisModel.InitialShow == FindReplaceViewModel.InitialShowEnum.Replace)
      {
        maintab.SelectedIndex = 1;
        comboFind2.Focus();
        var p1 = comboFind2.FindChild<TextBox>("PART_EditableTextBox");
        if (p1 != null)
        {
          p1.SelectAll();
        }
      }
    }

    private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
    {
      CheckBox cb = sender as CheckBox;
      if (cb == null) { return; }
      if (ThisModel == null) { return; }
      // If every one of the six area flags on the model is now false, the box just cleared is
      // ticked again, so at least one area stays selected.
      if (!ThisModel.FindAreaBlockName &&
        !ThisModel.FindAreaVariable &&
        !ThisModel.FindAreaBlockProperty &&
        !ThisModel.FindAreaValueDefault &&
        !ThisModel.FindAreaSelector &&
        !ThisModel.FindAreaDisplayName
        )
      {
        cb.IsChecked = true;
      }
    }

    private void ButtonClose_Click(object sender, RoutedEventArgs e)
    {
      // Stays null if no parent window was found, and then the button does nothing.
      if (ParentWindow != null)
      {   
        ParentWindow.Close();
      }
    }
  }
}
