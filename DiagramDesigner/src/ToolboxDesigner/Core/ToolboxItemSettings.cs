using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Avalonia.PropertyGrid.ToolboxItem;
using DiagramDesigner;
using DiagramDesigner.Models;
using MVVM_Framework;

namespace ToolboxDesigner.Core
{
    /// <summary>
    /// One block: its palette definition (name, look, connectors, property list, code) and, once
    /// placed on a diagram, the values of its properties. A block library (RobotBlocksTemplate,
    /// MyBlocks) holds the first form (ParseXml); a diagram (.process) stores the block in the form
    /// the robot agent reads (SaveXmlProcess / ParseXmlProcess).
    /// </summary>
    public class ToolboxItemSettings : BindableBase
    {
        internal static readonly XNamespace xmlns = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner";

        private string _displayName = "";
        private bool _invisible;
        private DynamicProperties<string, object> _dynamicProperties;

        public string InternalName { get; set; } = "";

        public string DisplayName
        {
            get => _displayName;
            set
            {
                if (SetProperty(ref _displayName, value ?? ""))
                {
                    OnPropertyChanged(nameof(Text));
                    OnPropertyChanged(nameof(Name));
                    if (_dynamicProperties != null) _dynamicProperties.Caption = _displayName;
                }
            }
        }

        public string FriendlyName { get; set; } = "";
        public string UrlVideo { get; set; } = "";
        public string Description { get; set; } = "";
        public string Code { get; set; } = "";
        public string PathStyle { get; set; } = "";
        public string PathStyle_DragThumb { get; set; } = "";
        public string TextColor { get; set; } = "#FF000000";
        /// <summary>
        /// Version of the block's definition; a diagram's block older than the palette's is
        /// offered an update.
        /// </summary>
        public int Version { get; set; }
        public string PathToImage { get; set; } = "";
        public string PathToToolboxImage { get; set; } = "";
        public double Width { get; set; } = 120;
        public double Height { get; set; } = 60;
        public ImageBlockType ImageType { get; set; } = ImageBlockType.NoImage;
        public bool NoDelete { get; set; }
        public bool Proportional { get; set; }
        public bool LinuxAvailable { get; set; } = true;
        public bool Breakpoint { get; set; }
        public bool IsExpressionOnPause { get; set; }
        public string ExpressionOnPause { get; set; } = "";
        public bool IsCollapsedBlock { get; set; }

        public bool Invisible
        {
            get => _invisible;
            set => SetProperty(ref _invisible, value);
        }

        public PropertiesCollection Properties { get; set; } = new PropertiesCollection();
        public ConnectorsSettingsCollection ConnectorsSettings { get; set; } = new ConnectorsSettingsCollection();

        /// <summary>
        /// The toolbox group the block belongs to (resolved from the palette when first needed).
        /// </summary>
        public ToolboxSettings Parent { get; set; }

        // What the palette and the block views show.
        public string Name => DisplayName;
        public string Text
        {
            get => DisplayName;
            set => DisplayName = value;
        }
        public string StyleClasses => PathStyle;
        public string ImagePath => string.IsNullOrEmpty(PathToToolboxImage) ? PathToImage : PathToToolboxImage;
        public string ImageDarkPath => ImagePath;

        /// <summary>
        /// The property values as the property grid edits them (typed: Expression, Selector,
        /// ImageType, EnumType, bool...); an edit is written back to <see cref="Properties"/>.
        /// </summary>
        public DynamicProperties<string, object> DynamicProperties
        {
            get
            {
                if (_dynamicProperties == null) InitValues();
                return _dynamicProperties;
            }
        }

        #region values

        /// <summary>
        /// Turns the stored text of a property into the value the grid edits.
        /// </summary>
        private static object ToValue(Property property, string value)
        {
            value ??= "";
            switch (property.Type)
            {
                case "Expression":
                case "Variable":
                    return new Expression(value);
                case "Enum":
                    return new EnumType(property.EnumVariants ?? "", property.Name) { SelectedValue = value };
                case "EnumMulti":
                    return new EnumMultiType(property.EnumVariants ?? "", property.Name) { SelectedValue = value };
                case "Bool":
                    return value.ToBoolean();
                case "Int64":
                    return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : 0L;
                case "Selector":
                    return new Selector(string.IsNullOrEmpty(value) ? "<Selector />" : value);
                case "Image":
                case "ImageType":
                    return new ImageType(value);
                default:
                    return value;
            }
        }

