/*
 * RawBox holds one box read from JSON, with its field names pinned by attribute and an optional
 * integer type. DetectionResult pairs an image path and optional boxes path with tables.
 */
using System.Text.Json.Serialization;

namespace TableDetector;

internal sealed record RawBox(
    [property: JsonPropertyName("X")] double X,
    [property: JsonPropertyName("Y")] double Y,
    [property: JsonPropertyName("Width")] double Width,
    [property: JsonPropertyName("Height")] double Height,
    [property: JsonPropertyName("Type")] int? Type);

internal sealed record DetectionResult(
    string ImagePath,
    string? BoxesPath,
    List<TableBox> Tables);
