using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Desktop.Robot;
using Microsoft.VisualBasic;
using System.Diagnostics;
using SherpaAXUI;
using MainHelpers;

namespace ProcessAgent
{
    public class VirtualKeys
    {
        public static TextKeySymEmulator textKeySymEmulator = null;
        public static void Initialize()
        {
            textKeySymEmulator = new TextKeySymEmulator();
            Keys.Clear();
            KeycodeAttribute CTRL = Desktop.Robot.Key.CTRL.GetKeycode();
            KeycodeAttribute ALT = Desktop.Robot.Key.ALT.GetKeycode();
            KeycodeAttribute SHIFT = Desktop.Robot.Key.SHIFT.GetKeycode();
            Keys.Add("CTRL", new KeyData { Keycode = CTRL.Keycode, ScanCode = CTRL.ScanCode, Description = "CTRL key", Action = KeyAction.Press });
            Keys.Add("ALT", new KeyData { Keycode = ALT.Keycode, ScanCode = ALT.ScanCode, Description = "ALT key", Action = KeyAction.Press });
            Keys.Add("SHIFT", new KeyData { Keycode = SHIFT.Keycode, ScanCode = SHIFT.ScanCode, Description = "SHIFT key", Action = KeyAction.Press });

            // DopKeys holds the prefixed forms of the three modifiers; Split reads only Keys and
            // handles the prefixes on its own.
            DopKeys.Clear();
            DopKeys.Add("+CTRL", new KeyData { Keycode = CTRL.Keycode, ScanCode = CTRL.ScanCode, Description = "CTRL key Down", Action = KeyAction.Down });
            DopKeys.Add("-CTRL", new KeyData { Keycode = CTRL.Keycode, ScanCode = CTRL.ScanCode, Description = "CTRL key Up", Action = KeyAction.Up });
            DopKeys.Add("+ALT", new KeyData { Keycode = ALT.Keycode, ScanCode = ALT.ScanCode, Description = "ALT key Down", Action = KeyAction.Down });
            DopKeys.Add("-ALT", new KeyData { Keycode = ALT.Keycode, ScanCode = ALT.ScanCode, Description = "ALT key Up", Action = KeyAction.Up });
            DopKeys.Add("+SHIFT", new KeyData { Keycode = SHIFT.Keycode, ScanCode = SHIFT.ScanCode, Description = "SHIFT key Down", Action = KeyAction.Down });
            DopKeys.Add("-SHIFT", new KeyData { Keycode = SHIFT.Keycode, ScanCode = SHIFT.ScanCode, Description = "SHIFT key Up", Action = KeyAction.Up });

            // Every Key enum value is added under its upper-case name and replaces the CTRL, ALT
            // and SHIFT entries added above; values whose keycode or description can't be read are
            // skipped by the empty catch.
            foreach (Key s in Enum.GetValues(typeof(Key)))
            {
                try
                {
                    string name = s.ToString().ToUpper();
                    KeycodeAttribute keycode = s.GetKeycode();
                    Keys[name] = new KeyData { Keycode = keycode.Keycode, ScanCode = keycode.ScanCode, Description = s.GetDescription() };
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Разобрать строку для наборов клавиш
        /// </summary>
        /// <param name="value">Строка для разбора</param>
        /// <returns>Массив клавиш для нажатия</returns>
        public static KeyData[] Split(string value, bool isOnlyText, bool autoDepressing)
        {
            // A null value throws inside the try blocks and gives an empty array.
            var ret = new List<KeyData>();
            List<string> depressingAutoList = new List<string>();
            if (isOnlyText)
            {
                try
                {
                    foreach (var c in value.ToCharArray())
                    {
                        ret.Add(new KeyData() { Description = c.ToString(), IsNormalChar=true });
                    }
                }
                catch { }
            }
            else
            {
                try
                {
                    bool isExistFind = false;
                    int pos = 0;
                    int end = -1;
                    string buf = "";
                    do
                    {
                        end = value.IndexOf("[", pos);
                        if (end < 0)
                        {
                            buf = value.Substring(pos, value.Length - pos);
                            pos += buf.Length;
                            isExistFind = false;
                        }
                        else if (pos == 0 && end > 0)
                        {
                            buf = value.Substring(pos, end - pos);
                            pos += buf.Length;
                            isExistFind = false;
                        }
                        else if (pos != end)
                        {
                            buf = value.Substring(pos, end - pos);
                            pos += buf.Length;
                            isExistFind = false;
                        }
                        else
                        {
                            // The closing bracket is searched from the opening one; an unclosed
                            // "[" gives -1 here, Substring throws, and the outer catch returns
                            // only the events gathered so far.
                            pos = value.IndexOf("]", end);
                            end++;
                            // "[+ctrl]" at index 0: end becomes 1, pos is 6, so buf is "+ctrl" and
                            // parsing resumes after the bracket at 7.
                            buf = value.Substring(end, pos - end);
                            pos++;
                            isExistFind = true;
                        }
                        if (isExistFind)
                        {
                            // Key names are matched case-insensitively by upper-casing, which is
                            // why Initialize stores every name upper-case.
                            buf = buf.ToUpper();
                            // The whole name is tried first, so "[CTRL]" gives a Press event and a
                            // "+" or "-" prefix is looked at only when no key bears the full name.
                            if (Keys.ContainsKey(buf))
                            {
                                ret.Add(Keys[buf]);
                            }
                            else
                            {
                                KeyAction action = KeyAction.Press;
                                if (buf.StartsWith("+"))
                                {
                                    buf = buf.Substring(1);
                                    action = KeyAction.Down;
                                }
                                // Both prefixes are checked in turn, so "+-CTRL" ends as an Up
                                // action on CTRL.
                                if (buf.StartsWith("-"))
                                {
                                    buf = buf.Substring(1);
                                    action = KeyAction.Up;
                                }
                                if (Keys.ContainsKey(buf))
                                {
                                    var data = Keys[buf];
                                    // KeyData is a struct, so changing Action here alters only
                                    // this copy and leaves the table entry as Press.
                                    data.Action = action;
                                    ret.Add(data);
                                    if (action == KeyAction.Down)
                                    {
                                        if (autoDepressing)
                                        {
                                            // Only Down keys with no later Up are released at the
                                            // end; a second Down of the same key is added twice
                                            // and gets two Up events.
                                            depressingAutoList.Add(buf);
                                        }
                                    }
                                    else if (action == KeyAction.Up)
                                    {
                                        if (autoDepressing)
                                        {
                                            depressingAutoList.Remove(buf);
                                        }
                                    }
                                    // continue skips the plain-text branch; the do-while condition
                                    // is still checked, so parsing goes on after the bracket.
                                    continue;
                                }
                                else
                                {
                                    // An unknown bracketed name falls back to typed characters,
                                    // without the brackets themselves, since buf holds only the
                                    // inner text.
                                    isExistFind = false;
                                }
                            }
                        }
                        if (!isExistFind)
                        {
                            foreach (var c in buf.ToCharArray())
                            {
                                ret.Add(new KeyData() { Description = c.ToString(), IsNormalChar=true });
                            }
                        }
                    }
                    while (pos < value.Length);
                }
                catch { }
            }
            // Отжать всё не отжатое
            if (depressingAutoList.Count > 0)
            {
                // Keys still held are released in reverse order of pressing, so "[+CTRL][+SHIFT]a"
                // ends with SHIFT Up and then CTRL Up.
                for (int i = depressingAutoList.Count - 1; i >= 0; i--)
                {
                    string buf = depressingAutoList[i];
                    if (Keys.ContainsKey(buf))
                    {
                        var data = Keys[buf];
                        data.Action = KeyAction.Up;
                        ret.Add(data);
                    }
                }
            }
            return ret.ToArray();
        }


        /// <summary>
        /// Returns the input unchanged when anything fails, including the layout lookup.
        /// </summary>
        private static string OnConvertToCode(string value, bool IsAltShift, bool IsCtrlShift)
        {
            try
            {
                var currentLayoutName = VirtualKeys.GetCurrentLayout(out string error);
                if (Paths.IsLorrotixTest)
                {
                    App.cLog.WriteProcessLog("GetCurrentLayout: " + currentLayoutName + " => " + error);
                }
                if (error.Length > 0)
                {
                    App.cLog.WriteProcessLog(error);
                }
                var convertToCode = new EmulPress
                {
                    IsAltShift = IsAltShift,
                    IsCtrlShift = IsCtrlShift,
                    isRussionLayoutON = currentLayoutName == "ru"
                };
                string ret = convertToCode.Convert(value);
                if (Paths.IsLorrotixTest)
                {
                    App.cLog.WriteProcessLog("ConvertToCode: " + value + " => " + ret);
                }
                return ret;
            }
            catch { return value; }
        }

        /// <summary>
        /// Runs the "getlayout" program next to the entry assembly and returns its trimmed output;
        /// error gets its trimmed stderr. Returns "" if the program can't be started.
        /// </summary>
        public static string GetCurrentLayout(out string error)
        {
            error = "";
            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "getlayout");

                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.Start();

                    // Both streams are read before WaitForExit. Stderr is read only after stdout
                    // hits end of stream, so a child that fills the stderr pipe first can stall
                    // both processes.
                    string standardOut = process.StandardOutput.ReadToEnd();
                    string standardError = process.StandardError.ReadToEnd();

                    process.WaitForExit();
                    error = standardError.Trim();
                    return standardOut.Trim();
                }
            }
            catch { return ""; }
        }


