using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Media;
using AvaloniaEdit.Document;
using AvaloniaEdit.Rendering;

namespace DiagramDesigner.Views
{
    /// <summary>
    /// How a marked range of the expression editor is drawn.
    /// </summary>
    [Flags]
    public enum TextMarkerTypes
    {
        None = 0,
        SquigglyUnderline = 1,
        NormalUnderline = 2,
    }

    /// <summary>
    /// A marked range of the text (e.g. a parse error).
    /// </summary>
    public interface ITextMarker
    {
        int StartOffset { get; }
        int Length { get; }
        TextMarkerTypes MarkerTypes { get; set; }
        Color MarkerColor { get; set; }
    }

    /// <summary>
    /// Creates and removes the marks of an editor's document.
    /// </summary>
    public interface ITextMarkerService
    {
        ITextMarker Create(int startOffset, int length);
        void RemoveAll(Predicate<ITextMarker> predicate);
    }

    /// <summary>
    /// Keeps the marks of a document (they follow its edits) and draws them under the text.
    /// </summary>
    public class TextMarkerService : DocumentColorizingTransformer, IBackgroundRenderer, ITextMarkerService
    {
        private readonly TextSegmentCollection<TextMarker> markers;
        private readonly List<AvaloniaEdit.Rendering.TextView> textViews = new();

        public TextMarkerService(TextDocument document)
        {
            markers = new TextSegmentCollection<TextMarker>(document);
        }

        public KnownLayer Layer => KnownLayer.Selection;

        public ITextMarker Create(int startOffset, int length)
        {
            var marker = new TextMarker(this, startOffset, length);
            markers.Add(marker);
            Redraw();
            return marker;
        }

        public void RemoveAll(Predicate<ITextMarker> predicate)
        {
            foreach (var marker in markers.Where(m => predicate(m)).ToList())
                markers.Remove(marker);
            Redraw();
        }

        internal void Redraw()
        {
            foreach (var view in textViews)
                view.InvalidateLayer(Layer);
        }

        protected override void ColorizeLine(DocumentLine line)
        {
        }

        public void Draw(AvaloniaEdit.Rendering.TextView textView, DrawingContext drawingContext)
        {
            if (!textViews.Contains(textView)) textViews.Add(textView);
            if (markers.Count == 0 || !textView.VisualLinesValid) return;
            var visualLines = textView.VisualLines;
            if (visualLines.Count == 0) return;
            int viewStart = visualLines.First().FirstDocumentLine.Offset;
            int viewEnd = visualLines.Last().LastDocumentLine.EndOffset;
            foreach (var marker in markers.FindOverlappingSegments(viewStart, viewEnd - viewStart))
            {
                if (marker.MarkerTypes == TextMarkerTypes.None) continue;
                var pen = new Pen(new SolidColorBrush(marker.MarkerColor), 1);
                foreach (var rect in BackgroundGeometryBuilder.GetRectsForSegment(textView, marker, false))
                {
                    var start = rect.BottomLeft;
                    var end = rect.BottomRight;
                    if ((marker.MarkerTypes & TextMarkerTypes.SquigglyUnderline) != 0)
                    {
                        // a zigzag of 3-pixel steps along the bottom of the range
                        var geometry = new StreamGeometry();
                        using (var ctx = geometry.Open())
                        {
                            ctx.BeginFigure(start, false);
                            int count = Math.Max((int)((end.X - start.X) / 3), 1);
                            for (int i = 1; i <= count; i++)
                                ctx.LineTo(new Point(start.X + i * 3, start.Y - (i % 2 == 0 ? 0 : 3)));
                            ctx.EndFigure(false);
                        }
                        drawingContext.DrawGeometry(null, pen, geometry);
                    }
                    if ((marker.MarkerTypes & TextMarkerTypes.NormalUnderline) != 0)
                        drawingContext.DrawLine(pen, start, end);
                }
            }
        }

        private sealed class TextMarker : TextSegment, ITextMarker
        {
            private readonly TextMarkerService service;
            private TextMarkerTypes markerTypes;
            private Color markerColor = Colors.Red;

            public TextMarker(TextMarkerService service, int startOffset, int length)
            {
                this.service = service;
                StartOffset = startOffset;
                Length = length;
            }

            public TextMarkerTypes MarkerTypes
            {
                get => markerTypes;
                set { markerTypes = value; service.Redraw(); }
            }

            public Color MarkerColor
            {
                get => markerColor;
                set { markerColor = value; service.Redraw(); }
            }
        }
    }
}
