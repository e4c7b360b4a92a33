/*
 * Wraps the robot settings file as an in-memory INI document and reads and writes typed values by
 * section and key, using "Main" as the section when none is given. LoadRobotSetting must run
 * before any getter or setter, because they all go through Setting, which stays null until then.
 * Setters change only memory until SaveRobotSetting writes the whole document back. The defaulting
 * getters treat an empty value and a missing value alike: they store the default as text and then
 * return what was stored, so a later save keeps it. Lists are kept as one delimited string, and
 * Base64 and encrypted values go through ClassSystem.
 */
using MainHelpers;
using IniParser;
using System;
using System.Text;

namespace Helpers
{
    public class ClassSetting
    {
        #region Variables
        /// <summary>
        /// Set by a program that runs in the background (the agent's ClassStartMode.IsModeBackground):
        /// then SaveRobotSetting writes nothing.
        /// </summary>
        public static bool IsModeBackground;

        /// <summary>
        /// The first ClassSetting that loaded the robot settings (the program's own); what another
        /// part of the library keeps (ClassRegister: the key) goes through it, so the program's
        /// next save keeps it.
        /// </summary>
        public static ClassSetting Current;

        /// <summary>
        /// Built from the program's base directory, but LoadRobotSetting and SaveRobotSetting take
        /// the file from the static MainHelpers.Paths instead; that name is written out in full
        /// because this field hides it inside the class.
        /// </summary>
        public ClassPath Paths;
        public IniParser.Model.IniData Setting;
        #endregion Variables


        #region Constructors
        public ClassSetting()
        {
            Paths = new ClassPath(AppContext.BaseDirectory);
        }
        #endregion Constructors

        #region Methodes


        /// <summary>
        /// Any failure while reading, such as a missing or unreadable file, leaves an empty
        /// document instead of an error, so the call always reports success and the defaulting
        /// getters then fill in values. Calling it again replaces Setting but does not move Current
        /// away from the instance that loaded first.
        /// </summary>
        public Error LoadRobotSetting()
        {
            var xparser = new FileIniDataParser();
            try
            {
                Setting = xparser.ReadFileAsBytes(MainHelpers.Paths.FileRobotSetting, Encoding.UTF8);
            }
            catch
            {
                Setting = new IniParser.Model.IniData();
            }
            Current ??= this;
            return new Error(false);
        }

        /// <summary>
        /// Returns without writing in background mode. Any exception from saving is swallowed, so
        /// the caller gets no sign that the file was not written.
        /// </summary>
        public void SaveRobotSetting()
        {
            try
            {
                if (IsModeBackground) return;
                var xparser = new FileIniDataParser();
                xparser.SaveFile(MainHelpers.Paths.FileRobotSetting, Setting, Encoding.UTF8);
            }
            catch
            {
            }
        }


        // Private, so that a call GetString("Key", "default") from outside takes the default
        // overload below rather than reading section "Key".
        private string GetString(string section, string key)
        {
            if (!Setting.ContainsKey(section, key)) return "";
            return Setting[section][key];
        }
        /// <summary>
        /// Example: with no Main/Lang entry, GetString("Lang", 5) stores "5" and returns "5". A
        /// stored "" counts as missing and is overwritten the same way. defvalue must not be null
        /// when the value is missing, because ToString is called on it.
        /// </summary>
        public string GetString(string key, object defvalue)
        {
            if (GetString(key).Length == 0)
            {
                SetString(key, defvalue.ToString());
            }
            return GetString(key);
        }
        public string GetString(string section, string key, object defvalue)
        {
            if (GetString(section, key).Length == 0)
            {
                SetString(section, key, defvalue.ToString());
            }
            return GetString(section, key);
        }
        public string GetString(string key)
        {
            return GetString("Main", key);
        }
        public void SetString(string section, string key, string value)
        {
            Setting[section][key] = value;
        }
        public void SetString(string key, string value)
        {
            SetString("Main", key, value);
        }


