namespace OdsToolkit.Styles;

/// <summary>
/// Holds style definition attributes for defining cell styles.
/// </summary>
/// <param name="name">Name of the style to parse as a style.</param>
/// <param name="backgroundColor">Background color of the cell.</param>
/// <param name="border">Border style of the cell.</param>
/// <param name="fontColor">Font color of cell characters.</param>
/// <param name="fontSize">Font size.</param>
/// <param name="fontWeight">Font weight (bold or normal).</param>
/// <param name="fontStyle">Font style like italic.</param>
/// <param name="underline">Underline style.</param>
/// <param name="numberFormat">Number format type (eg: TEXT, PERCENTAGE).</param>
/// <param name="textRotation">Text rotation angle (eg: 90).</param>
/// <param name="horizontalAlignment">Horizontal alignment.</param>
/// <param name="verticalAlignment">Vertical alignment.</param>
public sealed class OdsStyleDefinition(string name, 
    string? backgroundColor = null, 
    string? border = null, 
    string? fontColor = null,
    string? fontSize = null, 
    string? fontWeight = null, 
    string? fontStyle = null, 
    string? underline = null,
    string? numberFormat = null,
    string? textRotation = null,
    string? horizontalAlignment = null,
    string? verticalAlignment = null)
{
    /// <summary>
    /// Name of the style to parse as a style.
    /// </summary>
    public string Name { get; } = name;
    
    /// <summary>
    /// Background color of the cell.
    /// </summary>
    public string? BackgroundColor { get; } = backgroundColor;
    
    /// <summary>
    /// Border style of the cell.
    /// </summary>
    public string? Border { get; } = border;

    /// <summary>
    /// Font color of cell characters.
    /// </summary>
    public string? FontColor { get; } = fontColor;
    
    /// <summary>
    /// Font size.
    /// </summary>
    public string? FontSize { get; } = fontSize;
    
    /// <summary>
    /// Font weight (bold or normal).
    /// </summary>
    public string? FontWeight { get; } = fontWeight;
    
    /// <summary>
    /// Font style like italic.
    /// </summary>
    public string? FontStyle { get; } = fontStyle;
    
    /// <summary>
    /// Underline style.
    /// </summary>
    public string? Underline { get; } = underline;
    
    /// <summary>
    /// Number format type (eg: TEXT, PERCENTAGE).
    /// </summary>
    public string? NumberFormat { get; } = numberFormat;

    /// <summary>
    /// Text rotation angle (eg: 90).
    /// </summary>
    public string? TextRotation { get; } = textRotation;
    
    /// <summary>
    /// Horizontal alignment.
    /// </summary>
    public string? HorizontalAlignment { get; } = horizontalAlignment;
    
    /// <summary>
    /// Vertical alignment.
    /// </summary>
    public string? VerticalAlignment { get; } = verticalAlignment;
}