        /// <summary>
        /// Plain characters are typed through a fresh MacAutomationService; key codes go through
        /// the shared App.cWork.MacAutomation according to Action. Every failure is swallowed.
        /// </summary>
        public static void KeyEvent(KeyData keydata)
        {
            try
            {
                if (keydata.IsNormalChar)
                {
                    if (Paths.IsLorrotixTest)
                    {
                        App.cLog.WriteProcessLog("Simulate => Char: " + keydata.Description);
                    }
                    using var macService = new MacAutomationService();

                    // Descriptions longer than one character are typed one at a time, 100 ms
                    // apart. An empty description throws on [0] and is ignored.
                    if (keydata.Description.Length > 1)
                    {
                        string description = keydata.Description;

                        foreach (char c in description)
                        {
                            macService.TypeChar(c);
                            Thread.Sleep(100);
                        }
                    }
                    else
                    {
                        macService.TypeChar(keydata.Description[0]);
                    }
                }
                else
                {
                    if (Paths.IsLorrotixTest)
                    {
                        App.cLog.WriteProcessLog($"Simulate => Keycode: {keydata.Keycode}");
                    }
                    if (keydata.Action == KeyAction.Down)
                    {
                        // Keycode is narrowed to ushort, so values outside 0..65535 wrap around.
                        App.cWork.MacAutomation.KeyDown((ushort)keydata.Keycode);
                    }
                    else if (keydata.Action == KeyAction.Up)
                    {
                        App.cWork.MacAutomation.KeyUp((ushort)keydata.Keycode);
                    }
                    else if (keydata.Action == KeyAction.Press)
                    {
                        App.cWork.MacAutomation.KeyPress((ushort)keydata.Keycode);
                    }
                }
            }
            catch { }
        }

        public static Dictionary<string, KeyData> Keys = new Dictionary<string, KeyData>();
        public static Dictionary<string, KeyData> DopKeys = new Dictionary<string, KeyData>();
        public struct KeyData
        {
            /// <summary>
            /// The parameter is unused. It exists because a struct constructor needs one to set
            /// defaults, and the object initializers in Split do not call it.
            /// </summary>
            public KeyData(bool b)
            {
                Description = "";
                Keycode = 0;
                ScanCode = 0;
                dwFlags = 0;
                Action = KeyAction.Press;
                IsNormalChar = false;
            }
            public override string ToString()
            {
                return $"{Keycode}: {ScanCode}: {Action}: {IsNormalChar}: {Description}";
            }
            public string Description;
            public int Keycode;
            public int ScanCode;
            public int dwFlags;
            public KeyAction Action;
            public bool IsNormalChar;
        }
        public enum KeyAction
        {
            Press, Down, Up
        }
    }
}
