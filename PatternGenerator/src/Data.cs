/*
 * Holds the program's stored settings and a few small shared data types. ClassSetting reads an INI
 * file into an in-memory IniData document. Its typed get and set helpers parse or format strings,
 * and they use section "Main" when no section is given. Nothing reaches disk until SaveSetting
 * writes the whole document back. ClassRecentFiles keeps its list through Program.cSetting, so
 * LoadSetting must run first: every accessor dereferences Setting. The message and exception
 * constructors of Error write to Program.cLog, while the remaining types only carry values for the
 * UI.
 */
using Avalonia.Media;
using IniParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using static System.Net.Mime.MediaTypeNames;

namespace PatternGenerator
{
    /// <summary>
    /// Most-recent-first list of file paths, stored under section "RecentFiles" with the tag as
    /// key, so several independent lists can share one settings file.
    /// </summary>
    public class ClassRecentFiles
    {
        public List<string> Items = new List<string>();
        private string TagName = "";

        public ClassRecentFiles(string tagName)
        {
            TagName = tagName;
            // An empty tag falls back to "All", so the INI key is never empty.
            if (TagName.Length == 0)
                TagName = "All";
        }


        internal void Load()
        {
            try
            {
                // AddRange appends to whatever Items already holds. Any failure, such as Setting
                // not yet loaded, is swallowed and leaves the list unchanged.
                Items.AddRange( Program.cSetting.GetStringArray("RecentFiles", TagName) );
            }
            catch {}
        }


        internal void Save()
        {
            try
            {
                // Writes the list and then flushes the entire settings file, so every Add costs a
                // full file write.
                Program.cSetting.SetStringArray("RecentFiles", TagName, Items.ToArray());
                Program.cSetting.SaveSetting();
            }
            catch {}
        }

        internal void Add(string fileName)
        {
            // Removing before inserting at index 0 moves an existing path to the front instead of
            // duplicating it.
            Items.Remove(fileName);
            Items.Insert(0, fileName);
            // Trims one entry from the end once the count passes seven: adding an eighth new path
            // drops the oldest.
            if (Items.Count > 7)
                Items.RemoveAt(Items.Count - 1);
            Save();
        }
    }



    /// <summary>
    /// Wrapper over an INI document. Each getter reads the raw string and parses it, and each
    /// setter formats the value and stores it in memory only.
    /// </summary>
    public class ClassSetting
    {
        public IniParser.Model.IniData Setting;
        /// <summary>
        /// Paths.FilePatternGenerator names this program itself (the Designer starts it by that
        /// name), so the settings file lies in the program's data folder, beside its log.
        /// </summary>
        private static string FileSetting => System.IO.Path.Combine(MainHelpers.Paths.PathPatternGenerator, "setting.ini");
        public ClassSetting()
        {          
        }

        public Error LoadSetting()
        {
            IniParser.FileIniDataParser parser = new IniParser.FileIniDataParser();
            // A missing or unreadable file yields an empty document instead of an error, so the
            // method always returns a no-error result.
            try { Setting = parser.ReadFile(FileSetting, Encoding.UTF8); }
            catch { Setting = new IniParser.Model.IniData(); }

            // ApplySetting only saves, so loading writes the document straight back to the file.
            ApplySetting();
            return new Error(false);
        }

        public void SaveSetting()
        {
            try
            {
                IniParser.FileIniDataParser parser = new IniParser.FileIniDataParser();
                // Write failures are swallowed, and the in-memory document stays as it is.
                parser.SaveFile(FileSetting, Setting, Encoding.UTF8);
            }
            catch {}
        }

        internal string GetString(string section, string key)
        {
            // An absent section or key reads as an empty string, which the defaulting overloads
            // treat as not set.
            if (!Setting.ContainsKey(section, key))
                return String.Empty;
            return Setting[section][key];
        }
        /// <summary>
        /// Defaulting read: if the key is missing or stored empty, defvalue.ToString() is written
        /// into the document first, so it is persisted on the next save.
        /// </summary>
        internal string GetString(string key, Object defvalue)
        {
            if (GetString(key).Length == 0)
                SetString(key, defvalue.ToString());
            return GetString(key);
        }
        internal string GetString(string section, string key, Object defvalue)
        {
            if (GetString(section, key).Length == 0)
                SetString(section, key, defvalue.ToString());
            return GetString(section, key);
        }
        internal string GetString(string key)
        {
            return GetString("Main", key);
        }
        internal void SetString(string section, string key, string value)
        {
            Setting[section][key] = value;
        }
        internal void SetString(string key, string value)
        {
            SetString("Main", key, value);
        }



