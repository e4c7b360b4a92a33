/*
 * Models a detected table as rows of cells, each cell holding four corner points and a value. Row
 * and table outlines are rebuilt as Polygon objects on every property read rather than stored. The
 * table outline takes its corners from the outer cells of the first and last rows, and Correction
 * shifts every cell by a table's X and Y offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static OCRModules.Extensions;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OCRModules
{
    public class TableDetectItem
    {
        public bool IsUsed { get; set; }
        public Rectangle Rectangle { get; set; } = Rectangle.Empty;
        public List<Row> Rows = new List<Row>();
        public int Index;

        public class Row
        {
            public int Index;
            public List<Cell> Cells = new List<Cell>();
            public override string ToString()
            {
                return Polygon.ToString();
            }
            public Polygon Polygon
            {
                get
                {
                    return GetPolygon();
                }
            }
            private Polygon GetPolygon()
            {
                // An empty row yields Polygon.Empty; otherwise each cell is passed to Polygon.Add
                // in order.
                if (Cells.Count == 0)
                    return Polygon.Empty;
                var p = new Polygon();
                Cells.ForEach(c => p.Add(c));
                return p;
            }
        }

        public Polygon Polygon
        {
            get
            {
                return GetPolygon();
            }
        }

        private Polygon GetPolygon()
        {
            if (Rows.Count == 0)
                return Polygon.Empty;
            // When rows exist, First and Last on Cells throw if the first or last row has no
            // cells.
            var first = Rows.First();
            var last = Rows.Last();

            return new Polygon()
            {
                TopLeft = first.Cells.First().TopLeft,
                TopRight = first.Cells.Last().TopRight,
                BottomRight = last.Cells.Last().BottomRight,
                BottomLeft = last.Cells.First().BottomLeft,
            };
        }
        public override string ToString()
        {
            return Polygon.ToString();
        }

        internal void Correction(JsonTableDetect.Table table)
        {
            // The cell corners are fields, so Point.Offset changes them in place; as properties,
            // the offset would be applied to copies and lost. For example, TopLeft (5,7) with
            // table X 100 and Y 200 becomes (105,207). Rectangle is not moved.
            foreach (var r in Rows)
                foreach (var c in r.Cells)
                {
                    c.TopLeft.Offset(table.X, table.Y);
                    c.TopRight.Offset(table.X, table.Y);
                    c.BottomRight.Offset(table.X, table.Y);
                    c.BottomLeft.Offset(table.X, table.Y);
                }
        }

        public class Cell
        {
            public Point TopLeft = Point.Empty;
            public Point TopRight = Point.Empty;
            public Point BottomRight = Point.Empty;
            public Point BottomLeft = Point.Empty;
            /// <summary>
            /// Value starts as an empty string and can hold any object.
            /// </summary>
            public object Value = "";
            public int RowIndex, ColumnIndex, TableIndex;
            public override string ToString()
            {
                return Polygon.ToString();
            }
            public Polygon Polygon
            {
                get
                {
                    return new Polygon(this);
                }
            }

        }
    }
}
