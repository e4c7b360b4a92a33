/*
 * Part of the home view model that handles diagram renaming, the project version setting, starting
 * a debug run from the selected block, opening files given at startup or picked by the user,
 * closing and saving tabs, the table of commands enabled in each run mode, and collecting variable
 * lists for editors. The close and save paths work together: closing a changed tab asks the user,
 * saves through SaveDiagram, and returns false to stop a bulk close. Opening dispatches on file
 * extension, and a project is opened through its solution file when one exists. Variable
 * collection depends on the project version flags set by SetProjectVersion and
 * SetIndexProjectVersion.
 */
using MVVM_Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DiagramDesigner.Models;
using Extensions = DiagramDesigner.Extensions;
using System.Threading.Tasks;
using DiagramDesigner.Functionality;
using Helpers;
using Newtonsoft.Json;
using static DiagramDesigner.Models.Globals;
using System.ServiceModel;
using ToolboxDesigner.Core;
using System.Windows;
using DiagramDesigner.Infrastructure;
using ReactiveUI;
using Avalonia.Controls.ApplicationLifetimes;
using System.Reflection.Metadata;
using MsBox.Avalonia.Enums;
using Avalonia.Platform.Storage;
using SkiaSharp;
using DiagramDesigner.Controls;
using Avalonia.Threading;
using static ToolboxDesigner.Core.ToolboxItemSettings;
using System.Net.Http;
using Avalonia.Controls.Platform;
using System.Linq;
using Avalonia.Threading;
namespace DiagramDesigner.ViewModels;

