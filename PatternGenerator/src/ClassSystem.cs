/*
 * Gathers static helpers and extension methods used across the program: conversions between
 * strings, numbers, colors and geometry types, shortcuts for Avalonia pointers, windows and
 * resources, file and directory housekeeping, DataTable column clean-up and merging, and a few
 * process and network lookups. Most methods catch their own exceptions and return a fallback such
 * as "", -1, 0, default or the input unchanged, so callers must test for those values. Several
 * number parsers share HexToDec and map "true"/"false" to 1/0 first. Private static fields cache
 * the Python path, MAC address, IP and time zone; once a field holds a non-null value, later calls
 * return it without looking again.
 */
using Avalonia.Controls;
using ICSharpCode.SharpZipLib.Zip;
using Material.Icons;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using System.Net.Sockets;
using CsvHelper;
using System.Net.Mail;
using Newtonsoft.Json;
using Avalonia.Input;
using Avalonia.Platform.Storage;
using Avalonia.Platform;
using Avalonia.Media.Imaging;
using SkiaSharp;
using Avalonia.Media;
using Bitmap = Avalonia.Media.Imaging.Bitmap;

namespace PatternGenerator
{
    /// <summary>
    /// Static so that its extension methods attach to Avalonia, Skia, System.Drawing, DataTable and
    /// string types; the cached lookups keep their state in the private static fields declared
    /// among the methods.
    /// </summary>
    public static class ClassSystem
    {
        /// <summary>
        /// Windows-only import from user32; calling it on another OS fails when the call is made,
        /// not at load time.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// SendMessage is synchronous: it returns only after the target window's procedure has
        /// handled the message, so CloseWindow blocks until then.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Windows message id for a close request, sent by CloseWindow.
        /// </summary>
        const UInt32 WM_CLOSE = 0x0010;

        /// <summary>
        /// Builds a GDI region from a rectangle with corners rounded by the given ellipse width and
        /// height; Windows only, like the other imports.
        /// </summary>
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(
            int nLeftRect,
            int nTopRect,
            int nRightRect,
            int nBottomRect,
            int nWidthEllipse,
            int nHeightEllipse
            );

