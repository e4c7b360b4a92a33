using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenmeNix;

public static class Extensions
{
    public static double ToDouble(string value)
    {
        //Wrong decimal character?
        value = (value ?? "").Replace(',', '.');
        // Commas become dots before parsing, so "3,5" gives 3.5 under the invariant culture, but
        // "1,234.5" becomes "1.234.5" and falls back to 0, as null and any other text does.
        return double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double x) ? x : 0;
        
    }

    public static bool IsNotEmpty(this string str)
    {
        return !String.IsNullOrEmpty(str);
    }

    public static bool IsEmpty(this string str)
    {
        return String.IsNullOrEmpty(str);
    }

    public static int ToInt32(object value)
    {
        // A null object gives -1, the same value an unparseable string gives.
        if (value == null)
            return -1;

        return ToInt32(value.ToString());
    }

    public static int ToInt32(this string value)
    {
        if (value == null)
            return -1;

        // The literals true and false, in any case, map to 1 and 0 before parsing.
        if (value.ToLower() == "false") { value = "0"; }
        if (value.ToLower() == "true") { value = "1"; }
        value = HexToDec(value);

        int val = 0;
        // By this point HexToDec has turned "0x1A" into "26". Text that still isn't an int,
        // including out-of-range numbers, returns -1, so the result cannot tell failure apart from
        // a real -1.
        if (!int.TryParse(value.ToString(), out val))
            return -1;
        
        return val;
    }

    public static string HexToDec(string value)
    {
        value = value.ToUpper().Trim();
        // Conversion happens only for a 0x prefix in either case after trimming; any other input
        // comes back trimmed and upper-cased, so " abc " becomes "ABC".
        if (!value.StartsWith("0X")) return value;

        int val = 0;
        // If the hex digits don't parse, as in "0XZZ", the upper-cased text is returned and the
        // caller's int.TryParse then fails.
        if (!int.TryParse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out val))
            return value;

        return val.ToString();
    }

    private static char[] chars =
        { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };

    public static int ToColumnIndex(this string nameCol)
    {
        // Letters are read right to left as base-26 digits with A=1, so "AB" gives 2*1 + 1*26 =
        // 28, a one-based index; an empty string gives 0 and letters are not validated.
        int Len = nameCol.Length-1, Count = 0, Mulp = 1;
        for (int d = Len; d >= 0; d--)
        {
            Count += ((nameCol[d]-65)+1) * Mulp;
            Mulp = Mulp * 26;
        }
        return Count;
    }

    public static string ToColumnName(this int index) { return ColumnName(index); }
    /// <summary>
    /// Zero-based and not the inverse of ToColumnIndex: 0 gives "A", 25 "Z", 26 "AA".
    /// </summary>
    private static string ColumnName(int index)
    {
        int quotient = index / 26;

        // Recursing with quotient - 1 gives base-26 numbering with no zero digit: 27 has quotient
        // 1, so the result is ColumnName(0) = "A" plus chars[1] = "B", which makes "AB".
        if (quotient > 0) return ColumnName(quotient - 1) + chars[index % 26];
        else return chars[index % 26].ToString();
    }

    internal static string GetCellName(string row, string col, string cell)
    {
        int vRow = ToInt32(row);
        // The column is turned from one-based to zero-based for ToColumnName, so row "3" and
        // column "2" build "B3".
        int vCol = ToInt32(col) - 1;

        // A name is built only when no cell name was passed and both numbers parsed to valid
        // values; otherwise the given cell text is returned as it is.
        if (cell.IsEmpty() && vCol >= 0 && vRow >= 1)
            cell = ToColumnName(vCol) + vRow.ToString();

        return cell;
    }

    public static string toString(this Exception ex)
    {
        // The message, the first inner exception's message only, and the stack trace are joined
        // with " : ".
        string msgEx = ex.Message;

        if (ex.InnerException != null)
            msgEx += " : " + ex.InnerException.Message;

        if (ex.StackTrace != null)
            msgEx += " : " + ex.StackTrace;

        return msgEx;
    }

    public static int GetProcSID(this Process proc)
    {
        // Windows supplies a real session id; Linux and macOS compute a number from the owning
        // user's name; any other platform gets 0.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return proc.SessionId;
        }
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            return GetProcSessionId(GetProcessOwner(proc.Id));
        }
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
        {
            return GetProcSessionId(GetProcessOwner(proc.Id));
        }

        return 0;
    }

    private static int GetProcSessionId(string username)
    {
        string str = username;
        // The low byte of each character code is summed, so "bob" gives 98 + 111 + 98 = 307.
        int sum = 0;
        foreach (char c in str)
        {
            sum += (byte)c;
        }

        return sum;
    }

    private static string GetProcessOwner(int processId)
    {
        try
        {
            // ps lists every process as pid, user and command, and all its output is read before
            // WaitForExit.
            ProcessStartInfo start = new ProcessStartInfo
            {
                FileName = "ps",
                Arguments = "-eo pid,user,comm",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (Process process = Process.Start(start))
            {
                if (process == null)
                {
                    return null;
                }

                string result = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                // The first line is the ps header and is skipped; a line matches when its first
                // column parses to the requested pid, and its second column is the user.
                string line = result.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                                    .Skip(1)
                                    .FirstOrDefault(line =>
                                    {
                                        var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                        return parts.Length >= 2 && int.TryParse(parts[0], out int pid) && pid == processId;
                                    });

                if (line != null)
                {
                    var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length >= 2)
                    {
                        return parts[1];
                    }
                }
            }
        }
        catch { }

        // Any exception, or no matching row, falls back to the user name of the current process.
        return Environment.UserName;
    }
}
