/*
 * Base for the capture tools: it holds the shared capture state, the success, error and cancel
 * events, and the replay entry point. Initialize copies the block ID, command string, property
 * name, internal name, type and mode from a Command, and wires the highlight and anchor helpers to
 * this instance, so it must run before Capture. Each tool overrides Capture, and a capture ends in
 * OnToolsSuccess, OnToolsError or OnToolsCancel, each of which disposes the tool before raising
 * its event. Invoke prepares a block and calls the overridable Processed, which stores its outcome
 * in block.Result.
 */
using Newtonsoft.Json;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using MainHelpers;
using System;
using System.Drawing;
using SherpaAXUI;
using SkiaSharp;
using System.IO;
using AutomationElement = ProcessAgent.Automation.AutomationElement;

namespace ProcessAgent.ClassTools
{
    public class ClassBase
    {
        #region Variables
        internal int CurrentProcessId;
        internal ClassThumbImage cThumbImage = new ClassThumbImage();
        internal ControlHighlightElement cHighlightElement = new ControlHighlightElement();
        internal ClassAnchorElement cAnchorElement = new ClassAnchorElement();
        internal AutomationElement CurrentSelectedElement;
        internal BlockSelector CurrentBlockSelector;
        public string CurrentInternalName = "";
        public bool IsInternet = false;
        public bool IsDesktop = false;
        public bool IsPanel = false;
        public string CommandString { get; set; } = "";
        public string PropertyName { get; set; } = "";
        /// <summary>
        /// Internet takes precedence over Panel in the getter. The setter clears all three flags
        /// first, then sets Internet or Panel for those exact strings and Desktop for any other
        /// value, null included.
        /// </summary>
        public string CurrentInternalType
        {
            get
            {
                if (IsInternet)
                {
                    return "Internet";
                }
                if (IsPanel)
                {
                    return "Panel";
                }
                return "Desktop";
            }
            set
            {
                IsInternet = false;
                IsPanel = false;
                IsDesktop = false;
                if (value == "Internet")
                {
                    IsInternet = true;
                    return;
                }
                if (value == "Panel")
                {
                    IsPanel = true;
                    return;
                }
                IsDesktop = true;
            }
        }
        public string CurrentMode = "";
        private string _BlockID;
        /// <summary>
        /// Generated lazily as a lower-case GUID the first time it is read while empty, and then
        /// kept; assigning null or empty makes the next read generate a new one.
        /// </summary>
        public string BlockID
        {
            get
            {
                if (string.IsNullOrEmpty(_BlockID))
                    _BlockID = Guid.NewGuid().ToString().ToLower();
                return _BlockID;
            }
            set { _BlockID = value; }
        }
        public bool AlternateMethod { get; set; }
        #endregion

        #region Events
        public event EventHandler ToolsCancel;
        public event EventHandler<StringArgs> ToolsSuccess;
        public event EventHandler<StringArgs> ToolsError;
        #endregion

        #region Public
        public void Initialize(Command command)
        {
            CurrentProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
            BlockID = command.BlockID;
            CommandString = command.CommandString;

            PropertyName = command.PropertyName;
            // A trailing "True" or "False" is stripped and stored in AlternateMethod. Example:
            // "ClickTrue" becomes "Click" with AlternateMethod true; a name with neither suffix
            // leaves AlternateMethod unchanged.
            if (PropertyName.IsNotEmpty() && PropertyName.EndsWith("True"))
            {
                PropertyName = PropertyName.Substring(0, PropertyName.Length - "True".Length);
                AlternateMethod = true;
            }
            if (PropertyName.IsNotEmpty() && PropertyName.EndsWith("False"))
            {
                PropertyName = PropertyName.Substring(0, PropertyName.Length - "False".Length);
                AlternateMethod = false;
            }

            CurrentInternalName = command.BlockInternalName;
            // Goes through the CurrentInternalType setter, which resets the three type flags and
            // sets one of them.
            CurrentInternalType = command.BlockInternalType;
            CurrentMode = command.Mode;

            cHighlightElement.Initialize(this);
            cAnchorElement.Initialize(this);
        }
        internal void OnToolsCancel()
        {
            Dispose();
            ToolsCancel?.Invoke(this, EventArgs.Empty);
        }
        internal void OnToolsSuccess(string result)
        {
            Dispose();
            ToolsSuccess?.Invoke(this, new StringArgs(result));
        }
        /// <summary>
        /// The thumbnail comes from the highlight's captured image when there is one. That image is
        /// saved as a PNG named by a new GUID in the images folder, and the block stores the file
        /// name without its extension; otherwise cThumbImage supplies the thumbnail. A
        /// serialization failure goes to OnToolsError, so ToolsSuccess is raised only with a fully
        /// serialized block.
        /// </summary>
        internal void OnToolsSuccess(BaseUIBlock block)
        {
            if (cHighlightElement.ImageCaptureCV != null)
            {
                var _name = $"{Guid.NewGuid()}.png";
                _name = Path.Combine(App.cSetting.Paths.PathImages, _name);
                cHighlightElement.ImageCaptureCV.Save(_name, 100);
                block.ThumbImage = Path.GetFileNameWithoutExtension(_name);
            }
            block.ThumbImage = block.ThumbImage ?? cThumbImage.Save();

            string strData;
            try
            {
                strData = Serializer.Xml.Serialize(block);
            }
            catch (Exception _ex)
            {
                OnToolsError(_ex.Message);
                return;
            }

            Dispose();
            ToolsSuccess?.Invoke(this, new StringArgs(strData));
        }
        internal void OnToolsError(string value)
        {
            Dispose();
            ToolsError?.Invoke(this, new StringArgs(value));
        }
        /// <summary>
        /// Runs Capture on a new thread; the thread is passed to App.lang before it starts.
        /// </summary>
        public void CaptureAsync()
        {
            System.Threading.Thread _thread = new System.Threading.Thread(() =>
            {
                Capture();
            });
            App.lang(_thread);
            _thread.Start();
        }
        public virtual void Capture()
        {
        }
        /// <summary>
        /// A missing ProcessID gets a new one, and a Processed override that leaves Result null
        /// counts as success.
        /// </summary>
        public void Invoke(BaseUIBlock block)
        {
            block.ProcessID = block.ProcessID ?? MainHelpers.ProcessID.New();
            ClassNativeElement.SetBlockParams(block);
            Processed(block);
            block.Result = block.Result ?? MainHelpers.PSResult.Success();
        }
        internal virtual void Processed(BaseUIBlock block)
        {
        }
        public virtual void Dispose()
        {
            // Cleanup errors are swallowed, so the callers still raise their events after Dispose.
            try
            {
                App.ShowTextOverlay.Close();
                cThumbImage.Dispose();
                cHighlightElement.Dispose();
            }
            catch
            {
            }
        }

