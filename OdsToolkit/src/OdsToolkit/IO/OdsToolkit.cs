/*
 * Defines the kinds of data a table cell can hold and the XML namespace URIs used when reading and
 * writing .ods content. The namespaces are plain string constants, so they can be passed straight
 * to XML APIs. Most are OpenDocument 1.0 namespaces; XLink is the W3C one.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using OdsToolkit.Rpa;

namespace OdsToolkit.IO;

/// <summary>
/// Types of data in the Cells of the table
/// </summary>
public enum OdsCellType
{
    /// <summary>
    /// Empty is the first member, so it is the default value (0) of any OdsCellType that has not
    /// been set.
    /// </summary>
    Empty,
    String,
    Float,
    Boolean,
    Date,
}

/// <summary>
/// XML Namespaces used when reading and writing .ods files
/// </summary>
public static class OdsXmlNamespaces
{
    public const string Office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
    public const string Table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
    public const string Text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
    public const string Style = "urn:oasis:names:tc:opendocument:xmlns:style:1.0";
    public const string Fo = "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0";
    public const string Manifest = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";
    public const string Draw = "urn:oasis:names:tc:opendocument:xmlns:drawing:1.0";
    public const string XLink = "http://www.w3.org/1999/xlink";
    public const string Svg = "urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0";
    public const string Chart = "urn:oasis:names:tc:opendocument:xmlns:chart:1.0";
}
