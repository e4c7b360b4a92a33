/*
 * Holds process-wide designer state in one lazily created instance reached through Variables. This
 * covers the current and previous run modes, the next block ID, fixed mode groups for quick
 * checks, file extensions, remembered window rectangles and form selections, and an INI settings
 * store loaded on first use. Changing the run mode clears the block IDs on stop or idle and
 * refreshes the main window colour and command availability.
 */
using Helpers;

using IniParser;
using IniParser.Model;

using MVVM_Framework;

using ReactiveUI;

using System;

using System.Collections.Concurrent;
using System.Linq;

using System.IO;
using System.Xml.Serialization;

namespace DiagramDesigner.Models
{
    internal class Globals : BindableBase
    {
        private CurrentRunMode _currentRunMode;
        private CurrentRunMode _lastRunMode;

        public CurrentRunMode CurrentRunMode
        {
            get { return _currentRunMode; }
            set
            {

                // The outgoing mode becomes LastRunMode unless it is paused, and this happens even
                // when the new value equals the current one. For example, RUNDEBUG to PAUSED
                // records RUNDEBUG, and PAUSED back to RUNDEBUG records nothing, so LastRunMode
                // stays RUNDEBUG.
                if (_currentRunMode != CurrentRunMode.CR_PAUSED)
                {
                    LastRunMode = _currentRunMode;
                }

                if (this.SetProperty(ref _currentRunMode, value))
                {
                    // Stop and idle clear both block IDs. LastRunMode's filter ignores CR_STOP, so
                    // only idle replaces it here.
                    if (value == CurrentRunMode.CR_STOP || value == CurrentRunMode.CR_IDLE)
                    {
                        __NextBlockID = Guid.Empty; __CurrentBlockID = Guid.Empty;
                        LastRunMode = value;
                    }

                    App.SetMainWindowColor(_currentRunMode);
                    App.MainModel?.UpdateCanCommands();

                }
            }
        }

        public CurrentRunMode LastRunMode
        {
            get { return _lastRunMode; }
            // Accepts only idle, run, paused and the three debug modes; any other value, such as
            // stop or a console mode, leaves the stored mode unchanged.
            set { if (value == CurrentRunMode.CR_IDLE || value == CurrentRunMode.CR_RUN || value == CurrentRunMode.CR_PAUSED || value == CurrentRunMode.CR_RUNDEBUG || value == CurrentRunMode.CR_RUNSTEPINTO || value == CurrentRunMode.CR_RUNSTEPOVER) { _lastRunMode = value; } }
        }

        private Guid _nextBlockID = Guid.Empty;

        public Guid __NextBlockID
        {
            get { return _nextBlockID; }
            set { this.SetProperty(ref _nextBlockID, value); }
        }

        private Guid _currentBlockID = Guid.Empty;

        public Guid __CurrentBlockID
        {
            get { return _currentBlockID; }
            set { this.SetProperty(ref _currentBlockID, value); }
        }


        /// <summary>
        /// Sets __NextBlockID: a non-empty next ID wins, then the current ID, else empty. For
        /// example, (A, empty) stores A and (A, B) stores B. __CurrentBlockID is not touched.
        /// </summary>
        public void SetBlockID(Guid currentBlockID, Guid nextBlockID)
        {
            if (nextBlockID != Guid.Empty)
            {
                __NextBlockID = nextBlockID;
                return;
            }

            if (currentBlockID != Guid.Empty)
            {
                __NextBlockID = currentBlockID;
                return;
            }
            __NextBlockID = Guid.Empty;
        }


        /// <summary>
        /// Paused counts as running, so IsCurrentModeInRunningModes stays true during a pause;
        /// DebugAndPauseModes excludes plain run.
        /// </summary>
        public CurrentRunMode[] RunningModes { get; } = { CurrentRunMode.CR_RUN, CurrentRunMode.CR_RUNDEBUG, CurrentRunMode.CR_RUNSTEPINTO, CurrentRunMode.CR_RUNSTEPOVER, CurrentRunMode.CR_PAUSED };
        public CurrentRunMode[] DebugAndPauseModes { get; } = { CurrentRunMode.CR_RUNDEBUG, CurrentRunMode.CR_RUNSTEPINTO, CurrentRunMode.CR_RUNSTEPOVER, CurrentRunMode.CR_PAUSED };
        
        public CurrentRunMode[] DebugModes { get; } = { CurrentRunMode.CR_RUNDEBUG, CurrentRunMode.CR_RUNSTEPINTO, CurrentRunMode.CR_RUNSTEPOVER };
        public CurrentRunMode[] PauseModes { get; } = { CurrentRunMode.CR_PAUSED };

