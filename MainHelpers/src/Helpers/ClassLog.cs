using System;
using System.Diagnostics;
using System.IO;
using Helpers;

namespace Helpers
{
    public class ClassLog
    {
        #region public variables
        private bool IsProcessLog { get; set; } = true;
        private string CurrentDate = "";
        public string FileProcessLog = "";
        #endregion
        #region internal properties

        public void WriteLog(string text)
        {
            WriteProcessLog(text);
        }

        private object WriteProcessLogAsync = new object();
        //Process log
        public void WriteProcessLog(string text)
        {
            if (!(IsProcessLog))
                return;

            lock (WriteProcessLogAsync)
            {
                CheckProcessLog();
                try
                {
                    System.IO.File.AppendAllText(FileProcessLog, ClassSystem.ToString(DateTime.Now) + " " + text + Environment.NewLine, System.Text.Encoding.UTF8);
                }
                catch { }
            }

        }

        public void WriteProcessLogTrace(string text)
        {
            try
            {
                StackFrame CallStack = new StackFrame(1, true);
                string methodName = CallStack.GetMethod().ToString();
                int line = CallStack.GetFileLineNumber();
                text = text.Insert(0, $"{methodName}:{line} -> ");
                WriteProcessLog(text);
            }
            catch
            { }
        }
        private void CheckProcessLog()
        {
            try
            {
                if (CurrentDate != DateTime.Now.ToShortDateString())
                {
                    Initialize();
                    return;
                }

                FileInfo fileInfo = new FileInfo(FileProcessLog);
                { //10 MB
                    var withBlock = fileInfo;
                    if (withBlock.Length >= 10000000)
                    {
                        Initialize();
                        return;
                    }
                }
            }
            catch
            { }
        }
        #endregion
        #region public methods
        public void WriteProcessLog(Exception ex)
        {
            WriteProcessLog(ex.ToString());
        }

        public void Initialize()
        {
            try
            {
                int iN = 1;
                string logPath = System.IO.Path.Combine(MainHelpers.Paths.PathLog, System.DateTime.Now.ToString("yyyy_MM_dd"));
                try
                {
                    System.IO.Directory.CreateDirectory(logPath);
                }
                catch { }

                FileProcessLog = System.IO.Path.Combine(logPath, System.DateTime.Now.ToString("HH_mm_ss") + ".log");
                while (System.IO.File.Exists(FileProcessLog))
                {
                    FileProcessLog = System.IO.Path.Combine(logPath, System.DateTime.Now.ToString("HH_mm_ss") + "_" + iN.ToString() + ".log");
                    iN = iN + 1;
                }
                CurrentDate = System.DateTime.Now.ToShortDateString();
            }
            finally
            {
                AutoDeleteLogs();
            }
        }

        public void WriteProcessLogApart(string html, string prefix, string extension)
        {
            try
            {
                string logPath = System.IO.Path.Combine(MainHelpers.Paths.PathLog, System.DateTime.Now.ToString("yyyy_MM_dd"));
                try
                {
                    System.IO.Directory.CreateDirectory(logPath);
                }
                catch { }

                System.IO.File.WriteAllText(System.IO.Path.Combine(logPath, $"{prefix}_{DateTime.Now:HH_mm_ss}{extension}"), html, System.Text.Encoding.UTF8);
            }
            catch
            { }
        }

        public void AutoDeleteLogs()
        {
            try
            {
                // The robot settings, as the program loaded them at its start.
                var cSetting = new ClassSetting();
                cSetting.LoadRobotSetting();
                int iDays = cSetting.GetInt32("AutoDeleteLogsDays", 7);
                if (iDays == 0)
                    return;

                DateTime dtNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                foreach (var dir in Directory.GetDirectories(MainHelpers.Paths.PathLog))
                {
                    DirectoryInfo di = new DirectoryInfo(dir);
                    DateTime dtDir = new DateTime(di.CreationTime.Year, di.CreationTime.Month, di.CreationTime.Day);
                    if ((dtNow - dtDir).TotalDays >= iDays)
                    {
                        di.Delete(true);
                    }
                }
            }
            catch
            { }
        }
        #endregion
    }
}
