/*
 * Routes execution events from a running diagram into the log and console views, and finds, opens
 * and selects the blocks that those events name. ProcessedPSInfo is the entry point for each
 * event: most event kinds call FindBlock to turn the event's block ID into a diagram file and a
 * block, then build a LogItem that points back to that block. FindBlock scans every diagram of
 * every project and keeps its lookups in FindBlockCache, which OpenFileItem empties whenever a
 * diagram is opened or brought to the front. Variable payloads are deserialized and turned into
 * readable text by GetVarValue. ProcessBlock and ProcessBlockList send new blocks to a diagram
 * tab, closing the welcome tab first when it is the current tab.
 */
namespace DiagramDesigner.ViewModels
{
    using Avalonia;
    using Avalonia.Media;
    using Avalonia.Threading;
    using DiagramDesigner.Functionality;
    using DiagramDesigner.Models;
    using MVVM_Framework;
    using ReactiveUI;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;

    internal partial class HomeViewModel : ViewModelBase
    {
        /// <summary>
        /// Searches every project's diagrams for the block whose ID text equals blockId, ignoring
        /// case. In lookup-only mode (isselect false) a hit is stored in FindBlockCache and later
        /// calls are answered from the cache. In select mode the owning diagram is opened, every
        /// diagram's selection is cleared, and the block is selected and centred; open block-editor
        /// tabs are searched as a fallback.
        /// </summary>
        public void FindBlock(string blockId, bool isselect, out ProjectFileItem outDiagram, out DesignerItem outBlock)
        {
            // The outputs stay null when the ID is empty, unknown or an exception is thrown,
            // because the catch below swallows every exception.
            outDiagram = null;
            outBlock = null;

            try
            {
                if (string.IsNullOrEmpty(blockId))
                    return;

                if (blockId == $"{Guid.Empty}")
                    return;

                // The search below compares against block.ID.ToString(), so both sides must use
                // the same case for a match.
                blockId = blockId.ToLower();

                // if not selected items (ProcessedPSInfo), search in cache
                if (!isselect)
                {
                    // A cache hit returns without the full scan and without clearing the
                    // current-find flags.
                    var cacheFind = FindBlockCache.FirstOrDefault(t => t.ID == blockId);
                    if (cacheFind != null)
                    {
                        outDiagram = cacheFind.outDiagram;
                        outBlock = cacheFind.outBlock;
                        return;
                    }
                }


                // Before each fresh scan, any block that is still flagged as the current find is
                // reset.
                ClearCurrentFindBlock();


                // Search in all projects
                foreach (var project in GetAllProjects())
                {
                    if (project != null)
                    {
                        foreach (var fileItem in project.Diagrams)
                        {
                            // Selection is cleared diagram by diagram as the scan passes through
                            // them, so only diagrams visited before the match have their selection
                            // cleared.
                            if (isselect)
                                fileItem.Diagram.SelectionService.ClearSelection();

                            foreach (var block in fileItem.Diagram.Blocks)
                            {
                                if (block.ID.ToString() == blockId)
                                {
                                    outDiagram = fileItem;
                                    outBlock = block;
                                    // Select mode activates the tab that shows the diagram.
                                    // OpenFileItem may load the file into a new tab, so the tab is
                                    // looked up again afterwards; if no tab holds this diagram,
                                    // the block is returned but not selected.
                                    if (isselect)
                                    {
                                        // select block from other diagram
                                        OpenFileItem(fileItem);
                                        var titem = TabItemList.FirstOrDefault(t => t.Content.Equals(fileItem.Diagram));
                                        if (titem != null)
                                        {
                                            SelectedTabIndex = TabItemList.IndexOf(titem);
                                            titem.Content.SelectionService.SelectItem(block);
                                            titem.Content.BlockCenter(block);
                                        }
                                    }
                                    else
                                    {
                                        // save in cache
                                        FindBlockCache.Add(new FindBlockItem() { ID = blockId, outBlock = outBlock, outDiagram = outDiagram });
                                    }
                                    // The first match wins, so a block ID that appears in several
                                    // diagrams always resolves to the first one found in project
                                    // order.
                                    return;
                                }
                            }
                        }
                    }
                }

                // Search blocks in block editors
                if (isselect)
                {
                    // This fallback runs only in select mode and only when no project diagram held
                    // the block. It covers blocks that appear only in an open tab's content, and
                    // its outputs stay null.
                    foreach (var item in TabItemList)
                    {
                        foreach (var block in item.Content.Blocks)
                        {
                            if (block.ID.ToString() == blockId)
                            {
                                SelectedTabIndex = TabItemList.IndexOf(item);

                                item.Content.SelectionService.SelectItem(block);
                                item.Content.BlockCenter(block);

                                return;
                            }
                        }

                    }
                }

            }
            catch
            { }
        }

