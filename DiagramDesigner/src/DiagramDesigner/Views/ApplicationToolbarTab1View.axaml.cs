using System;
using Avalonia;
using Avalonia.Controls;
using DiagramDesigner;

namespace DiagramDesigner.Views;

public partial class ApplicationToolbarTab1View : UserControl
{
    /// <summary>
    /// The recent projects menu is filled each time it opens, one entry per path of LastTenProjects.
    /// </summary>
    private void LastTenProjects_Opening(object sender, EventArgs e)
    {
        if (sender is not MenuFlyout flyout)
            return;
        flyout.Items.Clear();
        foreach (var path in App.MainModel?.LastTenProjects ?? new())
        {
            var item = BuildLastTenProjectsItem();
            item.DataContext = path;
            flyout.Items.Add(item);
        }
    }
}
