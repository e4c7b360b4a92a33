/*
 * Loads designer preferences, a dark-theme flag and a language, from a JSON file, and falls back
 * to defaults when the file is missing or cannot be read or parsed.
 */
using Newtonsoft.Json;
using System.Diagnostics.Contracts;
using System.IO;
using System.Reflection.Emit;

namespace ProcessAgent
{
    public class DesignerSettings
    {
        public bool IsDarkTheme { get; set; } = false;

        public string Language { get; set; } = "ru-RU";

        internal static DesignerSettings Load(string fileDesignerSetting)
        {
            try
            {
                if (!File.Exists(fileDesignerSetting))
                {
                    return new DesignerSettings();
                }
                string strRead = File.ReadAllText(fileDesignerSetting);
                // Keys absent from the JSON keep their initializer defaults.
                return JsonConvert.DeserializeObject<DesignerSettings>(strRead);
            }
            catch { }
            // Reached only when reading or deserializing throws.
            return new DesignerSettings();
        }

        public static string GetDefaultLanguage()
        {
            return System.Threading.Thread.CurrentThread.CurrentCulture.Name;
        }
    }
}
