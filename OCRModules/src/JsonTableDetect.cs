/*
 * Newtonsoft.Json data classes for a table-detection result: a Root with column and row counts,
 * detected tables with their corner points, and a flat list of line segments. Root can normalise
 * these segments in place, either left to right and sorted by starting X, or top to bottom and
 * sorted by starting Y. Line can turn a segment into a rectangle of a given thickness.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;
using static OCRModules.Extensions;

namespace OCRModules
{
    public class JsonTableDetect
    {
        public class Root
        {
            [JsonProperty("cols")]
            public int cols { get; set; }
            [JsonProperty("rows")]
            public int rows { get; set; }


            [JsonProperty("Tables")]
            public List<Table> Tables { get; set; }
            [JsonProperty("Lines")]
            public List<Line> Lines { get; set; }

            public void SortHorizLines()
            {
                if (Lines == null) return;
                // The whole endpoint pair is swapped, so each segment runs left to right before
                // sorting; a null list is left alone.
                for (int i = 0; i < Lines.Count; i++)
                    if (Lines[i].X1 > Lines[i].X2)
                    {
                        var x = Lines[i].X1;
                        var y = Lines[i].Y1;
                        Lines[i].X1 = Lines[i].X2;
                        Lines[i].Y1 = Lines[i].Y2;
                        Lines[i].X2 = x;
                        Lines[i].Y2 = y;
                    }
                // List.Sort is not stable, so lines with equal X1 may come out in any order.
                Lines.Sort(SortHorizLine);
            }

            int SortHorizLine(Line x, Line y)
            {
                if (x.X1 < y.X1) return -1;
                if (x.X1 > y.X1) return 1;
                return 0;
            }

            public void SortVertLines()
            {
                if (Lines == null) return;
                // Same as the horizontal case but on the Y axis: a line running upward has its
                // endpoints swapped, then all lines are ordered by Y1, again without a stable
                // order for ties.
                for (int i = 0; i < Lines.Count; i++)
                    if (Lines[i].Y1 > Lines[i].Y2)
                    {
                        var x = Lines[i].X1;
                        var y = Lines[i].Y1;
                        Lines[i].X1 = Lines[i].X2;
                        Lines[i].Y1 = Lines[i].Y2;
                        Lines[i].X2 = x;
                        Lines[i].Y2 = y;
                    }
                Lines.Sort(SortVertLine);
            }


            int SortVertLine(Line x, Line y)
            {
                if (x.Y1 < y.Y1) return -1;
                if (x.Y1 > y.Y1) return 1;
                return 0;
            }
        }

        public class Table
        {
            /// <summary>
            /// Ширина таблицы
            /// </summary>
            [JsonProperty("Width")]
            public int Width { get; set; }
            [JsonProperty("Y")]
            public int Y { get; set; }
            [JsonProperty("X")]
            public int X { get; set; }
            [JsonProperty("Angles")]
            public List<Angle> Angles { get; set; }
            [JsonProperty("Height")]
            public int Height { get; set; }
        }

        public class Line
        {
            [JsonProperty("X1")]
            public int X1 { get; set; }
            [JsonProperty("Y1")]
            public int Y1 { get; set; }
            [JsonProperty("X2")]
            public int X2 { get; set; }
            [JsonProperty("Y2")]
            public int Y2 { get; set; }
            public override string ToString()
            {
                return $"{X1};{Y1};{X2};{Y2}";
            }

            public Rectangle GetRect(int width)
            {
                // Grows the segment by half the width on every side, using integer division. X1
                // 10, Y1 20, X2 110, Y2 20 with width 5 give (8,18) to (112,22), a 104 by 4
                // rectangle; an odd width loses one pixel. The result has positive size only when
                // X1 ≤ X2 and Y1 ≤ Y2.
                var p1 = new Point(X1 - width / 2, Y1 - width / 2);
                var p2 = new Point(X2 + width / 2, Y2 + width / 2);
                return new Rectangle(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);
            }
        }

        public class Angle
        {
            [JsonProperty("Y")]
            public int Y { get; set; }
            [JsonProperty("X")]
            public int X { get; set; }
            /// <summary>
            /// The serializer skips this flag, so it keeps its default of false after
            /// deserialising.
            /// </summary>
            [JsonIgnore]
            public bool IsXSort { get; set; }

            public override string ToString()
            {
                return $"{X},{Y}";
            }

            internal Point ToPoint()
            {
                return new Point(X, Y);
            }
        }
    }
}