        private static string ToText(object value) => value switch
        {
            null => "",
            bool b => b ? "True" : "False",
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString() ?? "",
        };

        /// <summary>
        /// (Re)builds <see cref="DynamicProperties"/> from the property list; an object already made
        /// is kept, as the property grid and the editor windows hold it.
        /// </summary>
        public void InitValues()
        {
            if (_dynamicProperties != null)
                _dynamicProperties.PropertyChanged -= DynamicProperties_PropertyChanged;

            var dynamicProperties = _dynamicProperties ?? new DynamicProperties<string, object>
            {
                Caption = DisplayName,
                Name = InternalName,
                UrlVideo = UrlVideo,
            };
            int index = 0;
            foreach (var property in Properties)
            {
                if (property == null || string.IsNullOrEmpty(property.Name)) continue;
                var attributes = property.ToPropertyAttributes(index++);
                if (!property.Visible)
                    attributes.Attributes.Add(new BrowsableAttribute(false));
                var value = ToValue(property, property.Value);
                if (value is INotifyPropertyChanged notify)
                    notify.PropertyChanged += Value_PropertyChanged;
                dynamicProperties.AddProperty(property.Name, value, attributes);
            }
            dynamicProperties.PropertyChanged += DynamicProperties_PropertyChanged;
            _dynamicProperties = dynamicProperties;
        }

        private void DynamicProperties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var property = Properties.FirstOrDefault(p => p.Name == e.PropertyName);
            if (property != null && _dynamicProperties.ContainsKey(property.Name))
            {
                var value = _dynamicProperties[property.Name];
                property.Value = ToText(value);
                if (value is INotifyPropertyChanged notify)
                {
                    // typed values (Expression, EnumType...) are edited in place later on
                    notify.PropertyChanged -= Value_PropertyChanged;
                    notify.PropertyChanged += Value_PropertyChanged;
                }
            }
            OnPropertyChanged(e.PropertyName);
        }

