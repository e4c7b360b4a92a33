/*
 * Handles the main window's debug, verification, publishing, help and diagram-editing commands.
 * Debug commands either resume a paused session through the active debug client or start a fresh
 * one, which is first published and then launched with the compiled project path. Both routes
 * share Globals.Variables.CurrentRunMode and ModeDebugControl.ActiveClient. Full block
 * verification works through a queue drained one item per FullVerifyBlockTimer tick; PSVerifiedEnd
 * reports each block's result back and adds to the error counters that the final tick summarises.
 * Most command handlers act on CurrentTabItem, skip the welcome tab, and swallow exceptions so a
 * failed command leaves the UI unchanged.
 */
using Avalonia;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using DiagramDesigner.Controls;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using LightInject;
using Material.Icons;
using MsBox.Avalonia.Enums;
using MVVM_Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ToolboxDesigner.Core;

namespace DiagramDesigner.ViewModels
{
    internal partial class HomeViewModel : ViewModelBase
    {
#pragma warning disable CS8618
        #region StartDebugging

        /// <summary>
        /// Starts a new session in step-into mode when there is no active debug client or the
        /// program is stopped. With a live client it acts only while paused: it marks the step in
        /// the variable panel, switches the run mode and resends.
        /// </summary>
        private void SendStepInto()
        {
            // Stopped or clientless means a fresh start, so the variable panel is emptied rather
            // than given a separator.
            if (!ModeDebugControl.ActiveClient || Globals.Variables.IsStopMode)
            {
                VariableViewModel.OnButPanelViewClear();
                SendDebugCommand(CurrentRunMode.CR_RUNSTEPINTO);
            }
            else
            {
                // A step request that arrives while the program is running, not paused, is
                // ignored.
                if (Globals.Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED)
                {
                    VariableViewModel.AddSeparator(Languages.Properties.Resources.StepInto);
                    Globals.Variables.CurrentRunMode = CurrentRunMode.CR_RUNSTEPINTO;
                    SendCommand();
                }
            }
        }
        /// <summary>
        /// Same two paths as SendStepInto, but the fresh session or the resumed one runs in
        /// step-over mode.
        /// </summary>
        private void SendStepOver()
        {
            if (!ModeDebugControl.ActiveClient || Globals.Variables.IsStopMode)
            {
                VariableViewModel.OnButPanelViewClear();
                SendDebugCommand(CurrentRunMode.CR_RUNSTEPOVER);
            }
            else
            {
                if (Globals.Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED)
                {
                    VariableViewModel.AddSeparator(Languages.Properties.Resources.StepOver);
                    Globals.Variables.CurrentRunMode = CurrentRunMode.CR_RUNSTEPOVER;
                    SendCommand();
                }
            }
        }

