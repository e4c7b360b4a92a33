using System.ComponentModel;

namespace DiagramDesigner
{
    /// <summary>
    /// A row of the project properties grids: the window copies the project's parameters,
    /// settings and debug values into these rows and back (see ProjectPropertiesWindow).
    /// </summary>
    public abstract class ProjectPropertiesItem : INotifyPropertyChanged
    {
        private string _name = "";
        private string _type = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public string Name
        {
            get => _name;
            set { _name = value; OnPropertyChanged(nameof(Name)); }
        }

        public string Type
        {
            get => _type;
            set { _type = value; OnPropertyChanged(nameof(Type)); }
        }
    }

    /// <summary>
    /// An in or out parameter of the project.
    /// </summary>
    public class ParamItem : ProjectPropertiesItem
    {
        /// <summary>
        /// The global variable chosen in the grid: the parameter takes its name and type.
        /// </summary>
        public VariableItem Variable
        {
            get => null;
            set
            {
                if (value == null) return;
                Name = value.Name;
                Type = value.Type;
            }
        }

        private string _description = "";
        public string Description
        {
            get => _description;
            set { _description = value; OnPropertyChanged(nameof(Description)); }
        }
    }

    /// <summary>
    /// A setting of the project (its value comes from the robot's local settings).
    /// </summary>
    public class SettingItem : ParamItem
    {
    }

    /// <summary>
    /// The value an in parameter gets when the project is debugged from the Designer.
    /// </summary>
    public class DebugItem : ProjectPropertiesItem
    {
        private string _value = "";
        public string Value
        {
            get => _value;
            set { _value = value; OnPropertyChanged(nameof(Value)); }
        }
    }
}
