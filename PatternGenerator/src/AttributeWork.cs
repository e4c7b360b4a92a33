/*
 * Wraps a pattern Attribute for editing. Plain properties pass through to Main, enum names are
 * parsed back on read, and the anchor references are exposed as wrapper objects that Reset
 * rebuilds. Reset fills Places from Main.Places and AreaAnchorPlace from Main.AreaAnchorPlace, so
 * it must follow any assignment of Main. Contains reports whether an anchor ID is referenced and
 * reads Main directly, so it works even before Reset. _AttributeWork exposes the recognized value,
 * confidence, success flag and polygon held in the same Attribute.
 */
using static OCRModules.JsonPattern;
using OCRModules;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PatternGenerator
{
    public class AttributeWork : BindableBase,IBaseWork
    {
        public OCRModules.JsonPattern.Attribute Main;

        /// <summary>
        /// Equality uses only the per-instance GUID, the same rule the other editable wrappers here
        /// follow.
        /// </summary>
        public override bool Equals(object obj)
        {
            AttributeWork? item = obj as AttributeWork;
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

        public override string ToString()
        {
            return Name ?? "";
        }

        public String Name { get { return Main.Name; } set { Main.Name = value; } }

        public AnchorPlaceWorkCollection Places { get; set; }

        public LineBoundEnum LineBound { get { return ClassSystem.Parse<LineBoundEnum>(Main.LineBound); } set { Main.LineBound = value.ToString(); } }

        public Boolean CorrectAngle { get { return Main.CorrectAngle; } set { Main.CorrectAngle = value; } }

        /// <summary>
        /// AreaAnchorPlace is a wrapper created by Reset, whereas Area is read live from Main.Area
        /// on every access.
        /// </summary>
        public AnchorPlaceWork AreaAnchorPlace { get; set; }
        public AreaPlace Area { get { return Main.Area; } }


        public Int32 MinCount { get { return Main.MinCount; } set { Main.MinCount = value; } }

        public DataTypeEnum DataType { get { return ClassSystem.Parse<DataTypeEnum>(Main.DataType); } set { Main.DataType = value.ToString(); } }

        public String ValueFormat { get { return Main.ValueFormat; } set { Main.ValueFormat = value; } }

        public Boolean ErrorIsEmpty { get { return Main.ErrorIsEmpty; } set { Main.ErrorIsEmpty = value; } }

        public Boolean CheckPlacesSuccess { get { return Main.CheckPlacesSuccess; } set { Main.CheckPlacesSuccess = value; } }

        public AttributeModeEnum Mode { get { return ClassSystem.Parse<AttributeModeEnum>(Main.Mode); } set { Main.Mode = value.ToString(); } }

        public String Description { get { return Main.Description; } set { Main.Description = value; } }

        /// <summary>
        /// Places is built the same way as in AnchorWork.Reset. AreaAnchorPlace is cleared before
        /// the check, so a Main with no area anchor leaves it null instead of keeping an earlier
        /// wrapper.
        /// </summary>
        public void Reset()
        {
            if (Main.Places == null)
            {
                Main.Places = new List<AnchorPlace>();
            }
            Places = new AnchorPlaceWorkCollection();
            try
            {
                foreach (var item in Main.Places)
                {
                    AnchorPlaceWork place=new AnchorPlaceWork() { Main= item };
                    Places.Add(place);
                }
            }
            catch { }

            try
            {
                AreaAnchorPlace = null;
                if (Main.AreaAnchorPlace != null)
                {
                    AreaAnchorPlace = new AnchorPlaceWork() { Main = Main.AreaAnchorPlace };
                }
            }
            catch { }
        }

        [Browsable(false)]
        public _AttributeWork WorkData { get; set; }

        /// <summary>
        /// Scans the listed places first and then the area anchor, returning true at the first
        /// matching ID; e.g. places with IDs 1 and 4 and anchorid 4 match on the second place. It
        /// returns false when nothing matches or when reading raises an exception.
        /// </summary>
        public Boolean Contains(Int32 anchorid)
        {
            try
            {
                if(Main.Places!=null)
                {
                    foreach(var item in Main.Places)
                    {
                        if (item.ID == anchorid)
                        {
                            return true;
                        }
                    }
                }
                if (Main.AreaAnchorPlace != null)
                {
                    if(Main.AreaAnchorPlace.ID== anchorid)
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

        public String GUID = Guid.NewGuid().ToString();
    }

    public class _AttributeWork : BindableBase
    {
        public OCRModules.JsonPattern.Attribute Main;

        public Boolean Success { get { return Main._Success; } }
        public Polygon Polygon { get { return Main._CurrentPolygon; } }
        public String Value { get { return Main._Value; } }

        internal static _AttributeWork Get(AttributeWork item)
        {
            return new _AttributeWork() { Main = item.Main };
        }

        /// <summary>
        /// Puts the confidence and a line break in front of the value only when confidence is
        /// positive; e.g. confidence 87 and value "ABC" give "87%", a new line, then "ABC". Zero or
        /// below returns just the value.
        /// </summary>
        internal String GetConfValue()
        {
            if (Main._Confidence > 0)
            {
                return $"{Main._Confidence}%{Environment.NewLine}{Main._Value}";
            }
            return Main._Value;
        }
    }
}
