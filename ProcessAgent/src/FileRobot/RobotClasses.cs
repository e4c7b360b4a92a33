/*
 * Defines XmlSerializer classes for two documents: an editor diagram file and a toolbox block
 * description. A diagram Root holds the designer items, the connections and the diagram
 * properties. Each connection links a source item to a sink item by ID and names the connector it
 * leaves from. BlockInformation walks these connections to find following blocks, and it rewrites
 * connector placeholders in ToolboxItemSettings.Code using ConnectorSettings. Every value is kept
 * as text exactly as written in the XML, so flags and numbers have to be parsed by the code that
 * uses them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ProcessAgent.FileRobot
{
	/// <summary>
	/// This class only groups the nested serialization types and has no members of its own.
	/// </summary>
	public class RobotClasses
	{
		/// <summary>
		/// Класс - item редактора Robot
		/// </summary>
		[XmlRoot(ElementName = "DesignerItem")]
		public class DesignerItem
		{
			/// <summary>
			/// Because of XmlIgnore this is never read from the XML, so after deserialization it
			/// stays null until code assigns it.
			/// </summary>
			[XmlIgnore()]
			public Root Parent { get; set; }
			/// <summary>
			/// Geometry is stored as raw strings, so nothing is converted to numbers on load.
			/// </summary>
			[XmlElement(ElementName = "Left")]
			public string Left { get; set; }
			[XmlElement(ElementName = "Top")]
			public string Top { get; set; }
			[XmlElement(ElementName = "Width")]
			public string Width { get; set; }
			[XmlElement(ElementName = "Height")]
			public string Height { get; set; }
			/// <summary>
			/// GetConnectedItem compares this to SinkID with exact, case-sensitive equality,
			/// whereas GetBlock2ID compares case-insensitively.
			/// </summary>
			[XmlElement(ElementName = "ID")]
			public string ID { get; set; }
			[XmlElement(ElementName = "zIndex")]
			public string ZIndex { get; set; }
			[XmlElement(ElementName = "IsGroup")]
			public string IsGroup { get; set; }
			/// <summary>
			/// This is text from the file, separate from the bool isEnabled on BlockInformation.
			/// </summary>
			[XmlElement(ElementName = "IsEnabled")]
			public string IsEnabled { get; set; }
			[XmlElement(ElementName = "ParentID")]
			public string ParentID { get; set; }
			/// <summary>
			/// This is excluded from serialization, like Parent, and must be filled in after
			/// loading.
			/// </summary>
			[XmlIgnore()]
			public ToolboxItemSettings ItemCode { get; set; }
			[XmlElement(ElementName = "Content")]
			public string Content { get; set; }
		}

		[XmlRoot(ElementName = "DesignerItems")]
		public class DesignerItems
		{
			/// <summary>
			/// XmlElement on a list means DesignerItem elements repeat directly inside
			/// DesignerItems. GetConnectedItem loops over this list inside a try, so a null list
			/// there gives no connection instead of an exception.
			/// </summary>
			[XmlElement(ElementName = "DesignerItem")]
			public List<DesignerItem> DesignerItem { get; set; }
		}


		[XmlRoot(ElementName = "Connection")]
		public class Connection
		{
			[XmlElement(ElementName = "SourceID")]
			public string SourceID { get; set; }
			[XmlElement(ElementName = "SinkID")]
			public string SinkID { get; set; }
			/// <summary>
			/// Holds the connector looked up by BlockInformation, such as Next, Yes, Out, Error,
			/// Default or InOut.
			/// </summary>
			[XmlElement(ElementName = "SourceConnectorName")]
			public string SourceConnectorName { get; set; }
			[XmlElement(ElementName = "SinkConnectorName")]
			public string SinkConnectorName { get; set; }
			[XmlElement(ElementName = "SourceArrowSymbol")]
			public string SourceArrowSymbol { get; set; }
			[XmlElement(ElementName = "SinkArrowSymbol")]
			public string SinkArrowSymbol { get; set; }
			[XmlElement(ElementName = "zIndex")]
			public string ZIndex { get; set; }
		}

		[XmlRoot(ElementName = "Connections")]
		public class Connections
		{
			[XmlElement(ElementName = "Connection")]
			public List<Connection> Connection { get; set; }
		}



        /// <summary>
        /// Класс - переменная блока диаграммы редактора RobotDesigner
        /// </summary>
        [XmlRoot(ElementName = "DiagramProperty")]
		public class DiagramProperty
		{
			[XmlAttribute(AttributeName = "Name")]
			public string Name { get; set; }

            /// <summary>
            /// Проверка на задание переменной, как локальной переменной блока при вызове блоков
            /// </summary>
            [XmlIgnore]
            public bool IsPrivate { get; set; }

            /// <summary>
            /// IsPrivate above has XmlIgnore, so it only survives in memory and is set through
            /// Create.
            /// </summary>
            [XmlAttribute(AttributeName = "Type")]
			public string Type { get; set; }
			[XmlAttribute(AttributeName = "DefaultValue")]
			public string DefaultValue { get; set; }
			[XmlAttribute(AttributeName = "Value")]
			public string Value { get; set; }
			/// <summary>
			/// The casing is not uniform: Create stores "True", while
			/// DiagramInformation.GetPrivateVariable stores "false".
			/// </summary>
			[XmlAttribute(AttributeName = "IsGlobal")]
			public string IsGlobal { get; set; }

			/// <summary>
			/// For example, Create("x", true) gives Name x, Type "Object", an empty DefaultValue, a
			/// null Value and IsPrivate true.
			/// </summary>
			internal static DiagramProperty Create(string name, bool isprivate = false) => new DiagramProperty { Name = name, Type = "Object", DefaultValue = "", IsGlobal = "True", Value = null, IsPrivate = isprivate };
		}


		[XmlRoot(ElementName = "Properties")]
		public class Properties
		{
			[XmlElement(ElementName = "DiagramProperty")]
			public List<DiagramProperty> DiagramProperty { get; set; }
		}



		/// <summary>
		/// DiagramInformation.Root holds this element and its three child sections.
		/// </summary>
		[XmlRoot("Root")]
		public class Root
		{
			[XmlElement("DesignerItems")]
			public DesignerItems DesignerItems { get; set; }
			[XmlElement("Connections")]
			public Connections Connections { get; set; }
			[XmlElement("Properties")]
			public Properties Properties { get; set; }
		}


		/// <summary>
		/// Every toolbox element below carries this namespace, so element names must match in both
		/// name and namespace to deserialize.
		/// </summary>
		[XmlRoot(ElementName = "ToolboxItemSettings", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
		public class ToolboxItemSettings
		{
			[XmlAttribute("DisplayName")]
			public string DisplayName { get; set; }
			[XmlAttribute("InternalName")]
			public string InternalName { get; set; }
			/// <summary>
			/// This is a template with {{{connectorLeft}}}-style placeholders that
			/// BlockInformation.GetCode replaces.
			/// </summary>
			[XmlAttribute("Code")]
			public string Code { get; set; }
			/// <summary>
			/// The dotted element name follows XAML property-element syntax.
			/// </summary>
			[XmlElement(ElementName = "ToolboxItemSettings.Properties", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
			public ToolboxItemSettingsProperties Properties { get; set; }
			[XmlElement(ElementName = "ToolboxItemSettings.ConnectorsSettings", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
			public ToolboxItemSettingsConnectorsSettings ToolboxItemSettingsConnectorsSettings { get; set; }
			/// <summary>
			/// The pause and breakpoint flags stay as strings.
			/// </summary>
			[XmlAttribute("IsExpressionOnPause")]
			public string IsExpressionOnPause { get; set; }
			[XmlAttribute("ExpressionOnPause")]
			public string ExpressionOnPause { get; set; }
			[XmlAttribute("IsCollapsedBlock")]
			public string IsCollapsedBlock { get; set; }
			[XmlAttribute("Breakpoint")]
			public string Breakpoint { get; set; }
			[XmlAttribute("LinuxAvailable")]
			public string LinuxAvailable { get; set; }
		}

		[XmlRoot(ElementName = "Property", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
		public class Property
		{
			[XmlAttribute(AttributeName = "Name")]
			public string Name { get; set; }
			[XmlAttribute(AttributeName = "Type")]
			public string Type { get; set; }
			[XmlAttribute(AttributeName = "Caption")]
			public string Caption { get; set; }
			[XmlAttribute(AttributeName = "Tooltip")]
			public string Tooltip { get; set; }
			[XmlAttribute(AttributeName = "CatalogName")]
			public string CatalogName { get; set; }
			[XmlAttribute(AttributeName = "DefaultValue")]
			public string DefaultValue { get; set; }
			/// <summary>
			/// For the Configuration property of InvokePythonCode, this holds quoted, HTML-encoded
			/// JSON that CorrectPythonBlocksForAutopilot rewrites.
			/// </summary>
			[XmlAttribute(AttributeName = "Value")]
			public string Value { get; set; }
			[XmlAttribute(AttributeName = "ReadOnly")]
			public string ReadOnly { get; set; }
			[XmlAttribute(AttributeName = "EnumVariants")]
			public string EnumVariants { get; set; }
			[XmlAttribute(AttributeName = "Visible")]
			public string Visible { get; set; }
			[XmlAttribute(AttributeName = "ValueType")]
			public string ValueType { get; set; }
		}

		[XmlRoot(ElementName = "PropertiesCollection", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
		public class PropertiesCollection
		{
			[XmlElement(ElementName = "Property", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
			public List<Property> Property { get; set; }
		}

		[XmlRoot(ElementName = "ToolboxItemSettings.Properties", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
		public class ToolboxItemSettingsProperties
		{
			[XmlElement(ElementName = "PropertiesCollection", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
			public PropertiesCollection PropertiesCollection { get; set; }
		}


		[XmlRoot(ElementName = "ConnectorSettings", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
		public class ConnectorSettings
		{
			[XmlAttribute(AttributeName = "Name")]
			public string Name { get; set; }
			/// <summary>
			/// GetCode maps Orientation to Name: with Orientation Bottom and Name Next,
			/// {{{connectorBottom}}} becomes {{{connector-Next}}}.
			/// </summary>
			[XmlAttribute(AttributeName = "Orientation")]
			public string Orientation { get; set; }
			[XmlAttribute(AttributeName = "RelativePosition")]
			public string RelativePosition { get; set; }
			/// <summary>
			/// The connection limits are kept as unparsed text.
			/// </summary>
			[XmlAttribute(AttributeName = "MaxInConnections")]
			public string MaxInConnections { get; set; }
			[XmlAttribute(AttributeName = "MaxOutConnections")]
			public string MaxOutConnections { get; set; }
			[XmlAttribute(AttributeName = "Caption")]
			public string Caption { get; set; }
			[XmlAttribute(AttributeName = "Color")]
			public string Color { get; set; }
		}

		[XmlRoot(ElementName = "ConnectorsSettingsCollection", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
		public class ConnectorsSettingsCollection
		{
			[XmlElement(ElementName = "ConnectorSettings", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
			public List<ConnectorSettings> ConnectorSettings { get; set; }
		}

		[XmlRoot(ElementName = "ToolboxItemSettings.ConnectorsSettings", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
		public class ToolboxItemSettingsConnectorsSettings
		{
			/// <summary>
			/// GetCode loops over this collection's ConnectorSettings list inside a try.
			/// </summary>
			[XmlElement(ElementName = "ConnectorsSettingsCollection", Namespace = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner")]
			public ConnectorsSettingsCollection ConnectorsSettingsCollection { get; set; }
		}

	}
}
