using System;

namespace DiagramDesigner
{
    /// <summary>
    /// A rectangle in float coordinates, the companion of <see cref="MyPointF"/> and
    /// <see cref="MySizeF"/>; the grid control lays out its rows and cells with it.
    /// </summary>
    public struct MyRectF
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public float Left => X;
        public float Top => Y;
        public float Right => X + Width;
        public float Bottom => Y + Height;

        /// <summary>
        /// A rectangle is empty only when all four values are zero.
        /// </summary>
        public bool IsEmpty => Equals(Empty);

        public MyRectF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public bool Contains(MyPointF p) => p.X >= X && p.X < Right && p.Y >= Y && p.Y < Bottom;

        public override int GetHashCode() { unchecked { return (((X.GetHashCode() * 397) ^ Y.GetHashCode()) * 397 ^ Width.GetHashCode()) * 397 ^ Height.GetHashCode(); } }
        public override bool Equals(object other) => other is MyRectF r && Equals(r);
        public bool Equals(MyRectF other) => X.Equals(other.X) && Y.Equals(other.Y) && Width.Equals(other.Width) && Height.Equals(other.Height);

        public static implicit operator SkiaSharp.SKRect(MyRectF r) => SkiaSharp.SKRect.Create(r.X, r.Y, r.Width, r.Height);
        public static implicit operator Avalonia.Rect(MyRectF r) => new Avalonia.Rect(r.X, r.Y, r.Width, r.Height);
        public override string ToString() => $"X={X},Y={Y},Width={Width},Height={Height}";

        public static readonly MyRectF Empty = new MyRectF(0, 0, 0, 0);
    }
}
