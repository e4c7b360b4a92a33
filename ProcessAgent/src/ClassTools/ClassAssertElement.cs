/*
 * Records an assertion step on a picked element and later checks it. Capture highlights elements
 * on the desktop, and the picked element, or the one under the cursor when nothing was picked,
 * becomes the selector of a new block. Processed finds the element when the block has a selector,
 * reads a Hashtable of settings deserialized from BlockData, and dispatches on its condition key
 * to one of four checkers. Each checker turns its outcome into "true" or "false" and compares that
 * with the lower-cased CompareReply, so a step can assert that a condition holds or that it does
 * not.
 */
using Newtonsoft.Json;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using ProcessAgent.Properties;
using MainHelpers;
using System;
using System.Collections;
using System.Diagnostics;

namespace ProcessAgent.ClassTools
{
    public class ClassAssertElement : ClassBase
    {
        #region Destructor
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion

        #region Public
        public override void Capture()
        {
            base.Capture();

            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();

            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnAssertElement, OnToolsCancel, ControlHighlightElement.HighlightType.Basic, FindElementEnum.None);
        }
        private void OnAssertElement(AutomationElement element)
        {
            CurrentSelectedElement = element;

            GenerateToolsSuccess();
        }
        private void GenerateToolsSuccess()
        {
            // Fallback when the highlight callback gave null: the element under the cursor is
            // used, and if that is also null the tool reports an error instead of a block.
            if (CurrentSelectedElement == null)
                CurrentSelectedElement = App.cWork.UIAutomation.FromPoint(App.helpers.GetCursor(0, 0), FindElementEnum.None);

            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }

