/*
 * Holds one string as a bindable value set through BindableBase.SetProperty, with
 * ExpressionTypeConverter attached for type conversion and ToString returning that same string.
 */
using System.ComponentModel;

using DiagramDesigner.Infrastructure;

using MVVM_Framework;

using ToolboxDesigner.Core;

namespace ToolboxDesigner.Core;

[TypeConverter(typeof(ExpressionTypeConverter))]
public class Expression : BindableBase
{
    private string _value;

    public Expression(string value)
    {
        Value = value;
    }

    public string Value
    {
        get => _value; 
        set => SetProperty(ref _value, value);
    }

    public override string ToString()
    {
        return Value;
    }
}
