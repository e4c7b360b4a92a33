/*
 * Shows one XAML.Property in the property grid. Each public property reads or writes a string
 * field of the wrapped Property, and enum-typed properties pass through paired To/From functions
 * whose unrecognised text falls back to a default. The GlobalizedObject base supplies localized
 * captions, and ClassPropertyConverter supplies the one-line text. The Toolbox back-reference
 * carries change notifications two parents up. Property must be assigned before any accessor is
 * used. ClassToolbox sets it in an object initializer right after the constructor. Serialize and
 * Deserialize move the wrapper to and from an XML string marked by its root element.
 */
using System;
using System.ComponentModel;
using System.Text;
using PropertyModels.ComponentModel;
using System.Xml.Serialization;
using static EditMyBlocks.XAML;


namespace EditMyBlocks
{
    // Нельзя добавлять классу атрибут GlobalizedClass, так как данный класс может наследоваться, а атрибут AttributeUsage имеет признак Inherited = false

    /// <summary>
    /// Параметр блока
    /// </summary>
    [TypeConverter(typeof(ClassPropertyConverter))]
    public class ClassProperty : GlobalizedObject, System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Конструктор класса ClassProperty
        /// </summary>
        public ClassProperty(ClassToolbox toolbox)
        {
            // Only Toolbox is set here. Property stays null until the caller assigns it.
            this.Toolbox = toolbox;
        }

        /// <summary>
        /// Конструктор для XML-сериализации
        /// </summary>
        private ClassProperty()
        {
        }


        #region Отображение свойств XAML.Property 

        /// <summary>
        /// Внутреннее имя параметра
        /// </summary>
        [GlobalizedProperty("Property.Name", Description = "Property.Name.Description", Table = "Languages.Properties.Resources")]
        public string Name
        {
            // A null name reads as "". Name is also the key by which PropertiesCollection.IndexOf
            // and ClassToolbox.PropertyUp/PropertyDown locate a parameter, so among equal names
            // the first one found wins.
            get { return this.Property.Name ?? ""; }
            set { this.Property.Name = value; }
        }
        /// <summary>
        /// The value lives in the wrapped Property, so the wrapper property itself is marked as not
        /// to be persisted.
        /// </summary>
        public bool ShouldSerializeName() { return false; }

        /// <summary>
        /// Видимое имя тега.
        /// </summary>
        [GlobalizedProperty("Property.Caption", Description = "Property.Caption.Description", Table = "Languages.Properties.Resources")]
        public string Caption
        {
            get { return this.Property.Caption ?? ""; }
            set { this.Property.Caption = value; }
        }
        public bool ShouldSerializeCaption() { return false; }

        /// <summary>
        /// Всплывающая подсказка для данного тега
        /// </summary>
        [GlobalizedProperty("Property.Tooltip", Description = "Property.Tooltip.Description", Table = "Languages.Properties.Resources")]
        public string Tooltip
        {
            get { return this.Property.Tooltip ?? ""; }
            set { this.Property.Tooltip = value; }
        }
        public bool ShouldSerializeTooltip() { return false; }


        /// <summary>
        /// Matching is exact. Null, "Main properties" and any other text, "Error processing"
        /// included, give MainProperties. ClassToolbox.GetProperties filters "Error processing"
        /// items out before they are wrapped.
        /// </summary>
        public static CatalogNameEnum ToCatalogName(string value)
        {
            if (value == "Output") return CatalogNameEnum.Output;
            if (value == "Required") return CatalogNameEnum.Required;
            if (value == "Custom properties") return CatalogNameEnum.CustomProperties;

            return CatalogNameEnum.MainProperties;
        }
        /// <summary>
        /// MainProperties and any unlisted value write "Main properties". Setting the property
        /// therefore normalises an unknown catalog text to that value.
        /// </summary>
        public static string FromCatalogName(CatalogNameEnum value)
        {
            if (value == CatalogNameEnum.Output) return "Output";
            if (value == CatalogNameEnum.Required) return "Required";
            if (value == CatalogNameEnum.CustomProperties) return "Custom properties";

            return "Main properties";
        }

        /// <summary>
        /// Имя вкладки данного тега
        /// </summary>
        [GlobalizedProperty("Property.CatalogName", Description = "Property.CatalogName.Description", Table = "Languages.Properties.Resources")]
        public CatalogNameEnum CatalogName
        {
            // The catalog decides where ChangeZoneProperties places the parameter: Output goes
            // into OutputZone, and the other three catalogs go into PropertiesZone.
            get { return ToCatalogName(this.Property.CatalogName); }
            set { this.Property.CatalogName = FromCatalogName(value); }
        }
        public bool ShouldSerializeCatalogName() { return false; }

