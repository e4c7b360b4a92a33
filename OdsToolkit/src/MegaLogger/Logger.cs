/*
 * Writes timestamped text lines to log files in one of two layouts, chosen at creation through
 * InitializeFiles or InitializeDates, which set Type and call Initialize. Every public logging
 * method ends in Write. Write checks initialization and IsWriteLog, then, under a lock, hands the
 * text to WriteFiles or WriteDates. The Files layout keeps one growing file and, past
 * MaxFileLength, shifts it into numbered copies. The Dates layout opens a new file in a per-day
 * folder whenever the day changes or the size limit is reached, then prunes old day folders. File
 * errors inside the write path are swallowed, so a failed write is lost without notice.
 */
using System.Text;

namespace MegaLogger;

public class Logger
    {
        #region CONFIGURATION
        //Main Path
        public string MainPath { get; set; } = "";
        //Log Name
        public string FileLogName { get; set; } = "";
        //Maximum Lenght 20MB
        public long MaxFileLength { get; set; } = 20000000;
        //Automatically Delete Logs (Days -> 0 is disabled)
        public int AutoDeleteLogsDays { get; set; } = 7;
        //Maximum Number of Files (if more than 2 it will be deleted)
        public int MaxNumberFiles { get; set; } = 3;
        //Allow Write Log
        public bool IsWriteLog { get; set; } = true;
        /// <summary>
        /// Full path of the current output file. It stays empty until the first write, then
        /// CheckLog_Files or Initialize_Dates sets it.
        /// </summary>
        private string FileLog = "";
        /// <summary>
        /// Write holds this lock around each dispatch, so writes from several threads through one
        /// instance happen one at a time. Separate Logger instances each have their own lock and do
        /// not share it.
        /// </summary>
        private object WriteLogAsync = new object();
        /// <summary>
        /// Short date string of the day the current Dates file was opened. It starts empty, so the
        /// first Dates write always opens a new file.
        /// </summary>
        private string CurrentDate = "";
        #endregion
        /// <summary>
        /// Log Type
        /// </summary>
        public LoggerType Type { get; set; }
        /// <summary>
        /// Logger constructor for writing to files
        /// </summary>
        /// <param name="MaxFileLength"></param>
        /// <param name="FileLogName"></param>
        /// <param name="MainPath"></param>
        /// <param name="MaxNumberFiles"></param>
        /// <returns></returns>
        public static Logger InitializeFiles(string MainPath = "", string FileLogName = "", long MaxFileLength = 20000000, int MaxNumberFiles = 3)
        {
            Logger Logger = new Logger
            {
                Type = LoggerType.Files,
                MainPath = MainPath,
                FileLogName = FileLogName,
                MaxFileLength = MaxFileLength,
                MaxNumberFiles = MaxNumberFiles
            };
            // Initialize runs before the logger is returned, so a log directory that cannot be
            // created throws out of the factory.
            Logger.Initialize();
            return Logger;
        }
        /// <summary>
        /// Write and AutoDeleteLogs throw while this is false. A Logger made with the bare
        /// constructor therefore cannot log until one of the factories has run.
        /// </summary>
        private bool IsInitialized = false;
        /// <summary>
        /// Constructor Logger for date file writing
        /// </summary>
        /// <param name="FileLogName"></param>
        /// <param name="MainPath"></param>
        /// <param name="MaxFileLength"></param>
        /// <param name="AutoDeleteLogsDays"></param>
        /// <returns></returns>
        public static Logger InitializeDates(string MainPath = "", string FileLogName = "", long MaxFileLength = 20000000, int AutoDeleteLogsDays = 7)
        {
            Logger Logger = new Logger
            {
                Type = LoggerType.Dates,
                MainPath = MainPath,
                FileLogName = FileLogName,
                MaxFileLength = MaxFileLength,
                AutoDeleteLogsDays = AutoDeleteLogsDays
            };
            Logger.Initialize();
            return Logger;
        }
        private void Initialize()
        {
            if (IsInitialized) return;
            try
            {
                // With no MainPath, both the folder and the log name come from the running
                // executable and replace any FileLogName given. For example, an executable named
                // tool.exe logs to tool.log beside it in the Files layout.
                if (string.IsNullOrEmpty(this.MainPath))
                {
                    var initial = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
                    this.MainPath = System.IO.Path.GetDirectoryName(initial);
                    this.FileLogName = System.IO.Path.GetFileNameWithoutExtension(initial);
                }
                if (!System.IO.Directory.Exists(this.MainPath))
                {
                    System.IO.Directory.CreateDirectory(this.MainPath);
                }
            }
            finally
            {
                // Set in finally, so the flag is true even when directory creation threw, and a
                // second call returns at once.
                IsInitialized = true;
            }
        }
        /// <summary>
        /// Automatically Delete Logs (Days -> 0 is disabled)
        /// </summary>
        public void AutoDeleteLogs()
        {
            if (!IsInitialized)
            {
                throw new Exception($"To initialize, use the {nameof(InitializeFiles)} and {nameof(InitializeDates)} methods");
            }
            // Only a Dates logger prunes; for a Files logger this returns without doing anything.
            // Initialize_Dates also calls it each time a new dated file is opened.
            if (Type == LoggerType.Dates)
            {
                AutoDeleteLogs_Dates(MainPath);
            }
        }
        /// <summary>
        /// Information, Error, Log, WriteProcessLog and WriteLog all forward unchanged to Write, so
        /// the written line carries no level or category marker.
        /// </summary>
        public void Information(Exception ex)
        {
            Write(ex);
        }
        public void Information(string text)
        {
            Write(text);
        }
        public void Error(Exception ex)
        {
            Write(ex);
        }
        public void Error(string text)
        {
            Write(text);
        }
        public void Log(Exception ex)
        {
            Write(ex);
        }
        public void Log(string text)
        {
            Write(text);
        }
        /// <summary>
        /// Method to register exceptions with stacktrace
        /// </summary>
        /// <param name="ex"></param>
        public void WriteProcessLog(Exception ex)
        {
            Write(ex);
        }
        /// <summary>
        /// Method to write text
        /// </summary>
        /// <param name="text"></param>
        public void WriteProcessLog(string text)
        {
            Write(text);
        }
        /// <summary>
        /// Method to write exceptions with stacktrace
        /// </summary>
        /// <param name="ex"></param>
        public void WriteLog(Exception ex)
        {
            Write(ex);
        }
        /// <summary>
        /// Method to write text
        /// </summary>
        /// <param name="text"></param>
        public void WriteLog(string text)
        {
            Write(text);
        }
        /// <summary>
        /// Method to write exceptions with stacktrace
        /// </summary>
        /// <param name="ex"></param>
        public void Write(Exception ex)
        {
            // Joins the message chain outermost first, then the stack trace, with " => " between
            // the parts. An exception "A" wrapping "B" becomes "A => B => " followed by its trace.
            // An exception that was never thrown has a null StackTrace and gets no trace part.
            var msg = ex.Message;
            var innerEx = ex.InnerException;
            while (innerEx != null)
            {
                msg += " => " + innerEx.Message;
                innerEx = innerEx.InnerException;
            }
            if (ex.StackTrace != null)
            {
                msg += " => "+ex.StackTrace;
            }
            this.Write(msg);
        }
        /// <summary>
        /// Method to write text
        /// </summary>
        /// <param name="text"></param>
        public void Write(string text)
        {
            if (!IsInitialized)
            {
                throw new Exception($"To initialize, use the {nameof(InitializeFiles)} and {nameof(InitializeDates)} methods");
            }
            // When IsWriteLog is false, the text is dropped silently without taking the lock.
            if (!this.IsWriteLog) return;
            lock (WriteLogAsync)
            {
                switch (this.Type)
                {
                    case LoggerType.Files:
                        this.WriteFiles(text);
                        break;
                    case LoggerType.Dates:
                        this.WriteDates(text);
                        break;
                    default:
                        break;
                }
            }
        }
        private void WriteFiles(string text)
        {
            try
            {
                // CheckLog_Files fixes FileLog and rotates it if needed before the append, and
                // AppendAllText creates the file when it is absent. Each line is the local time in
                // current-culture format, a space, the text and a newline.
                this.CheckLog_Files();
                try
                {
                    System.IO.File.AppendAllText(this.FileLog,
                        System.DateTime.Now.ToString() + " " +
                        text + Environment.NewLine, Encoding.UTF8);
                }
                catch
                {
                    return;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Method Check if File Exists or Create File
        /// </summary>
        private void CheckLog_Files()
        {
            try
            {
                if (string.IsNullOrEmpty(this.FileLog))
                {
                    // The path is fixed on first use from MainPath and FileLogName and kept
                    // afterwards.
                    this.FileLog = System.IO.Path.Combine(this.MainPath, FileLogName + ".log");
                }
                // FileInfo.Length throws for a file that does not exist yet. That exception is
                // caught here, so the first write goes on to create the file. The size check runs
                // before the append, so a file can exceed MaxFileLength by the last line written.
                System.IO.FileInfo fileinfo = new System.IO.FileInfo(this.FileLog);
                if (fileinfo.Length > this.MaxFileLength)
                {
                    MoveFile_Files(this.FileLog);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Moves the overflowing file to FileLogName_index.log, first pushing any existing copy one
        /// index higher. With MaxNumberFiles 3, an existing name_2 is deleted (index 2 &gt; 1) and
        /// name_1 is moved to name_2. Then name.log becomes name_1, so at most name.log, name_1 and
        /// name_2 remain.
        /// </summary>
        private void MoveFile_Files(string fileLog, int index = 1)
        {
            try
            {
                string myFile = System.IO.Path.Combine(this.MainPath, $"{this.FileLogName}_{index}.log");
                if (System.IO.File.Exists(myFile))
                {
                    // Beyond index MaxNumberFiles - 2, the oldest copy is deleted instead of
                    // shifted, which ends the recursion.
                    if (index > (this.MaxNumberFiles - 2))
                    {
                        System.IO.File.Delete(myFile);
                    }
                    else
                    {
                        MoveFile_Files(myFile, index + 1);
                    }
                }
                // A failed move or delete is swallowed. The large file stays in place, and the
                // next write's size check tries the rotation again.
                System.IO.File.Move(fileLog, myFile);
            }
            catch
            {
            }
        }
        private void WriteDates(string text)
        {
            try
            {
                // CheckLog_Dates opens a new file when one is needed, then the same timestamped
                // append as in WriteFiles follows.
                this.CheckLog_Dates();
                try
                {
                    System.IO.File.AppendAllText(this.FileLog,
                        System.DateTime.Now.ToString() + " " +
                        text + Environment.NewLine, Encoding.UTF8);
                }
                catch
                {
                    return;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Method Check if File Exists or Create File
        /// </summary>
        private void CheckLog_Dates()
        {
            try
            {
                // A changed short date opens a new file and skips the size check; this includes
                // the empty starting value. The comparison uses current-culture short dates, while
                // folder names use yyyy_MM_dd.
                if (CurrentDate != System.DateTime.Now.ToShortDateString())
                {
                    Initialize_Dates();
                    return;
                }
                System.IO.FileInfo fileinfo = new System.IO.FileInfo(this.FileLog);
                // Unlike the Files layout, reaching exactly MaxFileLength already starts a new
                // file, and the full file stays where it is instead of being renamed.
                if (fileinfo.Length >= this.MaxFileLength)
                {
                    Initialize_Dates();
                }
            }
            catch
            {
            }
        }
        internal void Initialize_Dates()
        {
            try
            {
                int index = 1;
                // Each new file goes into a MainPath subfolder named yyyy_MM_dd and is named
                // HH_mm_ss.log. If that name is taken, _1, _2 and so on are appended until a free
                // name is found.
                string path = System.IO.Path.Combine(this.MainPath, DateTime.Now.ToString("yyyy_MM_dd"));
                // A folder that cannot be created is ignored here. The later append then fails,
                // and that line is lost.
                try { System.IO.Directory.CreateDirectory(path); } catch (Exception) { }
                this.FileLog = System.IO.Path.Combine(path, System.DateTime.Now.ToString("HH_mm_ss") + ".log");
                while (System.IO.File.Exists(this.FileLog))
                {
                    this.FileLog = System.IO.Path.Combine(path, System.DateTime.Now.ToString("HH_mm_ss") + "_" + index.ToString() + ".log");
                    index++;
                }
                // CurrentDate is recorded only after a file name is chosen. An exception above
                // leaves it unchanged, so the next write tries again.
                CurrentDate = System.DateTime.Now.ToShortDateString();
            }
            finally
            {
                // Pruning runs in finally after each new file, even when choosing the file failed.
                AutoDeleteLogs();
            }
        }
        /// <summary>
        /// Automatically Delete Logs in dates
        /// </summary>
        /// <param name="pathLog"></param>
        private void AutoDeleteLogs_Dates(string pathLog)
        {
            try
            {
                // A value of 0 turns pruning off entirely.
                if (AutoDeleteLogsDays == 0) return;
                System.DateTime actualDateTime = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                var directories = System.IO.Directory.GetDirectories(pathLog);
                for (int i = 0; i < directories.Length; i++)
                {
                    var directory = directories[i];
                    System.IO.DirectoryInfo system_DirectoryInfo = new System.IO.DirectoryInfo(directory);
                    // Folders whose names don't parse as yyyy_MM_dd are skipped, so other folders
                    // in MainPath are left alone.
                    if (!System.DateTime.TryParseExact(system_DirectoryInfo.Name, "yyyy_MM_dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _)) continue;
                    // Compares the calendar day of each folder's creation time, not its name. With
                    // 7 days, a folder created on the 1st is removed from the 8th on. Only
                    // subfolders of MainPath named like yyyy_MM_dd are checked.
                    System.DateTime createDateTime = new System.DateTime(system_DirectoryInfo.CreationTime.Year, system_DirectoryInfo.CreationTime.Month, system_DirectoryInfo.CreationTime.Day);
                    var quantityDays = (actualDateTime - createDateTime).TotalDays;
                    if (quantityDays >= AutoDeleteLogsDays)
                    {
                        // Deletes the folder recursively, together with its log files. A failure
                        // on one folder leaves the loop through the outer catch, and later folders
                        // wait for the next pruning.
                        system_DirectoryInfo.Delete(true);
                    }
                }
            }
            catch { }
        }
    }
