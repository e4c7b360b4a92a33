/*
 * Wraps an NLog logger configured from nlog.config.xml in the robot settings folder, and writes a
 * built-in default config there first when the file is missing. Setup runs once, from the
 * constructor. If setup throws, the reason goes to the process log via App.cLog and logger stays
 * null, which makes every Add method do nothing. AddLog routes script log records and PSInfo
 * messages to the info, error or warning level, and every method swallows exceptions.
 */
using NLog.Config;
using System;
using System.IO;
using System.Text;

namespace ProcessAgent
{
    public class ClassNLog
    {
        private NLog.Logger logger;

        public ClassNLog()
        {
            Initialize();
        }

        private void Initialize()
        {
            try
            {
                string path = Path.Combine(MainHelpers.Paths.PathSettingRobot, "nlog.config.xml");
                if (!File.Exists(path))
                {
                    File.WriteAllText(path, Properties.Resources.NLogDefaultConfig, Encoding.UTF8);
                }

                var config = new XmlLoggingConfiguration(path);
                // AutoReload lets NLog pick up edits to the config file while the agent runs.
                config.AutoReload = true;
                // InitializeSucceeded is null when the outcome is not known, so only an explicit
                // false is reported; the configuration is applied either way.
                if (config.InitializeSucceeded != null && !config.InitializeSucceeded.Value)
                {
                    App.cLog.WriteProcessLog("NLog: Initialization error");
                }
                NLog.LogManager.Configuration = config;
                logger = NLog.LogManager.GetCurrentClassLogger();
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                // Appends each nested inner message in turn; for example, outer "A" wrapping "B"
                // gives "A => B".
                for (Exception exTemp = ex.InnerException; exTemp != null; exTemp = exTemp.InnerException)
                {
                    error += $" => {exTemp.Message}";
                }
                App.cLog.WriteProcessLog("NLog: " + error);
            }
        }

        public void AddLogInfo(string message)
        {
            try
            {
                if (logger == null)
                {
                    return;
                }
                logger.Info(message);
            }
            catch
            {
            }
        }

        public void AddLogError(string message)
        {
            try
            {
                if (logger == null)
                {
                    return;
                }
                logger.Error(message);
            }
            catch
            {
            }
        }

        public void AddLogWarning(string message)
        {
            try
            {
                if (logger == null)
                {
                    return;
                }
                logger.Warn(message);
            }
            catch
            {
            }
        }

        public void AddLogDebug(string message)
        {
            try
            {
                if (logger == null)
                {
                    return;
                }
                logger.Debug(message);
            }
            catch
            {
            }
        }

        internal void AddLog(BlockLog log)
        {
            try
            {
                if (log == null)
                {
                    return;
                }
                string text = log.Text;
                // Text that begins with ERROR: goes to the error level with the prefix and
                // surrounding whitespace removed, so "ERROR:  disk full" logs "disk full". Any
                // other text goes to info, and a null Text throws and is swallowed.
                if (text.StartsWith("ERROR:"))
                {
                    AddLogError(text.Substring("ERROR:".Length).Trim());
                    return;
                }

                AddLogInfo(text);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps InternalName Log to info, ErrorBlock to error and ErrorBlockLight to warning, with
        /// case-sensitive comparison; any other name is not sent to NLog.
        /// </summary>
        internal void AddLog(PSInfo info)
        {
            try
            {
                if (info == null)
                {
                    return;
                }
                string cMode = info.InternalName;
                if (cMode == "Log")
                {
                    AddLogInfo(info.InternalValue);
                    return;
                }
                if (cMode == "ErrorBlock")
                {
                    AddLogError(info.InternalValue);
                    return;
                }
                if (cMode == "ErrorBlockLight")
                {
                    AddLogWarning(info.InternalValue);
                    return;
                }
            }
            catch
            {
            }
        }
    }
}
