/*
 * Models one editable diagram variable, serialized to XML as Name, Type, IsGlobal, DefaultValue
 * and Value attributes. Setting Type resets both values to a default for that type. Setting
 * DefaultValue validates it against the type and, on success, copies it into Value. Text values
 * are kept in Serializer.Binary form, and the text, one-line and boolean views translate to and
 * from that storage. IEditableObject snapshots let an edit be cancelled, and GetValue picks Value
 * or DefaultValue by the global run mode.
 */
using Languages.Properties;

using MVVM_Framework;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

using System.Xml.Serialization;

namespace DiagramDesigner.Models
{
    public class DiagramProperty : ValidatingModelBase, IEditableObject
    {
        /// <summary>
        /// Shallow snapshot taken by BeginEdit; CancelEdit and OnError read it back.
        /// </summary>
        private DiagramProperty? _backupCopy;

        private bool _inEdit;

        private string _type;

        private string _defaultValue;

        private string _value;

        private string _name;

        /// <summary>
        /// IsGlobal is stored in its string form; null means it was never set, and it then reads as
        /// true.
        /// </summary>
        private string _isglobal;

        private string _prefix = "$";

        [XmlIgnore]
        public string Prefix
        {
            get { return _prefix; }
            set { SetProperty(ref _prefix, value); }
        }

        [XmlAttribute()]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        [XmlAttribute]
        public string Type
        {
            get { return _type; }
            // _type is already updated when ChangeValue runs, so the defaults it writes pass
            // through CheckIsBinary under the new type.
            set { if (SetProperty(ref _type, value)) { ChangeValue(); } }
        }

        /// <summary>
        /// XML form of IsGlobal; reading it also fills in the true default when IsGlobal is unset.
        /// </summary>
        [XmlAttribute(AttributeName = "IsGlobal")]
        public string IsGlobal_
        {
            get { return IsGlobal.ToString(); }
            set { IsGlobal = value.ToBoolean(); }
        }
        
        [XmlIgnore]
        public bool IsGlobal
        {
            get
            {
                if (_isglobal is null)
                    _isglobal = true.ToString();
                return _isglobal.ToBoolean();
            }
            set { var isGlobal = value.ToString(); if (SetProperty(ref _isglobal, isGlobal)) { OnPropertyChanged("OneLineDefaultValue"); } }
        }

        [XmlAttribute]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                string defVal = value;
                // Text values are normalized to serialized form before they are stored or
                // validated.
                defVal = CheckIsBinary(defVal);
                // Previous value, written straight back into the field when the new one fails
                // Validate. Because of the short-circuit, Validate runs only when SetProperty
                // reports a change, so assigning the same default again does not re-sync Value.
                string rsr = _defaultValue;

                if (SetProperty(ref _defaultValue, defVal) && Validate(nameof(DefaultValue)))
                {
                    Value = defVal;
                }
                else
                {
                    _defaultValue = rsr;
                }

