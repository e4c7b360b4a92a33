/*
 * A mutable float point that passes between System.Drawing, Avalonia and SkiaSharp points through
 * implicit conversions. It also provides Euclidean distance and value equality.
 */
using System;
using System.Drawing;

namespace DiagramDesigner
{
    public struct MyPointF
    {
        #region Properties.
        public float X { get; set; }
        public float Y { get; set; }
        /// <summary>
        /// Empty is (0,0), so a real point at the origin also reports IsEmpty.
        /// </summary>
        public bool IsEmpty => Equals(Empty);
        #endregion
        
        #region Lifecycle.
        public MyPointF(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }
        #endregion

        #region Methods.
        public double Distance(MyPointF otherPoint) => this.Distance(otherPoint.X, otherPoint.Y); 
        /// <summary>
        /// For example, (0,0) to (3,4) gives sqrt(9+16) = 5.
        /// </summary>
        public double Distance(float otherX, float otherY) => Math.Sqrt(Math.Pow(X - otherX, 2) + Math.Pow(Y - otherY, 2));
        public static double Distance(MyPointF p1, MyPointF p2) => Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        /// <summary>
        /// The multiply by 397 mixes X before the XOR so that (1,2) and (2,1) hash differently.
        /// Unchecked lets the product wrap instead of throwing.
        /// </summary>
        public override int GetHashCode() { unchecked { return (X.GetHashCode() * 397) ^ Y.GetHashCode(); } }
        /// <summary>
        /// Null and every non-MyPointF object compare unequal. A boxed MyPointF goes on to the
        /// typed comparison.
        /// </summary>
        public override bool Equals(object other) => other is null || other.GetType() != GetType() ? false : Equals((MyPointF)other);
        /// <summary>
        /// float.Equals treats NaN as equal to NaN, unlike ==, which keeps Equals consistent with
        /// GetHashCode.
        /// </summary>
        public bool Equals(MyPointF other) { return X.Equals(other.X) && Y.Equals(other.Y); }
        /// <summary>
        /// The int casts truncate toward zero, so (2.7, -1.9) becomes (2, -1).
        /// </summary>
        public static implicit operator Point(MyPointF p) => new Point((int)p.X, (int)p.Y);
        public static implicit operator MyPointF(Point p) => new MyPointF(p.X, p.Y);
        public static implicit operator Avalonia.Point(MyPointF p) => new Avalonia.Point(p.X, p.Y);
        /// <summary>
        /// Avalonia's double coordinates narrow to float, so a round trip can lose precision.
        /// </summary>
        public static implicit operator MyPointF(Avalonia.Point p) => new MyPointF((float)p.X, (float)p.Y);
        public static implicit operator SkiaSharp.SKPoint(MyPointF p) => new SkiaSharp.SKPoint(p.X, p.Y);
        public static implicit operator MyPointF(SkiaSharp.SKPoint p) => new MyPointF((float)p.X, (float)p.Y);
        public override string ToString() => $"X={X},Y={Y}";
        public static MyPointF Empty = new MyPointF(0, 0);
        #endregion
    }
}
