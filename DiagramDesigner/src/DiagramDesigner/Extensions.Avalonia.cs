using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.VisualTree;
using SkiaSharp;
using System;
using System.Linq;

namespace DiagramDesigner
{
    public static partial class Extensions
    {
        /// <summary>
        /// Width of the text drawn in the font, and the font's line height.
        /// </summary>
        public static MySizeF MeasureString(string text, SKFont font)
        {
            float width = font.MeasureText(text ?? "");
            var metrics = font.Metrics;
            return new MySizeF(width, metrics.Descent - metrics.Ascent);
        }

        /// <summary>
        /// The Avalonia colour as System.Drawing has it (the theme manager maps those).
        /// </summary>
        public static System.Drawing.Color ToColor(this Avalonia.Media.Color color) => System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);

        public static SKColor ToSKColor(this System.Drawing.Color color) => new SKColor(color.R, color.G, color.B, color.A);

        /// <summary>
        /// The SkiaSharp colour as Avalonia draws it.
        /// </summary>
        public static Avalonia.Media.Color ToColor(this SKColor color) => Avalonia.Media.Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);

        public static double GetDistance(this Point point, Point other) =>
            Math.Sqrt((point.X - other.X) * (point.X - other.X) + (point.Y - other.Y) * (point.Y - other.Y));

        /// <summary>
        /// Swaps two items of the list.
        /// </summary>
        public static void Swap<T>(this System.Collections.Generic.IList<T> list, int index1, int index2)
        {
            (list[index1], list[index2]) = (list[index2], list[index1]);
        }

        /// <summary>
        /// Reads the clipboard's text (Avalonia 12 names it TryGetTextAsync).
        /// </summary>
        public static System.Threading.Tasks.Task<string> GetTextAsync(this Avalonia.Input.Platform.IClipboard clipboard) =>
            Avalonia.Input.Platform.ClipboardExtensions.TryGetTextAsync(clipboard);

        /// <summary>
        /// Puts text on the clipboard.
        /// </summary>
        public static System.Threading.Tasks.Task SetTextAsync(this Avalonia.Input.Platform.IClipboard clipboard, string text) =>
            Avalonia.Input.Platform.ClipboardExtensions.SetTextAsync(clipboard, text);

        // The helpers below give back forms of Avalonia calls the views use that Avalonia 12 dropped.

        /// <summary>
        /// Adds a resource that is created by the factory when first looked up.
        /// </summary>
        public static void AddDeferred(this IResourceDictionary resources, object key, Func<object> factory)
        {
            ((ResourceDictionary)resources).AddDeferred(key, _ => factory());
        }

        /// <summary>
        /// Calls the action for each value the observable sends.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }

        private sealed class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> onNext;
            public ActionObserver(Action<T> onNext) => this.onNext = onNext;
            public void OnCompleted() { }
            public void OnError(Exception error) { }
            public void OnNext(T value) => onNext(value);
        }

        /// <summary>
        /// Binds a property of an object outside the visual tree (a brush, a transform) as if it
        /// stood at the anchor control: a FindAncestor binding looks from the anchor up, any other
        /// binding reads the anchor's data context.
        /// </summary>
        public static void Bind(this AvaloniaObject target, AvaloniaProperty property, Binding binding, Control anchor)
        {
            Binding Copy(object source, string path) => new Binding(path)
            {
                Source = source,
                Mode = binding.Mode,
                Converter = binding.Converter,
                ConverterParameter = binding.ConverterParameter,
                FallbackValue = binding.FallbackValue,
                TargetNullValue = binding.TargetNullValue,
                StringFormat = binding.StringFormat,
            };

            if (binding.RelativeSource is { Mode: RelativeSourceMode.FindAncestor } relative)
            {
                void Attach()
                {
                    var ancestor = anchor.GetVisualAncestors().FirstOrDefault(a => relative.AncestorType == null || relative.AncestorType.IsInstanceOfType(a));
                    if (ancestor != null)
                        target.Bind(property, Copy(ancestor, binding.Path));
                }
                if (anchor.IsAttachedToVisualTree()) Attach();
                anchor.AttachedToVisualTree += (_, _) => Attach();
            }
            else
            {
                target.Bind(property, Copy(anchor, string.IsNullOrEmpty(binding.Path) ? "DataContext" : "DataContext." + binding.Path));
            }
        }
    }
}
