using Avalonia.Controls;

namespace DiagramDesigner;

public partial class MainWindow : Window
{
}
