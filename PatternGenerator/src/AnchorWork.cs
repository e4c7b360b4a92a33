/*
 * Wraps an Anchor from the pattern model for editing. Scalar properties pass straight through to
 * Main, and enum properties are stored as names and parsed back on read. Places is a separate
 * collection of AnchorPlaceWork wrappers that Reset builds, so Reset must run after Main is
 * assigned and again whenever Main.Places changes; otherwise Places is null or stale. Equality
 * comes from a GUID generated per instance, so two wrappers around the same Anchor are not equal.
 * WorkData pairs this class with _AnchorWork, a view over the same Anchor that exposes run-time
 * results.
 */
using static OCRModules.JsonPattern;
using OCRModules;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PatternGenerator
{
    public class AnchorWork : BindableBase, IBaseWork
    {
        public Anchor Main;

        /// <summary>
        /// Compares only the per-instance GUID, so a wrapper equals itself and no other wrapper
        /// unless one's public GUID field is reassigned.
        /// </summary>
        public override bool Equals(object obj)
        {
            AnchorWork? item = obj as AnchorWork;
            if (item is null)
            {
                return false;
            }
            return item.GUID==this.GUID;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        [Browsable(false)]
        public object _Main { get { return Main; } }

        /// <summary>
        /// The label is the ID followed by Description when that is non-empty, otherwise by the
        /// Value entries joined with ";", then " - &lt;Mode&gt;" unless Mode is Normal; e.g. ID 5
        /// with no description, values "Total" and "Sum" and a non-Normal mode gives "5 Total;Sum -
        /// &lt;Mode&gt;".
        /// </summary>
        public override string ToString()
        {
            string s = $"{ID}";
            if(Description.Length>0)
            {
                s += " " + Description;
            }
            else if (Value.Count>0)
            {
                s += " " + string.Join(";",Value);
            }
            if (Mode != AnchorModeEnum.Normal)
            {
                s+=$" {"-"} {Mode}";
            }
            return s;
        }

        public int ID { get { return Main.ID; } }

        public AnchorPlaceWorkCollection Places { get; set; }

        public List<string> Value { get { return Main.Value; } set { Main.Value = value; } }


        public String ValueString()
        {
            return string.Join(";", Value) ?? "";
        }

        public AnchorModeEnum Mode { get { return ClassSystem.Parse<AnchorModeEnum>(Main.Mode); } set { Main.Mode = value.ToString(); } }

        public ValueCheckingModeEnum ValueCheckingMode { get { return ClassSystem.Parse<ValueCheckingModeEnum>(Main.ValueCheckingMode); } set { Main.ValueCheckingMode = value.ToString(); } }

        public Boolean SeparatedWord { get { return Main.SeparatedWord; } set { Main.SeparatedWord = value; } }

        public Boolean IgnoreCase { get { return Main.IgnoreCase; } set { Main.IgnoreCase = value; } }

        public Int32 MinArea { get { return Main.MinArea; } set { Main.MinArea = value; } }

        public Boolean VerifyPositions { get { return Main.VerifyPositions; } set { Main.VerifyPositions = value; } }

        public Boolean SearchReverse { get { return Main.SearchReverse; } set { Main.SearchReverse = value; } }

        public String CaptureNearbyBlocks { get { return Main.CaptureNearbyBlocks; } set { Main.CaptureNearbyBlocks = value; } }

        public String ImageCropPercent { get { return Main.ImageCropPercent; } set { Main.ImageCropPercent = value; } }

        public String Description { get { return Main.Description; } set { Main.Description = value; } }

        
        public _AnchorWork WorkData { get; set; }

        /// <summary>
        /// Replaces a null Main.Places with an empty list so the model and the wrapper collection
        /// start out matching. Each AnchorPlace is wrapped by reference, so edits made through
        /// Places change the items in Main.Places. If an exception is raised while filling, Places
        /// keeps whatever was added before it.
        /// </summary>
        public void Reset()
        {
            if(Main.Places==null)
            {
                Main.Places = new List<AnchorPlace>();
            }
            Places = new AnchorPlaceWorkCollection();
            try
            {
                foreach (var item in Main.Places)
                {
                    AnchorPlaceWork place = new AnchorPlaceWork() { Main = item };
                    Places.Add(place);
                }
            }
            catch { }
        }

        public event EventHandler UpdateData;
        public void OnUpdateData()
        {
            UpdateData?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Assigned once per instance at construction; Equals relies on it alone.
        /// </summary>
        public String GUID = Guid.NewGuid().ToString();
    }

    public class _AnchorWork : BindableBase
    {
        public Anchor Main;

        public Boolean Success { get { return Main._Success; } }
        public Polygon Polygon { get { return Main._CurrentPolygon; } }

        /// <summary>
        /// The new view shares the same Anchor, so Success and Polygon show whatever has been
        /// written into Main's result fields.
        /// </summary>
        internal static _AnchorWork Get(AnchorWork item)
        {
            return new _AnchorWork() { Main = item.Main };
        }
    }
}
