/*
 * Writes the agent's process log as timestamped UTF-8 lines into a per-day folder under
 * Paths.PathLog, and can mirror each line to a second file under a configured additional path. It
 * also saves side files, such as PNG images and text dumps, into the same day folder. Before each
 * line, CheckProcessLog calls Initialize when the date has changed or the file has reached
 * 20,000,000 bytes, and Initialize picks a new time-named file. Every new file choice also prunes
 * day folders older than the configured number of days. Most file operations swallow exceptions,
 * so a failed write is dropped rather than raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MainHelpers;
using SkiaSharp;
using ProcessAgent.Automation;

namespace ProcessAgent
{
    public class ClassLog
    {
        /// <summary>
        /// Starts empty, so the first CheckProcessLog sees a date mismatch and calls Initialize.
        /// After that it holds the short date of the day the current file was chosen.
        /// </summary>
        private string CurrentDate = "";

        public string FileProcessLog = "";
        /// <summary>
        /// Path of the mirror file; it stays empty when no additional path is configured, and
        /// WriteProcessLog then skips the second append.
        /// </summary>
        public string FileProcessLogAdditional = "";

        /// <summary>
        /// Read from settings in the constructor. An empty path turns mirroring off, and when
        /// AdditionalPathLogAddSub is true the mirror goes into a subfolder named after the robot,
        /// initially .default.
        /// </summary>
        private string AdditionalPathLog = "";
        private bool AdditionalPathLogAddSub = true;

        private bool IsEnabledAdditionalPath
        {
            get
            {
                return AdditionalPathLog.Length > 0;
            }
        }

        private bool IsEnabledAdditionalPathAddSub
        {
            get
            {
                return AdditionalPathLog.Length > 0 && AdditionalPathLogAddSub;
            }
        }

        private bool IsProcessLog { get; set; } = true;

        /// <summary>
        /// Setter only: with per-robot subfolders enabled, it picks a new file under
        /// AdditionalPathLog/value and moves the current mirror file there, so lines already
        /// written follow the robot. Failures are swallowed.
        /// </summary>
        public string CurrentRobotName
        {
            set
            {
                if (IsEnabledAdditionalPathAddSub)
                {
                    try
                    {
                        string pathAdditional = Path.Combine(AdditionalPathLog, value);
                        string fileBefore = FileProcessLogAdditional;
                        FileProcessLogAdditional = CreateFileLog(pathAdditional);
                        File.Move(fileBefore, FileProcessLogAdditional);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private object WriteProcessLogAsync = new object();
        public ClassLog()
        {
            // Дополнительный путь для логов
            AdditionalPathLog = App.cSetting.GetString64("AdditionalPathLog", "");
            AdditionalPathLogAddSub = App.cSetting.GetBoolean("AdditionalPathLogAddSub", true);
        }

        internal void WriteLog(string text)
        {
            WriteProcessLog(text);
        }

        public void WriteProcessLog(string text)
        {
            if (!IsProcessLog)
            {
                return;
            }
            lock (WriteProcessLogAsync)
            {
                CheckProcessLog();
                // Похдавляем исключения
                try
                {
                    File.AppendAllText(FileProcessLog, $"{ClassSystem.ToString(DateTime.Now)} {text}{Environment.NewLine}", Encoding.UTF8);
                }
                catch
                {
                }

                if (FileProcessLogAdditional.Length > 0)
                {
                    // Похдавляем исключения
                    try
                    {
                        File.AppendAllText(FileProcessLogAdditional, $"{ClassSystem.ToString(DateTime.Now)} {text}{Environment.NewLine}", Encoding.UTF8);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Saves the bitmap as blockID_prefix.png in today's folder. This is skipped in CR_RUN mode
        /// unless Paths.IsLorrotixTest is set, and errors are logged as text instead of being
        /// raised.
        /// </summary>
        internal void WriteProcessLog(SKBitmap bmp, string blockID, string prefix)
        {
            try
            {
                if (App.cScript.RunMode == RunModeEnum.CR_RUN && !Paths.IsLorrotixTest)
                {
                    return;
                }
                var pathDir = Path.Combine(Paths.PathLog, DateTime.Now.ToString("yyyy_MM_dd"));
                // Похдавляем исключения
                try
                {
                    Directory.CreateDirectory(pathDir);
                }
                catch
                {
                }
                var path = Path.Combine(pathDir, blockID + "_" + prefix + ".png");
                bmp.Save(path, SkiaSharp.SKEncodedImageFormat.Png, 100);
            }
            catch (Exception ex)
            {
                WriteProcessLog(ex);
            }
        }

        /// <summary>
        /// Добавляет в лог стек вызовов текущей точки выполнения активного потока
        /// </summary>
        internal void WriteProcessLogTrace(string text)
        {
            try
            {
                var sfFrame = new System.Diagnostics.StackFrame(1, true);
                var method = sfFrame.GetMethod().ToString();
                var iLine = sfFrame.GetFileLineNumber();
                text = text.Insert(0, $"{method}:{iLine} -> ");

                WriteProcessLog(text);
            }
            catch { }
        }

        private void CheckProcessLog()
        {
            // Похдавляем исключения
            try
            {
                // A date change forces a new file. The return skips the size check, because the
                // newly chosen file does not exist yet and reading its length would throw.
                if (CurrentDate != DateTime.Now.ToShortDateString())
                {
                    Initialize();
                    return;
                }
                FileInfo fiLog = new FileInfo(FileProcessLog);
                if (fiLog.Length >= 20000000)
                {
                    Initialize();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Joins the message, the first inner exception's message and the stack trace with " : ";
        /// deeper inner exceptions are not included.
        /// </summary>
        public void WriteProcessLog(Exception ex)
        {
            string sMessage = ex.Message;
            if (ex.InnerException != null)
            {
                sMessage += " : " + ex.InnerException.Message;
            }
            if (ex.StackTrace != null)
            {
                sMessage += " : " + ex.StackTrace;
            }
            WriteProcessLog(sMessage);
        }

        internal void Initialize()
        {
            try
            {
                // The counter is used only when a file for the current second already exists. For
                // example, if 14_05_09.log is taken, the next name is 14_05_09_1.log, then _2, and
                // so on.
                int iCounter = 1;
                var pathDir = Path.Combine(Paths.PathLog, DateTime.Now.ToString("yyyy_MM_dd"));
                // Похдавляем исключения
                try
                {
                    Directory.CreateDirectory(pathDir);
                }
                catch
                {
                }
                FileProcessLog = Path.Combine(pathDir, DateTime.Now.ToString("HH_mm_ss") + ".log");
                while (File.Exists(FileProcessLog))
                {
                    FileProcessLog = Path.Combine(pathDir, DateTime.Now.ToString("HH_mm_ss") + "_" + iCounter.ToString() + ".log");
                    iCounter++;
                }
                // Set only once a name is chosen. An earlier exception leaves CurrentDate stale,
                // still runs AutoDeleteLogs in finally, and reaches CheckProcessLog's catch, so
                // the next write tries again.
                CurrentDate = DateTime.Now.ToShortDateString();
            }
            finally
            {
                AutoDeleteLogs();
            }

            // Дополнительный путь для логов
            if (IsEnabledAdditionalPath)
            {
                if (IsEnabledAdditionalPathAddSub)
                {
                    // Файл лога по умолчанию
                    var additionalPathLog = Path.Combine(AdditionalPathLog, ".default");
                    FileProcessLogAdditional = CreateFileLog(additionalPathLog);
                }
                else
                {
                    FileProcessLogAdditional = CreateFileLog(AdditionalPathLog);
                }
            }
        }

        /// <summary>
        /// Creates the base folder and a day subfolder, and returns a time-named .log path that is
        /// not yet on disk, using the same counter scheme as Initialize. The first append creates
        /// the file. Pruning of the base folder runs even if creation fails, and the exception then
        /// reaches the caller.
        /// </summary>
        private string CreateFileLog(string additionalPathLog)
        {
            var result = "";
            try
            {
                Directory.CreateDirectory(additionalPathLog);

                int iCounter = 1;
                var pathDir = Path.Combine(additionalPathLog, DateTime.Now.ToString("yyyy_MM_dd"));
                // Похдавляем исключения
                try
                {
                    Directory.CreateDirectory(pathDir);
                }
                catch
                {
                }
                result = Path.Combine(pathDir, DateTime.Now.ToString("HH_mm_ss") + ".log");
                while (File.Exists(result))
                {
                    result = Path.Combine(pathDir, DateTime.Now.ToString("HH_mm_ss") + "_" + iCounter.ToString() + ".log");
                    iCounter++;
                }
            }
            finally
            {
                AutoDeleteLogs(additionalPathLog);
            }
            return result;
        }

        internal void WriteProcessLog(BlockBaseElement[] elements)
        {
            foreach (BlockBaseElement element in elements)
            {
                var ui = element as BlockUIElement;
                if (ui != null)
                {
                    WriteProcessLog(ui.Create());
                }
                var css = element as BlockCSSElement;
                if (css != null)
                {
                    WriteProcessLog(css.Create());
                }
            }
        }

        /// <summary>
        /// Overwrites blockID_prefix.txt in today's folder with the value, unlike the string
        /// overload, which appends to the rolling log.
        /// </summary>
        internal void WriteProcessLog(string value, string blockID, string prefix)
        {
            try
            {
                var pathDir = Path.Combine(Paths.PathLog, DateTime.Now.ToString("yyyy_MM_dd"));
                // Похдавляем исключения
                try
                {
                    Directory.CreateDirectory(pathDir);
                }
                catch
                {
                }
                File.WriteAllText(Path.Combine(pathDir, blockID + "_" + prefix + ".txt"), value, System.Text.Encoding.UTF8);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes a separate file named prefix_HH_mm_ss plus the extension; two calls with the same
        /// prefix in the same second overwrite each other.
        /// </summary>
        internal void WriteProcessLogApart(string html, string prefix, string extension)
        {
            try
            {
                var pathDir = Path.Combine(Paths.PathLog, DateTime.Now.ToString("yyyy_MM_dd"));
                // Похдавляем исключения
                try
                {
                    Directory.CreateDirectory(pathDir);
                }
                catch
                {
                }
                File.WriteAllText(Path.Combine(pathDir, $"{prefix}_{DateTime.Now.ToString("HH_mm_ss")}{extension}"), html, System.Text.Encoding.UTF8);
            }
            catch
            {
            }
        }

        public void AutoDeleteLogs()
        {
            AutoDeleteLogs(Paths.PathLog);
        }

        /// <summary>
        /// Deletes whole subfolders whose creation day is at least the configured number of days
        /// before today, comparing dates only. For example, with the default of 7, a folder created
        /// on the 1st is removed on the 8th. Age comes from the folder's creation time, not from
        /// its name.
        /// </summary>
        private void AutoDeleteLogs(string pathLog)
        {
            try
            {
                // Количество дней, какое должно пройти, чтобы лог удалить
                int iAutoDeleteLogsDays = App.cSetting.GetInt32("AutoDeleteLogsDays", 7);
                // Если 0 - отключаем
                if (iAutoDeleteLogsDays == 0)
                {
                    return;
                }

                DateTime dtBase = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                foreach (string dir in Directory.GetDirectories(pathLog))
                {
                    var diLog = new DirectoryInfo(dir);
                    // Если только файлы ProcessAgent
                    if (!diLog.Name.Contains("_"))
                    {
                        continue;
                    }
                    DateTime dtCreationTime = new DateTime(diLog.CreationTime.Year, diLog.CreationTime.Month, diLog.CreationTime.Day);
                    var days = (dtBase - dtCreationTime).TotalDays;
                    if (days >= iAutoDeleteLogsDays)
                    {
                        diLog.Delete(true);
                        continue;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Logs the full current call stack as one entry, whereas WriteProcessLogTrace adds only
        /// the immediate caller.
        /// </summary>
        public void WriteTrace()
        {
            string trace = new System.Diagnostics.StackTrace().ToString();
            WriteProcessLog(trace);
        }

        internal void WriteProcessLog(Dictionary<string, string> dict)
        {
            if (dict == null)
            {
                return;
            }
            // Flattens the dictionary in its enumeration order; for example, {a:1, b:2} becomes
            // "a=1; b=2".
            var s = string.Join("; ", dict.Select(kvp => kvp.Key + "=" + kvp.Value));
            WriteProcessLog(s);
        }

        internal void WriteProcessLog(AutomationElement element)
        {
            WriteProcessLog(element.GetSnapshot());
        }
    }
}
