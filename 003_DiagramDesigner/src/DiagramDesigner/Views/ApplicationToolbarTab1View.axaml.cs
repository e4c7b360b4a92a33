using Avalonia;
using Avalonia.Controls;
using DiagramDesigner;

namespace DiagramDesigner.Views;

public partial class ApplicationToolbarTab1View : UserControl
{
}
