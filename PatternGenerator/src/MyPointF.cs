using Avalonia;
using SkiaSharp;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PatternGenerator;

/// <summary>
/// Represents an ordered pair of x and y coordinates that defines a point in a two-dimensional plane.
/// </summary>
public struct MyPointF
{
    /// <summary>
    /// Represents a <see cref="MyPointF"/> that has X and Y values set to zero.
    /// </summary>
    public static MyPointF Empty = new MyPointF(0, 0);

    /// <summary>
    /// Gets or sets the x-coordinate of this <see cref="MyPointF"/>.
    /// </summary>
    public float X { get; set; }

    /// <summary>
    /// Gets or sets the y-coordinate of this <see cref="MyPointF"/>.
    /// </summary>
    public float Y { get; set; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="MyPointF"/> is empty.
    /// </summary>
    public bool IsEmpty => Equals(Empty);

    /// <summary>
    /// Initializes a new instance of the <see cref="MyPointF"/>.
    /// </summary>
    /// <param name="x">X</param>
    /// <param name="y">Y</param>
    public MyPointF(float x, float y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Distance from current <see cref="MyPointF"/> to the specified <paramref name="otherPoint"/>
    /// </summary>
    /// <param name="otherPoint">Specified <see cref="MyPointF"/></param>
    /// <returns></returns>
    public double Distance(MyPointF otherPoint)
    {
        // Delegates so both instance overloads share one formula.
        return Distance(otherPoint.X, otherPoint.Y);
    }

    /// <summary>
    /// Distance from current <see cref="MyPointF"/> to the point specified by <paramref name="otherX"/> and <paramref name="otherY"/>
    /// </summary>
    /// <param name="otherX">X</param>
    /// <param name="otherY">Y</param>
    /// <returns></returns>
    public double Distance(float otherX, float otherY)
    {
        // Euclidean distance, for example from (0,0) to (3,4) gives 5.
        return Math.Sqrt(Math.Pow(X - otherX, 2) + Math.Pow(Y - otherY, 2));
    }

    /// <summary>
    ///  Distance between two <see cref="MyPointF"/> values <paramref name="p1"/> and <paramref name="p2"/>
    /// </summary>
    /// <param name="p1">Start point</param>
    /// <param name="p2">End point</param>
    /// <returns></returns>
    public static double Distance(MyPointF p1, MyPointF p2)
    {
        // Same result as the instance method; argument order does not matter.
        return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
    }

    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        unchecked
        {
            int hash = X.GetHashCode();
            // Multiplying by 397 before the XOR keeps swapped coordinates apart, so (1,2) and
            // (2,1) usually hash differently; unchecked lets the product wrap instead of throwing.
            hash = (hash * 397) ^ Y.GetHashCode();
            return hash;
        }
    }

    /// <summary>
    /// Check if current <see cref="MyPointF"/> is equal to the specified <paramref name="other"/> object
    /// </summary>
    /// <param name="other">Object to compare</param>
    /// <returns></returns>
    public override bool Equals([NotNullWhen(true)] object? other)
    {
        if (other is null)
            return false;

        // An exact type match is required, so a boxed point of another type never equals this one
        // even with the same coordinates.
        if (other.GetType() != GetType()) return false;
        return Equals((MyPointF)other);
    }

    /// <summary>
    /// Check if current <see cref="MyPointF"/> is equal to the specified MyPoint<paramref name="other"/>
    /// </summary>
    /// <param name="other">Point to compare</param>
    /// <returns></returns>
    public bool Equals(MyPointF other)
    {
        // float.Equals treats NaN as equal to NaN, so a point holding NaN still equals itself and
        // stays findable in hash sets.
        if (!X.Equals(other.X)) return false;
        return Y.Equals(other.Y);
    }

    /// <summary>
    /// Conversion from MyPointF to System.Drawing.Point
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator System.Drawing.Point(MyPointF p)
    {
        // The cast truncates toward zero, so fractions are lost, for example (2.7, -1.9) becomes
        // (2, -1); values outside the int range give an unspecified result.
        return new System.Drawing.Point((int)p.X, (int)p.Y);
    }

    /// <summary>
    /// Conversion from System.Drawing.Point to MyPoint
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator MyPointF(System.Drawing.Point p)
    {
        return new MyPointF(p.X, p.Y);
    }

    /// <summary>
    /// Conversion from MyPointF to Avalonia.Point
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator Avalonia.Point(MyPointF p)
    {
        return new Point(p.X, p.Y);
    }

    /// <summary>
    /// Conversion from Avalonia.Point to MyPointF
    /// to convert directly to point p.ToPoint() can be called
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator MyPointF(Avalonia.Point p)
    {
        // Avalonia stores doubles, so narrowing to float can lose precision on large or very fine
        // coordinates.
        return new MyPointF((float)p.X, (float)p.Y);
    }

    /// <summary>
    /// Conversion from MyPointF to SkiaSharp.SkPoint
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator SKPoint(MyPointF p)
    {
        return new SKPoint(p.X, p.Y);
    }

    /// <summary>
    /// Conversion from SkiaSharp.SkPoint to MyPointF
    /// </summary>
    /// <param name="p"></param>
    public static implicit operator MyPointF(SKPoint p)
    {
        return new MyPointF((float)p.X, (float)p.Y);
    }

    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return $"X={X},Y={Y}";
    }
}
