using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using ReactiveUI;
using System.Collections.Concurrent;

namespace DiagramDesigner
{
    public partial class DiagramView : UserControl
    {
    }
}