        /// <summary>
        /// The value is stored Base64-encoded and returned decoded. A missing key gives "" without
        /// decoding.
        /// </summary>
        // Private for the same reason as GetString(section, key).
        private string GetString64(string section, string key)
        {
            if (!Setting.ContainsKey(section, key)) return "";
            return ClassSystem.FromBase64(Setting[section][key]);
        }
        /// <summary>
        /// The default is encoded when it is stored, so a plain default such as "abc" is written in
        /// its Base64 form and then comes back decoded as "abc".
        /// </summary>
        public string GetString64(string key, object defvalue)
        {
            if (GetString64(key).Length == 0)
            {
                SetString64(key, defvalue.ToString());
            }
            return GetString64(key);
        }
        public string GetString64(string section, string key, object defvalue)
        {
            if (GetString64(section, key).Length == 0)
            {
                SetString64(section, key, defvalue.ToString());
            }
            return GetString64(section, key);
        }
        public string GetString64(string key)
        {
            return GetString64("Main", key);
        }
        public void SetString64(string section, string key, string value)
        {
            Setting[section][key] = ClassSystem.ToBase64(value);
        }
        public void SetString64(string key, string value)
        {
            SetString64("Main", key, value);
        }


        /// <summary>
        /// A missing or empty value stores the default. A value that is present but is not "True"
        /// or "False" (in any casing) is kept and reads as false.
        /// </summary>
        public bool GetBoolean(string section, string key, bool defvalue)
        {
            if (GetString(section, key).Length == 0)
            {
                SetBoolean(section, key, defvalue);
            }
            return GetBoolean(section, key);
        }
        public bool GetBoolean(string section, string key)
        {
            // A bool.TryParse failure, including on an empty or missing value, yields false, which
            // cannot be told apart from a stored false.
            if (!bool.TryParse(GetString(section, key), out bool xvalue))
                return false;
            return xvalue;
        }
        public bool GetBoolean(string key, bool defaultValue)
        {
            if (GetString(key).Length == 0)
            {
                SetBoolean(key, defaultValue);
            }
            return GetBoolean(key);
        }
        public bool GetBoolean(string key)
        {
            return GetBoolean("Main", key);
        }
        public void SetBoolean(string section, string key, bool value)
        {    
            Setting[section][key] = value.ToString();
        }
        /// <summary>
        /// A null value is stored as False.
        /// </summary>
        public void SetBoolean(string key, bool? value)
        {
            SetBoolean("Main", key, value == true);
        }

        /// <summary>
        /// Without isForcibly this writes only when Setting.ContainsKey reports the key absent,
        /// unlike the defaulting getters, which test for an empty string. With isForcibly, any
        /// existing value is overwritten.
        /// </summary>
        public void SetBoolean(string section, string key, bool value, bool isForcibly)
        {
            if (isForcibly)
            {
                Setting[section][key] = value.ToString();
            }
            else
            {
                if (!Setting.ContainsKey(section, key))
                {
                    Setting[section][key] = value.ToString();
                }
            }
        }
        public void SetBoolean(string key, bool value, bool isForcibly)
        {
            SetBoolean("Main", key, value, isForcibly);
        }


        /// <summary>
        /// Example: a missing key with default 30 stores "30" and returns 30. A present but
        /// non-numeric value such as "abc" is not replaced, so the result is -1 from the overload
        /// below.
        /// </summary>
        public int GetInt32(string section, string key, int defvalue)
        {
            if (GetString(section, key).Length == 0)
            {
                SetInt32(section, key, defvalue);
            }
            return GetInt32(section, key);
        }
        public int GetInt32(string section, string key)
        {
            // -1 marks both an unparsable value and a missing one, so a stored -1 looks the same
            // as either.
            if (!int.TryParse(GetString(section, key), out int xvalue))
                return -1;
            return xvalue;
        }
        public int GetInt32(string key, int defaultValue)
        {
            if (GetString(key).Length == 0)
            {
                SetInt32(key, defaultValue);
            }
            return GetInt32(key);
        }
        public int GetInt32(string key)
        {
            return GetInt32("Main", key);
        }
        public void SetInt32(string section, string key, int value)
        {
            Setting[section][key] = value.ToString();
        }
        public void SetInt32(string key, int value)
        {
            SetInt32("Main", key, value);
        }


