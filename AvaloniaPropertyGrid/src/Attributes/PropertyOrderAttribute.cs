/*
 * Attaches a sort position to a property, optionally limited to the alphabetical or categorized
 * view, and allows several on one property.
 */
using System;
using System.Runtime.CompilerServices;

namespace Avalonia.PropertyGrid.Attributes;

public enum UsageContextEnum
{
    Alphabetical,
    Categorized,
    Both
}

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = true)]
public class PropertyOrderAttribute : Attribute
{
    public int Order { get; set; }

    public UsageContextEnum UsageContext { get; set; }

    /// <summary>
    /// Returning the instance itself gives each attribute a distinct TypeId, so attribute
    /// collections keyed by TypeId keep every PropertyOrder on a property instead of only one.
    /// </summary>
    public override object TypeId
    {
        get { return this; }
    }

    public PropertyOrderAttribute(int order) : this(order, UsageContextEnum.Both)
    {
    }

    public PropertyOrderAttribute(int order, UsageContextEnum usageContext)
    {
        this.Order = order;
        UsageContext = usageContext;
    }
}
