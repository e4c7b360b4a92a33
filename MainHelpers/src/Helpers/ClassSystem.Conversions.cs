using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Platform.Storage;
using SkiaSharp;

namespace Helpers;

/// <summary>
/// The members of ClassSystem that the parts call and no copy of it held.
/// </summary>
public static partial class ClassSystem
{
    /// <summary>
    /// The client certificate for the orchestrator: the first certificate of the user's personal
    /// store ("My") that has a private key and is valid now and for client authentication; null
    /// when there is none (the request then goes without one).
    /// </summary>
    public static X509Certificate2 FindCertificate()
    {
        try
        {
            using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            var now = DateTime.Now;
            return store.Certificates.OfType<X509Certificate2>().FirstOrDefault(c =>
                c.HasPrivateKey && c.NotBefore <= now && now <= c.NotAfter &&
                c.Extensions.OfType<X509EnhancedKeyUsageExtension>().Any(e => e.EnhancedKeyUsages.OfType<System.Security.Cryptography.Oid>().Any(o => o.Value == "1.3.6.1.5.5.7.3.2")));
        }
        catch
        {
            return null;
        }
    }

    /// <summary>Unix time in seconds of <paramref name="dateTime"/> (taken as local time).</summary>
    public static long ToUnixTime(DateTime dateTime)
    {
        return new DateTimeOffset(dateTime).ToUnixTimeSeconds();
    }

