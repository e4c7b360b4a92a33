using Avalonia;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Rendering.SceneGraph;
using Avalonia.Skia;
using SkiaSharp;

namespace MainHelpers
{
    /// <summary>
    /// An SKBitmap shown as an Avalonia image (moved here from ToolDialogs' Extensions).
    /// </summary>
    public static class AvaloniaImageExtensions
    {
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
    }
}
