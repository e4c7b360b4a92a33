/*
 * Collects the places in the project's diagrams where the find text occurs, one list per search
 * area, and serves them one at a time for find-next and replace. FindNext first calls
 * CalculateItems, which rebuilds the lists through CalculateDiagram when the search settings
 * changed or a fresh show was requested. It then hands out the first unused hit of the enabled
 * areas in a fixed order, wrapping around once when hits were used up. A hit's Replace looks its
 * diagram or block up again by header or ID and pushes at most one undo snapshot per diagram per
 * rebuild. It then rewrites the text through the view model's GetReplaceText and marks itself
 * replaced, so ClearReplaced can drop it.
 */
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DiagramDesigner
{
    public class ClassFindReplaceControl
    {
        /// <summary>
        /// Hit list for one search area, in the order CalculateDiagram found the hits; IsUsed marks
        /// hits already handed out in the current pass.
        /// </summary>
        public class FindReplaceCollection : List<FindReplaceItem>
        {
            /// <summary>
            /// Marks and returns the first hit not yet handed out, so repeated calls walk the list
            /// front to back. Returns null when the list is empty or fully used.
            /// </summary>
            internal FindReplaceItem GetItem()
            {
                foreach (FindReplaceItem item in this)
                {
                    if (item.IsUsed == false)
                    {
                        item.IsUsed = true;
                        return item;
                    }
                }
                return null;
            }
            /// <summary>
            /// Clears every IsUsed flag and returns true only if at least one was set, which
            /// FindNext takes as the signal to start a second pass. An empty list returns false.
            /// </summary>
            internal bool Reset()
            {
                bool flag = false;
                foreach (FindReplaceItem item in this)
                {
                    if (item.IsUsed == true)
                    {
                        item.IsUsed = false;
                        flag = true;
                    }
                }
                return flag;
            }
            /// <summary>
            /// The index steps back after RemoveAt because the next element shifts into slot i.
            /// Without it, the second of two adjacent replaced hits would stay in the list.
            /// </summary>
            internal void ClearReplaced()
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].IsReplaced == true)
                    {
                        RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        /// <summary>
        /// One hit. DiagramHeader holds the diagram's ShortDisplayName, and BlockID holds the block
        /// ID as text, empty for diagram-level properties. Name holds the property name or caption
        /// to rewrite, and the subclass decides which field of the target changes.
        /// </summary>
        public abstract class FindReplaceItem
        {
            internal ClassFindReplaceControl Control = null;
            public bool IsUsed = false;
            /// <summary>
            /// Set in a finally block by every Replace, so a hit whose target is gone or whose
            /// rewrite threw still counts as replaced and is removed by ClearReplaced.
            /// </summary>
            public bool IsReplaced = false;
            public string DiagramHeader = "";
            public string BlockID = "";
            public string BlockName = "";
            public string Name = "";
            public FindReplaceItem(ClassFindReplaceControl control)
            {
                Control = control;
            }
            public abstract void Replace();
            /// <summary>
            /// Pushes an undo snapshot only for the first replacement in a diagram since the last
            /// rebuild, keyed by ShortDisplayName in the shared ListPushToUndo. The name is
            /// recorded before PushToUndoList runs, so a failed push is not retried. Exceptions are
            /// swallowed.
            /// </summary>
            internal void PushToUndo(ViewModels.ProjectFileItem diagram)
            {
                try
                {
                    string name = diagram.Diagram.ShortDisplayName;
                    if (Control.ListPushToUndo.Contains(name) == true)
                    {
                        return;
                    }
                    Control.ListPushToUndo.Add(name);
                    diagram.Diagram.PushToUndoList();
                }
                catch
                {
                }
            }
        }
        public class FindAreaBlockNameItem : FindReplaceItem
        {
            public FindAreaBlockNameItem(ClassFindReplaceControl control) : base(control)
            {
            }
            /// <summary>
            /// Rewrites the block's DisplayName, refreshes the settings and clears the diagram's
            /// selection. A block that can no longer be found just ends the call, still marked
            /// replaced.
            /// </summary>
            public override void Replace()
            {
                try
                {
                    ViewModels.ProjectFileItem diagram = null;
                    Functionality.DesignerItem block = null;
                    App.MainModel.FindBlock(BlockID, false, out diagram, out block);
                    if (diagram == null || block == null)
                    {
                        return;
                    }
                    if (block.Content is not ToolboxDesigner.Core.ToolboxItemSettings setting)
                    {
                        return;
                    }
                    // Taken before any change, so undo restores the diagram as it was before its
                    // first replacement in this search.
                    PushToUndo(diagram);
                    setting.DisplayName = Control.ThisModel.GetReplaceText(setting.DisplayName);
                    setting.Update();
                    diagram.Diagram.SelectionService.ClearSelection();
                }
                catch
                {
                }
                finally
                {
                    IsReplaced = true;
                }
            }
        }
        public class FindAreaDisplayNameItem : FindReplaceItem
        {
            public FindAreaDisplayNameItem(ClassFindReplaceControl control) : base(control)
            {
            }
            public override void Replace()
            {
                try
                {
                }
                finally
                {
                    IsReplaced = true;
                }
            }
        }
        public class FindAreaVariableItem : FindReplaceItem
        {
            public FindAreaVariableItem(ClassFindReplaceControl control) : base(control)
            {
            }
            /// <summary>
            /// Handles both kinds of variable hit made by CalculateDiagram. With a BlockID, it
            /// rewrites the Value of every block property whose caption equals Name. With an empty
            /// BlockID, it renames the diagram-level property called Name.
            /// </summary>
            public override void Replace()
            {
                try
                {
                    if (BlockID.Length > 0)
                    {
                        ViewModels.ProjectFileItem diagram = null;
                        Functionality.DesignerItem block = null;
                        App.MainModel.FindBlock(BlockID, false, out diagram, out block);
                        if (diagram == null || block == null)
                        {
                            return;
                        }
                        if (block.Content is not ToolboxDesigner.Core.ToolboxItemSettings setting)
                        {
                            return;
                        }
                        PushToUndo(diagram);
                        foreach (ToolboxDesigner.Core.Property item in setting.Properties)
                        {
                            if (item.CaptionName == Name)
                            {
                                item.Value = Control.ThisModel.GetReplaceText(item.Value);
                            }
                        }
                        setting.Update();
                        diagram.Diagram.SelectionService.ClearSelection();
                    }
                    else
                    {
                        ViewModels.ProjectFileItem diagram = null;
                        App.MainModel.FindDiagram(DiagramHeader, false, out diagram);
                        if (diagram == null)
                        {
                            return;
                        }
                        PushToUndo(diagram);
                        // Here the property's Name itself, not a value, goes through
                        // GetReplaceText.
                        foreach (Models.DiagramProperty item in diagram.Diagram.Properties)
                        {
                            if (item.Name == Name)
                            {
                                item.Name = Control.ThisModel.GetReplaceText(item.Name);
                            }
                        }
                        diagram.Diagram.SelectionService.ClearSelection();
                    }
                }
                catch
                {
                }
                finally
                {
                    IsReplaced = true;
                }
            }
        }
        public class FindAreaBlockPropertyItem : FindReplaceItem
        {
            public FindAreaBlockPropertyItem(ClassFindReplaceControl control) : base(control)
            {
            }
            public override void Replace()
            {
                try
                {
                    ViewModels.ProjectFileItem diagram = null;
                    Functionality.DesignerItem block = null;
                    App.MainModel.FindBlock(BlockID, false, out diagram, out block);
                    if (diagram == null || block == null)
                    {
                        return;
                    }
                    if (block.Content is not ToolboxDesigner.Core.ToolboxItemSettings setting)
                    {
                        return;
                    }
                    PushToUndo(diagram);
                    // Every property with a matching caption is rewritten, not only the first;
                    // setting.Update runs once after the loop.
                    foreach (ToolboxDesigner.Core.Property item in setting.Properties)
                    {
                        if (item.CaptionName == Name)
                        {
                            item.Value = Control.ThisModel.GetReplaceText(item.Value);
                        }
                    }
                    setting.Update();
                    diagram.Diagram.SelectionService.ClearSelection();
                }
                catch
                {
                }
                finally
                {
                    IsReplaced = true;
                }
            }
        }
        public class FindAreaValueDefaultItem : FindReplaceItem
        {
            public FindAreaValueDefaultItem(ClassFindReplaceControl control) : base(control)
            {
            }
            /// <summary>
            /// Changes the default value of the diagram-level property called Name; no block is
            /// involved, so only the diagram is looked up.
            /// </summary>
            public override void Replace()
            {
                try
                {
                    ViewModels.ProjectFileItem diagram = null;
                    App.MainModel.FindDiagram(DiagramHeader, false, out diagram);
                    if (diagram == null)
                    {
                        return;
                    }
                    PushToUndo(diagram);
                    foreach (Models.DiagramProperty item in diagram.Diagram.Properties)
                    {
                        if (item.Name == Name)
                        {
                            item.TextDefaultValue = Control.ThisModel.GetReplaceText(item.TextDefaultValue);
                        }
                    }
                    diagram.Diagram.SelectionService.ClearSelection();
                }
                catch
                {
                }
                finally
                {
                    IsReplaced = true;
                }
            }
        }
        public class FindAreaSelectorItem : FindReplaceItem
        {
            public FindAreaSelectorItem(ClassFindReplaceControl control) : base(control)
            {
            }
            /// <summary>
            /// Same lookup and rewrite as the block-property hit; it is listed and served under the
            /// selector area instead.
            /// </summary>
            public override void Replace()
            {
                try
                {
                    ViewModels.ProjectFileItem diagram = null;
                    Functionality.DesignerItem block = null;
                    App.MainModel.FindBlock(BlockID, false, out diagram, out block);
                    if (diagram == null || block == null)
                    {
                        return;
                    }
                    if (block.Content is not ToolboxDesigner.Core.ToolboxItemSettings setting)
                    {
                        return;
                    }
                    PushToUndo(diagram);
                    foreach (ToolboxDesigner.Core.Property item in setting.Properties)
                    {
                        if (item.CaptionName == Name)
                        {
                            item.Value = Control.ThisModel.GetReplaceText(item.Value);
                        }
                    }
                    setting.Update();
                    diagram.Diagram.SelectionService.ClearSelection();
                }
                catch
                {
                }
                finally
                {
                    IsReplaced = true;
                }
            }
        }
        /// <summary>
        /// Search settings of the last rebuild, compared in CalculateItems to skip rebuilding when
        /// nothing changed.
        /// </summary>
        private string LastParams = "";
        internal ViewModels.FindReplaceViewModel ThisModel = null;
        /// <summary>
        /// Every rebuild fills all six lists whatever areas are enabled; FindNext filters them by
        /// the area flags.
        /// </summary>
        private FindReplaceCollection ListFindAreaBlockName = new FindReplaceCollection();
        private FindReplaceCollection ListFindAreaVariable = new FindReplaceCollection();
        private FindReplaceCollection ListFindAreaBlockProperty = new FindReplaceCollection();
        private FindReplaceCollection ListFindAreaValueDefault = new FindReplaceCollection();
        private FindReplaceCollection ListFindAreaSelector = new FindReplaceCollection();
        private FindReplaceCollection ListFindAreaDisplayName = new FindReplaceCollection();
        /// <summary>
        /// Diagrams that already got an undo snapshot since the last rebuild; see PushToUndo.
        /// </summary>
        private List<string> ListPushToUndo = new List<string>();
        public ClassFindReplaceControl(ViewModels.FindReplaceViewModel model)
        {
            ThisModel = model;
        }
        /// <summary>
        /// Example key: FindText "x", current-diagram scope, match case off and whole word on gives
        /// "x:True:False:False:True". The rebuild is skipped while InitialShow is None and the key
        /// is unchanged, so repeated FindNext calls keep walking the same lists. A non-None
        /// InitialShow forces one rebuild and is then reset. Area flags are not in the key because
        /// every area list is built anyway. With neither scope flag set, the lists stay empty.
        /// </summary>
        private void CalculateItems()
        {
            try
            {
                string newParams = $"{ThisModel.FindText}:{ThisModel.FindWhoCurrent}:{ThisModel.FindWhoAll}:{ThisModel.FindMatchCase}:{ThisModel.FindMatchWholeWord}";
                if (ThisModel.InitialShow == ViewModels.FindReplaceViewModel.InitialShowEnum.None && LastParams == newParams)
                {
                    return;
                }
                ThisModel.InitialShow = ViewModels.FindReplaceViewModel.InitialShowEnum.None;
                LastParams = newParams;
                // Clearing this means the next replacement in each diagram pushes a fresh
                // snapshot.
                ListPushToUndo.Clear();
                ListFindAreaBlockName.Clear();
                ListFindAreaVariable.Clear();
                ListFindAreaBlockProperty.Clear();
                ListFindAreaValueDefault.Clear();
                ListFindAreaSelector.Clear();
                ListFindAreaDisplayName.Clear();
                // If both scope flags are set, the current-diagram scope wins.
                if (ThisModel.FindWhoCurrent == true)
                {
                    CalculateFindWhoCurrent();
                }
                else if (ThisModel.FindWhoAll == true)
                {
                    CalculateFindWhoAll();
                }
            }
            catch { }
        }
        /// <summary>
        /// Searches only the active tab's diagram; no tab or the welcome tab gives no hits.
        /// </summary>
        private void CalculateFindWhoCurrent()
        {
            try
            {
                Models.TabItem item = App.MainModel.CurrentTabItem;
                if (item == null)
                {
                    return;
                }
                if (item.IsWelcome == true)
                {
                    return;
                }
                CalculateDiagram(item.Content);
            }
            catch { }
        }
        /// <summary>
        /// Scans the active diagram first, so its hits lead every list. It then scans the other
        /// project diagrams, skipping the one with the same ShortDisplayName so it is not listed
        /// twice.
        /// </summary>
        private void CalculateFindWhoAll()
        {
            try
            {
                string header = "";
                Models.TabItem item = App.MainModel.CurrentTabItem;
                if (item != null && item.IsWelcome == false)
                {
                    header = item.Content.ShortDisplayName;
                    CalculateDiagram(item.Content);
                }
                foreach (ViewModels.ProjectFileItem diagram in App.MainModel.Project.Diagrams)
                {
                    if (diagram.Diagram.ShortDisplayName == header)
                    {
                        continue;
                    }
                    CalculateDiagram(diagram.Diagram);
                }
            }
            catch { }
        }
        /// <summary>
        /// Adds a hit for each matching field of one diagram. A diagram property can give two hits:
        /// its default value in the value-default area, and its name in the variable area with an
        /// empty BlockID. Blocks whose Content is not ToolboxItemSettings are ignored. An exception
        /// ends the scan of this diagram only; hits already added stay.
        /// </summary>
        private void CalculateDiagram(ViewModels.DiagramViewModel diagram)
        {
            try
            {
                foreach (Models.DiagramProperty item in diagram.Properties)
                {
                    if (IsVerified(item.TextDefaultValue) == true)
                    {
                        ListFindAreaValueDefault.Add(new FindAreaValueDefaultItem(this)
                        {
                            DiagramHeader = diagram.ShortDisplayName,
                            BlockID = "",
                            BlockName = "",
                            Name = item.Name,
                        });
                    }
                    if (IsVerified(item.Name) == true)
                    {
                        ListFindAreaVariable.Add(new FindAreaVariableItem(this)
                        {
                            DiagramHeader = diagram.ShortDisplayName,
                            BlockID = "",
                            BlockName = "",
                            Name = item.Name,
                        });
                    }
                }
                foreach (Functionality.DesignerItem designerItem in diagram.Blocks)
                {
                    if (designerItem.Content is not ToolboxDesigner.Core.ToolboxItemSettings setting)
                    {
                        continue;
                    }
                    // A block counts as a block-name hit when its display name, its ID (through
                    // IsVerifiedID) or its description matches.
                    if (IsVerified(setting.DisplayName) == true || IsVerifiedID(designerItem.ID.ToString()) == true
                        || IsVerified(designerItem.Description) == true)
                    {
                        ListFindAreaBlockName.Add(new FindAreaBlockNameItem(this)
                        {
                            DiagramHeader = diagram.ShortDisplayName,
                            BlockID = designerItem.ID.ToString(),
                            BlockName = setting.DisplayName,
                        });
                    }
                    if (setting.DynamicProperties != null)
                    {
                        if (IsVerified(setting.DynamicProperties.Caption) == true)
                        {
                            ListFindAreaDisplayName.Add(new FindAreaDisplayNameItem(this)
                            {
                                DiagramHeader = diagram.ShortDisplayName,
                                BlockID = designerItem.ID.ToString(),
                                BlockName = setting.DisplayName,
                            });
                        }
                    }
                    // The lower-cased property type picks the area: "variable" goes to the
                    // variable list, "string" and "expression" to the block-property list, and
                    // "selector" to the selector list. Other types are not searched, and a null
                    // Value is passed as an empty string.
                    foreach (ToolboxDesigner.Core.Property item in setting.Properties)
                    {
                        string type = item.Type.ToLower();
                        bool isVariable = false;
                        bool isString = false;
                        bool isSelector = false;
                        if (type == "variable")
                        {
                            isVariable = true;
                        }
                        if (type == "string" || type == "expression")
                        {
                            isString = true;
                        }
                        if (type == "selector")
                        {
                            isSelector = true;
                        }
                        if (isVariable == true)
                        {
                            if (IsVerified(item.Value ?? "") == true)
                            {
                                ListFindAreaVariable.Add(new FindAreaVariableItem(this)
                                {
                                    DiagramHeader = diagram.ShortDisplayName,
                                    BlockID = designerItem.ID.ToString(),
                                    BlockName = setting.DisplayName,
                                    Name = item.CaptionName,
                                });
                            }
                        }
                        if (isString == true)
                        {
                            if (IsVerified(item.Value ?? "") == true)
                            {
                                ListFindAreaBlockProperty.Add(new FindAreaBlockPropertyItem(this)
                                {
                                    DiagramHeader = diagram.ShortDisplayName,
                                    BlockID = designerItem.ID.ToString(),
                                    BlockName = setting.DisplayName,
                                    Name = item.CaptionName,
                                });
                            }
                        }
                        if (isSelector == true)
                        {
                            if (IsVerified(item.Value ?? "") == true)
                            {
                                ListFindAreaSelector.Add(new FindAreaSelectorItem(this)
                                {
                                    DiagramHeader = diagram.ShortDisplayName,
                                    BlockID = designerItem.ID.ToString(),
                                    BlockName = setting.DisplayName,
                                    Name = item.CaptionName,
                                });
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// True when any value contains the find text, or contains it as a whole word when that
        /// option is on. Both sides go through CorrectText first, and values that are empty
        /// afterwards are skipped. Contains is ordinal, so any case folding has to come from
        /// CorrectText. When the corrected find text is empty, Contains matches every non-empty
        /// value. Exceptions and a missing model give false.
        /// </summary>
        private bool IsVerified(params string[] values)
        {
            try
            {
                if (ThisModel == null)
                {
                    return false;
                }
                string find = ThisModel.CorrectText(ThisModel.FindText);
                foreach (string value in values)
                {
                    string temp = ThisModel.CorrectText(value);
                    if (temp.Length == 0)
                    {
                        continue;
                    }
                    if (ThisModel.FindMatchWholeWord == true)
                    {
                        if (IsMatchWholeWord(temp, find) == true)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (temp.Contains(find) == true)
                        {
                            return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Same test for a single block ID, except that the ID and the find text are both converted
        /// with ClassSystem.ToGUID first, so they are compared in the same form.
        /// </summary>
        private bool IsVerifiedID(string value)
        {
            try
            {
                if (ThisModel == null)
                {
                    return false;
                }
                string find = ThisModel.CorrectText(ThisModel.FindText);
                string temp = ThisModel.CorrectText(value);
                if (temp.Length == 0)
                {
                    return false;
                }
                temp = ClassSystem.ToGUID(temp);
                find = ClassSystem.ToGUID(find);
                if (ThisModel.FindMatchWholeWord == true)
                {
                    if (IsMatchWholeWord(temp, find) == true)
                    {
                        return true;
                    }
                }
                else
                {
                    if (temp.Contains(find) == true)
                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// True if str2 occurs in str1 with no letter, digit or '_' directly on
        /// either side. Example: "id" matches in "my id" and "a.id" but not in "my_id" or "idx".
        /// </summary>
        private bool IsMatchWholeWord(string str1, string str2)
        {
            try
            {
                // Case-sensitive ordinal search. Example: str1 "x_id id" and str2 "id". The hit at
                // 2 has '_' on its left and is rejected. The next search, from 3, finds 5, which
                // has a space before it and the string end after it, so the result is true.
                int position = str1.IndexOf(str2, 0, StringComparison.Ordinal);
                while (position != -1)
                {
                    int posLeft = position - 1;
                    int posRight = position + str2.Length;
                    bool isWhole = true;
                    if (posLeft >= 0)
                    {
                        char c = str1[posLeft];
                        if (c == '_' || char.IsLetterOrDigit(c) == true)
                        {
                            isWhole = false;
                        }
                    }
                    if (posRight < str1.Length)
                    {
                        char c = str1[posRight];
                        if (c == '_' || char.IsLetterOrDigit(c) == true)
                        {
                            isWhole = false;
                        }
                    }
                    if (isWhole == true)
                    {
                        return true;
                    }
                    // Restarts one character past the last hit, so overlapping occurrences are
                    // tried. It stops once the next start would reach the end of str1.
                    position = position + 1 < str1.Length ? str1.IndexOf(str2, position + 1, StringComparison.Ordinal) : -1;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Resets every list, enabled or not, without stopping at the first; true when any of them
        /// had used hits.
        /// </summary>
        internal bool ResetItems()
        {
            try
            {
                bool result = false;
                if (ListFindAreaBlockName.Reset() == true)
                {
                    result = true;
                }
                if (ListFindAreaVariable.Reset() == true)
                {
                    result = true;
                }
                if (ListFindAreaBlockProperty.Reset() == true)
                {
                    result = true;
                }
                if (ListFindAreaValueDefault.Reset() == true)
                {
                    result = true;
                }
                if (ListFindAreaSelector.Reset() == true)
                {
                    result = true;
                }
                if (ListFindAreaDisplayName.Reset() == true)
                {
                    result = true;
                }
                return result;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the next hit to show or replace, or null when none is left. Enabled areas are
        /// tried in a fixed order: block name, variable, block property, value default, selector,
        /// display name. Example with two block-name hits and one variable hit: the calls return
        /// BN1, BN2 and V1. The fourth call resets, logs the wrap-around and returns BN1 again.
        /// </summary>
        internal FindReplaceItem FindNext(bool research = false)
        {
            CalculateItems();
            // This counts hits in all areas, so hits only in disabled areas pass here and still
            // end in null.
            if (CanOnFindNext == false)
            {
                return null;
            }
            if (ThisModel.FindAreaBlockName == true)
            {
                FindReplaceItem item = ListFindAreaBlockName.GetItem();
                if (item != null)
                {
                    return item;
                }
            }
            if (ThisModel.FindAreaVariable == true)
            {
                FindReplaceItem item = ListFindAreaVariable.GetItem();
                if (item != null)
                {
                    return item;
                }
            }
            if (ThisModel.FindAreaBlockProperty == true)
            {
                FindReplaceItem item = ListFindAreaBlockProperty.GetItem();
                if (item != null)
                {
                    return item;
                }
            }
            if (ThisModel.FindAreaValueDefault == true)
            {
                FindReplaceItem item = ListFindAreaValueDefault.GetItem();
                if (item != null)
                {
                    return item;
                }
            }
            if (ThisModel.FindAreaSelector == true)
            {
                FindReplaceItem item = ListFindAreaSelector.GetItem();
                if (item != null)
                {
                    return item;
                }
            }
            if (ThisModel.FindAreaDisplayName == true)
            {
                FindReplaceItem item = ListFindAreaDisplayName.GetItem();
                if (item != null)
                {
                    return item;
                }
            }
            // Wraps only when some hit had been handed out, and only once: the recursive call
            // passes research = true, so a second exhaustion returns null.
            if (ResetItems() == true && research == false)
            {
                Models.LogItem log = new Models.LogItem();
                log.Text = Languages.Properties.Resources.FindResearch;
                log.ForegroundColor = Avalonia.Media.Colors.Gray;
                App.MainModel.AddLogMessage(log);
                return FindNext(true);
            }
            return null;
        }
        /// <summary>
        /// Drops hits whose Replace already ran, so they are not offered again; the others keep
        /// their order and IsUsed state.
        /// </summary>
        internal void ClearReplaced()
        {
            try
            {
                ListFindAreaBlockName.ClearReplaced();
                ListFindAreaVariable.ClearReplaced();
                ListFindAreaBlockProperty.ClearReplaced();
                ListFindAreaValueDefault.ClearReplaced();
                ListFindAreaSelector.ClearReplaced();
                ListFindAreaDisplayName.ClearReplaced();
            }
            catch
            {

            }
        }
        /// <summary>
        /// True when any area list has hits, whatever area flags are set.
        /// </summary>
        public bool CanOnFindNext
        {
            get
            {
                return ListFindAreaBlockName.Count > 0 || ListFindAreaVariable.Count > 0 || ListFindAreaBlockProperty.Count > 0
                    || ListFindAreaValueDefault.Count > 0 || ListFindAreaSelector.Count > 0 || ListFindAreaDisplayName.Count > 0;
            }
        }
    }
}
