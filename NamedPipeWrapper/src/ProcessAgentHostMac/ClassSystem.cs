/*
 * Static helpers that turn text into numbers, booleans, dates, points, sizes and arrays and back.
 * Failures return a sentinel value instead of throwing: -1 for most integers, 0 for byte and
 * floating point, false for bool, and an empty or minimum value for dates and structs. The
 * delimited ToString overloads pair with the To*Array parsers, and the parsers skip empty items so
 * a trailing delimiter is harmless. Most integer parsers go through HexToDec so "0x" text also
 * parses. The remaining helpers copy or empty directories, kill or close programs, encode text,
 * and build the escape-separated pipe messages that ClassWork splits.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Xml;
using static System.Net.Mime.MediaTypeNames;
using Path = System.IO.Path;

namespace ProcessAgentHostMac
{
    public class ClassSystem
    {
        /// <summary>
        /// Windows message code for a close request; CloseWindow sends it through the user32
        /// SendMessage import, which only resolves on Windows.
        /// </summary>
        private static uint WM_CLOSE = 0x0010;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// A null value gives -1; anything else is converted to text and handled by the string
        /// overload.
        /// </summary>
        internal static int ToInt32(object value)
        {
            if (value == null) return -1;
            return ToInt32(value.ToString());
        }
        /// <summary>
        /// "true" and "false" in any letter case become 1 and 0, and "0x" text is converted by
        /// HexToDec. Anything unparsable gives -1, which can't be told apart from a real -1. For
        /// example, "0x1F" becomes "31" and then 31, while "abc" gives -1. value must not be null.
        /// </summary>
        internal static int ToInt32(string value)
        {
            if (value.ToLower() == "false") value = "0";
            if (value.ToLower() == "true") value = "1";
            value = HexToDec(value);
            int result = 0;
            if (!Int32.TryParse(value.ToString(), out result))
            {
                return -1;
            }
            else return result;
        }
        internal static Int64 ToInt64(object value)
        {
            if (value == null) return -1;
            return ToInt64(value.ToString());
        }
        /// <summary>
        /// Same boolean and -1 rules as ToInt32, but without HexToDec, so "0x10" gives -1.
        /// </summary>
        internal static Int64 ToInt64(string value)
        {
            if (value.ToLower() == "false") value = "0";
            if (value.ToLower() == "true") value = "1";
            Int64 result = 0;
            if (!Int64.TryParse(value, out result))
            {
                return -1;
            }
            else return result;
        }
        /// <summary>
        /// Failure gives 0 because a byte cannot hold -1. For example, "0xFF" gives 255 and "300"
        /// gives 0.
        /// </summary>
        internal static byte ToByte(string value)
        {
            if (value.ToLower() == "false") value = "0";
            if (value.ToLower() == "true") value = "1";
            value = HexToDec(value);
            byte result = 0;
            if (!byte.TryParse(value.ToString(), out result))
            {
                return 0;
            }
            else return result;
        }
        /// <summary>
        /// Uppercasing and trimming first lets "0x" and "0X" both match, and every caller gets
        /// trimmed text back. Digits that fail to parse, such as "0XZZ", return the uppercased
        /// input, so the caller's own parse fails. Eight digits wrap into negatives: "0xFFFFFFFF"
        /// gives "-1". For example, " 0x1a " becomes "0X1A", then 26, then "26".
        /// </summary>
        internal static string HexToDec(string value)
        {
            value = value.ToUpper().Trim();
            if (!value.StartsWith("0X")) return value;
            Int32 result = 0;
            if (!Int32.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out result)) return value;
            return result.ToString();
        }
        /// <summary>
        /// Fixed-width year-month-day text with a 24-hour clock, which sorts correctly as a plain
        /// string.
        /// </summary>
        internal static string ToString(System.DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Parses in the current culture; failure gives a DateTime of zero ticks, the same as
        /// DateTime.MinValue.
        /// </summary>
        internal static System.DateTime ToDateTime(string value)
        {
            try
            {
                return System.DateTime.Parse(value);
            }
            catch { }
            return new DateTime(0);
        }
        /// <summary>
        /// Empties the directory but keeps the directory itself. Each file and subdirectory is
        /// deleted on its own, and failures such as locked files are skipped so the remaining
        /// entries are still tried.
        /// </summary>
        internal static void ClearDirectory(string path)
        {
            if (!Directory.Exists(path)) return;
            foreach (string file in Directory.GetFiles(path))
            {
                try
                {
                    File.Delete(file);
                }
                catch { }
            }
            foreach (string dir in Directory.GetDirectories(path))
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch { }
            }
        }
        /// <summary>
        /// Dots become the current culture's decimal separator before parsing, so "1.5" reads as
        /// 1.5 in any culture. Failure gives 0.
        /// </summary>
        internal static float ToFloat(string value)
        {
            value = value.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            float result = 0;
            if (!float.TryParse(value.ToString(), out result))
            {
                return 0;
            }
            else return result;
        }
        internal static Double ToDouble(string value)
        {
            // Same dot-to-separator approach as ToFloat, applied to double.
            value = value.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            Double result = 0;
            if (!Double.TryParse(value.ToString(), out result))
            {
                return 0;
            }
            else return result;
        }
        /// <summary>
        /// Expects "year_month_day" separated by underscores, with the time fixed at 01:01:01. An
        /// unparsable part becomes -1 through ToInt32, the DateTime constructor then throws, and
        /// the fixed fallback is returned.
        /// </summary>
        internal static System.DateTime ToDate(string value)
        {
            try
            {
                string[] parts = value.Split('_');
                if (parts.Length >= 3)
                {
                    return new DateTime(ToInt32(parts[0]), ToInt32(parts[1]), ToInt32(parts[2]), 1, 1, 1);
                }
            }
            catch { }
            return new DateTime(1, 1, 1, 1, 1, 1);
        }
        /// <summary>
        /// Appends the delimiter after every item and then removes the last character, so an empty
        /// list gives "". For example, {"a",""} builds "a,," and returns "a,".
        /// </summary>
        internal static string ToString(string[] list, char deliver)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string item in list) sb.Append(item + deliver);
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        /// <summary>
        /// Each byte is written as decimal text, so {1,255} with ',' gives "1,255".
        /// </summary>
        internal static string ToString(byte[] list, char deliver)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (Byte item in list) sb.Append(item.ToString() + deliver);
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        /// <summary>
        /// bool.ToString writes "True" and "False", which ToBooleanArray reads back.
        /// </summary>
        internal static string ToString(bool[] list, char deliver)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (bool item in list) sb.Append(item.ToString() + deliver);
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        /// <summary>
        /// Each float is formatted with the current culture's decimal separator.
        /// </summary>
        internal static string ToString(float[] list, char deliver)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (float item in list) sb.Append(item.ToString() + deliver);
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        /// <summary>
        /// Stops after maxcount items. The counter is 1 at its first check, so a maxcount of 0 or
        /// less never matches and every item is written.
        /// </summary>
        internal static string ToString(byte[] list, char deliver, int maxcount)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            foreach (Byte item in list)
            {
                sb.Append(item.ToString() + deliver);
                i++;
                if (i == maxcount) break;
            }
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        internal static string ToString(float[] list, char deliver, int maxcount)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            foreach (float item in list)
            {
                sb.Append(item.ToString() + deliver);
                i++;
                if (i == maxcount) break;
            }
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        /// <summary>
        /// Only "true" or "false", in any case and with surrounding whitespace allowed, parse;
        /// anything else, including "1", gives false.
        /// </summary>
        internal static bool ToBoolean(string value)
        {
            bool result = false;
            if (!bool.TryParse(value.ToString(), out result))
            {
                return false;
            }
            return result;
        }
        /// <summary>
        /// A null object counts as false.
        /// </summary>
        internal static bool ToBoolean(object valueobj)
        {
            string value = valueobj == null ? "False" : valueobj.ToString();
            bool result = false;
            if (!bool.TryParse(value.ToString(), out result))
            {
                return false;
            }
            return result;
        }
        /// <summary>
        /// A null value throws inside the try, so it also gives zero ticks.
        /// </summary>
        internal static System.DateTime ToDateTime(object value)
        {
            try
            {
                return System.DateTime.Parse(value.ToString());
            }
            catch { }
            return new DateTime(0);
        }
        /// <summary>
        /// A plain Split that keeps empty segments: "a,,b" gives three items, the middle one empty.
        /// </summary>
        internal static string[] ToStringArray(string value, char deliver)
        {
            List<string> list = new List<string>();
            foreach (var item in value.Split(deliver)) list.Add(item);
            return list.ToArray();
        }
        /// <summary>
        /// Same -1 rules as ToInt64, so an out-of-range value such as "40000" also gives -1.
        /// </summary>
        internal static Int16 ToInt16(string value)
        {
            if (value.ToLower() == "false") value = "0";
            if (value.ToLower() == "true") value = "1";
            Int16 result = 0;
            if (!Int16.TryParse(value.ToString(), out result))
            {
                return -1;
            }
            else return result;
        }
        /// <summary>
        /// Unlike ToFloat, dots are not replaced, so the text must already use the current
        /// culture's separator.
        /// </summary>
        internal static float ToSingle(string value)
        {
            float result = 0;
            if (!float.TryParse(value, out result))
            {
                return 0;
            }
            return result;
        }
        /// <summary>
        /// Reads "x,y" and trims each part, so "10, 20" gives (10,20). A missing second part
        /// throws, which is caught and gives Point.Empty. An unparsable part becomes -1 instead of
        /// failing.
        /// </summary>
        internal static Point ToPoint(string value)
        {
            try
            {
                string[] p = value.Split(',');
                return new Point(ToInt32(p[0].Trim()), ToInt32(p[1].Trim()));
            }
            catch { }
            return Point.Empty;
        }
        /// <summary>
        /// The parts aren't trimmed here, but HexToDec inside ToInt32 trims them, so "3, 4" still
        /// gives (3,4).
        /// </summary>
        internal static Size ToSize(string value)
        {
            try
            {
                string[] p = value.Split(',');
                return new Size(ToInt32(p[0]), ToInt32(p[1]));
            }
            catch { }
            return Size.Empty;
        }
        /// <summary>
        /// Writes the "x,y" form that ToPoint reads back.
        /// </summary>
        internal static string ToString(Point value)
        {
            return value.X.ToString() + "," + value.Y.ToString();
        }
        internal static string ToString(Size value)
        {
            return value.Width.ToString() + "," + value.Height.ToString();
        }
        /// <summary>
        /// Strips every character in the combined set: a fixed punctuation list, the platform's
        /// invalid path and file-name characters, the path-list separator and the alternate
        /// directory separator. For example, "a/b:c.txt" gives "abc.txt". Null or empty input is
        /// returned as it is.
        /// </summary>
        public static string RemoveInvalidFilenameCharacters(string filename)
        {
            if (!String.IsNullOrEmpty(filename))
            {
                List<char> list = new List<char>(); list.AddRange("\"#%&*/:<>?\\{|}~".ToCharArray());
                list.AddRange(Path.GetInvalidPathChars()); list.AddRange(Path.GetInvalidFileNameChars()); list.AddRange(new char[] { Path.PathSeparator, Path.AltDirectorySeparatorChar });
                for (int i = 0; i < list.Count; i++) filename = filename.Replace(list[i].ToString(), string.Empty);
            }
            return filename;
        }
        /// <summary>
        /// Decodes at most maxcount bytes with Encoding.Default and removes NUL characters, so the
        /// zero padding written by ToByteArray(string, int) disappears.
        /// </summary>
        internal static string ToString(Byte[] arraydata, int maxcount)
        {
            int count = arraydata.Length < maxcount ? arraydata.Length : maxcount;
            String data = Encoding.Default.GetString(arraydata, 0, count);
            return data.Replace("\0", "");
        }
        /// <summary>
        /// Always returns exactly maxcount bytes, zero-filled past the text. The text is cut at
        /// maxcount characters, and its bytes are cut again at maxcount, so a multi-byte character
        /// near the end cannot overflow the buffer.
        /// </summary>
        internal static Byte[] ToByteArray(string value, int maxcount)
        {
            Byte[] date = new Byte[maxcount];
            int maxcount_ = value.Length < maxcount ? value.Length : maxcount;
            Byte[] bytes = Encoding.Default.GetBytes(value.Substring(0, maxcount_));
            Array.Copy(bytes, date, Math.Min(bytes.Length, maxcount));
            return date;
        }
        /// <summary>
        /// Empty parts are skipped, so "1,,2," gives {1,2}; an unparsable part becomes 0 through
        /// ToByte.
        /// </summary>
        internal static Byte[] ToByteArray(string value, char deliver)
        {
            List<Byte> list = new List<byte>();
            foreach (var item in value.Split(deliver))
            {
                if (item.Length == 0) continue;
                list.Add(ToByte(item));
            }
            return list.ToArray();
        }
        /// <summary>
        /// Empty parts are skipped; any part other than true or false becomes false.
        /// </summary>
        internal static bool[] ToBooleanArray(string value, char deliver)
        {
            List<bool> list = new List<bool>();
            foreach (var item in value.Split(deliver))
            {
                if (item.Length == 0) continue;
                list.Add(ToBoolean(item));
            }
            return list.ToArray();
        }
        /// <summary>
        /// Each part goes through ToFloat, so dots read as decimals in any culture and failures
        /// become 0.
        /// </summary>
        internal static float[] ToFloatArray(string value, char deliver)
        {
            List<float> list = new List<float>();
            foreach (var item in value.Split(deliver))
            {
                if (item.Length == 0) continue;
                list.Add(ToFloat(item));
            }
            return list.ToArray();
        }
        /// <summary>
        /// Empty parts are skipped; an unparsable part becomes -1.
        /// </summary>
        internal static int[] ToInt32Array(string value, char deliver)
        {
            List<Int32> list = new List<Int32>();
            foreach (var item in value.Split(deliver))
            {
                if (item.Length == 0) continue;
                list.Add(ToInt32(item));
            }
            return list.ToArray();
        }
        /// <summary>
        /// Empty parts are skipped; an unparsable or out-of-range part becomes -1.
        /// </summary>
        internal static Int16[] ToInt16Array(string value, char deliver)
        {
            List<Int16> list = new List<Int16>();
            foreach (var item in value.Split(deliver))
            {
                if (item.Length == 0) continue;
                list.Add(ToInt16(item));
            }
            return list.ToArray();
        }
        /// <summary>
        /// Sets every element to "" so no element stays null.
        /// </summary>
        internal static void Initialize(ref string[] array)
        {
            int count = array.GetLength(0);
            for (int i = 0; i < count; i++) array[i] = "";
        }
        /// <summary>
        /// Dimension 0 is treated as rows (y) and dimension 1 as columns (x); every cell becomes
        /// "".
        /// </summary>
        internal static void Initialize(ref string[,] array)
        {
            int ymax = array.GetLength(0);
            int xmax = array.GetLength(1);
            for (int y = 0; y < ymax; y++)
            {
                for (int x = 0; x < xmax; x++)
                {
                    array[y, x] = "";
                }
            }
        }
        /// <summary>
        /// Each double is narrowed to float before formatting, so precision past about seven digits
        /// is lost: 0.1234567891 is written as "0.1234568".
        /// </summary>
        internal static string ToString(double[] list, char deliver)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (Double item in list) sb.Append(((float)item).ToString() + deliver);
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        /// <summary>
        /// Encodes the text as UTF-8 bytes, then as Base64. FromBase64 reverses this and throws
        /// FormatException on invalid Base64.
        /// </summary>
        internal static string ToBase64(string value)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value));
        }
        internal static string FromBase64(string value)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
        /// <summary>
        /// Same maxcount rule as the other limited overloads: a value of 0 or less writes every
        /// item.
        /// </summary>
        internal static string ToString(Int16[] list, char deliver, int maxcount)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            foreach (Int16 item in list)
            {
                sb.Append(item.ToString() + deliver);
                i++;
                if (i == maxcount) break;
            }
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        internal static string ToString(int[] list, char deliver, int maxcount)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            foreach (Int32 item in list)
            {
                sb.Append(item.ToString() + deliver);
                i++;
                if (i == maxcount) break;
            }
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        /// <summary>
        /// Maps x from the range x1..x2 onto y1..y2 with integer math. Multiplying before dividing
        /// keeps precision, and the division truncates toward zero. For example, x1=0, x=5, x2=10,
        /// y1=0 and y2=100 give 100*5/10 = 50. An empty range returns y1.
        /// </summary>
        internal static int Proporcien(int x1, int x, int x2, int y1, int y2)
        {
            int kx = x2 - x1;
            int ki = x - x1;
            if (kx == 0) return y1;
            return (y2 - y1) * ki / kx + y1;
        }
        /// <summary>
        /// The range counts as empty when its width rounds to 0, so any width of 0.5 or less in
        /// magnitude returns y1. For example, 0..2 with x=1 mapped onto 10..20 gives 15.
        /// </summary>
        internal static float Proporcien(float x1, float x, float x2, float y1, float y2)
        {
            float kx = x2 - x1;
            float ki = x - x1;
            if (Math.Round(kx) == 0) return y1;
            return (y2 - y1) * (ki / kx) + y1;
        }
        /// <summary>
        /// amount 0 gives value1 and 1 gives value2; the amount is not clamped, so values outside
        /// 0..1 extrapolate.
        /// </summary>
        internal static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }
        internal static string ToString(object obj)
        {
            if (obj == null) return "";
            return obj.ToString();
        }
        /// <summary>
        /// Like ToInt64 but with HexToDec, which parses into Int32. So "0xFFFFFFFF" becomes -1, and
        /// hex too long for Int32 is returned unconverted, which then fails here and gives -1.
        /// </summary>
        internal static Int64 ToLong(string value)
        {
            if (value.ToLower() == "false") value = "0";
            if (value.ToLower() == "true") value = "1";
            value = HexToDec(value);
            Int64 result = 0;
            if (!Int64.TryParse(value.ToString(), out result))
            {
                return -1;
            }
            else return result;
        }

        /// <summary>
        /// Re-reads UTF-8 bytes as Encoding.Default text; ToUtf8 does the reverse. Where
        /// Encoding.Default is UTF-8, as on .NET Core, both return the text unchanged.
        /// </summary>
        internal static string ToAnsi(string fileName)
        {
            return Encoding.Default.GetString(Encoding.UTF8.GetBytes(fileName));
        }
        internal static string ToUtf8(string fileName)
        {
            return Encoding.UTF8.GetString(Encoding.Default.GetBytes(fileName));
        }

        /// <summary>
        /// A GUID without dashes gives 32 lowercase hex characters; a count above 32 makes
        /// Substring throw.
        /// </summary>
        internal static string GetUniqueId(int count)
        {
            string id = Guid.NewGuid().ToString().ToLower().Replace("-", "");
            return id.Substring(0, count);
        }

        /// <summary>
        /// The subdirectory list is taken before the destination is created, so a destination
        /// nested inside the source is not walked again. Files are overwritten, each failed file
        /// copy is skipped, and subdirectories are copied recursively only when copySubDirs is set.
        /// </summary>
        internal static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists) return;

            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!Directory.Exists(destDirName)) Directory.CreateDirectory(destDirName);
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                try
                {
                    string tempPath = Path.Combine(destDirName, file.Name);
                    file.CopyTo(tempPath, true);
                }
                catch { }
            }
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string tempPath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, tempPath, copySubDirs);
                }
            }
        }
        /// <summary>
        /// Deletes recursively; any failure, including a missing path, is ignored.
        /// </summary>
        internal static void DirectoryDelete(string path)
        {
            try
            {
                Directory.Delete(path, true);
            }
            catch { }
        }
        /// <summary>
        /// Returns the inner text of the first "result" element found anywhere under the document
        /// node, or "" when there is no document or no such element.
        /// </summary>
        internal static string GetResultDocument(XmlDocument document)
        {
            if (document == null) return "";
            XmlNode nodeResult = document.SelectSingleNode(".//result");
            if (nodeResult == null) return "";
            return nodeResult.InnerText;
        }

        /// <summary>
        /// Same append-then-trim joining as the array overloads.
        /// </summary>
        internal static string ToString(List<string> list, char deliver)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string item in list) sb.Append(item + deliver);
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
        /// <summary>
        /// Returns the host part of an absolute URL; text that Uri cannot parse, including relative
        /// URLs, gives the "!unknown!" marker.
        /// </summary>
        internal static string GetDomain(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                return uri.Host;
            }
            catch { }
            return "!unknown!";
        }
        private static bool RemoteServerCertificateValidationCallback(Object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Blocks until no process with this name remains, killing those still running every 200 ms.
        /// </summary>
        internal static void WaitCloseProgram(string filename)
        {
            // Process names carry no extension, so "app.exe" is looked up as "app".
            string filename_ = Path.GetFileNameWithoutExtension(filename);
            while (Process.GetProcessesByName(filename_).Length > 0)
            {
                foreach (Process p in Process.GetProcessesByName(filename_))
                {
                    p.Kill();
                }
                Thread.Sleep(200);
            }
        }
        /// <summary>
        /// Matches running processes by file name without extension, in the same way as
        /// WaitCloseProgram.
        /// </summary>
        internal static bool ExistsProgram(string filename)
        {
            if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(filename)).Length > 0) return true;
            return false;
        }
        /// <summary>
        /// SendMessage waits until the window has handled WM_CLOSE; the window may still decline to
        /// close.
        /// </summary>
        public static void CloseWindow(IntPtr hWindow)
        {
            SendMessage(hWindow, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// ClassWork's pipe handlers split on this ESC character (27) and keep only the part
        /// between the first and second ESC, so a param that contains ESC is cut short.
        /// </summary>
        internal static string ToMessage(string command, string param)
        {
            return command + (char)27 + param;
        }


    }
}