        /// <summary>
        /// Resumes a paused session or starts a new one. The project comes from
        /// GetExecutionProjectContext, and a null project stops here with a message. For a fresh
        /// start the main diagram is mainDiagramOverride if given, else
        /// GetExecutionMainDiagramOverride. The project must pass IsProjectPublished and
        /// ModeDebugControl.Start before the command is sent. Because the method is async void,
        /// every exception is swallowed here so nothing escapes to the caller.
        /// </summary>
        private async void SendDebugCommand(CurrentRunMode currentRunMode, ProjectViewModel? projectContext = null, ProjectFileItem? mainDiagramOverride = null)
        {
            try
            {
                // Resume is possible only when a client is connected and the run mode is paused;
                // this flag also tells the project and main diagram lookups which case applies.
                bool resumeExistingSession = ModeDebugControl.ActiveClient &&
                    Globals.Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED;
                ProjectViewModel? project = GetExecutionProjectContext(projectContext, resumeExistingSession);
                if (project == null)
                {
                    AddLogMessageInfo(Languages.Properties.Resources.SelectProjectInSolutionFirstMessage, true);
                    return;
                }

                SetExecutionProject(project, mainDiagramOverride, resumeExistingSession);
                // Resume path: the existing session gets the new run mode and a bare SendCommand,
                // with no republish and no restart.
                if (ModeDebugControl.ActiveClient && Globals.Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED)
                {
                    if (Settings.Instance.SettingDebugMinimize && currentRunMode == CurrentRunMode.CR_RUNDEBUG)
                    {
                        App.MinimizedMainWindow();
                    }
                    Globals.Variables.CurrentRunMode = currentRunMode;
                    SendCommand();
                }
                else
                {
                    // Fresh-start path: the project is published, the debug control started, and
                    // per-session state reset before the first command.
                    RemoveTabItemWelcome();
                    ProjectFileItem? mainDiagram = mainDiagramOverride ??
                        GetExecutionMainDiagramOverride(project, resumeExistingSession);
#pragma warning disable
                    // A publish failure or refusal ends the start here, and no run mode is set.
                    if (await IsProjectPublished(true, Settings.Instance.ModeDebugRemote,
                        project, mainDiagram))
                    {
#pragma warning restore
                        if (await ModeDebugControl.Start(false))
                        {
                            // CountSendStop and FindBlockCache are reset so the new session starts
                            // with no counts or cached block lookups from an earlier run.
                            CountSendStop = 0;
                            FindBlockCache.Clear();
                            // The window is minimized only for a plain debug run with the minimize
                            // setting on; step-into and step-over starts keep it visible.
                            if (Settings.Instance.SettingDebugMinimize && currentRunMode == CurrentRunMode.CR_RUNDEBUG)
                            {
                                App.MinimizedMainWindow();
                            }
                            Globals.Variables.CurrentRunMode = currentRunMode;
                            // A fresh session receives the full path of the compiled project file,
                            // unlike the resume path.
                            SendCommand(project.ProjectRobot!.FullName);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Clears the log before a debug start only when stopped and the clear-on-run setting is
        /// on, so a running session keeps its log.
        /// </summary>
        private void SendDebugExtra()
        {
            if (Globals.Variables.IsStopMode && Settings.Instance.SettingRunClearLog)
                LogViewModel.OnButPanelViewClear();
            SendDebug();
        }
        /// <summary>
        /// Prepares the variable panel and forwards to SendDebugCommand. When stopped the panel is
        /// emptied; otherwise a separator marks where the new run's output begins.
        /// </summary>
        private void SendDebug(CurrentRunMode runmode = CurrentRunMode.CR_RUNDEBUG,
            ProjectViewModel? projectContext = null, ProjectFileItem? mainDiagramOverride = null)
        {
            if (Globals.Variables.IsStopMode)
            {
                VariableViewModel.OnButPanelViewClear();
            }
            else
            {
                VariableViewModel.AddSeparator(Languages.Properties.Resources.Debug);
            }

            SendDebugCommand(runmode, projectContext, mainDiagramOverride);
        }
        /// <summary>
        /// Debugs the diagram in the active tab as the main diagram of its owning project. Example:
        /// with diagram "Sub" of project P open, this calls SendDebug(CR_RUNDEBUG, P, Sub), and
        /// SendDebugCommand then uses Sub instead of looking up the main diagram.
        /// </summary>
        private void SendDebugActiveDiagram()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                var owner = CurrentTabItem.Content?.OwnerProject;
                if (owner == null)
                    return;
                // The owner must still have a diagram flagged Main, even though the active diagram
                // overrides it; otherwise the command does nothing.
                if (owner.Diagrams.FirstOrDefault(d => d.Main) == null)
                    return;
                var activeDiagram = owner.GetFileItem(CurrentTabItem.Content!);
                // A diagram open in a tab but not added to the project cannot be run; the user is
                // told to add it.
                if (activeDiagram.IsNotInProject)
                {
                    AddLogMessageInfo(Languages.Properties.Resources.NeedAddDiagramToProject, true);
                    return;
                }
                try
                {
                    if (Globals.Variables.IsStopMode && Settings.Instance.SettingRunClearLog)
                        LogViewModel.OnButPanelViewClear();
                    AddLogMessageInfo(string.Format(Languages.Properties.Resources.DebugActiveDiagramText, activeDiagram.DisplayName), false);
                    SendDebug(CurrentRunMode.CR_RUNDEBUG, owner, activeDiagram);
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        #endregion StartDebugging
        #region Breakpoints
        /// <summary>
        /// Clears breakpoints on every block of every diagram open in TabItemList; diagrams without
        /// an open tab are not reached.
        /// </summary>
        private void DeleteAllBreakpoints()
        {
            try
            {
                var Blocks = TabItemList
                    .SelectMany(tab => tab.Content.Blocks)
                    .Where(block => block.Breakpoint);

                foreach (var block in Blocks)
                {
                    block.SetBreakpoint(false);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Toggles a breakpoint through the current diagram's canvas; the welcome tab has no
        /// canvas, so it is skipped.
        /// </summary>
        private void SetBreakpoint()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.DesignerCanvas.SetBreakpoint();
            }
            catch
            {
            }
        }
        /// <summary>
        /// True when the current tab is a diagram with at least one selected item. It returns false
        /// for no tab, a non-diagram tab, or any exception.
        /// </summary>
        private bool CanSelectionMore
        {
            get
            {
                try
                {
                    var tabItem = CurrentTabItem;
                    if (tabItem == null)
                        return false;
                    if (!tabItem.IsDiagram)
                        return false;

                    var cs = tabItem.Content.SelectionService.CurrentSelection;
                    return cs.Any();
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// True when the current diagram's selection service returns a design item that is not a
        /// point connector; false on no tab, non-diagram tab, no item, a connector, or any
        /// exception.
        /// </summary>
        private bool CanSelectionOne
        {
            get
            {
                try
                {
                    var tabItem = CurrentTabItem;
                    if (tabItem == null)
                        return false;
                    if (!tabItem.IsDiagram)
                        return false;
                    var SelectedBlock = tabItem.Content.SelectionService.GetSelectedDesignItem();
                    if (SelectedBlock == null)
                        return false;
                    if (SelectedBlock.IsPointConnector)
                        return false;
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion Breakpoint
        #region FullVerifyBlock
        /// <summary>
        /// Collects ShortDisplayName of every non-main diagram in Project. An exception part way
        /// through returns the names gathered so far, and on any failure the list may be empty.
        /// </summary>
        internal List<string> GetAllDiagrams()
        {
            List<string> DiagramNames = new List<string>();
            try
            {
                foreach (var diagram in Project.Diagrams)
                {
                    if (!diagram.Main)
                    {
                        string diagramName = diagram.Diagram!.ShortDisplayName;
                        DiagramNames.Add(diagramName);
                    }
                }
            }
            catch
            {
            }
            return DiagramNames;
        }

        #region FullVerifyBlock

        /// <summary>
        /// Applies one verification result to the block with ID iD, searching Project.Diagrams in
        /// order and handling only the first diagram that contains it. The block's flag is set, and
        /// its properties are updated when its content is ToolboxItemSettings with properties.
        /// Example: status false, PropertyName "Path", properties Path and Timeout. Path becomes
        /// unverified and Timeout verified, and one red error is logged if the timer is enabled.
        /// </summary>
        internal void PSVerifiedEnd(bool status, Guid iD, string PropertyName)
        {
            try
            {
                foreach (var diagram in Project.Diagrams)
                {
                    var blockItem = diagram.Diagram!.FindBlock(iD);
                    if (blockItem != null)
                    {
                        // A block already verified that passes again needs no update, so the
                        // search ends without touching properties or refreshing the grid.
                        if (blockItem.IsPSVerified && status)
                            break;

                        blockItem.IsPSVerified = status;
                        if (blockItem.Content is not ToolboxItemSettings toolboxItemSettings)
                            break;
                        if (toolboxItemSettings.Properties.Count == 0)
                            break;

                        // A pass, or a failure with no property name, marks every property
                        // verified; only a named failure singles one property out.
                        if (status || PropertyName.Length == 0)
                        {
                            foreach (var property in toolboxItemSettings.Properties)
                                property.IsPSVerified = true;
                        }
                        else
                        {
                            foreach (var property in toolboxItemSettings.Properties)
                            {
                                if (PropertyName == property.Name)
                                {
                                    property.IsPSVerified = false;
#pragma warning disable
                                    // The error is logged with a link to the block and counted
                                    // only while FullVerifyBlockTimer is enabled; otherwise the
                                    // property is just flagged.
                                    if (FullVerifyBlockTimer.IsEnabled)
                                    {
                                        string message = Languages.Properties.Resources.InDiagramErrors + $": \"{diagram.Diagram.InnerHeader}\" - \"{toolboxItemSettings.DisplayName}\"";
                                        LogItem logItem = new LogItem
                                        {
                                            ForegroundColor = Colors.Red,
                                            IsBold = true,
                                            Text = message
                                        };

                                        logItem.SetBlock(diagram, blockItem);
                                        LogViewModel.AddLog(logItem);
                                        App.MainModel.CountPSVerifiedError++;
                                    }
#pragma warning restore
                                }
                                else
                                    property.IsPSVerified = true;
                            }
                        }
                        // Values are reinitialised and the property grid refreshed so the changed
                        // flags show at once; the break then ends the search after the first
                        // match.
                        toolboxItemSettings.InitValues();
                        App.ItemPropertyGrid!.Update();
                        break;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Processes one queued block per tick. The timer is stopped first and restarted only after
        /// the item is done, so the interval counts from the end of each item's work. When the
        /// queue is empty the timer stays stopped and a summary is written: error counts, a
        /// no-errors line if both counts are zero, and long-path warnings.
        /// </summary>
        private void FullVerifyBlockTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                FullVerifyBlockTimer.Stop();
                if (FullVerifyBlockList.Count == 0)
                {
                    AddLogMessage(Languages.Properties.Resources.FullVerifyBlockEnd, true);
                    if (CountPSVerifiedError > 0)
                    {
                        LogItem logItem = new LogItem
                        {
                            ForegroundColor = Colors.Red,
                            Text = string.Format(Languages.Properties.Resources.PSVerifiedCount, CountPSVerifiedError)
                        };
                        App.MainModel.AddLogMessage(logItem);
                    }
                    if (CountDiagramNotFoundError > 0)
                    {
                        LogItem logItem = new LogItem
                        {
                            ForegroundColor = Colors.Red,
                            Text = string.Format(Languages.Properties.Resources.DiagramNotFoundCount, CountDiagramNotFoundError)
                        };
                        App.MainModel.AddLogMessage(logItem);
                    }
                    if (CountPSVerifiedError == 0 && CountDiagramNotFoundError == 0)
                    {
                        LogItem logItem = new LogItem
                        {
                            ForegroundColor = Colors.Blue,
                            Text = Languages.Properties.Resources.ErrorsNotFound
                        };
                        App.MainModel.AddLogMessage(logItem);
                    }

                    // Each file in ListCheckLongPath whose full path exceeds the limit gets a
                    // warning with a link that selects it in the project tree.
                    foreach (var projectFileItem in ListCheckLongPath)
                    {
                        if (CheckLongPath(projectFileItem, out var length))
                            AddLogMessageInfo(string.Format(Languages.Properties.Resources.WarningLongPath, length),
                                                      true, projectFileItem.ShortDisplayName, "SelectProjectItem|||" + projectFileItem.ThisPath!.FullName);
                    }
                }
                else
                {
                    // Each dequeued block goes through both PSVerified and BlockVerified checks.
                    var designerItem = FullVerifyBlockList.Dequeue();
                    App.PSVerified.Verify(designerItem);
                    App.BlockVerified.Verify(designerItem);
                    // Progress is logged every 20 remaining items. Example: after a dequeue leaves
                    // 40 the count is shown, at 39 it is not, and at 0 nothing is shown because
                    // the summary follows next tick.
                    if (FullVerifyBlockList.Count > 0 && FullVerifyBlockList.Count % 20 == 0)
                    {
                        AddLogMessage(string.Format(Languages.Properties.Resources.FullVerifyBlockCount, FullVerifyBlockList.Count));
                    }
                    FullVerifyBlockTimer.Start();
                }
            }
            catch
            {
            }
        }
        #endregion FullVerifyBlock

        /// <summary>
        /// Rebuilds the file's path under PathWorkData by walking its Folder chain upward and
        /// prepending each folder name. Example: file "a.xml" in folder "F" inside folder "G"
        /// becomes PathWorkData\G\F\a.xml. It returns true when that length exceeds 240; pathLenght
        /// holds the length either way and 0 if an exception occurs.
        /// </summary>
        private bool CheckLongPath(ProjectFileItem fileItem, out int pathLenght)
        {
            pathLenght = 0;
            try
            {
                string path = fileItem.ThisPath!.Name;
                var folderCheck = fileItem.Folder;
                while (folderCheck != null)
                {
                    path = System.IO.Path.Combine(folderCheck!.ThisPath.Name, path);
                    folderCheck = folderCheck.Folder;
                }
                path = System.IO.Path.Combine(MainHelpers.Paths.PathWorkData, path);
                pathLenght = path.Length;
                if (pathLenght > 240)
                    return true;
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion FullVerifyBlock
        #region OpenNestedDiagram
        /// <summary>
        /// Resolves the nested diagram named by the block and adds it to the project, returning the
        /// resulting item. The lookup order is: a project diagram whose file name matches
        /// case-insensitively, then an existing file beside the parent diagram, then a new file
        /// created there from the default diagram. It returns null on a welcome or missing tab, an
        /// empty name, the expression marker, an unsaved parent, or an exception.
        /// </summary>
        public async Task<ProjectFileItem?> OnOpenNestedDiagramAndReturn(ToolboxItemSettings? itemSettings)
        {
            try
            {
                if (CurrentTabItem == null)
                    return null;
                if (CurrentTabItem.IsWelcome)
                    return null;

                DiagramViewModel parentDiagram = CurrentTabItem.Content;
                parentDiagram.CheckBlocksProcess();

                string? nestedDiagram = await itemSettings!.GetNestedDiagramName(true);
                if (string.IsNullOrEmpty(nestedDiagram))
                {
                    await MessageBox.MessageInformation(Languages.Properties.Resources.ContainerCaptionIsClearMessage,
                                                Languages.Properties.Resources.ContainerCaptionIsClearTitle);
                    return null;
                }

                // The marker string is not a file name, so the user is told the diagram cannot be
                // opened instead of a file being searched for.
                if (nestedDiagram == "{{{IsExpression}}}")
                {
                    await MessageBox.MessageInformation(
                                                Languages.Properties.Resources.ContainerNotWorkOpenDiagramMessage,
                                                Languages.Properties.Resources.ContainerNotWorkOpenDiagramTitle);
                    return null;
                }

                FileInfo? filePath = null;

                foreach (var diagram in Project.Diagrams)
                {
                    // Only the file name is compared, not its folder, so the first project diagram
                    // with that name wins.
                    if (diagram.Diagram!.ThisPath!.Name.ToLower() == nestedDiagram.ToLower())
                    {
                        filePath = diagram.Diagram!.ThisPath;
                        break;
                    }
                }
                if (filePath == null)
                {
                    // An unsaved parent has no folder to look beside or create in, so the user is
                    // asked to save it first.
                    if (parentDiagram.IsNotInProject)
                    {
                        await MessageBox.MessageInformation(
                                                    Languages.Properties.Resources.SaveDiagramForAttachMessage,
                                                    Languages.Properties.Resources.SaveDiagramForAttachTitle);
                        return null;
                    }

                    var checkPath = System.IO.Path.Combine(parentDiagram.ThisPath!.DirectoryName!, nestedDiagram);
                    if (System.IO.File.Exists(checkPath))
                        filePath = new FileInfo(checkPath);
                }
                // When no file exists yet, one is created next to the parent from the default
                // diagram. The export runs only if the import succeeded, but filePath is set
                // either way.
                if (filePath == null)
                {
                    var parentFolder = parentDiagram.ThisPath?.Directory?.FullName;
                    string fileName = System.IO.Path.Combine(parentFolder!, nestedDiagram);
                    DiagramViewModel diagram = App.Container!.Create<DiagramViewModel>();
                    diagram.IsFastLoad = false;
                    if (await diagram.ImportFromFile(GetDefaultDiagram(), true))
                        diagram.ExportToFile(fileName);
                    filePath = new FileInfo(fileName);
                }
                var fileItem = AddToProjectFromFile(null, filePath!.FullName!);
                return fileItem;
            }
            catch (Exception ex)
            {
                // Failures are logged with the full exception text rather than shown in a dialog.
                LogItem logItem = new LogItem
                {
                    Text = $"OnOpenNestedDiagram: {ex}"
                };
                LogViewModel.AddLog(logItem);
                return null;
            }
        }

        /// <summary>
        /// Fire-and-forget wrapper: the returned item is discarded, and failures are already caught
        /// and logged inside the awaited method.
        /// </summary>
        public void OnOpenNestedDiagram(ToolboxItemSettings? itemSettings)
        {
            _ = OnOpenNestedDiagramAndReturn(itemSettings);
        }

        #endregion OpenNestedDiagram
        #region HelpAppMenu

        /// <summary>
        /// Starts an external tool from its configured path; a failure to start is ignored.
        /// </summary>
        internal void OnStartValvaRio()
        {
            try
            {
                Process.Start(MainHelpers.Paths.FileValvaRio);
            }
            catch
            {
            }
        }
        internal void OnStartSherpaRegex()
        {
            try
            {
                // With the dark theme on, "BlackTheme" is passed as the argument; otherwise the
                // argument is an empty string.
                string ThemeStyle = Settings.Instance.IsDarkTheme ? "BlackTheme" : "";
                Process.Start(MainHelpers.Paths.FileSherpaRegex, ThemeStyle);
            }
            catch
            {
            }
        }
        internal void OnStartRequestConstructor()
        {
            try
            {
                // Same theme argument rule as OnStartSherpaRegex.
                string ThemeStyle = Settings.Instance.IsDarkTheme ? "BlackTheme" : "";
                Process.Start(MainHelpers.Paths.FileRequestConstructor, ThemeStyle);
            }
            catch
            {
            }
        }

        #endregion HelpAppMenu

        /// <summary>
        /// Gathers diagram properties: the current diagram's first, then those of every other
        /// diagram in every project. Diagrams are matched by GetDiagramIdentity so the current one
        /// is not added twice. The welcome tab yields an empty collection.
        /// </summary>
        internal ObservableCollection<DiagramProperty> GetAllProperties()
        {
            ObservableCollection<DiagramProperty> AllProperties = new ObservableCollection<DiagramProperty>();
            try
            {

                var currTabItem = CurrentTabItem;
                if (currTabItem.IsWelcome)
                    return AllProperties;
                AllProperties.AddRange(currTabItem.Content.Properties);
                foreach (var project in GetAllProjects())
                {
                    if (project != null)
                    {
                        foreach (var diagram in project.Diagrams)
                        {
                            if (GetDiagramIdentity(diagram.Diagram) != GetDiagramIdentity(currTabItem.Content))
                                AllProperties.AddRange(diagram.Diagram!.Properties);
                        }
                    }
                }
            }
            catch
            {
            }

            AllProperties.Distinct();

            return AllProperties;
        }

        /// <summary>
        /// Starts the debug control in its capture mode and sends a start-capture command tagged
        /// "CaptureImageScreenThumb". The command carries the selected block's ID, or an empty
        /// string when no block is selected, because the exception from the null block is caught.
        /// It stops quietly if publishing or the start fails.
        /// </summary>
        public async void SendCaptureImageScreenThumb()
        {
            if (!await IsProjectPublished(false, Settings.Instance.ModeDebugRemote))
            {
                return;
            }
            if (!await ModeDebugControl.Start(true))
            {
                return;
            }
            App.MinimizedMainWindow();
            string StartCaptureCommandData = "";
            try
            {
                StartCaptureCommandData = CurrentTabItem.Content.SelectedBlock!.ID.ToString();
            }
            catch
            {
            }
            Globals.Variables.CurrentRunMode = CurrentRunMode.CR_STARTCAPTURE;
            SendCommand(StartCaptureCommandString, StartCaptureCommandData, null, "CaptureImageScreenThumb");
            return;
        }

        /// <summary>
        /// Captures through the agent started in its selector mode (TcpServerSelector), as the
        /// selector window does: the selected block when it is of the asked kind (any kind when
        /// none is asked), else a new block of that kind, which the agent hands back as a Block.
        /// The window is minimized so the screen to capture is free.
        /// </summary>
        public async void SendCapture(string internalName)
        {
            try
            {
                // Capture through the selector agent works only locally, so remote debug mode is
                // refused with an error.
                if (Settings.Instance.ModeDebugRemote)
                {
                    AddLogError(Languages.Properties.Resources.DebugRemoteIncorrectMode);
                    return;
                }
                var project = CurrentTabItem?.Content?.OwnerProject ?? Project;
                // Publishing is needed only when the project has no project file yet; the project
                // is read again afterwards.
                if (project?.ProjectFile == null && !await IsProjectPublished(false, Settings.Instance.ModeDebugRemote)) return;
                project = CurrentTabItem?.Content?.OwnerProject ?? Project;

                string blockId = null;
                var block = CurrentTabItem?.Content?.SelectedBlock;
                // The selected block is used only when its kind matches internalName, or any kind
                // when internalName is null. Example: asking for "ClickUI" with a different kind
                // of block selected leaves blockId null, so the agent creates a new block.
                if (block?.Content is ToolboxItemSettings settings && (internalName == null || settings.InternalName == internalName))
                {
                    internalName = settings.InternalName;
                    blockId = block.ID.ToString();
                }
                // With no kind asked and no suitable selection, "ClickUI" is the kind used.
                internalName ??= "ClickUI";

                if (!await Server.TcpServerSelector.Instance.Start()) return;
                App.MinimizedMainWindow();
                // The command carries the project folder in CommandString, and BlockID stays null
                // when a new block is wanted.
                Server.TcpServerSelector.Instance.SendMessage(new Command
                {
                    CurrentRunMode = (int)CurrentRunMode.CR_STARTCAPTURE,
                    BlockID = blockId,
                    BlockInternalName = internalName,
                    CommandString = project.ProjectFile.DirectoryName
                });
            }
            catch
            {
            }
        }
        #region ProjectList
        /// <summary>
        /// Removes a path from the recent-projects list and then syncs the recent-solutions view
        /// from it.
        /// </summary>
        public void OnRemoveProjectList(string path)
        {
            try
            {
                App.MainModel.LastTenProjects.Remove(path);
                SyncRecentSolutions();
            }
            catch
            {
            }
        }
        #endregion ProjectList
        #region PublishMenu
        /// <summary>
        /// After a successful Publish(true), asks for a destination with a save dialog preset to
        /// the compiled extension and the compiled file's name. It then copies the compiled file
        /// there, overwriting any existing file. A cancelled dialog does nothing. A failed copy is
        /// ignored, but the chosen folder is still remembered as PreviousDirectory.
        /// </summary>
        private async void PublishAs()
        {
            try
            {
                if (await Publish(true))
                {
                    string extensionName = Globals.Variables.CompiledProjectExtension;
                    FilePickerSaveOptions saveFilePickerOptions = new FilePickerSaveOptions();
                    saveFilePickerOptions.Title = Languages.Properties.Resources.SaveProjectAs;
                    saveFilePickerOptions.DefaultExtension = "." + extensionName;
                    saveFilePickerOptions.SuggestedFileName = Project.ProjectRobot!.Name;
                    List<FilePickerFileType> pickerTypes = new List<FilePickerFileType>
                        {
                        new FilePickerFileType(Languages.Properties.Resources.ProjectFiles)
                            {
                                Patterns = new[] { "*." + extensionName },
                                MimeTypes = new[] { "*/*" }
                            },
                            new FilePickerFileType(Languages.Properties.Resources.AllFiles)
                            {
                                Patterns = new[] { "*.*" },
                                MimeTypes = new[] { "*/*" }
                            }
                    };
                    saveFilePickerOptions.FileTypeChoices = pickerTypes.ToArray();
                    saveFilePickerOptions.SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage();
                    var result = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(saveFilePickerOptions);
                    if (result != null)
                    {
                        string filename = result!.GetPath();
                        try
                        {
                            File.Copy(Project.ProjectRobot.FullName, filename, true);
                            AddPublishLog(Languages.Properties.Resources.PublishAsLog, filename);
                            App.DoEvents();
                        }
                        catch
                        {
                        }
                        Settings.Instance.PreviousDirectory = Path.GetDirectoryName(filename);
                    }
                }
            }
            catch (Exception ex)
            {
                await MessageBox.MessageError(ex.Message);
            }
        }
        /// <summary>
        /// Writes a bold publish entry to the log. It does nothing when no compiled project exists.
        /// When a filename is given, the entry gets a clickable "ShowFile|||" command with that
        /// path, using the same "|||" separator as the long-path warnings.
        /// </summary>
        public void AddPublishLog(string publishAsLog, string filename = "")
        {
            try
            {
                if (Project.ProjectRobot == null)
                    return;
                LogItem logItem = new LogItem
                {
                    ForegroundColor = Colors.DarkBlue,
                    IsBold = true,
                    Text = publishAsLog
                };
                if (filename.Length > 0)
                {
                    logItem.MessageBlock = Languages.Properties.Resources.PublishLogOpen;
                    logItem.MessageBlockToolTip = Languages.Properties.Resources.PublishLogOpenToolTip;
                    logItem.MessageBlockCommand = "ShowFile|||" + filename;
                }
                LogViewModel.AddLog(logItem);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens the publish settings window as a dialog owned by the main window.
        /// </summary>
        private void PublishAsOrkestr()
        {
            try
            {
                PublishAsOrkestrWindow settingsWindow = new PublishAsOrkestrWindow();
                settingsWindow.ShowDialog(App.ThisMainWindow);
                settingsWindow.Activate();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Publishes in place with Publish(false) and logs it only when that succeeds.
        /// </summary>
        private async void PublishAsProject()
        {
            if (!await Publish(false))
            {
                return;
            }
            AddPublishLog(Languages.Properties.Resources.PublishAsProjectLog, "");
            App.DoEvents();
        }
        /// <summary>
        /// Publishes into a folder under PathMyRobots named after the project's own folder, then
        /// logs the target path of the compiled file.
        /// </summary>
        private void PublishAsMyRobots()
        {
            string path = System.IO.Path.Combine(MainHelpers.Paths.PathMyRobots, System.IO.Path.GetFileName(Project.ProjectFile!.DirectoryName));
            PublishToPath(path);
            if (Project.ProjectRobot != null)
            {
                AddPublishLog(Languages.Properties.Resources.PublishAsMyRobotsLog, System.IO.Path.Combine(path, Project.ProjectRobot.Name));
                App.DoEvents();
            }
        }
        /// <summary>
        /// The Desktop path is requested with the Create option, so the folder is made if it is
        /// missing.
        /// </summary>
        private void PublishAsDesktop()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.Create);
            PublishToPath(path);
            if (Project.ProjectRobot != null)
            {
                AddPublishLog(Languages.Properties.Resources.PublishAsDesktopLog, System.IO.Path.Combine(path, Project.ProjectRobot.Name));
                App.DoEvents();
            }
        }
        /// <summary>
        /// Publishes, then copies the compiled file into path under its own name, creating the
        /// folder and overwriting any existing file. Errors are shown in a message box.
        /// </summary>
        private async void PublishToPath(string path)
        {
            try
            {
                if (await Publish(true))
                {
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);

                    string filename = Path.Combine(path, Project.ProjectRobot!.Name);

                    File.Copy(Project.ProjectRobot.FullName, filename, true);
                }
            }
            catch (Exception ex)
            {
                await MessageBox.MessageError(ex.Message);
            }
        }
        #endregion PublishMenu
        #region AppHistoryHelp
        /// <summary>
        /// Opens a help link from the resources with shell execute, so the system's default handler
        /// opens it.
        /// </summary>
        private void HelpItem1()
        {
            try
            {
                Process.Start(new ProcessStartInfo(Languages.Properties.Resources.HelpItem1Url) { UseShellExecute = true });
            }
            catch
            {
            }
        }
        private void HelpItem2()
        {
            try
            {
                Process.Start(new ProcessStartInfo(Languages.Properties.Resources.HelpItem2Url) { UseShellExecute = true });
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens a local help path through OpenPath instead of as a link.
        /// </summary>
        private void HelpItem3()
        {
            try
            {
                OpenPath(Languages.Properties.Resources.HelpItem3Url);
            }
            catch
            {
            }
        }
        private void HelpAbout()
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog(App.ThisMainWindow);
        }
        /// <summary>
        /// Opens a path in the system file browser. Forward slashes become backslashes, and values
        /// shorter than two characters are ignored. Without a drive colon at index 1 the value is
        /// taken as relative to the application folder. Example: "docs/help.pdf" becomes
        /// "docs\help.pdf" under that folder, while "C:/x" stays absolute.
        /// </summary>
        internal void OpenPath(string value)
        {
            value = value.Replace("/", "\\");
            if (value.Length < 2)
                return;
            if (value[1] != ':')
            {
                value = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory)!, value);
            }
            try
            {
                App.cOSManagement.StartExplorer(value);
            }
            catch
            {
            }
        }
        #endregion AppHistoryHelp
        #region SettingsApp

        /// <summary>
        /// Shows the settings dialog and waits for it to close; errors are ignored.
        /// </summary>
        private async void OnSettingApp()
        {
            try
            {
                SettingWindow settingsWindow = new SettingWindow();
                await settingsWindow.ShowDialog(App.ThisMainWindow);
            }
            catch
            {
            }
        }

        #endregion SettingsApp
        #region FindReplce

        /// <summary>
        /// One find/replace model and window are kept on App and reused. InitialShow is set on
        /// every call, but the window is created and shown only when none exists yet.
        /// </summary>
        private void OnFind()
        {
            try
            {
                if (App.modelFindReplace == null)
                    App.modelFindReplace = new FindReplaceViewModel();
                App.modelFindReplace.InitialShow = FindReplaceViewModel.InitialShowEnum.Find; //For launching window with focus in required textbox
                if (App.windowFindReplace == null)
                {
                    App.windowFindReplace = new Windows.FindReplaceWindow();
                    App.windowFindReplace.DataContext = App.modelFindReplace;
                    App.windowFindReplace.Show();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Does nothing if the find/replace model has never been created.
        /// </summary>
        private void OnFindNext()
        {
            if (App.modelFindReplace != null)
            {
                App.modelFindReplace.OnFindNext();
            }
        }

        /// <summary>
        /// Same as OnFind but with the Replace initial view.
        /// </summary>
        private void OnReplace()
        {
            try
            {
                if (App.modelFindReplace == null)
                    App.modelFindReplace = new FindReplaceViewModel();
                App.modelFindReplace.InitialShow = FindReplaceViewModel.InitialShowEnum.Replace;  //For launching window with focus in required textbox
                if (App.windowFindReplace == null)
                {
                    App.windowFindReplace = new Windows.FindReplaceWindow();
                    App.windowFindReplace.DataContext = App.modelFindReplace;
                    App.windowFindReplace.Show();
                }
            }
            catch
            {
            }
        }
        #endregion FindReplce
        #region DiagramProperties
        /// <summary>
        /// This and the following diagram commands forward to the current tab's canvas or diagram.
        /// Each one skips the welcome tab and swallows exceptions.
        /// </summary>
        private void SetEnabled()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.DesignerCanvas.EnabledSelection();
            }
            catch
            {
            }
        }
        private void SendToggleOutput()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.DesignerCanvas.ToggleOutputSelection();
            }
            catch
            {
            }
        }
        private void SendEditDescription()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.DesignerCanvas.EditDescriptionSelection();
            }
            catch
            {
            }
        }
        private void SendExpressionOnPause()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.DesignerCanvas.ToggleExpressionOnPause();
            }
            catch
            {
            }
        }
        private void SendExpressionOnPauseEdit()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.DesignerCanvas.EditExpressionOnPause();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Forwards to the current diagram to hide collapsed blocks.
        /// </summary>
        private void CollapsedBlockHidden()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.CollapsedBlockHidden();
            }
            catch
            {
            }
        }
        private void CollapsedBlockVisible()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.CollapsedBlockVisible();
            }
            catch
            {
            }
        }
        #endregion DiagramProperties
        #region RefreshDiagramBlocks

        /// <summary>
        /// Asks how far to refresh blocks. Yes refreshes every project diagram, No only the current
        /// diagram tab, and Cancel none. Only the first diagram's call gets true as the second
        /// argument. Example: with three diagrams the calls are (false, true), (false, false),
        /// (false, false). The completion entry is logged and the log expanded in every case,
        /// Cancel included.
        /// </summary>
        private async void UpdateBlocks()
        {
            var variableMessageBoxResult = await MessageBox.MessageQuestionCancel(
                                    Languages.Properties.Resources.UpdateDiagramMessage,
                                    Languages.Properties.Resources.DiagramDesigner);

            if (variableMessageBoxResult == ButtonResult.Yes)
            {
                try
                {
                    bool IsFirst = true;
                    foreach (var diagram in Project.Diagrams)
                    {
                        await diagram.Diagram!.UpdateBlocks(false, IsFirst);
                        IsFirst = false;
                    }
                }
                catch
                {
                }
            }
            else if (variableMessageBoxResult == ButtonResult.No)
            {
                if (CurrentTabItem != null && CurrentTabItem.IsDiagram)
                    await CurrentTabItem.Content.UpdateBlocks(false, true);
            }

            LogItem logItem = new LogItem { Text = Languages.Properties.Resources.UpdateDiagramCompleted };
            logItem.ForegroundColor = Colors.DarkBlue;
            LogViewModel.AddLog(logItem);
            LogExpanded = true;
        }

        /// <summary>
        /// Zooms in on the current diagram; the welcome tab is skipped.
        /// </summary>
        private void OnZoomAdd()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.OnZoomAdd();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Zooms out on the current diagram; the welcome tab is skipped.
        /// </summary>
        private void OnZoomSubtract()
        {
            try
            {
                if (CurrentTabItem.IsWelcome)
                    return;
                CurrentTabItem.Content.OnZoomSubtract();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as UpdateBlocks, but passes true as the first argument to force the update,
        /// with the same Yes, No and Cancel handling.
        /// </summary>
        private async void UpdateDiagramForced()
        {
            var variableMessageBoxResult = await MessageBox.MessageQuestionCancel(
                                    Languages.Properties.Resources.UpdateDiagramMessageForce,
                                    Languages.Properties.Resources.DiagramDesigner);
            if (variableMessageBoxResult == ButtonResult.Yes)
            {
                try
                {
                    bool IsFirst = true;
                    foreach (var diagram in Project.Diagrams)
                    {
                        await diagram.Diagram!.UpdateBlocks(true, IsFirst);
                        IsFirst = false;
                    }
                }
                catch
                {
                }
            }
            else if (variableMessageBoxResult == ButtonResult.No)
            {
                if (CurrentTabItem != null && CurrentTabItem.IsDiagram)
                    await CurrentTabItem.Content.UpdateBlocks(true, true);
            }

            LogItem logItem = new LogItem { Text = Languages.Properties.Resources.UpdateDiagramCompleted };
            logItem.ForegroundColor = Colors.DarkBlue;
            LogViewModel.AddLog(logItem);
            LogExpanded = true;
        }
        #endregion RefreshDiagramBlocks

    }
#pragma warning restore CS8618
}
