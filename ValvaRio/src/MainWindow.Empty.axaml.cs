using SherpaAXUI;
using ReactiveUI;
using Newtonsoft.Json;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Interactivity;
using Avalonia.Threading;
using System.ComponentModel;
using Avalonia.Markup.Xaml;
using Avalonia.Platform.Storage;
using Avalonia.Input.Platform;

namespace ValvaRio
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
    }
}