            var blockUIElement = new BaseUIBlock();
            blockUIElement.ID = BlockID;
            blockUIElement.InternalName = CurrentInternalName;
            blockUIElement.InternalType = CurrentInternalType;
            blockUIElement.Selector = CurrentSelectedElement.Selector;
            IsPanelGenerateNameType(ref blockUIElement);
            OnToolsSuccess(blockUIElement);
        }
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                FindElementEnum _findelement = FindElementEnum.None;
                if (block.AutoScroll != null)
                {
                    // Scroll and rectangle checks are dropped together only when AutoScroll is
                    // explicitly false; null or true keeps FindElementEnum.None.
                    if (block.AutoScroll == false) _findelement = _findelement | FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle;
                }
                AutomationElement element = null;
                // With an empty selector, element stays null, and only CheckExists can still pass,
                // either through its XPath lookup or through a "False" reply.
                if (block.Selector.IsNotEmpty())
                {
                    // When WaitFindElement returns false, block.Result stays as WaitFindElement
                    // left it; Invoke later fills in Success if it is still null.
                    if (App.helpers.WaitFindElement(block, _findelement, out element) == false) return;
                    if (element == null)
                    {
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                        return;
                    }
                }

                Hashtable CommandAssert = null;
                if (block.BlockData != null)
                {
                    // BlockData holds a binary-serialized Hashtable with the keys read below; a
                    // payload of any other type makes the cast throw, and the catch reports that
                    // as an internal block error.
                    CommandAssert = (Hashtable)Serializer.Binary.Deserialize(block.BlockData);
                }

                if (CommandAssert == null)
                {
                    block.Result = PSResult.InternalError("Hashtable is null");
                    return;
                }

                // The key must match, character for character, the key used when the Hashtable was
                // written; a missing key formats as an empty string and matches no condition.
                var thisattribute = $"{CommandAssert["Сondition"]}";
                var GoOk = false;

                // Only CheckExists runs without a found element; the other three report not-found
                // first. An unknown condition leaves GoOk false and yields the condition-check
                // error.
                if (thisattribute == "CheckExists")
                {
                    GoOk = Process_CheckExists(element, block, CommandAssert);
                }
                else if (thisattribute == "CheckAttribute")
                {
                    if (element == null)
                    {
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                        return;
                    }
                    GoOk = Process_CheckAttribute(element, block, CommandAssert);
                }
                else if (thisattribute == "Checked")
                {
                    if (element == null)
                    {
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                        return;
                    }
                    GoOk = Process_Checked(element, block, CommandAssert);
                }
                else if (thisattribute == "Focused")
                {
                    if (element == null)
                    {
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                        return;
                    }
                    GoOk = Process_Focused(element, block, CommandAssert);
                }

                if (GoOk)
                {
                    block.Result = PSResult.Success();
                }
                else
                {
                    block.Result = PSResult.Error(Properties.Resources.СonditionCheckError);
                }
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
        /// <summary>
        /// The outcome is whether an element exists. With no element and Attribute set to XPath, a
        /// one-off block is built from CompareValue prefixed with "xpath:", the current ProcessID
        /// and a fixed process name, and it is searched once without waiting. Example: element
        /// found and CompareReply "True" gives "true" == "true", so the assert passes; the same
        /// case with CompareReply "False" fails.
        /// </summary>
        private bool Process_CheckExists(AutomationElement element, BaseUIBlock block, Hashtable blockData)
        {
            string compareReply = $"{blockData["CompareReply"]}".ToLower();

            object result = false;
            if (element != null) result = true;
            else if ($"{blockData["Attribute"]}" == "XPath")
            {
                string attributeValue = $"{blockData["CompareValue"]}";

                attributeValue = "xpath:" + attributeValue;

                var _css = new BlockCSSElement() { CSS = attributeValue };
                var _block = new BaseUIBlock() { ProcessID = block.ProcessID };
                _block.Selector = new BlockSelector();
                _block.Selector.Process = new BlockProcess() { Name = "chrome" };
                _block.Selector.AddCSSElement(_css);

                element = App.helpers.FindElement(_block, FindElementEnum.None);
                if (element != null) result = true;
            }

            string strResult = $"{result}".ToLower();
            return (strResult == compareReply);
        }
        private bool Process_CheckAttribute(AutomationElement element, BaseUIBlock block, Hashtable blockData)
        {
            string attribute = $"{blockData["Attribute"]}";
            string compareType = $"{blockData["CompareType"]}";
            string compareValue = $"{blockData["CompareValue"]}".ToLower();
            string compareReply = $"{blockData["CompareReply"]}".ToLower();
            object result = null;

            // Attribute names are matched exactly; an unknown name leaves result null, which
            // formats as an empty string before the comparison.
            if (attribute == "Name")
                result = element.GetText("name");
            else if (attribute == "Text")
                result = element.GetText("text");
            else if (attribute == "ID")
                result = element.GetText("id");
            else if (attribute == "Index")
                result = element.GetText("index");
            else if (attribute == "InnerText")
                result = element.GetText("innertext");
            else if (attribute == "ParentText")
                result = element.GetText("parenttext");
            else if (attribute == "StartX")
                result = element.BoundingRectangle.Left;
            else if (attribute == "StartY")
                result = element.BoundingRectangle.Top;
            else if (attribute == "EndX")
                result = element.BoundingRectangle.Right;
            else if (attribute == "EndY")
                result = element.BoundingRectangle.Bottom;

            bool goresult = false;
            // Both sides are lower-cased, so Equal, NotEqual and Wildcard ignore case.
            var resultstr = $"{result}".ToLower();
            // RegEx uses the original CompareValue, not the lower-cased copy, and makes it
            // case-insensitive with the inline (?i) flag. An unknown CompareType leaves goresult
            // false, so the assert passes only when CompareReply is "False".
            if (compareType == "Equal")
                goresult = (resultstr == compareValue);
            else if (compareType == "NotEqual")
                goresult = (resultstr != compareValue);
            else if (compareType == "Wildcard")
                goresult = MainHelpers.ClassWildcard.IsMatch(resultstr, compareValue, true);
            else if (compareType == "RegEx")
                goresult = MainHelpers.ClassWildcard.IsMatchRegex(resultstr, "(?i)" + $"{blockData["CompareValue"]}");
            else if (compareType == "LessThan")
            {
                double res = resultstr.ToDouble();
                double val = compareValue.ToDouble();
                goresult = (res < val);
            }
            else if (compareType == "LessThanEqual")
            {
                double res = resultstr.ToDouble();
                double val = compareValue.ToDouble();
                goresult = (res <= val);
            }
            else if (compareType == "GreaterThan")
            {
                double res = resultstr.ToDouble();
                double val = compareValue.ToDouble();
                goresult = (res > val);
            }
            else if (compareType == "GreaterThanEqual")
            {
                double res = resultstr.ToDouble();
                double val = compareValue.ToDouble();
                goresult = (res >= val);
            }

            string strResult = $"{goresult}".ToLower();
            return (strResult == compareReply);
        }
        private bool Process_Checked(AutomationElement element, BaseUIBlock block, Hashtable blockData)
        {
            string compareReply = $"{blockData["CompareReply"]}".ToLower();

            // The value is formatted and lower-cased before the comparison, so a boolean true
            // matches a CompareReply of "True".
            var result = element.GetChecked();

            string strResult = $"{result}".ToLower();
            return (strResult == compareReply);
        }
        private bool Process_Focused(AutomationElement element, BaseUIBlock block, Hashtable blockData)
        {
            string compareReply = $"{blockData["CompareReply"]}".ToLower();

            // Same formatting as Process_Checked, applied to the focus state.
            var result = element.GetFocused();

            string strResult = $"{result}".ToLower();
            return (strResult == compareReply);
        }
        #endregion

    }
}
