using System;
using System.ComponentModel;
using System.Linq;
using System.Resources;

namespace EditMyBlocks
{
    /// <summary>
    /// Names a property's caption and description by keys of a resource table, so the property
    /// grid shows them in the current UI language.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class GlobalizedPropertyAttribute : Attribute
    {
        public GlobalizedPropertyAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Resource key of the caption.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Resource key of the description.
        /// </summary>
        public string Description { get; set; } = "";

        /// <summary>
        /// Base name of the resource table, e.g. "Languages.Properties.Resources".
        /// </summary>
        public string Table { get; set; } = "";
    }

    /// <summary>
    /// A property whose display name and description are read from the resource table named by
    /// its <see cref="GlobalizedPropertyAttribute"/>; a key missing from the table shows as is.
    /// </summary>
    public class GlobalizedPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor basePropertyDescriptor;
        private readonly GlobalizedPropertyAttribute globalized;

        public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
        {
            this.basePropertyDescriptor = basePropertyDescriptor;
            globalized = basePropertyDescriptor.Attributes.OfType<GlobalizedPropertyAttribute>().FirstOrDefault();
        }

        private static string Translate(string table, string key, string fallback)
        {
            if (string.IsNullOrEmpty(key)) return fallback;
            try
            {
                var type = string.IsNullOrEmpty(table) ? null : Type.GetType(table + ", Localization");
                var manager = type != null ? new ResourceManager(table, type.Assembly) : null;
                var text = manager?.GetString(key, Languages.Properties.Resources.Culture);
                return string.IsNullOrEmpty(text) ? fallback : text;
            }
            catch
            {
                return fallback;
            }
        }

        public override string DisplayName => globalized == null
            ? basePropertyDescriptor.DisplayName
            : Translate(globalized.Table, globalized.Name, basePropertyDescriptor.DisplayName);

        public override string Description => globalized == null
            ? basePropertyDescriptor.Description
            : Translate(globalized.Table, globalized.Description, basePropertyDescriptor.Description);

        public override Type ComponentType => basePropertyDescriptor.ComponentType;
        public override bool IsReadOnly => basePropertyDescriptor.IsReadOnly;
        public override Type PropertyType => basePropertyDescriptor.PropertyType;
        public override bool CanResetValue(object component) => basePropertyDescriptor.CanResetValue(component);
        public override object GetValue(object component) => basePropertyDescriptor.GetValue(component);
        public override void ResetValue(object component) => basePropertyDescriptor.ResetValue(component);
        public override void SetValue(object component, object value)
        {
            basePropertyDescriptor.SetValue(component, value);
            // an edit in the grid is told to the block's owner (the editor window counts it as a change)
            if (component is ClassAttributes attributes) attributes.RaisePropertyChanged(Name);
            else if (component is ClassProperty property) property.RaisePropertyChanged(Name);
        }
        public override bool ShouldSerializeValue(object component) => basePropertyDescriptor.ShouldSerializeValue(component);
    }

    /// <summary>
    /// Base of the objects edited in the property grid: it describes its public properties through
    /// <see cref="GlobalizedPropertyDescriptor"/>, so captions follow the UI language.
    /// </summary>
    public class GlobalizedObject : ICustomTypeDescriptor
    {
        private PropertyDescriptorCollection globalizedProps;

        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        public string GetClassName() => TypeDescriptor.GetClassName(this, true);
        public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);
        public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        public PropertyDescriptor GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, true);
        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);
        public object GetPropertyOwner(PropertyDescriptor pd) => this;

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (globalizedProps == null)
            {
                var baseProps = TypeDescriptor.GetProperties(this, attributes, true);
                globalizedProps = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor oProp in baseProps)
                {
                    globalizedProps.Add(new GlobalizedPropertyDescriptor(oProp));
                }
            }
            return globalizedProps;
        }

        public PropertyDescriptorCollection GetProperties() => GetProperties(null);
    }
}
