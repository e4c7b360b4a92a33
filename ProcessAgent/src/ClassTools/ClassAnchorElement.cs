/*
 * Holds one target element and the callback to run for it, and can rewrite that element's selector
 * so it is anchored to a second element. Either Processed overload stores the element and callback
 * on its first call. While MainElement is set, later calls skip all work and pass their own
 * element straight to their own callback. AnchorElementProcessed takes the anchor element, joins
 * its CSS block chain with a block derived from the target, stores that as the target's selector,
 * and then fires the stored callback through AnchorElementClose.
 */
using Newtonsoft.Json;
using System.Linq;
using ProcessAgent.Helpers;
using System.Collections.Generic;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using System.Security.Cryptography;
using System.IO;
using System;

namespace ProcessAgent.ClassTools
{
    public class ClassAnchorElement
    {
        #region Variables
        ClassBase Base;
        /// <summary>
        /// Target element fixed by the first Processed call; once it is non-null, every later
        /// Processed call is a pass-through.
        /// </summary>
        AutomationElement MainElement;
        private string ActionExtendedValue = "";
        Action<AutomationElement> ActionSuccess;
        Action<AutomationElement, string> ActionExtendedSuccess;
        #endregion

        #region Public
        internal void Initialize(ClassBase _base)
        {
            this.Base = _base;
        }

        internal void Processed(AutomationElement element, Action<AutomationElement> actionSuccess,
            ControlHighlightElement.HighlightType thisType, FindElementEnum finalFindElement)
        {
            if (MainElement != null)
            {
                if (actionSuccess != null)
                    actionSuccess(element);

                return;
            }
            this.MainElement = element;
            this.ActionSuccess = actionSuccess;

            // A null element, or one with an empty selector, goes to the callback unchanged, null
            // included, because there is no selector to inspect.
            if (MainElement == null || MainElement.Selector.IsEmpty())
            {
                ActionSuccess?.Invoke(MainElement);
                return;
            }

            if (CheckPoorElement())
            {
                return;
            }

            ActionSuccess?.Invoke(MainElement);
        }

        /// <summary>
        /// Same flow as the overload above, plus a string that is handed back with the element; the
        /// pass-through branch uses the caller's string rather than the stored one.
        /// </summary>
        internal void Processed(AutomationElement element, Action<AutomationElement, string> actionExtendedSuccess,
            string actionExtendedValue, ControlHighlightElement.HighlightType thisType, FindElementEnum finalFindElement)
        {
            if (MainElement != null)
            {
                if (actionExtendedSuccess != null)
                    actionExtendedSuccess(element, actionExtendedValue);

                return;
            }
            this.MainElement = element;
            this.ActionExtendedSuccess = actionExtendedSuccess;
            this.ActionExtendedValue = actionExtendedValue;

            if (MainElement == null || MainElement.Selector.IsEmpty())
            {
                ActionExtendedSuccess?.Invoke(MainElement, ActionExtendedValue);
                return;
            }

            if (CheckPoorElement())
            {
                return;
            }

            ActionExtendedSuccess?.Invoke(MainElement, ActionExtendedValue);
        }

        private bool CheckPoorElement()
        {
            try
            {
                if (MainElement.Selector.Elements.Last() is BlockCSSElement blockCSSElement)
                {
                    if (blockCSSElement.PoorScore.ToInt32() > 0)
                        blockCSSElement.PoorScore = null; // фикс кривых элементов
                }
            }
            catch { }
            // Returns false on every path, so Processed always goes on to invoke the callback
            // after this check.
            return false;
        }

        /// <summary>
        /// Only one callback fires: the plain one when it is set, otherwise the extended one; with
        /// neither stored, nothing is called.
        /// </summary>
        private void AnchorElementClose()
        {
            if (ActionSuccess != null)
            {
                ActionSuccess(MainElement);
            }
            else if (ActionExtendedSuccess != null)
            {
                ActionExtendedSuccess(MainElement, ActionExtendedValue);
            }
        }

        private void AnchorElementProcessed(AutomationElement element)
        {
            // Without a usable anchor the target keeps its own selector and the callback still
            // fires.
            if (element == null || element.Selector.IsEmpty())
            {
                AnchorElementClose();
                return;
            }

            try
            {
                if (element.Selector.Elements.Last() is BlockCSSElement anchorSelector)
                {
                    if (MainElement.Selector.Elements.Last() is BlockCSSElement css)
                    {
                        // Both last blocks must be CSS blocks, otherwise the selector is left as
                        // is; the target element builds the anchored CSS from the anchor's last
                        // block.
                        var cssAnchor = MainElement.GetAnchorCssSelector(anchorSelector.Create());
                        if (cssAnchor == null || cssAnchor.Length == 0)
                        {
                            AnchorElementClose();
                            return;
                        }
                        anchorSelector.PoorScore = null;

                        var last = BlockCSSElement.ParseBlocks(cssAnchor).LastOrDefault();
                        last.RawParentCSS = null;
                        last.PoorScore = null;

                        // The new selector is every CSS block of the anchor element followed by
                        // the last parsed block; for example, an anchor chain [A, B] and a derived
                        // block C give [A, B, C].
                        var _list = new List<BlockCSSElement>();
                        _list.AddRange(element.Selector.CSSElement);
                        _list.Add(last);

                        MainElement.Selector.Elements = _list.ToArray();
                    }
                }
            }
            catch { }

            // Reached after success or after any caught exception, so the stored callback fires
            // once the anchor step ends.
            AnchorElementClose();
        }
        #endregion

    }
}