        //
        // Summary:
        //     Генерирует CurrentInternalType у блока по результату проверок
        internal void IsPanelGenerateNameType(ref BaseUIBlock block)
        {
            // Only panel tools change the block. Example: name "Button1" with CSS elements in the
            // selector becomes "Button1Internet" with type Internet; without CSS elements the type
            // is Desktop and the name stays.
            if (IsPanel == false) return;
            if (block.Selector == null) return;

            block.InternalType = "Desktop";

            if (block.Selector.CSSElement != null && block.Selector.CSSElement.Length != 0)
            {
                block.InternalName += "Internet";
                block.InternalType = "Internet";
            }
        }

        /// <summary>
        /// Focuses the target window and returns its bounds, or the whole virtual screen when no
        /// window is found. The PID comes from the tab info when the ProcessID is marked as
        /// internet and the tabs can be set, otherwise from a plain PID. A positive PID focuses by
        /// PID, and any other value falls back to the selector's process name.
        /// </summary>
        internal Rectangle GetProcessWindowRect(ref BaseUIBlock block)
        {
            Rectangle rectWindow = global::Helpers.SystemInformation.VirtualScreen;
            var _pid = block.ProcessID ?? MainHelpers.ProcessID.New();
            int thisPID = 0;
            try
            {
                // An exception here leaves thisPID at 0, so the plain-PID and process-name
                // fallbacks below still run.
                if (IsInternet == true || block.InternalType == "Internet" || _pid.IsInternet)
                {
                    if (_pid.IsInternet)
                    {
                        // Может быть используется браузер, пытаемся получить его из Internet
                        if (App.cWork.UIAutomation.SetInternetTabs(block.ProcessID.TabInfo))
                        {
                            thisPID = MainHelpers.TabInfo.Deserialize(block.ProcessID.TabInfo).PID;
                        }
                    }
                }

            }
            catch { }
            // Может быть это уже simple PID
            if (thisPID == 0)
            {
                if (_pid.IsPID)
                {
                    thisPID = _pid.PID;
                }
            }

            if (thisPID > 0)
            {
                var focWindow = App.cWork.MacAutomation.FocusWindow(thisPID, FocusWindowMethod.KeyboardFocus | FocusWindowMethod.TabWindow);
                if (focWindow != null)
                {
                    rectWindow = focWindow.BoundingRectangle.ToRectangle();
                    App.cLog.WriteLog($"PID.rectWindow = {rectWindow}");
                }
            }
            else
            {
                if (block.Selector != null)
                {
                    if (block.Selector.Process != null)
                    {
                        var focWindow = App.cWork.MacAutomation.FocusWindow(block.Selector.Process.Name, FocusWindowMethod.KeyboardFocus | FocusWindowMethod.TabWindow);
                        if (focWindow != null)
                        {
                            rectWindow = focWindow.BoundingRectangle.ToRectangle();
                            App.cLog.WriteLog($"Process.rectWindow = {rectWindow}");
                        }
                    }
                }
            }
            return rectWindow;
        }
        #endregion


    }
}