        /// <summary>
        /// Items that fail int.TryParse are skipped instead of failing the call: "1, x,3" gives [1,
        /// 3], because surrounding spaces are accepted. A missing key gives an empty array, because
        /// splitting "" yields one empty item.
        /// </summary>
        public int[] GetInt32Array(string section, string key)
        {
            var xresult = 0;
            var xlistvalue = new System.Collections.Generic.List<int>();
            var xarr = GetString(section, key).Split(',');
            foreach (var xitem in xarr)
            {
                if (int.TryParse(xitem, out xresult))
                {
                    xlistvalue.Add(xresult);
                }
            }
            return xlistvalue.ToArray();
        }
        public int[] GetInt32Array(string key)
        {
            return GetInt32Array("Main", key);
        }
        /// <summary>
        /// Writes a comma-joined list with no spaces, such as [4, 5] as "4,5". An empty array
        /// stores "", which reads back as an empty array.
        /// </summary>
        public void SetInt32Array(string section, string key, int[] value)
        {
            var xstr = new StringBuilder();
            foreach (var xitem in value)
            {
                if (xstr.Length > 0) xstr.Append(",");
                xstr.Append(xitem);
            }
            Setting[section][key] = xstr.ToString();
        }
        public void SetInt32Array(string key, int[] value)
        {
            SetInt32Array("Main", key, value);
        }


        public string[] GetStringArray(string section, string key)
        {
            // Empty items are dropped, so "a||b" reads as [a, b] and a missing key as an empty
            // array. An item that itself contains '|' comes back split into several.
            var xarr = GetString(section, key).Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            return xarr;
        }
        public string[] GetStringArray(string key)
        {
            return GetStringArray("Main", key);
        }
        public void SetStringArray(string section, string key, string[] value)
        {
            var xstr = new StringBuilder();
            foreach (var xitem in value)
            {
                if (xstr.Length > 0) xstr.Append("|");
                xstr.Append(xitem);
            }
            Setting[section][key] = xstr.ToString();
        }
        /// <summary>
        /// Each item is appended in its own text form, so ["a", 5] is stored as "a|5". A null item
        /// adds no text.
        /// </summary>
        public void SetStringArray(string section, string key, object[] value)
        {
            var xstr = new StringBuilder();
            foreach (var xitem in value)
            {
                if (xstr.Length > 0) xstr.Append("|");
                xstr.Append(xitem);
            }
            Setting[section][key] = xstr.ToString();
        }
        public void SetStringArray(string key, object[] value)
        {
            SetStringArray("Main", key, value);
        }
        public void SetStringArray(string key, string[] value)
        {
            SetStringArray("Main", key, value);
        }

        #endregion Methodes

        #region Crypt

        /// <summary>
        /// Always writes to the Main section; Decrypt below reverses it.
        /// </summary>
        public void Crypt(string key, string value)
        {
            SetString("Main", key, ClassSystem.Crypt(value));
        }

        /// <summary>
        /// A missing or empty value is replaced by the encrypted default first, so the result is
        /// always the decrypted stored text. With defvalue null, the interpolation yields "", and
        /// that empty string is encrypted and stored.
        /// </summary>
        public string Decrypt(string key, object defvalue = null)
        {
            if (GetString(key).Length == 0)
            {
                SetString(key, ClassSystem.Crypt($"{defvalue}"));
            }

            return ClassSystem.Decrypt(GetString(key));
        }

        #endregion
    }
}
