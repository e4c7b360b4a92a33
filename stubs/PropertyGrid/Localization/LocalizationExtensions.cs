// Stands in for Avalonia.PropertyGrid.Localization of the property grid package (not served here).
using Avalonia.Data;

namespace Avalonia.PropertyGrid.Localization
{
    public static class LocalizationExtensions
    {
        /// <summary>
        /// Shows the text of a localization key on the property. No caller fills a translation
        /// table, so a key is its own text.
        /// </summary>
        public static void SetLocalizeBinding(this AvaloniaObject target, AvaloniaProperty property, string key, BindingMode mode = BindingMode.Default)
        {
            target.SetValue(property, key);
        }
    }
}
