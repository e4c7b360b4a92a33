using Avalonia;
using SkiaSharp;
using System.Diagnostics.CodeAnalysis;

namespace PatternGenerator;

/// <summary>
/// Size structure
/// </summary>
public struct MySize
{
    /// <summary>
    /// Empty is a mutable static field, and IsEmpty compares against its current value.
    /// </summary>
    public static MySize Empty = new MySize(0, 0);

    /// <summary>
    /// Gets or sets the width of this <see cref="MySize"/>.
    /// </summary>
    public double Width { get; set; }

    /// <summary>
    /// Gets or sets the height of this <see cref="MySize"/>.
    /// </summary>
    public double Height { get; set; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="MySize"/> is empty.
    /// </summary>
    public bool IsEmpty => Equals(Empty);

    /// <summary>
    /// Initializes a new instance of the <see cref="MySize"/>.
    /// </summary>
    /// <param name="width">Width</param>
    /// <param name="height">Height</param>
    public MySize(double width, double height)
    {
        Width = width;
        Height = height;
    }

    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by 397 before the XOR separates swapped sizes such as 3x5 and 5x3;
            // unchecked lets overflow wrap.
            int hash = Width.GetHashCode();
            hash = (hash * 397) ^ Height.GetHashCode();
            return hash;
        }
    }

    /// <summary>
    /// Check if current <see cref="MySize"/> is equal to the specified <paramref name="other"/> object
    /// </summary>
    /// <param name="other">Object to compare</param>
    /// <returns></returns>
    public override bool Equals([NotNullWhen(true)] object? other)
    {
        if (other is null) return false;

        // A different runtime type, even one with matching dimensions, is never equal.
        return (other.GetType() == GetType()) && Equals((MySize)other);
    }

    /// <summary>
    /// Check if the specified <see cref="MySize"/> <paramref name="other"/> is equal to current <see cref="Equals(MySize)"/>
    /// </summary>
    /// <param name="other">Size to compare</param>
    /// <returns></returns>
    public bool Equals(MySize other)
    {
        // Exact comparison; results of arithmetic that differ only by rounding are not equal.
        if (!Width.Equals(other.Width)) return false;
        return Height.Equals(other.Height);
    }

    /// <summary>
    /// Conversion from MySize to System.Drawing.Size
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator System.Drawing.Size(MySize p)
    {
        // Both dimensions are truncated toward zero, so 10.9 by 4.2 becomes 10 by 4.
        return new System.Drawing.Size((int)p.Width, (int)p.Height);
    }

    /// <summary>
    /// Conversion from System.Drawing.Size to MySize
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator MySize(System.Drawing.Size p)
    {
        return new MySize(p.Width, p.Height);
    }

    /// <summary>
    /// Conversion from MySize to Avalonia.Size
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator Avalonia.Size(MySize p)
    {
        return new Size(p.Width, p.Height);
    }

    /// <summary>
    /// Conversion from Avalonia.Size to MySize
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator MySize(Avalonia.Size p)
    {
        // No narrowing is needed because both types hold double values.
        return new MySize(p.Width, p.Height);
    }

    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return $"Width={Width},Height={Height}";
    }
}