internal partial class HomeViewModel : MVVM_Framework.ViewModelBase
{
    #region Internal Methods
    /// <summary>
    /// Walks every block of every diagram in Project and, where a block's ToolboxItemSettings holds
    /// a DiagramName equal to lastname, rewrites it to newname. Any exception ends the walk
    /// silently, and blocks visited before it keep their new name.
    /// </summary>
    internal void RenameDiagram(string lastname, string newname)
    {
        try {
            // Double quotes are stripped from both names, and from the stored value on the compare
            // below, so quoted and unquoted forms match: stored "\"Main\"" with lastname Main is a
            // hit.
            lastname = lastname.Replace("\"", "");
            newname = newname.Replace("\"", "");
            foreach (var diagram in Project.Diagrams)
            {
                foreach (var block in diagram.Diagram.Blocks)
                {
                    ToolboxItemSettings toolbox = block.Content as ToolboxItemSettings;
                    if (toolbox != null)
                    {
                        // string.Format turns whatever object is stored into text before the
                        // compare, and a null value becomes an empty string instead of throwing.
                        if (toolbox.DynamicProperties.ContainsKey("DiagramName") && string.Format("{0}", toolbox.DynamicProperties["DiagramName"]).Replace("\"", "") == lastname)
                        {
                            // The value is written back wrapped in double quotes, so newname Sub
                            // is stored as "\"Sub\"", the same quoted form the compare strips.
                            toolbox.DynamicProperties["DiagramName"] = "\"" + newname + "\"";
                        }
                    }
                }
            }
        }
        catch { }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Maps the version selector index to the saved setting: 0 gives "1.00" with
    /// SwitchProjectVersion125 false, 1 gives "1.25" with it true. Any other index changes nothing
    /// but still saves the settings.
    /// </summary>
    private void SetProjectVersion(int indexProjectVersion)
    {
        try {
            if (indexProjectVersion == 0)
            {
                Settings.Instance.ProjectVersion = "1.00";
                SwitchProjectVersion125 = false;
            }
            else if (indexProjectVersion == 1)
            {
                Settings.Instance.ProjectVersion = "1.25";
                SwitchProjectVersion125 = true;
            }
            Settings.Instance.Save();
        }
        catch { }
    }

    /// <summary>
    /// Copies the current SwitchProjectVersion125 value onto every block of every diagram in
    /// Project. Blocks only see a later change of the flag after this is called again.
    /// </summary>
    private void SetSwitchProjectVersion()
    {
        try {
            foreach (var diagram in Project.Diagrams)
            {
                foreach (var block in diagram.Diagram.Blocks)
                {
                    block.SwitchProjectVersion125 = SwitchProjectVersion125;
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Starts a debug run (CR_RUNDEBUG) from the block selected in the current tab. Each guard
    /// returns without running; only a diagram outside the project writes a log message about it.
    /// </summary>
    internal void SendDebugActiveBlock()
    {
        try {
            if (CurrentTabItem.IsWelcome)
            {
                return;
            }
            var project = CurrentTabItem.Content?.OwnerProject;
            if (project == null)
            {
                return;
            }
            // Cleared once a project is found, so every later early return leaves no start block
            // from an earlier call; the two returns above keep the old value.
            DebugFromBlockID = null;
            if (project.Diagrams.FirstOrDefault(d => d.Main) == null)
            {
                return;
            }
            var diagram = project.GetFileItem(CurrentTabItem.Content);
            if (diagram.IsNotInProject)
            {
                AddLogMessageInfo(Languages.Properties.Resources.NeedAddDiagramToProject, true);
                return;
            }
            var designer = diagram.Diagram.SelectionService.GetSelectedDesignItem();
            if (designer == null)
            {
                return;
            }
            // The selection may be swapped for the item this call returns, and a null result
            // aborts the run.
            designer = diagram.Diagram.GetEnabledConnectedItemIfNeed(designer);
            if (designer == null)
            {
                return;
            }
            // The start block ID is stored as text before SendDebug is invoked.
            DebugFromBlockID = designer.ID.ToString();
            try {
                // Only a stopped session clears the log (when the setting asks for it) and logs
                // the diagram and the block as "Name (ID)"; a paused session just receives the run
                // command.
                if (Variables.IsStopMode)
                {
                    if (Settings.Instance.SettingRunClearLog)
                    {
                        LogViewModel.OnButPanelViewClear();
                    }
                    AddLogMessageInfo(string.Format(Languages.Properties.Resources.DebugActiveBlockText, diagram.DisplayName, $"{designer.DisplayName} ({designer.ID})"));
                }
                SendDebug(CurrentRunMode.CR_RUNDEBUG, project, diagram);
            }
            catch { }
        }
        catch { }
    }
    /// <summary>
    /// Same guard chain and DebugFromBlockID handling as SendDebugActiveBlock, but sends
    /// CR_RUNSTEPINTO and logs the step-into text. Changes to one of the two methods usually belong
    /// in both.
    /// </summary>
    internal void SendDebugStepIntoBlock()
    {
        try {
            if (CurrentTabItem.IsWelcome)
            {
                return;
            }
            var project = CurrentTabItem.Content?.OwnerProject;
            if (project == null)
            {
                return;
            }
            DebugFromBlockID = null;
            if (project.Diagrams.FirstOrDefault(d => d.Main) == null)
            {
                return;
            }
            var diagram = project.GetFileItem(CurrentTabItem.Content);
            if (diagram.IsNotInProject)
            {
                AddLogMessageInfo(Languages.Properties.Resources.NeedAddDiagramToProject, true);
                return;
            }
            var designer = diagram.Diagram.SelectionService.GetSelectedDesignItem();
            if (designer == null)
            {
                return;
            }
            designer = diagram.Diagram.GetEnabledConnectedItemIfNeed(designer);
            if (designer == null)
            {
                return;
            }
            DebugFromBlockID = designer.ID.ToString();
            try {
                if (Variables.IsStopMode)
                {
                    if (Settings.Instance.SettingRunClearLog)
                    {
                        LogViewModel.OnButPanelViewClear();
                    }
                    AddLogMessageInfo(string.Format(Languages.Properties.Resources.DebugStepIntoBlockText, diagram.DisplayName, $"{designer.DisplayName} ({designer.ID})"));
                }
                SendDebug(CurrentRunMode.CR_RUNSTEPINTO, project, diagram);
            }
            catch { }
        }
        catch { }
    }


    /// <summary>
    /// Public entry for startup processing; any exception thrown by it is swallowed here.
    /// </summary>
    public void ArgProcessed()
    {
        try {
            ProcessStartupActionsIfNeeded();
        }
        catch { }
    }

    /// <summary>
    /// Runs at most once: the flag is set before any work, so a second call does nothing, and so
    /// does a call after a failed first attempt. A startup file argument naming an existing file is
    /// opened; otherwise a new solution is shown.
    /// </summary>
    internal void ProcessStartupActionsIfNeeded()
    {
        try {
            if (_startupActionProcessed)
            {
                return;
            }

            _startupActionProcessed = true;
            if(DiagramDesigner.Extensions.IsNotEmpty(App.ArgOpenFile) && File.Exists(App.ArgOpenFile))
            {
                OpenFromFileName(App.ArgOpenFile);
                return;
            } 
            //Set Welcome mode
            ShowWelcome();
        }
        catch (Exception ex)
        {
        }
    }
    /// <summary>
    /// Creates a new solution only when the main window exists. Otherwise nothing happens, and
    /// because the one-shot flag is already set, startup processing is not retried.
    /// </summary>
    private void ShowWelcome()
    {
        if(App.ThisMainWindow != null)
        {
            NewSolution();
        }
    }

    /// <summary>
    /// Inverse of SetProjectVersion: reads the saved version string and sets the selector index and
    /// the 1.25 flag. A string other than "1.00" or "1.25" leaves both unchanged.
    /// </summary>
    public void SetIndexProjectVersion()
    {
        if(Settings.Instance.ProjectVersion == "1.00")
        {
            this.IndexProjectVersion = 0;
            this.SwitchProjectVersion125= false;
            return;
        }
        if (Settings.Instance.ProjectVersion == "1.25")
        {
            this.IndexProjectVersion = 1;
            this.SwitchProjectVersion125 = true;
        }
    }


    /// <summary>
    /// Rebuilds the table, keyed by run mode, of command names enabled in that mode. Idle and
    /// stopped modes allow run, debug, stepping and capture. All four running modes allow only
    /// pause and stop. Paused allows resuming, stop and DebugActiveBlockCommand. The breakpoint,
    /// capture and selector modes map to empty arrays, so no listed command is enabled in them.
    /// </summary>
    private void FillEnabledCommands()
    {
        try {
            // Clearing first drops any entries added elsewhere, leaving exactly the modes written
            // below.
            EnabledCommands.Clear();
            EnabledCommands[CurrentRunMode.CR_IDLE] = new string[]
            {
                "RunCommand",
                "DebugCommand",
                "StepIntoCommand",
                "StepOverCommand",
                "CaptureCommand",
                "CaptureImageCommand",
                "CaptureImageScreenThumbCommand",
                "CaptureOcrCommand",
            };
            EnabledCommands[CurrentRunMode.CR_RUN] = new string[]
            {
                "PauseCommand",
                "StopCommand",
            };
            EnabledCommands[CurrentRunMode.CR_PAUSED] = new string[]
            {
                "RunCommand",
                "DebugCommand",
                "StepIntoCommand",
                "StepOverCommand",
                "StopCommand",
                "DebugActiveBlockCommand",
            };
            EnabledCommands[CurrentRunMode.CR_STOP] = new string[]
            {
                "RunCommand",
                "DebugCommand",
                "StepIntoCommand",
                "StepOverCommand",
                "CaptureCommand",
                "CaptureImageCommand",
                "CaptureImageScreenThumbCommand",
                "CaptureOcrCommand",
            };
            EnabledCommands[CurrentRunMode.CR_RUNDEBUG] = new string[]
            {
                "PauseCommand",
                "StopCommand",
            };
            EnabledCommands[CurrentRunMode.CR_RUNSTEPINTO] = new string[]
            {
                "PauseCommand",
                "StopCommand",
            };
            EnabledCommands[CurrentRunMode.CR_RUNSTEPOVER] = new string[]
            {
                "PauseCommand",
                "StopCommand",
            } ;
            EnabledCommands[CurrentRunMode.CR_SETBREAKPOINTS] = new string[]
            {
            };
            EnabledCommands[CurrentRunMode.CR_STARTCAPTURE] = new string[]
            {
            };
            EnabledCommands[CurrentRunMode.CR_STARTIMAGECAPTURE] = new string[]
            {
            };
            EnabledCommands[CurrentRunMode.CR_STARTOCRCAPTURE] = new string[]
            {
            };
            EnabledCommands[CurrentRunMode.CR_HIGHLIGHTSELECTOR] = new string[]
            {
            };
            EnabledCommands[CurrentRunMode.CR_VERIFYSELECTOR] = new string[]
            {
            };
        }
        catch
        {

        }
    }

    /// <summary>
    /// Handles close all, close all but one, and close one. Each tab is marked not showing before
    /// the inner close, and the owner project is notified in the finally block whatever the
    /// outcome.
    /// </summary>
    internal async void CloseTabItem(TabItem item, bool isCloseAllButThis, bool isCloseAll = false)
    {
        try {
            if (isCloseAll)
            {
                // A snapshot is iterated because inner closes can change TabItemList. Tabs are
                // closed with IsInternalRemove false, so they stay in the list until the Clear
                // below.
                var list = TabItemList.ToArray();
                for (int i = 0; i < list.Length; i++)
                {
                    var tabItem = list[i];
                    try {
                        if (tabItem.Content.IsDiagram)
                        {
                            tabItem.Content.FileItem.Showing = false;
                        }
                        // A false result means the user cancelled or a save failed; the method
                        // returns at once and skips the Clear, leaving every tab in the list.
                        if (!await CloseTabItem(tabItem, false))
                        {
                            return;
                        }
                    }
                    catch { }
                }
                TabItemList.Clear();
                return;
            }
            if (isCloseAllButThis)
            {
                // Iterates the live list by index. Each closed tab is removed from it, so i--
                // keeps the index on the element that shifted down. Example: [A, B, C] keeping B:
                // A is removed giving [B, C], i goes back to 0, B is skipped, then C at index 1 is
                // removed, leaving [B].
                for (int i = 0; i < TabItemList.Count; i++)
                {
                    if (TabItemList[i] != item)
                    {
                        if (TabItemList[i].Content.IsDiagram)
                        {
                            TabItemList[i].Content.FileItem.Showing = false;
                        }
                        if (!await CloseTabItem(TabItemList[i], true))
                        {
                            // On cancel the loop stops; tabs not yet reached stay open.
                            break;
                        }
                        i--;
                    }
                }
                return;
            }
            if (item.Content.IsDiagram)
            {
                item.Content.FileItem.Showing = false;
            }
            await CloseTabItem(item);
        }
        catch { }
        finally
        {
            // item may be null here, in which case no project is notified.
            item?.OwnerProject?.OnChangeInstance();
        }
    }

    /// <summary>
    /// Closes one tab and returns true when closing may go on, false when the user cancels or the
    /// save fails. The owner project is taken from the tab, then from its diagram, then from the
    /// selected project context.
    /// </summary>
    private async Task<bool> CloseTabItem(TabItem item, bool IsInternalRemove = true)
    {
        try {
            if (item.IsWelcome)
            {
                TabItemList.Remove(item);
                return true;
            }
            var designer = item.Content;
            var ownerProject = item.OwnerProject ?? designer?.OwnerProject ?? GetSelectedProjectContext(true);
            if (designer.IsChanged)
            {
                // The tab is selected first so the user sees which diagram the save prompt is
                // about.
                SelectedTabIndex = TabItemList.IndexOf(item);
                var result = await DiagramDesigner.MessageBox.MessageQuestionCancel(App.ThisMainWindow, string.Format(Languages.Properties.Resources.SaveAfterCloseMessage, designer.ShortDisplayName), Languages.Properties.Resources.SaveAfterCloseTitle);
                // No discards the changes, Yes saves and aborts the close if saving fails, and any
                // other result (cancel) aborts.
                switch (result)
                {
                    case ButtonResult.No: break;
                    case ButtonResult.Yes:
                        if (!await SaveDiagram(designer))
                        {
                            return false;
                        }
                        break;
                    default:
                        return false;
                }
            }
            // A diagram the project holds but that is flagged as not in the project is removed
            // from it as the tab closes.
            if (ownerProject != null && ownerProject.ContainsDiagram(designer))
            {
                if (designer.IsNotInProject)
                {
                    ownerProject.RemoveDiagram(designer);
                }
            }
            if (IsInternalRemove)
            {
                TabItemList.Remove(item);
            }
            return true;
        }
        catch
        {
            // An exception is reported as success, so a bulk close carries on past a tab that
            // failed to close.
            return true;
        }
        finally
        {
            item?.OwnerProject?.OnChangeInstance();
        }
    }

    /// <summary>
    /// Saves a diagram, defaulting to the current tab's content and its project, and returns
    /// whether the save went through. The project is handled before the diagram, so a null diagram
    /// can still trigger a Save As of an empty project.
    /// </summary>
    private async Task<bool> SaveDiagram(DiagramViewModel diagramViewModel = null, ProjectViewModel projectContext = null)
    {
        try {
            var diagram = diagramViewModel ?? CurrentTabItem.Content;
            var project = projectContext ?? diagram?.OwnerProject ?? GetSelectedProjectContext(true);
            if (project == null)
            {
                return false;
            }
            SetLegacyProject(project);
            // An empty project is first saved via Save As; if it is still empty afterwards the
            // user did not complete the dialog and the method returns false.
            if (project.IsEmptyProject)
            {
                await project.SaveAs();
                if (project.IsEmptyProject)
                {
                    return false;
                }
            }
            if (diagram == null)
            {
                return false;
            }
            // Content that is not a diagram counts as saved with nothing written.
            if (!diagram.IsDiagram)
            {
                return true;
            }
            // A diagram outside the project needs a file location first; if it is still outside
            // after Save As, the save fails.
            if (diagram.IsNotInProject)
            {
                await diagram.ExportToFileAs();
                if (diagram.IsNotInProject)
                {
                    return false;
                }
            }
            // Blocks are checked before writing, and the file is written only when there are
            // changes or SaveForced is set, yet the method still returns true when nothing is
            // written.
            diagram.CheckBlocksProcess();
            if (diagram.IsChanged || diagram.SaveForced)
            {
                diagram.ExportToFileDirect();
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Shows a single-file picker starting in the remembered directory, with filters for solution,
    /// project and diagram files, all three together, and all files. Each pattern is "*." plus the
    /// configured extension.
    /// </summary>
    internal async void OpenFiles()
    {
        var projectExtension = Variables.ProjectExtension;
        var solutionExtension = Variables.SolutionExtension;
        var diagramExtension = Variables.DiagramExtension;
        Avalonia.Platform.Storage.IStorageProvider provider = App.ThisMainWindow.StorageProvider;
        IReadOnlyList<IStorageFile> result = await provider.OpenFilePickerAsync(
                new FilePickerOpenOptions
                {
                    Title = Languages.Properties.Resources.Open,
                    AllowMultiple = false,
                    FileTypeFilter = new FilePickerFileType[]
                    {
                        new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.SolutionFiles) { Patterns = new string[] { "*." +  solutionExtension },  MimeTypes = new string[] { "*/*" } },
                        new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.ProjectFiles) { Patterns = new string[] { "*." +  projectExtension },   MimeTypes = new string[] { "*/*" } },
                        new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.DiagramFiles) { Patterns = new string[] { "*." +  diagramExtension },   MimeTypes = new string[] { "*/*" } },
                        new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.SupportedFiles) { Patterns = new string[] { "*." +  solutionExtension,"*." +  projectExtension, "*." +  diagramExtension },  MimeTypes = new string[] { "*/*" } },
                        new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.AllFiles) { Patterns = new string[] { "*.*" },   MimeTypes = new string[] { "*/*" } }
                    },
                    SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage()
                });
        // A cancelled picker returns an empty list; otherwise the first path goes to
        // OpenFromFileName.
        if (result.Count == 0) return;
        {
            string fileName = result[0].GetPath();
            OpenFromFileName(fileName);
        }
    }

    /// <summary>
    /// Opens a file according to its extension, compared case-insensitively with a dot prepended,
    /// so if the solution extension were "abc" then "Demo.ABC" would match. Diagram files are added
    /// to a project with a null first argument. Other extensions and any exception end in an error
    /// message box.
    /// </summary>
    public async void OpenFromFileName(string fileName)
    {
        try {
            if (fileName.IsEmpty())
            {
                return;
            }
            var projectExtension = Variables.ProjectExtension;
            var solutionExtension = Variables.SolutionExtension;
            var diagramExtension = Variables.DiagramExtension;
            // The directory is remembered before dispatch, even when the file type turns out not
            // to be valid.
            Settings.Instance.PreviousDirectory = Path.GetDirectoryName(fileName);
            var ext = Path.GetExtension(fileName);
            if (ext.Equals("." + solutionExtension, StringComparison.OrdinalIgnoreCase))
                OpenSolution(fileName);
            else if (ext.Equals("." + projectExtension, StringComparison.OrdinalIgnoreCase))
                OpenProject(fileName);
            else if (ext.Equals("." + diagramExtension, StringComparison.OrdinalIgnoreCase))
                AddToProjectFromFile(null, fileName);
            else
                await DiagramDesigner.MessageBox.MessageError(Languages.Properties.Resources.SelectedFileNotValidFile, null);
        }
        catch(Exception ex)
        {
            await DiagramDesigner.MessageBox.MessageError(ex.Message, null);
        }
    }
    /// <summary>
    /// The path is formatted to text, so a null or empty path opens the file picker instead.
    /// </summary>
    public void OpenProject(object path)
    {
        // No path (the ribbon's button) opens the file picker instead.
        if ($"{path}".IsEmpty()) { OpenFiles(); return; }
        // The open is queued on the UI thread at Background priority, so OpenProject returns
        // before the project is opened.
        Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => 
        {
            PrivateOpenProject($"{path}");
            return;

        }, Avalonia.Threading.DispatcherPriority.Background);
    }

    /// <summary>
    /// Clears the find cache and navigation, then opens the project only after all open items
    /// close. A solution file derived from the project path is opened in its place when it exists;
    /// otherwise the project is wrapped in a solution. IsOpenProject stays true until the finally
    /// block.
    /// </summary>
    private async void PrivateOpenProject(string path)
    {
        try
        {

            IsOpenProject = true;
            FindBlockCache.Clear();
            ClearNavigation();
            if (File.Exists(path))
            {
                Settings.Instance.PreviousDirectory = Path.GetDirectoryName(path);
                // When CloseAll returns false, nothing is opened and the cleared cache and
                // navigation stay cleared.
                if (!await CloseAll())
                { }
                else
                {
                    string solutionPath = GetSolutionPathFromProjectPath(path);
                    if (File.Exists(solutionPath))
                    {
                        PrivateOpenSolution(solutionPath);
                    }
                    else
                    {
                        await OpenProjectAsWrappedSolution(path);
                    }
                }
            }
            else
            {
                // A missing file shows its path as the message with the file-not-found title.
                await DiagramDesigner.MessageBox.MessageError(path, Languages.Properties.Resources.FileNotFound);
            }
        }
        catch(Exception ex)
        {
            await DiagramDesigner.MessageBox.MessageError(ex.Message, Languages.Properties.Resources.FileNotFound);
        }
        finally
        {
            IsOpenProject = false;
        }
    }

    /// <summary>
    /// Raises SelectCenterDownPanel with the panel index; with no subscribers nothing happens.
    /// </summary>
    internal void OnSelectCenterDownPanel(int index)
    {
        SelectCenterDownPanel?.Invoke(this, index);
    }

    /// <summary>
    /// Lists the properties of the diagram nested in the selected "ProcessContainer" block. Other
    /// blocks, an empty nested name, and the literal {{{IsExpression}}} result give an empty
    /// collection. Project diagrams are matched by ThisPath.Name, ignoring case, and every entry is
    /// flagged true. An exception returns whatever was gathered before it.
    /// </summary>
    public async Task<VariableItemCollection> GetAllVariablesNestedDiagram()
    {
        VariableItemCollection result = new VariableItemCollection();
        try {
            DiagramDesigner.Functionality.DesignerItem selected = App.MainModel.CurrentTabItem?.Content?.SelectedBlock;
            if (selected != null && selected.InternalName == "ProcessContainer")
            {
                string diagramname = "";
                if (selected.Content is ToolboxItemSettings settings)
                {
                    diagramname = await settings.GetNestedDiagramName();
                }
                if (!string.IsNullOrEmpty(diagramname) && diagramname != "{{{IsExpression}}}")
                {
                    foreach (var p in CurrentTabItem?.Content?.OwnerProject?.Diagrams ?? new ProjectFileItem[] { })
                    {
                        if (p.Diagram.ThisPath.Name.ToLower() == diagramname.ToLower())
                        {
                            foreach (var item in p.Diagram.Properties)
                            {
                                result.Add(item.Name, item.Type, p.Diagram.ShortDisplayName, true);
                            }
                        }
                    }
                }
            }
        }
        catch { }
        return result;
    }
    /// <summary>
    /// Picks the collector for the active project version; when neither version flag is set the
    /// result is an empty collection.
    /// </summary>
    public async Task<VariableItemCollection> GetAllVariables(bool onlyCurrentDiagram = true)
    {
        if (IsProjectVersion100)
        {
            return await InternalGetAllVariables100(onlyCurrentDiagram);
        }
        else if (IsProjectVersion125)
        {
            return InternalGetAllVariables125();
        }
        return new VariableItemCollection();
    }
    /// <summary>
    /// Collects variables for 1.00 projects, every entry flagged true. Nested-diagram properties of
    /// a selected ProcessContainer come first, then the current diagram's properties and block
    /// variables. Unless onlyCurrentDiagram is set, it then adds other open tabs and every diagram
    /// of every project. The identity list keeps each diagram from being scanned twice.
    /// </summary>
    private async Task<VariableItemCollection> InternalGetAllVariables100(bool onlyCurrentDiagram)
    {
        VariableItemCollection result = new VariableItemCollection();
        try
        {
            DiagramDesigner.Functionality.DesignerItem selected = App.MainModel.CurrentTabItem?.Content?.SelectedBlock;
            if (selected != null && selected.InternalName == "ProcessContainer")
            {
                string diagramname = "";
                if (selected.Content is ToolboxItemSettings settings)
                {
                    diagramname = await settings.GetNestedDiagramName();
                }
                if (!string.IsNullOrEmpty(diagramname) && diagramname != "{{{IsExpression}}}")
                {
                    foreach (var p in CurrentTabItem?.Content?.OwnerProject?.Diagrams ?? new ProjectFileItem[] { })
                    {
                        if (p.Diagram.ThisPath.Name.ToLower() == diagramname.ToLower())
                        {
                            foreach (var item in p.Diagram.Properties)
                            {
                                result.Add(item.Name, item.Type, p.Diagram.ShortDisplayName, true);
                            }
                        }
                    }
                }
            }
        }
        catch { }
        try
        {
            List<string> diagrams = new List<string>();
            TabItem item = CurrentTabItem;
            // A welcome tab returns here, skipping the distinct and removal steps, so only the
            // nested-diagram entries come back.
            if (item.IsWelcome)
            {
                return result;
            }
            diagrams.Add(GetDiagramIdentity(item.Content));
            foreach (var prop in item.Content.Properties)
            {
                result.Add(prop.Name, prop.Type, item.Content.ShortDisplayName, true);
            }
            foreach (var block in item.Content.Blocks)
            {
                if (block.Content is ToolboxItemSettings settings)
                {
                    foreach (ToolboxDesigner.Core.Property variableProperty in settings.Properties)
                    {
                        // Only block properties of type "Variable" with a value count. Trim('$')
                        // strips every leading and trailing dollar sign, so "$$count$" is listed
                        // as count.
                        if (variableProperty.Type == "Variable" && !string.IsNullOrEmpty(variableProperty.Value))
                        {
                            result.Add(variableProperty.Value.Trim('$'), variableProperty.ValueType, item.Content.ShortDisplayName, true);
                        }
                    }
                }
            }
            if (!onlyCurrentDiagram)
            {
                foreach (TabItem titem in TabItemList)
                {
                    if (!titem.IsWelcome )
                    {
                        if (!diagrams.Contains(GetDiagramIdentity(titem.Content)))
                        {
                            diagrams.Add(GetDiagramIdentity(titem.Content));
                            foreach (var prop in titem.Content.Properties)
                            {
                                result.Add(prop.Name, prop.Type, titem.Content.ShortDisplayName, true);
                            }
                            foreach (var block in titem.Content.Blocks)
                            {
                                if (block.Content is ToolboxItemSettings settings)
                                {
                                    foreach (ToolboxDesigner.Core.Property variableProperty in settings.Properties)
                                    {
                                        if (variableProperty.Type == "Variable" && !string.IsNullOrEmpty(variableProperty.Value))
                                        {
                                            result.Add(variableProperty.Value.Trim('$'), variableProperty.ValueType, titem.Content.ShortDisplayName, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (ProjectViewModel project in GetAllProjects())
                {
                    if (project == null)
                    {
                        continue;
                    }
                    foreach (var pitem in project.Diagrams)
                    {
                        if (!diagrams.Contains(GetDiagramIdentity(pitem.Diagram)))
                        {
                            diagrams.Add(GetDiagramIdentity(pitem.Diagram));
                            foreach (var prop in pitem.Diagram.Properties)
                            {
                                result.Add(prop.Name, prop.Type, pitem.Diagram.ShortDisplayName, true);
                            }
                            foreach (var block in pitem.Diagram.Blocks)
                            {
                                if (block.Content is ToolboxItemSettings settings)
                                {
                                    foreach (ToolboxDesigner.Core.Property variableProperty in settings.Properties)
                                    {
                                        if (variableProperty.Type == "Variable" && !string.IsNullOrEmpty(variableProperty.Value))
                                        {
                                            result.Add(variableProperty.Value.Trim('$'), variableProperty.ValueType, pitem.Diagram.ShortDisplayName, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch { }
        // Duplicates are merged, and the entry named ErrorMessage is removed from the list.
        result.InternalDistinct();
        result.InternalRemove("ErrorMessage");
        return result;
    }

    /// <summary>
    /// Collects variables for 1.25 projects. The current diagram gives all its properties with
    /// their own IsGlobal value and its block variables as non-global. Other open tabs and project
    /// diagrams give only their global properties and no block variables. Unlike the 1.00 collector
    /// it always scans beyond the current diagram, and it records the current diagram's class name.
    /// </summary>
    private VariableItemCollection InternalGetAllVariables125()
    {
        VariableItemCollection result = new VariableItemCollection();
        try
        {
            List<string> diagrams = new List<string>();
            TabItem item = CurrentTabItem;
            if (item.IsWelcome)
            {
                return result;
            }
            result.CurrentClassName = item.Content.ClassName;
            diagrams.Add(GetDiagramIdentity(item.Content));
            foreach (var prop in item.Content.Properties)
            {
                result.Add(prop.Name, prop.Type, item.Content.ShortDisplayName, prop.IsGlobal);
            }
            foreach (var block in item.Content.Blocks)
            {
                if (block.Content is ToolboxItemSettings settings)
                {
                    foreach (ToolboxDesigner.Core.Property variableProperty in settings.Properties)
                    {
                        if (variableProperty.Type == "Variable" && !string.IsNullOrEmpty(variableProperty.Value))
                        {
                            result.Add(variableProperty.Value.Trim('$'), variableProperty.ValueType, item.Content.ShortDisplayName, false);
                        }
                    }
                }
            }
            foreach (TabItem titem in TabItemList)
            {
                if (!titem.IsWelcome)
                {
                    if (!diagrams.Contains(GetDiagramIdentity(titem.Content)))
                    {
                        diagrams.Add(GetDiagramIdentity(titem.Content));
                        foreach (var prop in titem.Content.Properties)
                        {
                            if (prop.IsGlobal)
                            {
                                result.Add(prop.Name, prop.Type, titem.Content.ShortDisplayName, prop.IsGlobal);
                            }
                        }
                    }
                }
            }
            foreach (ProjectViewModel project in GetAllProjects())
            {
                if (project == null)
                {
                    continue;
                }
                foreach (var pitem in project.Diagrams)
                {
                    if (!diagrams.Contains(GetDiagramIdentity(pitem.Diagram)))
                    {
                        diagrams.Add(GetDiagramIdentity(pitem.Diagram));
                        foreach (var prop in pitem.Diagram.Properties)
                        {
                            if (prop.IsGlobal)
                            {
                                result.Add(prop.Name, prop.Type, pitem.Diagram.ShortDisplayName, prop.IsGlobal);
                            }
                        }
                    }
                }
            }
        }
        catch { }
        result.InternalDistinct();
        result.InternalRemove("ErrorMessage");
        return result;
    }

    /// <summary>
    /// Looks the block up by its GUID text through FindBlock; both out results are discarded.
    /// </summary>
    public void ShowBlock(Guid blockGuid)
    {
        FindBlock(blockGuid.ToString(), true, out ProjectFileItem foundDiagram, out DesignerItem block);
    }
    public void ShowBlock(string blockId)
    {
        FindBlock(blockId, true, out ProjectFileItem foundDiagram, out DesignerItem block);
    }
    /// <summary>
    /// After FindBlock, a found block is flagged as the current find result; when none is found, no
    /// block is flagged.
    /// </summary>
    public void ShowFindBlock(string blockId)
    {
        FindBlock(blockId, true, out ProjectFileItem foundDiagram, out DesignerItem block);
        if (block != null) block.IsCurrentFindBlock = true;
    }

    #endregion

}
