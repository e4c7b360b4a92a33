using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using IniParser;
using IniParser.Model;
using System.Drawing;

namespace EditMyBlocks
{
    public class ClassSetting
    {
        /// <summary>
        /// In-memory settings; the Get and Set methods change only this object, and nothing reaches
        /// disk until SaveSetting.
        /// </summary>
        public IniData Setting;
        public ClassMain Program;//Ссылка на объект класса программы

        public void LoadSetting()
        {
            FileIniDataParser parser = new FileIniDataParser();

            try
            {
                // Creates an empty file on first run so ReadFile has something to open.
                if (!File.Exists(Program.FileSetting)) { File.Create(Program.FileSetting).Close(); }

                // Tries UTF-8 first and falls back to the system default encoding when UTF-8
                // parsing fails.
                try { Setting = parser.ReadFile(Program.FileSetting, Encoding.UTF8); }
                catch { Setting = parser.ReadFile(Program.FileSetting, Encoding.Default); }
            }
            catch { Setting = new IniData(); return; }

            // Saves straight away, so a file read with the fallback encoding is rewritten as
            // UTF-8.
            ApplySetting();
        }

        public void SaveSetting()
        {
            try
            {
                FileIniDataParser parser = new FileIniDataParser();
                // Write errors are ignored, so a failed save loses changes without any message.
                parser.SaveFile(Program.FileSetting, Setting, Encoding.UTF8);
            }
            catch { }
        }



        #region Строка--------------------

        //Загрузка строки из настроек в памяти
        internal string GetString(string section, string key)
        {
            // A missing section or key reads as an empty string, never null.
            if (!Setting.ContainsKey(section, key)) { return ""; }

            return Convert.ToString(Setting[section][key]);
        }

        //При отсутствии строки записываем дефолтную в настройки в памяти
        internal string GetString(string key, Object defvalue)
        {
            // Empty and missing are treated alike: a stored empty value is replaced by the
            // default, and the default is kept in Setting.
            if (GetString(key).Length == 0)
            {
                SetString(key, defvalue.ToString());
            }

            return GetString(key);
        }

        //При отсутствии строки записываем дефолтную в настройки в памяти
        internal string GetString(string section, string key, Object defvalue)
        {
            if (GetString(section, key).Length == 0)
            {
                SetString(section, key, defvalue.ToString());
            }

            return GetString(section, key);
        }

        //Загрузка строки из настроек в памяти
        internal string GetString(string key)
        {
            return GetString("Main", key);
        }

        //Запись строки в настройки в памяти
        internal void SetString(string section, string key, string value)
        {
            // Indexing Setting by section adds it when absent; the same assumption holds for the
            // other setters.
            Setting[section][key] = value;
        }

        //Запись строки в настройки в памяти
        internal void SetString(string key, string value)
        {
            SetString("Main", key, value);
        }


        //Загрузка строки из настроек в памяти
        internal string GetString64(string section, string key)
        {
            if (!Setting.ContainsKey(section, key)) { return ""; }

            // The value is stored base64-encoded and decoded through ClassSystem.FromBase64 on
            // read.
            return ClassSystem.FromBase64(Setting[section][key]);
        }

        //При отсутствии строки записываем дефолтную в настройки в памяти
        internal string GetString64(string key, Object defvalue)
        {
            if (GetString64(key).Length == 0)
            {
                SetString64(key, defvalue.ToString());
            }

            return GetString64(key);
        }

        //При отсутствии строки записываем дефолтную в настройки в памяти
        internal string GetString64(string section, string key, Object defvalue)
        {
            if (GetString64(section, key).Length == 0)
            {
                SetString64(section, key, defvalue.ToString());
            }

            return GetString64(section, key);
        }

        //Загрузка строки из настроек в памяти
        internal string GetString64(string key)
        {
            return GetString64("Main", key);
        }

        //Запись строки в настройки в памяти
        internal void SetString64(string section, string key, string value)
        {
            Setting[section][key] = ClassSystem.ToBase64(value);
        }

        //Запись строки в настройки в памяти
        internal void SetString64(string key, string value)
        {
            SetString64("Main", key, value);
        }

        #endregion

        #region Булевые переменные--------------------

        //Загрузка строки из настроек в памяти
        internal Boolean GetBoolean(string section, string key)
        {
            Boolean b = false;

            // Any text that bool.TryParse rejects, including a missing key, reads as false.
            if (!Boolean.TryParse(GetString(section, key), out b)) { return false; }

            return b;
        }

        //При отсутствии строки записываем дефолтную в настройки в памяти
        internal Boolean GetBoolean(string key, Boolean defvalue)
        {
            // Stores the default only when the key is missing or empty; an unparsable value still
            // reads as false.
            if (GetString(key).Length == 0) { SetBoolean(key, defvalue); }

            return GetBoolean(key);
        }

        //Загрузка строки из настроек в памяти
        internal Boolean GetBoolean(string key)
        {
            return GetBoolean("Main", key);
        }

        //Запись строки в настройки в памяти
        internal void SetBoolean(string section, string key, Boolean value)
        {
            Setting[section][key] = value.ToString();
        }

        //Запись строки в настройки в памяти
        internal void SetBoolean(string key, Boolean value)
        {
            SetBoolean("Main", key, value);
        }


        //Запись меняем только если объект не существует в накопителе
        internal void SetBoolean(string section, string key, Boolean value, Boolean isForcibly)
        {
            // When isForcibly is false, an existing value is left alone even if it differs from
            // value.
            if (isForcibly) { Setting[section][key] = value.ToString(); return; }

            if (!Setting.ContainsKey(section, key)) { Setting[section][key] = value.ToString(); }
        }