        internal string GetString64(string section, string key)
        {
            if (!Setting.ContainsKey(section, key))
                return String.Empty;
            // Stored text is Base64 and is decoded through ClassSystem.FromBase64. A missing key
            // returns an empty string without decoding.
            return ClassSystem.FromBase64(Setting[section][key]);
        }
        internal string GetString64(string key, Object defvalue)
        {
            if (GetString64(key).Length == 0)
                SetString64(key, defvalue.ToString());
            return GetString64(key);
        }
        internal string GetString64(string section, string key, Object defvalue)
        {
            if (GetString64(section, key).Length == 0)
                SetString64(section, key, defvalue.ToString());
            return GetString64(section, key);
        }
        internal string GetString64(string key)
        {
            return GetString64("Main", key);
        }
        internal void SetString64(string section, string key, string value)
        {
            Setting[section][key] = ClassSystem.ToBase64(value);
        }
        internal void SetString64(string key, string value)
        {
            SetString64("Main", key, value);
        }


        internal bool GetBoolean(string section, string key, bool defvalue)
        {
            // Missing or empty values are first replaced by the default, written as "True" or
            // "False" by bool.ToString.
            if (GetString(section, key).Length == 0)
                SetBoolean(section, key, defvalue);
            return GetBoolean(section, key);
        }
        internal bool GetBoolean(string section, string key)
        {
            // Anything bool.TryParse rejects, including a missing key, reads as false.
            if (!Boolean.TryParse(GetString(section, key), out bool number))
                return false;
            return number;
        }
        internal bool GetBoolean(string key, bool defvalue)
        {
            if (GetString(key).Length == 0)
                SetBoolean(key, defvalue);
            return GetBoolean(key);
        }
        internal bool GetBoolean(string key)
        {
            return GetBoolean("Main", key);
        }
        internal void SetBoolean(string section, string key, bool value)
        {
            Setting[section][key] = value.ToString();
        }
        internal void SetBoolean(string key, bool value)
        {
            SetBoolean("Main", key, value);
        }

        internal void SetBoolean(string section, string key, bool value, bool isForcibly)
        {
            if (isForcibly)
            { Setting[section][key] = value.ToString(); return; }

            // Without isForcibly the value is written only when the key is absent, so an existing
            // value is kept even if it is empty or unparsable.
            if (!Setting.ContainsKey(section, key))
                Setting[section][key] = value.ToString();
        }
        internal void SetBoolean(string key, bool value, bool isForcibly)
        {
            SetBoolean("Main", key, value, isForcibly);
        }




        internal int GetInt32(string section, string key, int defvalue)
        {
             if (GetString(section, key).Length == 0)
                SetInt32(section, key, defvalue);
            return GetInt32(section, key);
        }
        internal int GetInt32(string section, string key)
        {
            // A missing or unparsable value reads as -1. For example, "abc" gives -1 here, and
            // also through the defaulting overload, which replaces only empty values.
            if (!Int32.TryParse(GetString(section, key), out int number))
                return -1;
            return number;
        }
        internal int GetInt32(string key, int defvalue)
        {
            if (GetString(key).Length == 0)
                SetInt32(key, defvalue);
            return GetInt32(key);
        }
        internal int GetInt32(string key)
        {
            return GetInt32("Main", key);
        }
        internal void SetInt32(string section, string key, int value)
        {
            Setting[section][key] = value.ToString();
        }
        internal void SetInt32(string key, int value)
        {
            SetInt32("Main", key, value);
        }


        internal System.Drawing.Point GetPoint(string section, string key)
        {
            // Conversion is delegated to ClassSystem.ToPoint and ClassSystem.ToString. A missing
            // key passes an empty string to ToPoint.
            return ClassSystem.ToPoint(GetString(section, key));
        }
        internal System.Drawing.Point GetPoint(string key)
        {
            return GetPoint("Main", key);
        }
        internal void SetPoint(string section, string key, System.Drawing.Point value)
        {
            Setting[section][key] = ClassSystem.ToString(value);
        }
        internal void SetPoint(string key, System.Drawing.Point value)
        {
            SetPoint("Main", key, value);
        }


        internal System.Drawing.Size GetSize(string section, string key)
        {
            return ClassSystem.ToSize(GetString(section, key));
        }
        internal System.Drawing.Size GetSize(string key)
        {
            return GetSize("Main", key);
        }
        internal void SetSize(string section, string key, System.Drawing.Size value)
        {
            Setting[section][key] = ClassSystem.ToString(value);
        }
        internal void SetSize(string key, System.Drawing.Size value)
        {
            SetSize("Main", key, value);
        }


        internal string[] GetStringArray(string section, string key)
        {
            // The array is one '|'-joined string. Empty pieces are dropped, so "a||b" gives two
            // items and a missing key gives an empty array.
            return GetString(section, key).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }
        internal string[] GetStringArray(string key)
        {
            return GetStringArray("Main", key);
        }
        internal void SetStringArray(string section, string key, string[] value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in value)
            {
                // A separator is added only once the builder holds text. For example, {"", "b"} is
                // stored as "b" and reads back as one item.
                if (sb.Length > 0)
                    sb.Append("|");
                sb.Append(item);
            }
            Setting[section][key] = sb.ToString();
        }

        internal void SetStringArray(string section, string key, object[] value)
        {
            StringBuilder sb = new StringBuilder();
            // The foreach casts each element to string, so the array must hold strings only.
            foreach (string item in value)
            {
                if (sb.Length > 0)
                    sb.Append("|");
                sb.Append(item);
            }
            Setting[section][key] = sb.ToString();
        }