        private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_dynamicProperties == null) return;
            foreach (var pair in _dynamicProperties)
            {
                if (ReferenceEquals(pair.Value, sender))
                {
                    var property = Properties.FirstOrDefault(p => p.Name == pair.Key);
                    if (property != null) property.Value = ToText(sender);
                    OnPropertyChanged(pair.Key);
                    return;
                }
            }
        }

        /// <summary>
        /// Stores the text of a property and returns the value for <see cref="DynamicProperties"/>.
        /// </summary>
        public object SetPropertyValue(Property property, string value)
        {
            if (property == null) return null;
            property.Value = value ?? "";
            return ToValue(property, property.Value);
        }

        /// <summary>
        /// Shows the values of the property list in the grid after they were changed in the list
        /// (the grid's own edits reach the list as they are made).
        /// </summary>
        public void Update()
        {
            if (_dynamicProperties == null) return;
            foreach (var property in Properties)
            {
                if (_dynamicProperties.ContainsKey(property.Name)
                    && ToText(_dynamicProperties[property.Name]) != (property.Value ?? ""))
                    _dynamicProperties[property.Name] = ToValue(property, property.Value);
            }
            OnPropertyChanged(nameof(DynamicProperties));
        }

        /// <summary>
        /// The diagram a nested-diagram block calls (its DiagramName property without quotes),
        /// or null when the block calls none. With isFullName the name is made a full path, under
        /// the open project's folder when it is relative.
        /// </summary>
        public Task<string> GetNestedDiagramName(bool isFullName = false)
        {
            var property = Properties.FirstOrDefault(p => p.Name == "DiagramName");
            if (property == null) return Task.FromResult<string>(null);
            Update();
            var name = (property.Value ?? "").Trim().Trim('"');
            if (name.Length == 0) return Task.FromResult<string>(null);
            if (isFullName && !Path.IsPathRooted(name))
            {
                var projectDir = App.MainModel?.Project?.ProjectFile?.DirectoryName;
                if (!string.IsNullOrEmpty(projectDir)) name = Path.Combine(projectDir, name);
            }
            return Task.FromResult(name);
        }

        #endregion

        #region xml

        private static bool Bool(XElement item, string name, bool def = false)
        {
            var value = item.AttributeValue(name);
            return string.IsNullOrEmpty(value) ? def : value.ToBoolean();
        }

        private static double Number(XElement item, string name, double def)
        {
            var value = item.AttributeValue(name);
            return double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : def;
        }

        /// <summary>
        /// Reads a block from a block library (attributes, Code as attribute or CDATA element,
        /// property and connector lists); null when the element is not a block.
        /// </summary>
        public static ToolboxItemSettings ParseXml(XElement itemXML)
        {
            try
            {
                if (itemXML == null || itemXML.Name.LocalName != "ToolboxItemSettings") return null;
                var result = new ToolboxItemSettings
                {
                    InternalName = itemXML.AttributeValue("InternalName"),
                    DisplayName = itemXML.AttributeValue("DisplayName"),
                    FriendlyName = itemXML.AttributeValue("FriendlyName"),
                    UrlVideo = itemXML.AttributeValue("UrlVideo"),
                    Description = itemXML.AttributeValue("Description"),
                    PathStyle = itemXML.AttributeValue("PathStyle"),
                    PathStyle_DragThumb = itemXML.AttributeValue("PathStyle_DragThumb"),
                    TextColor = itemXML.AttributeValue("TextColor", "#FF000000"),
                    Version = ClassSystem.ToInt32(itemXML.AttributeValue("Version")),
                    PathToImage = itemXML.AttributeValue("PathToImage"),
                    PathToToolboxImage = itemXML.AttributeValue("PathToToolboxImage"),
                    Width = Number(itemXML, "Width", 120),
                    Height = Number(itemXML, "Height", 60),
                    NoDelete = Bool(itemXML, "NoDelete"),
                    Invisible = Bool(itemXML, "Invisible"),
                    Proportional = Bool(itemXML, "Proportional"),
                    LinuxAvailable = Bool(itemXML, "LinuxAvailable", true),
                    Breakpoint = Bool(itemXML, "Breakpoint"),
                    IsExpressionOnPause = Bool(itemXML, "IsExpressionOnPause"),
                    ExpressionOnPause = itemXML.AttributeValue("ExpressionOnPause"),
                    IsCollapsedBlock = Bool(itemXML, "IsCollapsedBlock"),
                };
                if (Enum.TryParse<ImageBlockType>(itemXML.AttributeValue("ImageType"), true, out var imageType))
                    result.ImageType = imageType;

                var code = itemXML.Attribute("Code")?.Value ?? itemXML.Element(xmlns + "ToolboxItemSettings.Code")?.Value;
                result.Code = code ?? "";

                var properties = itemXML.Element(xmlns + "ToolboxItemSettings.Properties")?.Element(xmlns + "PropertiesCollection");
                if (properties != null)
                {
                    foreach (var p in properties.Elements(xmlns + "Property"))
                    {
                        var property = Property.ParseXml(p);
                        if (property != null) result.Properties.Add(property);
                    }
                }

                var connectors = itemXML.Element(xmlns + "ToolboxItemSettings.ConnectorsSettings")?.Element(xmlns + "ConnectorsSettingsCollection");
                if (connectors != null)
                {
                    foreach (var c in connectors.Elements(xmlns + "ConnectorSettings"))
                    {
                        var connector = ConnectorSettings.ParseXml(c);
                        if (connector != null) result.ConnectorsSettings.Add(connector);
                    }
                }
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads a block as a diagram stores it (the text SaveXmlProcess wrote).
        /// </summary>
        public static ToolboxItemSettings ParseXmlProcess(string xml)
        {
            try
            {
                return ParseXml(XElement.Parse(xml));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The block as a diagram stores it: the robot agent reads InternalName, Code, the
        /// property values and the connectors from it.
        /// </summary>
        public string SaveXmlProcess()
        {
            Update();
            var res = new XElement(xmlns + "ToolboxItemSettings");
            res.SetAttributeValue("DisplayName", DisplayName);
            res.SetAttributeValue("InternalName", InternalName);
            res.SetAttributeValue("FriendlyName", FriendlyName);
            res.SetAttributeValue("UrlVideo", UrlVideo);
            res.SetAttributeValue("Description", Description);
            res.SetAttributeValue("Code", Code);
            res.SetAttributeValue("PathStyle", PathStyle);
            res.SetAttributeValue("PathStyle_DragThumb", PathStyle_DragThumb);
            res.SetAttributeValue("TextColor", TextColor);
            res.SetAttributeValue("Version", Version);
            res.SetAttributeValue("PathToImage", PathToImage);
            res.SetAttributeValue("PathToToolboxImage", PathToToolboxImage);
            res.SetAttributeValue("ImageType", ImageType.ToString());
            res.SetAttributeValue("Width", Width.ToString(CultureInfo.InvariantCulture));
            res.SetAttributeValue("Height", Height.ToString(CultureInfo.InvariantCulture));
            res.SetAttributeValue("NoDelete", NoDelete);
            res.SetAttributeValue("Invisible", Invisible);
            res.SetAttributeValue("Proportional", Proportional);
            res.SetAttributeValue("LinuxAvailable", LinuxAvailable);
            res.SetAttributeValue("Breakpoint", Breakpoint);
            res.SetAttributeValue("IsExpressionOnPause", IsExpressionOnPause);
            res.SetAttributeValue("ExpressionOnPause", ExpressionOnPause);
            res.SetAttributeValue("IsCollapsedBlock", IsCollapsedBlock);
            res.Add(new XElement(xmlns + "ToolboxItemSettings.Properties",
                new XElement(xmlns + "PropertiesCollection", Properties.Select(p => p.SaveXml()))));
            res.Add(new XElement(xmlns + "ToolboxItemSettings.ConnectorsSettings",
                new XElement(xmlns + "ConnectorsSettingsCollection", ConnectorsSettings.Select(c => c.SaveXml()))));
            return res.ToString(SaveOptions.DisableFormatting);
        }

        #endregion

        public override string ToString() => DisplayName;
    }

    /// <summary>
    /// One connector of a block: where it sits ("x,y" fractions of the block), which side it faces
    /// and how many connections may come in and go out.
    /// </summary>
    public class ConnectorSettings
    {
        public string Name { get; set; } = "";
        public ConnectorOrientation Orientation { get; set; } = ConnectorOrientation.None;
        public string RelativePosition { get; set; } = "0,0";
        public int MaxInConnections { get; set; }
        public int MaxOutConnections { get; set; }
        public string Caption { get; set; } = "";
        public string Color { get; set; } = "";

        public static ConnectorSettings ParseXml(XElement itemXML)
        {
            try
            {
                var result = new ConnectorSettings
                {
                    Name = itemXML.AttributeValue("Name"),
                    RelativePosition = itemXML.AttributeValue("RelativePosition", "0,0"),
                    MaxInConnections = ClassSystem.ToInt32(itemXML.AttributeValue("MaxInConnections")),
                    MaxOutConnections = ClassSystem.ToInt32(itemXML.AttributeValue("MaxOutConnections")),
                    Caption = itemXML.AttributeValue("Caption"),
                    Color = itemXML.AttributeValue("Color"),
                };
                if (Enum.TryParse<ConnectorOrientation>(itemXML.AttributeValue("Orientation"), true, out var orientation))
                    result.Orientation = orientation;
                return result;
            }
            catch
            {
                return null;
            }
        }

        public XElement SaveXml()
        {
            var res = new XElement(ToolboxItemSettings.xmlns + "ConnectorSettings");
            res.SetAttributeValue("Name", Name);
            res.SetAttributeValue("Orientation", Orientation.ToString());
            res.SetAttributeValue("RelativePosition", RelativePosition);
            res.SetAttributeValue("MaxInConnections", MaxInConnections);
            res.SetAttributeValue("MaxOutConnections", MaxOutConnections);
            res.SetAttributeValue("Caption", Caption);
            res.SetAttributeValue("Color", Color);
            return res;
        }

        /// <summary>
        /// The connector's place as fractions of the block's width and height.
        /// </summary>
        public (double X, double Y) GetRelativePosition()
        {
            var parts = (RelativePosition ?? "").Split(',');
            double x = 0, y = 0;
            if (parts.Length == 2)
            {
                double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x);
                double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y);
            }
            return (x, y);
        }
    }
}
