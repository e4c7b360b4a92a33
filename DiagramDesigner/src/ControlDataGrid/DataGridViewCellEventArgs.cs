using System;
using System.Collections.Generic;

namespace ControlDataGrid
{
    /// <summary>
    /// The cell a click or double click of <see cref="ControlDataGrid"/> landed on.
    /// </summary>
    public class DataGridViewCellEventArgs : EventArgs
    {
        public DataGridViewCellEventArgs(int columnIndex, int rowIndex)
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
        }

        public int ColumnIndex { get; }
        public int RowIndex { get; }
    }

    /// <summary>
    /// A cell click that also names the column clicked.
    /// </summary>
    public class NamedDataGridViewCellEventArgs : DataGridViewCellEventArgs
    {
        public NamedDataGridViewCellEventArgs(string columnName, int columnIndex, int rowIndex) : base(columnIndex, rowIndex)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; }
    }

    /// <summary>
    /// Rows kept while the log and variable views are rebuilt, so a new view shows them again.
    /// </summary>
    public static class StaticData
    {
        public static List<ControlDataGrid.DataRow> LogRows { get; } = new List<ControlDataGrid.DataRow>();
        public static List<ControlDataGrid.DataRow> VariableRows { get; } = new List<ControlDataGrid.DataRow>();
    }

    /// <summary>
    /// The grid's column settings named as the grid calls them (PropertyGrid.ContentAlignment).
    /// </summary>
    public static class PropertyGrid
    {
        /// <summary>
        /// Horizontal placement of a column header's text.
        /// </summary>
        public enum ContentAlignment
        {
            MiddleLeft = 0,
            MiddleCenter = 1,
            MiddleRight = 2,
        }
    }
}
