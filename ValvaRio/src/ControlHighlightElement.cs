/*
 * Turns global mouse and key hook events into a capture state machine held in ThisWork, which a
 * background loop polls. Hook handlers change the state only while it is InWork. A mouse move
 * requests a hover highlight, Escape requests a cancel, Control picks the element under the
 * cursor, and Shift toggles drawing. The loop thread handles each state, usually returning it to
 * InWork, and invokes the callbacks given to Start. Stop only detaches the hooks and closes the
 * locator; Dispose also sets the Stop state, which ends the loop.
 */
using System;
using System.Web;
using System.Drawing;
using System.Threading;
using ProcessAgent.Automation;
using MainHelpers;

namespace ValvaRio
{
    public class ControlHighlightElement
    {
        public enum HighlightType
        {
            Basic,
        }

        public enum WorkType
        {
            Stop,
            Cancel,
            Success,
            Capture,
            InWork,
            BlockWork,
            CaptureBasicElement
        }

        /// <summary>
        /// Toggled by Shift. While it is true, hover captures skip DrawHighlight.
        /// </summary>
        bool IsHideLocator;
        HighlightType ThisType;
        Action<AutomationElement> ActionSuccess;
        /// <summary>
        /// The element picked with Control. When Success is handled and this is still null, the
        /// loop looks the element up at the cursor.
        /// </summary>
        AutomationElement ActionBasicElement;
        Action ActionCancel;
        AutomationHelpers.FindElementEnum FinalFindElement;

        Thread HighlightThread;

        /// <summary>
        /// Written by the hook handlers and read by the loop thread, so it is volatile and each
        /// side sees the other's latest write.
        /// </summary>
        volatile WorkType ThisWork;

        /// <summary>
        /// Setting Stop makes the loop break on its next pass. The loop then calls Dispose itself,
        /// which repeats the detach.
        /// </summary>
        internal void Dispose()
        {
            ThisWork = WorkType.Stop;
            Stop();
        }

        /// <summary>
        /// Leaves ThisWork and the thread untouched, so after a plain Stop the loop keeps polling
        /// while idle in InWork.
        /// </summary>
        internal void Stop()
        {
            App.SpyAgentLocator.Close();
            App.HookMouseMove -= Basic_HookMouseMove;
            App.HookKeyUp -= Basic_HookKeyUp;
        }

        internal void Start(Action<AutomationElement> actionSuccess, Action actionCancel, HighlightType type, AutomationHelpers.FindElementEnum findElement)
        {
            ThisType = type;
            ActionSuccess = actionSuccess;
            ActionCancel = actionCancel;
            FinalFindElement = findElement;

            Start();
        }

        /// <summary>
        /// If a thread already exists it is reused, so restarting the same instance only reattaches
        /// the hooks and resets the state.
        /// </summary>
        void Start()
        {
            ThisWork = WorkType.InWork;

            App.HookMouseMove += Basic_HookMouseMove;
            App.HookKeyUp += Basic_HookKeyUp;

            if (HighlightThread == null)
            {
                HighlightThread = new Thread(HighlightThreadProcessed);
                Program.lang(HighlightThread);
                HighlightThread.Start();
            }
        }

        private void Basic_HookMouseMove(object sender, SherpaAXUI.Input.MouseMoveEventArgs e)
        {
            if (ThisWork != WorkType.InWork)
            {
                return;
            }

            // Only flags a pending highlight; the lookup happens on the loop thread. Further moves
            // are ignored until the loop returns the state to InWork.
            ThisWork = WorkType.Capture;
        }

        private void Basic_HookKeyUp(object sender, SherpaAXUI.Input.KeyUpEventArgs e)
        {
            if (ThisWork != WorkType.InWork)
            {
                return;
            }

            if (e.Key == SherpaAXUI.Input.KeyboardKey.Escape)
            {
                ThisWork = WorkType.Cancel;
                return;
            }

            if (e.Key == SherpaAXUI.Input.KeyboardKey.LeftControl || e.Key == SherpaAXUI.Input.KeyboardKey.RightControl)
            {
                ThisWork = WorkType.CaptureBasicElement;
                return;
            }

            if (e.Key == SherpaAXUI.Input.KeyboardKey.LeftShift || e.Key == SherpaAXUI.Input.KeyboardKey.RightShift)
            {
                // The locator is hidden on both toggle directions. Only IsHideLocator decides
                // whether later hovers draw.
                IsHideLocator = !IsHideLocator;
                App.SpyAgentLocator.Hide();
                return;
            }
        }

