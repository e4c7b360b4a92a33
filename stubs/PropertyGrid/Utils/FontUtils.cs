// Stands in for Avalonia.PropertyGrid.Utils of the property grid package (not served here).
using Avalonia.Media;

namespace Avalonia.PropertyGrid.Utils
{
    public static class FontUtils
    {
        /// <summary>
        /// The font that value editors show their text in: the platform's default.
        /// </summary>
        public static FontFamily DefaultFontFamily => FontFamily.Default;
    }
}