        internal void SetBoolean(string key, Boolean value, Boolean isForcibly)
        {
            SetBoolean("Main", key, value, isForcibly);
        }

        #endregion

        #region Числовые переменные--------------------

        //Загрузка строки из настроек в памяти
        internal int GetInt32(string section, string key, int defvalue)
        {
            // Fills in the default only for missing or empty text; "abc" still returns -1.
            if (GetString(section, key).Length == 0) { SetInt32(section, key, defvalue); }

            return GetInt32(section, key);
        }

        //Загрузка строки из настроек в памяти
        internal int GetInt32(string section, string key)
        {
            // Missing or non-numeric text gives -1, so -1 cannot be told apart from a stored -1.
            int i = -1;

            if (!int.TryParse(GetString(section, key), out i)) { return -1; }

            return i;
        }

        //При отсутствии строки записываем дефолтную в настройки в памяти
        internal int GetInt32(string key, int defvalue)
        {
            if (GetString(key).Length == 0) { SetInt32(key, defvalue); }

            return GetInt32(key);
        }

        //Загрузка строки из настроек в памяти
        internal int GetInt32(string key)
        {
            return GetInt32("Main", key);
        }

        //Запись строки в настройки в памяти
        internal void SetInt32(string section, string key, int value)
        {
            Setting[section][key] = value.ToString();
        }

        //Запись строки в настройки в памяти
        internal void SetInt32(string key, int value)
        {
            SetInt32("Main", key, value);
        }

        #endregion

        #region Переменные Point--------------------

        //Загрузка строки из настроек в памяти
        internal Point GetPoint(string section, string key)
        {
            return ClassSystem.ToPoint(GetString(section, key));
        }

        //Загрузка строки из настроек в памяти
        internal Point GetPoint(string key)
        {
            return GetPoint("Main", key);
        }

        //Запись строки в настройки в памяти
        internal void SetPoint(string section, string key, Point value)
        {
            Setting[section][key] = ClassSystem.ToString(value);
        }

        //Запись строки в настройки в памяти
        internal void SetPoint(string key, Point value)
        {
            SetPoint("Main", key, value);
        }

        #endregion

        #region Переменные Size--------------------

        //Загрузка строки из настроек в памяти
        internal Size GetSize(string section, string key)
        {
            return ClassSystem.ToSize(GetString(section, key));
        }

        //Загрузка строки из настроек в памяти
        internal Size GetSize(string key)
        {
            return GetSize("Main", key);
        }

        //Запись строки в настройки в памяти
        internal void SetSize(string section, string key, Size value)
        {
            Setting[section][key] = ClassSystem.ToString(value);
        }

        //Запись строки в настройки в памяти
        internal void SetSize(string key, Size value)
        {
            SetSize("Main", key, value);
        }

        #endregion

        #region Переменные Int32[]--------------------

        //Загрузка строки из настроек в памяти
        internal int[] GetInt32Array(string section, string key)
        {
            int j;
            List<int> temp = new List<int>();

            // Entries that fail to parse are dropped, not turned into zeros: "1,x,3" gives [1,3]
            // and an empty value gives an empty array.
            foreach (string i in GetString(section, key).Split(','))
            {
                if (int.TryParse(i, out j))
                {
                    temp.Add(j);
                }
            }

            return temp.ToArray();
        }

        //Загрузка строки из настроек в памяти
        internal int[] GetInt32Array(string key)
        {
            return GetInt32Array("Main", key);
        }

        //Запись строки в настройки в памяти
        internal void SetInt32Array(string section, string key, int[] value)
        {
            StringBuilder temp = new StringBuilder();

            foreach (int i in value)
            {
                // Comma-separated with no trailing comma: [1,2,3] is stored as "1,2,3".
                if (temp.Length > 0) { temp.Append(","); }
                temp.Append(i);
            }

            Setting[section][key] = temp.ToString();
        }

        //Запись строки в настройки в памяти
        internal void SetInt32Array(string key, int[] value)
        {
            SetInt32Array("Main", key, value);
        }

        #endregion

        #region Переменные String[]--------------------

        //Загрузка строки из настроек в памяти
        internal string[] GetStringArray(string section, string key)
        {
            // Never returns an empty array: a missing key gives one empty element, and items
            // containing '|' cannot survive a round trip.
            return GetString(section, key).Split('|');
        }

        //Загрузка строки из настроек в памяти
        internal string[] GetStringArray(string key)
        {
            return GetStringArray("Main", key);
        }

        //Запись строки в настройки в памяти
        internal void SetStringArray(string section, string key, string[] value)
        {
            StringBuilder temp = new StringBuilder();

            foreach (string i in value)
            {
                if (temp.Length > 0) { temp.Append("|"); }
                temp.Append(i);
            }

            Setting[section][key] = temp.ToString();
        }

        //Запись строки в настройки в памяти
        internal void SetStringArray(string section, string key, object[] value)
        {
            StringBuilder temp = new StringBuilder();

            // Each element is cast to string, so an element that is not a string throws
            // InvalidCastException.
            foreach (string i in value)
            {
                if (temp.Length > 0) { temp.Append("|"); }
                temp.Append(i);
            }

            Setting[section][key] = temp.ToString();
        }

        //Запись строки в настройки в памяти
        internal void SetStringArray(string key, object[] value)
        {
            SetStringArray("Main", key, value);
        }

        //Запись строки в настройки в памяти
        internal void SetStringArray(string key, string[] value)
        {
            SetStringArray("Main", key, value);
        }

        #endregion



        //Применяем сразу все настройки
        internal void ApplySetting()
        {
            SaveSetting();
        }
    }
}
