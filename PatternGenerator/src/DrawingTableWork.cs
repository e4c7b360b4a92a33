/*
 * Wraps a DrawingTable, which holds four corner anchor places and a list of column places, for
 * editing. Plain settings pass through to Main. The corners, Frames and Columns are wrapper
 * objects that Reset builds around the objects Main holds, so Reset must follow any assignment of
 * Main, and edits through the wrappers reach the shared objects. Contains checks anchor IDs
 * against Main directly. _DrawingTableWork exposes the polygon and the column and row lines stored
 * in the same DrawingTable.
 */
using static OCRModules.JsonPattern;
using OCRModules;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PatternGenerator
{
    public class DrawingTableWork : BindableBase, IBaseWork
    {
        public DrawingTable Main;

        /// <summary>
        /// Equality rests on the per-instance GUID alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            DrawingTableWork? item = obj as DrawingTableWork;
            if (item is null)
            {
                return false;
            }
            return item.GUID == this.GUID;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        [Browsable(false)]
        public object _Main { get { return Main; } }

        /// <summary>
        /// Falls back to the NoName resource text when Description is null or empty, so an unnamed
        /// table still gets a label.
        /// </summary>
        public override string ToString()
        {
            String des = Description ?? "";
            if(des.Length==0)
            {
                des = Properties.Resources.NoName;
            }
            return des;
        }

        public String Description { get { return Main.Description; } set { Main.Description = value; } }

        /// <summary>
        /// The four corner wrappers are created by Reset and stay null until it runs.
        /// </summary>
        public AnchorPlaceWork TopLeft { get; set; }
        public AnchorPlaceWork TopRight { get; set; }
        public AnchorPlaceWork BottomRight { get; set; }
        public AnchorPlaceWork BottomLeft { get; set; }

        public String UpperTableConstraint { get { return Main.UpperTableConstraint; } set { Main.UpperTableConstraint = value; } }
        public String LowerTableConstraint { get { return Main.LowerTableConstraint; } set { Main.LowerTableConstraint = value; } }

        /// <summary>
        /// Columns holds AnchorPlaceWork items, not ColumnWork, because each column here is an
        /// anchor place; ColumnWidths is kept separately in Main as a list of strings.
        /// </summary>
        public AnchorPlaceWorkCollection Columns { get; set; }

        public List<String> ColumnWidths { get { return Main.ColumnWidths; } set { Main.ColumnWidths = value; } }


        public Boolean ColumnsFilter { get { return Main.ColumnsFilter; } set { Main.ColumnsFilter = value; } }

        public Boolean RowsFilter { get { return Main.RowsFilter; } set { Main.RowsFilter = value; } }

        /// <summary>
        /// Frames is a wrapper built by Reset around Main.Frames, while FrameThickness and
        /// FrameColor are read live from Main.
        /// </summary>
        public TableFramesWork Frames { get; set; }
        public Int32 FrameThickness { get { return Main.FrameThickness; } set { Main.FrameThickness = value; } }
        public String FrameColor { get { return Main.FrameColor; } set { Main.FrameColor = value; } }

        public Boolean DrawColumns { get { return Main.DrawColumns; } set { Main.DrawColumns = value; } }

        public Boolean DrawRows { get { return Main.DrawRows; } set { Main.DrawRows = value; } }

        public Boolean DrawCaption { get { return Main.DrawCaption; } set { Main.DrawCaption = value; } }

        public String ColumnForRows { get { return Main.ColumnForRows; } set { Main.ColumnForRows = value; } }
        public BindingForRowsEnum BindingForRows { get { return ClassSystem.Parse<BindingForRowsEnum>(Main.BindingForRows); } set { Main.BindingForRows = value.ToString(); } }
        public String OffsetForRows { get { return Main.OffsetForRows; } set { Main.OffsetForRows = value; } }
        public String CriterionForRows { get { return Main.CriterionForRows; } set { Main.CriterionForRows = value; } }

        public Boolean StretchTable { get { return Main.StretchTable; } set { Main.StretchTable = value; } }

        /// <summary>
        /// The corner and Frames wrappers are created even when the matching Main object is null,
        /// and their properties then need a non-null Main. Only Columns has a null replaced with an
        /// empty list. Column places are wrapped by reference, as in the other Reset methods.
        /// </summary>
        public void Reset()
        {
            TopLeft = new AnchorPlaceWork() { Main = Main.TopLeft };
            TopRight = new AnchorPlaceWork() { Main = Main.TopRight };
            BottomRight = new AnchorPlaceWork() { Main = Main.BottomRight };
            BottomLeft = new AnchorPlaceWork() { Main = Main.BottomLeft };
            Frames= new TableFramesWork() { Main = Main.Frames };
            if(Main.Columns==null)
            {
                Main.Columns = new List<AnchorPlace>();
            }
            Columns = new AnchorPlaceWorkCollection();
            try
            {
                foreach (var item in Main.Columns)
                {
                    AnchorPlaceWork place = new AnchorPlaceWork() { Main = item };
                    Columns.Add(place);
                }
            }
            catch { }
        }

        [Browsable(false)]
        public _DrawingTableWork WorkData { get; set; }

        /// <summary>
        /// Checks the corners in the order top-left, top-right, bottom-right, bottom-left, then
        /// each column place, returning true at the first match. Null corners are skipped, and an
        /// exception while reading yields false.
        /// </summary>
        public Boolean Contains(Int32 anchorid)
        {
            try
            {
                if (Main.TopLeft != null)
                {
                    if (Main.TopLeft.ID == anchorid)
                    {
                        return true;
                    }
                }
                if (Main.TopRight != null)
                {
                    if (Main.TopRight.ID == anchorid)
                    {
                        return true;
                    }
                }
                if (Main.BottomRight != null)
                {
                    if (Main.BottomRight.ID == anchorid)
                    {
                        return true;
                    }
                }
                if (Main.BottomLeft != null)
                {
                    if (Main.BottomLeft.ID == anchorid)
                    {
                        return true;
                    }
                }
                if (Main.Columns!=null)
                {
                    foreach (var item in Main.Columns)
                    {
                        if (item.ID == anchorid)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        public event EventHandler UpdateData;
        public void OnUpdateData()
        {
            UpdateData?.Invoke(this, EventArgs.Empty);
        }

        public String GUID = Guid.NewGuid().ToString();
    }

    public class _DrawingTableWork : BindableBase
    {
        public DrawingTable Main;

        public Polygon Polygon { get { return Main._CurrentPolygon; } }

        /// <summary>
        /// Columns and Rows are lists of Line read from Main each time they are accessed.
        /// </summary>
        public List<Line> Columns { get { return Main._Columns; } }

        public List<Line> Rows { get { return Main._Rows; } }

        internal static _DrawingTableWork Get(DrawingTableWork item)
        {
            return new _DrawingTableWork() { Main = item.Main };
        }

    }
}
