/*
 * Small conversion helpers shared by the dialogs. They turn text into integers with -1 as the
 * failure value, turn SkiaSharp bitmaps into Avalonia bitmaps through PNG, and read control sizes
 * and combo box text. They also copy rectangular areas out of bitmaps, map the custom point and
 * rectangle types, and ask an automation service for the pointer position.
 */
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
        /// Null or unparsable text gives -1, and "true"/"false" in any case give 1/0, e.g. "TRUE"
        /// gives 1, "12" gives 12, "abc" gives -1; the input "-1" returns the same value as a
        /// failure.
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
        /// The PNG is written into memory and the stream is rewound to its start before the
        /// Avalonia Bitmap reads it.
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
        /// <summary>
        /// Reads the last layout Bounds, so the value is zero before the visual is arranged.
        /// </summary>
        public static double ActualWidth(this Visual v)
        {
            return v.Bounds.Width;
        }
        public static double ActualHeight(this Visual v)
        {
            return v.Bounds.Height;
        }
        /// <summary>
        /// A null box or no selection gives ""; a ComboBoxItem gives the text of its Content, and
        /// any other item gives its ToString.
        /// </summary>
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
        /// The rectangle's area of bmp is drawn onto a new bitmap whose size is the integer part of
        /// its width and height, so the result starts at (0,0); the caller owns the returned
        /// bitmap.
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

        /// <summary>
        /// Same steps as Crop; ControlSelectRect builds ClipImage with this method.
        /// </summary>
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
        /// A new automation service is created for each call and disposed afterwards; any exception
        /// gives MyPoint.Empty.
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
        /// The casts truncate toward zero, e.g. 10.9 becomes 10.
        /// </summary>
        public static MyShapes.MyPoint ToPoint(this AutomationPoint point) { return new MyShapes.MyPoint((int)point.X, (int)point.Y); }
    }
}
