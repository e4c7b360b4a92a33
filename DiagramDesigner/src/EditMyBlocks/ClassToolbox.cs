/*
 * Editor model of one toolbox block. It wraps a XAML.ToolboxItemSettings record whose code is held
 * as a CDATA section in FullCode. The named zones PropertiesZone, OutputZone and CodeZone are cut
 * from and written back into that text through Expressions. Parameters are exposed as a lazily
 * built PropertiesCollection of ClassProperty wrappers that share the XAML.Property objects, so
 * add, delete and reorder operations must touch both lists or drop the cache. Parent must be set
 * for FileName and UpdateInternalName. It is XmlIgnore, so a deserialized block needs SetParent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace EditMyBlocks
{
    public class ClassToolbox
    {
        #region Свойства, методы панели ToolBox

        /// <summary>
        /// Имя файла, где находится панель ToolBox
        /// </summary>
        public string FileName
        {
            // This throws NullReferenceException while Parent is unset.
            get { return this.Parent.FileName; }
        }

        /// <summary>
        /// Видимое имя на панели ToolBox
        /// </summary>
        public string DisplayName { get; set; } = "";

        /// <summary>
        /// Всплывающая подсказка на панели ToolBox
        /// </summary>
        public string FriendlyName { get; set; } = "";

        /// <summary>
        /// Версия блока для контроля совместимости
        /// </summary>
        public string Version { get; set; } = "";

        /// <summary>
        /// Внутреннее имя, которое попадает в диаграмму
        /// </summary>
        public string InternalName
        {
            // A null settings record or a null name both read as "".
            get { return ToolboxItemSettings?.InternalName ?? ""; }
        }
        #endregion

        #region Свойства, методы области кода

        /// <summary>
        /// The code is stored inside ToolboxItemSettings, so this view is excluded from XML.
        /// Reading gives "" when there is no code section, and throws if ToolboxItemSettings is
        /// null.
        /// </summary>
        [XmlIgnore]
        public string FullCode
        {
            get
            {
                if (ToolboxItemSettings.ToolboxItemSettingsCode == null)
                    return "";
                return ToolboxItemSettings.ToolboxItemSettingsCode.Data;
            }
            set
            {
                // Each set builds a fresh CDATA node from a throwaway XmlDocument and replaces the
                // previous one.
                ToolboxItemSettings.ToolboxItemSettingsCode = new XmlDocument().CreateCDataSection(value);
            }
        }

        /// <summary>
        /// Renames the function that owns the first "{{{block_id}}}" marker. The text between the
        /// nearest preceding "function " and the marker is replaced by InternalName. For example,
        /// with InternalName "blk7", "function old_{{{block_id}}}(" becomes "function
        /// blk7{{{block_id}}}(". If there is no marker, or no "function " before it, the code is
        /// left unchanged.
        /// </summary>
        public void ChangeNameFunction()
        {
            // Обновим внутреннее имя, если она есть в коде
            var ss = this.FullCode;
            var iPos = ss.IndexOf("{{{block_id}}}");
            if (iPos < 0)
                return;

            var i1 = iPos;
            // Scanning starts one character before the marker and moves backwards, so the closest
            // "function " wins.
            iPos--;
            for (; iPos >= 0; iPos--)
            {
                if (ss.Substring(iPos).StartsWith("function "))
                    break;
            }
            if (iPos < 0)
                return;

            // iPos now points just past "function ", and i1 - iPos is the length of the old name.
            // In the example, that is "old_", 4 characters.
            iPos += "function ".Length;
            ss = ss.Remove(iPos, i1 - iPos);
            ss = ss.Insert(iPos, this.ToolboxItemSettings.InternalName);

            // Writing FullCode replaces the CDATA section with the edited text.
            FullCode = ss;
        }

        /// <summary>
        /// Автоматически заполняем области кода с параметрами
        /// </summary>
        internal void ChangeZoneProperties()
        {
            // Regenerates PropertiesZone and OutputZone from the current parameter list, each
            // rebuilt in full, and leaves CodeZone alone. An exception stops the rest of the work
            // with no error. If it comes after the first zone was written, OutputZone keeps its
            // old text.
            try
            {
                StringBuilder sb = new StringBuilder();

                // GetProperties builds the wrapper cache on first use, so parameters in "Error
                // processing" never appear here.
                foreach (ClassProperty property in GetProperties())
                {
                    // Параметры, которые на входе
                    if ((property.CatalogName == CatalogNameEnum.MainProperties ||
                       property.CatalogName == CatalogNameEnum.CustomProperties ||
                       property.CatalogName == CatalogNameEnum.Required))
                    {
                        // Each interpolated "{{" is a literal brace, so the placeholder comes out
                        // as "{{{name}}}". For a parameter "count": Enum and EnumMulti give
                        // $count="{{{count}}}"; Bool gives $count=${{{count}}}; and other types
                        // give $count={{{count}}};.
                        if (property.Type == TypeEnum.Enum || property.Type == TypeEnum.EnumMulti)
                            sb.AppendLine($"${property.Name}=\"{{{{{{{property.Name}}}}}}}\";");
                        else if (property.Type == TypeEnum.Bool)
                            sb.AppendLine($"${property.Name}=${{{{{{{property.Name}}}}}}};");
                        else
                            sb.AppendLine($"${property.Name}={{{{{{{property.Name}}}}}}};");
                    }
                }
                // Assigning the zone rewrites FullCode through Expressions.SetZone.
                this.PropertiesZone = sb.ToString();


                // The builder is reused for the output zone, so it must be emptied first.
                sb.Clear();

                foreach (ClassProperty property in GetProperties())
                {
                    // Параметры на выходе
                    if (property.CatalogName == CatalogNameEnum.Output)
                    {
                        // Copies the script variable back into the placeholder. For "result" this
                        // gives {{{result}}}=$result;.
                        sb.AppendLine($"{{{{{{{property.Name}}}}}}}=${property.Name};");
                    }
                }

                // Like PropertiesZone, this assignment re-creates the CDATA section.
                this.OutputZone = sb.ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The zone is derived from FullCode on every get and written back on every set. Nothing is
        /// stored separately, hence XmlIgnore.
        /// </summary>
        [XmlIgnore]
        public string PropertiesZone
        {
            get { return Expressions.GetZone(this.FullCode, "PropertiesZone"); }
            set { this.FullCode = Expressions.SetZone(this.FullCode, "PropertiesZone", value); }
        }
        [XmlIgnore]
        public string OutputZone
        {
            get { return Expressions.GetZone(this.FullCode, "OutputZone"); }
            set { this.FullCode = Expressions.SetZone(this.FullCode, "OutputZone", value); }
        }
        [XmlIgnore]
        public string CodeZone
        {
            get { return Expressions.GetZone(this.FullCode, "CodeZone"); }
            set { this.FullCode = Expressions.SetZone(this.FullCode, "CodeZone", value); }
        }

        #endregion

        /// <summary>
        /// Кроссылка на Parent
        /// </summary>
        [XmlIgnore]
        public ClassCategory Parent;

        /// <summary>
        /// Uses the settings' DisplayName, not the DisplayName auto-property of this class. It
        /// gives "" when the settings or the name are missing.
        /// </summary>
        public override string ToString()
        {
            if (this.ToolboxItemSettings == null)
                return "";
            return this.ToolboxItemSettings.DisplayName ?? "";
        }

        #region Attributes, коллекция основных атрибутов

        /// <summary>
        /// Cache created by GetAttributes on first use.
        /// </summary>
        public ClassAttributes Attributes;

        /// <summary>
        /// Leaves Parent and ToolboxItemSettings null. Both must be assigned before most members
        /// work.
        /// </summary>
        public ClassToolbox() { }

        /// <summary>
        /// Element constructor
        /// </summary>
        /// <param name="parent">ClassCategory</param>
        public ClassToolbox(ClassCategory parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Установить родительскую категорию
        /// </summary>
        /// <param name="parent">ClassCategory</param>
        internal void SetParent(ClassCategory parent)
        {
            // Restores the back-reference that XmlIgnore drops, for example after Deserialize.
            Parent = parent;
        }

        /// <summary>
        /// Created once and then reused, so every caller edits the same ClassAttributes instance
        /// over this block.
        /// </summary>
        public ClassAttributes GetAttributes()
        {
            if (this.Attributes != null)
                return this.Attributes;

            this.Attributes = new ClassAttributes(this);
            return this.Attributes;
        }
        #endregion

        #region XAML.ToolboxItemSettings, настройки панели ToolBox

        /// <summary>
        /// Настройки блока
        /// </summary>
        public XAML.ToolboxItemSettings ToolboxItemSettings { get; set; }


        #endregion

        /// <summary>
        /// The converter makes the grid show this collection as an expandable "Properties" row.
        /// </summary>
        [TypeConverter(typeof(PropertiesCollectionConverter))]
        public PropertiesCollection Properties;
        /// <summary>
        /// Built once from the XAML list, skipping "Error processing" entries, so wrapper positions
        /// can differ from XAML positions. If a section of the XAML path is null, the exception is
        /// swallowed. The collection then keeps what was added so far, possibly nothing, and is
        /// cached, so later calls do not retry.
        /// </summary>
        internal PropertiesCollection GetProperties()
        {
            if (this.Properties != null)
                return this.Properties;

            this.Properties = new PropertiesCollection();
            try
            {
                foreach (XAML.Property property in this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property)
                {
                    if (property.CatalogName == "Error processing")
                        continue;
                    this.Properties.Add(new ClassProperty(this) { Property = property });
                }
            }
            catch { }
            return this.Properties;
        }
        /// <summary>
        /// Creates each missing level of the XAML parameter structure, appends a new XAML.Property,
        /// then appends an initialized wrapper around that same object. The new item ends up last
        /// in both lists.
        /// </summary>
        internal void AddProperty()
        {
            if (this.ToolboxItemSettings.ToolboxItemSettingsProperties == null)
                this.ToolboxItemSettings.ToolboxItemSettingsProperties = new XAML.ToolboxItemSettingsProperties();

            if (this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection == null)
                this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection = new XAML.PropertiesCollection();

            if (this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property == null)
                this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property = new List<XAML.Property>();

            var xProperty = new XAML.Property();
            this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(xProperty);

            if (this.Properties == null)
                this.Properties = new PropertiesCollection();

            var property = new ClassProperty(this) { Property = xProperty };
            property.Initialize();
            this.Properties.Add(property);
        }

        /// <summary>
        /// Removes the shared record from the XAML list and its wrapper from the cache. All XAML
        /// sections must already exist.
        /// </summary>
        internal void DeleteProperty(ClassProperty property)
        {
            this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Remove(property.Property);
            this.Properties.Remove(property);
        }
        /// <summary>
        /// Re-attaches an existing wrapper, such as a deserialized one, by appending its record.
        /// Unlike the parameterless overload, it creates no missing XAML sections and does not set
        /// property.Toolbox.
        /// </summary>
        internal void AddProperty(ClassProperty property)
        {
            this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Add(property.Property);

            if (this.Properties == null) this.Properties = new PropertiesCollection();
            this.Properties.Add(property);
        }

        /// <summary>
        /// Creates any missing connector sections, appends a new record and returns an initialized
        /// wrapper over it. The wrapper is not cached anywhere, but its edits reach the XAML record
        /// directly.
        /// </summary>
        internal ClassConnector AddConnector()
        {
            if (this.ToolboxItemSettings.ToolboxItemSettingsConnectorsSettings == null)
                this.ToolboxItemSettings.ToolboxItemSettingsConnectorsSettings = new XAML.ToolboxItemSettingsConnectorsSettings();

            if (this.ToolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection == null)
                this.ToolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection = new XAML.ConnectorsSettingsCollection();

            if (this.ToolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection.ConnectorSettings == null)
                this.ToolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection.ConnectorSettings = new List<XAML.ConnectorSettings>();

            var connectorSettings = new XAML.ConnectorSettings();
            this.ToolboxItemSettings.ToolboxItemSettingsConnectorsSettings.ConnectorsSettingsCollection.ConnectorSettings.Add(connectorSettings);

            var ret = new ClassConnector() { ConnectorSettings = connectorSettings };
            ret.Initialize();

            return ret;
        }

        /// <summary>
        /// Сериализовать данный класс
        /// </summary>
        /// <returns></returns>
        internal string Serialize()
        {
            // Serializer yields bytes. The byte-order mark is stripped so the decoded string does
            // not begin with U+FEFF.
            var data = Serializer.Serialize(this);
            data = ClassSystem.RemoveBOM(data, data.Length);
            string s = Encoding.UTF8.GetString(data);
            return s;
        }

        /// <summary>
        /// Восстановить данный класс
        /// </summary>
        /// <returns></returns>
        internal static ClassToolbox Deserialize(string data)
        {
            // Проверим тип параметра
            if (!data.StartsWith("<ClassToolbox>"))
                return null;
            // A restored block has no Parent, because that field is XmlIgnore. SetParent must be
            // called before FileName or UpdateInternalName is used.
            try
            {
                return Serializer.Deserialize<ClassToolbox>(data);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the parameter by Name in the XAML list and swaps it with the previous entry. For
        /// [A,B,C], moving C gives [A,C,B]. If it is first, or the previous entry is a hidden
        /// "Error processing" one, the scan goes on to any later parameter with the same name.
        /// </summary>
        internal void PropertyUp(ClassProperty property)
        {
            for (int i = 0; i < this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Count; i++)
            {
                if (this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property[i].Name == property.Name)
                {
                    var i1 = i - 1;
                    if (i1 >= 0 && this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property[i1].CatalogName != "Error processing")
                    {
                        SwapProperties(i, i1);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The mirror of PropertyUp. It swaps with the next entry unless the parameter is last or
        /// the next entry is in "Error processing".
        /// </summary>
        internal void PropertyDown(ClassProperty property)
        {
            for (int i = 0; i < this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Count; i++)
            {
                if (this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property[i].Name == property.Name)
                {
                    var i1 = i + 1;
                    if (i1 < this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property.Count && this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property[i1].CatalogName != "Error processing")
                    {
                        SwapProperties(i, i1);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the records in the XAML list and drops the wrapper cache, so the next
        /// GetProperties rebuilds the wrappers in the new order. Any PropertiesCollection obtained
        /// earlier still shows the old order.
        /// </summary>
        internal void SwapProperties(int ind1, int ind2)
        {
            this.Properties = null;
            Expressions.Swap<XAML.Property>(this.ToolboxItemSettings.ToolboxItemSettingsProperties.PropertiesCollection.Property, ind1, ind2);
        }

        /// <summary>
        /// Appends four connectors after any existing ones. Two are inputs, Top and Left, each
        /// accepting up to 100 incoming links. Two are outputs, Error on the right and Next at the
        /// bottom, each allowing one outgoing link. Calling it twice adds duplicate names.
        /// </summary>
        public void AddFiveConnection()
        {
            ClassConnector connector; 

            connector = AddConnector();
            connector.Name = "Input";
            connector.Orientation = OrientationEnum.Top;
            connector.RelativePosition = RelativePositionEnum.CenterTop;
            connector.MaxInConnections = 100;
            connector.MaxOutConnections = 0;
            connector.Caption = "";
            // Stored as "#000000" by ClassConnector.ToRGB.
            connector.Color = System.Drawing.Color.Black;

            connector = AddConnector();
            connector.Name = "Error";
            connector.Orientation = OrientationEnum.Right;
            connector.RelativePosition = RelativePositionEnum.RightMiddle;
            connector.MaxInConnections = 0;
            connector.MaxOutConnections = 1;
            connector.Caption = "Если ошибка";
            connector.Color = System.Drawing.Color.Red;

            connector = AddConnector();
            connector.Name = "InputLeft";
            connector.Orientation = OrientationEnum.Left;
            connector.RelativePosition = RelativePositionEnum.LeftMiddle;
            connector.MaxInConnections = 100;
            connector.MaxOutConnections = 0;
            connector.Caption = "";
            connector.Color = System.Drawing.Color.Black;

            connector = AddConnector();
            connector.Name = "Next";
            connector.Orientation = OrientationEnum.Bottom;
            connector.RelativePosition = RelativePositionEnum.CenterBottom;
            connector.MaxInConnections = 0;
            connector.MaxOutConnections = 1;
            connector.Caption = "";
            connector.Color = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Обновить внутреннее имя блока и имя функции в коде
        /// </summary>
        internal void UpdateInternalName()
        {
            // Takes a new name from the parent category's item collection, then renames the
            // function in the code. If Parent or the settings are missing, the exception is
            // swallowed; when the name cannot be generated, nothing changes.
            try
            {
                this.ToolboxItemSettings.InternalName = this.Parent.ToolboxSettings.ToolboxSettingsItemsSettings.ToolboxItemSettingsCollection.GenerateInternalName();
                this.ChangeNameFunction();
            }
            catch { }
        }
    }
}
