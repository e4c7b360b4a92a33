/*
 * Sends the double-tapped list_predefine entry, as text, to the view model's SetValue, taking that
 * view model from DataContext once and keeping it.
 */
using System;
using Avalonia.Controls;
using Avalonia.Input;

namespace DiagramDesigner.Views;

public partial class ObjectView : UserControl
{
    private DiagramDesigner.ViewModels.ObjectViewModel ThisModel;

    public ObjectView()=>InitializeComponent();

    void list_predefine_DoubleTapped(Object sender, TappedEventArgs e)
    {
        // Failures, such as a DataContext of another type, are ignored.
        try
        {
            String vs = $"{this.list_predefine.SelectedItem}";
            if (this.ThisModel == null)
                this.ThisModel = this.DataContext as DiagramDesigner.ViewModels.ObjectViewModel;
            this.ThisModel.SetValue(vs);
        }
        catch { }
    }
}
