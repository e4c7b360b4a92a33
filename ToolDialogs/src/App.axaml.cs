/*
 * Avalonia application class that loads its XAML on Initialize and offers static helpers for the
 * rest of the program. IsDebugMode is worked out from the base directory on first read and cached.
 * The log helpers append timestamped UTF-8 entries to a file under the roaming application data
 * folder, with exceptions turned into text before reaching the string overload.
 */
using System;
using System.IO;
using System.Text;
using Avalonia;
using Avalonia.Markup.Xaml;

namespace ToolDialogs
{
    public partial class App : Application
    {
        private static string filelog;
        /// <summary>
        /// Null until IsDebugMode is first read, then cached, so the directory check runs once.
        /// </summary>
        private static bool? _IsDebugMode;

        public static bool IsDebugMode
        {
            get
            {
                if (!_IsDebugMode.HasValue)
                {
                    // Contains is case-sensitive, so only these two exact spellings give true.
                    _IsDebugMode = AppContext.BaseDirectory.Contains("visual-studio") || AppContext.BaseDirectory.Contains("Visual Studio");
                }
                return _IsDebugMode.Value;
            }
        }

        internal static void WriteLog(string str)
        {
            if (filelog == null)
            {
                // The path is built only once. AppendAllText does not create the
                // "sherpa-rpa-data\log" folders, so they are created here when missing.
                filelog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "sherpa-rpa-data", "log", "ToolDialogs.log");
                Directory.CreateDirectory(Path.GetDirectoryName(filelog));
            }
            // Each call reopens the file and appends one entry stamped with 24-hour local time.
            File.AppendAllText(filelog, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + str + Environment.NewLine, Encoding.UTF8);
        }

        internal static void WriteLog(Exception ex)
        {
            string message = ex.Message;
            if (ex.InnerException != null)
            {
                // Only the first inner exception is added; deeper ones are not followed.
                message = message + " : " + ex.InnerException.Message;
            }
            if (ex.StackTrace != null)
            {
                // The stack trace itself may contain line breaks, so one entry can span several
                // lines.
                message = message + " : " + ex.StackTrace;
            }
            WriteLog(message);
        }

        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
