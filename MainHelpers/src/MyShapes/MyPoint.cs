using Avalonia;
using SkiaSharp;
using System;
using System.Diagnostics.CodeAnalysis;

namespace MyShapes;

/// <summary>
/// An ordered pair of x and y coordinates that defines a point in a two-dimensional plane.
/// </summary>
public struct MyPoint
{
    /// <summary>
    /// A <see cref="MyPoint"/> with X and Y set to zero.
    /// </summary>
    public static MyPoint Empty = new MyPoint(0, 0);

    /// <summary>
    /// Gets or sets the x-coordinate of this <see cref="MyPoint"/>.
    /// </summary>
    public double X { get; set; }

    /// <summary>
    /// Gets or sets the y-coordinate of this <see cref="MyPoint"/>.
    /// </summary>
    public double Y { get; set; }

    /// <summary>
    /// Only an exact (0, 0) counts as empty.
    /// </summary>
    public bool IsEmpty => Equals(Empty);

    public MyPoint(double x, double y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Moves this point by <paramref name="dx"/> and <paramref name="dy"/>.
    /// </summary>
    public void Offset(double dx, double dy)
    {
        X += dx;
        Y += dy;
    }

    /// <summary>
    /// Distance from this point to <paramref name="otherPoint"/>.
    /// </summary>
    public double Distance(MyPoint otherPoint)
    {
        return Distance(this, otherPoint);
    }

    /// <summary>
    /// Euclidean distance between two points, for example from (0,0) to (3,4) gives 5.
    /// </summary>
    public static double Distance(MyPoint p1, MyPoint p2)
    {
        return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (X.GetHashCode() * 397) ^ Y.GetHashCode();
        }
    }

    public override bool Equals([NotNullWhen(true)] object? other)
    {
        if (other is null)
            return false;
        if (other.GetType() != GetType()) return false;
        return Equals((MyPoint)other);
    }

    public bool Equals(MyPoint other)
    {
        return X.Equals(other.X) && Y.Equals(other.Y);
    }

    public static bool operator ==(MyPoint p1, MyPoint p2) => p1.Equals(p2);
    public static bool operator !=(MyPoint p1, MyPoint p2) => !p1.Equals(p2);

    /// <summary>
    /// The cast truncates toward zero, so (2.7, -1.9) becomes (2, -1).
    /// </summary>
    public static implicit operator System.Drawing.Point(MyPoint p)
    {
        return new System.Drawing.Point((int)p.X, (int)p.Y);
    }

    public static implicit operator MyPoint(System.Drawing.Point p)
    {
        return new MyPoint(p.X, p.Y);
    }

    public static implicit operator Point(MyPoint p)
    {
        return new Point(p.X, p.Y);
    }

    public static implicit operator MyPoint(Point p)
    {
        return new MyPoint(p.X, p.Y);
    }

    public static implicit operator SKPoint(MyPoint p)
    {
        return new SKPoint((float)p.X, (float)p.Y);
    }

    public static implicit operator MyPoint(SKPoint p)
    {
        return new MyPoint(p.X, p.Y);
    }

    public override string ToString()
    {
        return $"X={X},Y={Y}";
    }
}
