/*
 * Turns an automation element into a chain of selector blocks that can locate it again. Generate
 * walks from the element up through its parents, then back down from the outermost one. For each
 * desktop level it asks SearchElementDesktop for the smallest set of properties that identifies
 * that level under the last level that was matched. Browser elements skip this and return their
 * CSS blocks directly. The static CalculatedDescendant holds the deepest search depth needed so
 * far; each Generate resets it, and it widens every later search. GetAdditional separately
 * packages a binary-serialized snapshot of an element.
 */
using System;
using System.Collections.Generic;
using Automation = ProcessAgent.Automation;

namespace ProcessAgent.AutomationHelpers
{

    // *****************************************************************

    public class ClassBuildElement
    {
        /// <summary>
        /// Running maximum of the child depth, 0 to 2, at which a level was found under its
        /// reference; SearchElementDesktop uses it as the depth for its condition searches, so one
        /// deep level makes every later lookup in the same Generate search that deep.
        /// </summary>
        public static int CalculatedDescendant = 0;

        // *************************************************************

        internal static BlockBaseElement[] Generate(Automation.AutomationElement thisElement, ref BlockSelector thisSelector)
        {
            if (MainHelpers.Paths.IsSelectorTest)
                App.cLog.WriteProcessLog($@"====== BuildElement.Generate ======");

            CalculatedDescendant = 0;
            List<BlockBaseElement> listBlock = new List<BlockBaseElement>();

            try
            {
                // -------------------

                if (thisElement.IsInternet)
                {
                    // Browser elements skip the ancestor walk: their CSS blocks alone are the
                    // result, or an empty array when none come back.
                    BlockCSSElement[] blockCSS = thisElement.GetBlockCSSElement();

                    if (blockCSS != null)
                        listBlock.AddRange(blockCSS);

                    return listBlock.ToArray();
                }

                // -------------------

                ClassNativeElement.FindElementFlag = FindElementEnum.IgnoreRectangle | FindElementEnum.NotCreateNativeElement;

                // -------------------

                Automation.AutomationElement mainElement = null;
                // Pushing while walking up leaves the outermost ancestor on top, so the later pops
                // run from the root down to thisElement; the upward walk runs with
                // NotCreateNativeElement also set, and that flag is cleared before the downward
                // pass reads native elements.
                Stack<Automation.AutomationElement> listElement = new Stack<Automation.AutomationElement>();
                Automation.AutomationElement thisParent = thisElement;

                while (thisParent != null)
                {
                    if (MainHelpers.Paths.IsSelectorTest)
                        App.cLog.WriteProcessLog($@"Elements: {thisParent.GetNameForExplorer()}");

                    listElement.Push(thisParent);
                    thisParent = thisParent.Parent;
                }

                // -------------------

                ClassNativeElement.FindElementFlag = FindElementEnum.IgnoreRectangle;

                // The root becomes the first reference element and is never turned into a block
                // itself.
                mainElement = listElement.Pop();

                if (MainHelpers.Paths.IsSelectorTest)
                {
                    // Each diagnostic line sits in its own try, so an unreadable property skips
                    // only that line instead of aborting the build.
                    try { App.cLog.WriteProcessLog($@"---------------------"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement BoundingRectangle = {mainElement.NativeElement.CurrentBoundingRectangle}"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement Id = {mainElement.NativeElement.CurrentAutomationId}"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement Name = {mainElement.NativeElement.CurrentName}"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement ClassName = {mainElement.NativeElement.CurrentClassName}"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement ControlType = {mainElement.NativeElement.CurrentControlType}"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement ProcessId = {mainElement.NativeElement.CurrentProcessId}"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement CurrentIndex = {mainElement.NativeElement.CurrentIndex}"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement FindElementEnum = {ClassNativeElement.FullFindElement}"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement FindThisType = {ClassNativeElement.FindThisType}"); } catch { }
                    try { App.cLog.WriteProcessLog($@"MainElement CollectDataRaw = {ClassNativeElement.CollectDataRaw}"); } catch { }
                }

                // -------------------

                while (listElement.Count > 0)
                {
                    // Each popped level is searched relative to mainElement, which advances only
                    // when a block was found; an unmatched level is skipped, and the next level is
                    // searched under the same reference.
                    Automation.AutomationElement subElement = listElement.Pop();

                    if (MainHelpers.Paths.IsSelectorTest)
                    {
                        try { App.cLog.WriteProcessLog($@"---------------------"); } catch { }
                        try { App.cLog.WriteProcessLog($@"MainElement BoundingRectangle = {mainElement.NativeElement.CurrentBoundingRectangle}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"MainElement Id = {mainElement.NativeElement.CurrentAutomationId}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"MainElement Name = {mainElement.NativeElement.CurrentName}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"MainElement ClassName = {mainElement.NativeElement.CurrentClassName}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"MainElement ControlType = {mainElement.NativeElement.CurrentControlType}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"MainElement ProcessId = {mainElement.NativeElement.CurrentProcessId}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"MainElement Index = {mainElement.NativeElement.CurrentIndex}"); } catch { }

                        try { App.cLog.WriteProcessLog($@"---------------------"); } catch { }
                        try { App.cLog.WriteProcessLog($@"SubElementRaw BoundingRectangle = {subElement.NativeElement.CurrentBoundingRectangle}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"SubElementRaw Id = {subElement.NativeElement.CurrentAutomationId}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"SubElementRaw Name = {subElement.NativeElement.CurrentName}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"SubElementRaw ClassName = {subElement.NativeElement.CurrentClassName}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"SubElementRaw ControlType = {subElement.NativeElement.CurrentControlType}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"SubElementRaw ProcessId = {subElement.NativeElement.CurrentProcessId}"); } catch { }
                        try { App.cLog.WriteProcessLog($@"SubElementRaw Index = {subElement.NativeElement.CurrentIndex}"); } catch { }
                    }

                    BlockUIElement? searchValue = null;

                    // When the two levels differ in element type, the sub element is first rebuilt
                    // for the reference's type so both go through the same search.
                    if (mainElement.InternalType != subElement.InternalType)
                    {
                        subElement.CreateNonDesktopElement(mainElement.InternalType, false);

                        if (MainHelpers.Paths.IsSelectorTest)
                        {
                            try { App.cLog.WriteProcessLog($@"---"); } catch { }
                            try { App.cLog.WriteProcessLog($@"SubElement BoundingRectangle = {subElement.NativeElement.CurrentBoundingRectangle}"); } catch { }
                            try { App.cLog.WriteProcessLog($@"SubElement Id = {subElement.NativeElement.CurrentAutomationId}"); } catch { }
                            try { App.cLog.WriteProcessLog($@"SubElement Name = {subElement.NativeElement.CurrentName}"); } catch { }
                            try { App.cLog.WriteProcessLog($@"SubElement ClassName = {subElement.NativeElement.CurrentClassName}"); } catch { }
                            try { App.cLog.WriteProcessLog($@"SubElement ControlType = {subElement.NativeElement.CurrentControlType}"); } catch { }
                            try { App.cLog.WriteProcessLog($@"SubElement ProcessId = {subElement.NativeElement.CurrentProcessId}"); } catch { }
                            try { App.cLog.WriteProcessLog($@"SubElement Index = {subElement.NativeElement.CurrentIndex}"); } catch { }
                        }
                    }

                    // Only desktop levels are searched; any other level leaves searchValue null
                    // and is skipped.
                    if (subElement.InternalType == InternalTypeEnum.Desktop)
                        searchValue = SearchElementDesktop(mainElement, subElement);

                    // -------------------

                    if (searchValue != null)
                    {
                        // An index of "0" is stored as absent, so a zero index is never written
                        // into the block.
                        if (searchValue.Index == "0")
                            searchValue.Index = null;

                        listBlock.Add(searchValue);

                        // After a match, a target that is not a desktop element gets this level
                        // rebuilt for the target's type before the level becomes the next
                        // reference.
                        if (thisElement.InternalType != InternalTypeEnum.Desktop)
                            subElement.CreateNonDesktopElement(thisElement.InternalType, true);

                        mainElement = subElement;
                    }
                }
            }
            catch
            {
            }

            return listBlock.ToArray();
        }

        // *************************************************************

        private static BlockUIElement? SearchElementDesktop(Automation.AutomationElement mainElement, Automation.AutomationElement subElement)
        {
            // Gives null unless both elements wrap desktop native elements; any exception is
            // logged in selector-test mode and also gives null.
            try
            {
                if (mainElement.NativeElement is not Automation.DesktopNativeElement mainDesktop)
                    return null;

                if (subElement.NativeElement is not Automation.DesktopNativeElement subDesktop)
                    return null;

                // -------------------

                int n;

                // Finds the smallest depth, 0 to 2, at which the reference contains the sub
                // element; if none matches, the loop exits with n equal to 3.
                for (n = 0; n <= 2; n++)
                {
                    if (mainDesktop.ChildContains(subDesktop, n))
                        break;
                }

                // -------------------

                if (n > 2)
                {
                    // An unreachable level yields a bare block only when raw data is being
                    // collected: class name, control type, and an Id that is either all digits or
                    // has no digits.
                    if (ClassNativeElement.CollectDataRaw == true)
                    {
                        BlockUIElement blockValueTemp = subElement.GetBlockUIElement();
                        BlockUIElement blockValue = new BlockUIElement();

                        // -------------------

                        if (IsNumberOnlyLast(blockValueTemp.Id))
                            blockValue.Id = blockValueTemp.Id;

                        blockValue.ClassName = blockValueTemp.ClassName;
                        blockValue.ControlType = blockValueTemp.ControlType;

                        return blockValue;
                    }

                    return null;
                }

                // -------------------

                if (n > CalculatedDescendant)
                    CalculatedDescendant = n;

                // -------------------

                BlockUIElement source = subElement.GetBlockUIElement();

                // -------------------

                if (string.IsNullOrEmpty(source.Id) == false)
                {
                    // Ids with a run of more than three digits are dropped, so "Edit123" is kept
                    // and "Item1234" is cleared.
                    if (IsCorrectDigit(source.Id) == false)
                        source.Id = null;
                }

                // -------------------

                if (string.IsNullOrEmpty(source.ClassName) == false)
                {
                    // Class names fail the same digit test unless they start with "#", and a
                    // WindowsForms10 prefix is always rejected.
                    if (IsCorrectClassName(source.ClassName) == false)
                        source.ClassName = null;
                }

                // -------------------

                BlockUIElement blockElement = new BlockUIElement();

                // Each pass widens or reshapes blockElement, which keeps whatever earlier stages
                // set. Stage 0 gives class name, control type and an Id that is all digits or has
                // none, and stage 1 adds any remaining Id. Stages 2 to 4 drop the Id and add help
                // text, then name, then text. Stage 5 adds the index, and stage 6 keeps the index
                // while removing name and text.
                int j = 0;
                bool boolBreak = false;

                while (boolBreak == false)
                {
                    if (j == 0)
                    {
                        // 0
                        if (IsNumberOnlyLast(source.Id))
                            blockElement.Id = source.Id;

                        blockElement.ClassName = source.ClassName;
                        blockElement.ControlType = source.ControlType;
                    }
                    else if (j == 1)
                    {
                        // 1
                        blockElement.Id = source.Id;
                    }
                    else if (j == 2)
                    {
                        // 2
                        blockElement.Id = null;
                        blockElement.HelpText = source.HelpText;
                    }
                    else if (j == 3)
                    {
                        // 3
                        blockElement.Id = null;
                        blockElement.Name = source.Name;
                    }
                    else if (j == 4)
                    {
                        // 4
                        blockElement.Id = null;
                        blockElement.Text = source.Text;
                    }
                    else if (j == 5)
                    {
                        // 5
                        blockElement.Index = source.Index;
                    }
                    else if (j == 6)
                    {
                        // 6
                        blockElement.Index = source.Index;
                        blockElement.Name = null;
                        blockElement.Text = null;
                    }
                    else
                    {
                        // After stage 6 the loop ends and the method returns null.
                        boolBreak = true;
                        continue;
                    }

                    // The counter advances before the empty check, so a stage that sets nothing
                    // still moves on to the next one.
                    j++;

                    // -------------------

                    if (blockElement.IsEmpty)
                        continue;

                    // While raw data is being collected, the first non-empty block is returned
                    // without checking it against the tree.
                    if (ClassNativeElement.CollectDataRaw == true)
                        return blockElement;

                    ConditionBase condition = App.helpers.GenerateCondition(mainElement.ConditionFactory, blockElement);

                    // Only a result of exactly 1 from the search at CalculatedDescendant depth
                    // accepts the block; any other result moves on to the next stage.
                    if (mainDesktop.ChildContains(condition, CalculatedDescendant) == 1)
                        return blockElement;
                }

                return null;
            }
            catch (Exception err)
            {
                if (MainHelpers.Paths.IsSelectorTest)
                {
                    try { App.cLog.WriteProcessLog($@"{err} : {err.StackTrace}"); } catch { }
                }
            }

            return null;
        }

        // *************************************************************

        private static bool IsNumberOnlyLast(string value)
        {
            // True when the value is all digits or has no digits: "12345" and "OkButton" pass,
            // "btn1" fails, an empty string passes and null fails.
            if (value == null)
                return false;

            int d = 0;
            int nd = 0;

            for (int j = 0; j < value.Length; j++)
            {
                char p = value[j];

                if (p >= '0' && p <= '9')
                {
                    d += 1;
                }
                else
                {
                    nd += 1;
                }
            }

            if (nd == 0 || d == 0)
                return true;

            return false;
        }

        // *************************************************************

        private static bool IsCorrectClassName(string value)
        {
            // The lowercase comparison makes the WindowsForms10 rejection case-insensitive; the
            // caller passes only non-empty values.
            if (value.ToLower().StartsWith("windowsforms10"))
                return false;

            if (value.StartsWith("#"))
                return true;

            return IsCorrectDigit(value);
        }

        /// <summary>
        /// Counts consecutive digits and resets on any other character: in "12a3456" the first run
        /// of two passes, but the check fails at the fourth digit of the next run.
        /// </summary>
        private static bool IsCorrectDigit(string value)
        {
            int d = 0;

            for (int j = 0; j < value.Length; j++)
            {
                char p = value[j];

                if (p >= '0' && p <= '9')
                    d += 1;
                else
                    d = 0;

                if (d > 3)
                    return false;
            }

            return true;
        }

        // *************************************************************

        internal static BlockAdditional? GetAdditional(Automation.AutomationElement thisElement)
        {
            // Snapshots are collected only when App.IsValvaRio is set; otherwise the result
            // is null.
            if (App.IsValvaRio == false)
                return null;

            try
            {
                BlockAdditional blockValue = new BlockAdditional();
                // The snapshot is serialized only when present, so a null snapshot still returns a
                // block that has no serialized form; any failure while taking or serializing it
                // returns null instead of a partial block.
                blockValue.RawSnapshot = thisElement.GetSnapshot();

                if (blockValue.RawSnapshot != null )
                    blockValue.Snapshot = Serializer.Binary.Serialize(blockValue.RawSnapshot);

                return blockValue;
            }
            catch
            {
                return null;
            }
        }
    }

    // *****************************************************************
}
