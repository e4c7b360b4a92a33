/*
 * Represents a detected segment from S to E in integer image coordinates and supplies the geometry
 * used for alignment and table detection. That covers its length, midpoint and direction, the
 * distance to another segment's midpoint, the signed angle between segments, tests of vertical
 * order and the tilt against the horizontal. Correct orders the endpoints left to right, which the
 * overlap tests in IsUp and IsDown assume.
 */
using SkiaSharp;
using System.Drawing;
using System.Numerics;
using static OCRModules.Extensions;
using static MainHelpers.ImageExtensions;
using static OCRModules.JsonTableDetect;

namespace OCRModules
{
    public class HorizLineDetectItem
    {
        public Point S { get; set; } = Point.Empty;
        public Point E { get; set; } = Point.Empty;

        public override string ToString()
        {
            return $"{S} - {E}";
        }

        public double Length
        {
            get
            {
                var width = (double)S.X - E.X;
                var height = (double)S.Y - E.Y;
                return Math.Sqrt(width * width + height * height);
            }
        }

        public Point Center()
        {
            // Integer division truncates, so S (1,0) and E (2,0) give the centre (1,0).
            return new Point((S.X + E.X) / 2, (S.Y + E.Y) / 2);
        }

        public Vector2 Vector()
        {
            return new Vector2(E.X - S.X, (float)(E.Y - S.Y));
        }

        internal double GetDistance(HorizLineDetectItem line)
        {
            try
            {
                Point c = line.Center();
                // Measures the other line's centre against this line with segment: false; any
                // exception yields 0.
                return ClassTableDetectOCR.LineToPointDistance2D([S.X, S.Y], [E.X, E.Y], [c.X, c.Y], segment: false);
            }
            catch
            {
                return 0;
            }
        }

        public double GetAngle(HorizLineDetectItem line)
        {
            try
            {
                var v1 = Vector();
                var v2 = line.Vector();
                // Signed angle from this direction to the other's, via atan2 of the cross and dot
                // products, in the range -180 to 180; (1,0) against (0,1) gives 90.
                var x = v1.X * v2.Y - v2.X * v1.Y; //Perp dot product
                var y = v1.X * v2.X + v1.Y * v2.Y; //Dot product
                var r = Math.Atan2(x, y);
                var graduses = r * (180 / Math.PI); // 180/Pi is equal to 57.2958 (conversion from radians to degrees)
                return graduses;
            }
            catch
            {
                return 0;
            }
        }

        internal bool IsUp(HorizLineDetectItem line)
        {
            // False if either endpoint of this line has a smaller Y than the matching endpoint of
            // the other. It is also false when the other line lies wholly left of S.X or wholly
            // right of E.X, so the two lines must overlap horizontally.
            if (S.Y < line.S.Y)
                return false;
            if (E.Y < line.E.Y)
                return false;

            if (line.S.X < S.X)
            {
                if (line.E.X < S.X)
                    return false;
            }
            if (line.S.X > E.X)
            {
                if (line.E.X > E.X)
                    return false;
            }
            return true;
        }

        internal bool IsDown(HorizLineDetectItem line)
        {
            // Mirror of IsUp: neither endpoint of this line may have a larger Y than the other's,
            // and the same horizontal-overlap test applies.
            if (S.Y > line.S.Y)
                return false;
            if (E.Y > line.E.Y)
                return false;

            if (line.S.X < S.X)
            {
                if (line.E.X < S.X)
                    return false;
            }
            if (line.S.X > E.X)
            {
                if (line.E.X > E.X)
                    return false;
            }
            return true;
        }

        internal double GetHorizAngle()
        {
            // Векторы AB (A - начало, B - конец)
            var AB = new HorizLineDetectItem() { S = Point.Empty, E = new Point(E.X - S.X, E.Y - S.Y) };
            // Векторы AC (из точки A, строго горизонталь)
            var AС = new HorizLineDetectItem() { S = Point.Empty, E = new Point(E.X - S.X, 0) };

            // Compares the segment with a horizontal vector of the same X extent. S (0,0) and E
            // (100,10) give atan2(-1000, 10000), about -5.71 degrees. A vertical segment gives a
            // zero reference vector and a result of 0.
            return AB.GetAngle(AС);
        }

        internal void Correct()
        {
            // Endpoints with equal X are swapped as well.
            if (S.X < E.X)
                return;

            var p = E;
            E = S;
            S = p;
        }
    }
}
