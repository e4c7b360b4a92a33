using Avalonia;
using Avalonia.Controls;
using DiagramDesigner;

namespace DiagramDesigner.Views;

public partial class ApplicationToolbarTab1View : UserControl
{
    /// <summary>
    /// Used by the ApplicationToolbarTab1Template data template in MainWindow resources.
    /// </summary>
    public ApplicationToolbarTab1View()
    {
        InitializeComponent();
    }
}
