/*
 * Builds a menu item whose header shows its own data context and whose clicks go to one shared
 * handler.
 */
using Avalonia.Controls;
using Avalonia.Data;

namespace DiagramDesigner.Views;

public partial class ApplicationToolbarTab1View : UserControl
{
    private MenuItem BuildLastTenProjectsItem()
    {
        var menuItem = new MenuItem();
        // A binding without a path uses the whole data context as the header.
        menuItem.Bind(MenuItem.HeaderProperty, new Binding());
        menuItem.Click += LastTenProjects_Click;
        return menuItem;
    }
}
