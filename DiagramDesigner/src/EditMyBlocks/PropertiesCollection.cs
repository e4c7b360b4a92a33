/*
 * Presents a block's parameters in the property grid. PropertiesCollectionConverter gives the
 * collapsed row the text "Properties" and makes it expandable. PropertiesCollection implements
 * ICustomTypeDescriptor so each stored ClassProperty appears as a child row. Each row is a
 * PropertiesCollectionPropertyDescriptor that holds the collection and a position and reads the
 * item at that position when asked. The descriptors are created fresh on each GetProperties call,
 * so positions refer to the collection as it stood then.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

namespace EditMyBlocks
{
    /// <summary>
    /// Конвертер для отображения коллекции параметров блока
    /// </summary>
    internal class PropertiesCollectionConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Only the collection's own row gets the fixed text. Other values go to the base
        /// converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is PropertiesCollection)
            {
                return "Properties";
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }

    public class PropertiesCollection : System.Collections.CollectionBase, ICustomTypeDescriptor
    {
        /// <summary>
        /// Items are appended without a duplicate check.
        /// </summary>
        public void Add(ClassProperty val)
        {
            this.List.Add(val);
        }

        public void Remove(ClassProperty val)
        {
            this.List.Remove(val);
        }

        /// <summary>
        /// Matches by Name, not by reference. It returns the first match, so with two items named
        /// "x" it gives the earlier index, and -1 when none match.
        /// </summary>
        public int IndexOf(ClassProperty val)
        {
            for (int i = 0; i < this.List.Count; i++)
                if ((List[i] as ClassProperty).Name == val.Name)
                    return i;

            return -1;
        }

        /// <summary>
        /// A read-only indexer. The cast throws if a non-ClassProperty item was stored.
        /// </summary>
        public ClassProperty this[int index]
        {
            get { return ((ClassProperty)(List[index])); }
        }

        public String GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public Object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// The attribute filter is ignored, so every item is listed whatever filter the grid
        /// passes.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        /// <summary>
        /// One descriptor per item, named "#0", "#1" and so on by position.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            for (int i = 0; i < this.List.Count; i++)
            {
                PropertiesCollectionPropertyDescriptor pd = new PropertiesCollectionPropertyDescriptor(this, i);
                pds.Add(pd);
            }

            return pds;
        }
    }

    public class PropertiesCollectionPropertyDescriptor : PropertyDescriptor
    {
        private PropertiesCollection collection = null;
        private int index = -1;

        /// <summary>
        /// The name depends only on the index, so descriptors for the same position in different
        /// calls share a name.
        /// </summary>
        public PropertiesCollectionPropertyDescriptor(PropertiesCollection coll, int idx) :
                base("#" + idx.ToString(), null)
        {
            this.collection = coll;
            this.index = idx;
        }

        public override AttributeCollection Attributes
        {
            // An empty attribute set means no category, editor or visibility attributes, so the
            // grid uses its defaults.
            get { return new AttributeCollection(null); }
        }

        public override bool CanResetValue(Object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get { return this.collection.GetType(); }
        }

        public override string DisplayName
        {
            // Every row gets the same localized title. Only the description, which is the
            // parameter's Name, tells the rows apart.
            get { return Languages.Properties.Resources.PropertyTitle; }
        }

        public override string Description
        {
            get { return this.collection[this.index].Name; }
        }

        /// <summary>
        /// The component argument is ignored and the stored position is read. If the collection has
        /// shrunk since the descriptor was built, the indexer throws.
        /// </summary>
        public override object GetValue(Object component)
        {
            return this.collection[index];
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override string Name
        {
            get { return "#" + index.ToString(); }
        }

        public override Type PropertyType
        {
            // This is the item's runtime type, ClassProperty. Its TypeConverter attribute makes
            // each row expandable into the parameter's own fields.
            get { return this.collection[index].GetType(); }
        }

        public override void ResetValue(Object component)
        {
        }

        public override bool ShouldSerializeValue(Object component)
        {
            return true;
        }

        /// <summary>
        /// The item in a row is never replaced. Its fields are edited through the ClassProperty's
        /// own descriptors.
        /// </summary>
        public override void SetValue(Object component, Object value)
        {
        }
    }
}
