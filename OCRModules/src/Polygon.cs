/*
 * Models a four-cornered region in image pixel coordinates that need not be axis-aligned. Corners
 * come from rectangles, table cells, line pairs or raw points, and Add grows an existing shape by
 * merging another into it. Queries give widths, heights, edge midpoints, a centroid, a bounding
 * rectangle and an even-odd point-inside test, while Rescale maps the shape between zoom levels
 * through its centroid. The Correction methods clamp or fill corners against an image size using
 * the shared CorrectionOffset margin, and Draw renders the edges on a SkiaSharp canvas.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Intrinsics.Arm;
using System.Security.Cryptography.X509Certificates;
using MainHelpers;

namespace OCRModules
{
    public class Polygon
    {
        /// <summary>
        /// Corners are System.Drawing.Point fields, which are value types. Methods below can
        /// therefore assign their X and Y directly, and Copy yields an independent polygon.
        /// </summary>
        public Point TopLeft = Point.Empty;
        public Point TopRight = Point.Empty;
        public Point BottomRight = Point.Empty;
        public Point BottomLeft = Point.Empty;
        public BindingPointEnum LastBindingPoint = BindingPointEnum.None;
        public Polygon()
        { 
        }
        public Polygon(Point topleft, Point topright, Point bottomright, Point bottomleft)
        {
            this.TopLeft = topleft;
            this.TopRight = topright;
            this.BottomRight = bottomright;
            this.BottomLeft = bottomleft;
        }
        public Polygon(TableDetectItem.Cell cell)
        {
            this.TopLeft = cell.TopLeft;
            this.TopRight = cell.TopRight;
            this.BottomRight = cell.BottomRight;
            this.BottomLeft = cell.BottomLeft;
        }
        public Polygon(Rectangle rect) 
        {
            this.TopLeft = rect.TopLeft();
            this.TopRight = rect.TopRight();
            this.BottomRight = rect.BottomRight();
            this.BottomLeft = rect.BottomLeft();
        }
        public Polygon(int left, int top, int right, int bottom)
        {
            this.TopLeft = new Point(left, top);
            this.TopRight = new Point(right, top);
            this.BottomRight = new Point(right, bottom);
            this.BottomLeft = new Point(left, bottom);
        }
        /// <summary>
        /// l1 supplies the left edge and l2 the right edge, each taken with its top point first.
        /// </summary>
        public Polygon(Line l1, Line l2) 
        {
            this.TopLeft = l1.P1;
            this.TopRight = l2.P1;
            this.BottomRight = l2.P2;
            this.BottomLeft = l1.P2;
        }
        public static Polygon Empty
        {
            get
            {
                return new Polygon();
            }
        }
        /// <summary>
        /// A polygon whose four corners all sit at (0,0) counts as empty. Add and Rescale rely on
        /// this to treat a fresh instance as having no shape yet.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return TopLeft.IsEmpty && TopRight.IsEmpty && BottomRight.IsEmpty && BottomLeft.IsEmpty;
            }
        }
        public Polygon Copy()
        {
            return new Polygon()
            {
                TopLeft = this.TopLeft,
                TopRight = this.TopRight,
                BottomLeft = this.BottomLeft,
                BottomRight = this.BottomRight,
                LastBindingPoint = this.LastBindingPoint
            };
        }
        public int Width
        {
            get
            {
                // Averages the X spans of the top and bottom edges with integer division. With
                // TopLeft.X 0, TopRight.X 100, BottomLeft.X 10 and BottomRight.X 90 this gives
                // (100 + 80) / 2 = 90, while MinWidth gives 80.
                return (TopRight.X - TopLeft.X + (BottomRight.X - BottomLeft.X)) / 2;
            }
        }
        public int Height
        {
            get
            {
                // Averages the left and right Y spans the same way. The result is negative if the
                // bottom corners lie above the top ones.
                return (BottomLeft.Y - TopLeft.Y + (BottomRight.Y - TopRight.Y)) / 2;
            }
        }
        public int MinWidth
        {
            get
            {
                return Math.Min(TopRight.X - TopLeft.X, BottomRight.X - BottomLeft.X);
            }
        }
        public int MinHeight
        {
            get
            {
                return Math.Min(BottomLeft.Y - TopLeft.Y, BottomRight.Y - TopRight.Y);
            }
        }
        public override string ToString()
        {
            // The trailing part appends the axis-aligned bounding box from ToRectangle.
            return $"({TopLeft.X},{TopLeft.Y}),({TopRight.X},{TopRight.Y}),({BottomRight.X},{BottomRight.Y}),({BottomLeft.X},{BottomLeft.Y});({ToRectangle()})";
        }
        public void Add(TableDetectItem.Cell cell)
        {
            if (cell == null)
                return;
            Add(cell.TopLeft, cell.TopRight, cell.BottomRight, cell.BottomLeft);
        }
        /// <summary>
        /// Empty inputs are skipped so that their (0,0) corners cannot pull the X extents toward
        /// zero.
        /// </summary>
        public void Add(Rectangle rect)
        {
            if (rect.IsEmpty)
                return;
            Add(rect.TopLeft(), rect.TopRight(), rect.BottomRight(), rect.BottomLeft());
        }
        public void Add(Polygon poly)
        {
            if (poly.IsEmpty)
                return;
            Add(poly.TopLeft, poly.TopRight, poly.BottomRight, poly.BottomLeft);
        }
        /// <summary>
        /// Into an empty polygon the incoming corners are copied as they are. Otherwise each X only
        /// moves outward: left corners take the smaller X and right corners the larger. The
        /// right-hand corners always take the incoming Y, while the left-hand Y values stay
        /// unchanged.
        /// </summary>
        public void Add(Point topLeft, Point topRight, Point bottomRight, Point bottomLeft)
        {
            if (IsEmpty)
            {
                this.TopLeft = topLeft;
                this.TopRight = topRight;
                this.BottomRight = bottomRight;
                this.BottomLeft = bottomLeft;
                return;
            }
            if (topLeft.X < TopLeft.X)
                TopLeft.X = topLeft.X;
            if (topRight.X > TopRight.X)
                TopRight.X = topRight.X;
            TopRight.Y = topRight.Y;
            if (bottomRight.X > BottomRight.X)
                BottomRight.X = bottomRight.X;
            BottomRight.Y = bottomRight.Y;
            if (bottomLeft.X < BottomLeft.X)
                BottomLeft.X = bottomLeft.X;
        }
        public bool Contains(int x, int y)
        {
            return Contains(new Point(x, y));
        }
        /// <summary>
        /// Even-odd ray casting. Each corner is paired with the previous one to form an edge, and
        /// the flag flips for every edge that a vertical ray from the point toward larger Y
        /// crosses, so an odd count means inside.
        /// </summary>
        public bool Contains(Point p)
        {
            Point[] points = this.GetArray();
            Point p1, p2;
            bool inside = false;
            if (points.Length < 3)
                return inside;

            Point oldPoint = new Point(points[points.Length - 1].X, points[points.Length - 1].Y);

            for (int i = 0; i < points.Length; i++)
            {
                Point newPoint = new Point(points[i].X, points[i].Y);
                // p1 is always the endpoint with the smaller X. This keeps p2.X - p1.X
                // non-negative, so the comparison below points the same way for every edge.
                if (newPoint.X > oldPoint.X)
                {
                    p1 = oldPoint;
                    p2 = newPoint;
                }
                else
                {
                    p1 = newPoint;
                    p2 = oldPoint;
                }
                // The first test holds only when p.X falls in the half-open X range of the edge,
                // so vertical edges never count and shared endpoints are counted once. The second
                // test is computed in long so the products cannot overflow int.
                if ((newPoint.X < p.X) == (p.X <= oldPoint.X)
                    && (p.Y - (long)p1.Y) * (p2.X - p1.X)
                     < (p2.Y - (long)p1.Y) * (p.X - p1.X))
                {
                    inside = !inside;
                }
                oldPoint = newPoint;
            }
            return inside;
        }
        private Point[] GetArray()
        {
            List<Point> list = new List<Point>() { TopLeft, TopRight, BottomRight, BottomLeft };
            return list.ToArray();
        }
        private List<Coordinates> GetCoordinates()
        {
            List<Coordinates> list = new List<Coordinates>() { (Coordinates)TopLeft, (Coordinates)TopRight, (Coordinates)BottomRight, (Coordinates)BottomLeft };
            return list;
        }
        /// <summary>
        /// Bounding box over all four corners, with width and height as plain differences. Corners
        /// spanning X 10 to 50 give a width of 40, and four identical corners give a zero-size
        /// rectangle at that point.
        /// </summary>
        public Rectangle ToRectangle()
        {
            int left = int.MaxValue;
            int top = int.MaxValue;
            int right = int.MinValue;
            int bottom = int.MinValue;
            if (TopLeft.X < left)
                left = TopLeft.X;
            if (TopLeft.X > right)
                right = TopLeft.X;
            if (TopLeft.Y < top)
                top = TopLeft.Y;
            if (TopLeft.Y > bottom)
                bottom = TopLeft.Y;
            if (TopRight.X < left)
                left = TopRight.X;
            if (TopRight.X > right)
                right = TopRight.X;
            if (TopRight.Y < top)
                top = TopRight.Y;
            if (TopRight.Y > bottom)
                bottom = TopRight.Y;
            if (BottomRight.X < left)
                left = BottomRight.X;
            if (BottomRight.X > right)
                right = BottomRight.X;
            if (BottomRight.Y < top)
                top = BottomRight.Y;
            if (BottomRight.Y > bottom)
                bottom = BottomRight.Y;
            if (BottomLeft.X < left)
                left = BottomLeft.X;
            if (BottomLeft.X > right)
                right = BottomLeft.X;
            if (BottomLeft.Y < top)
                top = BottomLeft.Y;
            if (BottomLeft.Y > bottom)
                bottom = BottomLeft.Y;
            return new Rectangle(left, top, right - left, bottom - top);
        }
        /// <summary>
        /// Each corner's offset from the centroid is passed to Normalize with its length multiplied
        /// by zoom, or divided by it when back is true. The centroid is scaled by the same factor
        /// before the offset is added back. An empty polygon returns a new empty one, and if any
        /// step throws, this same instance is returned unchanged.
        /// </summary>
        public Polygon Rescale(double zoom, bool back = false)
        {
            try
            {
                Polygon result = new Polygon();
                if (IsEmpty)
                   return Polygon.Empty;
                List<Coordinates> list = new List<Coordinates>();
                Coordinates center = this.Center;
                foreach (Coordinates c in GetCoordinates())
                {
                    Coordinates delta = c - center;
                    Coordinates newCenter = Coordinates.Zero;
                    if (back)
                    {
                        delta = delta.Normalize(delta.Length / zoom);
                        newCenter = center / zoom;
                    }
                    else
                    {
                        delta = delta.Normalize(delta.Length * zoom);
                        newCenter = center * zoom;
                    }

                    Coordinates newPoint = newCenter + delta;
                    list.Add(newPoint);
                }
                // Corners are read back in the order GetCoordinates produced them: top-left,
                // top-right, bottom-right, bottom-left.
                result.TopLeft = (Point)list[0];
                result.TopRight = (Point)list[1];
                result.BottomRight = (Point)list[2];
                result.BottomLeft = (Point)list[3];
                return result;
            }
            catch
            {
            }
            return this;
        }
        public Coordinates Center 
        {
            get
            {
                return GetCentroid();
            }
        }
        public Coordinates CenterLeft
        {
            get
            {
                // Edge midpoints use integer division on the Point coordinates before building
                // Coordinates, so X values 3 and 4 give 3, not 3.5.
                return new Coordinates((TopLeft.X + BottomLeft.X) / 2,
                    (TopLeft.Y + BottomLeft.Y) / 2);
            }
        }
        public Coordinates CenterRight
        {
            get
            {
                return new Coordinates((TopRight.X + BottomRight.X) / 2,
                    (TopRight.Y + BottomRight.Y) / 2);
            }
        }
        public Coordinates CenterTop
        {
            get
            {
                return new Coordinates((TopLeft.X + TopRight.X) / 2,
                   (TopLeft.Y + TopRight.Y) / 2);
            }
        }
        public Coordinates CenterBottom 
        {
            get
            {
                return new Coordinates((BottomLeft.X + BottomRight.X) / 2,
                    (BottomLeft.Y + BottomRight.Y) / 2);
            }
        }
        /// <summary>
        /// Area-weighted centroid of the quadrilateral rather than the mean of its corners.
        /// Treating Cross as the 2D cross product, the loop pairs each corner with the previous
        /// one, with q trailing p and starting at the last corner. Area then sums to twice the
        /// signed area, and dividing by 3 * Area equals dividing by six times the area, so the
        /// winding direction cancels out.
        /// </summary>
        private Coordinates GetCentroid()
        {
            double Area = 0;
            Coordinates res = Coordinates.Zero;
            List<Coordinates> Points = GetCoordinates();
            for (int p = 0, q = Points.Count - 1; p < Points.Count; q = p++)
            {
                double temp = Points[q].Cross(Points[p]);
                Area += temp;
                res += (Points[p] + Points[q]) * temp;
            }
            return res / (3 * Area);
        }
        /// <summary>
        /// Edges are drawn in the order top, right, bottom, left. With no frames object every edge
        /// is drawn; otherwise only those whose Top, Right, Bottom or Left flag is set.
        /// </summary>
        public void Draw(SkiaSharp.SKCanvas gr, SkiaSharp.SKPaint pen, JsonPattern.TableFrames frames = null)
        {
            if (frames == null || frames.Top)
                gr.DrawLine(TopLeft.ToSK(), TopRight.ToSK(), pen);
            if (frames == null || frames.Right)
                gr.DrawLine(TopRight.ToSK(), BottomRight.ToSK(), pen);
            if (frames == null || frames.Bottom)
                gr.DrawLine(BottomRight.ToSK(), BottomLeft.ToSK(), pen);
            if (frames == null || frames.Left)
                gr.DrawLine(BottomLeft.ToSK(), TopLeft.ToSK(), pen);
        }
        /// <summary>
        /// Margin in pixels shared by the correction methods. Clamped corners are placed this far
        /// inside the image edge, and IsDocument accepts corners this close to the image corners.
        /// </summary>
        public const int CorrectionOffset = 10;
        /// <summary>
        /// Only the coordinate facing out of the image is checked for each corner. With a width of
        /// 1000, a TopRight.X of 1005 becomes 990, and a negative TopLeft.Y becomes 10.
        /// </summary>
        internal void Correction(Size size)
        {
            if (TopLeft.X < 0)
                TopLeft.X = CorrectionOffset;
            if (TopLeft.Y < 0)
                TopLeft.Y = CorrectionOffset;
            if (TopRight.X > size.Width)
                TopRight.X = size.Width - CorrectionOffset;
            if (TopRight.Y < 0)
                TopRight.Y = CorrectionOffset;
            if (BottomRight.X > size.Width)
                BottomRight.X = size.Width - CorrectionOffset;
            if (BottomRight.Y > size.Height)
                BottomRight.Y = size.Height - CorrectionOffset;
            if (BottomLeft.X < 0)
                BottomLeft.X = CorrectionOffset;
            if (BottomLeft.Y > size.Height)
                BottomLeft.Y = size.Height - CorrectionOffset;
        }
        /// <summary>
        /// Returns true only when every corner lies within CorrectionOffset of its matching image
        /// corner. For a 1000 x 800 image, TopRight needs an X of at least 990 and a Y of at most
        /// 10.
        /// </summary>
        public bool IsDocument(Size size)
        {
            if (TopLeft.X > CorrectionOffset)
                return false;
            if (TopLeft.Y > CorrectionOffset)
                return false;
            if (TopRight.X < size.Width - CorrectionOffset)
                return false;
            if (TopRight.Y > CorrectionOffset)
                return false;
            if (BottomRight.X < size.Width - CorrectionOffset)
                return false;
            if (BottomRight.Y < size.Height - CorrectionOffset)
                return false;
            if (BottomLeft.X > CorrectionOffset)
                return false;
            if (BottomLeft.Y < size.Height - CorrectionOffset)
                return false;
            return true;
        }
        /// <summary>
        /// Fills coordinates that are exactly zero. For each corner, a fallback point near its
        /// image corner is built first, then overridden by neighbouring corners that are non-empty
        /// and positive. The top-left takes its Y from TopRight.Y and its X from BottomLeft.X, and
        /// likewise around the shape. With TopLeft at (0,0), TopRight at (900,40) and BottomLeft at
        /// (30,700), TopLeft becomes (30,40).
        /// </summary>
        internal void CorrectionAreas(Size size)
        {
            Point PointTopLeft = new Point(CorrectionOffset, CorrectionOffset);
            if (!TopRight.IsEmpty)
            {
                if (TopRight.Y > 0)
                    PointTopLeft.Y = TopRight.Y;
            }
            if (!BottomLeft.IsEmpty)
            {
                if (BottomLeft.X > 0)
                    PointTopLeft.X = BottomLeft.X;
            }
            Point PointTopRight = new Point(size.Width - CorrectionOffset, CorrectionOffset);
            if (!TopLeft.IsEmpty)
            {
                if (TopLeft.Y > 0)
                    PointTopRight.Y = TopLeft.Y;
            }
            if (!BottomRight.IsEmpty)
            {
                if (BottomRight.X > 0)
                    PointTopRight.X = BottomRight.X;
            }
            Point PointBottomRigth = new Point(size.Width - CorrectionOffset, size.Height - CorrectionOffset);
            if (!TopRight.IsEmpty)
            {
                if (TopRight.X > 0)
                    PointBottomRigth.X = TopRight.X;
            }
            if (!BottomLeft.IsEmpty)
            {
                if (BottomLeft.Y > 0)
                    PointBottomRigth.Y = BottomLeft.Y;
            }
            Point PointBottomLeft = new Point(CorrectionOffset, size.Height - CorrectionOffset);
            if (!TopLeft.IsEmpty)
            {
                if (TopLeft.X > 0)
                    PointBottomLeft.X = TopLeft.X;
            }
            if (!BottomRight.IsEmpty)
            {
                if (BottomRight.Y > 0)
                    PointBottomLeft.Y = BottomRight.Y;
            }
            // All fallbacks are computed before any corner is changed, so a corner filled here
            // never feeds into another corner's fallback.
            if (TopLeft.X == 0)
                TopLeft.X = PointTopLeft.X;
            if (TopLeft.Y == 0)
                TopLeft.Y = PointTopLeft.Y;
            if (TopRight.X == 0)
                TopRight.X = PointTopRight.X;
            if (TopRight.Y == 0)
                TopRight.Y = PointTopRight.Y;
            if (BottomRight.X == 0)
                BottomRight.X = PointBottomRigth.X;
            if (BottomRight.Y == 0)
                BottomRight.Y = PointBottomRigth.Y;
            if (BottomLeft.X == 0)
                BottomLeft.X = PointBottomLeft.X;
            if (BottomLeft.Y == 0)
                BottomLeft.Y = PointBottomLeft.Y;

        }
        internal void Offset(Point offset)
        {
            TopLeft.X += offset.X;
            TopLeft.Y += offset.Y;
            TopRight.X += offset.X;
            TopRight.Y += offset.Y;
            BottomRight.X += offset.X;
            BottomRight.Y += offset.Y;
            BottomLeft.X += offset.X;
            BottomLeft.Y += offset.Y;
        }
        /// <summary>
        /// Mean of the corners that are not (0,0), using integer division. TopLeft (10,10) and
        /// TopRight (31,10) with the rest empty give (20,10), and four empty corners give
        /// Point.Empty.
        /// </summary>
        internal Point GetAveragePoint()
        {
            Point point = Point.Empty;
            try
            {
                int x = 0;
                int y = 0;
                int count = 0;
                if (!TopLeft.IsEmpty)
                {
                    x += TopLeft.X;
                    y += TopLeft.Y;
                    count++;
                }

                if (!TopRight.IsEmpty)
                {
                    x += TopRight.X;
                    y += TopRight.Y;
                    count++;
                }
                if (!BottomRight.IsEmpty)
                {
                    x += BottomRight.X;
                    y += BottomRight.Y;
                    count++;
                }
                if (!BottomLeft.IsEmpty)
                {
                    x += BottomLeft.X;
                    y += BottomLeft.Y;
                    count++;
                }
                if (count > 0)
                {
                    point.X = x / count;
                    point.Y = y / count;
                }
            }
            catch
            {
            }
            return point;
        }
        /// <summary>
        /// Acts on a corner whose X equals its default margin position while the other corner on
        /// the same edge does not. The line is first given that partner corner through OffsetRight
        /// or OffsetLeft, and GetY is then read at the corner's own X; only that corner's Y is
        /// replaced. Any exception is swallowed, keeping the updates already made.
        /// </summary>
        internal void CorrectionAngle(Size size, Straight straight)
        {
            try
            {
                Point PointTopLeft = new Point(CorrectionOffset, CorrectionOffset);
                Point PointTopRight = new Point(size.Width - CorrectionOffset, CorrectionOffset);
                Point PointBottomRigth = new Point(size.Width - CorrectionOffset, size.Height - CorrectionOffset);
                Point PointBottomLeft = new Point(CorrectionOffset, size.Height - CorrectionOffset);

                if (TopLeft.X == PointTopLeft.X && TopRight.X != PointTopRight.X)
                {
                    straight.OffsetRight(TopRight);
                    TopLeft.Y = straight.GetY(TopLeft.X);
                }
                if (TopRight.X == PointTopRight.X && TopLeft.X != PointTopLeft.X)
                {
                    straight.OffsetLeft(TopLeft);
                    TopRight.Y = straight.GetY(TopRight.X);
                }
                if (BottomLeft.X == PointBottomLeft.X && BottomRight.X != PointBottomRigth.X)
                {
                    straight.OffsetRight(BottomRight);
                    BottomLeft.Y = straight.GetY(BottomLeft.X);
                }
                if (BottomRight.X == PointBottomRigth.X && BottomLeft.X != PointBottomLeft.X)
                {
                    straight.OffsetLeft(BottomLeft);
                    BottomRight.Y = straight.GetY(BottomRight.X);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The angle is that of the top edge alone, from TopLeft to TopRight, as computed by
        /// HorizLineDetectItem.GetHorizAngle.
        /// </summary>
        internal double GetAngle()
        {
            HorizLineDetectItem item = new HorizLineDetectItem()
            {
                S = this.TopLeft,
                E = this.TopRight
            };
            return item.GetHorizAngle();
        }
    }
}
