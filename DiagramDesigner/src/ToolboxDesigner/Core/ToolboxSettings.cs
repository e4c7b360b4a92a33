/*
 * Holds the settings for one toolbox group and builds them from XAML-style XML. ParseXml reads the
 * key, name and grid type from attributes. It then parses each child of the nested item collection
 * element into item settings, keeping only non-null results. Label and IsMyBlocks derive display
 * and grouping facts from Caption and Name. Three list subclasses supply named collection types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Linq;
using DiagramDesigner;

namespace ToolboxDesigner.Core
{
    [DataContract]
    public class ToolboxSettings
    {
        public string Key { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string Version { get; set; }
        public ToolboxType ToolboxGridType { get; set; }
        public string AliasDescription { get; set; }
        public string ProtoName { get; set; }
        public string FileName { get; set; } = "";

        [DataMember]
        public ToolboxItemSettingsCollection ItemsSettings { get; set; } = new ToolboxItemSettingsCollection();

        /// <summary>
        /// Keeps the full text of the source element; only ParseXml sets it.
        /// </summary>
        private string XmlOriginal = "";

        public string Label
        {
            get
            {
                // An empty Caption counts as absent, so a caption of "" still shows Name.
                if (!string.IsNullOrEmpty(Caption))
                    return Caption;

                return Name;
            }
        }

        public bool IsExpanded { get; set; }

        public bool Invisible { get; set; }
        public bool IsMyBlocks
        {
            // The match is exact and case-sensitive; any other name gives false.
            get { return Name == "MyBlocks" || Name == "RobotBlocks"; }
        }

        /// <summary>
        /// Caption and Version are not read here and stay null.
        /// </summary>
        public static ToolboxSettings ParseXml(XElement itemXML)
        {
            try
            {
                #region Xmlns
                XNamespace xaml = @"http://schemas.microsoft.com/winfx/2006/xaml";
                XNamespace xmlns = @"clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner";
                #endregion

                var toolboxSettings = new ToolboxSettings();
                toolboxSettings.XmlOriginal = itemXML.ToString();
                // The key comes from the attribute in the XAML namespace, not from a plain Key
                // attribute.
                toolboxSettings.Key = itemXML.AttributeValue(xaml + "Key");
                toolboxSettings.Name = itemXML.AttributeValue("Name");
                toolboxSettings.ToolboxGridType = ClassSystem.ToEnum<ToolboxType>(itemXML.AttributeValue("ToolboxGridType"));
                toolboxSettings.ItemsSettings = new ToolboxItemSettingsCollection();
                // If either nested element is missing, Element returns null and the chain throws,
                // so the whole parse returns null rather than a group without items.
                foreach (var item in itemXML.Element(xmlns + "ToolboxSettings.ItemsSettings").Element(xmlns + "ToolboxItemSettingsCollection").Elements().ToList())
                {
                    var toolBoxItemSettings = ToolboxItemSettings.ParseXml(item);
                    if (toolBoxItemSettings != null)
                        toolboxSettings.ItemsSettings.Add(toolBoxItemSettings);
                }
                return toolboxSettings;
            }
            catch
            {
                return null;
            }
        }
    }

    public class ToolboxItemSettingsCollection : List<ToolboxItemSettings>
    {

    }

    public class PropertiesCollection:List<Property>
    {

    }

   public class ConnectorsSettingsCollection : List<ConnectorSettings>
    {
        
    }
}
