/*
 * Models arguments exchanged as JSON. DiagramArgument is editable and raises change notifications.
 * RobotArgument has the same Name, Type, Direction and Value shape, without Expression or
 * notifications. Both default their text fields to empty and Direction to In.
 */
using DiagramDesigner;
using DiagramDesigner.Models;

using MVVM_Framework;

using Newtonsoft.Json;

using System;

using System.Xml.Serialization;


namespace DiagramDesigner.Models
{
    public class DiagramArgument : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Kept out of JSON. The getter builds a fresh VariableItem from Name and Type on each
        /// read, and the setter copies those two back, ignoring null. Notifications are raised by
        /// hand because Name and Type are auto-properties that never notify on their own.
        /// </summary>
        [JsonIgnore]
        public VariableItem VarItem
        {
            get
            {
                return new VariableItem(this.Name, this.Type, "", false);
            }
            set
            {
                if (value is null)
                    return;
                this.Name = value.Name;
                this.Type = value.Type;
                OnPropertyChanged("Name");
                OnPropertyChanged("Type");
            }
        }

        [JsonProperty("Name")]
        public string Name { get; set; } = "";

        [JsonProperty("Type")]
        public string Type { get; set; } = "";

        [JsonProperty("Direction")]
        public string Direction { get; set; } = "In";

        [JsonProperty("Expression")]
        public string Expression { get; set; } = "";

        [JsonProperty("Value")]
        public string Value { get; set; } = "";


        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }


    public class RobotArgument

    {
        [JsonProperty("Name")]
        public string Name { get; set; } = "";

        [JsonProperty("Type")]
        public string Type { get; set; } = "";

        [JsonProperty("Direction")]
        public string Direction { get; set; } = "In";

        [JsonProperty("Value")]
        public string Value { get; set; } = "";
    }
}