        private void HighlightThreadProcessed()
        {
            // Set again here, so any state written before the thread started is overwritten.
            ThisWork = WorkType.InWork;

            while (true)
            {
                // BlockWork is handled like InWork: the loop sleeps 10 ms between checks.
                if (ThisWork == WorkType.InWork || ThisWork == WorkType.BlockWork)
                {
                    Thread.Sleep(10);
                    continue;
                }

                if (ThisWork == WorkType.Stop)
                {
                    Dispose();
                    break;
                }

                if (ThisWork == WorkType.CaptureBasicElement)
                {
                    try
                    {
                        App.SpyAgentLocator.Close();
                        Point a = App.helpers.GetCursor();
                        // The Control pick uses the lookup mode given to Start, unlike the hover
                        // path, which uses Basic.
                        ActionBasicElement = App.cWork.UIAutomation.FromPoint(a, FinalFindElement);

                        // A rejected element goes back to InWork, so the user can move the mouse
                        // and press Control again.
                        if (IsWrongElement(ActionBasicElement))
                        {
                            ActionBasicElement = null;
                            ThisWork = WorkType.InWork;
                            continue;
                        }

                        ActionBasicElement?.BuildSelector();
                        
                        ThisWork = WorkType.Success;
                        continue;
                    }
                    catch
                    {
                        ActionBasicElement = null;
                        ThisWork = WorkType.InWork;
                        continue;
                    }
                }

                if (ThisWork == WorkType.Capture)
                {
                    // Reset before the lookup, so a mouse move during the lookup can queue the
                    // next highlight.
                    ThisWork = WorkType.InWork;

                    Point pos = App.helpers.GetCursor();

                    try
                    {
                        AutomationHelpers.FindElementEnum menu = AutomationHelpers.FindElementEnum.Basic;
                        AutomationElement element = App.cWork.UIAutomation.FromPoint(pos,  menu);

                        if (IsWrongElement(element))
                        {
                            element = null;
                            continue;
                        }

                        if (element != null && !IsHideLocator)
                        {
                            element.DrawHighlight(0);
                        }

                        continue;
                    }
                    catch
                    {
                        continue;
                    }
                }

                if (ThisWork == WorkType.Success)
                {
                    ThisWork = WorkType.InWork;

                    // The hooks are detached before any callback runs, so no key or mouse event
                    // can change the state while the callback runs.
                    Stop();

                    if (ActionSuccess != null)
                    {
                        App.SpyAgentLocator.Hide();

                        if (ActionBasicElement == null)
                        {
                            // A Control pick whose lookup returned null still reaches Success.
                            // This retries at the current cursor position, and if the retry is
                            // also null the session is cancelled.
                            ActionBasicElement = App.cWork.UIAutomation.FromPoint(App.helpers.GetCursor(), FinalFindElement);
                            ActionBasicElement?.BuildSelector();
                        }

                        if (ActionBasicElement == null)
                        {
                            ActionCancel?.Invoke();
                        }
                        else
                        {
                            // Alternate selectors are gathered only when that flag is set in the
                            // mode given to Start.
                            if (FinalFindElement.HasFlag(AutomationHelpers.FindElementEnum.AlternateSelectorsWhenUsingXPath))
                            {
                                ActionBasicElement?.GetAlternateSelectors();
                            }

                            ActionSuccess?.Invoke(ActionBasicElement);
                        }
                    }
                    continue;
                }
                else if (ThisWork == WorkType.Cancel)
                {
                    ThisWork = WorkType.InWork;
                    Stop();
                    ActionCancel?.Invoke();
                    continue;
                }
            }
            
            HighlightThread = null;
        }

        /// <summary>
        /// Returns true to reject an element. Elements from this program's process are rejected. In
        /// panel mode everything else passes. Otherwise the Internet and Desktop modes each require
        /// the matching flag on the element. For example, with IsPanel false and IsInternet true,
        /// an element whose IsInternet is false is rejected. A null element or an exception counts
        /// as acceptable.
        /// </summary>
        bool IsWrongElement(AutomationElement element)
        {
            try
            {
                if (element == null) return false;

                if (element.ProcessId == Program.cWork.CurrentProcessId)
                {
                    return true;
                }

                if (Program.cWork.IsPanel)
                {
                    return false;
                }

                if (Program.cWork.IsInternet)
                {
                    if (!element.IsInternet)
                    {
                        return true;
                    }
                }

                if (Program.cWork.IsDesktop)
                {
                    if (!element.IsDesktop)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
