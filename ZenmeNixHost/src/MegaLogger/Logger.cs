/*
 * Appends timestamped lines to log files in one of two layouts, chosen by the factory used. One
 * layout is a single file that rolls into numbered copies when it grows too large; the other is a
 * folder per day holding files named by their start time, with old day folders deleted. Both
 * factories set the properties and then call Initialize, which Write requires. Every public write
 * method ends in Write(string), which holds a per-instance lock while the mode's checker picks or
 * rotates the target file and the line is appended. I/O failures while rotating or appending are
 * swallowed.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace MegaLogger 
{
    public class Logger
    {
        public LoggerType Type { get; set; }
        public string MainPath { get; set; } = "";
        public string FileLogName { get; set; } = "";
        public long MaxFileLength { get; set; } = 20000000;
        public int AutoDeleteLogsDays { get; set; } = 7;
        /// <summary>
        /// Counts the live .log file plus its numbered copies in Files mode.
        /// </summary>
        public int MaxNumberFiles { get; set; } = 3;
        public bool IsWriteLog { get; set; } = true;

        private string FileLog = "";
        private bool IsInitialized = false;
        private Object WriteLogAsync = new Object();
        /// <summary>
        /// Stays empty until a Dates-mode file is opened, which forces a new file on the first
        /// write.
        /// </summary>
        private string CurrentDate = "";

        // Inicializa o logger escrever no máximo em 3 arquivos (MaxNumberFiles)
        public static Logger InitializeFiles(string MainPath = "", string FileLogName = "", long MaxFileLength = 20000000, int MaxNumberFiles = 3)
        {
            Logger logger = new Logger 
                { 
                    Type = LoggerType.Files,
                    MainPath = MainPath,
                    FileLogName = FileLogName,
                    MaxFileLength = MaxFileLength,
                    MaxNumberFiles = MaxNumberFiles
                };

            logger.Initialize();
            return logger;
        }

        // Inicializa o logger e cria um novo arquivo a cada dia ou quando atinge o tamanho máximo
        public static Logger InitializeDates(string MainPath = "", string FileLogName = "", long MaxFileLength = 20000000, int AutoDeleteLogsDays = 7)
        {
            Logger logger = new Logger 
                { 
                    Type = LoggerType.Dates,
                    MainPath = MainPath,
                    FileLogName = FileLogName,
                    MaxFileLength = MaxFileLength,
                    AutoDeleteLogsDays = AutoDeleteLogsDays
                };

            logger.Initialize();
            return logger;
        }

        /// <summary>
        /// With no folder given, the folder and the base name both come from the executable,
        /// replacing any FileLogName passed in. The flag is set in finally, but an exception from
        /// creating the folder still reaches the factory's caller.
        /// </summary>
        private void Initialize()
        {
            if (IsInitialized)
            {
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(MainPath)) 
                {
                    string? pathProcess = Process.GetCurrentProcess().MainModule.FileName;
                    MainPath = Path.GetDirectoryName(pathProcess);
                    FileLogName = Path.GetFileNameWithoutExtension(pathProcess);
                }

                if (!Directory.Exists(MainPath))
                {
                    Directory.CreateDirectory(MainPath);
                }
            }
            finally
            {
                IsInitialized = true;
            }
        }

        public void AutoDeleteLogs()
        {
            if (!IsInitialized) { throw new Exception("To initialize, use the InitializeFiles and InitializeDates methods"); }
            if (Type != LoggerType.Dates) { return; }
            AutoDeleteLogs_Dates(MainPath);
        }

        /// <summary>
        /// This pair, like the Error, Log, WriteProcessLog and WriteLog pairs below, forwards
        /// unchanged to Write, so no level tells their lines apart.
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

        public void WriteProcessLog(Exception ex) 
        {
            Write(ex);

        }

        public void WriteProcessLog(string text) 
        {
            Write(text);
        }

        public void WriteLog(Exception ex) 
        {
            Write(ex);

        }

        public void WriteLog(string text) 
        {
            Write(text);
        }

        /// <summary>
        /// Joins the message chain outermost first and then adds only the outer stack trace, e.g.
        /// 'A =&gt; B =&gt; &lt;stack&gt;' for A wrapping B; an exception that was never thrown has
        /// no trace.
        /// </summary>
        public void Write(Exception ex)
        {
            string txt = ex.Message;
            Exception? exTmp = ex.InnerException;

            while (exTmp != null)
            {
                txt = txt + " => " + exTmp.Message;
                exTmp = exTmp.InnerException;
            }

            if (ex.StackTrace != null) { txt = txt + " => " + ex.StackTrace; }
            Write(txt);                
        }

        public void Write(string text)
        {
            if (!IsInitialized) 
            { 
                throw new Exception("To initialize, use the InitializeFiles and InitializeDates methods"); 
            }

            if (!IsWriteLog) { return; }

            // Picking or rotating the file and appending both happen under one lock, so concurrent
            // callers cannot rotate the same file twice.
            lock (WriteLogAsync)
            {
                if (Type == LoggerType.Files)
                {
                    WriteFiles(text);
                }
                else if (Type == LoggerType.Dates)
                {
                    WriteDates(text);
                }
            }
        }

        private void WriteFiles(string text)
        {
            try
            {
                CheckLog_Files();

                try
                {
                    // Each line is the local time in the current culture's format, a space, the
                    // text and a newline, written as UTF-8; the file is opened and closed for
                    // every line.
                    File.AppendAllText(FileLog, DateTime.Now.ToString() + " " + text + Environment.NewLine, System.Text.Encoding.UTF8);
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        private void CheckLog_Files()
        {
            try
            {
                if (string.IsNullOrEmpty(FileLog))
                {
                    FileLog  = Path.Combine(MainPath, FileLogName + ".log");
                }
                
                // FileInfo.Length throws when the file does not exist yet; the catch then skips
                // rotation and the append creates the file.
                var info = new FileInfo(FileLog);

                if (info.Length > MaxFileLength)
                {
                    MoveFile_Files(FileLog);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renames fileLog into slot index, first pushing a taken slot up by recursion. With
        /// MaxNumberFiles = 3, _1 moves to _2 (an existing _2 is deleted, since 2 &gt; 1), then the
        /// .log becomes _1, leaving at most three files.
        /// </summary>
        private void MoveFile_Files(string fileLog, int index = 1) 
        {
            try
            {
                string nextFile = Path.Combine(MainPath, $"{FileLogName}_{index}.log");

                if (File.Exists(nextFile))
                {
                    if (index > (MaxNumberFiles-2))
                    {
                        File.Delete(nextFile);
                    }
                    else
                    {
                        MoveFile_Files(nextFile, index + 1);
                    }
                }

                File.Move(fileLog, nextFile);
            }
            catch
            {
            }
        }

        private void WriteDates(string text)
        {
            try
            {
                CheckLog_Dates();

                try
                {
                    File.AppendAllText(FileLog, DateTime.Now.ToString() + " " + text + Environment.NewLine, System.Text.Encoding.UTF8);
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        private void CheckLog_Dates()
        {
            try
            {
                // A new local date, or the empty start value, opens a new file before any size
                // check; the short-date string follows the current culture.
                if (CurrentDate != DateTime.Now.ToShortDateString())
                {
                    Initialize_Dates();
                    return;
                }

                var info = new FileInfo(FileLog);

                // Here, reaching the limit exactly also starts a new file, and nothing is renamed;
                // the full file stays in its day folder.
                if (info.Length >= MaxFileLength)
                {
                    Initialize_Dates();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens MainPath/yyyy_MM_dd/HH_mm_ss.log, adding _1, _2 and so on while the name is taken,
        /// e.g. 14_05_09_1.log for a second file started in the same second. Pruning runs in
        /// finally, so it happens even if this throws.
        /// </summary>
        internal void Initialize_Dates()
        {
            try
            {
                int index = 1;

                string pathLog = Path.Combine(MainPath, DateTime.Now.ToString("yyyy_MM_dd"));

                try 
                {
                    Directory.CreateDirectory(pathLog);
                }
                catch
                {
                }

                FileLog = Path.Combine(pathLog, DateTime.Now.ToString("HH_mm_ss") + ".log");

                while (File.Exists(FileLog))
                {
                    FileLog = Path.Combine(pathLog, DateTime.Now.ToString("HH_mm_ss") + "_" + index.ToString() + ".log");
                    index ++;
                }

                CurrentDate = DateTime.Now.ToShortDateString();
            }
            finally
            {
                AutoDeleteLogs();
            }
        }

        private void AutoDeleteLogs_Dates(string pathLog)
        {
            try
            {
                // Se AutoDeleteLogsDays = 0 não deleta nada, mantém todos os logs
                if (AutoDeleteLogsDays == 0) { return; }

                // Age is counted in whole days from the folder's creation date, not its name, to
                // today; with 7, a folder created seven days ago is removed and one from six days
                // ago stays.
                DateTime dt1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                // Only subfolders of MainPath named like the yyyy_MM_dd folders this class creates
                // are candidates.
                string[] dirs = Directory.GetDirectories(pathLog);

                foreach (string s in dirs)
                {
                    DirectoryInfo dir = new DirectoryInfo(s);
                    if (!DateTime.TryParseExact(dir.Name, "yyyy_MM_dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)) { continue; }
                    DateTime dt2 = new DateTime(dir.CreationTime.Year, dir.CreationTime.Month, dir.CreationTime.Day);

                    if ((dt1 - dt2).TotalDays >= AutoDeleteLogsDays)
                    {
                        // Deletes recursively; an error leaves the loop through the outer catch,
                        // so later folders wait until the next new file is opened.
                        dir.Delete(true);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