        public CurrentRunMode[] ConsoleModes { get; } = { CurrentRunMode.CR_INVOKEPSCOMMAND, CurrentRunMode.CR_GETINTELLISENCE };

        public bool IsCurrentModeInRunningModes
        {
            get { return RunningModes.Contains(CurrentRunMode); }
        }
        public bool IsCurrentModeInDebugModes
        {
            get { return DebugModes.Contains(CurrentRunMode); }
        }
        public bool IsCurrentModeInDebugAndPauseModes
        {
            get { return DebugAndPauseModes.Contains(CurrentRunMode); }
        }
        public bool IsCurrentModeInPauseModes
        {
            get { return PauseModes.Contains(CurrentRunMode); }
        }
        public bool IsCurrentModeInConsoleModes
        {
            get { return ConsoleModes.Contains(CurrentRunMode); }
        }




        public bool IsLastModeInDebugModes
        {
            get { return DebugModes.Contains(LastRunMode); }
        }
        /// <summary>
        /// Idle counts as stopped alongside stop.
        /// </summary>
        public bool IsStopMode
        {
            get
            {
                return (CurrentRunMode == CurrentRunMode.CR_STOP || CurrentRunMode == CurrentRunMode.CR_IDLE);
            }
        }
        public string ProjectExtension { get; set; } = "sherpa";
        public string SolutionExtension { get; set; } = "sherpax";
        public string DiagramExtension { get; set; } = "process";
        public string CompiledProjectExtension { get; set; } = "robot";

        /// <summary>
        /// Window rectangles start as MyRect.Empty and live as long as the singleton.
        /// </summary>
        public MyRect SelectorWindowRect = MyRect.Empty;
        public MyRect EditArgumentWindowRect = MyRect.Empty;
        public MyRect FindReplaceWindowRect = MyRect.Empty;
        public MyRect RegexTesterWindowRect = MyRect.Empty;
        public MyRect DeleteUnusedVariableWindowRect = MyRect.Empty;
        public MyRect PublishAsOrkestrWindowRect = MyRect.Empty;
        public MyRect ManagerPackageWindowRect = MyRect.Empty;

        public MyRect ChatWindowRect = MyRect.Empty;

        public string FormManagerPackage_LastSelectedGuid = "";
        public string FormPublishAsOrkestr_LastSelectedGuid = "";
        public string FormPublishAsOrkestr_NameFilter1 = "";


        #region Singleton

        /// <summary>
        /// Lazy gives one-time, thread-safe construction, and the private constructor leaves
        /// Variables as the only instance.
        /// </summary>
        private static readonly Lazy<Globals> lazy = new Lazy<Globals>(() => new Globals());

        public static Globals Variables { get { return lazy.Value; } }

        private Globals()
        {
        }
        #endregion

        private IniData _orkestrSetting;

        /// <summary>
        /// Loaded on the first read and cached. Callers change the returned IniData in place and
        /// then call SaveOrkestrSetting to persist it.
        /// </summary>
        public IniData OrkestrSetting
        {
            get
            {
                if (_orkestrSetting is null)
                    LoadOrkestrSetting();
                return _orkestrSetting;
            }
        }

        /// <summary>
        /// Creates an empty file if none exists, reads it as UTF-8, and retries with
        /// Encoding.Default if that throws. Any other failure leaves an empty IniData.
        /// </summary>
        private void LoadOrkestrSetting()
        {
            try
            {
                string _pathSetting = Path.Combine(MainHelpers.Paths.PathSettingDesigner, "PublishAsOrkestr.ini");
                var parser = new FileIniDataParser();

                if (!File.Exists(_pathSetting))
                {
                    File.Create(_pathSetting).Close();
                }

                try
                {
                    _orkestrSetting = parser.ReadFile(_pathSetting, System.Text.Encoding.UTF8);
                }
                catch
                {
                    _orkestrSetting = parser.ReadFile(_pathSetting, System.Text.Encoding.Default);
                }
            }
            catch
            {
                _orkestrSetting = new IniData();
            }
        }

        /// <summary>
        /// Writes the cached data as UTF-8 to the same file; errors are swallowed, so a failed save
        /// is silent.
        /// </summary>
        public void SaveOrkestrSetting()
        {
            try
            {
                string _pathSetting = Path.Combine(MainHelpers.Paths.PathSettingDesigner, "PublishAsOrkestr.ini");
                var parser = new FileIniDataParser();
                parser.SaveFile(_pathSetting, _orkestrSetting, System.Text.Encoding.UTF8);
            }
            catch
            {
            }
        }
    }
}
