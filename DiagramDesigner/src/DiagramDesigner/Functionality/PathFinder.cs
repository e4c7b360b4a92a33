using System;
using System.Collections.Generic;
using Avalonia;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// Routes a connection between two connectors with horizontal and vertical segments: out of
    /// the source in the direction it faces, into the sink from the side it faces.
    /// </summary>
    internal static class PathFinder
    {
        private const double margin = 20;

        private static Point Step(Point p, ConnectorOrientation orientation, double length) => orientation switch
        {
            ConnectorOrientation.Top => new Point(p.X, p.Y - length),
            ConnectorOrientation.Bottom => new Point(p.X, p.Y + length),
            ConnectorOrientation.Left => new Point(p.X - length, p.Y),
            ConnectorOrientation.Right => new Point(p.X + length, p.Y),
            _ => p,
        };

        private static bool IsVertical(ConnectorOrientation orientation) =>
            orientation == ConnectorOrientation.Top || orientation == ConnectorOrientation.Bottom;

        /// <summary>
        /// The points of the line from source to sink. wasDesignerModified is true for the plain
        /// four-point route (out, across, in), whose middle may be snapped straight by moving the
        /// sink's block a few pixels.
        /// </summary>
        internal static List<Point> GetConnectionLine(ConnectorInfo source, ConnectorInfo sink, bool showLastLine, out bool wasDesignerModified)
        {
            wasDesignerModified = false;
            var start = source.Position;
            var end = sink.Position;
            var result = new List<Point> { start };

            var sourceOrientation = source.Orientation == ConnectorOrientation.None ? ConnectorOrientation.Bottom : source.Orientation;
            var sinkOrientation = sink.Orientation == ConnectorOrientation.None ? ConnectorOrientation.Top : sink.Orientation;

            // a run out of a bottom connector into a top one below it (or right into left): the
            // plain four-point route when the two lie nearly in line, else across the middle
            if (sourceOrientation == ConnectorOrientation.Bottom && sinkOrientation == ConnectorOrientation.Top && end.Y > start.Y + margin)
            {
                if (Math.Abs(end.X - start.X) <= 4)
                    return PlainRoute(result, start, end, sourceOrientation, sinkOrientation, out wasDesignerModified);
                double midY = (start.Y + end.Y) / 2;
                result.Add(new Point(start.X, midY));
                result.Add(new Point(end.X, midY));
                result.Add(end);
                return result;
            }
            if (sourceOrientation == ConnectorOrientation.Right && sinkOrientation == ConnectorOrientation.Left && end.X > start.X + margin)
            {
                if (Math.Abs(end.Y - start.Y) <= 4)
                    return PlainRoute(result, start, end, sourceOrientation, sinkOrientation, out wasDesignerModified);
                double midX = (start.X + end.X) / 2;
                result.Add(new Point(midX, start.Y));
                result.Add(new Point(midX, end.Y));
                result.Add(end);
                return result;
            }

            // otherwise: leave the source, go around, and enter the sink from its side
            var startOut = Step(start, sourceOrientation, margin);
            var endOut = Step(end, sinkOrientation, margin);
            result.Add(startOut);

            if (IsVertical(sourceOrientation) && IsVertical(sinkOrientation))
            {
                // pass beside the sink's block when the line has to go back up
                double sideX = startOut.X;
                if (endOut.Y < startOut.Y)
                {
                    double right = Math.Max(source.DesignerItemLeft + source.DesignerItemSize.Width, sink.DesignerItemLeft + sink.DesignerItemSize.Width);
                    sideX = right + margin;
                    result.Add(new Point(sideX, startOut.Y));
                    result.Add(new Point(sideX, endOut.Y));
                }
                else
                {
                    result.Add(new Point(startOut.X, (startOut.Y + endOut.Y) / 2));
                    result.Add(new Point(endOut.X, (startOut.Y + endOut.Y) / 2));
                }
            }
            else if (!IsVertical(sourceOrientation) && !IsVertical(sinkOrientation))
            {
                double midX = (startOut.X + endOut.X) / 2;
                result.Add(new Point(midX, startOut.Y));
                result.Add(new Point(midX, endOut.Y));
            }
            else if (IsVertical(sourceOrientation))
            {
                result.Add(new Point(startOut.X, endOut.Y));
            }
            else
            {
                result.Add(new Point(endOut.X, startOut.Y));
            }

            result.Add(endOut);
            if (showLastLine) result.Add(end);
            return result;
        }

        /// <summary>Out of the source, into the sink: the caller may snap the middle straight.</summary>
        private static List<Point> PlainRoute(List<Point> result, Point start, Point end, ConnectorOrientation sourceOrientation, ConnectorOrientation sinkOrientation, out bool wasDesignerModified)
        {
            result.Add(Step(start, sourceOrientation, margin));
            result.Add(Step(end, sinkOrientation, margin));
            result.Add(end);
            wasDesignerModified = true;
            return result;
        }
    }
}
