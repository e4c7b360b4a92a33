using Avalonia;
using SkiaSharp;
using System;
using System.Diagnostics.CodeAnalysis;

namespace MyShapes;

/// <summary>
/// A rectangle: its upper-left corner (X, Y), its Width and its Height.
/// </summary>
public struct MyRect
{
    /// <summary>
    /// A <see cref="MyRect"/> with every value zero.
    /// </summary>
    public static MyRect Empty = new MyRect(0, 0, 0, 0);

    public double X { get; set; }
    public double Y { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }

    public double Left => X;
    public double Top => Y;
    public double Right => X + Width;
    public double Bottom => Y + Height;

    /// <summary>
    /// Only an exact 0,0,0,0 counts as empty; a zero-sized rectangle elsewhere does not.
    /// </summary>
    public bool IsEmpty => Equals(Empty);

    public MyPoint Location => new MyPoint(X, Y);
    public MySize Size => new MySize(Width, Height);

    /// <summary>
    /// The middle point, for example (10,10,20,40) gives (20,30).
    /// </summary>
    public MyPoint Center => new MyPoint(X + Width / 2, Y + Height / 2);

    public MyRect(double x, double y, double width, double height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    /// <summary>
    /// The right and bottom edges are outside, as in System.Drawing.
    /// </summary>
    public bool Contains(double x, double y)
    {
        return X <= x && x < X + Width && Y <= y && y < Y + Height;
    }

    public bool Contains(MyPoint pt)
    {
        return Contains(pt.X, pt.Y);
    }

    public bool Contains(MyRect rect)
    {
        return X <= rect.X && rect.X + rect.Width <= X + Width && Y <= rect.Y && rect.Y + rect.Height <= Y + Height;
    }

    public bool IntersectsWith(MyRect rect)
    {
        return rect.X < X + Width && X < rect.X + rect.Width && rect.Y < Y + Height && Y < rect.Y + rect.Height;
    }

    public void Offset(double dx, double dy)
    {
        X += dx;
        Y += dy;
    }

    public Rect ToAvalonia()
    {
        return new Rect(X, Y, Width, Height);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hash = X.GetHashCode();
            hash = (hash * 397) ^ Y.GetHashCode();
            hash = (hash * 397) ^ Width.GetHashCode();
            return (hash * 397) ^ Height.GetHashCode();
        }
    }

    public override bool Equals([NotNullWhen(true)] object? other)
    {
        if (other is null)
            return false;
        if (other.GetType() != GetType()) return false;
        return Equals((MyRect)other);
    }

    public bool Equals(MyRect other)
    {
        return X.Equals(other.X) && Y.Equals(other.Y) && Width.Equals(other.Width) && Height.Equals(other.Height);
    }

    public static bool operator ==(MyRect r1, MyRect r2) => r1.Equals(r2);
    public static bool operator !=(MyRect r1, MyRect r2) => !r1.Equals(r2);

    /// <summary>
    /// The cast truncates toward zero, so fractions are lost.
    /// </summary>
    public static implicit operator System.Drawing.Rectangle(MyRect r)
    {
        return new System.Drawing.Rectangle((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height);
    }

    public static implicit operator MyRect(System.Drawing.Rectangle r)
    {
        return new MyRect(r.X, r.Y, r.Width, r.Height);
    }

    public static implicit operator Rect(MyRect r)
    {
        return r.ToAvalonia();
    }

    public static implicit operator MyRect(Rect r)
    {
        return new MyRect(r.X, r.Y, r.Width, r.Height);
    }

    public static implicit operator SKRect(MyRect r)
    {
        return new SKRect((float)r.X, (float)r.Y, (float)(r.X + r.Width), (float)(r.Y + r.Height));
    }

    public static implicit operator MyRect(SKRect r)
    {
        return new MyRect(r.Left, r.Top, r.Width, r.Height);
    }

    public override string ToString()
    {
        return $"X={X},Y={Y},Width={Width},Height={Height}";
    }
}