        /// <summary>
        /// Clears IsCurrentFindBlock on every block of every project diagram. A failing diagram is
        /// skipped so that the others are still cleared.
        /// </summary>
        public void ClearCurrentFindBlock()
        {
            // Clear old find in other diagrams
            try
            {
                foreach (var project in GetAllProjects())
                {
                    if (project != null)
                    {
                        foreach (var fileItem in project.Diagrams)
                        {
                            try
                            {
                                foreach (var block in fileItem.Diagram.Blocks)
                                {
                                    if (block.IsCurrentFindBlock)
                                    {
                                        block.IsCurrentFindBlock = false;
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Brings a project file into view: if no tab shows its diagram, the file is loaded from
        /// its path; otherwise the existing tab is selected.
        /// </summary>
        private void OpenFileItem(ProjectFileItem fileItem)
        {
            try
            {
                // Emptied on every open or switch, so later lookups rescan the projects instead of
                // returning entries that were cached earlier.
                FindBlockCache.Clear();

                var titem = TabItemList.FirstOrDefault(item => item.Content.Equals(fileItem.Diagram));
                if (titem == null)
                {
                    AddToProjectFromFile(null, fileItem.ThisPath.FullName);
                }
                else
                {
                    SelectedTabIndex = TabItemList.IndexOf(titem);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Sends a block to a diagram tab. A current welcome tab is closed first, and the block
        /// then goes to the first tab marked IsDiagram.
        /// </summary>
        internal async void ProcessBlock(Block block)
        {
            try
            {
                var titem = CurrentTabItem;

                if (titem.IsWelcome)
                {
                    await CloseTabItem(titem, true);
                    titem = null;
                }

                // Falls back to the first diagram tab only when the welcome tab was closed.
                // Otherwise the current tab is used, whatever its kind.
                if (titem == null)
                    titem = GetDiagramTabItem();

                if (titem != null)
                    titem.Content.ProcessBlock(block, null);
            }
            catch
            { }
        }

        private TabItem GetDiagramTabItem()
        {
            return TabItemList.FirstOrDefault(s => s.IsDiagram);
        }

        /// <summary>
        /// Works like ProcessBlock but passes a whole BlockList to the tab's ProcessBlockList.
        /// </summary>
        internal async void ProcessBlockList(BlockList blocks)
        {
            try
            {
                try
                {
                    var titem = CurrentTabItem;

                    if (titem.IsWelcome)
                    {
                        await CloseTabItem(titem, true);
                        titem = null;
                    }

                    // The extra IsWelcome test also redirects to the first diagram tab if the
                    // current tab is still the welcome tab after the close.
                    if (titem == null || titem.IsWelcome)
                        titem = GetDiagramTabItem();

                    if (titem != null)
                        titem.Content.ProcessBlockList(blocks);

                    return;
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Turns one execution event into log or console output, chosen by info.InternalName. Most
        /// kinds produce a single LogItem whose text, colour and weight depend on the kind and
        /// which is linked to the block found from info.ID. InVar, OutVar and ExecuteResult write
        /// their own entries and return early. Unknown kinds leave msg empty, so nothing is logged.
        /// </summary>
        internal void ProcessedPSInfo(PSInfo info)
        {
            try
            {
                var item = new LogItem();
                var msg = "";
                var newline = false;
                ProjectFileItem outDiagram = null;
                DesignerItem outBlock = null;

                // Parameter errors search only the current Project, not all projects, and select
                // every matching block. When several blocks match, the last one sets the tab, the
                // message and the linked block.
                if (info.InternalName == "ParametersError")
                {
                    msg = "Ошибка в коде блока";

                    // select error block
                    foreach (var diagram in Project.Diagrams)
                    {
                        diagram.Diagram.SelectionService.ClearSelection();

                        foreach (var block in diagram.Diagram.Blocks)
                        {
                            // Dashes are removed because the match below looks for the block ID
                            // inside info.ID using its undashed form, e.g. a dashed GUID text
                            // becomes 32 hex characters.
                            var blockId = block.ID.ToString().Replace("-", "");

                            if (info.ID.Contains(blockId))
                            {
                                diagram.Diagram.SelectionService.SelectItem(block);
                                var titem = TabItemList.FirstOrDefault(t => t.Content.Equals(diagram.Diagram));
                                if (titem != null)
                                {
                                    SelectedTabIndex = TabItemList.IndexOf(titem);
                                }

                                msg = "Ошибка в свойствах блока";
                                outDiagram = diagram;
                                outBlock = block;
                            }
                        }
                    }

                    // The extra detail arrives Base64-encoded and is appended after a colon.
                    if (!string.IsNullOrEmpty(info.InternalValue))
                    {
                        msg += ": " + ClassSystem.FromBase64(info.InternalValue);
                    }

                    item.IsBold = true;
                    item.ForegroundColor = Colors.Red;

                    // stop after error
                    ModeDebugControl.Stop();
                }
                else if (info.InternalName == "InBlock")
                {
                    // These kinds only look up the block through the cache-backed FindBlock so
                    // that the log entry can link to it; nothing is selected.
                    FindBlock(info.ID, false, out outDiagram, out outBlock);
                    msg = "Вход в блок";
                    item.ForegroundColor = Colors.Gray;
                }
                else if (info.InternalName == "OutBlock")
                {
                    FindBlock(info.ID, false, out outDiagram, out outBlock);
                    msg = "Выход из блока";
                    item.ForegroundColor = Colors.Gray;
                }
                else if (info.InternalName == "Detailed")
                {
                    FindBlock(info.ID, false, out outDiagram, out outBlock);
                    msg = info.InternalValue ?? "";
                    item.ForegroundColor = Colors.Gray;
                }
                else if (info.InternalName == "Started")
                {
                    msg = "Started";
                    item.IsBold = true;
                }
                else if (info.InternalName == "Ended")
                {
                    FindBlock(info.ID, false, out outDiagram, out outBlock);
                    msg = "Ended. Elapsed time: " + info.InternalValue;
                    item.IsBold = true;
                }
                else if (info.InternalName == "Aborted")
                {
                    FindBlock(info.ID, false, out outDiagram, out outBlock);
                    msg = "Aborted on exception. Elapsed time: " + info.InternalValue;
                    item.IsBold = true;
                }
                else if (info.InternalName == "AbortedPause")
                {
                    FindBlock(info.ID, false, out outDiagram, out outBlock);
                    msg = "Paused on exception.";
                    item.IsBold = true;
                }
                else if (info.InternalName == "ErrorBlock")
                {
                    // Only ErrorBlock uses select mode, so a block error opens and centres the
                    // failing block. ErrorBlockLight logs the same text in grey without moving the
                    // view.
                    FindBlock(info.ID, true, out outDiagram, out outBlock);
                    msg = App.cErrorConst.Processed(info.InternalValue) ?? "";
                    item.ForegroundColor = Colors.Red;
                    item.IsBold = true;
                }
                else if (info.InternalName == "ErrorBlockLight")
                {
                    FindBlock(info.ID, false, out outDiagram, out outBlock);
                    msg = App.cErrorConst.Processed(info.InternalValue) ?? "";
                    item.ForegroundColor = Colors.Gray;
                    item.IsBold = false;
                }
                else if (info.InternalName == "Log")
                {
                    FindBlock(info.ID, false, out outDiagram, out outBlock);
                    msg = info.InternalValue ?? "";
                    // Only the first Var is used for a Log event; it supplies the type label and
                    // the deserialized object kept on the log item.
                    var varItem = info.Var?.FirstOrDefault();
                    if (varItem != null)
                    {
                        item.MessageType = varItem.IsType ?? "";
                        item.RawObject = Serializer.Binary.Deserialize(info.Var?.FirstOrDefault());
                    }
                    item.ForegroundColor = Colors.Black;
                    newline = true;
                }
                else if (info.InternalName == "InVar")
                {
                    // Each variable becomes its own log line prefixed with [In] and followed by
                    // its readable value. Double-clicking such a line goes to the block only when
                    // the block was found.
                    if (info.Var != null)
                    {
                        FindBlock(info.ID, false, out outDiagram, out outBlock);

                        foreach (var var in info.Var)
                        {
                            var vitem = new LogItem();
                            vitem.MessageBlock = "[In] " + var.Name;
                            vitem.MessageType = var.IsType ?? "";
                            vitem.Text = GetVarValue(var);
                            vitem.RawObject = Serializer.Binary.Deserialize(var);
                            vitem.ForegroundColor = Colors.DarkSlateGray;

                            if (outBlock != null)
                                vitem.SetDblClick(outDiagram, outBlock);

                            this.LogViewModel.AddLog(vitem);
                        }
                    }
                    // Returns here so that the empty shared item below is not logged as well.
                    return;
                }
                else if (info.InternalName == "OutVar")
                {
                    if (info.Var != null)
                    {
                        FindBlock(info.ID, false, out outDiagram, out outBlock);

                        foreach (var var in info.Var)
                        {
                            var vitem = new LogItem();
                            vitem.MessageBlock = "[Out] " + var.Name;
                            vitem.MessageType = var.IsType ?? "";
                            vitem.Text = GetVarValue(var);
                            vitem.RawObject = Serializer.Binary.Deserialize(var);
                            vitem.ForegroundColor = Colors.DarkSlateGray;
                            if (outBlock != null)
                                vitem.SetDblClick(outDiagram, outBlock);
                            this.LogViewModel.AddLog(vitem);
                        }
                    }
                    return;
                }
                else if (info.InternalName == "ExecuteResult")
                {
                    // Results go to the console view, not the log, and a null PSResult writes
                    // nothing.
                    if (info.PSResult != null)
                    {
                        foreach (var psresult in info.PSResult)
                        {
                            this.ConsoleViewModel.AddPSResult(psresult);
                        }
                    }
                    return;
                }

                // An empty message is dropped except for Log events, which set newline so that a
                // Log with an empty value still adds a line. Started gets no block lookup, so its
                // item is linked to null outputs.
                if (msg.Length > 0 || newline)
                {
                    item.Text = msg;
                    item.SetBlock(outDiagram, outBlock);
                    this.LogViewModel.AddLog(item);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Builds the display text for a variable from the type name in IsType and the deserialized
        /// Value. Checks run in order, so a type name containing "List" takes the list branch
        /// before any other branch is tried.
        /// </summary>
        private string GetVarValue(Var @var)
        {
            string stype;

            try
            {
                stype = @var.IsType ?? "";
                // Sequence items are joined with " | ", e.g. a list holding 1, 2 and 3 gives "1 |
                // 2 | 3".
                if (stype.Contains("List") || stype.Contains("[]"))
                {
                    StringBuilder sb = new StringBuilder();
                    dynamic list = Serializer.Binary.Deserialize(@var.Value);
                    foreach (var item in list)
                    {
                        if (sb.Length > 0) sb.Append(" | ");
                        sb.Append(GetStringFromObject(item));
                    }
                    return sb.ToString();
                }
                else if (stype.Contains("Hashtable") || stype.Contains("Dictionary"))
                {
                    // Each entry is written as "Key = Value", with entries joined by " | ", e.g.
                    // "a = 1 | b = 2".
                    StringBuilder sb = new StringBuilder();
                    dynamic list = Serializer.Binary.Deserialize(@var.Value);
                    foreach (var item in list)
                    {
                        if (sb.Length > 0)
                            sb.Append(" | ");
                        sb.Append($"{item.Key} = {item.Value}");
                    }
                    return sb.ToString();
                }
                else if (stype.Contains("DataTable"))
                {
                    StringBuilder sb = new StringBuilder();
                    var dc = (DataTable)(Serializer.Binary.Deserialize(@var.Value));
                    // The first line holds the column captions joined by "|" and ending with a
                    // newline, unless there are no columns.
                    for (int i = 0; i < dc.Columns.Count; i++)
                    {
                        if (sb.Length > 0)
                            sb.Append("|");
                        sb.Append(dc.Columns[i].Caption);
                    }
                    if (sb.Length > 0)
                        sb.Append(Environment.NewLine);

                    // Each row becomes one line of its cell values joined by "|", e.g. "1|x" for a
                    // two-column row.
                    for (int i = 0; i < dc.Rows.Count; i++)
                    {
                        var sline = "";
                        for (int j = 0; j < dc.Columns.Count; j++)
                        {
                            if (sline.Length > 0)
                                sline += "|";
                            sline += $"{dc.Rows[i][j]}";
                        }
                        sb.AppendLine(sline);
                    }
                    return sb.ToString();
                }
                else
                {
                    // Any other type is shown as the deserialized object's string form.
                    var value = Serializer.Binary.Deserialize(@var.Value);
                    return $"{value}";
                }
            }
            catch
            {
                // If a typed branch fails, for example because the value is not enumerable, the
                // plain string form is tried next.
                try
                {
                    var value = Serializer.Binary.Deserialize(@var.Value);
                    return $"{value}";
                }
                catch { }
                // If deserialization fails as well, the raw Value text is shown, or an empty
                // string when it is null.
                return @var.Value ?? "";
            }
        }

        /// <summary>
        /// Adds a template to the project by loading its file from the template's full path.
        /// </summary>
        public void AddTemplateToProject(FileViewModel template)
        {
            string path = template.File.FullName;
            AddToProjectFromFile(null, path);
        }
    }
}
