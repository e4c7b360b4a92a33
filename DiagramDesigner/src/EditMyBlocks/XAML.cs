/*
 * Maps a WPF ResourceDictionary file to classes for XmlSerializer, so the toolbox definitions can
 * be loaded and written back as XAML. The root ResourceDictionary holds brushes, a gradient brush,
 * styles and ToolboxSettings. Each ToolboxSettings reaches its items through
 * ToolboxSettings.ItemsSettings and ToolboxItemSettingsCollection. Each item carries its code, a
 * PropertiesCollection of Property entries and a ConnectorsSettingsCollection. Element names
 * containing a dot mirror XAML property-element syntax, and every attribute is kept as a string,
 * so nothing is parsed or validated on load.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace EditMyBlocks
{
    /// <summary>
    /// Serves only as a container: the mapping types are nested inside it and are named from
    /// outside as XAML.Brush, XAML.ResourceDictionary and so on.
    /// </summary>
    public class XAML
    {



/// <summary>
/// A keyed solid brush whose colour is the element's text content. Key is read and written as x:Key
/// in the XAML namespace.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="Brush", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
public class Brush {
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Key", Namespace="http://schemas.microsoft.com/winfx/2006/xaml")]
    public string Key { get; set; }
    
    [System.Xml.Serialization.XmlTextAttribute()]
    public string Text { get; set; }
}

/// <summary>
/// Color and Offset stay as the raw attribute text, so an offset such as 0.5 is neither checked nor
/// converted.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="GradientStop", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
public class GradientStop {
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Color")]
    public string Color { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Offset")]
    public string Offset { get; set; }
}

/// <summary>
/// Stands in for the LinearGradientBrush.GradientStops property element, and its list holds each
/// GradientStop child in document order.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="LinearGradientBrush.GradientStops", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
public class LinearGradientBrushGradientStops {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="GradientStop", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
    public List<GradientStop> GradientStop { get; set; }
}

/// <summary>
/// StartPoint and EndPoint are kept as the XAML text, for example "0,0" and "0,1".
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="LinearGradientBrush", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
public class LinearGradientBrush {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="LinearGradientBrush.GradientStops", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
    public LinearGradientBrushGradientStops LinearGradientBrushGradientStops { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Key", Namespace="http://schemas.microsoft.com/winfx/2006/xaml")]
    public string Key { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="StartPoint")]
    public string StartPoint { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="EndPoint")]
    public string EndPoint { get; set; }
}

/// <summary>
/// Holds one Property and Value pair of a Style, both as unparsed strings.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="Setter", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
public class Setter {
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Property")]
    public string Property { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Value")]
    public string Value { get; set; }
}

/// <summary>
/// TargetType and BasedOn are carried through as text, so a markup-extension value in BasedOn is
/// not resolved here.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="Style", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
public class Style {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="Setter", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
    public List<Setter> Setter { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Key", Namespace="http://schemas.microsoft.com/winfx/2006/xaml")]
    public string Key { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="TargetType")]
    public string TargetType { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="BasedOn")]
    public string BasedOn { get; set; }
}

/// <summary>
/// The property element under a toolbox item that wraps its PropertiesCollection. The Serializer's
/// custom writer gives an empty PropertiesCollection an explicit end tag.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="ToolboxItemSettings.Properties", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class ToolboxItemSettingsProperties {
    
    /// <summary>
    /// When this is null, XmlSerializer writes no PropertiesCollection element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertiesCollection", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public PropertiesCollection PropertiesCollection { get; set; }
}

/// <summary>
/// Describes one connector of an item. The connection limits are strings, so a limit of 1 is stored
/// as "1" and is not converted here.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="ConnectorSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class ConnectorSettings {
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name")]
    public string Name { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Orientation")]
    public string Orientation { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="RelativePosition")]
    public string RelativePosition { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="MaxInConnections")]
    public string MaxInConnections { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="MaxOutConnections")]
    public string MaxOutConnections { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Caption")]
    public string Caption { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Color")]
    public string Color { get; set; }
}

[System.Xml.Serialization.XmlRootAttribute(ElementName="ConnectorsSettingsCollection", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class ConnectorsSettingsCollection {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="ConnectorSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public List<ConnectorSettings> ConnectorSettings { get; set; }
}

/// <summary>
/// Together with ConnectorsSettingsCollection, reproduces the two nested elements around the
/// connectors, and each ConnectorSettings child is kept in the list in file order.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="ToolboxItemSettings.ConnectorsSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class ToolboxItemSettingsConnectorsSettings {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="ConnectorsSettingsCollection", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public ConnectorsSettingsCollection ConnectorsSettingsCollection { get; set; }
}

/// <summary>
/// One toolbox item. Its attributes hold names, paths, size and flags as text, and its three child
/// elements hold code, properties and connectors. Any of these children may be absent and is then
/// left null after deserialization.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="ToolboxItemSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class ToolboxItemSettings {
    
    /// <summary>
    /// Typed as XmlCDataSection so the code is read and written as a CDATA section, which keeps
    /// angle brackets and ampersands in it unescaped in the file.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(ElementName="ToolboxItemSettings.Code", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public XmlCDataSection ToolboxItemSettingsCode { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="ToolboxItemSettings.Properties", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public ToolboxItemSettingsProperties ToolboxItemSettingsProperties { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="ToolboxItemSettings.ConnectorsSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public ToolboxItemSettingsConnectorsSettings ToolboxItemSettingsConnectorsSettings { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="DisplayName")]
    public string DisplayName { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="InternalName")]
    public string InternalName { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="FriendlyName")]
    public string FriendlyName { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="UrlVideo")]
    public string UrlVideo { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="PathStyle")]
    public string PathStyle { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="PathStyle_DragThumb")]
    public string PathStyle_DragThumb { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Width")]
    public string Width { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Height")]
    public string Height { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="PathToImage")]
    public string PathToImage { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="PathToToolboxImage")]
    public string PathToToolboxImage { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="ImageType")]
    public string ImageType { get; set; }
    
    /// <summary>
    /// NoDelete, Invisible and Proportional are strings rather than bools, so whatever text the
    /// file holds is written back unchanged.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="NoDelete")]
    public string NoDelete { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Invisible")]
    public string Invisible { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Proportional")]
    public string Proportional { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Version")]
    public string Version { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="TextColor")]
    public string TextColor { get; set; }

    /// <summary>
    /// Not serialized. Setting it writes the same path to both PathToImage and PathToToolboxImage,
    /// while reading it returns only PathToImage, so a toolbox image set directly is not reflected
    /// here.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public string Image
    {
        get { return PathToImage; }
        set
        {
            PathToImage = value;
            PathToToolboxImage = value;
        }
    }
}

/// <summary>
/// One editable property of an item. Type, EnumVariants and Visible are kept as text.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="Property", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class Property {
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name")]
    public string Name { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Caption")]
    public string Caption { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Tooltip")]
    public string Tooltip { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="CatalogName")]
    public string CatalogName { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Type")]
    public string Type { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Value")]
    public string Value { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="EnumVariants")]
    public string EnumVariants { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Visible")]
    public string Visible { get; set; }

    /// <summary>
    /// Starts as two double-quote characters. A Property created in code, or read from an element
    /// with no DefaultValue attribute, therefore still writes DefaultValue with that text.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "DefaultValue")]
    public string DefaultValue { get; set; } = "\"\"";
}

[System.Xml.Serialization.XmlRootAttribute(ElementName="PropertiesCollection", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class PropertiesCollection {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="Property", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public List<Property> Property { get; set; }
}

[System.Xml.Serialization.XmlRootAttribute(ElementName="ToolboxItemSettingsCollection", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class ToolboxItemSettingsCollection {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="ToolboxItemSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public List<ToolboxItemSettings> ToolboxItemSettings { get; set; }

    /// <summary>
    /// Builds "MyBlock" plus a lowercased id from ClassSystem.GetUniqueId and keeps drawing new ids
    /// until no existing item has that InternalName. If the item list is null, the loop throws, the
    /// exception is swallowed and the first candidate is returned.
    /// </summary>
    internal string GenerateInternalName()
    {
            string InternalName = "MyBlock" + ClassSystem.GetUniqueId().ToLower();
            try
            {
                while (true)
                {
                    bool FindOK = true;
                    foreach (var item in ToolboxItemSettings)
                    {
                        if (item.InternalName == InternalName)
                        {
                            FindOK = false;
                            break;
                        }
                    }

                    // Exits only when a full pass finds no clash. Otherwise a fresh id is drawn
                    // and the whole list is scanned again.
                    if (FindOK) { break; }

                    InternalName = "MyBlock" + ClassSystem.GetUniqueId().ToLower();
                }
            }
            catch { }

        return InternalName;
    }
}

/// <summary>
/// Wraps the ToolboxSettings.ItemsSettings property element, which holds a single
/// ToolboxItemSettingsCollection.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="ToolboxSettings.ItemsSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class ToolboxSettingsItemsSettings {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="ToolboxItemSettingsCollection", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public ToolboxItemSettingsCollection ToolboxItemSettingsCollection { get; set; }
}

/// <summary>
/// One toolbox group. Its Key is written as x:Key, and Name, Caption, ToolboxGridType and Version
/// are plain text attributes.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="ToolboxSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
public class ToolboxSettings {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="ToolboxSettings.ItemsSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public ToolboxSettingsItemsSettings ToolboxSettingsItemsSettings { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Key", Namespace="http://schemas.microsoft.com/winfx/2006/xaml")]
    public string Key { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Name")]
    public string Name { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Caption")]
    public string Caption { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="ToolboxGridType")]
    public string ToolboxGridType { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Version")]
    public string Version { get; set; }
}

/// <summary>
/// Root of the file. Brushes are an array, and styles and toolbox groups are lists.
/// LinearGradientBrush is a single member, so it maps to one gradient brush object only.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(ElementName="ResourceDictionary", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
public class ResourceDictionary {
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="Brush", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
    public Brush[] Brush { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="LinearGradientBrush", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
    public LinearGradientBrush LinearGradientBrush { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="Style", Namespace="http://schemas.microsoft.com/winfx/2006/xaml/presentation")]
    public List<Style> Style { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute(ElementName="ToolboxSettings", Namespace="clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
    public List<ToolboxSettings> ToolboxSettings { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="xmlns")]
    public string Xmlns { get; set; }
    
    /// <summary>
    /// X and Core are attributes in the xmlns namespace, so they map to the xmlns:x and xmlns:core
    /// declarations and keep those prefixes' namespace text.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="x", Namespace="http://www.w3.org/2000/xmlns/")]
    public string X { get; set; }
    
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="core", Namespace="http://www.w3.org/2000/xmlns/")]
    public string Core { get; set; }
}
    }
}
