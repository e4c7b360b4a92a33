/*
 * Wraps a table Column for editing. Index, Caption and ValueFormat pass straight through to Main,
 * and DataType is kept in Main as its enum name and parsed on read. ToString shows "Index :
 * Caption", for example "2 : Amount".
 */
using static OCRModules.JsonPattern;
using OCRModules;
using System;
using System.ComponentModel;

namespace PatternGenerator
{
    public class ColumnWork : BindableBase, IBaseWork
    {
        public Column Main;

        [Browsable(false)]
        public object _Main { get { return Main; } }

        public override string ToString()
        {
            return $"{Index} : {Caption}";
        }

        public Int32 Index { get { return Main.Index; } set { Main.Index = value; } }

        public String Caption { get { return Main.Caption; } set { Main.Caption = value; } }

        public DataTypeEnum DataType { get { return ClassSystem.Parse<DataTypeEnum>(Main.DataType); } set { Main.DataType = value.ToString(); } }

        public String ValueFormat { get { return Main.ValueFormat; } set { Main.ValueFormat = value; } }

        /// <summary>
        /// Fires only when OnUpdateData is called; none of the setters raise it.
        /// </summary>
        public event EventHandler UpdateData;
        public void OnUpdateData()
        {
            UpdateData?.Invoke(this, EventArgs.Empty);
        }
    }
}
