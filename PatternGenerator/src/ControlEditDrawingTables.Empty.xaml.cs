using Avalonia.Controls;
using System.ComponentModel;
using System.Text.Json;

namespace PatternGenerator
{
    /// <summary>
    /// ControlEditDrawingTables
    /// </summary>
    public partial class ControlEditDrawingTables : UserControl, INotifyPropertyChanged
    {
    }
}