        /// <summary>
        /// Тип параметра
        /// </summary>
        public static TypeEnum ToTypeEnum(string value)
        {
            // Matching is exact and case-sensitive, so "int64", null or unknown text all become
            // Expression.
            if (value == "Variable") return TypeEnum.Variable;
            if (value == "Enum") return TypeEnum.Enum;
            if (value == "EnumMulti") return TypeEnum.EnumMulti;
            if (value == "Int64") return TypeEnum.Int64;
            if (value == "Bool") return TypeEnum.Bool;

            return TypeEnum.Expression;
        }
        public static string FromTypeEnum(TypeEnum value)
        {
            if (value == TypeEnum.Variable) return "Variable";
            if (value == TypeEnum.Enum) return "Enum";
            if (value == TypeEnum.EnumMulti) return "EnumMulti";
            if (value == TypeEnum.Int64) return "Int64";
            if (value == TypeEnum.Bool) return "Bool";

            return "Expression";
        }

        [GlobalizedProperty("Property.Type", Description = "Property.Type.Description", Table = "Languages.Properties.Resources")]
        public TypeEnum Type
        {
            // The type selects the line template in ChangeZoneProperties: Enum and EnumMulti are
            // quoted, Bool gets a "$" prefix, and all others are inserted bare.
            get { return ToTypeEnum(this.Property.Type); }
            set { this.Property.Type = FromTypeEnum(value); }
        }
        public bool ShouldSerializeType() { return false; }


        /// <summary>
        /// Статичное текстовое значение параметра
        /// </summary>
        [GlobalizedProperty("Property.Value", Description = "Property.Value.Description", Table = "Languages.Properties.Resources")]
        public string Value
        {
            // A missing value reads as "".
            get { return this.Property.Value ?? ""; }
            set { this.Property.Value = value; }
        }
        public bool ShouldSerializeValue() { return false; }

        /// <summary>
        /// Текстовые варианты для параметра типа Enum
        /// </summary>
        [GlobalizedProperty("Property.EnumVariants", Description = "Property.EnumVariants.Description", Table = "Languages.Properties.Resources")]
        public string EnumVariants
        {
            // The variants are kept as one text. This wrapper does not split or check them.
            get { return this.Property.EnumVariants ?? ""; }
            set { this.Property.EnumVariants = value; }
        }
        public bool ShouldSerializeEnumVariants() { return false; }

        [GlobalizedProperty("Property.DefaultValue", Description = "Property.DefaultValue.Description", Table = "Languages.Properties.Resources")]
        public string DefaultValue
        {
            // Initialize leaves DefaultValue as it is. On a new record it is null and reads as "".
            get { return this.Property.DefaultValue ?? ""; }
            set { this.Property.DefaultValue = value; }
        }
        public bool ShouldSerializeDefaultValue() { return false; }

        #endregion //Отображение свойств в XAML.Property

        /// <summary>
        /// ClassPropertyConverter shows this text as the collapsed row of the parameter in the
        /// grid.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// On a new XAML.Property this writes Name "", Tooltip "", CatalogName "Main properties",
        /// Type "Expression", Value "", EnumVariants "" and Visible "True". Caption and
        /// DefaultValue are left untouched.
        /// </summary>
        internal void Initialize()
        {
            this.Name = "";
            this.Tooltip = "";
            this.CatalogName = CatalogNameEnum.MainProperties;
            this.Type = TypeEnum.Expression;
            this.Value = "";
            this.EnumVariants = "";

            // Visible has no wrapper property, so it is written on the record directly.
            Property.Visible = "True";
        }

        /// <summary>
        /// The wrapped record behind every accessor. It is shared by reference with the XAML list
        /// in ClassToolbox, so edits here change the block's settings directly.
        /// </summary>
        public XAML.Property Property;

        /// <summary>
        /// XmlIgnore keeps the owning block out of the XML. After Deserialize the field is null
        /// until it is assigned.
        /// </summary>
        [XmlIgnore]
        public ClassToolbox Toolbox;

        /// <summary>
        /// Walks Toolbox, then its category, then that category's Parent. A missing link anywhere
        /// makes the call do nothing. GlobalizedPropertyDescriptor.SetValue calls this after each
        /// grid edit.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            this.Toolbox?.Parent?.Parent?.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Сериализовать данный класс
        /// </summary>
        /// <returns></returns>
        internal string Serialize()
        {
            // Serializes only public members not marked XmlIgnore; the wrapped Property field is
            // what carries the values.
            var data = Serializer.Serialize(this);
            // The byte-order mark is removed before decoding, because Encoding.UTF8.GetString
            // would otherwise keep it as a leading U+FEFF character.
            data = ClassSystem.RemoveBOM(data, data.Length);
            string s = Encoding.UTF8.GetString(data);
            return s;
        }

        /// <summary>
        /// Восстановить данный класс
        /// </summary>
        /// <returns></returns>
        internal static ClassProperty Deserialize(string data)
        {
            // Проверим тип параметра
            if (!data.StartsWith("<ClassProperty>"))
                return null;
            // The result has no Toolbox, so until one is set, RaisePropertyChanged on it is a
            // no-op.
            try
            {
                // Any deserialization error is caught and results in null.
                return Serializer.Deserialize<ClassProperty>(data);
            }
            catch
            {
                return null;
            }
        }
    }
}
