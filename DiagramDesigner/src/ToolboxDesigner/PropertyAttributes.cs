using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace ToolboxDesigner; 

/// <summary>
/// Class to store the attributes that we will use to identify
/// our properties.  This is lightweight and can be dynamically created as needed.
/// </summary>
public class PropertyAttributes
{
    /// <summary>
    /// Null Category, Description or DisplayName makes the descriptor fall back to the base
    /// descriptor's text.
    /// </summary>
    public string Category { get; set; }

    public string Description { get; set; }

    public string DisplayName { get; set; }

    public bool IsReadOnly { get; set; }

    public Type ItemSourceType { get; set; }
    /// <summary>
    /// Surfaced through the descriptor's ValueType, which reads as "" when this is null.
    /// </summary>
    public string ValueType { get; set; }

    /// <summary>
    ///     List of attributes we want to use
    /// </summary>
    public List<Attribute> Attributes { get; set; } = new();
} 
