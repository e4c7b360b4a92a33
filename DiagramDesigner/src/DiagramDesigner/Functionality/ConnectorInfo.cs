/*
 * Holds a designer item's left, top and size, plus a connector's position and orientation, as a
 * value type.
 */
using Avalonia;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Functionality
{
	internal struct ConnectorInfo
	{
		public double DesignerItemLeft { get; set; }

		public double DesignerItemTop { get; set; }

		public Size DesignerItemSize { get; set; }

		public Point Position { get; set; }

		public ConnectorOrientation Orientation { get; set; }
	}
}
