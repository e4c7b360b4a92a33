using System.IO;
using System.Text;
using IniParser.Model;

namespace IniParser
{
    /// <summary>
    /// What the callers of ini-parser use beside the package's own members.
    /// </summary>
    public static class IniParserExtensions
    {
        /// <summary>
        /// Reads the whole file at once (so a file another program holds open can still be read),
        /// drops a byte order mark and parses it.
        /// </summary>
        public static IniData ReadFileAsBytes(this FileIniDataParser parser, string fileName, Encoding encoding)
        {
            string text = encoding.GetString(File.ReadAllBytes(fileName)).TrimStart('\uFEFF');
            return parser.Parser.Parse(text);
        }

        /// <summary>Writes <paramref name="data"/> to <paramref name="fileName"/>, creating its folder.</summary>
        public static void SaveFile(this FileIniDataParser parser, string fileName, IniData data, Encoding encoding)
        {
            string dir = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            parser.WriteFile(fileName, data, encoding);
        }

        /// <summary>Whether <paramref name="section"/> holds <paramref name="key"/>.</summary>
        public static bool ContainsKey(this IniData data, string section, string key)
        {
            return data != null && data.Sections.ContainsSection(section) && data[section].ContainsKey(key);
        }
    
        /// <summary>
        /// The number <paramref name="key"/> holds in the global section (before any [section]);
        /// 0 when it is missing or not a number.
        /// </summary>
        public static int GetInt32(this IniData data, string key)
        {
            if (data?.Global == null || !data.Global.ContainsKey(key)) return 0;
            return int.TryParse(data.Global[key]?.Trim(), out int value) ? value : 0;
        }
    }
}
