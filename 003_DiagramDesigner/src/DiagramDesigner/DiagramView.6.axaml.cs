using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PropertyModels.Localizations;
using ReactiveUI;
using Calvatra.Models.Threads;
using System.Collections.Concurrent;

namespace DiagramDesigner
{
    public partial class DiagramView : UserControl
    {
    }
}
