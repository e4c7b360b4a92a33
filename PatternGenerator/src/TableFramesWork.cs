/*
 * Wraps a TableFrames object holding four booleans for the left, top, right and bottom frame
 * sides, passing each straight through to Main. ToString joins them in that order with ";", e.g.
 * "True;False;True;False".
 */
using static OCRModules.JsonPattern;
using OCRModules;
using System;
using System.ComponentModel;

namespace PatternGenerator
{
    public class TableFramesWork : BindableBase, IBaseWork
    {
        public TableFrames Main;

        [Browsable(false)]
        public object _Main { get { return Main; } }

        public override string ToString()
        {
            return $"{Left};{Top};{Right};{Bottom}";
        }

        public Boolean Left { get { return Main.Left; } set { Main.Left = value; } }

        public Boolean Top { get { return Main.Top; } set { Main.Top = value; } }

        public Boolean Right { get { return Main.Right; } set { Main.Right = value; } }

        public Boolean Bottom { get { return Main.Bottom; } set { Main.Bottom = value; } }

        public event EventHandler UpdateData;
        public void OnUpdateData()
        {
            UpdateData?.Invoke(this, EventArgs.Empty);
        }
    }
}
