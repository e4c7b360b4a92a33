/*
 * Small data holders. Error carries a message, a caption and whether it counts as an error.
 * ComboItem pairs an id with a value for list display. PropertyItem is a name, value and
 * display-name triple that converts to and from a '|'-separated string.
 */
using System;

namespace EditMyBlocks
{
    public struct Error
    {
        /// <summary>
        /// Set only by the constructors and exposed read-only through YesError, so a default Error
        /// reports no error and has null strings.
        /// </summary>
        private bool _YesError;
        public string Value;
        public string Caption;
        public string Tag;

        public bool YesError
        {
            get { return _YesError; }
        }

        public Error(bool error)
        {
            Tag = "";
            Value = "";
            Caption = "EditMyBlocks";
            this._YesError = error;
        }

        public Error(string _Value)
        {
            Tag = "";
            Value = _Value;
            Caption = "EditMyBlocks";
            // An empty message means no error and any non-empty message sets YesError. A null
            // message throws here on Length.
            this._YesError = (_Value.Length != 0);
        }

        public Error(Exception ex)
        {
            Tag = "";
            // Keeps the full exception text, including the stack trace, after a fixed prefix and a
            // line break.
            Value = "Ошибка: " + Environment.NewLine + ex.ToString();
            Caption = "EditMyBlocks";
            this._YesError = true;
        }
    }

    public class ComboItem
    {
        public string Id;
        public string Value;

        public ComboItem() { }

        public ComboItem(string id, string value)
        {
            Id = id;
            Value = value;
        }

        public override string ToString()
        {
            return Id + ", " + Value;
        }
    }

    public class PropertyItem
    {
        public string Name = "";
        public string Value = "";
        public string DisplayName = "";

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Needs at least three '|'-separated parts, and any extra parts are ignored. For example,
        /// "Width|100|Block width" gives Name Width, Value 100 and DisplayName Block width. A value
        /// that itself contains '|' shifts the fields, and fewer than three parts returns null.
        /// </summary>
        internal static PropertyItem Import(string data)
        {
            string[] m = data.Split('|');
            if (m.Length < 3) { return null; }

            return new PropertyItem() { Name = m[0], Value = m[1], DisplayName = m[2] };
        }

        internal PropertyItem Clone()
        {
            return new PropertyItem() { Name = Name, Value = Value, DisplayName = DisplayName };
        }

        internal string Export()
        {
            return Name + "|" + Value + "|" + DisplayName;
        }
    }
}
