using System.Buffers;
using System.IO.Compression;

namespace OdsToolkit.IO;

/// <summary>
/// Represents the resource.
/// </summary>
internal sealed class OdsPackageResource
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OdsPackageResource"/> class.
    /// </summary>
    /// <param name="Path">Value for <see cref="Path"/>.</param>
    /// <param name="MediaType">Value for <see cref="MediaType"/>.</param>
    /// <param name="Content">Value for <see cref="Content"/>.</param>
    public OdsPackageResource(string Path, string MediaType, string Content)
    {
        // Stores the three values exactly as passed. No null or format checks are made, so callers
        // must supply a path, media type and content themselves.
        this.Path = Path;
        this.MediaType = MediaType;
        this.Content = Content;
    }

    /// <summary>
    /// Gets the value of the Path property.
    /// </summary>
    public string Path { get; }
    /// <summary>
    /// Gets the value of the MediaType property.
    /// </summary>
    public string MediaType { get; }
    /// <summary>
    /// Gets the value of the Content property.
    /// </summary>
    public string Content { get; }
}