    /// <summary>The local time of Unix time <paramref name="unixTimeStamp"/> (seconds).</summary>
    public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).LocalDateTime;
    }

    /// <summary>True when <paramref name="angle"/> (degrees) is zero within a tenth of a degree.</summary>
    public static bool CheckAngleZero(double angle)
    {
        return Math.Abs(angle) < 0.1;
    }

    /// <summary>The distance between two points.</summary>
    public static double GetDistance(System.Drawing.Point p1, System.Drawing.Point p2)
    {
        return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
    }

    /// <summary>
    /// A number written either way ("1 234,56", "1234.56"); 0 when it is empty or no number.
    /// </summary>
    public static decimal ToDecimal(object value)
    {
        if (value == null) return 0;
        if (value is decimal d) return d;
        if (value is IConvertible && !(value is string))
        {
            try { return Convert.ToDecimal(value, CultureInfo.InvariantCulture); } catch { return 0; }
        }
        string text = Regex.Replace(value.ToString() ?? "", @"[\s\u00A0]", "").Replace(',', '.');
        return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var result) ? result : 0;
    }

    /// <summary>The text with only its letters and digits, to compare words without punctuation.</summary>
    public static string GetString(this string text)
    {
        return new string((text ?? "").Where(char.IsLetterOrDigit).ToArray());
    }

    /// <summary>
    /// The text trimmed, with non-breaking spaces, tabs and line breaks as spaces and runs of
    /// spaces made one.
    /// </summary>
    public static string Normalize(string value)
    {
        return Regex.Replace((value ?? "").Replace('\u00A0', ' '), @"\s+", " ").Trim();
    }

    /// <summary>
    /// The two ends of an HSV range written "h1,s1,v1;h2,s2,v2" (numbers with a dot for decimals).
    /// </summary>
    public static ColorState[] ToTwoColorHSV(this string value)
    {
        var result = new ColorState[2];
        var parts = (value ?? "").Split(';');
        for (int i = 0; i < 2 && i < parts.Length; i++)
        {
            var n = parts[i].Split(',');
            if (n.Length < 3) continue;
            result[i] = new ColorState
            {
                HSV_H = (float)ToDouble(n[0].Trim()),
                HSV_S = (float)ToDouble(n[1].Trim()),
                HSV_V = (float)ToDouble(n[2].Trim()),
            };
        }
        return result;
    }

    /// <summary>The colour "#AARRGGBB" or "#RRGGBB", or <paramref name="def"/>.</summary>
    public static SKColor ToColor(string value, SKColor def)
    {
        var c = ToColor(value, System.Drawing.Color.FromArgb((int)(uint)def));
        return new SKColor(c.R, c.G, c.B, c.A);
    }

    /// <summary>The colour of a packed ARGB value, e.g. -1 gives white.</summary>
    public static Avalonia.Media.Color FromArgb(int argb)
    {
        return Avalonia.Media.Color.FromUInt32(unchecked((uint)argb));
    }

    /// <summary>The packed ARGB value of an Avalonia colour.</summary>
    public static int ToArgb(Avalonia.Media.Color color)
    {
        return unchecked((int)color.ToUInt32());
    }

    /// <summary>The Avalonia colour of a System.Drawing one.</summary>
    public static Avalonia.Media.Color ToColor(System.Drawing.Color color)
    {
        return Avalonia.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
    }

    /// <summary>The file name without folder and extension.</summary>
    public static string GetNameWithoutExtension(this string fileName)
    {
        return Path.GetFileNameWithoutExtension(fileName ?? "");
    }

    /// <summary>A hash of the text (MD5), to compare two texts.</summary>
    public static string ToHash(this string value)
    {
        return ToMD5(value ?? "");
    }

    /// <summary>
    /// With <paramref name="isFormat"/>, exactly the "yyyy-MM-dd HH:mm:ss" text ToString(DateTime)
    /// writes, else as ToDateTime(value); DateTime(0) when it is no date.
    /// </summary>
    public static DateTime ToDateTime(string value, bool isFormat)
    {
        if (!isFormat)
            return ToDateTime(value);
        return DateTime.TryParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : new DateTime(0);
    }

    /// <summary>The SHA-256 of the file, hex; "" when it can't be read.</summary>
    public static string CalculateHash(string fileName)
    {
        try
        {
            using var stream = File.OpenRead(fileName);
            return Convert.ToHexString(SHA256.HashData(stream));
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// Copies <paramref name="source"/> to <paramref name="destination"/> when the destination is
    /// missing or differs from it; the folder is created.
    /// </summary>
    public static void CheckAndCopyFile(string source, string destination)
    {
        if (!File.Exists(source)) return;
        if (string.Equals(Path.GetFullPath(source), Path.GetFullPath(destination), StringComparison.Ordinal)) return;
        if (File.Exists(destination) && CalculateHash(source) == CalculateHash(destination)) return;
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destination)));
        File.Copy(source, destination, true);
    }

    /// <summary>Copies the folder <paramref name="source"/> with everything in it into <paramref name="destination"/>.</summary>
    public static void CopyFilesRecursively(string source, string destination)
    {
        foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(source, destination));
        Directory.CreateDirectory(destination);
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(source, destination), true);
    }

    /// <summary>The text with all its whitespace removed (e.g. a name made from a label).</summary>
    public static string TrimAll(string value)
    {
        return new string((value ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray());
    }

    /// <summary>A GUID in one form (lower case with dashes); other text as it is.</summary>
    public static string ToGUID(string value)
    {
        return Guid.TryParse((value ?? "").Trim(), out var guid) ? guid.ToString("D") : value;
    }

    public static string ToHex(long value)
    {
        return value.ToString("X");
    }

    /// <summary>The enum value named <paramref name="value"/> (any case), or the enum's default.</summary>
    public static T ToEnum<T>(string value) where T : struct, Enum
    {
        return Enum.TryParse(value, true, out T result) ? result : default;
    }

    /// <summary>The text of the embedded resource whose name ends with <paramref name="name"/>, in the calling assembly.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ReadResource(string name)
    {
        var assembly = Assembly.GetCallingAssembly();
        string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(name, StringComparison.OrdinalIgnoreCase));
        if (resource == null) return "";
        using var stream = assembly.GetManifestResourceStream(resource);
        using var reader = new StreamReader(stream, Encoding.UTF8);
        return reader.ReadToEnd();
    }

    private static Uri ToResourceUri(string path)
    {
        return path.StartsWith("avares://") ? new Uri(path) : new Uri($"avares://{Assembly.GetEntryAssembly()?.GetName().Name}/{path.TrimStart('/')}");
    }

    /// <summary>A picture from the program's resources ("/Assets/x.png" or "avares://...").</summary>
    public static SKImage FromResource(string path)
    {
        using var stream = AssetLoader.Open(ToResourceUri(path));
        using var data = SKData.Create(stream);
        return SKImage.FromEncodedData(data);
    }

    /// <summary>Saves the picture, as PNG unless the file's extension says JPEG.</summary>
    public static void Save(SKImage image, string fileName)
    {
        string ext = Path.GetExtension(fileName).ToLowerInvariant();
        using var data = image.Encode(ext == ".jpg" || ext == ".jpeg" ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, 100);
        using var stream = File.Create(fileName);
        data.SaveTo(stream);
    }

    /// <summary>A bitmap of a picture file (a path or FileInfo) or of its bytes; null when there is none.</summary>
    public static Bitmap ToBitmapImage(object value)
    {
        try
        {
            return value switch
            {
                string path when File.Exists(path) => new Bitmap(path),
                FileInfo file when file.Exists => new Bitmap(file.FullName),
                byte[] bytes => MainHelpers.ImageHelper.LoadFromBytes(bytes),
                _ => null,
            };
        }
        catch
        {
            return null;
        }
    }

    /// <summary>A bitmap from the program's resources; null when there is none.</summary>
    public static Bitmap ToBitmapImageFromResource(object path)
    {
        try
        {
            string text = path?.ToString() ?? "";
            if (!text.StartsWith("avares://") && File.Exists(text))
                return new Bitmap(text);
            return MainHelpers.ImageHelper.LoadFromResource(ToResourceUri(text));
        }
        catch
        {
            return null;
        }
    }

    /// <summary>The local path of a file the storage picker gave.</summary>
    public static string GetPath(this IStorageFile storage)
    {
        return storage.Path.LocalPath.Replace('/', Path.DirectorySeparatorChar);
    }

    /// <summary>The local path of a folder the storage picker gave.</summary>
    public static string GetPath(this IStorageFolder storage)
    {
        return storage.Path.LocalPath.Replace('/', Path.DirectorySeparatorChar);
    }

    /// <summary>The XML name a property is written under (its XmlAttribute or XmlElement), or "".</summary>
    public static string GetAttributeName(PropertyInfo property)
    {
        var attribute = property.GetCustomAttribute<XmlAttributeAttribute>();
        if (attribute != null) return string.IsNullOrEmpty(attribute.AttributeName) ? property.Name : attribute.AttributeName;
        var element = property.GetCustomAttribute<XmlElementAttribute>();
        if (element != null) return string.IsNullOrEmpty(element.ElementName) ? property.Name : element.ElementName;
        return "";
    }
}
