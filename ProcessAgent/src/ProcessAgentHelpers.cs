using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Helpers;
using MainHelpers;
using MyShapes;
using Newtonsoft.Json;
using ProcessAgent.Automation;
using ProcessAgent.Properties;
using ProcessAgent.ClassTools;
using SherpaAXUI;
using NamedPipeWrapper;
using SherpaAXUI.Input;
using SkiaSharp;
using OCRModules;
using Desktop.Robot;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using AutomationElement = ProcessAgent.Automation.AutomationElement;

namespace ProcessAgent
{
    /// <summary>
    /// Это класс всех основных функций, который используется в вашем проекте
    /// </summary>
    public class ProcessAgentHelpers
    {
        #region Action

        /// <summary>
        /// Set or get mouse location
        /// </summary>
        public Point CursorPosition
        {
            get
            {
                // The position is read from the automation layer on every get and nothing is
                // cached here, so two reads can differ if the pointer moves in between.
                return App.cWork.MacAutomation.GetMousePosition().ToPoint();
            }
            set
            {
                // Setting the property jumps the pointer straight to the point. Unlike
                // SimulateMove, it uses no LinearMovement and does not touch the simulate flag.
                App.cWork.MacAutomation.MouseMove(value.X, value.Y);
            }
        }

        /// <summary>
        /// Moves only when the block's SimulateMove is set and true. A null or false setting leaves
        /// the pointer where it is, and any error from the movement is swallowed.
        /// </summary>
        public void SimulateMove(Point clientPoint, BaseUIBlock block)
        {
            try
            {
                if (block.SimulateMove != null)
                {
                    if (block.SimulateMove.Value)
                    {
                        App.IsSimulate(true);
                        // The pointer glides to the target through LinearMovement, using the same
                        // arguments as the other animated moves in this class, so all simulated
                        // moves behave alike.
                        App.cWork.MacAutomation.LinearMovement(clientPoint.X, clientPoint.Y, 500, 60);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on every path, so the flag is false when this method returns, including
                // when no movement was made.
                App.IsSimulate(false);
            }
        }

        /// <summary>
        /// Simulate mouse
        /// </summary>
        public void SimulateMove(Point clientPoint)
        {
            try
            {
                // Unlike the block overload, this overload always moves. Errors are swallowed and
                // the flag is reset in finally.
                App.IsSimulate(true);
                App.cWork.MacAutomation.LinearMovement(clientPoint.X, clientPoint.Y, 500, 60);
            }
            catch
            {
            }
            finally
            {
                App.IsSimulate(false);
            }
        }

        /// <summary>
        /// Simulate mouse
        /// </summary>
        /// <param name="clientPoint">Global mouse position</param>
        public void SimulateClick(Point clientPoint, string mode = "")
        {
            // mode is compared case-sensitively. Only "Right" and "Double" are special, so
            // "right", the empty default or any other text gives a single left click.
            try
            {
                App.IsSimulate(true);
                if (mode == "Right")
                {
                    App.cWork.MacAutomation.ClickMouse(clientPoint.X, clientPoint.Y, MouseButton.Right);
                }
                else if (mode == "Double")
                {
                    // A double click is sent as two separate left clicks at the same point, with
                    // no pause between them in this code.
                    App.cWork.MacAutomation.ClickMouse(clientPoint.X, clientPoint.Y, MouseButton.Left);
                    App.cWork.MacAutomation.ClickMouse(clientPoint.X, clientPoint.Y, MouseButton.Left);
                }
                else
                {
                    App.cWork.MacAutomation.ClickMouse(clientPoint.X, clientPoint.Y, MouseButton.Left);
                }
            }
            catch
            {
            }
            finally
            {
                App.IsSimulate(false);
            }
        }

        /// <summary>
        /// Optionally moves first, presses the block's modifier keys, clicks according to
        /// block.Action, then releases the modifiers in finally. Any Action other than "RightClick"
        /// or "DoubleClick", including null, gives a left click, and every exception is swallowed.
        /// </summary>
        public void SimulateClick(Point clientPoint, BaseUIBlock block)
        {
            try
            {
                // SimulateMove resets the simulate flag in its finally block, so it is set again
                // here before the click.
                SimulateMove(clientPoint, block);
                App.IsSimulate(true);
                if (block.KeyModifier != null)
                {
                    // The keys go down after the move and before the click, so the click is made
                    // while they are held.
                    KeyModifier(block.KeyModifier, true);
                }

                if (block.Action == "RightClick")
                {
                    App.cWork.MacAutomation.ClickMouse(clientPoint.X, clientPoint.Y, MouseButton.Right);
                }
                else if (block.Action == "DoubleClick")
                {
                    App.cWork.MacAutomation.ClickMouse(clientPoint.X, clientPoint.Y, MouseButton.Left);
                    App.cWork.MacAutomation.ClickMouse(clientPoint.X, clientPoint.Y, MouseButton.Left);
                }
                else
                {
                    App.cWork.MacAutomation.ClickMouse(clientPoint.X, clientPoint.Y, MouseButton.Left);
                }
            }
            catch
            {
            }
            finally
            {
                // Modifiers are released in finally so that a failed click does not leave keys
                // held down.
                if (block.KeyModifier != null)
                {
                    KeyModifier(block.KeyModifier, false);
                }

                App.IsSimulate(false);
            }
        }

        /// <summary>
        /// Callers in this class call this only when block.KeyModifier is not null. Calling it with
        /// isdown true and then false on the same string presses and then releases the same set of
        /// keys.
        /// </summary>
        internal void KeyModifier(string keyModifier, bool isdown)
        {
            // The modifier string is lowercased and split on '+', as in "Ctrl+Shift". Unknown
            // tokens are skipped. The same string must be passed with isdown false to release the
            // keys.
            keyModifier = keyModifier.ToLower();
            foreach (var items in keyModifier.Split('+'))
            {
                // Each token starts as Key.None, so a token that matches none of the four names
                // sends nothing and the remaining tokens are still processed.
                var key = Key.None;
                if (items == "shift")
                {
                    key = Key.SHIFT;
                }

                if (items == "ctrl")
                {
                    key = Key.LeftControl;
                }

                if (items == "alt")
                {
                    // The token "alt" sends the left command key code.
                    key = Key.Lcommand;
                }

                if (items == "space")
                {
                    key = Key.Space;
                }

                // Keys are sent in the order they appear in the string, both when pressing and
                // when releasing. For example, "Ctrl+Shift" presses control then shift and later
                // releases control then shift.
                if (key != Key.None)
                {
                    if (isdown)
                    {
                        App.cWork.MacAutomation.KeyDown((ushort)key.GetKeycode().Keycode);
                    }
                    else
                    {
                        App.cWork.MacAutomation.KeyUp((ushort)key.GetKeycode().Keycode);
                    }
                }
            }
        }

        /// <summary>
        /// This method has no catch, so an exception from MouseScroll reaches the caller, although
        /// the simulate flag is still reset.
        /// </summary>
        internal void SimulateWheel(int delta, bool isHorizontal)
        {
            try
            {
                App.IsSimulate(true);
                // A horizontal delta is not sent, and the flag is still reset in finally.
                if (isHorizontal)
                {
                    return;
                }

                App.cWork.MacAutomation.MouseScroll(delta);
            }
            finally
            {
                App.IsSimulate(false);
            }
        }

        /// <summary>
        /// Get column number from name
        /// </summary>
        /// <param name="name">Excel column name</param>
        /// <returns></returns>
        public int GetColumnNumber(string name)
        {
            // Converts base-26 letters, where A = 1. For example, "AB" = 1×26 + 2 = 28. Only
            // upper-case A–Z are valid, and an empty name gives 0.
            int num = 0;
            // f is the place value of the current letter, 26 raised to its position counted from
            // the right.
            int f = 1;

            for (int i = name.Length - 1; i >= 0; i--)
            {
                // Characters are not checked. A lower-case 'a' adds 'a' − 'A' + 1 = 33 times its
                // place value instead of 1.
                num += (name[i] - 'A' + 1) * f;
                f *= 26;
            }

            return num;
        }

        #endregion

        #region Element

        /// <summary>
        /// The same block supplies the selector and WaitTime and also receives any error result.
        /// </summary>
        internal bool WaitFindElement(BaseUIBlock block, FindElementEnum? flags, out AutomationElement foundElement)
        {
            return WaitFindElement(block, block, flags, out foundElement);
        }

        /// <summary>
        /// searchblock supplies the selector, and mainBlock supplies WaitTime and receives the
        /// error. The method returns true with foundElement set, or false with mainBlock.Result
        /// set. An exception is turned into an internal block error instead of being thrown.
        /// </summary>
        internal bool WaitFindElement(BaseUIBlock searchblock, BaseUIBlock mainBlock, FindElementEnum? flags, out AutomationElement foundElement)
        {
            foundElement = null;
            try
            {
                if (flags == null)
                {
                    // By default a search ignores scrolling and rectangle checks.
                    var flag = FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle;
                    flags = flag;
                }

                // A missing or non-positive WaitTime means a single search with no retries.
                if (mainBlock.WaitTime != null)
                {
                    if (mainBlock.WaitTime.Value > 0)
                    {
                        var wait = mainBlock.WaitTime.Value;
                        if (wait <= 0)
                        {
                            wait = 1;
                        }

                        // The stopwatch bounds the total time, and each attempt's own search time
                        // counts toward it, so slow searches get fewer attempts within the same
                        // WaitTime.
                        var sw = Stopwatch.StartNew();
                        while (true)
                        {
                            // flags is not null here because a null value was replaced with the
                            // default flags above.
                            foundElement = FindElement(searchblock, flags.Value);
                            if (foundElement != null)
                            {
                                sw.Stop();
                                break;
                            }
                            else
                            {
                                // The stopwatch seconds are rounded before the comparison. For
                                // example, with a wait of 3 the loop gives up only once 3.5 s or
                                // more have passed, and it tries once per second in between.
                                if (Math.Round(sw.Elapsed.TotalSeconds) > wait)
                                {
                                    break;
                                }

                                Thread.Sleep(1000);
                                // The cache is cleared so the next attempt reads the live UI tree
                                // instead of the result of the last attempt.
                                App.cCache.Clear();
                            }
                        }

                        sw.Stop();
                        if (foundElement == null)
                        {
                            // The message names the failing part of the selector through
                            // GetStringBadBlock. For image-based selectors it adds the text saying
                            // the label image was not found.
                            mainBlock.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + searchblock.Selector.GetStringBadBlock() + (searchblock.Selector.IsCV() ? (" (" + Resources.CVLabelImageWasNotFound + ")") : ""));
                            return false;
                        }

                        return true;
                    }
                }

                foundElement = FindElement(searchblock, flags.Value);
                if (foundElement == null)
                {
                    // The same error text is used as on the waiting path, so callers see one
                    // format whichever path failed.
                    mainBlock.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + searchblock.Selector.GetStringBadBlock() + (searchblock.Selector.IsCV() ? (" (" + Resources.CVLabelImageWasNotFound + ")") : ""));
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                mainBlock.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// This method returns only a bool. The elements found while waiting are not passed back,
        /// so a caller that needs them searches again with FindAllElement. On timeout,
        /// mainBlock.Result gets the same not-found error as WaitFindElement.
        /// </summary>
        internal bool WaitFindAllElement(BaseUIBlock searchblock, BaseUIBlock mainBlock, ClassTools.ClassBase cBase, FindElementEnum? flags)
        {
            try
            {
                // With no positive WaitTime this returns true without searching at all. Callers
                // must do their own lookup in that case.
                if (mainBlock.WaitTime != null)
                {
                    if (mainBlock.WaitTime.Value > 0)
                    {
                        if (flags == null)
                        {
                            flags = FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle;
                        }

                        List<AutomationElement> foundList = null;
                        var wait = mainBlock.WaitTime.Value;
                        if (wait <= 0)
                        {
                            wait = 1;
                        }

                        var sw = Stopwatch.StartNew();
                        while (true)
                        {
                            // Both a null list and an empty list count as not found, so the loop
                            // keeps retrying until at least one element appears or the time runs
                            // out.
                            foundList = FindAllElement(searchblock, flags.Value);
                            if (foundList != null && foundList.Count > 0)
                            {
                                sw.Stop();
                                break;
                            }
                            else
                            {
                                if (Math.Round(sw.Elapsed.TotalSeconds) > wait)
                                {
                                    break;
                                }

                                Thread.Sleep(1000);
                                App.cCache.Clear();
                            }
                        }

                        sw.Stop();
                        // After the loop ends, an empty or null list is the only failure case. Any
                        // non-empty list falls through to the true return.
                        if (foundList == null || foundList.Count == 0)
                        {
                            mainBlock.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + searchblock.Selector.GetStringBadBlock() + (searchblock.Selector.IsCV() ? (" (" + Resources.CVLabelImageWasNotFound + ")") : ""));
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                mainBlock.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Walks the selector in the same way as FindElement, but for the last item it returns
        /// every matching direct child. If there are none, it returns the single element reached.
        /// The result is never null: it is empty when the browser root is missing, when an item
        /// fails, or when any exception occurs.
        /// </summary>
        internal List<AutomationElement> FindAllElement(BaseUIBlock block, FindElementEnum flags)
        {
            // These settings are static, so the values set here stay in effect for any search that
            // runs later until another search sets them again.
            ClassNativeElement.FindElementFlag = flags;
            ClassNativeElement.FindThisType = InternalTypeEnum.Any;
            List<AutomationElement> result = new List<AutomationElement>();
            try
            {
                InternalTypeEnum intType = ReBuildElements(ref block);
                AutomationElement rootElement = null;
                AutomationElement currentElement = null;
                // A selector with a Cursor entry starts from App.cWork.Cursor instead of from a
                // browser or process root.
                if (block.Selector.Cursor != null)
                {
                    rootElement = App.cWork.Cursor;
                    currentElement = App.cWork.Cursor;
                }

                // A browser root is looked up only when the walk did not already start from the
                // cursor.
                if (intType.IsInternet() && rootElement == null)
                {
                    // block is passed by ref, so the lookup can replace the block that the rest of
                    // this walk reads its selector from.
                    rootElement = App.cWork.UIAutomation.GetInternetElement(intType, ref block);
                    if (rootElement == null)
                    {
                        return result;
                    }

                    if (rootElement != null && ClassNativeElement.IsHighlight)
                    {
                        try
                        {
                            rootElement.Focus();
                        }
                        catch
                        {
                        }

                        if (ClassNativeElement.IsHighlightFast == false)
                        {
                            rootElement.DrawHighlight(1000, "");
                            Thread.Sleep(500);
                        }
                    }

                    ClassNativeElement.FindThisType = InternalTypeEnum.Any;
                }
                else
                {
                    ClassNativeElement.FindThisType = InternalTypeEnum.Desktop;
                }

                if (rootElement == null)
                {
                    // Selectors that did not start from the cursor or a browser element start from
                    // the desktop root of the selector's process.
                    rootElement = App.cWork.UIAutomation.GetDesktop(block.Selector?.Process);
                }

                if (rootElement == null)
                {
                    App.cLog.WriteProcessLog($"FindAllElement: Not found process: {block.Selector?.Process}");
                }

                // All bad marks are cleared first, so marks left by an earlier search do not stay
                // on items that this walk never reaches.
                foreach (var item in block.Selector.Elements)
                {
                    item.IsBad = false;
                }

                var ll = block.Selector.Elements;
                for (int i = 0; i < ll.Length; i++)
                {
                    var item = ll[i];
                    // Items with Enabled set to false are skipped entirely, and null counts as
                    // enabled.
                    if (item.Enabled != null)
                    {
                        if (item.Enabled == false)
                        {
                            continue;
                        }
                    }

                    BlockUIElement blockUIElement = item as BlockUIElement;
                    bool foundCss = false;
                    int parentIndex = -1;
                    // For an item that is not a BlockUIElement, blockUIElement is null and
                    // GenerateCondition returns null. For CSS items on a browser root, the CSS
                    // condition below replaces it.
                    var condition = GenerateCondition(rootElement.ConditionFactory, blockUIElement);
                    if (rootElement.IsInternet)
                    {
                        if (item is BlockCSSElement blockCSS)
                        {
                            var css = blockCSS.Create();
                            condition = rootElement.ConditionFactory.ByInternetCssSelector(css);
                            foundCss = true;
                        }
                    }

                    if (blockUIElement != null && !string.IsNullOrEmpty(blockUIElement.ParentIndent))
                    {
                        bool bindIndex = false;
                        if (blockUIElement.ParentIndent.Contains("bind:"))
                        {
                            bindIndex = true;
                            // "bind:" is stripped and the stripped text is stored back into the
                            // selector item. Later searches using the same block therefore climb
                            // parents without binding an index.
                            blockUIElement.ParentIndent = blockUIElement.ParentIndent.Replace("bind:", "");
                        }

                        // Climbs ParentIndent levels up from the current root. For example,
                        // "bind:2" climbs two parents and keeps the Index of the last element
                        // left, which is then required through ByBindIndex.
                        var p = blockUIElement.ParentIndent.ToInt32();
                        var root1 = rootElement;
                        while (p > 0 && root1 != null)
                        {
                            if (bindIndex)
                            {
                                parentIndex = root1.Index;
                            }

                            root1 = root1.RawParent;
                            p--;
                        }

                        if (root1 != null)
                        {
                            rootElement = root1;
                        }
                    }

                    // The last selector item returns every matching direct child instead of only
                    // the first. If no child matches, the code falls through to the single-element
                    // search.
                    if (i == ll.Length - 1)
                    {
                        var children = rootElement.FindAllChildren(condition);
                        if (children != null && children.Length > 0)
                        {
                            result.AddRange(children);
                            return result;
                        }
                    }

                    // The bound index applies only to this one condition and is reset after use.
                    if (parentIndex > 0)
                    {
                        condition = condition.And(rootElement.ConditionFactory.ByBindIndex(parentIndex));
                        parentIndex = -1;
                    }

                    // Direct children are tried first. The wider descendant search runs only when
                    // no child matches.
                    currentElement = rootElement.FindFirstChild(condition);
                    if (currentElement == null)
                    {
                        // A descendant search is tried only when it is enabled and the condition
                        // is not a CSS selector.
                        if (ClassNativeElement.EnableDescendant && currentElement == null && !foundCss)
                        {
                            currentElement = rootElement.FindFirstDescendant(condition);
                        }
                    }

                    item.IsBad = false;
                    if (currentElement == null)
                    {
                        // The walk stops at the first item that fails, and items after it keep the
                        // cleared mark.
                        item.IsBad = true;
                        break;
                    }

                    if (ClassNativeElement.IsHighlight)
                    {
                        if (ClassNativeElement.IsHighlightFast == false)
                        {
                            rootElement.DrawHighlight(1000, "");
                            if (ClassNativeElement.IsHighlight)
                            {
                                Thread.Sleep(500);
                            }
                        }
                    }

                    // The element just found becomes the root under which the next selector item
                    // is searched.
                    rootElement = currentElement;
                }

                // If the loop broke on a failure, currentElement is null and the list stays empty.
                // If every item was disabled, the starting cursor element, when there was one, is
                // returned.
                if (currentElement != null)
                {
                    result.Add(currentElement);
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Find element from block
        /// </summary>
        /// <param name="block">UIElement + CSS</param>
        /// <returns>Native AutomationElement</returns>
        public AutomationElement FindElement(BaseUIBlock block, FindElementEnum flags = FindElementEnum.None)
        {
            // Selectors in "CV" mode locate the element by its normal selector first and then
            // refine its rectangle by image or OCR matching.
            if (block.Selector != null && block.Selector.Process != null && block.Selector.Process.Mode == "CV")
            {
                return FindElementCV(block, flags);
            }

            // FindThisType can be changed again by GenerateCondition for each item whose
            // InternalType is set, so the value set here is only the starting one.
            ClassNativeElement.FindElementFlag = flags;
            ClassNativeElement.FindThisType = InternalTypeEnum.Any;
            try
            {
                // ReBuildElements can clear the selector's UIElement path when CSS items exist,
                // which changes the items walked below.
                InternalTypeEnum intType = ReBuildElements(ref block);
                AutomationElement rootElement = null;
                AutomationElement currentElement = null;
                if (block.Selector.Cursor != null)
                {
                    rootElement = App.cWork.Cursor;
                    currentElement = App.cWork.Cursor;
                }

                if (intType.IsInternet() && rootElement == null)
                {
                    rootElement = App.cWork.UIAutomation.GetInternetElement(intType, ref block);
                    if (rootElement == null)
                    {
                        return null;
                    }

                    if (rootElement != null && ClassNativeElement.IsHighlight)
                    {
                        try
                        {
                            rootElement.Focus();
                        }
                        catch
                        {
                        }

                        if (ClassNativeElement.IsHighlightFast == false)
                        {
                            rootElement.DrawHighlight(1000, "");
                            Thread.Sleep(500);
                        }
                    }

                    ClassNativeElement.FindThisType = InternalTypeEnum.Any;
                }
                else
                {
                    ClassNativeElement.FindThisType = InternalTypeEnum.Desktop;
                }

                if (rootElement == null)
                {
                    rootElement = App.cWork.UIAutomation.GetDesktop(block.Selector?.Process);
                }

                // currentElement starts at the root, so a selector whose items are all disabled
                // returns the root itself. A MainWindowProcess item also returns it.
                if (rootElement != null)
                {
                    currentElement = rootElement;
                }

                var IgnoreScroll = ClassNativeElement.IgnoreScroll;
                // Scrolling is forced off while walking intermediate selector items. The caller's
                // setting is restored just before the last item is processed.
                ClassNativeElement.IgnoreScroll = true;
                // The items are copied into a queue so that an empty queue after a dequeue marks
                // the last item. The scroll setting is restored at that point.
                Queue<BlockBaseElement> queue = new Queue<BlockBaseElement>();
                foreach (var item in block.Selector.Elements)
                {
                    item.IsBad = false;
                    queue.Enqueue(item);
                }

                // IsForeground is never set to true in this method, so the focus step below runs
                // whenever its condition is reached.
                var IsForeground = false;
                while (queue.Count > 0)
                {
                    var item = queue.Dequeue();
                    if (queue.Count == 0)
                    {
                        ClassNativeElement.IgnoreScroll = IgnoreScroll;
                    }

                    if (item.Enabled != null)
                    {
                        if (item.Enabled == false)
                        {
                            continue;
                        }
                    }

                    var ui = item as BlockUIElement;
                    // A "MainWindowProcess" item stands for the process root itself, so the
                    // element reached so far is returned without searching further.
                    if (ui != null && ui.ClassName == "MainWindowProcess")
                    {
                        return currentElement;
                    }

                    bool foundCss = false;
                    int parentIndex = -1;
                    // When the item has an InternalType, GenerateCondition also sets
                    // ClassNativeElement.FindThisType before the child search below.
                    var condition = GenerateCondition(rootElement.ConditionFactory, ui);
                    // When the root already matches this item's condition, it is reused instead of
                    // being searched among its own children.
                    if (rootElement != null && condition != null && rootElement.ConditionEquals(condition))
                    {
                        currentElement = rootElement;
                    }
                    else
                    {
                        if (rootElement.IsInternet)
                        {
                            if (item is BlockCSSElement blockCSS)
                            {
                                var css = blockCSS.Create();
                                condition = rootElement.ConditionFactory.ByInternetCssSelector(css);
                                foundCss = true;
                            }
                        }

                        if (ui != null && !string.IsNullOrEmpty(ui.ParentIndent))
                        {
                            bool bindIndex = false;
                            if (ui.ParentIndent.Contains("bind:"))
                            {
                                bindIndex = true;
                                ui.ParentIndent = ui.ParentIndent.Replace("bind:", "");
                            }

                            var p = ui.ParentIndent.ToInt32();
                            var root1 = rootElement;
                            while (p > 0 && root1 != null)
                            {
                                if (bindIndex)
                                {
                                    parentIndex = root1.Index;
                                }

                                root1 = root1.RawParent;
                                p--;
                            }

                            if (root1 != null)
                            {
                                rootElement = root1;
                            }
                        }

                        // A table row or column narrows the root to that cell before the child
                        // search. If the cell is not found, the current root is kept.
                        if (!string.IsNullOrEmpty(item.TableCol) || !string.IsNullOrEmpty(item.TableRow))
                        {
                            // The row and column strings are passed as stored, and either one may
                            // be empty when only the other is set.
                            var tableElement = rootElement.FromTableRowCol(item.TableRow, item.TableCol);
                            if (tableElement != null)
                            {
                                rootElement = tableElement;
                            }
                        }

                        if (parentIndex > 0)
                        {
                            condition = condition.And(rootElement.ConditionFactory.ByBindIndex(parentIndex));
                            parentIndex = -1;
                        }

                        // The search runs under the root as it stands after any parent climb and
                        // table narrowing, and it uses the condition with any bound index added.
                        currentElement = rootElement.FindFirstChild(condition);
                        if (currentElement == null)
                        {
                            if (ClassNativeElement.EnableDescendant && currentElement == null && !foundCss)
                            {
                                currentElement = rootElement.FindFirstDescendant(condition);
                            }
                        }
                    }

                    // Only the first failing item is marked bad, and the walk stops there.
                    item.IsBad = false;
                    if (currentElement == null)
                    {
                        item.IsBad = true;
                        break;
                    }

                    // Highlighting focuses and outlines the root that the item was searched under,
                    // not the element just found, then pauses 500 ms unless fast highlighting is
                    // on.
                    if (ClassNativeElement.IsHighlight)
                    {
                        try
                        {
                            rootElement.Focus();
                        }
                        catch
                        {
                        }

                        if (ClassNativeElement.IsHighlightFast == false)
                        {
                            rootElement.DrawHighlight(1000, "");
                            Thread.Sleep(500);
                        }
                    }

                    rootElement = currentElement;
                    // In selector test mode, each step's element is logged one property at a time.
                    // Each write has its own catch, so one unreadable property does not stop the
                    // others from being logged.
                    if (Paths.IsSelectorTest)
                    {
                        if (!foundCss)
                        {
                            try
                            {
                                App.cLog.WriteProcessLog("---------------------");
                            }
                            catch
                            {
                            }

                            try
                            {
                                App.cLog.WriteProcessLog($"parentElement BoundingRectangle = {rootElement.NativeElement.CurrentBoundingRectangle}");
                            }
                            catch
                            {
                            }

                            try
                            {
                                App.cLog.WriteProcessLog("parentElement Name = " + rootElement.NativeElement.CurrentName);
                            }
                            catch
                            {
                            }

                            try
                            {
                                App.cLog.WriteProcessLog("parentElement ClassName = " + rootElement.NativeElement.CurrentClassName);
                            }
                            catch
                            {
                            }

                            try
                            {
                                App.cLog.WriteProcessLog($"parentElement ControlType = {rootElement.NativeElement.CurrentControlType}");
                            }
                            catch
                            {
                            }

                            try
                            {
                                App.cLog.WriteProcessLog($"parentElement ProcessId = {rootElement.NativeElement.CurrentProcessId}");
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // After the walk, currentElement is the last element found, or null if an item
                // failed.
                if (currentElement != null)
                {
                    if (Paths.IsSelectorTest)
                    {
                        try
                        {
                            App.cLog.WriteProcessLog("---------------------");
                        }
                        catch
                        {
                        }

                        try
                        {
                            App.cLog.WriteProcessLog($"currentElement BoundingRectangle = {currentElement.NativeElement.CurrentBoundingRectangle}");
                        }
                        catch
                        {
                        }

                        try
                        {
                            App.cLog.WriteProcessLog("currentElement Name = " + currentElement.NativeElement.CurrentName);
                        }
                        catch
                        {
                        }

                        try
                        {
                            App.cLog.WriteProcessLog("currentElement ClassName = " + currentElement.NativeElement.CurrentClassName);
                        }
                        catch
                        {
                        }

                        try
                        {
                            App.cLog.WriteProcessLog($"currentElement ControlType = {currentElement.NativeElement.CurrentControlType}");
                        }
                        catch
                        {
                        }

                        try
                        {
                            App.cLog.WriteProcessLog($"currentElement ProcessId = {currentElement.NativeElement.CurrentProcessId}");
                        }
                        catch
                        {
                        }
                    }

                    // By operator precedence this reads as (IsForeground and more than one
                    // selector item) or IsHighlight. With highlighting on, the element is focused
                    // even for one-item selectors.
                    if (ClassNativeElement.IsForeground && block.Selector.Elements.Length > 1 || ClassNativeElement.IsHighlight)
                    {
                        try
                        {
                            if (!IsForeground)
                            {
                                try
                                {
                                    currentElement.Focus();
                                }
                                catch
                                {
                                }
                            }

                            if (ClassNativeElement.IsHighlight)
                            {
                                Thread.Sleep(500);
                            }
                        }
                        catch
                        {
                        }
                    }

                    // In debug runs the found element is outlined transparently for one second.
                    if (App.cScript.RunMode == RunModeEnum.CR_RUNDEBUG)
                    {
                        try
                        {
                            currentElement.DrawHighlightTransparent(1000, "");
                        }
                        catch
                        {
                        }
                    }

                    return currentElement;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                // Any exception during the walk also returns null, so callers cannot tell an error
                // from an element that was not found.
                return null;
            }
        }

        /// <summary>
        /// Finds the element by its ordinary selector, then narrows its bounding rectangle using
        /// CVData. CVData is base64-encoded JSON holding controlRect, labelRect, labelText,
        /// labelImage and elementRect. The method returns the element with its changed rectangle,
        /// or null when the element or the match is not found, and exceptions are logged and give
        /// null.
        /// </summary>
        AutomationElement FindElementCV(BaseUIBlock block, FindElementEnum flags)
        {
            try
            {
                var CVData = block.Selector.Process.CVData;
                // Clearing Mode makes the nested FindElement do a normal selector search instead
                // of coming back here. Mode is set back to "CV" right after, and this works
                // because FindElement catches its own exceptions and returns null.
                block.Selector.Process.Mode = null;
                var element = FindElement(block, flags);
                block.Selector.Process.Mode = "CV";
                if (element == null)
                {
                    if (Paths.IsCVTest)
                    {
                        App.cLog.WriteProcessLog("FindElementCV: element == null");
                    }

                    return null;
                }
                // The element is focused before its rectangle is read and the screen is captured.
                element.SetFocus();
                var rect = element.BoundingRectangle;
                dynamic CV = JsonConvert.DeserializeObject(CVData.FromBase64());
                string controlRect = CV["controlRect"];
                string labelRect = CV["labelRect"];
                string labelText = CV["labelText"];
                string labelImage = CV["labelImage"];
                string elementRect = CV["elementRect"];
                // Without a recorded elementRect, the label image is matched and its box becomes
                // the element's rectangle. With one, the label serves only as an anchor and the
                // recorded element offset is added to its position.
                if (ClassSystem.IsEmpty(elementRect))
                {
                    var rectangle = labelRect.ToRectangle();
                    // labelRect is relative to the element, so it is shifted by the element's
                    // current screen position before capture.
                    var bmpScreen = App.helpers.CaptureScreen(new Rectangle(rect.X + rectangle.X, rect.Y + rectangle.Y, rectangle.Width, rectangle.Height));
                    var bmpTemplate = ImageExtensions.Load(Convert.FromBase64String(labelImage));
                    if (Paths.IsCVTest)
                    {
                        App.cLog.WriteProcessLog(bmpScreen, "FindElementCV", "bmp1");
                        App.cLog.WriteProcessLog(bmpTemplate, "FindElementCV", "bmp2");
                    }

                    using (ClassBitmapDetector cDetect = new ClassBitmapDetector())
                    {
                        // An empty rectangle from Processed means the template was not found in
                        // the captured area.
                        var boundingBox = cDetect.Processed(bmpTemplate, bmpScreen);
                        if (boundingBox.IsEmpty)
                        {
                            bmpScreen.Dispose();
                            bmpScreen = App.helpers.CaptureScreen(rect);
                            boundingBox = cDetect.Processed(bmpTemplate, bmpScreen);
                            // The second match ran over the whole element rather than the label
                            // area, so the label offset is cleared and the additions below add
                            // zero.
                            rectangle = Rectangle.Empty;
                        }

                        if (!boundingBox.IsEmpty)
                        {
                            boundingBox.X += rectangle.X;
                            boundingBox.Y += rectangle.Y;
                            // The match offsets are relative to the captured area, so the
                            // element's screen position is added back before the rectangle is
                            // changed.
                            element.ChangeBoundingRectangle(rect.X + boundingBox.X, rect.Y + boundingBox.Y, boundingBox.Width, boundingBox.Height);
                            bmpScreen?.Dispose();
                            bmpTemplate?.Dispose();
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                else
                {
                    // The first two comma-separated values of controlRect are the recorded width
                    // and height. They are the denominators of the scale ratios below.
                    var capturedWidth = controlRect.Split(',')[0].ToInt32();
                    var capturedHeigth = controlRect.Split(',')[1].ToInt32();
                    var capturedRect = labelRect.ToRectangle();
                    var capturedElementRect = elementRect.ToRectangle();
                    using (var bmpScreen = App.helpers.CaptureScreen(new Rectangle(rect.X + capturedRect.X, rect.Y + capturedRect.Y, capturedRect.Width, capturedRect.Height)))
                    using (var bmpTemplate = ImageExtensions.Load(Convert.FromBase64String(labelImage)))
                    using (ClassBitmapDetector cDetect = new ClassBitmapDetector())
                    {
                        if (Paths.IsCVTest)
                        {
                            App.cLog.WriteProcessLog(bmpScreen, "FindElementCV", "bmp1");
                            App.cLog.WriteProcessLog(bmpTemplate, "FindElementCV", "bmp2");
                        }

                        var boundingBox = cDetect.Processed(bmpTemplate, bmpScreen);
                        if (boundingBox.IsEmpty)
                        {
                            // When the label image is not matched, OCR is run over the element,
                            // and the first recognised word whose text equals labelText exactly
                            // gives the box. If no word matches, the empty box leads to a null
                            // return.
                            RecognizeTesseract(element);
                            if (File.Exists(Paths.FileCaptureCV))
                            {
                                var rects = JsonConvert.DeserializeObject<CaptureCVRect[]>(File.ReadAllText(Paths.FileCaptureCV));
                                foreach (var item in rects)
                                {
                                    if (item.Text == labelText)
                                    {
                                        // The OCR word box is moved up by the height difference
                                        // between the recorded element and the word, so their
                                        // bottom edges line up. For example, an element 40 high
                                        // and a word 16 high at Y 100 give a box at Y 76.
                                        boundingBox = new Rectangle(item.X, item.Y - (capturedElementRect.Height - item.Height), item.Width, item.Height);
                                        break;
                                    }
                                }
                            }
                        }

                        if (boundingBox.IsEmpty)
                        {
                            return null;
                        }

                        // The element may be drawn at a different size than when it was recorded,
                        // so the recorded element offset is scaled by the ratio of current to
                        // recorded control size. For example, a control recorded 200 wide and now
                        // 400 wide gives kofw = 2.0, so a recorded X of 30 becomes 60. The width
                        // and height copied below are not scaled.
                        var kofw = (double)rect.Width / (double)capturedWidth;
                        var kofh = (double)rect.Height / (double)capturedHeigth;
                        // The label area offset is added first, then the recorded element offset
                        // scaled to the current control size.
                        boundingBox.X += capturedRect.X;
                        boundingBox.Y += capturedRect.Y;
                        boundingBox.X += (int)(capturedElementRect.X * kofw);
                        boundingBox.Y += (int)(capturedElementRect.Y * kofh);
                        boundingBox.Width = capturedElementRect.Width;
                        boundingBox.Height = capturedElementRect.Height;
                        element.ChangeBoundingRectangle(rect.X + boundingBox.X, rect.Y + boundingBox.Y, boundingBox.Width, boundingBox.Height);
                        bmpScreen?.Dispose();
                        bmpTemplate?.Dispose();
                    }
                }

                return element;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
            }

            return null;
        }

        /// <summary>
        /// Convert from External into Internal type
        /// </summary>
        public InternalTypeEnum ReBuildElements(ref BaseUIBlock block)
        {
            try
            {
                // IdentInternet picks the browser type, and any exception in this method gives
                // Any.
                var intType = IdentInternet(block);
                // When CSS selectors exist, the UI element path is dropped, so only the CSS path
                // is used. Without CSS, the result is Any even if a browser was detected, which
                // keeps the desktop search.
                if (block.Selector.CSSElement != null && block.Selector.CSSElement.Length > 0)
                {
                    block.Selector.UIElement = null;
                    return intType;
                }
            }
            catch
            {
            }

            // This line is reached when the selector has no CSS items or an exception occurred,
            // and it leaves the UIElement path untouched.
            return InternalTypeEnum.Any;
        }

        /// <summary>
        /// Generate Windows Condition for FindChildren
        /// </summary>
        /// <param name="root"></param>
        /// <param name="uielement"></param>
        /// <returns></returns>
        public ConditionBase GenerateCondition(ConditionFactory cf, BlockUIElement uielement)
        {
            // Each filled field that is not prefixed "disabled:" is ANDed into the condition. If
            // no field qualifies, the result is null.
            ConditionBase condition = null;
            // Fields are checked in a fixed order: Name, Text, ClassName, ControlType, Index, Id,
            // States and HelpText. The first qualifying field starts the condition, and later ones
            // are joined with And.
            if (uielement != null && CheckEnabled(uielement.Name))
            {
                if (condition == null)
                {
                    condition = cf.ByName(uielement.Name);
                }
                else
                {
                    condition = condition.And(cf.ByName(uielement.Name));
                }
            }

            if (uielement != null && CheckEnabled(uielement.Text))
            {
                if (condition == null)
                {
                    condition = cf.ByText(uielement.Text);
                }
                else
                {
                    condition = condition.And(cf.ByText(uielement.Text));
                }
            }

            if (uielement != null && CheckEnabled(uielement.ClassName))
            {
                if (condition == null)
                {
                    condition = cf.ByClassName(uielement.ClassName);
                }
                else
                {
                    condition = condition.And(cf.ByClassName(uielement.ClassName));
                }
            }

            if (uielement != null && CheckEnabled(uielement.ControlType))
            {
                // The ControlType string is converted to an AXRole by GetControlType before the
                // condition is built.
                var cType = GetControlType(uielement.ControlType);
                if (condition == null)
                {
                    condition = cf.ByControlType(cType);
                }
                else
                {
                    condition = condition.And(cf.ByControlType(cType));
                }
            }

            // Index is passed to ByIndex as the stored string, like the other fields.
            if (uielement != null && CheckEnabled(uielement.Index))
            {
                if (condition == null)
                {
                    condition = cf.ByIndex(uielement.Index);
                }
                else
                {
                    condition = condition.And(cf.ByIndex(uielement.Index));
                }
            }

            if (uielement != null && CheckEnabled(uielement.Id))
            {
                if (condition == null)
                {
                    condition = cf.ByAutomationId(uielement.Id);
                }
                else
                {
                    condition = condition.And(cf.ByAutomationId(uielement.Id));
                }
            }

            if (uielement != null && CheckEnabled(uielement.States))
            {
                if (condition == null)
                {
                    condition = cf.ByStates(uielement.States);
                }
                else
                {
                    condition = condition.And(cf.ByStates(uielement.States));
                }
            }

            if (uielement != null && CheckEnabled(uielement.HelpText))
            {
                if (condition == null)
                {
                    condition = cf.ByHelpTextProperty(uielement.HelpText);
                }
                else
                {
                    condition = condition.And(cf.ByHelpTextProperty(uielement.HelpText));
                }
            }

            // The type is set whenever InternalType is present, even if no condition field
            // qualified and the method returns null.
            if (uielement != null && uielement.InternalType != null)
            {
                // As a side effect, this sets the static element type that later searches use.
                ClassNativeElement.FindThisType = uielement.InternalType.Parse<InternalTypeEnum>();
            }

            return condition;
        }

        SherpaAXUI.AXRole GetControlType(string controlType)
        {
            try
            {
                // Enum.TryParse without the ignoreCase argument is case-sensitive, so the text
                // must match the AXRole member's casing exactly.
                if (Enum.TryParse(controlType, out AXRole role))
                {
                    return role;
                }
            }
            catch
            {
            }

            // A control type that cannot be parsed falls back to ListItem.
            return AXRole.ListItem;
        }

        bool CheckEnabled(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Values starting "disabled:" are kept in the selector but take no part in matching.
            return value.StartsWith("disabled:") == false;
        }

        /// <summary>
        /// Detect internet type
        /// </summary>
        public InternalTypeEnum IdentInternet(BaseUIBlock block)
        {
            // Returns Chrome, Opera, Yandex or Firefox when the block targets one of these
            // browsers, and Any otherwise. Any exception also gives the value reached so far,
            // starting from Any.
            var intType = InternalTypeEnum.Any;
            try
            {
                var pr = block.ProcessID;
                // Tab information takes precedence over process names. When several browser flags
                // are set, the later checks win, so Firefox overrides the others.
                if (pr.IsInternet)
                {
                    var ti = TabInfo.Deserialize(pr.TabInfo);
                    if (ti != null)
                    {
                        if (block.Selector != null)
                        {
                            if (ti.IsChrome)
                            {
                                // A browser type is assigned only when the selector has no UI
                                // elements or has CSS elements, so a selector with a recorded UI
                                // path and no CSS keeps the desktop search.
                                if (block.Selector.IsEmptyUI() || block.Selector.IsExistsCSS())
                                {
                                    intType = InternalTypeEnum.Chrome;
                                }
                            }

                            if (ti.IsOpera)
                            {
                                if (block.Selector.IsEmptyUI() || block.Selector.IsExistsCSS())
                                {
                                    intType = InternalTypeEnum.Opera;
                                }
                            }

                            if (ti.IsYandex)
                            {
                                if (block.Selector.IsEmptyUI() || block.Selector.IsExistsCSS())
                                {
                                    intType = InternalTypeEnum.Yandex;
                                }
                            }

                            if (ti.IsFirefox)
                            {
                                if (block.Selector.IsEmptyUI() || block.Selector.IsExistsCSS())
                                {
                                    intType = InternalTypeEnum.Firefox;
                                }
                            }
                        }
                        else if (block.Selector2 != null)
                        {
                            // This branch runs only when Selector is null, and it applies the same
                            // rule to Selector2.
                            if (ti.IsChrome)
                            {
                                if (block.Selector2.IsEmptyUI() || block.Selector2.IsExistsCSS())
                                {
                                    intType = InternalTypeEnum.Chrome;
                                }
                            }

                            if (ti.IsOpera)
                            {
                                if (block.Selector2.IsEmptyUI() || block.Selector2.IsExistsCSS())
                                {
                                    intType = InternalTypeEnum.Opera;
                                }
                            }

                            if (ti.IsYandex)
                            {
                                if (block.Selector2.IsEmptyUI() || block.Selector2.IsExistsCSS())
                                {
                                    intType = InternalTypeEnum.Yandex;
                                }
                            }

                            if (ti.IsFirefox)
                            {
                                if (block.Selector2.IsEmptyUI() || block.Selector2.IsExistsCSS())
                                {
                                    intType = InternalTypeEnum.Firefox;
                                }
                            }
                        }
                        else
                        {
                            // With neither selector present, the tab flags alone decide the type.
                            if (ti.IsChrome)
                            {
                                intType = InternalTypeEnum.Chrome;
                            }

                            if (ti.IsOpera)
                            {
                                intType = InternalTypeEnum.Opera;
                            }

                            if (ti.IsYandex)
                            {
                                intType = InternalTypeEnum.Yandex;
                            }

                            if (ti.IsFirefox)
                            {
                                intType = InternalTypeEnum.Firefox;
                            }
                        }
                    }
                }

                // Process names are matched case-insensitively, Selector first and Selector2 only
                // if nothing matched. A browser is picked only when the selector has no UI part or
                // has CSS.
                if (intType == InternalTypeEnum.Any)
                {
                    if (block.Selector != null)
                    {
                        // For example, a process named "Firefox" whose selector has no UI elements
                        // gives InternalTypeEnum.Firefox.
                        if (block.Selector.Process.Name.ToLower() == "google chrome")
                        {
                            if (block.Selector.IsEmptyUI() || block.Selector.IsExistsCSS())
                            {
                                intType = InternalTypeEnum.Chrome;
                            }
                        }

                        if (block.Selector.Process.Name.ToLower() == "opera")
                        {
                            if (block.Selector.IsEmptyUI() || block.Selector.IsExistsCSS())
                            {
                                intType = InternalTypeEnum.Opera;
                            }
                        }

                        if (block.Selector.Process.Name.ToLower() == "yandex")
                        {
                            if (block.Selector.IsEmptyUI() || block.Selector.IsExistsCSS())
                            {
                                intType = InternalTypeEnum.Yandex;
                            }
                        }

                        if (block.Selector.Process.Name.ToLower() == "firefox")
                        {
                            if (block.Selector.IsEmptyUI() || block.Selector.IsExistsCSS())
                            {
                                intType = InternalTypeEnum.Firefox;
                            }
                        }
                    }
                }

                if (intType == InternalTypeEnum.Any)
                {
                    if (block.Selector2 != null)
                    {
                        if (block.Selector2.Process.Name.ToLower() == "google chrome")
                        {
                            if (block.Selector2.IsEmptyUI() || block.Selector2.IsExistsCSS())
                            {
                                intType = InternalTypeEnum.Chrome;
                            }
                        }

                        if (block.Selector2.Process.Name.ToLower() == "opera")
                        {
                            if (block.Selector2.IsEmptyUI() || block.Selector2.IsExistsCSS())
                            {
                                intType = InternalTypeEnum.Opera;
                            }
                        }

                        if (block.Selector2.Process.Name.ToLower() == "yandex")
                        {
                            if (block.Selector2.IsEmptyUI() || block.Selector2.IsExistsCSS())
                            {
                                intType = InternalTypeEnum.Yandex;
                            }
                        }

                        if (block.Selector2.Process.Name.ToLower() == "firefox")
                        {
                            if (block.Selector2.IsEmptyUI() || block.Selector2.IsExistsCSS())
                            {
                                intType = InternalTypeEnum.Firefox;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return intType;
        }

        /// <summary>
        /// Drag and drop
        /// </summary>
        /// <param name="p1">From</param>
        /// <param name="p2">To</param>
        internal void DragAndDrop(Point p1, Point p2, BaseUIBlock block)
        {
            // Presses any modifiers, holds the left button at p1, glides to p2 and releases there.
            // Errors are swallowed, and cleanup runs in finally.
            try
            {
                App.IsSimulate(true);
                if (block.KeyModifier != null)
                {
                    KeyModifier(block.KeyModifier, true);
                }

                // The cursor is placed at the start point before the press. The pauses of 1 s
                // after the press and before the release separate the three stages.
                CursorPosition = new Point(p1.X, p1.Y);
                App.cWork.MacAutomation.MouseDown(p1.X, p1.Y, MouseButton.Left);
                Thread.Sleep(1000);
                // The glide to p2 uses LinearMovement while the left button is still held down.
                App.cWork.MacAutomation.LinearMovement(p2.X, p2.Y, 500, 60);
                Thread.Sleep(1000);
                App.cWork.MacAutomation.MouseUp(p2.X, p2.Y, MouseButton.Left);
            }
            catch
            {
            }
            finally
            {
                // Modifiers pressed for the drag are released even if the drag failed.
                if (block.KeyModifier != null)
                {
                    KeyModifier(block.KeyModifier, false);
                }

                App.IsSimulate(false);
            }
        }

        /// <summary>
        /// Capture Screen local rectangle
        /// </summary>
        public SKBitmap CaptureScreen(Rectangle rect)
        {
            // Diagnostics are logged only in CV test mode, and the clipped rectangle is discarded.
            // Callers that need it use the private overload.
            return CaptureScreen(rect, out _, message =>
            {
                if (Paths.IsCVTest)
                {
                    App.cLog.WriteProcessLog("[CaptureScreen] " + message);
                }
            });
        }

        /// <summary>
        /// Returns null on any failure, never throws. capturedRect holds the clipped rectangle that
        /// was actually used, or Empty if clipping did not happen.
        /// </summary>
        SKBitmap CaptureScreen(Rectangle rect, out Rectangle capturedRect, Action<string> log)
        {
            capturedRect = Rectangle.Empty;
            log(
                $"Requested rectangle={rect}; coordinates are macOS screen points; " +
                "source is the primary display.");
            try
            {
                // The whole screenshot is disposed when this using block ends, and only the
                // cropped bitmap is returned, for the caller to dispose.
                using (SKBitmap bmp = SystemInformation.CaptureScreen(log))
                {
                    if (bmp == null || bmp.Width <= 0 || bmp.Height <= 0)
                        throw new InvalidOperationException("Primary display screenshot is empty.");
                    // A zero width or height means the full screenshot extent along that axis.
                    if (rect.Width == 0)
                        rect.Width = bmp.Width;
                    // For example, a request of (100, 50, 0, 0) on a 1920×1080 screenshot becomes
                    // (100, 50, 1920, 1080) before clipping.
                    if (rect.Height == 0)
                        rect.Height = bmp.Height;
                    // The request is clipped to the primary display. A rectangle that falls wholly
                    // outside it throws below and ends as a null return.
                    capturedRect = ScreenCaptureBounds.Clip(rect, bmp.Width, bmp.Height);
                    log($"Normalized screenshot={bmp.Width}x{bmp.Height}; " +
                        $"effective rectangle={capturedRect}; clipped={capturedRect != rect}.");
                    if (capturedRect.IsEmpty)
                    {
                        throw new InvalidOperationException(
                            $"Requested rectangle {rect} does not intersect the primary display screenshot. " +
                            "Other displays are not captured.");
                    }

                    SKBitmap smat = bmp.Crop(capturedRect);
                    // A crop with no pixel buffer is treated as a failed capture. It is disposed
                    // before throwing so that it does not leak.
                    if (smat == null || smat.GetPixels() == IntPtr.Zero)
                    {
                        smat?.Dispose();
                        throw new InvalidOperationException("Could not allocate the element screenshot.");
                    }

                    log($"Crop completed: bitmap={smat.Width}x{smat.Height}.");
                    return smat;
                }
            }
            catch (Exception ex)
            {
                log($"Capture failed: requested={rect}; effective={capturedRect}; {ex}");
                return null;
            }
        }

        /// <summary>
        /// Capture Screen
        /// </summary>
        public SKBitmap CaptureScreen()
        {
            // Returns the screenshot straight from SystemInformation, without the clipping and
            // logging of the rectangle overload.
            return SystemInformation.CaptureScreen();
        }

        /// <summary>
        /// Search Image in Image
        /// </summary>
        /// <returns>Find Image</returns>
        internal MatchImageResult SearchImage(SKBitmap bigBmp, SKBitmap smallBmp, int compareType, float percent, int indexImage, bool needCount, int maxtime)
        {
            // Any exception from either detector is swallowed and gives null, the same as a failed
            // match.
            try
            {
                // compareType 10 selects the bitmap detector. Any other value goes to OCR-based
                // matching, and any failure returns null.
                if (compareType == 10)
                {
                    using (ClassBitmapDetector bitmapDetector = new ClassBitmapDetector())
                    {
                        return bitmapDetector.Processed(bigBmp, smallBmp, percent, indexImage, needCount, maxtime);
                    }
                }
                else
                {
                    using (ClassTableDetectOCR cls = new ClassTableDetectOCR())
                    {
                        // A new OCR detector is initialised for each call and disposed when the
                        // call ends.
                        cls.Initialize();
                        return cls.MatchImages(bigBmp, smallBmp, compareType, percent, indexImage, maxtime);
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Load image from Images folder
        /// </summary>
        /// <param name="filename">Image filename</param>
        /// <returns></returns>
        internal SKBitmap LoadImage(string filename)
        {
            try
            {
                // The name is given without an extension, and ".png" is appended inside the images
                // folder.
                filename = Path.Combine(App.cSetting.Paths.PathImages, filename + ".png");
                // If loading throws, the exception is logged and null is returned.
                var bmp = ImageExtensions.Load(filename);
                return bmp;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
            }

            return null;
        }

        /// <summary>
        /// Get absolute mouse position
        /// </summary>
        public MyPoint GetCursor(int offsetX = 0, int offsetY = 0)
        {
            // CursorPosition is read once and shifted, so the offsets are in the same screen
            // coordinates as the pointer.
            var pos = CursorPosition;
            return new MyPoint(pos.X + offsetX, pos.Y + offsetY);
        }

        /// <summary>
        /// Save SKBitmap to temp png file 
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public string SaveImage(SKBitmap bmp)
        {
            try
            {
                // A GUID file name keeps each saved image distinct in the images folder. The full
                // path is returned.
                string filename = $"{Guid.NewGuid()}.png";
                filename = Path.Combine(App.cSetting.Paths.PathImages, filename);
                bmp.Save(filename, 100);
                return filename;
            }
            catch
            {
                // An empty string means the save failed.
                return "";
            }
        }

        /// <summary>
        /// These are internal block names for which recognizeTableDetector skips table detection.
        /// </summary>
        string[] IgnoreInternalNames = new string[] { "SelectListItemCV" };

        /// <summary>
        /// Captures the element's screen area and runs SherpaCV, Tesseract and the table detector
        /// in parallel on separate copies of the image. A wait helper and text overlay are shown
        /// meanwhile, and the merged boxes are written as JSON to Paths.FileCaptureCV. Failures are
        /// traced in CV test mode with the stage where they happened and are never thrown.
        /// </summary>
        internal void RecognizeCV(AutomationElement actionBasicElement, ClassTools.ClassBase Base)
        {
            // An 8-character id tags every trace line of one run, so lines from different runs can
            // be told apart in the log.
            var captureId = Guid.NewGuid().ToString("N").Substring(0, 8);
            void Trace(string message)
            {
                if (Paths.IsCVTest)
                {
                    App.cLog.WriteProcessLog("[CV:" + captureId + "] " + message);
                }
            }

            // stage is updated before each step, so a failure message names the step that failed.
            var stage = "prepare";
            Process waitCvProcess = null;
            var sw = Stopwatch.StartNew();
            try
            {
                // Any result from an earlier run is removed first, so a failed recognition leaves
                // no file. FindElementCV reads this file only when it exists.
                File.Delete(Paths.FileCaptureCV);
                if (actionBasicElement == null)
                {
                    throw new ArgumentNullException("actionBasicElement");
                }

                var rect = actionBasicElement.BoundingRectangle;
                Trace($"Recognition started: element rectangle={rect}.");
                // An element with no area is rejected before any capture is attempted.
                if (rect.Width <= 0 || rect.Height <= 0)
                {
                    throw new InvalidOperationException($"Invalid CV element rectangle: {rect}.");
                }

                stage = "capture element";
                using (SKBitmap bmp = CaptureScreen(rect, out Rectangle capturedRect, Trace))
                {
                    if (bmp == null)
                        throw new InvalidOperationException(
                            "Element screenshot failed; WaitCV was not started. See preceding capture diagnostics.");
                    stage = "save element PNGs";
                    // Each recognizer task gets its own copy of the PNG, so the three parallel
                    // tasks never share a file.
                    string bmpelementfile1 = Paths.GetTempFile(".png");
                    string bmpelementfile2 = Paths.GetTempFile(".png");
                    string bmpelementfile3 = Paths.GetTempFile(".png");
                    Trace($"Saving element PNGs: '{bmpelementfile1}', '{bmpelementfile2}', '{bmpelementfile3}'.");
                    bmp.Save(bmpelementfile1, 100);
                    bmp.Save(bmpelementfile2, 100);
                    bmp.Save(bmpelementfile3, 100);
                    Trace("Element PNGs saved.");
                    stage = "show wait overlay";
                    App.ShowTextOverlay.Show(Resources.CaptureCVWait);
                    try
                    {
                        // The helper receives the clipped rectangle, not the requested one, so
                        // what it shows matches what was captured.
                        string argument = $"{capturedRect.X} {capturedRect.Y} {capturedRect.Width} {capturedRect.Height}";
                        Trace($"Starting WaitCV: file='{Paths.FileWaitCV}'; " +
                              $"exists={File.Exists(Paths.FileWaitCV)}; args='{argument}'.");
                        // WaitCV receives X, Y, width and height as four space-separated numbers.
                        // A failure to start it is only traced and does not stop recognition.
                        waitCvProcess = Process.Start(Paths.FileWaitCV, argument);
                        if (waitCvProcess == null)
                        {
                            Trace("WaitCV Process.Start returned null.");
                        }
                        else
                        {
                            Trace($"WaitCV started: PID={waitCvProcess.Id}.");
                            if (waitCvProcess.HasExited)
                            {
                                Trace($"WaitCV already exited: code={waitCvProcess.ExitCode}.");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace($"WaitCV start failed: {ex}");
                    }
                    stage = "recognize";
                    List<CaptureCVRect> rects = new List<CaptureCVRect>();
                    List<CaptureCVRect> rects1 = new List<CaptureCVRect>();
                    List<CaptureCVRect> rects2 = new List<CaptureCVRect>();
                    List<CaptureCVRect> rects3 = new List<CaptureCVRect>();
                    Trace("Starting SherpaCV, Tesseract and TableDetector.");

                    // Each task fills only its own list (rects1, rects2 or rects3), so the lists
                    // are not shared between threads.
                    var taskInfoCV = Task.Run(() => recognizeCV(bmpelementfile1, Paths.FileCaptureCV, ref rects1));
                    // The diff value is passed on to SortItems inside recognizeTesseract.
                    var taskTesseract = Task.Run(() => recognizeTesseract(bmpelementfile2, ref rects2, diff: 2));
                    var taskTableDetector = Task.Run(() => recognizeTableDetector(bmpelementfile3, Base, ref rects3));
                    // Results are merged only after all three recognizers finish. The order is
                    // SherpaCV, then Tesseract, then tables, and each list is filled only by its
                    // own task.
                    Task.WaitAll(taskInfoCV, taskTesseract, taskTableDetector);
                    rects.AddRange(rects1);
                    rects.AddRange(rects2);
                    rects.AddRange(rects3);
                    // The recognizers report coordinates relative to the cropped bitmap. When
                    // clipping moved the capture origin, the difference shifts every result, and
                    // its nested cells, back to element-relative coordinates. For example, an
                    // element at X -20 clipped to 0 gives an offset of +20. If the offset
                    // overflows, the checked arithmetic throws and the outer catch discards the
                    // result file.
                    var offsetX = checked(capturedRect.X - rect.X);
                    var offsetY = checked(capturedRect.Y - rect.Y);
                    if (offsetX != 0 || offsetY != 0)
                    {
                        foreach (var itemRect in rects)
                        {
                            OffsetCaptureRect(itemRect, offsetX, offsetY);
                        }
                    }

                    stage = "save CV results";
                    // The merged array replaces the file that SherpaCV wrote during its own run.
                    File.WriteAllText(Paths.FileCaptureCV, JsonConvert.SerializeObject(rects.ToArray()));
                    Trace($"Recognition completed: results={rects.Count}; origin offset={offsetX},{offsetY}; " +
                          $"elapsedMs={sw.ElapsedMilliseconds}.");
                }
            }
            catch (Exception ex)
            {
                // A partly written result is removed so that readers never see half a run.
                try { File.Delete(Paths.FileCaptureCV); }
                catch (Exception deleteEx) { Trace($"Cannot delete partial CV result: {deleteEx}"); }
                Trace($"Recognition failed at stage='{stage}'; elapsedMs={sw.ElapsedMilliseconds}; {ex}");
            }
            finally
            {
                try
                {
                    // The WaitCV helper is stopped and disposed on every path, including failure.
                    // The overlay is closed after it.
                    if (waitCvProcess != null)
                    {
                        if (waitCvProcess.HasExited)
                        {
                            Trace($"WaitCV exited before cleanup: code={waitCvProcess.ExitCode}.");
                        }
                        else
                        {
                            Trace($"Stopping WaitCV: PID={waitCvProcess.Id}; elapsedMs={sw.ElapsedMilliseconds}.");
                            // The helper is killed only if it is still running. An error here is
                            // traced, and the process object is still disposed in the inner
                            // finally.
                            waitCvProcess.Kill();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace($"WaitCV cleanup failed: {ex}");
                }
                finally
                {
                    waitCvProcess?.Dispose();
                }

                // The overlay is closed after the helper cleanup, whether recognition succeeded or
                // failed.
                App.ShowTextOverlay.Close();
            }
        }

        /// <summary>
        /// Shifts a box and, recursively, every nested cell by the same offset. The checked
        /// additions throw on int overflow instead of wrapping.
        /// </summary>
        static void OffsetCaptureRect(CaptureCVRect rect, int offsetX, int offsetY)
        {
            rect.X = checked(rect.X + offsetX);
            rect.Y = checked(rect.Y + offsetY);
            if (rect.Cells != null)
            {
                foreach (var cell in rect.Cells)
                {
                    OffsetCaptureRect(cell, offsetX, offsetY);
                }
            }
        }

        /// <summary>
        /// Runs the external table detector on the PNG and adds one type-4 box per table, each
        /// holding its cells. A null Base skips both skip checks, and all errors are swallowed,
        /// leaving rects as filled so far.
        /// </summary>
        internal void recognizeTableDetector(string bmpelementfile, ClassTools.ClassBase Base, ref List<CaptureCVRect> rects)
        {
            try
            {
                if (Base != null)
                {
                    // The table detector is skipped when the alternate method is on or the block's
                    // internal name is in IgnoreInternalNames.
                    if (Base.AlternateMethod)
                    {
                        if (Paths.IsCVTest)
                        {
                            App.cLog.WriteLog("CV: Skip TableDetector. Enabled AlternateMethod");
                        }

                        return;
                    }

                    if (IgnoreInternalNames.Contains(Base.CurrentInternalName))
                    {
                        if (Paths.IsCVTest)
                        {
                            App.cLog.WriteLog("CV: Skip TableDetector. IgnoreInternalNames: " + Base.CurrentInternalName);
                        }

                        return;
                    }
                }

                if (Paths.IsCVTest)
                {
                    App.cLog.WriteLog("CV: Start TableDetector");
                }

                try
                {
                    // The detector writes its tables to a new temporary JSON file, whose path is
                    // passed as the second quoted argument.
                    var fileTable = Paths.GetTempFile(".json");
                    var sw = new ProcessStartInfo()
                    {
                        WorkingDirectory = Path.GetDirectoryName(Paths.FileTableDetectorCV),
                        WindowStyle = ProcessWindowStyle.Hidden,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        FileName = Paths.FileTableDetectorCV,
                        Arguments = $" \"{bmpelementfile}\" \"{fileTable}\""
                    };
                    Process process = Process.Start(sw);
                    // The detector gets up to 5 minutes and a zero exit code before its JSON is
                    // read. Tables become type 4 and their cells type 5, with each cell linked to
                    // its table.
                    if (process.WaitForExit(5 * 60 * 1000) && process.ExitCode == 0)
                    {
                        var t = JsonConvert.DeserializeObject<ClassCollectDataCV.TableDectObject.Root>(File.ReadAllText(fileTable));
                        // The temporary JSON is kept in CV test mode for inspection.
                        if (Paths.IsCVTest == false)
                        {
                            File.Delete(fileTable);
                        }

                        if (Paths.IsCVTest)
                        {
                            App.cLog.WriteLog($"CV: TableDetector: Found tables: {t.Tables.Count}");
                        }

                        foreach (var item in t.Tables)
                        {
                            var captureCVRect = new CaptureCVRect()
                            {
                                X = item.X,
                                Y = item.Y,
                                Width = item.Width,
                                Height = item.Height,
                                Type = 4
                            };
                            captureCVRect.Cells = new List<CaptureCVRect>();
                            foreach (var rowdetect in item.Rows)
                            {
                                foreach (var cell in rowdetect.Cells)
                                {
                                    // Cells from all rows are collected into one flat list under
                                    // the table, and row grouping is not kept.
                                    captureCVRect.Cells.Add(new CaptureCVRect()
                                    {
                                        Parent = captureCVRect,
                                        X = cell.X,
                                        Y = cell.Y,
                                        Width = cell.Width,
                                        Height = cell.Height,
                                        Type = 5
                                    });
                                }
                            }

                            rects.Add(captureCVRect);
                        }
                    }
                }
                catch
                {
                }

                if (Paths.IsCVTest)
                {
                    App.cLog.WriteLog("CV: End TableDetector");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs SherpaCV as a hidden process with the PNG and result path as quoted arguments. When
        /// it exits with code 0 within 5 minutes, its JSON list is added to rects. All errors are
        /// swallowed.
        /// </summary>
        internal void recognizeCV(string bmpelementfile, string fileCaptureCV, ref List<CaptureCVRect> rects)
        {
            try
            {
                if (Paths.IsCVTest)
                {
                    App.cLog.WriteLog("CV: Start SherpaCV");
                }

                try
                {
                    Process p = new Process();
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.WorkingDirectory = Path.GetDirectoryName(Paths.FileSherpaCV);
                    // The result path is the shared Paths.FileCaptureCV passed in by RecognizeCV,
                    // so SherpaCV writes its output where the merged result later goes.
                    p.StartInfo.Arguments = $"\"{bmpelementfile}\" \"{fileCaptureCV}\"";
                    p.StartInfo.FileName = Paths.FileSherpaCV;
                    p.StartInfo.UseShellExecute = false;
                    p.Start();
                    if (p.WaitForExit(5 * 60 * 1000) && p.ExitCode == 0)
                    {
                        // SherpaCV writes its output to the shared result path. RecognizeCV later
                        // overwrites that file with the merged list.
                        rects.AddRange(JsonConvert.DeserializeObject<List<CaptureCVRect>>(File.ReadAllText(fileCaptureCV)));
                    }
                }
                catch
                {
                }

                if (Paths.IsCVTest)
                {
                    App.cLog.WriteLog("CV: End SherpaCV");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs OCR at scale 1 on the PNG file and turns each recognised item into a label box
        /// carrying its text. An exception stops adding items and is swallowed.
        /// </summary>
        internal void recognizeTesseract(string bmpelementfile, ref List<CaptureCVRect> rects, int diff = 2)
        {
            try
            {
                if (Paths.IsCVTest)
                {
                    App.cLog.WriteLog("CV: Start Tesseract");
                }

                try
                {
                    ClassOCRBase cls = new ClassTesseract();
                    cls.Initialize();
                    cls.OCRScale = 1;
                    cls.ParseTsv(bmpelementfile);
                    // Items are trimmed and their text is checked, then they are sorted using diff
                    // before being copied into rects.
                    cls.Result.TrimItems();
                    cls.Result.CheckText();
                    cls.Result.SortItems(true, false, diff);
                    foreach (var item in cls.Result.Items)
                    {
                        rects.Add(new CaptureCVRect()
                        {
                            X = item.Rect.X,
                            Y = item.Rect.Y,
                            Width = item.Rect.Width,
                            Height = item.Rect.Height,
                            Text = item.Text,
                            IsLabel = true
                        });
                    }
                }
                catch
                {
                }

                if (Paths.IsCVTest)
                {
                    App.cLog.WriteLog("CV: End Tesseract");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Captures the element and writes only Tesseract's word boxes to Paths.FileCaptureCV,
        /// replacing any earlier result. The overlay is closed in finally on every path.
        /// </summary>
        internal void RecognizeTesseract(AutomationElement actionBasicElement)
        {
            try
            {
                // The old file is deleted first, so a failed OCR leaves no file. FindElementCV
                // then skips its text fallback and returns null.
                File.Delete(Paths.FileCaptureCV);
                App.ShowTextOverlay.Show(Resources.CaptureCVWait);
                var rect = actionBasicElement.BoundingRectangle;
                var bmpelementfile = Paths.GetTempFile(".png");
                Paths.GetTempFile(".tsv");
                using (SKBitmap bmp = App.helpers.CaptureScreen(rect))
                {
                    bmp.Save(bmpelementfile, 100);
                    List<CaptureCVRect> rects = new List<CaptureCVRect>();
                    if (Paths.IsCVTest)
                    {
                        App.cLog.WriteLog("CV: Start Tesseract");
                    }

                    try
                    {
                        ClassOCRBase cls = new ClassTesseract();
                        cls.Initialize();
                        // This single-element OCR runs at scale 2, while the parallel recognizer
                        // in RecognizeCV uses scale 1.
                        cls.OCRScale = 2;
                        cls.ParseTsv(bmpelementfile);
                        cls.Result.TrimItems();
                        cls.Result.CheckText();
                        cls.Result.SortItems(true, false, diff: 2);
                        foreach (var item in cls.Result.Items)
                        {
                            rects.Add(new CaptureCVRect()
                            {
                                X = item.Rect.X,
                                Y = item.Rect.Y,
                                Width = item.Rect.Width,
                                Height = item.Rect.Height,
                                Text = item.Text,
                                IsLabel = true
                            });
                        }

                        // The OCR words are written to the result file that FindElementCV reads
                        // for its text fallback.
                        File.WriteAllText(Paths.FileCaptureCV, JsonConvert.SerializeObject(rects.ToArray()));
                    }
                    catch
                    {
                    }

                    if (Paths.IsCVTest)
                    {
                        App.cLog.WriteLog("CV: End Tesseract");
                    }
                }
            }
            catch
            {
            }
            finally
            {
                App.ShowTextOverlay.Close();
            }
        }

        /// <summary>
        /// Maps a free-form module name to a fixed module identifier by case-insensitive substring
        /// checks, and the first check that matches wins.
        /// </summary>
        internal string ValidateOCRModule(string module, string defaultOCRModule)
        {
            // Empty input and unrecognised names both fall back to the given default.
            if (string.IsNullOrEmpty(module))
            {
                return defaultOCRModule;
            }

            // For example, "Tesseract 5" and "my-TESSERACT" both give "TesseractOCR".
            if (module.ToLower().Contains("tesseract"))
            {
                return "TesseractOCR";
            }

            // "hand" is tested before "yandex", so a name containing both maps to handwriting.
            // Reordering these checks changes the result.
            if (module.ToLower().Contains("hand"))
            {
                return "YandexHandwriting";
            }

            if (module.ToLower().Contains("yandex"))
            {
                return "YandexVision";
            }

            if (module.ToLower().Contains("microsoft"))
            {
                return "MicrosoftOCR";
            }

            if (module.ToLower().Contains("abbyy"))
            {
                return "AbbyyOCR";
            }

            // A name containing both "abbyy" and "finereader" gives "AbbyyOCR" because that check
            // comes first.
            if (module.ToLower().Contains("finereader"))
            {
                return "FineReader";
            }

            if (module.ToLower().Contains("contentreader"))
            {
                return "ContentReader";
            }

            return defaultOCRModule;
        }

        /// <summary>
        /// Only null or empty text falls back to the default. Whitespace or any other text is
        /// returned unchanged.
        /// </summary>
        internal string ValidateOCRLanguages(string languages, string defaultOCRLanguages)
        {
            if (string.IsNullOrEmpty(languages))
            {
                return defaultOCRLanguages;
            }

            return languages;
        }

        /// <summary>
        /// Get similarity two bitmaps. %
        /// </summary>
        public double GetSimilarityPercentage(SKBitmap bmp1, SKBitmap bmp2)
        {
            // A missing bitmap counts as 0% similar instead of throwing.
            if (bmp1 == null || bmp2 == null)
            {
                return 0;
            }

            // Bitmaps of different sizes are never compared pixel by pixel and count as 0%
            // similar.
            if (bmp1.Width != bmp2.Width || bmp1.Height != bmp2.Height)
            {
                return 0;
            }

            int width = bmp1.Width;
            int height = bmp1.Height;
            var count = width * height;
            int equalCount = 0;
            // Pixels are compared one at a time through GetPixel, so the cost grows with width ×
            // height.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var p1 = bmp1.GetPixel(x, y);
                    var p2 = bmp2.GetPixel(x, y);
                    if (p1.ToArgb() == p2.ToArgb())
                    {
                        equalCount++;
                    }
                }
            }

            // The percentage is the share of pixels with identical ARGB. For example, 9,500 equal
            // pixels out of 100×100 gives 95.
            return (double)equalCount / (double)count * 100;
        }
        /// <summary>
        /// Sends "StopRobot|" to the robot's named pipe on the local machine. Any failure,
        /// including a pipe that cannot be reached, is swallowed, so the caller is not told whether
        /// the robot received the message.
        /// </summary>
        internal void StopBackgroundRobot(int pid)
        {
            try
            {
                // The pipe name combines the robot's process id with the user SID, so only that
                // user's robot with that pid is addressed. The connection wait is up to 3 s.
                var ipc = new NamedPipeClient<string>($"PipeProcessAgent{pid}{App.UserSID}", ".");
                ipc.AutoReconnect = true;
                ipc.Start();
                ipc.WaitForConnection(3 * 1000);
                ipc.PushMessage($"StopRobot|");
                return;
            }
            catch
            {
            }
        }
        #endregion
    }
}
