/*
 * Types a key sequence into an element, optionally clicking it first and waiting for a second
 * selector to appear or disappear. Capture records the picked element's selector and the cursor's
 * offset inside it. Processed normalizes the Selector2 timing values and takes one of three paths.
 * The paths are simulated typing into the element, plain keystrokes when Selector2 is empty, or
 * repeated attempts with a Selector2 wait either before typing ("before") or after it. Keys go
 * through the layout emulator for alt+shift or ctrl+shift conversion and are otherwise split into
 * virtual key events. IgnoreHook is set for the whole run and reset in finally.
 */
using System;
using System.Diagnostics;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using MainHelpers;
using ProcessAgent.AutomationHelpers;
using Serializer;
using Desktop.Robot;

namespace ProcessAgent.ClassTools
{
    public class ClassSendKeys : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();

            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnSendKeys, OnToolsCancel, Helpers.ControlHighlightElement.HighlightType.Basic, AutomationHelpers.FindElementEnum.None);
        }

        private void OnSendKeys(AutomationElement element)
        {
            CurrentSelectedElement = element;
            GenerateToolsSuccess();
        }

        private void GenerateToolsSuccess()
        {
            var blockdata = new BaseUIBlock();

            //Parser Information
            blockdata.ID = BlockID;
            blockdata.InternalName = CurrentInternalName;
            blockdata.InternalType = CurrentInternalType;

            //Parser Selector
            blockdata.Selector = CurrentSelectedElement.Selector;
            // The offsets hold the cursor's position inside the element; ClickElement later adds
            // them to the element's top-left corner.
            blockdata.OffsetX = CurrentSelectedElement.OffsetCursorPosition.X;
            blockdata.OffsetY = CurrentSelectedElement.OffsetCursorPosition.Y;

            //Generate NameType == "1" to Selector
            IsPanelGenerateNameType(ref blockdata);

            OnToolsSuccess(blockdata);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // Result is reset to null, and no path here sets a success result; only the error
                // branches assign it.
                block.Result = null;
                if (block.ProcessID.IsFilled)
                    GetProcessWindowRect(ref block);

                //Delay Before Attempts with Selector2
                var delaybeforclicksel2 = block.DelayBeforeSelector2 ?? 0;
                var waittimesel2 = block.WaitTimeSelector2 ?? 10;
                var attempsWaitTimesel2 = block.AttemptsSelector2 ?? 1;
                var onappear = (block.AppearTypeSelector2 ?? "").ToLower();
                var convert = (block.ConvertToCode ?? "").ToLower();

                //WaitTin.AppearTypeSelector2
                var appeartype = onappear.Contains("before");
                onappear = onappear.Replace("before", "");
                onappear = onappear.Replace("after", "");

                //Validate Variables Wait Time
                if (delaybeforclicksel2 < 0)
                    delaybeforclicksel2 = 0;
                // With Selector2 set, the delay is subtracted from the wait; for example 10 with a
                // 3-second delay gives 7, which becomes the temporary block's WaitTime. A result
                // of 0 or less becomes 1.
                if (block.Selector2.IsNotEmpty())
                    waittimesel2 -= delaybeforclicksel2;
                if (waittimesel2 <= 0)
                    waittimesel2 = 1;

                if (attempsWaitTimesel2 <= 0)
                    attempsWaitTimesel2 = 1;

                //Find Condition and Timeout "Selector" and "Wait"
                var findelement = FindElementEnum.None;
                // AutoScroll explicitly false adds both IgnoreScroll and IgnoreRectangle to every
                // lookup below.
                if (block.AutoScroll != null)
                    if (block.AutoScroll.Value == false)
                        findelement |= FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle;

                // IgnoreHook stays true for the whole method; the finally block resets it on every
                // exit, including early returns.
                App.IgnoreHook = true;

                //Get Keys Value
                var keysvalue = block.KeysValue;
                var textkeys = false;
                // A "[TEXT]" prefix is stripped and marks the keys as text, e.g. "[TEXT]abc"
                // becomes "abc" with textkeys true. That flag goes to Split and to the emulator.
                if (keysvalue.StartsWith("[TEXT]"))
                {
                    keysvalue = keysvalue.Substring("[TEXT]".Length);
                    textkeys = true;
                }

                //Simulate Keys
                AutomationElement internetelement = null;
                // SimulateMessages true with a non-empty selector types through SimulateTyping,
                // with SelectAll as its flag. It then returns, skipping the click, conversion and
                // Selector2 wait. In any other case control falls through to the paths below.
                if (block.SimulateMessages != null)
                {
                    if (block.SimulateMessages.Value)
                    {
                        if (block.Selector.IsNotEmpty())
                        {
                            if (!App.helpers.WaitFindElement(block, findelement, out internetelement))
                                return;
                            internetelement.SimulateTyping(keysvalue, block.SelectAll ?? false);
                            return;
                        }
                    }
                }

                //Processed Selector
                if (block.Selector2.IsEmpty())
                {
                    // With an empty Selector no lookup happens and internetelement stays null, so
                    // ClickElement does nothing and the keys are sent without a click.
                    if (block.Selector.IsNotEmpty() && !App.helpers.WaitFindElement(block, findelement, out internetelement))
                        return;
                    ClickElement(internetelement, block);
                    // AutoDepressing and InteractiveType default to true and InteractiveDelay to 0
                    // ms. The delay is applied between key events only when interactive is true.
                    var autodepress = block.AutoDepressing ?? true;
                    var interactive = block.InteractiveType ?? true;
                    var delay = block.InteractiveDelay ?? 0;

                    // When requested, select-all is sent after the click and before the keys.
                    SendSelectAll(internetelement, block);

                    if (convert == "alt+shift")
                        OnTextKeySymEmulator(keysvalue, true, false, textkeys, autodepress);
                    else if (convert == "ctrl+shift")
                        OnTextKeySymEmulator(keysvalue, false, true, textkeys, autodepress);
                    else
                    {
                        foreach (var item in VirtualKeys.Split(keysvalue, textkeys, autodepress))
                        {
                            VirtualKeys.KeyEvent(item);
                            if (interactive && delay > 0)
                                System.Threading.Thread.Sleep(delay);
                        }
                    }
                    // The cache is cleared after typing.
                    App.cCache.Clear();
                }
                else
                {
                    var success = false;
                    string message = "";

                    // In "before" mode each attempt clicks the element, waits the delay, then
                    // polls Selector2 until the condition holds or time runs out. The keys are
                    // typed once, only after a successful wait.
                    if (appeartype) 
                    {
                        do
                        {
                            if (block.Selector.IsNotEmpty() && !App.helpers.WaitFindElement(block, findelement, out internetelement))
                                return;
                            ClickElement(internetelement, block);
                            if (delaybeforclicksel2 > 0)
                                System.Threading.Thread.Sleep(delaybeforclicksel2 * 1000);

                            //Generate Selectors
                            var tempBlock = new BaseUIBlock() { ProcessID = block.ProcessID, WaitTime = waittimesel2, Selector = block.Selector2.Copy() };
                            // The polling timeout reads WaitTimeSelector2 again (default 10,
                            // negative becomes 0), not the reduced waittimesel2, which only sets
                            // the temporary block's WaitTime.
                            var waittimeselector2 = block.WaitTimeSelector2 ?? 10;
                            if (waittimeselector2 < 0)
                                waittimeselector2 = 0;

                            success = false;
                            var stopWatch = Stopwatch.StartNew();

                            //Wait
                            while (true)
                            {
                                //Find Text in page
                                var element = App.helpers.FindElement(tempBlock, findelement);

                                //Condition Appear
                                if (onappear == "appear")
                                {
                                    if (element != null)
                                    {
                                        stopWatch.Stop();
                                        success = true;
                                        message = "";
                                        break;
                                    }
                                }

                                //Condition Disappear
                                else if (onappear == "disappear")
                                {
                                    if (element == null)
                                    {
                                        stopWatch.Stop();
                                        success = true;
                                        message = "";
                                        break;
                                    }
                                }

                                //Timeout
                                if (stopWatch.Elapsed.TotalSeconds > waittimeselector2)
                                {
                                    success = false;
                                    message = tempBlock.Selector.GetStringBadBlock();
                                    break;
                                }

                                // Polling runs once a second with a cache clear between lookups.
                                // Because the timeout is checked after the condition, a 10-second
                                // limit allows roughly ten to eleven lookups.
                                System.Threading.Thread.Sleep(1000);
                                App.cCache.Clear();
                            }
                            stopWatch.Stop();

                            //End Wait
                            if (success)
                                break;

                            // Each failed wait uses up one attempt; with 3 attempts there are up
                            // to three click-and-wait rounds.
                            attempsWaitTimesel2--;
                        }
                        while (attempsWaitTimesel2 > 0);

                        // If every attempt fails, the error names the Selector2 string, and the
                        // keys are never typed in this mode.
                        if (!success)
                        {
                            App.cCache.Clear();
                            block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: Wait: " + message);
                            return;
                        }

                        //Simulate - OnSendKeys
                        var autodepress = block.AutoDepressing ?? true;
                        var interactive = block.InteractiveType ?? true;
                        var delay = block.InteractiveDelay ?? 0;

                        SendSelectAll(internetelement, block);

                        if (convert == "alt+shift")
                            OnTextKeySymEmulator(keysvalue, true, false, textkeys, autodepress);
                        else if (convert == "ctrl+shift")
                            OnTextKeySymEmulator(keysvalue, false, true, textkeys, autodepress);
                        else
                        {
                            foreach(var item in VirtualKeys.Split(keysvalue, textkeys, autodepress))
                            {
                                VirtualKeys.KeyEvent(item);
                                if (interactive && delay > 0)
                                    System.Threading.Thread.Sleep(delay);
                            }
                        }
                        App.cCache.Clear();
                        return;
                    }
                    else
                    {
                        // In "after" mode each attempt clicks, types the keys, waits the delay,
                        // then polls Selector2. A failed wait therefore retypes the keys on the
                        // next round.
                        do
                        {
                            if (block.Selector.IsNotEmpty() && !App.helpers.WaitFindElement(block, findelement, out internetelement))
                                return;
                            ClickElement(internetelement, block);

                            //Simulate - OnSendKeys
                            var autodepress = block.AutoDepressing ?? true;
                            var interactive = block.InteractiveType ?? true;
                            var delay = block.InteractiveDelay ?? 0;

                            SendSelectAll(internetelement, block);

                            if (convert == "alt+shift")
                                OnTextKeySymEmulator(keysvalue, true, false, textkeys, autodepress);
                            else if (convert == "ctrl+shift")
                                OnTextKeySymEmulator(keysvalue, false, true, textkeys, autodepress);
                            else
                            {
                                foreach (var item in VirtualKeys.Split(keysvalue, textkeys, autodepress))
                                {
                                    VirtualKeys.KeyEvent(item);
                                    if (interactive && delay > 0)
                                        System.Threading.Thread.Sleep(delay);
                                }
                            }

                            if (delaybeforclicksel2 > 0)
                                System.Threading.Thread.Sleep(delaybeforclicksel2 * 1000);

                            //Generate Selectors
                            var tempBlock = new BaseUIBlock() { ProcessID = block.ProcessID, WaitTime = waittimesel2, Selector = block.Selector2.Copy() };
                            var waittimeselector2 = block.WaitTimeSelector2 ?? 10;
                            if (waittimeselector2 < 0)
                                waittimeselector2 = 0;

                            success = false;
                            var stopWatch = Stopwatch.StartNew();

                            //Wait
                            while (true)
                            {
                                //Find Text in page
                                var element = App.helpers.FindElement(tempBlock, findelement);

                                //Condition Appear
                                if (onappear == "appear")
                                {
                                    if (element != null)
                                    {
                                        stopWatch.Stop();
                                        success = true;
                                        message = "";
                                        break;
                                    }
                                }

                                //Condition Disappear
                                else if (onappear == "disappear")
                                {
                                    if (element == null)
                                    {
                                        stopWatch.Stop();
                                        success = true;
                                        message = "";
                                        break;
                                    }
                                }

                                //Timeout
                                if (stopWatch.Elapsed.TotalSeconds > waittimeselector2)
                                {
                                    success = false;
                                    message = tempBlock.Selector.GetStringBadBlock();
                                    break;
                                }

                                System.Threading.Thread.Sleep(1000);
                                App.cCache.Clear();
                            }
                            stopWatch.Stop();

                            //End Wait
                            if (success)
                                break;

                            //Next Attemp
                            attempsWaitTimesel2--;
                        }
                        while (attempsWaitTimesel2 > 0);

                        // After the attempts the cache is cleared, and an error is set only if no
                        // wait succeeded.
                        App.cCache.Clear();
                        if (!success)
                            block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: Wait: " + message);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
                return;
            }
            finally
            {
                App.IgnoreHook = false;
            }
        }

        /// <summary>
        /// Sets the shared VirtualKeys.textKeySymEmulator flags and then runs Processed, so each
        /// call overwrites the flags left by the previous call.
        /// </summary>
        private void OnTextKeySymEmulator(string keys, bool IsAltShift, bool IsCtrlShift, bool isOnlyText, bool AutoDepressing)
        {
            //Validate Environment OS
            if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX) == false)
            {
                throw new Exception("This feature does not work on macOS");
            }

            //Validate Layout
            var currentlayout = VirtualKeys.GetCurrentLayout(out var command);
            if (MainHelpers.Paths.IsLorrotixTest)
                App.cLog.WriteProcessLog("GetCurrentLayout: " + currentlayout + " => " + command);
            if (command.Length > 0)
                App.cLog.WriteProcessLog(command);

            VirtualKeys.textKeySymEmulator.IsAltShift = IsAltShift;
            VirtualKeys.textKeySymEmulator.IsCtrlShift = IsCtrlShift;
            VirtualKeys.textKeySymEmulator.IsRussionLayoutON = currentlayout == "ru";
            VirtualKeys.textKeySymEmulator.IsOnlyText = isOnlyText;
            VirtualKeys.textKeySymEmulator.AutoDepressing = AutoDepressing;
            VirtualKeys.textKeySymEmulator.Processed(keys);
        }

        /// <summary>
        /// Acts only when SelectAll is true. Both conversion modes use the emulator's select-all,
        /// and anything else sends Command+A through MacAutomation; a 300 ms pause follows.
        /// </summary>
        private void SendSelectAll(AutomationElement element, BaseUIBlock block)
        {
            if (block.SelectAll != null)
            {
                if (block.SelectAll.Value == true)
                {
                    var convert = (block.ConvertToCode ?? "").ToLower();
                    if (convert == "alt+shift")
                        VirtualKeys.textKeySymEmulator.SendSelectAll();
                    else if (convert == "ctrl+shift")
                        VirtualKeys.textKeySymEmulator.SendSelectAll();
                    else
                    {
                        App.cWork.MacAutomation.CombineKeys((ushort)KeysExtensions.GetKeycode(Key.LeftCommand).Keycode, (ushort)KeysExtensions.GetKeycode(Key.A).Keycode);
                    }
                    System.Threading.Thread.Sleep(300);
                }
            }
        }

        /// <summary>
        /// For each axis, a positive offset is measured from the bounding rectangle's top-left,
        /// while zero, negative or null uses the center clickable point. For example, with the
        /// rectangle at (100,200), OffsetX 15, OffsetY null and center (150,220), the click lands
        /// at (115,220). A null element gets no click, and each click is followed by a one-second
        /// pause.
        /// </summary>
        private void ClickElement(AutomationElement element, BaseUIBlock block)
        {
            if (element != null)
            {
                var point = System.Drawing.Point.Empty;
                var pointSource = System.Drawing.Point.Empty;
                point = element.BoundingRectangle.Location;
                pointSource = element.GetClickablePoint(ClickOffsetEnum.Center);

                if (block.OffsetX != null)
                {
                    if (block.OffsetX.Value > 0)
                        point.X = point.X + block.OffsetX.Value;
                    else
                        point.X = pointSource.X;
                }
                else
                    point.X = pointSource.X;

                if (block.OffsetY != null)
                {
                    if (block.OffsetY.Value > 0)
                        point.Y = point.Y + block.OffsetY.Value;
                    else
                        point.Y = pointSource.Y;
                }
                else
                    point.Y = pointSource.Y;
                
                App.helpers.SimulateClick(point, block);
                System.Threading.Thread.Sleep(1000);
            }
        }
    }
}