        /// <summary>
        /// Swaps the window cursor between the wait cursor and the default one; any exception from
        /// creating or assigning the cursor is swallowed, so the call never throws.
        /// </summary>
        public static void UseWaitCursor(this Avalonia.Controls.Window window, bool toggleWaitCursorOn)
        {
            try
            {
                if (toggleWaitCursorOn)
                    window.Cursor = new Avalonia.Input.Cursor(StandardCursorType.Wait);
                else
                    window.Cursor = Avalonia.Input.Cursor.Default;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the local file-system path of the folder, with '/' turned into the platform
        /// separator so it matches paths built with Path.Combine.
        /// </summary>
        public static string GetPath(this IStorageFolder storage)
        {
            return storage.Path.LocalPath.Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Same conversion as the folder overload, for a picked file.
        /// </summary>
        public static string GetPath(this IStorageFile storage)
        {
            return storage.Path.LocalPath.Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Cache for GetAutopilotPythonPath; it is cleared back to null when that method fails, so
        /// the next call tries again.
        /// </summary>
        static string CurrentAutopilotPythonPath = null;

        /// <summary>
        /// Reads the button state relative to visual v at the moment of the event, not from a
        /// stored state.
        /// </summary>
        public static bool IsLeftButtonPressed(this PointerEventArgs e, Avalonia.Visual v)
        {
            return e.GetCurrentPoint(v).Properties.IsLeftButtonPressed;
        }

        public static bool IsRightButtonPressed(this PointerEventArgs e, Avalonia.Visual v)
        {
            return e.GetCurrentPoint(v).Properties.IsRightButtonPressed;
        }

        public static bool IsMiddleButtonPressed(this PointerEventArgs e, Avalonia.Visual v)
        {
            return e.GetCurrentPoint(v).Properties.IsMiddleButtonPressed;
        }

        /// <summary>
        /// Null-safe: an event without a pointer counts as not captured.
        /// </summary>
        public static bool IsMouseCaptured(this PointerEventArgs e)
        {
            return e.Pointer?.Captured != null;
        }

        /// <summary>
        /// Routes later pointer events to v until ReleaseMouseCapture clears the capture; does
        /// nothing when the event has no pointer.
        /// </summary>
        public static void CaptureMouse(this PointerEventArgs e, Control v)
        {
            e.Pointer?.Capture(v);
        }

        /// <summary>
        /// Passing null to Capture releases whatever element holds the capture.
        /// </summary>
        public static void ReleaseMouseCapture(this PointerEventArgs e)
        {
            e.Pointer?.Capture(null);
        }

        /// <summary>
        /// Scales every field by zoom, or divides by it when back is true, truncating each result
        /// toward zero. For (10, 20, 30, 40) at zoom 1.5 the result is (15, 30, 45, 60), and back
        /// gives (10, 20, 30, 40) again. Truncation makes some round trips lossy: 7 becomes 10
        /// (10.5 truncated) and then 6 (6.67 truncated).
        /// </summary>
        public static MyRect Rescale(this MyRect rect, double zoom, bool back = false)
        {
            try
            {
                // Works on a copy held in ret; the struct passed in is left as it was.
                var ret = rect;
                if (back)
                {
                    ret.X = (int)(rect.X / zoom);
                    ret.Y = (int)(rect.Y / zoom);
                    ret.Width = (int)(rect.Width / zoom);
                    ret.Height = (int)(rect.Height / zoom);
                }
                else
                {
                    ret.X = (int)(rect.X * zoom);
                    ret.Y = (int)(rect.Y * zoom);
                    ret.Width = (int)(rect.Width * zoom);
                    ret.Height = (int)(rect.Height * zoom);
                }
                return ret;
            }
            catch
            {
                return rect;
            }
        }

        /// <summary>
        /// Same truncating scale as the rectangle overload, applied to Width and Height only.
        /// </summary>
        public static MySize Rescale(this MySize size, double zoom, bool back = false)
        {
            try
            {
                var ret = size;
                if (back)
                {
                    ret.Width = (int)(size.Width / zoom);
                    ret.Height = (int)(size.Height / zoom);
                }
                else
                {
                    ret.Width = (int)(size.Width * zoom);
                    ret.Height = (int)(size.Height * zoom);
                }
                return ret;
            }
            catch
            {
                return size;
            }
        }

        /// <summary>
        /// Goes through MySize so the result carries whole-number width and height, e.g. 100.8 × 1
        /// gives 100; the input is returned unchanged if a conversion throws.
        /// </summary>
        public static Avalonia.Size Rescale(this Avalonia.Size size, double zoom, bool back = false)
        {
            try
            {
                var ret = (MySize)size;
                if (back)
                {
                    ret.Width = (int)(size.Width / zoom);
                    ret.Height = (int)(size.Height / zoom);
                }
                else
                {
                    ret.Width = (int)(size.Width * zoom);
                    ret.Height = (int)(size.Height * zoom);
                }
                return (Avalonia.Size)ret;
            }
            catch
            {
                return size;
            }
        }

        /// <summary>
        /// Scales both coordinates with the same truncation toward zero as the other overloads.
        /// </summary>
        public static MyPoint Rescale(this MyPoint point, double zoom, bool back = false)
        {
            try
            {
                var ret = point;
                if (back)
                {
                    ret.X = (int)(point.X / zoom);
                    ret.Y = (int)(point.Y / zoom);
                }
                else
                {
                    ret.X = (int)(point.X * zoom);
                    ret.Y = (int)(point.Y * zoom);
                }
                return ret;
            }
            catch
            {
                return point;
            }
        }

        /// <summary>
        /// Converts to MyPoint and back, so the returned Avalonia point always has whole-number
        /// coordinates even when the input did not.
        /// </summary>
        public static Avalonia.Point Rescale(this Avalonia.Point point, double zoom, bool back = false)
        {
            try
            {
                var ret = (MyPoint)point;
                if (back)
                {
                    ret.X = (int)(point.X / zoom);
                    ret.Y = (int)(point.Y / zoom);
                }
                else
                {
                    ret.X = (int)(point.X * zoom);
                    ret.Y = (int)(point.Y * zoom);
                }
                return (Avalonia.Point)ret;
            }
            catch
            {
                return point;
            }
        }

        /// <summary>
        /// A drawing table's column or row line, both ends rescaled like a point.
        /// </summary>
        public static OCRModules.Line Rescale(this OCRModules.Line line, double zoom, bool back = false)
        {
            // Each endpoint is converted to MyPoint and rescaled on its own, so both ends get the
            // same truncation as a single point.
            return new OCRModules.Line(((MyPoint)line.P1).Rescale(zoom, back), ((MyPoint)line.P2).Rescale(zoom, back));
        }

        /// <summary>
        /// Walks up the Parent chain, starting with the direct parent, and returns the first
        /// ancestor that is a T; the visual itself is never returned. The result is typed as
        /// Visual, so callers must cast it, and it is null when no ancestor matches.
        /// </summary>
        public static Avalonia.Visual GetParent<T>(this Avalonia.Visual visual)
        {
            while (true)
            {
                var v = visual.Parent as Avalonia.Visual;
                if (v == null)
                    break;
                else
                {
                    if (v is T)
                        return v;
                    else
                        visual = v;
                }
            }
            return null;
        }

        /// <summary>
        /// Treats a button as a toggle whose checked state is its background: it counts as checked
        /// only while Background compares equal under == to Brushes.LightGray. The code that sets
        /// the state must therefore assign that same brush.
        /// </summary>
        public static bool IsChecked(this Avalonia.Controls.Button button)
        {
             return button.Background == Avalonia.Media.Brushes.LightGray;
        }

        /// <summary>
        /// Copies all four channels unchanged, alpha included.
        /// </summary>
        public static Avalonia.Media.Color ToColor(this System.Drawing.Color color)
        {
            return Avalonia.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Channel-for-channel copy from the Skia color, alpha first as Avalonia expects.
        /// </summary>
        public static Avalonia.Media.Color ToColor(this SkiaSharp.SKColor color)
        {
            return Avalonia.Media.Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
        }

        /// <summary>
        /// Отсутствует в Avalonia
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static double ActualWidth(this Avalonia.Visual v)
        {
            // Bounds come from the last layout pass, so this reads zero before the visual has been
            // arranged.
            return v.Bounds.Width;
        }

        /// <summary>
        /// Отсутствует в Avalonia
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static double ActualHeight(this Avalonia.Visual v)
        {
            // Same as ActualWidth: the height from the last layout pass.
            return v.Bounds.Height;
        }

        /// <summary>
        /// SKColor takes red, green, blue, alpha in that order, unlike Avalonia's alpha-first
        /// constructor.
        /// </summary>
        public static SkiaSharp.SKColor ToSKColor(this System.Drawing.Color color) 
        {
            return new SkiaSharp.SKColor(color.R, color.G, color.B, color.A);
        }

        /// <summary>
        /// Same result as ToColor for System.Drawing colors, built with the constructor instead of
        /// FromArgb.
        /// </summary>
        public static Avalonia.Media.Color ToAvaloniaColor(this System.Drawing.Color color)
        {
            return new Avalonia.Media.Color(color.A, color.R, color.G, color.B);
        }


        /// <summary>
        /// Доступ к встроенным ресурсам
        /// /Resources/оно уже добавлено
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static Bitmap? LoadBitmapFromResource(string url)
        {
            // Any failure, such as a missing asset or a malformed URI, yields null instead of an
            // exception, so callers must check the result.
            try
            {
                // A bare file name is resolved inside the application's Resources/Images asset
                // folder; a full avares URI is used as given.
                if (!url.StartsWith("avares://"))
                {
                    url = "avares://pattern-generator/Resources/Images/" + url;
                }
                // The stream only needs to live until the Bitmap has read it, so the using
                // declaration disposes it when the method returns.
                using var stream = AssetLoader.Open(new Uri(url));
                return new Bitmap(stream);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Blocking wrapper: Wait() holds the calling thread until the download finishes, and a
        /// failure surfaces as an AggregateException around the real error.
        /// </summary>
        public static void DownloadFile(this HttpClient client, string url, string filename)
        {
            Uri uri = new Uri(url);
            client.DownloadFileTaskAsync(uri, filename).Wait();
        }

        public static async Task DownloadFileTaskAsync(this HttpClient client, Uri uri, string FileName)
        {
            using var s = await client.GetStreamAsync(uri);
            // FileMode.CreateNew makes the call throw if the target file already exists, so
            // callers need a fresh name, such as one from GetTempFile.
            using var fs = new FileStream(FileName, FileMode.CreateNew);
            await s.CopyToAsync(fs);
        }

        /// <summary>
        /// Returns the Autopilot/Python folder under the program root and ensures it holds a
        /// python*.dll, downloading and unpacking an archive when it does not. The path is cached
        /// after the first call. Any exception resets the cache and returns defValue.
        /// </summary>
        internal static string GetAutopilotPythonPath(string defValue)
        {
            try
            {
                // A cached path is returned without checking the disk again, so a folder deleted
                // after the first call is not noticed.
                if (!string.IsNullOrEmpty(CurrentAutopilotPythonPath))
                    return CurrentAutopilotPythonPath;
                CurrentAutopilotPythonPath = Path.Combine(MainHelpers.Paths.PathRoot, "Autopilot", "Python");
                // The search is recursive, so a DLL in any subfolder counts as an existing
                // install.
                var files = Directory.Exists(CurrentAutopilotPythonPath) ? Directory.GetFiles(CurrentAutopilotPythonPath, "python*.dll", SearchOption.AllDirectories) : null;
                if (files != null && files.Length > 0)
                    return CurrentAutopilotPythonPath;

                // The archive is downloaded to a temporary .zip file and unpacked into the program
                // root. The archive itself must contain the Autopilot/Python folder; the returned
                // path is not checked again after extraction.
                var filename = MainHelpers.Paths.GetTempFile(".zip");
                using (var client = new HttpClient())
                {
                    client.DownloadFile("https://downloads.example/downloads/AutopilotPython.zip", filename);
                    var fz = new FastZip();
                    fz.ExtractZip(filename, MainHelpers.Paths.PathRoot, null);
                    return CurrentAutopilotPythonPath;
                }
            }
            catch
            {
                // Clearing the cache on failure lets a later call retry the download instead of
                // returning a path that does not exist.
                CurrentAutopilotPythonPath = null;
                return defValue;
            }
        }

        public static SkiaSharp.SKImage ToImage(this SkiaSharp.SKBitmap bmp) 
        {
            return SkiaSharp.SKImage.FromBitmap(bmp);
        }

        /// <summary>
        /// Out-style parse that reports success; the result stays 0 when it fails or when value is
        /// null.
        /// </summary>
        public static bool ToTryFloat(string value, out float result)
        {
            result = 0;
            if (value == null)
                return false;
            // Both ',' and '.' are accepted as the decimal mark because the comma is rewritten
            // before parsing with the invariant culture; "3,5" gives 3.5.
            value = (value ?? "").Replace(',', '.');
            if (Single.TryParse(value, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out float res))
            {
                result = res;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps true to 1 and false to 0, as used when flags are stored as numbers.
        /// </summary>
        public static int ToInt32(this bool b)
        {
            return b ? 1 : 0;
        }


        public static bool IsNotEmpty(this string str)
        {
            return !(String.IsNullOrEmpty(str));
        }

        public static bool IsEmpty(this string str)
        {
            return String.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Returns at most count characters. Null and empty strings come back as they are, and a
        /// string no longer than count is returned whole; a negative count makes Substring throw.
        /// </summary>
        public static string Limit(this string str, int count)
        {
            if (IsEmpty(str))
                return str;
            if (str.Length < count)
                return str;
            return str.Substring(0, count);
        }

        /// <summary>
        /// Получить описание enum
        /// </summary>
        /// <param name="en"></param>
        /// <returns></returns>
        public static string GetDescription(this System.Enum en)
        {
            // Looks up the enum member by its name; a combined flags value such as "A, B" has no
            // single member, so it falls through to ToString.
            var members = en.GetType().GetMember(en.ToString());
            if (members != null && members.Length > 0)
            {
                // Only the first DescriptionAttribute is used; a member without one returns its
                // plain name.
                var att = members[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (att != null && att.Length > 0)
                {
                    return (att[0] as DescriptionAttribute).Description;
                }
            }
            return en.ToString();
        }

        /// <summary>
        /// Parses "#RRGGBB" or "#AARRGGBB", the leading '#' being optional, into a color; a 6-digit
        /// value is opaque. For example "80FF0000" gives alpha 128 and red 255, and "FF8000" gives
        /// (255, 128, 0) with alpha 255. An empty string, a string that is too short or a non-hex
        /// digit returns def.
        /// </summary>
        public static Avalonia.Media.Color ToColor(this string value, Avalonia.Media.Color def)
        {
            try
            {
                int a = 255;
                int r = 0;
                int g = 0;
                int b = 0;
                if (value[0] == '#')
                {
                    value = value.Substring(1, value.Length - 1);
                }

                // Exactly eight digits means alpha comes first; any other length reads only the
                // first six digits as RGB.
                if (value.Length == 8) //с прозрачностью
                {
                    a = Convert.ToInt32(value.Substring(0, 2), 16);
                    r = Convert.ToInt32(value.Substring(2, 2), 16);
                    g = Convert.ToInt32(value.Substring(4, 2), 16);
                    b = Convert.ToInt32(value.Substring(6, 2), 16);
                }
                else
                {
                    r = Convert.ToInt32(value.Substring(0, 2), 16);
                    g = Convert.ToInt32(value.Substring(2, 2), 16);
                    b = Convert.ToInt32(value.Substring(4, 2), 16);
                }
                return Avalonia.Media.Color.FromArgb((byte)a, (byte)r, (byte)g, (byte)b);
            }
            catch
            {
                return def;
            }
        }

        /// <summary>
        /// Splits a CSS-like selector at spaces and '&gt;' that are not inside single or double
        /// quotes, so [title='a b'] stays whole. Adjacent separators yield empty entries: "div &gt;
        /// a" becomes "div", "", "", "a". On an exception the whole input comes back as a single
        /// element.
        /// </summary>
        internal static string[] SplitCssSelector(string value)
        {
            try
            {
                var list = new List<string>();
                int firstIndex = 0;
                bool insideSingle = false;
                bool insideDouble = false;
                for (int i = 0; i < value.Length; i++)
                {
                    var c = value[i];
                    // A separator splits only when neither quote flag is set; the flags are
                    // toggled after this check, so a quote character itself never triggers a
                    // split.
                    if (c == ' ' || c== '>')
                    {
                        if(insideSingle == false && insideDouble == false)
                        {
                            try
                            {
                                var sub = value.Substring(firstIndex, i - firstIndex);
                                list.Add(sub);
                                firstIndex = i + 1;
                            } 
                            catch { }
                        }
                    }

                    // Each quote kind toggles independently, so a double quote inside single
                    // quotes does not close anything.
                    if (c == '\'') insideSingle = !insideSingle;
                    if (c == '"') insideDouble = !insideDouble;
                }

                //остаток строки
                if (value.Length - firstIndex > 0)
                {
                    // The text after the last separator is added as the final part; a trailing
                    // separator leaves nothing to add.
                    var sub = value.Substring(firstIndex, value.Length - firstIndex);
                    list.Add(sub);
                }
                return list.ToArray();
            }
            catch
            {
                return new string[] { value };
            }
        }

        /// <summary>
        /// Produces "#AARRGGBB" in uppercase hex, e.g. opaque red gives "#FFFF0000", which
        /// ToColor(string) reads back to the same color.
        /// </summary>
        public static string ToString(Avalonia.Media.Color value)
        {
            return "#" + value.A.ToString("X2") + value.R.ToString("X2") + value.G.ToString("X2") + value.B.ToString("X2");
        }

        /// <summary>
        /// Returns the text between the first occurrence of text1 and the next occurrence of text2
        /// after it. For "&lt;b&gt;x&lt;/b&gt;" with "&lt;b&gt;" and "&lt;/b&gt;" it gives "x"; a
        /// missing marker or a null argument gives "".
        /// </summary>
        public static string GetSubString(string html, string text1, string text2)
        {
            try
            {
                int i = html.IndexOf(text1);
                if (i < 0)
                    return "";
                i = i + text1.Length;
                int i2 = html.IndexOf(text2, i);
                if (i2 < 0)
                    return "";
                return html.Substring(i, i2 - i);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Null becomes -1; anything else goes through its ToString and the string overload.
        /// </summary>
        public static int ToInt32(object value)
        {
            if (value == null)
                return -1;
            return ToInt32(value.ToString());
        }

        /// <summary>
        /// Turns "true"/"false" in any case into 1/0 and converts a "0x" hex prefix before parsing.
        /// "0x10" gives 16, while null or unparsable text gives -1, so -1 is ambiguous with a real
        /// -1.
        /// </summary>
        public static int ToInt32(this string value)
        {
            if (value == null)
                return -1;
            if (value.ToLower() == "false")
                value = "0";
            if (value.ToLower() == "true")
                value = "1";
            value = HexToDec(value);
            int result = 0;
            if (!Int32.TryParse(value.ToString(), out result))
                return -1;
            return result;
        }

        /// <summary>
        /// Same conversions as ToInt32, but failure and null give 0 instead of -1.
        /// </summary>
        public static int toInt32(this string value)
        {
            if (value == null)
                return 0;
            if (value.ToLower() == "false")
                value = "0";
            if (value.ToLower() == "true")
                value = "1";
            value = HexToDec(value);
            int result = 0;
            if (!Int32.TryParse(value.ToString(), out result))
                return 0;
            return result;
        }

        /// <summary>
        /// Null becomes -1 and other values are parsed from their ToString.
        /// </summary>
        public static Int64 ToInt64(object value)
        {
            if (value == null)
                return -1;
            return ToInt64(value.ToString());
        }

        /// <summary>
        /// Maps "true"/"false" like ToInt32 but has no hex handling, so "0x10" fails and gives -1;
        /// ToLong does accept hex.
        /// </summary>
        public static Int64 ToInt64(string value)
        {
            if (value.ToLower() == "false")
                value = "0";
            if (value.ToLower() == "true")
                value = "1";
            Int64 result = 0;
            if (!Int64.TryParse(value, out result))
                return -1;
            return result;
        }

        /// <summary>
        /// Fails to 0, so a value outside 0..255 such as "300" reads as 0, the same as a real zero.
        /// </summary>
        public static byte ToByte(string value)
        {
            if (value.ToLower() == "false")
                value = "0";
            if (value.ToLower() == "true")
                value = "1";
            value = HexToDec(value);
            byte result = 0;
            if (!byte.TryParse(value.ToString(), out result))
                return 0;
            return result;
        }


        /// <summary>
        /// Converts "0x…" text to decimal text. As a side effect every input is trimmed and
        /// upper-cased, so "abc" comes back as "ABC". Hex is read as a 32-bit signed value: "0x1F"
        /// becomes "31" and "0xFFFFFFFF" becomes "-1". Invalid hex after the prefix is returned
        /// still prefixed, and the caller's parse then fails.
        /// </summary>
        public static string HexToDec(string value)
        {
            value = value.ToUpper().Trim();
            if (!value.StartsWith("0X"))
                return value;
            int result;
            if (Int32.TryParse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result) == false) 
                return value;
            return result.ToString();
        }

        /// <summary>
        /// Cached hardware address; it stays null if no interface was found, so later calls search
        /// again.
        /// </summary>
        static string ThisMAC = null;
        internal static string GetMAC()
        {
            if (ThisMAC != null)
                return ThisMAC ?? "";
            try
            {
                // Takes the first interface that is up, in the order the OS lists them;
                // PhysicalAddress.ToString gives uppercase hex with no separators.
                ThisMAC = NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                .Select(nic => nic.GetPhysicalAddress().ToString())
                .FirstOrDefault();
            }
            catch { }
            return ThisMAC;
        }
        /// <summary>
        /// Cached local IP; once set, even "" is a non-null value and is not looked up again.
        /// </summary>
        static string ThisIP = null;
        internal static string GetIP()
        {
            if (ThisIP != null)
                return ThisIP ?? "";
            try
            {
                ThisIP = GetLocalIP();
            }
            catch { }
            return ThisIP ?? "";
        }

        internal static string GetLocalIP()
        {
            try
            {
                string localIP = "";
                IPAddress[] host = Dns.GetHostAddresses(Dns.GetHostName());
                if (host.Length > 0)
                {
                    for (int i = 0; i < host.Length; i++)
                    {
                        // IPv6 entries are skipped entirely; the "::1" test below therefore never
                        // matches, since only IPv4 strings get there.
                        if (host[i].AddressFamily != AddressFamily.InterNetworkV6)
                        {
                            localIP = host[i].ToString();
                            // localIP keeps the most recent IPv4 seen, so the loop only stops
                            // early on a non-loopback one.
                            if (localIP != "127.0.0.1" && localIP != "::1")
                                break;
                        }
                    }
                }
                return localIP;
            }
            catch
            {
                return "";
            }
        }

        internal static bool ValidateIPv4(string ipString)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(ipString))
                {
                    return false;
                }

                string[] splitValues = ipString.Split('.');
                if (splitValues.Length != 4)
                {
                    return false;
                }

                byte tempForParsing;

                return splitValues.All(r => byte.TryParse(r, out tempForParsing));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sortable 24-hour text, year first, that DateTime.Parse in ToDateTime can read back.
        /// </summary>
        public static string ToString(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Parses with the current culture; failure gives DateTime(0), the minimum date, instead of
        /// throwing.
        /// </summary>
        public static DateTime ToDateTime(string value)
        {
            try
            {
                return DateTime.Parse(value);
            }
            catch
            {
            }
            return (new DateTime(0));
        }

        /// <summary>
        /// Empties the folder but keeps it: top-level files are deleted, then each subfolder with
        /// all its contents. Items that cannot be removed are skipped silently.
        /// </summary>
        public static void ClearDirectory(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                    return;
                foreach (var eFilename in Directory.GetFiles(path))
                {
                    try
                    {
                        File.Delete(eFilename);
                    }
                    catch { }
                }
                foreach (var eFilename in Directory.GetDirectories(path))
                {
                    try
                    {
                        Directory.Delete(eFilename, true);
                    }
                    catch { }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes files recursively but leaves every folder in place. A file is kept only when its
        /// extension equals excludeExt exactly, dot included and case-sensitive, so ".txt" keeps
        /// a.txt but not b.TXT.
        /// </summary>
        public static void ClearDirectory(string path, string excludeExt)
        {
            try
            {
                if (!Directory.Exists(path))
                    return;
                foreach (var eFilename in Directory.GetFiles(path, "*.*", System.IO.SearchOption.AllDirectories))
                {
                    try
                    {
                        if (System.IO.Path.GetExtension(eFilename) == excludeExt)
                            continue;
                        File.Delete(eFilename);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expands %NAME% tokens and makes a relative result absolute against the current
        /// directory. A UNC path starting with two backslashes is returned untouched, and null
        /// becomes "".
        /// </summary>
        internal static string ExpandConstFilePath(string thispath)
        {
            try
            {
                if (String.IsNullOrEmpty(thispath))
                    thispath = "";
                if (thispath.StartsWith(@"\\"))
                    return thispath;
                if (thispath.Length > 0)
                {
                    // \w+ between percent signs matches tokens such as %TEMP% or %Desktop%; text
                    // with a lone percent sign is left as it is.
                    var reg = new Regex("\\%(\\w+)\\%");
                    foreach (Match match in reg.Matches(thispath))
                    {
                        try
                        {
                            var varname = match.Groups[1].Value;
                            var val = Environment.GetEnvironmentVariable(varname);
                            if (val == null)
                                val = Environment.GetFolderPath(Parse<Environment.SpecialFolder>(varname));
                            thispath = thispath.Replace(match.Groups[0].Value, val);
                        }
                        catch
                        {
                        }
                    }
                    // A second character of ':' marks a drive-rooted path, which is kept; anything
                    // else is resolved with GetFullPath.
                    if (thispath[1] != ':' && !thispath.StartsWith(@"\\"))
                        thispath = Path.GetFullPath(Path.Combine(@"", thispath));
                }
            }
            catch 
            { }
            return thispath;
        }

        /// <summary>
        /// Each filter is a wildcard pattern applied recursively, e.g. ClearFiles(dir, "*.tmp",
        /// "*.log"). A missing folder returns at once, and locked files are skipped.
        /// </summary>
        public static void ClearFiles(string path, params string[] listFilters)
        {
            if (!Directory.Exists(path))
                return;
            try
            {
                foreach (var filter in listFilters)
                {
                    foreach (var eFilename in Directory.GetFiles(path, filter, SearchOption.AllDirectories))
                    {
                        try
                        {
                            File.Delete(eFilename);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the whole file into memory; a missing or unreadable file yields "".
        /// </summary>
        internal static string ToBase64File(string fileName)
        {
            try
            {
                return Convert.ToBase64String(File.ReadAllBytes(fileName));
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Joins decimal byte values with commas, from position index up to position count - 1, so
        /// count acts as an end position: index 2 and count 4 give buffer[2] and buffer[3]. An
        /// out-of-range index ends the loop through the catch and returns what was built so far.
        /// </summary>
        public static string ToString(byte[] buffer, int index, int count)
        {
            StringBuilder ret = new StringBuilder();
            try
            {
                for (int i = index; i < count; i++)
                {
                    if (ret.Length > 0)
                        ret.Append(",");
                    ret.Append(buffer[i].ToString());
                }
            }
            catch
            {
            }
            return (ret.ToString());
        }

        /// <summary>
        /// Accepts ',' or '.' as the decimal mark and drops spaces, so "1 234,5" gives 1234.5. A
        /// value that also has a thousands comma, such as "1,234.5", becomes "1.234.5" and fails to
        /// 0, as do null and empty input.
        /// </summary>
        public static float ToFloat(this string value)
        {
            value = (value ?? "").Replace(',', '.');
            value = value.Replace(" ", "");
            float result;
            if (!Single.TryParse(value, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                return 0;
            return result;
        }

        /// <summary>
        /// Same rules as ToFloat, at double precision.
        /// </summary>
        public static double ToDouble(this string value)
        {
            value = (value ?? "").Replace(',', '.');
            value = value.Replace(" ", "");
            double result = 0;
            if (!double.TryParse(value, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                return 0;
            return result;
        }

        /// <summary>
        /// Reads "year_month_day" with numeric parts, e.g. three underscore-separated numbers, and
        /// always sets the time to 01:01:01. Fewer than three parts or invalid numbers give year 1,
        /// month 1, day 1 at 01:01:01.
        /// </summary>
        public static DateTime ToDate(string value)
        {
            try
            {
                var m = value.Split('_');
                // Parts beyond the third are ignored. An unparsable part becomes -1 through
                // ToInt32, which makes the DateTime constructor throw and lands in the fallback.
                if (m.Length >= 3)
                    return new DateTime(ToInt32(m[0]), ToInt32(m[1]), ToInt32(m[2]), 1, 1, 1);
            }
            catch
            {
            }
            return new DateTime(1, 1, 1, 1, 1, 1);
        }

        /// <summary>
        /// Each item is appended with the delimiter and the final one is removed afterwards, so
        /// {"a","b"} with ';' gives "a;b", and an empty array gives "".
        /// </summary>
        public static string ToString(string[] list, char deliver)
        {
            StringBuilder ret = new StringBuilder();
            foreach (var l in list)
            {
                ret.Append($"{l}" + deliver);
            }
            // The same trailing-delimiter trim is used by every array join below.
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }

        public static string ToString(byte[] list, char deliver)
        {
            StringBuilder ret = new StringBuilder();
            foreach (var l in list)
            {
                ret.Append($"{l}" + deliver);
            }
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }

        public static string ToString(bool[] list, char deliver)
        {
            StringBuilder ret = new StringBuilder();
            foreach (var l in list)
            {
                ret.Append($"{l}" + deliver);
            }
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }

        public static string ToString(float[] list, char deliver)
        {
            StringBuilder ret = new StringBuilder();
            foreach (var l in list)
            {
                ret.Append($"{l}" + deliver);
            }
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }

        /// <summary>
        /// Stops after maxcount items; a maxcount of 0 or less never equals the running count, so
        /// every item is written.
        /// </summary>
        public static string ToString(byte[] list, char deliver, int maxcount)
        {
            StringBuilder ret = new StringBuilder();
            int count = 0;
            foreach (var l in list)
            {
                ret.Append($"{l}" + deliver);
                count++;
                if (count == maxcount)
                    break;
            }
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }

        public static string ToString(float[] list, char deliver, int maxcount)
        {
            StringBuilder ret = new StringBuilder();
            int count = 0;
            foreach (var l in list)
            {
                ret.Append($"{l}" + deliver);
                count++;
                if (count == maxcount)
                    break;
            }
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }

        /// <summary>
        /// Only "true" or "false" in any letter case parse; any other text gives false.
        /// </summary>
        public static bool ToBoolean(this string value)
        {
            if (value == null)
                return true;
            bool r = false;
            if (!Boolean.TryParse(value.ToString(), out r))
                return false;
            return r;
        }

        /// <summary>
        /// Null is treated as "False"; any other object is parsed from its ToString.
        /// </summary>
        public static bool ToBoolean(object valueobj)
        {
            string value = valueobj != null ? valueobj.ToString() : "False";
            bool r = false;
            if (!Boolean.TryParse(value.ToString(), out r))
                return false;
            return r;
        }

        /// <summary>
        /// Removes every '&lt;', '&gt;' and '/' character, so "&lt;a/&gt;" becomes "a".
        /// </summary>
        public static string ClearXml(string text
            )
        {
            return text.Replace("<", "").Replace(">", "").Replace("/", "");
        }

        /// <summary>
        /// Copies the first bufLenght bytes into a new array and drops a leading UTF-8 byte order
        /// mark (EF BB BF): five bytes EF BB BF 41 42 give 41 42. The result is always a new array,
        /// never bufRead itself.
        /// </summary>
        public static byte[] RemoveBOM(byte[] bufRead, int bufLenght)
        {
            byte[] arrNew = new byte[bufLenght];
            Buffer.BlockCopy(bufRead, 0, arrNew, 0, arrNew.Length);

            if (arrNew.Length < 3)
                return arrNew;
            try
            {
                // Fewer than three bytes cannot hold the mark and were returned above; the copy is
                // returned as is when the mark is absent.
                if (arrNew[0] == 0xef && arrNew[1] == 0xbb && arrNew[2] == 0xbf)
                {
                    byte[] ret = new byte[arrNew.Length - 3];
                    Buffer.BlockCopy(arrNew, 3, ret, 0, ret.Length);
                    return ret;
                }
            }
            catch
            {
            }

            return arrNew;
        }

        /// <summary>
        /// Null input or unparsable text gives DateTime(0) instead of throwing.
        /// </summary>
        public static DateTime ToDateTime(object value)
        {
            try
            {
                return DateTime.Parse(value.ToString());
            }
            catch
            {
            }
            return (new DateTime(0));
        }

        /// <summary>
        /// Empty entries are dropped, so "a,,b" split on "," gives two items.
        /// </summary>
        public static string[] ToStringArray(string value, string deliver)
        {
            return value.Split(new string[] { deliver }, StringSplitOptions.RemoveEmptyEntries);
        }


        /// <summary>
        /// Maps "true"/"false" like the other parsers but without hex; failure gives -1.
        /// </summary>
        public static short ToInt16(string value)
        {
            if (value.ToLower() == "false")
                value = "0";
            if (value.ToLower() == "true")
                value = "1";
            short result = 0;
            if (!short.TryParse(value.ToString(), out result))
                return -1;
            return result;
        }

        /// <summary>
        /// Uses the current culture and no comma swap, unlike ToFloat.
        /// </summary>
        public static float ToSingle(string value)
        {
            float result = 0;
            if (!float.TryParse(value, out result))
                return 0;
            return result;
        }


        /// <summary>
        /// Formats the last 32 characters of blockid as a hyphenated 8-4-4-4-12 id; a shorter value
        /// is returned unchanged and null stays null.
        /// </summary>
        public static string GetCLSID(string blockid)
        {
            try
            {
                if (blockid == null)
                    return null;
                if (blockid.Length < 32)
                    return blockid;
                // Each insert index includes the hyphens already added: 8, then 8+1+4 = 13, then
                // 18, then 23.
                return blockid.Substring(blockid.Length - 32)
                    .Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");
            }
            catch
            {
                return blockid;
            }
        }

        /// <summary>
        /// Reads "x,y" into a System.Drawing.Point: "10, 20" gives (10, 20).
        /// </summary>
        public static Point ToPoint(string value)
        {
            try
            {
                var p = value.Split(',');
                // A non-numeric part becomes -1 through ToInt32 rather than failing, so "a,5"
                // gives (-1, 5); a missing comma throws and gives Point.Empty.
                return new Point(ToInt32(p[0].Trim()), ToInt32(p[1].Trim()));
            }
            catch
            { }
            return Point.Empty;
        }

        /// <summary>
        /// Same "w,h" format as ToPoint without trimming, which int parsing tolerates; on failure
        /// it returns Size.Empty.
        /// </summary>
        public static Size ToSize(string value)
        {
            try
            {
                var p = value.Split(',');
                return new Size(ToInt32(p[0]), ToInt32(p[1]));
            }
            catch { }
            return Size.Empty;
        }

        public static string ToString(Point value)
        {
            return value.X.ToString() + "," + value.Y.ToString();
        }

        public static string ToString(Size value)
        {
            return value.Width.ToString() + "," + value.Height.ToString();
        }

        /// <summary>
        /// Removes every character found in the combined list, so "a:b?.txt" becomes "ab.txt"; null
        /// and empty input come back unchanged.
        /// </summary>
        public static string RemoveInvalidFilenameCharacters(string filename)
        {
            int count;

            if (!string.IsNullOrEmpty(filename))
            {
                List<char> invalidChars = new List<char>();
                invalidChars.AddRange("\"#%&*/:<>?\\{|}~".ToCharArray());
                invalidChars.AddRange(Path.GetInvalidPathChars());
                invalidChars.AddRange(Path.GetInvalidFileNameChars());
                // PathSeparator is the PATH list separator (';' on Windows, ':' elsewhere), also
                // removed so names stay usable in such lists.
                invalidChars.AddRange(new char[] { Path.PathSeparator, Path.AltDirectorySeparatorChar });
                for (count = 0; count < invalidChars.Count; count++)
                {
                    filename = filename.Replace(invalidChars[count].ToString(), string.Empty);
                }
            }
            return filename;
        }

        /// <summary>
        /// Decodes at most maxcount bytes with Encoding.Default and strips NUL characters, so zero
        /// padding from a fixed-size buffer disappears.
        /// </summary>
        public static string ToString(byte[] arraydata, int maxcount)
        {
            int readLen = (arraydata.Length < maxcount) ? arraydata.Length : maxcount;
            return (System.Text.Encoding.Default.GetString(arraydata, 0, readLen).Replace("\0", ""));
        }

        /// <summary>
        /// Returns exactly maxcount bytes, zero-padded: "AB" with 4 gives 65, 66, 0, 0. The string
        /// is first cut to maxcount characters and the encoded bytes are cut again, since one
        /// character may encode to several bytes.
        /// </summary>
        public static byte[] ToByteArray(string value, int maxcount)
        {
            var buffer = new byte[maxcount];
            int readlen = (value.Length < maxcount ? value.Length : maxcount);
            var bytes = Encoding.Default.GetBytes(value.Substring(0, readlen));
            // Copying only min(bytes, maxcount) keeps a multi-byte result from overrunning the
            // fixed buffer.
            Array.Copy(bytes, buffer, Math.Min(bytes.Length, maxcount));
            return buffer;
        }

        /// <summary>
        /// Each non-empty field goes through ToByte, so "1,,x,2" gives 1, 0, 2: the empty field is
        /// skipped and "x" becomes 0.
        /// </summary>
        public static byte[] ToByteArray(string value, char deliver)
        {
            List<byte> bytes = new List<byte>();
            foreach (var s in value.Split(deliver))
            {
                // Skipping empty fields lets a trailing delimiter or doubled delimiters pass
                // without adding entries; the four array parsers below do the same.
                if (s.Length == 0)
                    continue;
                bytes.Add(ClassSystem.ToByte(s));
            }

            return (bytes.ToArray());
        }

        /// <summary>
        /// Each field goes through ToBoolean, so anything except "true" in any case becomes false.
        /// </summary>
        public static bool[] ToBooleanArray(string value, char deliver)
        {
            List<bool> bytes = new List<bool>();
            foreach (var s in value.Split(deliver))
            {
                if (s.Length == 0)
                    continue;
                bytes.Add(ClassSystem.ToBoolean(s));
            }

            return (bytes.ToArray());
        }

        /// <summary>
        /// Fields go through ToFloat, so "1,5" cannot be used with a comma delimiter: the comma
        /// splits the number first.
        /// </summary>
        public static float[] ToFloatArray(string value, char deliver)
        {
            List<float> bytes = new List<float>();
            foreach (var s in value.Split(deliver))
            {
                if (s.Length == 0)
                    continue;
                bytes.Add(ClassSystem.ToFloat(s));
            }

            return (bytes.ToArray());
        }

        /// <summary>
        /// Unparsable fields become -1 through ToInt32, and "0x" hex fields are accepted.
        /// </summary>
        public static int[] ToInt32Array(string value, char deliver)
        {
            List<int> bytes = new List<int>();
            foreach (var s in value.Split(deliver))
            {
                if (s.Length == 0)
                    continue;
                bytes.Add(ClassSystem.ToInt32(s));
            }

            return (bytes.ToArray());
        }

        /// <summary>
        /// Unparsable fields become -1 through ToInt16; hex is not accepted.
        /// </summary>
        public static Int16[] ToInt16Array(string value, char deliver)
        {
            List<Int16> bytes = new List<Int16>();
            foreach (var s in value.Split(deliver))
            {
                if (s.Length == 0)
                    continue;
                bytes.Add(ClassSystem.ToInt16(s));
            }

            return (bytes.ToArray());
        }

        /// <summary>
        /// Replaces every element, nulls included, with "" so later string calls on the array do
        /// not meet null.
        /// </summary>
        public static void Initialize(ref string[] array)
        {
            int l = array.GetLength(0);
            for (int i = 0; i < l; i++)
            {
                array[i] = "";
            }
        }

        /// <summary>
        /// Fills every cell of the two-dimensional array with "".
        /// </summary>
        public static void Initialize(ref string[,] array)
        {
            int l = array.GetLength(0);
            int l2 = array.GetLength(1);
            for (int i = 0; i < l; i++)
                for (int i2 = 0; i2 < l2; i2++)
                {
                    array[i, i2] = "";
                }
        }

        /// <summary>
        /// Объединить таблицы
        /// </summary>
        /// <param name="resultTable"></param>
        /// <param name="pageTable"></param>
        /// <returns>Возвращает true, если pageTable полностью включена в resultTable</returns>
        public static bool MergeDataTables(ref DataTable resultTable, DataTable pageTable)
        {
            // Appends to resultTable each page row whose values are not already there, and returns
            // true only when every page row was found already, including when pageTable has no
            // rows. Rows match when their values joined into one string are equal (ToEqualString).
            // For a result holding {1,"a"} and a page {1,"a"},{2,"b"}, the second row is added and
            // false is returned; a second call with the same page returns true.
            try
            {
                // When the column counts differ, every page column is appended by name as a string
                // column; a name already present makes Add throw, which ends the method through
                // the catch.
                if (resultTable.Columns.Count != pageTable.Columns.Count)
                {
                    for (int i = 0; i < pageTable.Columns.Count; i++)
                    {
                        resultTable.Columns.Add(pageTable.Columns[i].ColumnName);
                    }
                }
                int include = 0;
                for (int i = 0; i < pageTable.Rows.Count; i++)
                {
                    bool found = false;
                    // Each page row is compared with every result row, including rows added
                    // earlier in this call, so a row repeated within the page is added only once.
                    var ths = ToEqualString(pageTable.Rows[i]);
                    foreach (DataRow dr in resultTable.Rows)
                    {
                        var rows = ToEqualString(dr);
                        if (ths == rows)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                        include++;
                    else
                        resultTable.Rows.Add(pageTable.Rows[i].ItemArray);
                }
                // include counts only rows already present; any added row makes the result false.
                return include == pageTable.Rows.Count;
            }
            catch
            {
                // Any exception reports true, the same as "nothing new".
                return true;
            }
        }

        /// <summary>
        /// Concatenates the row's values with no separator, formatting each through string
        /// interpolation so DBNull becomes "".
        /// </summary>
        public static string ToEqualString(this DataRow row)
        {
            StringBuilder ret = new StringBuilder();
            foreach (var it in row.ItemArray)
            {
                ret.Append($"{it}");
            }
            return ret.ToString();
        }

        /// <summary>
        /// Known column captions. Order matters because the first caption that ends a cell wins: "%
        /// НДС" and "Счет НДС" are tried before the shorter "НДС".
        /// </summary>
        private static string[] ColumnName1CEnum = new string[] { "N", "Номенклатура", "Количество", "Цена", "Сумма", "% НДС", "Счет НДС", "НДС", "Всего", "Счет учета", "Номер ГТД", "Страна происхождения", "Договор комитента", "Комитент", "Счет расчетов" };

        /// <summary>
        /// Detects a known caption written at the end of the column's cells and strips it from
        /// them. For example a cell "5 Цена" yields the name "Цена" and becomes "5". Only the first
        /// row can choose the caption; if it matches none, nothing changes and "" is returned.
        /// </summary>
        public static string GetColumnNameAsEnum(ref DataTable table, int icol)
        {
            try
            {
                string columnName = "";
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    var s = $"{table.Rows[i].ItemArray[icol]}";
                    // Once a caption is chosen it is kept for every later row and the search is
                    // skipped.
                    if (columnName.Length == 0)
                        for (int ce = 0; ce < ColumnName1CEnum.Length; ce++)
                        {
                            var ss = " " + ColumnName1CEnum[ce];
                            if (s.EndsWith(ss))
                            {
                                columnName = ColumnName1CEnum[ce];
                                break;
                            }
                        }
                    // An empty name after the first row means no caption was recognised, so the
                    // loop stops there.
                    if (columnName.Length == 0)
                        break;
                    // The last occurrence of " caption" is removed together with everything after
                    // it, and the remainder is trimmed; rows without it are left alone.
                    var index = s.LastIndexOf(" " + columnName);
                    if (index >= 0)
                    {
                        s = s.Substring(0, index).Trim();
                        table.Rows[i].SetField<String>(icol, s);
                    }
                }
                return columnName;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Case-insensitively cuts each cell at the last occurrence of columnName and keeps the
        /// trimmed text before it, e.g. "12 KG" with "kg" becomes "12".
        /// </summary>
        internal static void RemoveColumnName(ref DataTable table, int icol, string columnName)
        {
            try
            {
                columnName = columnName.ToLower();
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    string s = $"{table.Rows[i].ItemArray[icol]}";
                    var index = s.ToLower().LastIndexOf(columnName);
                    // The test is index > 0, so a cell that starts with the name, or consists only
                    // of it, is left unchanged.
                    if (index > 0)
                    {
                        s = s.Substring(0, index).Trim();
                        table.Rows[i].SetField<String>(icol, s);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds the trailing words that all cells of the column share, returns them as the column
        /// name and leaves only the differing front part in each cell. Cells "5 kg total" and "7 kg
        /// total" give "kg total" and become "5" and "7". Fewer than two rows returns "" and
        /// changes nothing.
        /// </summary>
        public static string GetColumnName(ref DataTable table, int icol)
        {
            try
            {
                var ret = new StringBuilder();
                if (table.Rows.Count < 2)
                    return "";
                //first pass: строки имеют вид - Температура воздуха на входе в установку с указанием зоны измерения (°С)
                //second pass: строки имеют вид - Температура воздуха на входе в установку с указанием зоны измерения
                List<GetColumnNameRow> text = new List<GetColumnNameRow>();
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    string s = $"{table.Rows[i].ItemArray[icol]}";
                    text.Add(new GetColumnNameRow(s));
                }
                // Each pass compares the current last word of every row and, when all agree, moves
                // it to the front of the result and drops it from every row.
                while (true)
                {
                    bool found = true;
                    // The loop ends when the first row has no words left, which also stops an
                    // all-identical column after its last word.
                    var last = text[0].Last();
                    if (last.Length == 0)
                    {
                        found = false;
                        break;
                    }
                    for (int i = 1; i < table.Rows.Count; i++)
                    {
                        try
                        {
                            // Comparing each row with the one before it means that all rows equal
                            // the first row's last word when the loop finishes without a mismatch.
                            if (text[i].Last() != text[i - 1].Last())
                            {
                                found = false;
                                break;
                            }
                        } catch { }
                    }
                    if (found == false)
                        break;
                    // Insert at index 0 puts words taken in later passes in front, restoring their
                    // original order: "total" goes in first, then "kg" before it.
                    if (last.Length > 0)
                    {
                        ret.Insert(0, " ");
                        ret.Insert(0, last);
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            text[i].LastRemove();
                        }
                    }
                }
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // Cells are written back only after the passes end, each rebuilt from its
                    // remaining words.
                    table.Rows[i].SetField<String>(icol, text[i].GetValue());
                }
                return ret.ToString().Trim();
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Holds one cell's text as space-separated words so that GetColumnName can look at and
        /// drop trailing words one at a time.
        /// </summary>
        public class GetColumnNameRow
        {
            private string Value = "";
            private List<string> SubStr = new List<string>();
            public GetColumnNameRow(string v)
            {
                Value = v;
                // Split on single spaces keeps empty entries, so "" becomes one empty word and
                // doubled spaces leave empty words that Last can return.
                SubStr.AddRange(Value.Split(' '));
            }

            internal string GetValue()
            {
                try
                {
                    return string.Join(" ", SubStr).Trim();
                }
                catch
                {
                    return "";
                }
            }

            /// <summary>
            /// Gives "" once every word has been removed, which GetColumnName uses as its stop
            /// signal.
            /// </summary>
            internal string Last()
            {
                if (SubStr.Count == 0)
                    return "";
                return SubStr.Last();
            }

            internal void LastRemove()
            {
                if (SubStr.Count == 0)
                    return;
                SubStr.RemoveAt(SubStr.Count - 1);
            }
        }

        /// <summary>
        /// Case-sensitive enum parse by member name; an unknown name or a null value gives
        /// default(T), the member whose value is 0.
        /// </summary>
        internal static T Parse<T>(string value)
        {
            try
            {
                return (T)Enum.Parse(typeof(T), value);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Each value is narrowed to float first, so it prints with float precision (about 7
        /// significant digits) in the current culture.
        /// </summary>
        public static string ToString(double[] list, char deliver)
        {
            StringBuilder ret = new StringBuilder();
            foreach (var l in list)
            {
                float f = (float)l;
                ret.Append($"{f}" + deliver);
            }
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }

        /// <summary>
        /// Encodes the text's UTF-8 bytes; FromBase64 reverses it.
        /// </summary>
        public static string ToBase64(string value)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// Input that is not valid Base64 is returned unchanged, so plain text passes through.
        /// </summary>
        public static string FromBase64(string value)
        {
            try
            {
                return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(value));
            }
            catch
            {
                return value;
            }
        }

        /// <summary>
        /// Writes the decoded bytes to filename, replacing an existing file; invalid Base64 or a
        /// write error leaves the file untouched and raises nothing.
        /// </summary>
        public static void FromBase64ToFile(string value, string filename)
        {
            try
            {
                byte[] content = Convert.FromBase64String(value);
                File.WriteAllBytes(filename, content);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the object's ToString; null yields "".
        /// </summary>
        public static string ToBase64(object value)
        {
            try
            {
                return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value.ToString()));
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Unlike the string overload, invalid input or null gives "" rather than the input.
        /// </summary>
        public static string FromBase64(object value)
        {
            try
            {
                return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(value.ToString()));
            }
            catch
            {
                return "";
            }
        }





        /// <summary>
        /// Writes at most maxcount values; a maxcount of 0 or less writes all of them.
        /// </summary>
        public static string ToString(Int16[] list, char deliver, int maxcount)
        {
            StringBuilder ret = new StringBuilder();
            int count = 0;
            foreach (var l in list)
            {
                ret.Append($"{l}" + deliver);
                count++;
                if (count == maxcount)
                    break;
            }
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }
        /// <summary>
        /// Same as the Int16 version for int arrays.
        /// </summary>
        public static string ToString(int[] list, char deliver, int maxcount)
        {
            StringBuilder ret = new StringBuilder();
            int count = 0;
            foreach (var l in list)
            {
                ret.Append($"{l}" + deliver);
                count++;
                if (count == maxcount)
                    break;
            }
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }


        /// <summary>
        /// Получить линейную пропорцию
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x"></param>
        /// <param name="x2"></param>
        /// <param name="y1"></param>
        /// <param name="y2"></param>
        /// <returns></returns>
        public static int Proporcien(int x1, int x, int x2, int y1, int y2)
        {
            // Maps x from the range x1..x2 onto y1..y2 with integer arithmetic. Multiplying before
            // dividing keeps precision: 0..10 to 0..100 at x = 3 gives 300 / 10 = 30, while 1..3 →
            // 0..10 at x = 2 gives 10 * 1 / 2 = 5. An empty range (x1 == x2) returns y1. Results
            // are not clamped, so an x outside x1..x2 extrapolates.
            int x2x1 = x2 - x1;
            int xx1 = x - x1;
            if (x2x1 == 0)
                return y1;
            return (y2 - y1) * xx1 / x2x1 + y1;
        }

        /// <summary>
        /// Same mapping in floating point, also unclamped; x1 == x2 gives y1 instead of a division
        /// by zero.
        /// </summary>
        public static double Proporcien(double x1, double x, double x2, double y1, double y2)
        {
            try
            {
                double x2x1 = x2 - x1;
                double xx1 = x - x1;
                if (x2x1 == 0)
                    return y1;
                return (y2 - y1) * (xx1 / x2x1) + y1;
            }
            catch
            {
                return y1;
            }
        }

        /// <summary>
        /// amount is not clamped: 0 gives value1, 1 gives value2, and 2 extrapolates past value2.
        /// </summary>
        public static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }

        /// <summary>
        /// Null-safe ToString that returns "" for null.
        /// </summary>
        public static string ToString(object obj)
        {
            if (obj == null)
                return "";
            return obj.ToString();
        }

        /// <summary>
        /// Semicolon-separated "left;top;width;height", read back by ToRectangle.
        /// </summary>
        public static string ToStringRect(MyRect obj)
        {
            return $"{obj.Left};{obj.Top};{obj.Width};{obj.Height}";
        }

        /// <summary>
        /// Expects four ';'-separated integers; fewer parts give MyRect.Empty, and a non-numeric
        /// part becomes -1 through ToInt32.
        /// </summary>
        public static MyRect ToRectangle(string value)
        {
            try
            {
                var p = value.Split(';');
                return new MyRect(ClassSystem.ToInt32(p[0].Trim()), ClassSystem.ToInt32(p[1].Trim()), ClassSystem.ToInt32(p[2].Trim()), ClassSystem.ToInt32(p[3].Trim()));
            }
            catch
            { }
            return MyRect.Empty;
        }

        /// <summary>
        /// Like ToInt64 but also accepts "0x" hex through HexToDec; failure gives -1.
        /// </summary>
        public static long ToLong(string value)
        {
            if (value.ToLower() == "false")
                value = "0";
            if (value.ToLower() == "true")
                value = "1";
            value = HexToDec(value);
            Int64 result = 0;
            if (!Int64.TryParse(value.ToString(), out result))
                return -1;
            return result;
        }

        /// <summary>
        /// Из строки UTF-8 в строку ANSI
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string ToAnsi(string fileName)
        {
            // Encodes the text as UTF-8 and decodes those bytes with Encoding.Default; ToUtf8 does
            // the reverse.
            return System.Text.Encoding.Default.GetString(System.Text.Encoding.UTF8.GetBytes(fileName));
        }

        public static string ToUtf8(string fileName)
        {
            return System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Default.GetBytes(fileName));
        }
        /// <summary>
        /// A GUID without hyphens has 32 lowercase hex characters, so count may be 0 to 32; a
        /// larger count throws.
        /// </summary>
        public static string GetUniqueId(int count)
        {
            return Guid.NewGuid().ToString().ToLower().Replace("-", "").Substring(0, count);
        }



        /// <summary>
        /// Copies files, overwriting existing ones, and skips any file that fails to copy. A
        /// missing source does nothing. With copySubDirs, each subfolder is copied by a recursive
        /// call with the same flag.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get information about the source directory
            var dir = new DirectoryInfo(sourceDirName);

            // If the source directory does not exist, return.
            if (!dir.Exists)
            {
                return;
            }

            // Cache directories before we start copying
            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the destination directory does not exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            // Per-file try/catch lets one locked file be skipped without stopping the others.
            foreach (FileInfo file in files)
            {
                try
                {
                    string temppath = Path.Combine(destDirName, file.Name);
                    file.CopyTo(temppath, true);

                }
                catch
                {
                }
            }


            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                // Uses the subfolder list read before the destination was created, so a
                // destination inside the source is not copied into itself.
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Escapes '"' and '$' with a backtick for use inside a double-quoted PowerShell string,
        /// e.g. say "a$b" becomes say `"a`$b`"; null and "" are returned as they are.
        /// </summary>
        public static string EscapeTextPS(string text)
        {
            if (String.IsNullOrEmpty(text))
                return text;
            text = EscapeSymbolPS(text, '"', '`');
            text = EscapeSymbolPS(text, '$', '`');
            return text;
        }

        /// <summary>
        /// Puts escape character v2 before each v1 not already preceded by it. After an insert the
        /// index jumps by two, past the new escape and the symbol, so the same symbol is not
        /// escaped twice. For "$x": the symbol at 0 gets "`$x" and the search resumes at 2.
        /// </summary>
        public static string EscapeSymbolPS(string text, char v1, char v2)
        {
            for (int i = text.IndexOf(v1); i >= 0 && i < text.Length; i = text.IndexOf(v1, i))
            {
                if (i == 0)
                {
                    text = text.Insert(0, v2.ToString());
                    i += 2;
                }
                else if (text[i - 1] != v2)
                {
                    // The symbol moves one place right after the insert; i += 2 lands just past
                    // it.
                    text = text.Insert(i, v2.ToString());
                    i += 2;
                }
                else
                    i++;
            }
            return text;
        }

        /// <summary>
        /// Recursive delete that ignores every failure, including a missing folder.
        /// </summary>
        public static void DirectoryDelete(string path)
        {
            try
            {
                Directory.Delete(path, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the text of the first element named "result" at any depth, or "" when the
        /// document or that element is absent.
        /// </summary>
        public static string GetResultDocument(XmlDocument document)
        {
            if (document == null)
                return "";
            var nodeResult = document.SelectSingleNode(".//result");
            if (nodeResult == null)
                return "";
            return nodeResult.InnerText;
        }

        /// <summary>
        /// Same join as the array overloads, without interpolation, so null items add nothing.
        /// </summary>
        public static string ToString(List<string> list, char deliver)
        {
            StringBuilder ret = new StringBuilder();
            foreach (var l in list)
            {
                ret.Append(l + deliver);
            }
            if (ret.Length > 0) ret.Remove(ret.Length - 1, 1);
            return ret.ToString();
        }

        /// <summary>
        /// Writes the error's Value to the program log under a fixed Russian prefix, then forces a
        /// garbage collection.
        /// </summary>
        public static void MessageErrorSQL(Error error)
        {
            Program.cLog.WriteLog("Ошибка базы данных." + Environment.NewLine + error.Value);
            GC.Collect();
        }

        /// <summary>
        /// Returns the host part of an absolute URL; relative or malformed text gives the marker
        /// "!unknown!".
        /// </summary>
        public static string GetDomain(string url)
        {
            try
            {
                return new Uri(url).Host;
            }
            catch
            {
            }
            return "!unknown!";
        }

        /// <summary>
        /// Certificate callback that accepts a server only when validation reported no SSL policy
        /// errors.
        /// </summary>
        static Boolean RemoteServerCertificateValidationCallback(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Blocks until no process named like filename (without extension) is running, re-checking
        /// every 200 ms with no time limit.
        /// </summary>
        public static void WaitCloseProgram(string filename)
        {
            var progname = Path.GetFileNameWithoutExtension(filename);
            while (Process.GetProcessesByName(progname).Length > 0)
            {
                foreach (var p in Process.GetProcessesByName(progname))
                {
                    // On Windows each main window gets WM_CLOSE so the program can shut down
                    // itself; on other systems the process is killed at once.
                    if (OperatingSystem.IsWindows()) CloseWindow(p.MainWindowHandle);
                    else p.Kill();
                }
                Thread.Sleep(200);
            }
        }

        internal static string[] SplitXpathSelector(string value)
        {
            try
            {
                var list = new List<string>();
                int firstIndex = 0;
                bool insideSingle = false;
                bool insideDouble = false;

                for (int i = 0; i < value.Length; i++)
                {
                    var c = value[i];
                    // Unlike the CSS splitter, the quote test is part of the condition; quote
                    // flags still toggle after the split check.
                    if (c == '/' && insideSingle == false && insideDouble == false)
                    {
                        try
                        {
                            var sub = value.Substring(firstIndex, i - firstIndex);
                            list.Add(sub);
                            firstIndex = i + 1;
                        }
                        catch { }
                    }
                    if (c == '\'') insideSingle = !insideSingle;
                    if (c == '"') insideDouble = !insideDouble;
                }

                //остаток строки
                if (value.Length - firstIndex > 0)
                {
                    var sub = value.Substring(firstIndex, value.Length - firstIndex);
                    list.Add(sub);
                }
                return list.ToArray();
            }
            catch
            {
                return new string[] { value };
            }
        }

        /// <summary>
        /// Matches by process name, which is the file name without extension, so any running
        /// program with that name counts, whatever its folder.
        /// </summary>
        public static bool ExistsProgram(string filename)
        {
            var progname = Path.GetFileNameWithoutExtension(filename);
            if (Process.GetProcessesByName(progname).Length > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Sends WM_CLOSE and waits for it to be handled; Windows only, because of the user32
        /// import.
        /// </summary>
        public static void CloseWindow(IntPtr hWindow)
        {
            SendMessage(hWindow, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Uses floating division, X + Width / 2, so an odd width does not lose its half before
        /// MyPoint receives it.
        /// </summary>
        public static MyPoint Center(this MyRect r)
        {
            try
            {
                return new MyPoint(r.X + r.Width / 2d, r.Y + r.Height / 2d);
            }
            catch
            {
                return MyPoint.Empty;
            }
        }

        /// <summary>
        /// Whole seconds since the Unix epoch, with fractions truncated: 100.9 seconds gives 100.
        /// d.Kind is not looked at, so only a UTC value gives standard Unix time.
        /// </summary>
        public static long ToUnixTimestamp(this System.DateTime d)
        {
            return (long)(d - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        /// <summary>
        /// HTML-encodes twice, so "a&lt;b" becomes "a&amp;amp;lt;b": the first pass makes
        /// "&amp;lt;" and the second encodes its '&amp;'.
        /// </summary>
        public static string  _shild(string value)
        {
            value = HttpUtility.HtmlEncode(HttpUtility.HtmlEncode(value));
            return value;
        }

        /// <summary>
        /// Counts occurrences of a single character; a null string throws.
        /// </summary>
        public static int GetCount(this string str, char match)
        {
            int ret = 0;
            foreach (var c in str)
            {
                if (c == match)
                    ret++;
            }
            return ret;
        }

        /// <summary>
        /// Counts letter and digit characters, not words: "a-1 b" gives 3.
        /// </summary>
        public static int GetCountTokens(this string str)
        {
            int ret = 0;
            foreach (var c in str)
            {
                if (Char.IsLetterOrDigit(c))
                    ret++;
            }
            return ret;
        }

        /// <summary>
        /// 32 uppercase hex characters; the text is encoded with Encoding.Default first, so the
        /// hash depends on that encoding.
        /// </summary>
        public static string ToMD5(string original)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] in0 = Encoding.Default.GetBytes(original);
                return BitConverter.ToString(md5.ComputeHash(in0)).Replace("-", "");
            }
        }

        /// <summary>
        /// Hashes the bytes as given and returns uppercase hex without separators.
        /// </summary>
        public static string ToMD5(byte[] originalBytes)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(originalBytes)).Replace("-", "");
            }
        }


        /// <summary>
        /// Replaces all occurrences of a specified string with another string
        /// using the specified comparison type.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <param name="comparisonType"></param>
        /// <returns> Возвращает измененную строку</returns>
        public static string Replace(this string str, string oldValue, string newValue, StringComparison comparisonType)
        {
            // A null or empty newValue removes the matches: "aXbx" with "x", "" and
            // OrdinalIgnoreCase gives "ab".
            if (str == null)
                throw new ArgumentNullException("str");
            if (str.Length == 0)
                return str;
            if (oldValue == null)
                throw new ArgumentNullException("oldValue");
            if (oldValue.Length == 0)
                throw new ArgumentException("String cannot be of zero length.");

            // Set-up some values to count replacements while performing them.
            StringBuilder resultStringBuilder = new StringBuilder(str.Length);
            // Checked once so that each match appends nothing when the replacement is empty.
            bool isReplacementNullOrEmpty = string.IsNullOrEmpty(newValue);

            // Perform the replacements by appending new values and skipping original ones.
            long foundAt;
            long startSearchFromIndex = 0;
            while ((foundAt = str.IndexOf(oldValue, (int)startSearchFromIndex, comparisonType)) != -1)
            {
                // Append all characters until the found replacement.
                int charsUntilReplacment = (int)foundAt - (int)startSearchFromIndex;
                if (charsUntilReplacment != 0)
                {
                    resultStringBuilder.Append(str, (int)startSearchFromIndex, charsUntilReplacment);
                }

                // Process the replacement.
                if (!isReplacementNullOrEmpty)
                {
                    resultStringBuilder.Append(newValue);
                }

                // Prepare start index for the next search.
                // This needed to prevent infinite loop, otherwise method always start search
                // from the start of the string. For example: if an oldValue == "EXAMPLE", newValue == "example"
                // and comparisonType == "any ignore case" will conquer to replacing:
                // "EXAMPLE" to "example" to "example" to "example" … infinite loop.
                startSearchFromIndex = foundAt + oldValue.Length;
                if (startSearchFromIndex == str.Length)
                {
                    // It is end of the input string: no more space for the next search.
                    // The input string ends with a value that has already been replaced.
                    // Therefore, the string builder with the result is complete and no further action is required.
                    return resultStringBuilder.ToString();
                }
            }

            // Append the last part to the result.
            long charsUntilStringEnd = str.Length - startSearchFromIndex;
            resultStringBuilder.Append(str, (int)startSearchFromIndex, (int)charsUntilStringEnd);

            return resultStringBuilder.ToString();
        }

        /// <summary>
        /// Captures the screen into a temporary PNG and returns its path; on failure the exception
        /// is written to the process log and "" is returned.
        /// </summary>
        public static string SaveDesktop()
        {
            try
            {
                var ScreenPath = MainHelpers.Paths.GetTempFile(".png");
                // The captured image is disposed as soon as it has been saved, so only the file
                // remains.
                using (var imageScreenshot = Helpers.SystemInformation.CaptureScreen())
                {
                    MainHelpers.ImageExtensions.Save(imageScreenshot, ScreenPath, 100);
                }
                return ScreenPath;
            }
            catch(Exception ex)
            {
                Program.cLog.WriteProcessLog(ex.ToString());
            }
            return "";
        }

        /// <summary>
        /// Turns any enumerable of items that have Key and Value (a Hashtable or a Dictionary) into
        /// compact JSON with every value stored as a string: an entry a → 1 gives {"a":"1"}. Items
        /// that throw are skipped, and a failure of the whole conversion returns "".
        /// </summary>
        internal static string HashtableDictionary2Json(dynamic parameters)
        {
            try
            {
                var ret = new JObject();
                // dynamic dispatch resolves Key and Value at run time, so both DictionaryEntry and
                // KeyValuePair items work.
                foreach (var value in parameters)
                {
                    try
                    {
                        var key = string.Format("{0}", value.Key);
                        var v = string.Format("{0}", value.Value);
                        // The indexer overwrites, so two keys with the same text leave only the
                        // later value, and a null value becomes "" through string.Format.
                        ret[key ?? ""] = v;
                    }
                    catch
                    {

                    }
                }
                return string.Format("{0}", ret.ToString(Newtonsoft.Json.Formatting.None));
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Drops any folder part, then removes the extension only when it equals ext, ignoring
        /// case; ext needs its dot. "dir/A.Robot" with ".robot" gives "A", while "A.txt" stays
        /// "A.txt".
        /// </summary>
        internal static string GetNameWithoutExtension(string diagramName, string ext)
        {
            ext = ext.ToLower();
            diagramName = Path.GetFileName(diagramName);
            var typ = (diagramName ?? "").ToLower();
            if (string.IsNullOrEmpty(typ))
                return diagramName;
            if (Path.GetExtension(typ) == ext)
            {
                return Path.GetFileNameWithoutExtension(diagramName);
            }
            return diagramName;
        }

        /// <summary>
        /// Keeps the backups in the same folder as the file, with the same extension.
        /// </summary>
        public static void SaveBackup(string fileName)
        {
            SaveBackup(Path.GetDirectoryName(fileName), fileName, Path.GetExtension(fileName));
        }

        /// <summary>
        /// Copies fileName into backupPath as "name [n].ext" using the first free number from 1 to
        /// 10. When all ten exist, numbers 2..10 are shifted down by one, which drops the old [1],
        /// and the copy goes to [10]. A missing source does nothing, and every failure is
        /// swallowed.
        /// </summary>
        public static void SaveBackup(string backupPath, string fileName, string _ext)
        {
            try
            {
                if (File.Exists(fileName) == false)
                    return;
                // The extension is stored without its dot because the name pattern adds one.
                _ext = _ext.TrimStart('.');
                int inc = 1;
                var newfile = Path.Combine(backupPath, $"{Path.GetFileNameWithoutExtension(fileName)} [{inc}].{_ext}");
                // Each pass advances to the next number. After [10] has been tried, inc is 11, so
                // an existing [10] starts the rotation instead of trying [11].
                while (File.Exists(newfile))
                {
                    if (inc > 10)
                    {
                        for (int i = 2; i <= 10; i++)
                        {
                            try
                            {
                                var prev = Path.Combine(backupPath, $"{Path.GetFileNameWithoutExtension(fileName)} [{i - 1}].{_ext}");
                                var cur = Path.Combine(backupPath, $"{Path.GetFileNameWithoutExtension(fileName)} [{i}].{_ext}");
                                if (File.Exists(prev))
                                    File.Delete(prev);
                                // Moves [i] to [i-1] once the older [i-1] has been deleted; after
                                // the loop [10] is free and newfile still points to it.
                                File.Move(cur, prev);
                                if (File.Exists(cur))
                                    File.Delete(cur);
                            }
                            catch
                            {

                            }
                        }
                        break;
                    }
                    newfile = Path.Combine(backupPath, $"{Path.GetFileNameWithoutExtension(fileName)} [{inc}].{_ext}");
                    inc++;
                }
                // overwrite is true so a leftover file at the chosen name, for example after a
                // failed rotation, does not stop the backup.
                File.Copy(fileName, newfile, true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Appends all rows of subtable to maintable by column name, first adding any subtable
        /// column that maintable lacks with the same type and caption. Columns only in maintable
        /// stay DBNull in the new rows.
        /// </summary>
        internal static void CombineTables(ref DataTable maintable, DataTable subtable)
        {
            try
            {
                //Добавление колонок в старый датасет
                for(int i = 0; i< subtable.Columns.Count; i++) 
                {
                    var column = subtable.Columns[i];
                    // Matching is by column name; a column with the same name but a different type
                    // is reused as it is.
                    if(!maintable.Columns.Contains(column.ColumnName))
                    {
                        maintable.Columns.Add(new DataColumn(column.ColumnName, column.DataType)
                        {
                            Caption = column.Caption,
                        });
                    }
                }

                for(int i =0;i< subtable.Rows.Count; i++)
                {
                    DataRow orow = subtable.Rows[i];
                    DataRow newRow = maintable.NewRow();
                    for(int j =0;j< subtable.Columns.Count; j++)
                    {
                        try
                        {
                            var column = subtable.Columns[j];
                            // A value that cannot be stored, such as a type mismatch, leaves that
                            // cell empty and the rest of the row is kept.
                            newRow[column.ColumnName] = orow[column.ColumnName];
                        }
                        catch
                        {

                        }
                    }
                    maintable.Rows.Add(newRow);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads a UTF-8 file with ';' as the separator into a DataTable; hasHeader decides whether
        /// the first record provides the column names.
        /// </summary>
        internal static System.Data.DataTable LoadCSV(string path, bool hasHeader = true)
        {
            var dataTable = new DataTable();
            var encoding = Encoding.UTF8;
            string sep = ";";
            var fileReader = new StreamReader(path, encoding);
            var csvReader = new CsvHelper.CsvReader(fileReader, CultureInfo.InvariantCulture);
            csvReader.Configuration.Delimiter = sep;
            csvReader.Configuration.HasHeaderRecord = hasHeader;
            // A null BadDataFound callback makes CsvHelper accept malformed fields, such as stray
            // quotes, instead of throwing.
            csvReader.Configuration.BadDataFound = null;
            var dataReader = new CsvDataReader(csvReader);
            dataTable.Load(dataReader);
            // The readers are disposed innermost first, which also closes the file.
            dataReader.Dispose();
            csvReader.Dispose();
            fileReader.Dispose();
            return dataTable;
        }

        /// <summary>
        /// Serializes value with Newtonsoft's default settings and writes it as UTF-8, replacing
        /// the file; any error is ignored.
        /// </summary>
        internal static void SaveData<T>(T value, string fileName)
        {
            try
            {
                string txt = JsonConvert.SerializeObject(value);
                File.WriteAllText(fileName, txt, Encoding.UTF8);
            }
            catch { }
        }

        /// <summary>
        /// Counterpart of SaveData; a missing file or invalid JSON gives default(T), so null for
        /// reference types.
        /// </summary>
        internal static T LoadData<T>(string fileName)
        {
            try
            {
                string load = File.ReadAllText(fileName, Encoding.UTF8);
                return JsonConvert.DeserializeObject<T>(load);
            }
            catch
            {
                return default(T);
            }
        }

        internal static bool CheckEmail(string email)
        {
            var trimmedEmail = email.Trim();

            // A trailing dot is rejected up front because MailAddress can parse such an address.
            if (trimmedEmail.EndsWith("."))
            {
                return false;
            }
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == trimmedEmail;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Joins a command and its parameter with the ESC control character (27) as the separator.
        /// </summary>
        internal static string ToMessage(string command, string param)
        {
            return command + '\u001B' + param;
        }

        /// <summary>
        /// An existing file path is returned as is. Otherwise the text is taken as Base64 content,
        /// written to a new temporary .robot file, and that file's path is returned.
        /// </summary>
        internal static string CheckFileName(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                    return fileName;
            }
            catch
            {

            }
            try
            {
                var file = MainHelpers.Paths.GetTempFile(".robot");
                ClassSystem.FromBase64ToFile(fileName, file);
                return file;
            }
            catch
            {

            }

            return fileName;
        }

        /// <summary>
        /// Cached offset text; it is filled once and then reused, even if the system time zone
        /// changes.
        /// </summary>
        static string ThisTimezone = null;

        internal static string GetTimezone()
        {
            if (ThisTimezone != null)
                return ThisTimezone ?? "";
            try
            {
                // Keeps whole hours only: an offset of +05:30 gives "5" and -03:30 gives "-3".
                ThisTimezone = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).Hours.ToString();

            }
            catch { }
            return ThisTimezone ?? "";
        }
    }
}
