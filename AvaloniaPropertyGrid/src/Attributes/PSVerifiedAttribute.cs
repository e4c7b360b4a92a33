/*
 * Marks a property with a single boolean flag, allowing at most one per property and letting
 * overriding members inherit it.
 */
using System;
using System.Runtime.CompilerServices;

namespace Avalonia.PropertyGrid.Attributes;

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class PSVerifiedAttribute : Attribute
{
    public bool Value { get; set; }

    public PSVerifiedAttribute(bool _value)
    {
        Value = _value;
    }
}
