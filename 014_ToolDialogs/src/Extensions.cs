using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Rendering.SceneGraph;
using Avalonia.Skia;
using SherpaAXUI;
using SkiaSharp;
using Rectangle = System.Drawing.Rectangle;
namespace ToolDialogs
{
    public static class Extensions
    {
        /// <summary>
        /// Gives -1 for null or for text that is not an integer, so -1 cannot be told apart from a
        /// parsed "-1". "true" and "false" in any case map to 1 and 0.
        /// </summary>
        public static int ToInt32(this string value)
        {
            if (value is null) return -1;
            if (value.ToLower() == "false") { value = "0"; }
            if (value.ToLower() == "true") { value = "1"; }
            int i;
            if (!int.TryParse(value.ToString(), out i)) return -1;
            return i;
        }

        /// <summary>
        /// Round-trips through PNG because Avalonia's Bitmap loads from an encoded stream. The
        /// stream is rewound before loading, since reading starts at the current position.
        /// </summary>
        public static Bitmap ToBitmap(this SKBitmap bitmap)
        {
            using var stream = new System.IO.MemoryStream();
            using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
            {
                stream.Write(data.ToArray());
                stream.Position = 0;
                return new Bitmap(stream);
            }
        }
        public static double ActualWidth(this Visual v)
        {
            return v.Bounds.Width;
        }
        public static double ActualHeight(this Visual v)
        {
            return v.Bounds.Height;
        }
        public static string SelectedItemAsString(this ComboBox comboBox)
        {
            if (comboBox is null)
                return "";

            if (comboBox.SelectedItem is null)
                return "";

            else if (comboBox.SelectedItem is ComboBoxItem)
                return $"{((ComboBoxItem)(comboBox.SelectedItem)).Content}";

            else
                return $"{comboBox.SelectedItem}";
        }

        /// <summary>
        /// Width and height are truncated to whole pixels, so a 10.7-wide rectangle gives a
        /// 10-pixel bitmap. The caller owns the new bitmap.
        /// </summary>
        public static SKBitmap Crop(this SKBitmap bmp, MyShapes.MyRect rect)
        {
            var source = (SKRect)rect;
            var target = new SKBitmap((int)source.Width, (int)source.Height);
            var targetRect = new SKRect(0, 0, source.Width, source.Height);
            var sourceRect = new SKRect(source.Left, source.Top, source.Right, source.Bottom);

            using (var canvas = new SKCanvas(target))
            {
                canvas.DrawBitmap(bmp, sourceRect, targetRect);
            }

            return target;
        }

        public static SKBitmap Clone(this SKBitmap bmp, MyShapes.MyRect rect)
        {
            var source = (SKRect)rect;
            var target = new SKBitmap((int)source.Width, (int)source.Height);
            var targetRect = new SKRect(0, 0, source.Width, source.Height);
            var sourceRect = new SKRect(source.Left, source.Top, source.Right, source.Bottom);

            using (var canvas = new SKCanvas(target))
            {
                canvas.DrawBitmap(bmp, sourceRect, targetRect);
            }

            return target;
        }

        public static Rect ToAvalonia(this MyShapes.MyRect rect) { return new Rect(rect.X, rect.Y, rect.Width, rect.Height); }

        public static MyShapes.MyPoint ToMyPoint(this Point point) { return new MyShapes.MyPoint(point.X, point.Y); }
        /// <summary>
        /// Lets Skia draw the SKBitmap straight onto the render canvas. Equals always returns
        /// false, so the renderer never treats two operations as the same. Nothing is drawn when
        /// the backend offers no Skia lease.
        /// </summary>
        private record SKBitmapDrawOperation : ICustomDrawOperation
        {
            public Rect Bounds { get; set; }
            public SKBitmap? Bitmap { get; init; }
            public void Dispose()
            {
            }
            public bool Equals(ICustomDrawOperation? other) => false;
            public bool HitTest(Point p) => Bounds.Contains(p);
            public void Render(ImmediateDrawingContext context)
            {
                var leaseFeature = context.TryGetFeature<ISkiaSharpApiLeaseFeature>();
                var bmp = Bitmap;

                if (bmp != null && leaseFeature != null)
                {
                    using var lease = leaseFeature.Lease();
                    lease.SkCanvas.DrawBitmap(bmp, SKRect.Create((float)Bounds.X, (float)Bounds.Y, (float)Bounds.Width,
                        (float)Bounds.Height));
                }
            }
        }

        private class AvaloniaImage : IImage
        {
            private readonly SKBitmap _source;
            private SKBitmapDrawOperation? _drawImageOperation;
            public Size Size { get; }
            public AvaloniaImage(SKBitmap source)
            {
                _source = source;
                if (source?.Info.Size is { } size)
                    Size = new Size(size.Width, size.Height);
            }

            /// <summary>
            /// Disposing the wrapper disposes the SKBitmap it was given, so the bitmap must not be
            /// used after the image is disposed.
            /// </summary>
            public void Dispose() => _source?.Dispose();

            public void Draw(DrawingContext context, Rect sourceRect, Rect destRect)
            {
                if (_drawImageOperation is null)
                {
                    _drawImageOperation = new SKBitmapDrawOperation { Bitmap = _source };
                }

                // Only sourceRect is used as the drawing bounds and destRect is ignored, so the
                // bitmap is drawn at its own coordinates and size and is not scaled to the target.
                _drawImageOperation.Bounds = sourceRect;
                context.Custom(_drawImageOperation);
            }
        }

        public static IImage? ToAvaloniaImage(this SKBitmap bitmap)
        {
            if (bitmap is null)
                return null;
            return new AvaloniaImage(bitmap);
        }


        /// <summary>
        /// Any failure in the automation service gives MyPoint.Empty instead of throwing.
        /// </summary>
        internal static MyShapes.MyPoint GetMousePosition()
        {
            try
            {
                using var automationService = new MacAutomationService();
                return automationService.GetMousePosition().ToPoint();
            }
            catch { return MyShapes.MyPoint.Empty; }
        }
        /// <summary>
        /// Coordinates are truncated toward zero, so 12.9 becomes 12.
        /// </summary>
        public static MyShapes.MyPoint ToPoint(this AutomationPoint point) { return new MyShapes.MyPoint((int)point.X, (int)point.Y); }
    }
}
