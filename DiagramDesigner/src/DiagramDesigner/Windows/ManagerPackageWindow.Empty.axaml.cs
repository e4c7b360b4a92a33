using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Languages.Properties;

namespace DiagramDesigner.Windows;

public partial class ManagerPackageWindow : Window
{
}
