/*
 * Holds the interface language and the light or dark theme, stored as JSON in a settings file. A
 * missing file is created with the current thread's culture as language; a file that can't be read
 * or parsed yields defaults and is left untouched.
 */
using System.Text;
using System.Threading;
using System.IO;
using Newtonsoft.Json;

namespace BelvaDor
{
    public class DesignerSettings
    {
        /// <summary>
        /// язык интерфейса
        /// </summary>
        public string Language { get; set; } = "ru-RU";

        /// <summary>
        /// тема светлая или темная
        /// </summary>
        public bool IsDarkTheme { get; set; }

        internal static DesignerSettings Load(string fileDesignerSetting)
        {
            try
            {
                if (!File.Exists(fileDesignerSetting))
                {
                    return CreateFileDesignerSetting(fileDesignerSetting);
                }
                
                string fileText = File.ReadAllText(fileDesignerSetting);
                DesignerSettings newDesignerSettings = JsonConvert.DeserializeObject<DesignerSettings>(fileText);

                return newDesignerSettings;
            }
            catch { }

            // This fallback keeps Language at ru-RU, not the system culture.
            return new DesignerSettings();
        }

        private static DesignerSettings CreateFileDesignerSetting(string fileDesignerSetting)
        {
            try
            {
                DesignerSettings newDesignerSettings = new DesignerSettings();

                // проверим язык
                newDesignerSettings.Language = DesignerSettings.GetDefaultLanguage();

                string sJson = JsonConvert.SerializeObject(newDesignerSettings, Newtonsoft.Json.Formatting.Indented);
                // Saved as indented JSON in UTF-8.
                File.WriteAllText(fileDesignerSetting, sJson, Encoding.UTF8);

                return newDesignerSettings;
            }
            catch { }
            return new DesignerSettings();
        }

        public static string GetDefaultLanguage()
        {
            // Program reads this before it sets any culture, so there it gives the system culture.
            return Thread.CurrentThread.CurrentCulture.Name;
        }
    }
}
