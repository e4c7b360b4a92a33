/*
 * Records a selector for a picked UI element and, at run time, returns the serialized selector of
 * every element matching it. Capture, the pick callback and GenerateToolsSuccess work like those
 * of the count tool: the chosen element's selector goes into a new block passed to OnToolsSuccess.
 * Processed waits for matches and, on request, appends wildcard steps to the selector. It then
 * serializes each match's selector to XML and returns the list of strings as a successful result.
 */
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using Serializer;
using System;
using System.Collections.Generic;

namespace ProcessAgent.ClassTools
{
    public class ClassGetElementsSelector : ClassBase
    {   
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Захватыывает селектор элемента
        /// </summary>
        public override void Capture()
        {
            base.Capture();

            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnGetElementsSelector, OnToolsCancel, ControlHighlightElement.HighlightType.Basic,
                AutomationHelpers.FindElementEnum.IsMultiple);
        }

        private void OnGetElementsSelector( AutomationElement element)
        {
            CurrentSelectedElement = element;
            GenerateToolsSuccess();
        }

        private void GenerateToolsSuccess()
        {
            if (CurrentSelectedElement == null)
                CurrentSelectedElement =
                    App.cWork.UIAutomation.FromPoint(
                        App.helpers.GetCursor(0, 0), 
                        AutomationHelpers.FindElementEnum.IsMultiple);

            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }

            BaseUIBlock blockdata = new BaseUIBlock();
            blockdata.ID = BlockID;
            blockdata.InternalName = CurrentInternalName;
            blockdata.InternalType = CurrentInternalType;
            blockdata.Selector = CurrentSelectedElement.Selector;

            OnToolsSuccess(blockdata);
        }

        /// <summary>
        /// Функция обработки блока
        /// </summary>
        /// <param name="block"></param>
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                if (block.Selector.IsEmpty())
                    return;

                // Starts from None rather than the OnlyCount flag used by the count tool; both
                // searches ignore scrolling and bounding rectangles.
                AutomationHelpers.FindElementEnum flags = AutomationHelpers.FindElementEnum.None;
                flags |= AutomationHelpers.FindElementEnum.IgnoreScroll;
                flags |= AutomationHelpers.FindElementEnum.IgnoreRectangle;

                if (!App.helpers.WaitFindAllElement(block, block, this, flags))
                    return;

                // A null TypeMechanizm counts as BaseElement, and only the exact value "Children"
                // changes the selector. In that case a "*" step is appended to the UI part and to
                // the CSS part, each only if that part is non-empty. This modifies the block's own
                // selector after the wait, so the wait used the original selector and the search
                // below uses the extended one.
                if ((block.TypeMechanizm ?? "BaseElement") == "Children")
                {
                    BlockUIElement uiElement = new BlockUIElement()
                    {
                        Text = "*"
                    };
                    if (block.Selector.IsNotEmptyUI())
                    {
                        block.Selector.AddUIElement(uiElement);
                    }
                    BlockCSSElement cssElement = new BlockCSSElement()
                    {
                        Text = "*"
                    };
                    if (block.Selector.IsNotEmptyCSS())
                    {
                        block.Selector.AddCSSElement(cssElement);
                    }
                }

                var elements = App.helpers.FindAllElement(block, flags);

                // Only a null list is reported as not found; an empty list gives a success with an
                // empty list of strings.
                if (elements != null)
                {
                    List<string> strList = new List<string>();
                    for (int i = 0; i < elements.Count; i++)
                    {
                        var element = elements[i];
                        // A match without a selector gets one built before serialization, so each
                        // list entry is an XML string, in the order the search returned the
                        // matches.
                        if (element.Selector == null) element.BuildSelector();
                        strList.Add(Serializer.Xml.Serialize<BlockSelector>(element.Selector));
                    }
                    block.Result = MainHelpers.PSResult.Success(strList);
                }
                else
                    block.Result = MainHelpers.PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
            }
            catch (Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
