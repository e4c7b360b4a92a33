/*
 * Plain mutable holders for a named style's font settings and an optional background color, with
 * no checks on sizes or color strings.
 */
namespace OdsToolkit.Odt.Styles
{
    public sealed class OdtStyleDefinition
    {
        public OdtStyleDefinition(string name)
        {
            Name = name;
            // Font starts non-null so callers can set its properties without creating one first.
            Font = new OdtFontStyle();
        }

        public string Name { get; }

        public OdtFontStyle Font { get; set; }

        public string? BackgroundColor { get; set; }
    }

    public sealed class OdtFontStyle
    {
        public string? FontName { get; set; }

        public double? FontSize { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        public string? FontColor { get; set; }
    }
}