                // Both derived views are notified whether or not the value was accepted, so bound
                // text also refreshes after a rollback.
                OnPropertyChanged("OneLineDefaultValue");
                OnPropertyChanged("TextDefaultValue");
            }
        }

        [XmlAttribute]
        public string Value
        {
            get { return _value; }
            set
            {
                string defVal = value;
                defVal = CheckIsBinary(defVal);
                SetProperty(ref _value, defVal);
                OnPropertyChanged("OneLineValue");
            }
        }

        [XmlIgnore]
        public string TextDefaultValue
        {
            get
            {
                if (Type != "Text")
                {
                    return "";
                }

                // Decodes the stored Text value with DeserializeTo; a null result shows as empty.
                return this.DeserializeTo<string>() ?? "";
            }
            set
            {
                if (Type != "Text")
                {
                    return;
                }

                // Serialized here before the DefaultValue setter, which then applies its own Text
                // normalization and validation.
                DefaultValue = Serializer.Binary.Serialize(value);
            }
        }

        [XmlIgnore]
        public bool BoolDefaultValue
        {
            get
            {
                if (Type != "Logical")
                {
                    return false;
                }

                // Reads through GetValue, so while a run is in progress it reflects Value rather
                // than DefaultValue.
                return GetValue().ToBoolean();
            }
            set
            {
                if (Type != "Logical")
                {
                    return;
                }

                // bool.ToString yields True or False, which the Logical rule accepts in any letter
                // case.
                DefaultValue = value.ToString();
            }
        }

        [XmlIgnore]
        public string OneLineDefaultValue
        {
            get
            {
                if (Type != "Text")
                {
                    return "";
                }

                var res = this.DeserializeTo<string>() ?? "";
                // Splits on each character of Environment.NewLine and keeps the first piece, so
                // text a, newline, b yields a. Text with no newline is returned whole.
                return res.Split(Environment.NewLine.ToCharArray())[0];
            }
        }

        [XmlIgnore]
        public string OneLineValue
        {
            get
            {
                if (Type != "Text")
                {
                    return "";
                }

                var res = this.DeserializeTo<string>() ?? "";
                return res.Split(Environment.NewLine.ToCharArray())[0];
            }
        }

        #region Public methods

        /// <summary>
        /// Returns the runtime Value while the global mode is a running mode, paused included, and
        /// the design-time DefaultValue otherwise. It returns empty text if reading the mode or the
        /// value throws.
        /// </summary>
        public string GetValue()
        {
            try
            {
                if (Globals.Variables.IsCurrentModeInRunningModes)
                {
                    return Value;
                }
                else
                {
                    return DefaultValue;
                }
            }
            catch
            {

            }

            return "";
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Each DefaultValue rule checks only when Type matches its own type name, so at most one
        /// of them constrains a given property.
        /// </summary>
        public DiagramProperty()
        {
            AddValidationRule(nameof(Name), ValidateNameIsBlank, Resources.EmptyNameMessage); ;
            AddValidationRule(nameof(Name), ValidateNameChars, Resources.InvalidNameCharactersMessage);

            AddValidationRule(nameof(DefaultValue), () => ValidateDefaultValue("Logical"),
                Resources.InvalidLogicalValueMessage);
            AddValidationRule(nameof(DefaultValue), () => ValidateDefaultValue("Number"),
                Resources.InvalidNumberValueMessage);
            AddValidationRule(nameof(DefaultValue), () => ValidateDefaultValue("Money"),
                Resources.InvalidNumberValueMessage);
            AddValidationRule(nameof(DefaultValue), () => ValidateDefaultValue("DateTime"),
                Resources.InvalidNumberValueMessage);
        }

        /// <summary>
        /// Accepts one or more Latin or Cyrillic letters, digits, hyphens or underscores. For
        /// example, my_var-2 passes and my var fails on the space.
        /// </summary>
        private bool ValidateNameChars()
        {
            return Regex.IsMatch(Name, @"^[A-Za-z0-9А-Яа-я\-_]+$");
        }

        private bool ValidateNameIsBlank()
        {
            return !string.IsNullOrWhiteSpace(Name);
        }

        /// <summary>
        /// Returns true for any Type other than the given one. Number and Money parse with the
        /// invariant culture, so 3.14 passes and abc fails. An empty DateTime passes, while a
        /// non-empty one must parse in the current culture. Logical accepts only True or False in
        /// any case, so TRUE passes and 1 fails.
        /// </summary>
        private bool ValidateDefaultValue(string type)
        {
            if (Type == type)
            {
                switch (type)
                {
                    case
                        "Number":
                    case
                        "Money":
                        return double.TryParse(DefaultValue, NumberStyles.Any, CultureInfo.InvariantCulture, out _);

                    case "DateTime":
                        if (DefaultValue.Length > 0)
                        {
                            return DateTime.TryParse(DefaultValue, out _);
                        }
                        break;

                    case "Logical":

                        if (DefaultValue.Equals("True", StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }

                        return DefaultValue.Equals("False", StringComparison.OrdinalIgnoreCase);
                }
            }
            return true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Leaves non-Text values as they are. For Text, input that Serializer.Binary.Check accepts
        /// is kept, and anything else is serialized. It reads _type directly, so the type set most
        /// recently decides.
        /// </summary>
        private string CheckIsBinary(string s)
        {
            if (_type != "Text")
            {
                return s;
            }

            if (Serializer.Binary.Check(s))
            {
                return s;
            }
            return Serializer.Binary.Serialize(s);

        }

        /// <summary>
        /// Shallow copy: value fields are duplicated, and reference fields, including any edit
        /// snapshot, are shared.
        /// </summary>
        public DiagramProperty Copy()
        {
            return MemberwiseClone() as DiagramProperty;
        }

        #endregion Private Methods

        #region IEditableObject Members

        public void BeginEdit()
        {
            if (_inEdit)
            {
                return;
            }

            _inEdit = true;
            _backupCopy = this.MemberwiseClone() as DiagramProperty;
        }

        public void CancelEdit()
        {
            if (!_inEdit)
            {
                return;
            }

            // The snapshot stays set after cancelling, so OnError can still use it. Type is
            // restored before Value and DefaultValue because a type change resets both through
            // ChangeValue.
            _inEdit = false;
            // Restores through the setters, so validation and notifications run; IsGlobal
            // is not restored.
            Type = _backupCopy.Type;
            Name = _backupCopy.Name;
            Value = _backupCopy.Value;
            DefaultValue = _backupCopy.DefaultValue;
        }

        public void EndEdit()
        {
            if (!_inEdit)
            {
                return;
            }

            // Accepting the edit drops the snapshot, which also stops OnError from rolling Name
            // back.
            _inEdit = false;
            _backupCopy = null;
        }

        /// <summary>
        /// In each chained assignment DefaultValue is set first and Value second. For Expression,
        /// Value is cleared first, and then the DefaultValue setter copies the quoted default into
        /// Value when it validates.
        /// </summary>
        private void ChangeValue()
        {
            switch (Type)
            {
                case "Text":
                    Value = DefaultValue = Serializer.Binary.Serialize("\"\"");
                    break;
                case "Expression":
                    Value = "";
                    DefaultValue = "\"\"";
                    break;
                case "Number":
                    Value = DefaultValue = "0";
                    break;
                case "DateTime":
                    Value = DefaultValue = DateTime.Now.ToString();
                    break;
                case "Money":
                    Value = DefaultValue = "0";
                    break;
                case "Logical":
                    Value = DefaultValue = false.ToString();
                    break;
                case "List":
                    Value = DefaultValue = Serializer.Binary.Serialize(new List<object>());
                    break;
                case "Hashtable":
                    Value = DefaultValue = Serializer.Binary.Serialize(new System.Collections.Hashtable());
                    break;
                case "Dictionary":
                    Value = DefaultValue = Serializer.Binary.Serialize(new Dictionary<object, object>());
                    break;
                case "DataTable":
                    Value = DefaultValue = Serializer.Binary.Serialize(new DataTable());
                    break;
                // Object and any unlisted type both fall back to empty text.
                case "Object":
                    Value = DefaultValue = "";
                    break;
                default:
                    Value = DefaultValue = "";
                    break;
            }
        }
        #endregion IEditableObject Members

        /// <summary>
        /// Reset back to previous value if the new value fails the validation
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnError(string propertyName)
        {
            // Only Name is rolled back, and only while an edit snapshot exists; DefaultValue
            // handles its own rollback in its setter.
            if (propertyName == nameof(Name) && _backupCopy is not null)
            {
                Name = _backupCopy.Name;
            }
        }

    }
}
