using Avalonia.Controls;

namespace BelvaDor;

public partial class WindowSettings : Window
{

}
