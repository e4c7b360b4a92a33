using Avalonia;
using SkiaSharp;
using System.Diagnostics.CodeAnalysis;

namespace PatternGenerator;

/// <summary>
/// Size structure
/// </summary>
public struct MySizeF
{
    /// <summary>
    /// Empty is a mutable static field, and IsEmpty compares against its current value.
    /// </summary>
    public static MySizeF Empty = new MySizeF(0, 0);

    /// <summary>
    /// Gets or sets the width of this <see cref="MySizeF"/>.
    /// </summary>
    public float Width { get; set; }

    /// <summary>
    /// Gets or sets the height of this <see cref="MySizeF"/>.
    /// </summary>
    public float Height { get; set; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="MySizeF"/> is empty.
    /// </summary>
    public bool IsEmpty => Equals(Empty);

    /// <summary>
    /// Initializes a new instance of the <see cref="MySizeF"/>.
    /// </summary>
    /// <param name="width">Width</param>
    /// <param name="height">Height</param>
    public MySizeF(float width, float height)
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
            // Multiplying by 397 before the XOR separates swapped sizes; unchecked lets overflow
            // wrap instead of throwing.
            int hash = Width.GetHashCode();
            hash = (hash * 397) ^ Height.GetHashCode();
            return hash;
        }
    }

    /// <summary>
    /// Check if current <see cref="MySizeF"/> is equal to the specified <paramref name="other"/> object
    /// </summary>
    /// <param name="other">Object to compare</param>
    /// <returns></returns>
    public override bool Equals([NotNullWhen(true)] object? other)
    {
        if (other is null) return false;

        // A different runtime type is never equal, even a MySize with the same values.
        return (other.GetType() == GetType()) && Equals((MySizeF)other);
    }

    /// <summary>
    /// Check if the specified <see cref="MySizeF"/> <paramref name="other"/> is equal to current <see cref="Equals(MySizeF)"/>
    /// </summary>
    /// <param name="other">Size to compare</param>
    /// <returns></returns>
    public bool Equals(MySizeF other)
    {
        // float.Equals treats NaN as equal to NaN, keeping equality reflexive for hashing.
        if (!Width.Equals(other.Width)) return false;
        return Height.Equals(other.Height);
    }

    /// <summary>
    /// Conversion from MySizeF to System.Drawing.Size
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator System.Drawing.Size(MySizeF p)
    {
        // Truncates toward zero, so 3.99 by 7.5 becomes 3 by 7.
        return new System.Drawing.Size((int)p.Width, (int)p.Height);
    }

    /// <summary>
    /// Conversion from System.Drawing.Size to MySizeF
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator MySizeF(System.Drawing.Size p)
    {
        return new MySizeF(p.Width, p.Height);
    }

    /// <summary>
    /// Conversion from MySizeF to Avalonia.Size
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator Avalonia.Size(MySizeF p)
    {
        // The float values widen to double with no loss.
        return new Size(p.Width, p.Height);
    }

    /// <summary>
    /// Conversion from Avalonia.Size to MySizeF
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator MySizeF(Avalonia.Size p)
    {
        // Narrowing from double to float can lose precision on very large or very fine sizes.
        return new MySizeF((float)p.Width, (float)p.Height);
    }

    /// <summary>
    /// Conversion from MySizeF to SkiaSharp.SkSize
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator SKSize(MySizeF p)
    {
        return new SKSize(p.Width, p.Height);
    }

    /// <summary>
    /// Conversion from SkiaSharp.SkSize to MySizeF
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator MySizeF(SKSize p)
    {
        return new MySizeF((float)p.Width, (float)p.Height);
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