        internal void SetStringArray(string key, object[] value)
        {
            SetStringArray("Main", key, value);
        }
        internal void SetStringArray(string key, string[] value)
        {
            SetStringArray("Main", key, value);
        }

        internal int[] GetInt32Array(string section, string key)
        {
            int number = 0;
            List<int> list = new List<int>();
            string value = GetString(section, key);
            // Splits on ',' and parses each piece separately, skipping failures. For example,
            // "1,x,3" gives {1, 3}, and a missing key gives an empty array.
            foreach (var item in value.Split(','))
            {
                if (Int32.TryParse(item, out number))
                    list.Add(number);
            }
            return list.ToArray();
        }
        internal int[] GetInt32Array(string key)
        {
            return GetInt32Array("Main", key);
        }
        internal void SetInt32Array(string section, string key, int[] value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in value)
            {
                // An int never formats as empty text, so a ',' separates every pair: {1, -2, 3}
                // becomes "1,-2,3".
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(item);
            }
            Setting[section][key] = sb.ToString();
        }
        internal void SetInt32Array(string key, int[] value)
        {
            SetInt32Array("Main", key, value);
        }





        /// <summary>
        /// Called by LoadSetting right after the document is read.
        /// </summary>
        internal void ApplySetting()
        {
            SaveSetting();
        }
    }


    /// <summary>
    /// Pairs a MyRect, starting as MyRect.Empty, with a free-form text value.
    /// </summary>
    public class StatusRectangle 
    {
        public MyRect Rect = MyRect.Empty;
        public String ExtraValue = "";
    }

    /// <summary>
    /// YesError can be set only through a constructor. The message and exception constructors also
    /// write to the log, so building one has a side effect.
    /// </summary>
    public struct Error
    {
        private bool _YesError;
        public string Value;
        public string Caption;
        public String Tag;

        public bool YesError
        {
            get { return _YesError; }
        }

        public Error(bool error)
        {
            Tag = "";
            Value = "";
            Caption = "ProcessAgent";
            _YesError = error;
        }

        public Error(string _Value)
        {
            Tag = "";
            Value = _Value;
            Caption = "ProcessAgent";
            // An empty message means success and nothing is logged. Any text marks an error and is
            // logged as "Caption, Value".
            _YesError = (_Value.Length != 0);
            if (YesError)
                Program.cLog.WriteLog(Caption + ", " + Value);
        }

        public Error(Exception ex)
        {
            Tag = "";
            // Value holds a fixed label, a newline and the full exception text, including its
            // stack trace.
            Value = "Ошибка: " + Environment.NewLine + ex.ToString();
            Caption = "ProcessAgent";
            _YesError = true;
            Program.cLog.WriteLog(Caption + ", " + Value);
        }

        /// <summary>
        /// The static overloads log without building an Error. The instance overload logs the
        /// current Caption and Value, so it reflects any change made after construction.
        /// </summary>
        internal static void Log(string caption, string value)
        {
            Program.cLog.WriteLog(caption + ", " + value);
        }
        internal static void Log(Exception ex)
        {
            Program.cLog.WriteLog(ex.ToString());
        }
        internal void Log()
        {
            Program.cLog.WriteLog(Caption + ", " + Value);
        }
    }

    /// <summary>
    /// Holds either a table with a no-error result or a null table with an error. The string
    /// constructor given an empty string yields no error and a null table.
    /// </summary>
    public struct ErrorDataTable
    {
        public Error error;
        public DataTable table;

        public ErrorDataTable(string strerror)
        {
            error = new Error(strerror);
            table = null;
        }
        public ErrorDataTable(Exception ex)
        {
            error = new Error(ex);
            table = null;
        }


        public ErrorDataTable(DataTable _table)
        {
            error = new Error(false);
            table = _table;
        }
    }

    /// <summary>
    /// ToString returns Value, so lists that show items by ToString display the text while Id
    /// carries the key.
    /// </summary>
    public class ComboItem
    {
        public Object Id;
        public String Value;

        public ComboItem()
        {
        }
        public ComboItem(object id, string value)
        {
            Id = id;
            Value = value;
        }

        public override String ToString()
        {
            return Value;
        }

    }

    /// <summary>
    /// Status message with its text colour, which defaults to black and starts with empty text.
    /// </summary>
    public class EventStatusArgs : EventArgs
    {
        public String Value { get; set; } = "";
        public Color ForeColor { get; set; } = Colors.Black;
    }

    /// <summary>
    /// Where the last recognition of the page stands: not run, failed or done.
    /// </summary>
    public enum ProcessedStatus
    {
        None,
        Error,
        Success
    }

    /// <summary>
    /// The editing wrappers (the *Work classes): each shows one stored pattern element as Main.
    /// </summary>
    public interface IBaseWork
    {
        /// <summary>
        /// Exposed as object, so callers cast it to the concrete element type they expect.
        /// </summary>
        object _Main { get; }
    }

}
