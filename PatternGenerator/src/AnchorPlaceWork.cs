/*
 * Wraps an AnchorPlace record from the pattern model so an editor can show and change it through
 * typed properties. Every property reads from and writes straight into Main, so edits land in the
 * wrapped object and there is no second copy to keep in step. Binding and BindingPoint are stored
 * in Main as enum names and parsed back with ClassSystem.Parse on each read. Main must be set
 * before any property or ToString is used.
 */
using System;
using System.ComponentModel;
using static OCRModules.JsonPattern;
using OCRModules;

namespace PatternGenerator
{
    public class AnchorPlaceWork : BindableBase, IBaseWork
    {
        public AnchorPlace Main;

        [Browsable(false)]
        public object _Main { get { return Main; } }

        /// <summary>
        /// Builds a one-line label from ID, Binding and BindingPoint, then appends the flags in the
        /// fixed order Forced then Necessarily; with both set it reads "&lt;ID&gt; :
        /// &lt;Binding&gt; -&gt; &lt;BindingPoint&gt; [Forced] [Necessarily]".
        /// </summary>
        public override string ToString()
        {
            string str= $"{ID} : {Binding} -> {BindingPoint}";
            if(Forced)
            {
                str += " [Forced]";
            }
            if(Necessarily)
            {
                str += " [Necessarily]";
            }
            return str;
        }

        public Int32 ID { get { return Main.ID; } set { Main.ID = value; } }

        public BindingEnum Binding
        {
            get { return ClassSystem.Parse<BindingEnum>(Main.Binding); }
            set { Main.Binding = value.ToString(); }
        }

        public BindingPointEnum BindingPoint { get { return ClassSystem.Parse<BindingPointEnum>(Main.BindingPoint); } set { Main.BindingPoint = value.ToString(); } }

        public Boolean Forced { get { return Main.Forced; } set { Main.Forced = value; } }

        public Boolean Necessarily { get { return Main.Necessarily; } set { Main.Necessarily = value; } }

        public String OffsetX { get { return Main.OffsetX; } set { Main.OffsetX = value; } }

        public String OffsetY { get { return Main.OffsetY; } set { Main.OffsetY = value; } }

        public event EventHandler UpdateData;
        public void OnUpdateData()
        {
            UpdateData?.Invoke(this, EventArgs.Empty);
        }
    }
}
