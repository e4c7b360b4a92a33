using PropertyModels.ComponentModel;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EditMyBlocks
{
    // Нельзя добавлять классу атрибут GlobalizedClass, так как данный класс может наследоваться, а атрибут AttributeUsage имеет признак Inherited = false

    /// <summary>
    /// Атрибуты объекта <see cref="XAML.ToolboxItemSettings"/>
    /// </summary>
    public class ClassAttributes : GlobalizedObject, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Back link not serialized; null after deserialization until reassigned.
        /// </summary>
        [XmlIgnore]
        public ClassToolbox Toolbox;

        /// <summary>
        /// Declared for binding but never raised here; notifications go through
        /// RaisePropertyChanged to the owner instead.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Конструктор класса ClassAttributes
        /// </summary>
        public ClassAttributes()
        {
        }

        /// <summary>
        /// Конструктор класса ClassAttributes
        /// </summary>
        public ClassAttributes(ClassToolbox toolbox)
        {
            this.Toolbox = toolbox;
        }

        #region Реализация свойств XAML.ToolboxItemSettings 

        /// <summary>
        /// Возвращает или устанавливает свойство <see cref="XAML.ToolboxItemSettings.DisplayName"/>
        /// </summary>
        [GlobalizedProperty("Attributes.DisplayName", Description = "Attributes.DisplayName.Description", Table = "Languages.Properties.Resources")]
        public string DisplayName
        {
            // All getters and setters need Toolbox and its settings; a parameterless instance
            // throws on access.
            get { return this.Toolbox.ToolboxItemSettings.DisplayName ?? ""; }
            set { this.Toolbox.ToolboxItemSettings.DisplayName = value; }
        }

        /// <summary>
        /// Returning false keeps these pass-through values out of the serializer, since they
        /// already live in ToolboxItemSettings.
        /// </summary>
        public bool ShouldSerializeDisplayName() { return false; }

        /// <summary>
        /// Возвращает или устанавливает свойство <see cref="XAML.ToolboxItemSettings.FriendlyName"/>
        /// </summary>
        [GlobalizedProperty("Attributes.FriendlyName", Description = "Attributes.FriendlyName.Description", Table = "Languages.Properties.Resources")]
        public string FriendlyName
        {
            get { return this.Toolbox.ToolboxItemSettings.FriendlyName ?? ""; }
            set { this.Toolbox.ToolboxItemSettings.FriendlyName = value; }
        }
        public bool ShouldSerializeFriendlyName() { return false; }

        /// <summary>
        /// Возвращает или устанавливает свойство <see cref="XAML.ToolboxItemSettings.Width"/>
        /// </summary>
        [GlobalizedProperty("Attributes.Width", Description = "Attributes.Width.Description", Table = "Languages.Properties.Resources")]
        public int Width
        {
            // Sizes are stored as strings; the conversion is delegated to ClassSystem.ToInt32.
            get { return ClassSystem.ToInt32(this.Toolbox.ToolboxItemSettings.Width); }
            set { this.Toolbox.ToolboxItemSettings.Width = value.ToString(); }
        }
        public bool ShouldSerializeWidth() { return false; }

        /// <summary>
        /// Возвращает или устанавливает свойство <see cref="XAML.ToolboxItemSettings.Height"/>
        /// </summary>
        [GlobalizedProperty("Attributes.Height", Description = "Attributes.Height.Description", Table = "Languages.Properties.Resources")]
        public int Height
        {
            get { return ClassSystem.ToInt32(this.Toolbox.ToolboxItemSettings.Height); }
            set { this.Toolbox.ToolboxItemSettings.Height = value.ToString(); }
        }
        public bool ShouldSerializeHeight() { return false; }


        /// <summary>
        /// Возвращает или устанавливает свойство <see cref="XAML.ToolboxItemSettings.Version"/>
        /// </summary>
        [GlobalizedProperty("Attributes.Version", Description = "Attributes.Version.Description", Table = "Languages.Properties.Resources")]
        [ReadOnly(true)]
        public int Version
        {
            // Shown read-only in the grid but still settable in code.
            get { return ClassSystem.ToInt32(this.Toolbox.ToolboxItemSettings.Version); }
            set { this.Toolbox.ToolboxItemSettings.Version = value.ToString(); }
        }
        public bool ShouldSerializeVersion() { return false; }

        /// <summary>
        /// Возвращает или устанавливает свойство <see cref="XAML.ToolboxItemSettings.InternalName"/>
        /// </summary>
        [Browsable(false)]
        public string InternalName
        {
            get { return this.Toolbox.ToolboxItemSettings.InternalName ?? ""; }
            set { this.Toolbox.ToolboxItemSettings.InternalName = value; }
        }
        public bool ShouldSerializeInternalName() { return false; }

        #endregion Реализация свойств XAML.ToolboxItemSettings

        /// <summary>
        /// Сообщить об изменении данного объекта класса
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            // Forwards to the category's parent; silently does nothing if any link is missing.
            this.Toolbox?.Parent?.Parent?.OnPropertyChanged(propertyName);
        }
    }
}
