/*
 * Holds the program's shared helpers as static and extension methods: forgiving conversions from
 * text to numbers, colors, dates, points, rectangles and arrays; file, directory and backup
 * utilities; process and window control through user32 calls; DataTable merging and column-heading
 * extraction; and small network, mail, JSON and Base64 helpers. Many methods catch their own
 * exceptions and return -1, 0, an empty string, default or an Empty value instead of throwing. The
 * array parsers feed each part to the scalar converters, and ToInt32, ToByte and ToLong first pass
 * the text through HexToDec. Lazily filled static fields keep the MAC address, IP address, time
 * zone offset and Python folder for the rest of the process's life.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using CsvHelper;

using Helpers;

using ICSharpCode.SharpZipLib.Zip;

using MainHelpers;

using MyShapes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


using SkiaSharp;


namespace Helpers;

public static partial class ClassSystem
{
    /// <summary>
    /// Win32 import. SetLastError lets a caller read the failure code with
    /// Marshal.GetLastWin32Error after a zero return.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr SetActiveWindow(IntPtr hWnd);

    /// <summary>
    /// Win32 SendMessage blocks until the target window's procedure has handled the message;
    /// CloseWindow uses it to deliver WM_CLOSE.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// GDI import that builds a rounded-rectangle region from the corner coordinates and the width
    /// and height of the corner ellipse.
    /// </summary>
    [DllImport("Gdi32.dll")]
    private static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect,
        int nBottomRect, int nWidthEllipse, int nHeightEllipse);

    /// <summary>
    /// Packs the channels as 0xAARRGGBB: alpha in the top byte, then red, green and blue. For
    /// example alpha 0xFF, red 0x12, green 0x34, blue 0x56 gives 0xFF123456.
    /// </summary>
    public static uint ToArgb(this SKColor color)
    {
        return (uint)color.Alpha << 24 | (uint)color.Red << 16 | (uint)color.Green << 8 | color.Blue;
    }

    /// <summary>
    /// Treats a column as empty when at most one row holds a value longer than one character, so a
    /// lone stray value still counts as empty. An index past the last column gives false.
    /// </summary>
    public static bool IsEmptyColumn(this DataTable table, int icol)
    {
        if (icol >= table.Columns.Count)
            return false;
        // Counts cells whose text is empty or a single character; DBNull formats as "" through the
        // interpolation below.
        var countempty = 0;
        for (var i = 0; i < table.Rows.Count; i++)
        {
            var value = $"{table.Rows[i][icol]}";
            if (IsEmpty(value) || value.Length == 1)
                countempty++;
        }

        // Example: 5 rows with 4 blank or one-character cells gives 5 - 4 = 1, so the column is
        // empty. A table with no rows gives 0, which is also empty.
        if (table.Rows.Count - countempty <= 1)
            return true;
        return false;
    }

    public static string ReadEmbeddedResource(string name)
    {
        // The resources are the agent's (process-agent); this library is another assembly, so the
        // loaded assemblies are searched.
        var resourceName = "ProcessAgent." + name;
        // Dynamic assemblies are skipped because GetManifestResourceStream isn't supported on
        // them. The first assembly that holds a resource under the prefixed name wins.
        using (var stream = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetManifestResourceStream(resourceName)).FirstOrDefault(s => s != null)!)
        {
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// Synchronous wrapper: it blocks on the async download, so any failure surfaces as an
    /// AggregateException around the real error.
    /// </summary>
    public static void DownloadFile(this HttpClient client, string url, string filename)
    {
        var uri = new Uri(url);
        DownloadFileTaskAsync(client, uri, filename).Wait();
    }

    public static async Task DownloadFileTaskAsync(this HttpClient client, Uri uri, string FileName)
    {
        using (var s = await client.GetStreamAsync(uri))
        {
            // FileMode.CreateNew throws IOException if the target file already exists, so callers
            // must pass a path that doesn't exist yet.
            using (var fs = new FileStream(FileName, FileMode.CreateNew))
            {
                await s.CopyToAsync(fs);
            }
        }
    }

    /// <summary>
    /// Null until a Python folder has been found or downloaded. It goes back to null on failure so
    /// the next call tries again.
    /// </summary>
    private static string CurrentAutopilotPythonPath = null;

    /// <summary>
    /// Returns the Python folder under Paths.PathRoot. When no python*.dll lies below it, the
    /// method downloads a zip archive and extracts it into PathRoot, which must recreate the
    /// Autopilot\Python tree. Any failure returns defValue.
    /// </summary>
    public static string GetAutopilotPythonPath(string defValue)
    {
        try
        {
            // Once a folder has been set it is returned without checking the disk again.
            if (!string.IsNullOrEmpty(CurrentAutopilotPythonPath))
                return CurrentAutopilotPythonPath;
            // The field is set before the check, so a later successful download or extraction
            // returns this same path without a second check.
            CurrentAutopilotPythonPath = Path.Combine(Paths.PathRoot, "Autopilot", "Python");
            // Any python*.dll anywhere below the folder, in any subfolder, counts as an installed
            // runtime.
            var files = Directory.Exists(CurrentAutopilotPythonPath) ? Directory.GetFiles(CurrentAutopilotPythonPath, "python*.dll", SearchOption.AllDirectories) : null;
            if (files != null && files.Length > 0)
                return CurrentAutopilotPythonPath;
            // The archive goes to a temporary .zip file. Extraction writes into PathRoot, not into
            // the Python folder itself.
            var temppathfile = Paths.GetTempFile(".zip");
            using (var client = new HttpClient())
            {
                DownloadFile(client, "https://downloads.example/AutopilotPython.zip", temppathfile);
            }

            var fz = new FastZip();
            fz.ExtractZip(temppathfile, Paths.PathRoot, null);
            return CurrentAutopilotPythonPath;
        }
        catch
        {
            // Clearing the cache matters: otherwise the early return above would hand out the
            // unverified path on later calls.
            CurrentAutopilotPythonPath = null;
            return defValue;
        }
    }

    public static SKImage ToImage(this SKBitmap bmp)
    {
        return SKImage.FromBitmap(bmp);
    }

    /// <summary>
    /// Returns false with result 0 for null or unparsable text. Commas become dots before an
    /// invariant parse, so "3,5" gives 3.5, but "1,234.5" becomes "1.234.5" and fails.
    /// </summary>
    public static bool ToTryFloat(string? value, out float result)
    {
        result = 0;
        if (value == null) return false;
        value = (value ?? "").Replace(',', '.');
        if (float.TryParse(
                value,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out var temp))
        {
            result = temp;
            return true;
        }

        return false;
    }

    public static int ToInt32(this bool b)
    {
        return b ? 1 : 0;
    }

    public static bool IsNotEmpty(this string str)
    {
        return !string.IsNullOrEmpty(str);
    }

    public static bool IsEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }

    /// <summary>
    /// Truncates to count characters. Shorter text, null and "" come back unchanged; a negative
    /// count reaches Substring and throws.
    /// </summary>
    public static string Limit(this string str, int count)
    {
        if (IsEmpty(str)) return str;
        if (str.Length < count) return str;
        return str.Substring(0, count);
    }

    public static string GetDescription(this Enum en)
    {
        // Looks up the enum member by its ToString name. A combined flags value ("A, B") or an
        // undefined number finds no member, and the method falls back to ToString.
        var memInfo = en.GetType().GetMember(en.ToString());
        if (memInfo != null && memInfo.Length > 0)
        {
            var attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attrs != null && attrs.Length > 0)
                return ((DescriptionAttribute)attrs[0]).Description;
        }

        return en.ToString();
    }

    /// <summary>
    ///     Convert color String to Color value indeed
    /// </summary>
    /// <param name="value">Color String</param>
    /// <returns></returns>
    public static Color ToColor(string value, Color def)
    {
        // Accepts an optional '#' followed by eight hex digits (AARRGGBB) or six (RRGGBB, alpha
        // 255). Example: "#80FF0000" gives alpha 128, red 255, green 0, blue 0. Empty, short or
        // non-hex text throws inside the try and returns def.
        try
        {
            var a = 255;
            var red = 0;
            var green = 0;
            var blue = 0;

            if (value[0] == '#') value = value.Substring(1, value.Length - 1);
            // Any length other than eight reads only the first six digits, and extra digits are
            // ignored.
            if (value.Length == 8)
            {
                a = Convert.ToInt32(value.Substring(0, 2), 16);
                red = Convert.ToInt32(value.Substring(2, 2), 16);
                green = Convert.ToInt32(value.Substring(4, 2), 16);
                blue = Convert.ToInt32(value.Substring(6, 2), 16);
            }
            else
            {
                red = Convert.ToInt32(value.Substring(0, 2), 16);
                green = Convert.ToInt32(value.Substring(2, 2), 16);
                blue = Convert.ToInt32(value.Substring(4, 2), 16);
            }

            return Color.FromArgb(a, red, green, blue);
        }
        catch
        {
            return def;
        }
    }

    /// <summary>
    /// Splits a CSS selector at spaces and '&gt;' characters that lie outside single or double
    /// quotes. Consecutive separators give empty parts: "div &gt; a" gives "div", "", "", "a".
    /// </summary>
    public static string[] SplitCssSelector(string value)
    {
        try
        {
            var parts = new List<string>();
            var startPos = 0;
            bool esc1 = false, esc2 = false;

            for (var i = 0; i < value.Length; i++)
            {
                var c = value[i];
                if (c == ' ' || c == '>')
                    if (!esc1 && !esc2)
                        try
                        {
                            var line = value.Substring(startPos, i - startPos);
                            parts.Add(line);
                            startPos = i + 1;
                        }
                        catch
                        {
                        }

                // The quote state is toggled after the split check, so a quote character itself is
                // never a split point. A quote inside the other kind of quotes also toggles its
                // own flag.
                if (c == '\'') esc1 = !esc1;
                if (c == '"') esc2 = !esc2;
            }

            // Adds the trailing segment when text remains after the last separator. A trailing
            // separator adds no final empty part.
            if (value.Length - startPos > 0)
            {
                var line = value.Substring(startPos, value.Length - startPos);
                parts.Add(line);
            }

            return parts.ToArray();
        }
        catch
        {
            return new string[] { value };
        }
    }

    /// <summary>
    /// Writes "#AARRGGBB" in uppercase hex, the eight-digit form that ToColor reads back.
    /// </summary>
    public static string ToString(Color value)
    {
        var red = value.R.ToString("X2");
        var green = value.G.ToString("X2");
        var blue = value.B.ToString("X2");
        var alpha = value.A.ToString("X2");
        return "#" + alpha + red + green + blue;
    }

    /// <summary>
    /// Returns the text between the first occurrence of text1 and the next text2 after it. Example:
    /// "a&lt;b&gt;c&lt;/b&gt;" with "&lt;b&gt;" and "&lt;/b&gt;" gives "c". A missing marker, or
    /// null input that throws, gives "".
    /// </summary>
    public static string GetSubString(string html, string text1, string text2)
    {
        try
        {
            var start = html.IndexOf(text1);
            if (start < 0) return "";
            // The search for text2 starts after text1, so text2 is never matched inside text1.
            start += text1.Length;
            var end = html.IndexOf(text2, start);
            if (end < 0) return "";
            var line = html.Substring(start, end - start);
            return line;
        }
        catch
        {
        }

        return "";
    }

    /// <summary>
    /// Null gives the -1 failure value, as unparsable text does.
    /// </summary>
    public static int ToInt32(object value)
    {
        if (value == null) return -1;
        return ToInt32(value.ToString());
    }

    /// <summary>
    /// Returns -1 for null or unparsable text, so a real "-1" can't be told apart from a failure.
    /// "true" and "false" in any case map to 1 and 0.
    /// </summary>
    public static int ToInt32(this string? value)
    {
        if (value == null) return -1;
        if (value.ToLower() == "false") value = "0";
        if (value.ToLower() == "true") value = "1";
        // Hex such as "0x1F" becomes "31" here. Other text comes back trimmed and uppercased,
        // which int.TryParse still reads.
        value = HexToDec(value);
        var tmp = 0;
        // int.TryParse uses the current culture with integer style: surrounding whitespace and a
        // leading sign are accepted, decimals and group separators are not.
        if (!int.TryParse(value.ToString(), out tmp))
            return -1;
        return tmp;
    }

    /// <summary>
    /// Null gives -1. Other values go through their ToString text.
    /// </summary>
    public static long ToInt64(object value)
    {
        if (value == null) return -1;
        return ToInt64(value.ToString());
    }

    /// <summary>
    /// Needs non-null text. Unlike ToInt32 and ToLong it does no hex conversion, so "0x10" gives
    /// -1.
    /// </summary>
    public static long ToInt64(string value)
    {
        if (value.ToLower() == "false") value = "0";
        if (value.ToLower() == "true") value = "1";
        long tmp = 0;
        if (!long.TryParse(value, out tmp))
            return -1;
        return tmp;
    }

    /// <summary>
    /// Failure gives 0, not -1, and so does a value outside 0..255: "300" gives 0, and "0xFF"
    /// becomes "255" and gives 255. Needs non-null text.
    /// </summary>
    public static byte ToByte(string value)
    {
        if (value.ToLower() == "false") value = "0";
        if (value.ToLower() == "true") value = "1";
        value = HexToDec(value);
        byte tmp = 0;
        if (!byte.TryParse(value.ToString(), out tmp))
            return 0;
        return tmp;
    }

    /// <summary>
    /// Turns "0x"-prefixed hex into decimal text, case-insensitively. Example: "0x1a" becomes
    /// "0X1A" and then "26".
    /// </summary>
    public static string HexToDec(string value)
    {
        value = value.ToUpper().Trim();
        if (!value.StartsWith("0X")) return value;
        var tmp = 0;
        // Hex parsing into int reads eight digits as two's complement, so "0xFFFFFFFF" gives "-1".
        // More than eight digits fails, and the uppercased text is returned as it is.
        if (!int.TryParse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out tmp))
            return value;
        return tmp.ToString();
    }

    private static string ThisMAC = null;
    private static string ThisIP = null;

    /// <summary>
    /// Returns the address of the first interface that is up, as bare hex digits without
    /// separators. An interface with no hardware address gives "". A found value is kept for the
    /// process's life.
    /// </summary>
    public static string GetMAC()
    {
        if (ThisMAC != null)
            return ThisMAC ?? "";
        try
        {
            // When no interface is up, FirstOrDefault leaves the field null, so the next call
            // looks again.
            ThisMAC = NetworkInterface.GetAllNetworkInterfaces().Where(
                    nic => nic.OperationalStatus == OperationalStatus.Up).Select(
                    nic => nic.GetPhysicalAddress().ToString())
                .FirstOrDefault();
        }
        catch
        {
        }

        return ThisMAC;
    }

    /// <summary>
    /// Keeps the first result. GetLocalIP gives "" rather than null on failure, so even a failed
    /// lookup is kept and never retried.
    /// </summary>
    public static string GetIP()
    {
        if (ThisIP != null)
            return ThisIP ?? "";
        try
        {
            ThisIP = GetLocalIP();
        }
        catch
        {
        }

        return ThisIP ?? "";
    }

    public static string GetLocalIP()
    {
        try
        {
            var localIP = "";
            var tmp = Dns.GetHostAddresses(Dns.GetHostName());
            if (tmp.Length > 0)
                for (var i = 0; i < tmp.Length; i++)
                    if (tmp[i].AddressFamily != AddressFamily.InterNetworkV6)
                    {
                        // Each IPv4 address overwrites the last, so loopback is kept only when
                        // nothing better follows.
                        localIP = tmp[i].ToString();
                        if (localIP != "127.0.0.1" && localIP != "::1") break;
                    }

            return localIP;
        }
        catch
        {
        }

        return "";
    }

    public static bool ValidateIPv4(string ipString)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(ipString))
                return false;

            var splitValues = ipString.Split('.');
            if (splitValues.Length != 4)
                return false;

            byte tempForParsing;

            return splitValues.All(r => byte.TryParse(r, out tempForParsing));
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Fixed 24-hour format whose text sorts in time order, independent of the current culture.
    /// </summary>
    public static string ToString(DateTime dateTime)
    {
        return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// Parses with the current culture. Failure gives new DateTime(0), which equals
    /// DateTime.MinValue.
    /// </summary>
    public static DateTime ToDateTime(String value)
    {
        try
        {
            return DateTime.Parse(value);
        }
        catch
        {
        }

        return new DateTime(0);
    }

    /// <summary>
    /// Empties the folder but keeps the folder itself: top-level files are deleted, then subfolders
    /// recursively. Each failed delete is skipped on its own, so locked items stay behind.
    /// </summary>
    public static void ClearDirectory(string path)
    {
        try
        {
            if (!Directory.Exists(path)) return;
            foreach (var fn in Directory.GetFiles(path))
                try
                {
                    File.Delete(fn);
                }
                catch
                {
                }

            // Subfolders are removed after the files, each with its whole contents.
            foreach (var fn in Directory.GetDirectories(path))
                try
                {
                    Directory.Delete(fn, true);
                }
                catch
                {
                }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Deletes files in every subfolder but keeps the folders and any file whose extension equals
    /// excludeExt.
    /// </summary>
    public static void ClearDirectory(string path, string excludeExt)
    {
        try
        {
            if (!Directory.Exists(path)) return;
            foreach (var fn in Directory.GetFiles(path, "*.*", SearchOption.AllDirectories))
                try
                {
                    // Path.GetExtension includes the dot and the comparison is case-sensitive:
                    // excludeExt ".log" keeps "a.log" but deletes "a.LOG".
                    if (Path.GetExtension(fn) == excludeExt) continue;
                    File.Delete(fn);
                }
                catch
                {
                }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Expands %NAME% tokens and makes relative paths absolute. Paths starting with a double
    /// backslash come back untouched; null becomes "". On any error the text as expanded so far is
    /// returned.
    /// </summary>
    public static string ExpandConstFilePath(string? thispath)
    {
        try
        {
            if (string.IsNullOrEmpty(thispath)) thispath = "";
            if (thispath.StartsWith(@"\\"))
                return thispath;
            if (thispath.Length > 0)
            {
                // \w+ matches letters, digits and underscores only, so a token such as %MY-VAR% is
                // left in place.
                var rx = new Regex(@"\%(\w+)\%");
                foreach (Match m in rx.Matches(thispath))
                    try
                    {
                        var value1 = m.Groups[1].Value;
                        // An environment variable wins. Otherwise the token is read as an
                        // Environment.SpecialFolder name, so %Desktop% becomes the user's desktop
                        // folder.
                        var envVariable = Environment.GetEnvironmentVariable(value1) ??
                                          Environment.GetFolderPath(Parse<Environment.SpecialFolder>(value1));
                        thispath = thispath.Replace(m.Groups[0].Value, envVariable);
                    }
                    catch
                    {
                    }

                // A second character of ':' marks a drive-letter path. Anything else without a
                // leading double backslash is resolved against the current working directory, so
                // "data\a.txt" becomes "<cwd>\data\a.txt". A one-character path throws here and
                // comes back unchanged.
                if (thispath[1] != ':' && !thispath.StartsWith(@"\\"))
                    thispath = Path.GetFullPath(Path.Combine("", thispath));
            }
        }
        catch
        {
        }

        return thispath;
    }


    /// <summary>
    /// Deletes the files that match each wildcard filter anywhere below path and keeps the folders.
    /// A file that fails to delete is skipped, and the next ones are still tried.
    /// </summary>
    public static void ClearFiles(string path, params string[] listFilters)
    {
        if (!Directory.Exists(path)) return;
        try
        {
            foreach (var filter in listFilters)
                foreach (var fn in Directory.GetFiles(path, filter, SearchOption.AllDirectories))
                    try
                    {
                        File.Delete(fn);
                    }
                    catch
                    {
                    }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Any read error gives "", the same result as an empty file.
    /// </summary>
    public static string ToBase64File(this string fileName)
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
    /// count acts as an end index here: the loop runs from index up to count - 1. Example: index 2,
    /// count 5 joins bytes 2, 3 and 4 as "b2,b3,b4". An index past the array stops the loop with
    /// the text built so far.
    /// </summary>
    public static string ToString(byte[] buffer, int index, int count)
    {
        var str = new StringBuilder();
        try
        {
            for (var i = index; i < count; i++)
            {
                if (str.Length > 0)
                    str.Append(",");
                str.Append(buffer[i].ToString());
            }
        }
        catch
        {
        }

        return str.ToString();
    }

    /// <summary>
    /// Like ToTryFloat, but failure and null both give 0 with no success flag.
    /// </summary>
    public static float ToFloat(string value)
    {
        value = (value ?? "").Replace(',', '.');
        if (float.TryParse(
                value,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out var temp))
            return temp;
        return 0;
    }

    /// <summary>
    /// Commas become dots, then an invariant parse. Null and unparsable text give 0.
    /// </summary>
    public static double ToDouble(this string? value)
    {
        value = (value ?? "").Replace(',', '.');
        if (double.TryParse(
                value,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out var temp))
            return temp;
        return 0;
    }

    /// <summary>
    /// Reads "Y_M_D" text into a date at 01:01:01. Parts after the third are ignored.
    /// </summary>
    public static DateTime ToDate(string value)
    {
        try
        {
            var vs = value.Split('_');
            // A bad part turns into -1 through ToInt32, and the DateTime constructor then throws.
            // That case, or fewer than three parts, falls back to 0001-01-01 01:01:01.
            if (vs.Length >= 3)
                return new DateTime(ToInt32(vs[0]), ToInt32(vs[1]), ToInt32(vs[2]), 1, 1, 1);
        }
        catch
        {
        }

        return new DateTime(1, 1, 1, 1, 1, 1);
    }

    /// <summary>
    /// Joins the items by appending the delimiter after each one and then removing the last
    /// character. An empty list gives "".
    /// </summary>
    public static string ToString(string[] list, char deliver)
    {
        var str = new StringBuilder();
        foreach (var t in list) str.Append(t + deliver);
        // Removes the delimiter that follows the last item. When the last item is itself "", the
        // string is still non-empty because of earlier delimiters, so only the delimiter goes.
        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    public static string ToString(byte[] list, char deliver)
    {
        var str = new StringBuilder();
        foreach (var t in list) str.Append(t.ToString() + deliver);
        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    public static string ToString(bool[] list, char deliver)
    {
        var str = new StringBuilder();
        foreach (var t in list) str.Append(t.ToString() + deliver);
        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    public static string ToString(float[] list, char deliver)
    {
        var str = new StringBuilder();
        foreach (var t in list) str.Append(t.ToString() + deliver);
        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    /// <summary>
    /// Joins at most maxcount bytes. count reaches 1 before the first check, so a maxcount of 0 or
    /// less never matches and every byte is written.
    /// </summary>
    public static string ToString(byte[] list, char deliver, int maxcount)
    {
        var str = new StringBuilder();
        var count = 0;
        foreach (var t in list)
        {
            str.Append(t.ToString() + deliver);
            count++;
            if (count == maxcount) break;
        }

        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    public static string ToString(float[] list, char deliver, int maxcount)
    {
        var str = new StringBuilder();
        var count = 0;
        foreach (var t in list)
        {
            str.Append(t.ToString() + deliver);
            count++;
            if (count == maxcount) break;
        }

        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    /// <summary>
    /// Null gives true, while text that bool.TryParse rejects, including "1" and "0", gives false.
    /// "True" and "false" are accepted in any case with surrounding whitespace.
    /// </summary>
    public static bool ToBoolean(this string value)
    {
        if (value == null) return true;
        var tmp = false;
        if (!bool.TryParse(value.ToString(), out tmp))
            return false;
        return tmp;
    }

    /// <summary>
    /// Null is treated as "False", the opposite of the string overload, which returns true for
    /// null.
    /// </summary>
    public static bool ToBoolean(object? valueobj)
    {
        var value = valueobj != null ? valueobj.ToString() : "False";
        var tmp = false;
        if (!bool.TryParse(value.ToString(), out tmp))
            return false;
        return tmp;
    }

    /// <summary>
    /// Strips every '&lt;', '&gt;' and '/' character. Entities and text between tags are kept.
    /// </summary>
    public static string ClearXml(string text)
    {
        return text.Replace("<", "").Replace(">", "").Replace("/", "");
    }

    /// <summary>
    /// Copies the first bufLenght bytes, then drops a leading UTF-8 byte order mark (EF BB BF) if
    /// present. bufLenght must not exceed the buffer length, because the copy happens outside the
    /// try.
    /// </summary>
    public static byte[] RemoveBOM(byte[] bufRead, int bufLenght)
    {
        var tmp = new byte[bufLenght];
        Buffer.BlockCopy(bufRead, 0, tmp, 0, tmp.Length);
        if (tmp.Length < 3)
            return tmp;
        try
        {
            // With fewer than three bytes the method has already returned, so all three indexes
            // exist here.
            if (tmp[0] == 0xEF && tmp[1] == 0xBB && tmp[2] == 0xBF)
            {
                var data = new byte[tmp.Length - 3];
                Buffer.BlockCopy(tmp, 3, data, 0, data.Length);
                return data;
            }
        }
        catch
        {
        }

        return tmp;
    }

    public static DateTime ToDateTime(object value)
    {
        try
        {
            return DateTime.Parse(value.ToString());
        }
        catch
        {
        }

        return new DateTime(0);
    }

    /// <summary>
    /// Empty pieces are dropped, so "a,,b" split on "," gives "a" and "b".
    /// </summary>
    public static string[] ToStringArray(string value, string deliver)
    {
        return value.Split(new[] { deliver }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Returns -1 on failure or when the value is outside the short range. There is no hex support,
    /// and the text must not be null.
    /// </summary>
    public static short ToInt16(string value)
    {
        if (value.ToLower() == "false") value = "0";
        if (value.ToLower() == "true") value = "1";
        short tmp;
        if (!short.TryParse(value, out tmp))
            return -1;
        return tmp;
    }

    /// <summary>
    /// Current-culture parse with no comma-to-dot change, unlike ToFloat. Failure gives 0.
    /// </summary>
    public static float ToSingle(string value)
    {
        float tmp;
        if (!float.TryParse(value, out tmp))
            return 0;
        return tmp;
    }

    /// <summary>
    /// Formats the last 32 characters as a GUID in 8-4-4-4-12 groups. Shorter text comes back as it
    /// is, and null gives null.
    /// </summary>
    public static string GetCLSID(string blockid)
    {
        try
        {
            if (blockid == null)
                return null;
            if (blockid.Length < 32)
                return blockid;
            // Each insert shifts the later positions by one, hence 8, 13, 18, 23. Example:
            // "0123456789abcdef0123456789abcdef" becomes "01234567-89ab-cdef-0123-456789abcdef".
            return blockid.Substring(blockid.Length - 32)
                .Insert(8, "-")
                .Insert(13, "-")
                .Insert(18, "-")
                .Insert(23, "-");
        }
        catch
        {
            return blockid;
        }
    }

    /// <summary>
    /// Reads "x,y". A missing second part throws and gives Point.Empty; a non-numeric part becomes
    /// -1 through ToInt32.
    /// </summary>
    public static Point ToPoint(string value)
    {
        try
        {
            var parts = value.Split(',');
            return new Point(ToInt32(parts[0].Trim()), ToInt32(parts[1].Trim()));
        }
        catch
        {
        }

        return Point.Empty;
    }

    /// <summary>
    /// Reads "width,height" the same way. ToInt32 trims through HexToDec, so spaces around the
    /// numbers are harmless.
    /// </summary>
    public static Size ToSize(string value)
    {
        try
        {
            var parts = value.Split(',');
            return new Size(ToInt32(parts[0]), ToInt32(parts[1]));
        }
        catch
        {
        }

        return Size.Empty;
    }

    /// <summary>
    /// Writes "x,y", the form that ToPoint reads.
    /// </summary>
    public static string ToString(Point value)
    {
        return value.X.ToString() + "," + value.Y;
    }

    public static string ToString(Size value)
    {
        return value.Width.ToString() + "," + value.Height;
    }

    /// <summary>
    /// Removes a fixed set of characters plus the platform's invalid path and file name characters,
    /// the path-list separator and the alternate directory separator. Example: "a:b?.txt" becomes
    /// "ab.txt". Null and "" come back unchanged.
    /// </summary>
    public static string RemoveInvalidFilenameCharacters(this string filename)
    {
        if (!string.IsNullOrEmpty(filename))
        {
            var invalidFilenameChars = new List<char>();
            invalidFilenameChars.AddRange("\"#%&*/:<>?\\{|}~".ToCharArray());
            invalidFilenameChars.AddRange(Path.GetInvalidPathChars());
            invalidFilenameChars.AddRange(Path.GetInvalidFileNameChars());
            // Path.PathSeparator is the separator used in PATH-style lists, not the directory
            // separator.
            invalidFilenameChars.AddRange(new[] { Path.PathSeparator, Path.AltDirectorySeparatorChar });
            var i = 0;
            for (i = 0; i < invalidFilenameChars.Count; i++)
                filename = filename.Replace(invalidFilenameChars[i].ToString(), string.Empty);
        }

        return filename;
    }

    /// <summary>
    /// Decodes at most maxcount bytes with Encoding.Default (UTF-8 on .NET Core and later) and
    /// strips NUL characters, so fixed-size buffers padded with zeros read back as their text.
    /// </summary>
    public static string ToString(byte[] arraydata, int maxcount)
    {
        var len = arraydata.Length < maxcount ? arraydata.Length : maxcount;
        return Encoding.Default.GetString(arraydata, 0, len).Replace("\0", "");
    }

    /// <summary>
    /// Always returns exactly maxcount bytes, padded with zeros. Example: "abc" with 5 gives the
    /// bytes of "abc" followed by two zeros.
    /// </summary>
    public static byte[] ToByteArray(string value, int maxcount)
    {
        var bret = new byte[maxcount];
        var len = value.Length < maxcount ? value.Length : maxcount;
        // Text is cut first by characters and then by bytes, so a multi-byte character at the
        // limit can lose its trailing bytes.
        var bytes = Encoding.Default.GetBytes(value.Substring(0, len));
        Array.Copy(bytes, bret, Math.Min(bytes.Length, maxcount));
        return bret;
    }

    /// <summary>
    /// Empty parts are skipped: "1,,2" gives two bytes. Each part goes through ToByte, so bad parts
    /// become 0.
    /// </summary>
    public static byte[] ToByteArray(string value, char deliver)
    {
        var bret = new List<byte>();
        foreach (var part in value.Split(deliver))
            if (part.Length > 0)
                bret.Add(ToByte(part));
        return bret.ToArray();
    }

    public static bool[] ToBooleanArray(string value, char deliver)
    {
        var bret = new List<bool>();
        foreach (var part in value.Split(deliver))
            if (part.Length > 0)
                bret.Add(ToBoolean(part));
        return bret.ToArray();
    }

    public static float[] ToFloatArray(string value, char deliver)
    {
        var bret = new List<float>();
        foreach (var part in value.Split(deliver))
            if (part.Length > 0)
                bret.Add(ToFloat(part));
        return bret.ToArray();
    }

    public static int[] ToInt32Array(string value, char deliver)
    {
        var bret = new List<int>();
        foreach (var part in value.Split(deliver))
            if (part.Length > 0)
                bret.Add(ToInt32(part));
        return bret.ToArray();
    }

    public static short[] ToInt16Array(string value, char deliver)
    {
        var bret = new List<short>();
        foreach (var part in value.Split(deliver))
            if (part.Length > 0)
                bret.Add(ToInt16(part));
        return bret.ToArray();
    }

    /// <summary>
    /// Sets every element to "". The array must already be allocated.
    /// </summary>
    public static void Initialize(ref string[] array)
    {
        var rows = array.GetLength(0);
        for (var i = 0; i < rows; i++) array[i] = "";
    }

    public static void Initialize(ref string[,] array)
    {
        var rows = array.GetLength(0);
        var cols = array.GetLength(1);
        for (var i = 0; i < rows; i++)
        for (var j = 0; j < cols; j++)
            array[i, j] = "";
    }

    //--------------------------------------------
    //-- methods that for work with data gathering
    //--------------------------------------------
    public static bool MergeDataTables(ref DataTable resultTable, DataTable pageTable)
    {
        try
        {
            // When the column counts differ, all of pageTable's column names are added. A name
            // that already exists throws DuplicateNameException, which lands in the catch and
            // returns true.
            if (resultTable.Columns.Count != pageTable.Columns.Count)
                for (var i = 0; i < pageTable.Columns.Count; i++)
                    resultTable.Columns.Add(pageTable.Columns[i].ColumnName);

            var countcopy = 0;
            for (var i = 0; i < pageTable.Rows.Count; i++)
            {
                var find = false;
                // Rows are compared by the text of all their cells joined together, and every page
                // row is checked against every result row.
                var value = pageTable.Rows[i].ToEqualString();
                foreach (DataRow checkrow in resultTable.Rows)
                    if (value == checkrow.ToEqualString())
                    {
                        find = true;
                        break;
                    }

                // Rows added earlier in this loop are in resultTable too, so a second identical
                // row within the same page counts as a copy.
                if (find)
                {
                    countcopy++;
                }
                else
                {
                    var item = pageTable.Rows[i];
                    resultTable.Rows.Add(item.ItemArray);
                }
            }

            if (countcopy == pageTable.Rows.Count)
                return true;
            return false;
        }
        catch
        {
            // Any failure reports true, the same as a page with nothing new.
            return true;
        }
    }

    /// <summary>
    ///     Получить ссылку на соседний элемент
    /// </summary>
    /// <param name="rects"></param>
    /// <param name="currect"></param>
    /// <param name="dX"></param>
    /// <param name="dY"></param>
    /// <returns></returns>
    public static CaptureCVRect? GetItem(this List<CaptureCVRect> rects, CaptureCVRect currect, int dX, int dY)
    {
        // Only the sign of dX and dY matters, and dX is checked first; both zero gives null. Any
        // rectangle equal to currect, including currect itself, is skipped. Among the candidates
        // the smallest gap wins, and on a tie the first found stays.
        try
        {
            if (dX < 0)
            {
                CaptureCVRect resultItem = null;
                double dlt = int.MaxValue;
                foreach (var item in rects)
                {
                    if (currect.Rect.Equals(item.Rect)) continue;
                    // Leftward candidates lie wholly left of currect, with tops within 4 px.
                    // Example: currect.Left 100 and item.Right 90 with tops 2 px apart gives a gap
                    // of 10.
                    if (currect.Rect.Left > item.Rect.Right && Math.Abs(currect.Rect.Top - item.Rect.Top) < 5)
                        if (dlt > currect.Rect.Left - item.Rect.Right)
                        {
                            dlt = currect.Rect.Left - item.Rect.Right;
                            resultItem = item;
                        }
                }

                return resultItem;
            }

            if (dX > 0)
            {
                CaptureCVRect resultItem = null;
                double dlt = int.MaxValue;
                foreach (var item in rects)
                {
                    if (currect.Rect.Equals(item.Rect)) continue;
                    if (currect.Rect.Right < item.Rect.Left && Math.Abs(currect.Rect.Top - item.Rect.Top) < 5)
                        if (dlt > item.Rect.Left - currect.Rect.Right)
                        {
                            dlt = item.Rect.Left - currect.Rect.Right;
                            resultItem = item;
                        }
                }

                return resultItem;
            }

            if (dY < 0)
            {
                CaptureCVRect resultItem = null;
                double dlt = int.MaxValue;
                foreach (var item in rects)
                {
                    if (currect.Rect.Equals(item.Rect)) continue;
                    // Upward candidates lie wholly above currect and share the left or the right
                    // edge within 4 px; the downward branch mirrors this.
                    if (currect.Rect.Top > item.Rect.Bottom)
                        if (Math.Abs(currect.Rect.Left - item.Rect.Left) < 5 ||
                            Math.Abs(currect.Rect.Right - item.Rect.Right) < 5)
                            if (dlt > currect.Rect.Top - item.Rect.Bottom)
                            {
                                dlt = currect.Rect.Top - item.Rect.Bottom;
                                resultItem = item;
                            }
                }

                return resultItem;
            }

            if (dY > 0)
            {
                CaptureCVRect resultItem = null;
                double dlt = int.MaxValue;
                foreach (var item in rects)
                {
                    if (currect.Rect.Equals(item.Rect)) continue;
                    if (currect.Rect.Bottom < item.Rect.Top)
                        if (Math.Abs(currect.Rect.Left - item.Rect.Left) < 5 ||
                            Math.Abs(currect.Rect.Right - item.Rect.Right) < 5)
                            if (dlt > item.Rect.Top - currect.Rect.Bottom)
                            {
                                dlt = item.Rect.Top - currect.Rect.Bottom;
                                resultItem = item;
                            }
                }

                return resultItem;
            }
        }
        catch
        {
        }

        return null;
    }



    /// <summary>
    ///     преобразуем грид во что-то одно для сравнения
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    public static string ToEqualString(this DataRow row)
    {
        var str = new StringBuilder();
        // Joins each cell's text in column order with no separator; DBNull gives "".
        foreach (var item in row.ItemArray) str.Append($"{item}");
        return str.ToString();
    }

    /// <summary>
    /// Known column headings that GetColumnNameAsEnum looks for at the end of cell text. The first
    /// heading in this order whose " "-prefixed form ends the cell wins, so a longer heading must
    /// come before a shorter one that ends it.
    /// </summary>
    private static string[] ColumnName1CEnum =
    {
        "N", "Номенклатура", "Количество", "Цена", "Сумма", "% НДС", "Счет НДС", "НДС", "Всего", "Счет учета",
        "Номер ГТД", "Страна происхождения", "Договор комитента", "Комитент", "Счет расчетов"
    };

    /// <summary>
    /// Finds which known heading ends the first row's cell in column icol, then cuts that heading
    /// and anything after it out of every row's cell. It returns the heading, or "" when the first
    /// row ends with none.
    /// </summary>
    public static string GetColumnNameAsEnum(ref DataTable table, int icol)
    {
        try
        {
            var colname = "";
            for (var i = 0; i < table.Rows.Count; i++)
            {
                var value = $"{table.Rows[i].ItemArray[icol]}";
                // The heading is chosen from row 0 only; later rows just have it removed.
                if (colname.Length == 0)
                    for (var j = 0; j < ColumnName1CEnum.Length; j++)
                    {
                        var val = " " + ColumnName1CEnum[j];
                        if (value.EndsWith(val))
                        {
                            colname = ColumnName1CEnum[j];
                            break;
                        }
                    }

                // Stops at once when row 0 matched no heading, leaving the table untouched.
                if (colname.Length == 0) break;
                // Uses the last occurrence, so earlier words in the cell are kept. Example:
                // "125.00 Цена" gives the heading "Цена" and the cell "125.00". Rows without the
                // heading stay as they are.
                var j0 = value.LastIndexOf(" " + colname);
                if (j0 >= 0)
                {
                    value = value.Substring(0, j0).Trim();
                    table.Rows[i].SetField(icol, value);
                }
            }

            return colname;
        }
        catch
        {
        }

        return "";
    }

    /// <summary>
    /// Cuts each cell at the last case-insensitive occurrence of columnName, keeping the trimmed
    /// text before it. Example: "5 qty" with "Qty" becomes "5".
    /// </summary>
    public static void RemoveColumnName(ref DataTable table, int icol, string columnName)
    {
        try
        {
            columnName = columnName.ToLower();
            for (var i = 0; i < table.Rows.Count; i++)
            {
                var value = $"{table.Rows[i].ItemArray[icol]}";
                var j0 = value.ToLower().LastIndexOf(columnName);
                // Requires a position above 0, so a cell that starts with the name is left whole.
                if (j0 > 0)
                {
                    value = value.Substring(0, j0).Trim();
                    table.Rows[i].SetField(icol, value);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Holds one cell's text as space-separated words, so GetColumnName can remove shared trailing
    /// words one at a time.
    /// </summary>
    public class GetColumnNameRow
    {
        private string Value = "";

        /// <summary>
        /// Consecutive spaces produce empty words, which makes Last() return "" at such a point.
        /// </summary>
        private List<string> SubStr = new List<string>();

        public GetColumnNameRow(string v)
        {
            Value = v;
            SubStr.AddRange(Value.Split(' '));
        }

        public string GetValue()
        {
            return string.Join(" ", SubStr).Trim();
        }

        public string Last()
        {
            if (SubStr.Count == 0)
                return "";
            return SubStr.Last();
        }

        public void LastRemove()
        {
            if (SubStr.Count == 0)
                return;
            SubStr.RemoveAt(SubStr.Count - 1);
        }
    }

    /// <summary>
    /// Pulls out the trailing words shared by every row in column icol and returns them as the
    /// heading. Example: "5 kg Weight" and "7 kg Weight" give "kg Weight", and the cells become "5"
    /// and "7". Fewer than two rows gives "".
    /// </summary>
    public static string GetColumnName(ref DataTable table, int icol)
    {
        try
        {
            var sb = new StringBuilder();
            if (table.Rows.Count < 2) return "";
            var list = new List<GetColumnNameRow>();
            for (var i = 0; i < table.Rows.Count; i++) list.Add(new GetColumnNameRow($"{table.Rows[i].ItemArray[icol]}"));
            // Each pass compares the last remaining word of all rows. It stops when they differ or
            // when the first row has no words left.
            while (true)
            {
                var hasOne = true;
                var check = list[0].Last();
                if (check.Length == 0)
                {
                    hasOne = false;
                    break;
                }

                for (var i = 1; i < table.Rows.Count; i++)
                    if (list[i].Last() != list[i - 1].Last())
                    {
                        hasOne = false;
                        break;
                    }

                if (!hasOne || check.Length <= 0) break;
                sb.Insert(0, " ");
                sb.Insert(0, check);
                for (var i = 0; i < table.Rows.Count; i++) list[i].LastRemove();
            }

            // Cells are always written back, even when nothing was removed, so each ends up
            // trimmed.
            for (var i = 0; i < table.Rows.Count; i++) table.Rows[i].SetField(icol, list[i].GetValue());

            return sb.ToString().Trim();
        }
        catch
        {
        }

        return "";
    }

    /// <summary>
    /// Enum.Parse is case-sensitive and accepts numeric text, so "3" gives value 3 even when no
    /// member has it. A failure, or a T that isn't an enum, gives default(T).
    /// </summary>
    public static T Parse<T>(this string value)
    {
        try
        {
            return (T)Enum.Parse(typeof(T), value);
        }
        catch
        {
            return default;
        }
    }

    public static string ToString(double[] list, char deliver)
    {
        var str = new StringBuilder();
        foreach (var t in list)
        {
            // Each value is narrowed to float before formatting, so about seven significant digits
            // remain: 0.1234567891 prints as "0.12345679".
            var ft = (float)t;
            str.Append(ft.ToString() + deliver);
        }

        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    /// <summary>
    /// The licence server's replies are encoded by the product; their decoding is not part of this
    /// build, so a reply is never read (the caller reports the server error).
    /// </summary>
    public static string XorProcessed(string text, string key)
    {
        throw new NotSupportedException("The licence server's reply can't be read here.");
    }

    /// <summary>
    /// Encodes the UTF-8 bytes of the text. Null throws, since there is no try here.
    /// </summary>
    public static string ToBase64(this string value)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
    }

    /// <summary>
    /// Text that isn't valid Base64 comes back unchanged, so plain text passes through. Text that
    /// happens to be valid Base64, such as any four letters, is decoded.
    /// </summary>
    public static string FromBase64(this string value)
    {
        try
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
        catch
        {
        }

        return value;
    }

    /// <summary>
    /// Invalid Base64 or a write error leaves no file and reports nothing.
    /// </summary>
    public static void FromBase64ToFile(string value, string filename)
    {
        try
        {
            var val = Convert.FromBase64String(value);
            File.WriteAllBytes(filename, val);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Unlike the string overload, null or any failure gives "".
    /// </summary>
    public static string ToBase64(object value)
    {
        try
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value.ToString()));
        }
        catch
        {
        }

        return "";
    }

    /// <summary>
    /// Failure gives "" here, while the string overload returns the input.
    /// </summary>
    public static string FromBase64(object value)
    {
        try
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value.ToString()));
        }
        catch
        {
        }

        return "";
    }

    public static string ToString(short[] list, char deliver, int maxcount)
    {
        var str = new StringBuilder();
        var count = 0;
        foreach (var t in list)
        {
            str.Append(t.ToString() + deliver);
            count++;
            if (count == maxcount) break;
        }

        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    public static string ToString(int[] list, char deliver, int maxcount)
    {
        var str = new StringBuilder();
        var count = 0;
        foreach (var t in list)
        {
            str.Append(t.ToString() + deliver);
            count++;
            if (count == maxcount) break;
        }

        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    public static int Proporcien(int x1, int x, int x2, int y1, int y2)
    {
        var lx = x2 - x1;
        var lx2 = x - x1;
        // Integer arithmetic throughout. A zero-width source range returns y1 instead of dividing
        // by zero.
        if (lx == 0) return y1;
        return (y2 - y1) * (lx2 / lx) + y1;
    }

    /// <summary>
    /// Maps x from [x1, x2] onto [y1, y2]. Example: 0, 5, 10, 0, 100 gives 50. x outside the range
    /// extrapolates.
    /// </summary>
    public static double Proporcien(double x1, double x, double x2, double y1, double y2)
    {
        try
        {
            var lx = x2 - x1;
            var lx2 = x - x1;
            // Double division by zero wouldn't throw, so this check is what keeps a zero-width
            // range at y1.
            if (lx == 0) return y1;
            return (y2 - y1) * (lx2 / lx) + y1;
        }
        catch
        {
        }

        return y1;
    }

    /// <summary>
    /// amount is not clamped: 0 gives value1, 1 gives value2, 2 extrapolates. Example: 10, 20, 0.25
    /// gives 12.5.
    /// </summary>
    public static float Lerp(float value1, float value2, float amount)
    {
        return value1 + (value2 - value1) * amount;
    }

    public static string ToString(object obj)
    {
        if (obj == null) return "";
        return obj.ToString();
    }

    /// <summary>
    /// Writes "left;top;width;height", the form that ToRectangle reads.
    /// </summary>
    public static string ToStringRect(Rectangle obj)
    {
        return $"{obj.Left};{obj.Top};{obj.Width};{obj.Height}";
    }

    /// <summary>
    /// Fewer than four parts throws and gives Rectangle.Empty; bad numbers become -1 through
    /// ToInt32.
    /// </summary>
    public static Rectangle ToRectangle(this string value)
    {
        try
        {
            var parts = value.Split(';');
            return new Rectangle(
                ToInt32(parts[0].Trim()),
                ToInt32(parts[1].Trim()),
                ToInt32(parts[2].Trim()),
                ToInt32(parts[3].Trim()));
        }
        catch
        {
        }

        return Rectangle.Empty;
    }

    public static long ToLong(string value)
    {
        if (value.ToLower() == "false") value = "0";
        if (value.ToLower() == "true") value = "1";
        // HexToDec parses into an int, so hex beyond the int range stays as text and gives -1;
        // "0x10" gives 16.
        value = HexToDec(value);
        long tmp;
        if (!long.TryParse(value.ToString(), out tmp))
            return -1;
        return tmp;
    }

    /// <summary>
    /// Encodes the text as UTF-8 and decodes those bytes with Encoding.Default; ToUtf8 does the
    /// reverse.
    /// </summary>
    public static string ToAnsi(string fileName)
    {
        return Encoding.Default.GetString(Encoding.UTF8.GetBytes(fileName));
    }

    public static string ToUtf8(string fileName)
    {
        return Encoding.UTF8.GetString(Encoding.Default.GetBytes(fileName));
    }

    /// <summary>
    /// Lowercase hex digits of a new GUID, without hyphens, truncated to count. The default gives
    /// all 32; more than 32 throws.
    /// </summary>
    public static string GetUniqueId(int count = 32)
    {
        var uid = Guid.NewGuid().ToString();
        return uid.ToLower().Replace("-", "").Substring(0, count);
    }

    /// <summary>
    /// Copies the files, overwriting existing ones, and with copySubDirs recurses into each
    /// subfolder with the same flag. A file that fails to copy is skipped.
    /// </summary>
    public static void DirectoryCopy(string sourceDirName, string destDirName,
        bool copySubDirs)
    {
        var dir = new DirectoryInfo(sourceDirName);
        var dirs = dir.GetDirectories();

        if (!dir.Exists)
            return;

        if (!Directory.Exists(destDirName))
            Directory.CreateDirectory(destDirName);
        var files = dir.GetFiles();
        foreach (var file in files)
            try
            {
                var temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, true);
            }
            catch
            {
            }

        // Subfolders are listed once, before any copying, so a target created inside the source
        // isn't copied into itself.
        if (copySubDirs)
            foreach (var subdir in dirs)
            {
                var temppath = Path.Combine(destDirName, subdir.Name);
                DirectoryCopy(subdir.FullName, temppath, copySubDirs);
            }
    }

    /// <summary>
    /// Puts a backtick, the PowerShell escape character, before each double quote and dollar sign.
    /// Example: say "hi" $x becomes say `"hi`" `$x. Null and "" come back unchanged.
    /// </summary>
    public static string EscapeTextPS(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        text = EscapeSymbolPS(text, '\"', '`');
        text = EscapeSymbolPS(text, '$', '`');
        return text;
    }

    /// <summary>
    /// Inserts v2 before each v1 that isn't already preceded by v2.
    /// </summary>
    public static string EscapeSymbolPS(string text, char v1, char v2)
    {
        var startPos = text.IndexOf(v1);

        while (startPos >= 0 && startPos < text.Length)
        {
            if (startPos == 0)
            {
                text = text.Insert(0, v2.ToString());
                startPos += 2;
            }
            else
            {
                // A v1 already preceded by v2 is taken as escaped and left alone, which also keeps
                // a second call from doubling the escape.
                if (text[startPos - 1] != v2)
                {
                    text = text.Insert(startPos, v2.ToString());
                    // Skips the inserted escape and the character itself, so the next search
                    // starts after this pair.
                    startPos += 2;
                }
                else
                {
                    startPos++;
                }
            }

            startPos = text.IndexOf(v1, startPos);
        }

        return text;
    }

    /// <summary>
    /// Recursive delete of the folder and its contents; any failure is ignored.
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
    /// Returns the inner text of the first "result" element anywhere below the document node, or ""
    /// when the document is null or has no such element.
    /// </summary>
    public static string GetResultDocument(XmlDocument document)
    {
        if (document == null) return "";
        var result = document.SelectSingleNode(".//result");
        if (result == null)
            return "";
        return result.InnerText;
    }

    public static string ToString(List<string> list, char deliver)
    {
        var str = new StringBuilder();
        foreach (var t in list) str.Append(t + deliver);
        if (str.Length > 0)
            str.Remove(str.Length - 1, 1);
        return str.ToString();
    }

    /// <summary>
    /// Logs the database error text through the optional static WriteLog delegate, then forces a
    /// full garbage collection.
    /// </summary>
    public static void MessageErrorSQL(Error error)
    {
        Error.WriteLog?.Invoke("Ошибка базы данных." + Environment.NewLine + error.Value);
        GC.Collect();
    }

    /// <summary>
    /// Returns only the host part of an absolute URL, without scheme, port or path. A relative or
    /// malformed URL gives "!unknown!".
    /// </summary>
    public static string GetDomain(string url)
    {
        try
        {
            var uri = new Uri(url);
            return uri.Host;
        }
        catch
        {
        }

        return "!unknown!";
    }

    /// <summary>
    /// Sends one HTML message using the sender and SMTP settings reloaded from the robot settings
    /// on each call. It returns false when the sender, server or port setting is empty, or when
    /// anything fails.
    /// </summary>
    public static bool SendEMail(string mailTo, string mailSubject, string mailBody)
    {
        try
        {
            // The robot settings, as the program loaded them at its start.
            var cSetting = new ClassSetting();
            cSetting.LoadRobotSetting();
            var mailFrom = cSetting.GetString("SendEmail", "");
            var smtpServer = cSetting.GetString("SMTPServer", "");
            var smtpPort = cSetting.GetString("SMTPPort", "465");
            var smtpLogin = cSetting.GetString("SMTPLogin", "");
            var smtpPassword = cSetting.GetString("SMTPPassword", "");
            var smtpIsSsl = cSetting.GetBoolean("SMTPEnableSsl", false);

            if (mailFrom.Length == 0 || smtpServer.Length == 0 || smtpPort.Length == 0) return false;

            // This callback is process-wide and stays in place for every later ServicePointManager
            // connection.
            ServicePointManager.ServerCertificateValidationCallback = RemoteServerCertificateValidationCallback;
            var message = new System.Net.Mail.MailMessage();
            message.From = new System.Net.Mail.MailAddress(mailFrom);
            message.To.Add(new System.Net.Mail.MailAddress(mailTo));
            message.Subject = mailSubject;
            message.Body = mailBody;
            message.IsBodyHtml = true;
            var client = new System.Net.Mail.SmtpClient
            {
                Host = smtpServer,
                Port = 25,
                EnableSsl = smtpIsSsl,
                Credentials = new NetworkCredential(smtpLogin, smtpPassword),
                DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network
            };
            client.Send(message);
            message.Dispose();
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Accepts a certificate only when validation reported no policy errors.
    /// </summary>
    private static bool RemoteServerCertificateValidationCallback(object sender, X509Certificate? certificate,
        System.Security.Cryptography.X509Certificates.X509Chain? chain,
        System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }

    /// <summary>
    /// Asks every process whose name matches the file name without its extension to close, polling
    /// every 200 ms. It returns only once no process of that name remains.
    /// </summary>
    public static void WaitCloseProgram(string filename)
    {
        var filenameonly = Path.GetFileNameWithoutExtension(filename);
        while (Process.GetProcessesByName(filenameonly).Length > 0)
        {
            foreach (var pr in Process.GetProcessesByName(filenameonly))
                if (OperatingSystem.IsWindows()) CloseWindow(pr.MainWindowHandle); else pr.Kill();
            Thread.Sleep(200);
        }
    }

    /// <summary>
    /// Splits an XPath selector at '/' characters outside quotes. A leading "//" gives two empty
    /// parts: "//div/a" gives "", "", "div", "a".
    /// </summary>
    public static string[] SplitXpathSelector(string selector)
    {
        try
        {
            var parts = new List<string>();
            var startPos = 0;
            bool esc1 = false, esc2 = false;

            for (var i = 0; i < selector.Length; i++)
            {
                var c = selector[i];
                if (c == '/')
                {
                    if (!esc1 && !esc2)
                        try
                        {
                            var line = selector.Substring(startPos, i - startPos);
                            parts.Add(line);
                            startPos = i + 1;
                        }
                        catch
                        {
                        }
                }

                if (c == '\'') esc1 = !esc1;
                if (c == '"') esc2 = !esc2;
            }

            if (selector.Length - startPos > 0)
            {
                var line = selector.Substring(startPos, selector.Length - startPos);
                parts.Add(line);
            }

            return parts.ToArray();
        }
        catch
        {
            return new string[] { selector };
        }
    }

    /// <summary>
    /// Checks for a running process whose name is the file name without its extension.
    /// </summary>
    public static bool ExistsProgram(string filename)
    {
        var filenameonly = Path.GetFileNameWithoutExtension(filename);
        var prs = Process.GetProcessesByName(filenameonly);
        return prs.Length != 0;
    }

    //! Закрыть окно по его HWND
    private static uint WM_CLOSE = 0x0010;

    /// <summary>
    /// Sends WM_CLOSE and waits until the window has handled it. The window may still choose to
    /// stay open.
    /// </summary>
    public static void CloseWindow(IntPtr hWindow)
    {
        SendMessage(hWindow, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>
    /// Integer halves truncate: a rectangle at (10, 10) sized 5 by 5 gives (12, 12).
    /// </summary>
    public static Point Center(this Rectangle r)
    {
        try
        {
            var x = r.X + r.Width / 2;
            var y = r.Y + r.Height / 2;
            var p = new Point(x, y);
            return p;
        }
        catch
        {
        }

        return Point.Empty;
    }

    /// <summary>
    /// Seconds since 1970-01-01. No time zone conversion is done, so the caller must pass a UTC
    /// value to get a standard timestamp. Fractions are truncated toward zero.
    /// </summary>
    public static long ToUnixTimestamp(this DateTime d)
    {
        var epoch = new DateTime(1970, 1, 1, 0, 0, 0);
        var delta = (long)(d - epoch).TotalSeconds;
        return delta;
    }

    /// <summary>
    /// HTML-encodes the text twice, so "&lt;" becomes "&amp;lt;" and then "&amp;amp;lt;".
    /// </summary>
    public static string _shild(string value)
    {
        value = System.Web.HttpUtility.HtmlEncode(System.Web.HttpUtility.HtmlEncode(value));
        return value;
    }

    public static int GetCount(this string str, char match)
    {
        var count = 0;
        foreach (var chat in str)
            if (chat == match)
                count++;
        return count;
    }

    /// <summary>
    /// Counts letters and digits, not words: "ab 12" gives 4.
    /// </summary>
    public static int GetCountTokens(this string str)
    {
        var count = 0;
        foreach (var chat in str)
            if (char.IsLetterOrDigit(chat))
                count++;
        return count;
    }

    /// <summary>
    /// The text is hashed as its Encoding.Default bytes, so the same text under another encoding
    /// gives a different hash.
    /// </summary>
    public static string ToMD5(string original)
    {
        using (var md5 = System.Security.Cryptography.MD5.Create())
        {
            var originalBytes = Encoding.Default.GetBytes(original);
            var encodedBytes = md5.ComputeHash(originalBytes);
            // BitConverter writes uppercase hex pairs joined by hyphens; removing them leaves 32
            // uppercase characters.
            return BitConverter.ToString(encodedBytes).Replace("-", "");
        }
    }

    public static string ToMD5(byte[] originalBytes)
    {
        using (var md5 = System.Security.Cryptography.MD5.Create())
        {
            var encodedBytes = md5.ComputeHash(originalBytes);
            return BitConverter.ToString(encodedBytes).Replace("-", "");
        }
    }

    /// <summary>
    /// With wait, it first gives matching processes up to 5 seconds to exit by themselves. Then it
    /// kills those running under the same user SID as this process, repeating for up to 10 seconds.
    /// Errors are logged only when the Paths test flag is set.
    /// </summary>
    public static void KillProcess(string processName, bool wait)
    {
        try
        {
            var pp = global::Helpers.SystemInformation.GetProcessesByName(processName);
            // pp is refreshed every 100 ms, so the loop ends as soon as no process of that name
            // remains.
            if (wait)
            {
                var maxTimeWait = 5000;
                var st = Stopwatch.StartNew();
                while (true)
                {
                    if (pp.Length == 0)
                    {
                        st.Stop();
                        break;
                    }

                    if (st.Elapsed.TotalMilliseconds > maxTimeWait)
                        break;

                    Thread.Sleep(100);
                    pp = global::Helpers.SystemInformation.GetProcessesByName(processName);
                }

                st.Stop();
            }

            //Need kill
            {
                var maxTimeKill = 10000;
                var stk = Stopwatch.StartNew();
                while (pp.Length > 0)
                {
                    var foundSID = false;
                    foreach (var pr in pp)
                        try
                        {
                            // Only processes whose SID matches this process's SID are killed;
                            // those of other users are left running.
                            if (global::Helpers.SystemInformation.GetProcSID(pr.Id) == global::Helpers.SystemInformation.GetProcSID(Process.GetCurrentProcess().Id))
                            {
                                foundSID = true;
                                pr.Kill();
                            }
                        }
                        catch
                        {
                        }

                    // When every remaining process belongs to another user there is nothing more
                    // to kill, so the loop ends early.
                    if (!foundSID) break;
                    if (stk.Elapsed.TotalMilliseconds > maxTimeKill)
                        break;

                    Thread.Sleep(100);
                    pp = global::Helpers.SystemInformation.GetProcessesByName(processName);
                }
            }
        }
        catch (Exception ex)
        {
            if (Paths.IsLorrotixTest) Error.Log(ex);
        }
    }

    /// <summary>
    /// Replaces every occurrence using the given comparison. Null str or oldValue throws, an empty
    /// oldValue throws, an empty str comes back as it is, and a null newValue acts as "".
    /// </summary>
    public static string Replace(this string str, string oldValue, string newValue, StringComparison comparisonType)
    {
        if (str == null) throw new ArgumentNullException(nameof(str));
        if (str.Length == 0) return str;

        if (oldValue == null) throw new ArgumentNullException(nameof(oldValue));
        if (oldValue.Length == 0) throw new ArgumentException("String cannot be of zero length.");

        var sb = new StringBuilder(str.Length);

        int foundAt;
        var startSearchFromIndex = 0;

        var newValueIsEmpty = string.IsNullOrEmpty(newValue);

        // Example: "Hello hello", "hello" → "x", OrdinalIgnoreCase. The first match at 0 appends
        // "x" and moves to 5. The match at 6 appends " " and "x" and reaches the end, giving "x
        // x".
        while ((foundAt = str.IndexOf(oldValue, startSearchFromIndex, comparisonType)) != -1)
        {
            var charsUntilReplacment = foundAt - startSearchFromIndex;
            var isFirstSubstring = charsUntilReplacment == 0;

            if (!isFirstSubstring)
                sb.Append(str, startSearchFromIndex, charsUntilReplacment);

            if (!newValueIsEmpty) sb.Append(newValue);

            // The search resumes after the replaced text, so matches never overlap and replacement
            // text is never searched again.
            startSearchFromIndex = foundAt + oldValue.Length;
            if (startSearchFromIndex == str.Length)
                return sb.ToString();
        }

        var charsUntilEnd = str.Length - startSearchFromIndex;
        sb.Append(str, startSearchFromIndex, charsUntilEnd);
        return sb.ToString();
    }

    /// <summary>
    /// Captures the screen into a temporary .png file and returns its path. Failure is logged and
    /// gives "".
    /// </summary>
    public static string SaveDesktop()
    {
        try
        {
            var filename = ClassPath.GetTempFile(".png");
            using (var bitmap = global::Helpers.SystemInformation.CaptureScreen())
            {
                bitmap.Save(filename, 100);
            }

            return filename;
        }
        catch (Exception e)
        {
            Error.Log(e);
            return "";
        }
    }

    /// <summary>
    /// Turns any enumerable of Key/Value pairs, such as a Hashtable or Dictionary, into a compact
    /// JSON object whose values are all strings. Example: key a with value 1 gives {"a":"1"}. A
    /// later duplicate key overwrites an earlier one; a failing entry is skipped.
    /// </summary>
    public static string HashtableDictionary2Json(object parameters)
    {
        try
        {
            dynamic jarr = new JObject();
            foreach (dynamic line in (dynamic)parameters)
                try
                {
                    string name = $"{line.Key}", value = $"{line.Value}";
                    jarr[name ?? ""] = value;
                }
                catch
                {
                }

            return jarr.ToString(Newtonsoft.Json.Formatting.None);
        }
        catch
        {
        }

        return string.Empty;
    }

    /// <summary>
    /// Drops the extension only when it equals ext, ignoring case. ext must include the dot:
    /// "dir/Flow.XML" with ".xml" gives "Flow". Null gives null.
    /// </summary>
    public static string GetNameWithoutExtension(string diagramName, string ext)
    {
        ext = ext.ToLower();
        diagramName = Path.GetFileName(diagramName);
        var temp = (diagramName ?? "").ToLower();
        if (string.IsNullOrEmpty(temp))
            return diagramName;
        if (Path.GetExtension(temp) == ext)
            return Path.GetFileNameWithoutExtension(diagramName);
        return diagramName;
    }

    /// <summary>
    /// Keeps the backups next to the original file, with the same extension.
    /// </summary>
    public static void SaveBackup(string fileName)
    {
        SaveBackup(Path.GetDirectoryName(fileName), fileName, Path.GetExtension(fileName));
    }

    /// <summary>
    /// Copies fileName to "name [n].ext" in backupPath, using the first free n from 1 to 10. When
    /// all ten exist, [1] is dropped, [2]..[10] move down one place, and the new copy goes to [10].
    /// </summary>
    public static void SaveBackup(string backupPath, string fileName, string _ext)
    {
        try
        {
            if (!File.Exists(fileName)) return;

            // The extension may be given with or without its dot.
            _ext = _ext.TrimStart('.');

            var fine = 1;
            var fff = Path.Combine(backupPath, Path.GetFileNameWithoutExtension(fileName) + $" [{fine}].{_ext}");
            while (File.Exists(fff))
            {
                // fff lags one number behind fine, so at this point [1]..[10] all exist and fff
                // names [10].
                if (fine > 10)
                {
                    // Moving upward from f = 2 frees [10] after its file has moved to [9], and the
                    // copy below then fills it.
                    for (var f = 2; f <= 10; f++)
                        try
                        {
                            var ff11 =
                                Path.Combine(backupPath, Path.GetFileNameWithoutExtension(fileName) + $" [{f - 1}].{_ext}");
                            var ff = Path.Combine(backupPath, Path.GetFileNameWithoutExtension(fileName) + $" [{f}].{_ext}");
                            if (File.Exists(ff11))
                                File.Delete(ff11);
                            File.Move(ff, ff11);
                            if (File.Exists(ff))
                                File.Delete(ff);
                        }
                        catch
                        {
                        }

                    break;
                }

                fff = Path.Combine(backupPath, Path.GetFileNameWithoutExtension(fileName) + $" [{fine}].{_ext}");
                fine++;
            }

            File.Copy(fileName, fff, true);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Adds the subtable's missing columns, matched by name, with their type and caption. Then
    /// every subtable row is appended as a new row. Columns only in maintable stay DBNull, and so
    /// does a cell whose value can't be stored.
    /// </summary>
    public static void CombineTables(ref DataTable maintable, DataTable subtable)
    {
        try
        {
            for (var icol = 0; icol < subtable.Columns.Count; icol++)
            {
                var column = subtable.Columns[icol];
                if (!maintable.Columns.Contains(column.ColumnName))
                    maintable.Columns.Add(new DataColumn(column.ColumnName, column.DataType) { Caption = column.Caption });
            }

            for (var irow = 0; irow < subtable.Rows.Count; irow++)
            {
                var subRow = subtable.Rows[irow];
                var mainRow = maintable.NewRow();
                for (var icol = 0; icol < subtable.Columns.Count; icol++)
                    try
                    {
                        var subColumn = subtable.Columns[icol];
                        mainRow[subColumn.ColumnName] = subRow[subColumn.ColumnName];
                    }
                    catch
                    {
                    }

                maintable.Rows.Add(mainRow);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reads a semicolon-separated UTF-8 file into a new table with the invariant culture. Read
    /// errors propagate to the caller.
    /// </summary>
    public static DataTable LoadCSV(string path, bool hasHeader = true)
    {
        var table = new DataTable();

        var encoding = Encoding.UTF8;
        var delimeter = ";";
        using (var reader = new StreamReader(path, encoding))
        {
            using (var csvReader = new CsvReader(reader, CultureInfo.InvariantCulture))
            {
                csvReader.Configuration.Delimiter = delimeter;
                csvReader.Configuration.HasHeaderRecord = hasHeader;
                // Clearing BadDataFound makes CsvHelper read malformed quoted fields as they are
                // instead of throwing.
                csvReader.Configuration.BadDataFound = null;
                using (var dr = new CsvDataReader(csvReader))
                {
                    table.Load(dr);
                }
            }
        }

        return table;
    }

    /// <summary>
    /// Writes the value as JSON in UTF-8, replacing the file. Any error is ignored.
    /// </summary>
    public static void SaveData<T>(T value, string fileName)
    {
        try
        {
            var contents = JsonConvert.SerializeObject(value);
            File.WriteAllText(fileName, contents, Encoding.UTF8);
        }
        catch
        {
        }
    }

    /// <summary>
    /// A missing file or invalid JSON gives default(T).
    /// </summary>
    public static T LoadData<T>(string fileName)
    {
        try
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(fileName, Encoding.UTF8));
        }
        catch
        {
            return default;
        }
    }

    public static bool CheckEmail(string email)
    {
        var tmp = email.Trim();

        if (tmp.EndsWith(".")) return false;

        try
        {
            var addr = new System.Net.Mail.MailAddress(email);
            return addr.Address == tmp;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Joins command and param with the ESC control character, so the first ESC marks the boundary
    /// only when command contains none.
    /// </summary>
    public static string ToMessage(string command, string param)
    {
        return command + "\x1B" + param;
    }

    /// <summary>
    /// Returns fileName when such a file exists. Otherwise the argument is taken as Base64 file
    /// content, written to a new .robot temp file under Paths.PathTempData, and that path is
    /// returned.
    /// </summary>
    public static string CheckFileName(string fileName)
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
            var temp = ClassPath.GetTempFile(Paths.PathTempData, ".robot");
            FromBase64ToFile(fileName, temp);
            return temp;
        }
        catch
        {
        }

        return fileName;
    }

    private static string ThisTimezone = null;

    /// <summary>
    /// Returns the whole hours of the current UTC offset as text. Minutes are dropped, so +05:30
    /// gives "5". The value is taken once, so a daylight-saving change after the first call isn't
    /// seen.
    /// </summary>
    public static string GetTimezone()
    {
        if (ThisTimezone != null)
            return ThisTimezone ?? "";
        try
        {
            ThisTimezone = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).Hours.ToString();
        }
        catch
        {
        }

        return ThisTimezone ?? "";
    }

    /// <summary>
    /// Key bytes XORed in turn with the text by Crypt and Decrypt. Both methods must use the same
    /// array, or existing values won't round-trip.
    /// </summary>
    private static byte[] s_additionalEntropy = { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77 };

    /// <summary>
    /// Takes the UTF-16 bytes of the text, XORs each with the key byte at index modulo the key
    /// length, and returns Base64. Null text gives "".
    /// </summary>
    public static string Crypt(string text)
    {
        try
        {
            var bytesToEncode = Encoding.Unicode.GetBytes(text);

            var binCode1 = new byte[bytesToEncode.Length];

            for (var i = 0; i < bytesToEncode.Length; i++)
            {
                var bit1 = bytesToEncode[i];
                // The key repeats: with seven key bytes, the eighth byte of text uses the first
                // key byte again.
                var bit2 = s_additionalEntropy[i % s_additionalEntropy.Length];
                binCode1[i] = (byte)(bit1 ^ bit2);
            }

            var encodedText = Convert.ToBase64String(binCode1);

            return encodedText;
        }
        catch
        {
        }

        return "";
    }

    /// <summary>
    /// XOR undoes itself, so applying the same key to the Base64-decoded bytes restores the UTF-16
    /// bytes that Crypt encoded. Invalid Base64 gives "".
    /// </summary>
    public static string Decrypt(string text)
    {
        try
        {
            var bytesToDecode = Convert.FromBase64String(text);

            var binCode1 = new byte[bytesToDecode.Length];

            for (var i = 0; i < bytesToDecode.Length; i++)
            {
                var bit1 = bytesToDecode[i];
                var bit2 = s_additionalEntropy[i % s_additionalEntropy.Length];

                binCode1[i] = (byte)(bit1 ^ bit2);
            }

            var decodedText = Encoding.Unicode.GetString(binCode1);

            return decodedText;
        }
        catch
        {
        }

        return "";
    }
}
