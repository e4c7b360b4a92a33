/*
 * Wraps a pattern Table for editing. Column count limits, header and caption row counts and flags
 * pass straight through to Main, while the columns and four optional anchor places are wrapper
 * objects rebuilt by Reset. Reset has to run after Main is assigned, and the wrappers share the
 * Column and AnchorPlace objects Main holds, so edits through them change the model. Contains
 * reports whether an anchor ID is referenced by reading Main directly. _TableWork exposes the
 * success flag, column presence, polygon and DataTable result stored in the same Table.
 */
using System;
using System.ComponentModel;
using static OCRModules.JsonPattern;
using OCRModules;
using System.Collections.Generic;

namespace PatternGenerator
{
    public class TableWork : BindableBase, IBaseWork
    {
        public Table Main;

        [Browsable(false)]
        public object _Main { get { return Main; } }

        /// <summary>
        /// Columns is null before Reset, so the count falls back to 0. The label joins two
        /// localized resource strings with Ordinal and the count; e.g. ordinal 2 with 5 columns
        /// gives "&lt;table text&gt; 2 (&lt;columns text&gt; 5)".
        /// </summary>
        public override string ToString()
        {
            var cnt=Columns?.Count??0;
            return $"{Properties.Resources.PropertyTable} {Ordinal} ({Properties.Resources.PropertyColumns} {cnt})";
        }

        /// <summary>
        /// Ordinal has only a getter, so it cannot be changed through this wrapper.
        /// </summary>
        public int Ordinal { get { return Main.Ordinal; } }

        public String TableName { get { return Main.TableName; } set { Main.TableName = value; } }

        public Int32 HeaderRows { get { return Main.HeaderRows; } set { Main.HeaderRows = value; } }

        public Int32 CaptionRows { get { return Main.CaptionRows; } set { Main.CaptionRows = value; } }

        public AnchorPlaceWork ParentAnchor { get; set; }

        public AnchorPlaceWork LimitingAnchor { get; set; }

        public AnchorPlaceWork UpperBoundingAnchor { get; set; }

        public AnchorPlaceWork LowerBoundingAnchor { get; set; }



        public Int32 MinColumnCount { get { return Main.MinColumnCount; } set { Main.MinColumnCount = value; } }

        public Int32 MaxColumnCount { get { return Main.MaxColumnCount; } set { Main.MaxColumnCount = value; } }

        public Boolean ExactEqualityColumns { get { return Main.ExactEqualityColumns; } set { Main.ExactEqualityColumns = value; } }

        public Boolean OnlyFirstPageColumns { get { return Main.OnlyFirstPageColumns; } set { Main.OnlyFirstPageColumns = value; } }

        public Boolean GluingTables { get { return Main.GluingTables; } set { Main.GluingTables = value; } }

        public Boolean ErrorIsEmpty { get { return Main.ErrorIsEmpty; } set { Main.ErrorIsEmpty = value; } }


        public ColumnWorkCollection Columns { get; set; }



        /// <summary>
        /// Columns gets the same null-to-empty handling and by-reference wrapping as the other
        /// Reset methods. Each anchor wrapper is cleared first inside its own try block, so a
        /// failure on one anchor does not stop the rest, and a missing Main anchor leaves its
        /// wrapper null.
        /// </summary>
        public void Reset()
        {
            if (Main.Columns == null)
            {
                Main.Columns = new List<Column>();
            }

            Columns = new ColumnWorkCollection();
            try
            {
                foreach (var item in Main.Columns)
                {
                    var place = new ColumnWork() { Main = item };
                    Columns.Add(place);
                }
            }
            catch { }

            try
            {
                ParentAnchor = null;
                if (Main.ParentAnchor != null)
                {
                    ParentAnchor= new AnchorPlaceWork() { Main = Main.ParentAnchor };
                }
            }
            catch { }
            try
            {
                LimitingAnchor = null;
                if (Main.LimitingAnchor != null)
                {
                    LimitingAnchor = new AnchorPlaceWork() { Main = Main.LimitingAnchor };
                }
            }
            catch { }
            try
            {
                UpperBoundingAnchor = null;
                if (Main.UpperBoundingAnchor != null)
                {
                    UpperBoundingAnchor = new AnchorPlaceWork() { Main = Main.UpperBoundingAnchor };
                }
            }
            catch { }
            try
            {
                LowerBoundingAnchor = null;
                if (Main.LowerBoundingAnchor != null)
                {
                    LowerBoundingAnchor = new AnchorPlaceWork() { Main = Main.LowerBoundingAnchor };
                }
            }
            catch { }
        }

        [Browsable(false)]
        public _TableWork WorkData { get; set; }

        /// <summary>
        /// Checks ParentAnchor, then UpperBoundingAnchor, then LowerBoundingAnchor, returning true
        /// at the first matching ID. Null anchors are skipped, and an exception while reading
        /// yields false.
        /// </summary>
        public Boolean Contains(Int32 anchorid)
        {
            try
            {
                if (Main.ParentAnchor != null)
                {
                    if (Main.ParentAnchor.ID == anchorid)
                    {
                        return true;
                    }
                }
                if (Main.UpperBoundingAnchor != null)
                {
                    if (Main.UpperBoundingAnchor.ID == anchorid)
                    {
                        return true;
                    }
                }
                if (Main.LowerBoundingAnchor != null)
                {
                    if (Main.LowerBoundingAnchor.ID == anchorid)
                    {
                        return true;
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
    }

    public class _TableWork : BindableBase
    {
        public Table Main;

        public Boolean Success { get { return Main._Success; } }
        public Boolean HasColumns { get { return Main._HasColumns; } }
        public Polygon Polygon { get { return Main._CurrentPolygon; } }
        /// <summary>
        /// The result table is read live from Main._Value on every access.
        /// </summary>
        public System.Data.DataTable Value { get { return Main._Value; } }

        /// <summary>
        /// The new view shares the same Table, so its properties show whatever has been stored in
        /// Main's result fields.
        /// </summary>
        internal static _TableWork Get(TableWork item)
        {
            return new _TableWork() { Main = item.Main };
        }
    }
}
