using Avalonia.Controls;


namespace PatternGenerator;

public partial class ControlEditDrawingTables : UserControl, System.ComponentModel.INotifyPropertyChanged
{
}
