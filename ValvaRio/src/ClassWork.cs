/*
 * Runs one element-capture session. Capture first tears down any earlier session, then starts the
 * mouse and keyboard hooks and the text overlay, and gives a new ControlHighlightElement the
 * OnSuccess and OnCancel callbacks. Either callback ends the session through Stop and notifies
 * Program.fMain. OnSuccess also stores the picked element as SelectedElement. FindElement reaches
 * the same callbacks without user input by looking up an element from a selector.
 */
using Avalonia.Controls;
using MainHelpers;
using ProcessAgent;
using ProcessAgent.Automation;
using SkiaSharp;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using ProcessAgent.ClassTools;
using ProcessAgent.Helpers;
using static ProcessAgent.Helpers.ControlHighlightElement;
using AutomationHelpers = ProcessAgent.AutomationHelpers;
using Process = System.Diagnostics.Process;

namespace ValvaRio
{
    public class ClassWork
    {
        private ControlHighlightElement cHighlightElement;
        public int CurrentProcessId;
        private AutomationElement _currentSelectedElement;
        public bool IsInternet;
        public bool IsDesktop;
        public bool IsPanel;

        public AutomationElement SelectedElement
        {
            get { return _currentSelectedElement; }
        }

        /// <summary>
        /// IsPanel starts true. The highlighter's IsWrongElement reads this through Program.cWork
        /// and then accepts any element not owned by this process.
        /// </summary>
        public ClassWork()
        {
            CurrentProcessId = Process.GetCurrentProcess().Id;
            IsPanel = true;
        }

        /// <summary>
        /// All steps share one try with an empty catch. If an early step throws, the later ones are
        /// skipped. For example, if closing the overlay throws, the hooks are not stopped.
        /// </summary>
        public void Stop()
        {
            try
            {
                cHighlightElement?.Dispose();
                ProcessAgent.App.ShowTextOverlay.Close();
                ProcessAgent.App.StopMouHook();
                ProcessAgent.App.StopKeyHook();
            }
            catch
            {
            }
        }

        public void Capture()
        {
            try
            {
                // Ends any running session first, so the hooks are not started twice and the old
                // highlighter is disposed before it is replaced.
                Stop();

                ProcessAgent.App.StartMouHook();
                ProcessAgent.App.StartKeyHook();
                ProcessAgent.App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);

                cHighlightElement = new ControlHighlightElement();
                // The mode flags are copied into the ClassBase at this point, so changing them
                // later only affects the next Capture.
                cHighlightElement.Initialize(new ClassBase { CurrentProcessId = CurrentProcessId, IsInternet = IsInternet, IsDesktop = IsDesktop, IsPanel = IsPanel });
                // Until a capture succeeds, SelectedElement holds the desktop root rather than the
                // previous pick.
                _currentSelectedElement = ProcessAgent.App.cWork.UIAutomation.GetDesktop();

                cHighlightElement.Start(OnSuccess, OnCancel, HighlightType.Basic, AutomationHelpers.FindElementEnum.None);
            }
            catch
            {
            }
        }

        void OnSuccess(AutomationElement element)
        {
            try
            {
                Stop();
                // Stop runs first, so the hooks and overlay are gone before the main form reacts
                // to the new element.
                _currentSelectedElement = element;

                Program.fMain.OnCaptureSuccessAsync();
            }
            catch
            {
            }
        }

        internal void OnCancel()
        {
            try
            {
                Stop();
                Program.fMain.OnCaptureCancelAsync();
            }
            catch
            {
            }
        }

        internal void FindElement(BlockSelector selector)
        {
            try
            {
                // Cleared first, so a failed lookup or an exception leaves SelectedElement null.
                _currentSelectedElement = null;

                BaseUIBlock findBlock = new BaseUIBlock();
                findBlock.ProcessID = ProcessID.New();
                findBlock.Selector = selector;
                findBlock.CanUsedFast = true;

                // On success this calls OnSuccess directly, so Stop also disposes any highlighter
                // left over from an earlier Capture.
                AutomationElement element = ProcessAgent.App.helpers.FindElement(findBlock, AutomationHelpers.FindElementEnum.None);

                if (element != null)
                {
                    OnSuccess(element);
                }
                else
                {
                    OnCancel();
                }
            }
            catch
            {
            }
        }
    }
}
