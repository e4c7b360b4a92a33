/*
 * Opens, creates and edits solutions and their projects for the home view model, and opens
 * individual project items. A file picker or CreateProjectWindow supplies a path. That path goes
 * either to the solution-loading path (CloseAll, Solution.LoadFromFile, SetLegacyProject,
 * OpenTabsForSolution) or to project creation. Project creation ends in EnsureProjectInSolution,
 * which saves the solution and records it as recent. The methods share the Solution object,
 * TabItemList, LastTenProjects and the CreateProject_ and CreateSolution_ path fields. New
 * projects are always attached to themselves and set as the legacy project before FromFile loads
 * them, and the solution is saved before its path is added to the recent list.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.PropertyGrid.Controls;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using AvaloniaEdit;
using static DiagramDesigner.ClassOrkestrData;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.Views;
using Helpers;
using LumenWorks.Framework.IO.Csv;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using MVVM_Framework;
using Newtonsoft.Json;
using OfficeOpenXml;
using PropertyModels.ComponentModel;
using PropertyModels.Extensions;
using ReactiveUI;
using Splat;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Xml.Serialization;
using Timer = System.Timers.Timer;
using TabItem = DiagramDesigner.Models.TabItem;

namespace DiagramDesigner.ViewModels
{
    internal partial class HomeViewModel : ViewModelBase
    {
        /// <summary>
        /// Diagram items, whether files or links with IsDiagram set, open in a designer tab. Any
        /// other item is handed to the operating system by full path, so its associated application
        /// opens it. Objects of other types are ignored, and any exception, including one from
        /// Process.Start, is swallowed.
        /// </summary>
        public void OpenFileItemProject(object obj)
        {
            try
            {
                if (obj is ProjectFileItem Diagram)
                {
                    if (Diagram.IsDiagram)
                    {
                        AddTabItem(Diagram)
                            ;
                        return;
                    }

                    // UseShellExecute must be true so that a document path, not only an
                    // executable, can be started through its file association.
                    Process.Start(new ProcessStartInfo(Diagram.ThisPath.FullName) { UseShellExecute = true });
                }
                else if (obj is ProjectLinkItem link)
                {
                    if (link.IsDiagram)
                    {
                        AddTabItem(link);
                        return;
                    }

                    Process.Start(new ProcessStartInfo(link.ThisPath.FullName) { UseShellExecute = true });
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// The alternate run command does the same thing as the normal run of the active diagram.
        /// </summary>
        private void SendRunAlternateActiveDiagram()
        {
            SendRunActiveDiagram();
        }

        /// <summary>
        /// Shows the property dialog of the selected project, passing -1 to ShowProjectProperties.
        /// If there is no selected project context, nothing is shown.
        /// </summary>
        private void OnProjectProperties()
        {
            try
            {
                var projectcontext = GetSelectedProjectContext(true);
                projectcontext?.ShowProjectProperties(-1);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Same as OnProjectProperties except that 3 is passed to ShowProjectProperties.
        /// </summary>
        private void OnDebuggingSettings()
        {
            try
            {
                var projectcontext = GetSelectedProjectContext(true);
                projectcontext?.ShowProjectProperties(3);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Handles a package whose local and remote versions differ by adding a bold, dark-blue
        /// entry to the log. The entry's block is the package name. The work is posted to the UI
        /// thread, which owns the log, so the handler can be raised from any thread. The catch only
        /// covers posting the work, because the lambda runs later outside it.
        /// </summary>
        private void CRemotePackages_DifferentVersion(object sender, PackageItem e)
        {
            try
            {
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    // The localized format receives the local version as argument 0 and the remote
                    // version as argument 1.
                    var str = string.Format(Languages.Properties.Resources.DifferentVersionItem, e.LocalVersion,
                        e.RemoteVersion);
                    var logMessage = new LogItem();
                    logMessage.ForegroundColor = Colors.DarkBlue;
                    logMessage.IsBold = true;
                    logMessage.Text = str;
                    logMessage.MessageBlock = e.Name;
                    LogViewModel.AddLog(logMessage);
                });
            }
            catch
            {
                //
            }
        }

        /// <summary>
        /// Only the last extension is replaced, so "D:\W\Flow.v2.x" becomes "D:\W\Flow.v2."
        /// followed by the solution extension. A solution therefore sits beside its project and
        /// shares its base name.
        /// </summary>
        private string GetSolutionPathFromProjectPath(string projectPath)
        {
            return System.IO.Path.ChangeExtension(projectPath, Variables.SolutionExtension);
        }

        /// <summary>
        /// Returns the first free project path in the directory, or "" when the directory is empty.
        /// Invalid filename characters are stripped first, and an empty result falls back to the
        /// localized new-project name. A name counts as taken if either the project file or the
        /// solution file with that base name exists, because the solution path is later derived
        /// from the project path. For example, if "Flow" with the solution extension exists, the
        /// result is "Flow 2" with the project extension. The loop has no upper bound.
        /// </summary>
        internal static string GetUniqueProjectPathInDirectory(string directoryPath, string preferredBaseName)
        {
            if (directoryPath.IsEmpty())
                return "";

            var baseName = ClassSystem.RemoveInvalidFilenameCharacters(preferredBaseName).Trim();
            if (baseName.IsEmpty())
                baseName = Languages.Properties.Resources.NewProject;

            // Index 1 uses the bare name; later candidates append a space and the index.
            var index = 1;
            while (true)
            {
                var folderBaseName = index == 1 ? baseName : $"{baseName} {index}";
                var candidateProjectPath = System.IO.Path.Combine(directoryPath, folderBaseName + "." + Variables.ProjectExtension);
                var candidateSolutionPath = System.IO.Path.Combine(directoryPath, folderBaseName + "." + Variables.SolutionExtension);
                if (!System.IO.File.Exists(candidateProjectPath) && !System.IO.File.Exists(candidateSolutionPath))
                    return candidateProjectPath;

                index++;
            }
        }

        /// <summary>
        /// Copies the in-memory recent list into the settings array and saves it, so each change is
        /// persisted immediately.
        /// </summary>
        private void SyncRecentSolutions()
        {
            Settings.Instance.LastTenProjects = LastTenProjects.ToArray();
            Settings.Instance.Save();
        }

        internal void AddRecentSolution(string solutionPath)
        {
            // An empty path is never recorded.
            if (solutionPath.IsEmpty())
                return;

            LastTenProjects.AddRemove(solutionPath);
            SyncRecentSolutions();
        }

        internal void RemoveRecentSolution(string solutionPath)
        {
            if (solutionPath.IsEmpty())
                return;

            // Returns without writing settings when the path is not in the list.
            if (!LastTenProjects.Contains(solutionPath))
                return;

            LastTenProjects.Remove(solutionPath);
            SyncRecentSolutions();
        }

        /// <summary>
        /// Shows the create-project dialog modally. Only a true result queues
        /// CreateSolutionWithIndex on the UI thread at Render priority; the queued call is not
        /// awaited.
        /// </summary>
        public async void NewSolution()
        {
            try
            {
                var createProjectWindow = new CreateProjectWindow();

                if (await createProjectWindow.ShowDialog<bool>(App.ThisMainWindow)) //проект создался
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        CreateSolutionWithIndex(createProjectWindow.FullPathProject,
                            createProjectWindow.CreateWithIndex);
                    }, DispatcherPriority.Render);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Requires CloseAll to succeed first; a false result aborts with nothing created. Choice 2
        /// copies the frameworks and then opens the chosen path directly. Any other choice stores
        /// the solution path derived from the project path, then creates and saves the project.
        /// </summary>
        private async void CreateSolutionWithIndex(string fullPathProject, int createWithIndex)
        {
            try
            {
                if (fullPathProject.IsEmpty())
                    return;

                if (!await CloseAll())
                    return;
                if (createWithIndex == 2)
                {
                    CopyFrameworks(fullPathProject);
                    OpenFromFileName(fullPathProject);
                    return;
                }

                // Set before CreateProjectAndSave so the derived solution path is already in place
                // during that call.
                CreateSolution_FullPathSolution = GetSolutionPathFromProjectPath(fullPathProject);
                CreateProjectAndSave(fullPathProject);
            }
            catch
            {
                // ignored
            }
        }
 
/// <summary>
/// Lets the user pick one solution file, starting in the last used directory, with an all-files
/// filter as an alternative. A cancelled picker returns an empty list, and the method then does
/// nothing.
/// </summary>
internal async void OpenSolution()
{
    var supportedExtension = Variables.SolutionExtension;
    var storageProvider = App.ThisMainWindow.StorageProvider;
    var result = await storageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
    {
        Title = Languages.Properties.Resources.Open,
        AllowMultiple = false,
        SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
        FileTypeFilter = new FilePickerFileType[]
        {
            new(Languages.Properties.Resources.SolutionFiles) { Patterns = ["*." + supportedExtension], MimeTypes = ["*/*"] },
            new(Languages.Properties.Resources.AllFiles) { Patterns = ["*.*"], MimeTypes = ["*/*"] }
        }
    });

    if (result.Count == 0)
        return;

    // Only the first result is used, since multiple selection is off.
    var fileName = result[0].GetPath();
    OpenFromFileName(fileName);
}
 
        /// <summary>
        /// The argument is turned into text by interpolation, so null becomes "" and ends in the
        /// file-not-found message. Loading is queued at Background priority and this method returns
        /// at once.
        /// </summary>
        internal void OpenSolution(object path)
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                PrivateOpenSolution($"{path}");
            }, DispatcherPriority.Background);
            
        }
 
/// <summary>
/// Loads a solution file and shows its tabs. Caches and navigation are cleared before the existence
/// check, so a missing file still clears them. The previous directory is updated before CloseAll,
/// so a cancelled close still remembers the folder. The path is added to the recent list only when
/// every step succeeds. Any exception is shown with the file-not-found title.
/// </summary>
private async void PrivateOpenSolution(string path)
{
    try
    {
        IsOpenProject = true; // в файлах не сбрасываем
        FindBlockCache.Clear();
        ClearNavigation();

        if (!File.Exists(path))
        {
            await MessageBox.MessageError(path, Languages.Properties.Resources.FileNotFound);
            return;
        }

        Settings.Instance.PreviousDirectory = Path.GetDirectoryName(path);

        if (!await CloseAll())
            return;

        Solution.LoadFromFile(path);

        // The solution's active project is used if set; otherwise the first loaded project; if
        // there is none, an empty ProjectViewModel, so SetLegacyProject never receives null.
        var activeProject = Solution.ActiveProject
            ?? Solution.ProjectItems.Select(item => item.Project).FirstOrDefault(project => project != null)
            ?? new ProjectViewModel();

        SetLegacyProject(activeProject);

        await OpenTabsForSolution();

        AddRecentSolution(path);
    }
    catch (Exception exception)
    {
        await MessageBox.MessageError(exception.Message, Languages.Properties.Resources.FileNotFound);
    }
    finally
    {
        // Reset in finally so the flag is cleared after success, early return or failure.
        IsOpenProject = false;
    }
}
 
        /// <summary>
        /// Wraps a standalone project in a new solution beside it. For example, "D:\P\Flow" with
        /// the project extension gets "D:\P\Flow" with the solution extension. The project is
        /// attached and made the legacy project before FromFile loads it. It is then added, and the
        /// solution is saved before tabs open and the path is recorded as recent.
        /// </summary>
        private async Task OpenProjectAsWrappedSolution(string projectPath)
        {
            Solution.Create(GetSolutionPathFromProjectPath(projectPath));

            var project = new ProjectViewModel();
            project.AttachToProject(project);
            SetLegacyProject(project);

            project.FromFile(projectPath);
            Solution.AddProject(project, true);
            Solution.Save();

            await OpenTabsForSolution();
            AddRecentSolution(Solution.SolutionFile.FullName);
        }
 
        /// <summary>
        /// For each project, opens its main diagram unpinned, then each diagram marked Showing with
        /// its own Pinned state. The tab to select is the first tab opened for the active project,
        /// which is the main diagram when one exists. Otherwise it is the first diagram tab in the
        /// whole list. With no tabs, nothing is selected, but listeners are still notified.
        /// </summary>
        private async Task OpenTabsForSolution()
        {
            TabItem selectedTab = null;
            foreach (ProjectViewModel project in GetAllProjects())
            {
                if (project == null)
                    continue;

                var mainDiagram = project.MainDiagram;
                if (mainDiagram != null)
                {
                    var tabMain = await AddTabItem(mainDiagram, false);
                    if (selectedTab == null && ReferenceEquals(Solution.ActiveProject, project))
                        selectedTab = tabMain;
                }

                foreach (var diagramItem in project.Diagrams)
                {
                    if (!diagramItem.Showing)
                        continue;

                    var tabDiagram = await AddTabItem(diagramItem.Diagram, diagramItem.Pinned);
                    if (selectedTab == null && ReferenceEquals(Solution.ActiveProject, project))
                        selectedTab = tabDiagram;
                }
            }

            if (selectedTab == null)
                selectedTab = TabItemList.FirstOrDefault(tab => tab.IsDiagram);

            if (selectedTab != null)
            {
                SelectedTabIndex = TabItemList.IndexOf(selectedTab);
                AddNavigation(selectedTab);
            }

            NotifySolutionStateChanged();
        }
 
        /// <summary>
        /// Requires an open solution. The answer Yes creates a new project, No adds an existing
        /// one, and Cancel does nothing.
        /// </summary>
        internal async void AddProjectToSolution()
        {
            if (Solution?.SolutionFile == null)
            {
                await MessageBox.MessageInformation(Languages.Properties.Resources.OpenOrCreateSolutionFirstMessage, null);
                return;
            }

            var result = await MessageBox.MessageQuestionCancel(
                Languages.Properties.Resources.AddProjectToSolutionChoiceMessage,
                Languages.Properties.Resources.AddProjectToSolutionChoiceTitle);

            if (result == ButtonResult.Yes)
            {
                await AddNewProjectToSolution();
            }
            else if (result == ButtonResult.No)
            {
                await AddExistingProjectToSolution();
            }
        }
 
/// <summary>
/// Lets the user pick a project file. A project already in the solution is only selected, never
/// added twice. A new one is loaded and joined to the open solution by passing its path explicitly
/// rather than deriving one from the project path. If loading leaves ProjectFile null,
/// EnsureProjectInSolution returns without adding anything.
/// </summary>
private async Task AddExistingProjectToSolution()
{
    var supportedExtension = Variables.ProjectExtension;
    var storageProvider = App.ThisMainWindow.StorageProvider;
    var result = await storageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
    {
        Title = Languages.Properties.Resources.AddProjectToSolutionMenu,
        AllowMultiple = false,
        SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
        FileTypeFilter = new FilePickerFileType[]
        {
            new(Languages.Properties.Resources.ProjectFiles) { Patterns = ["*." + supportedExtension], MimeTypes = ["*/*"] },
            new(Languages.Properties.Resources.AllFiles) { Patterns = ["*.*"], MimeTypes = ["*/*"] }
        }
    });

    if (result.Count == 0)
        return;

    var filename = result[0].GetPath();
    Settings.Instance.PreviousDirectory = Path.GetDirectoryName(filename);

    if (Solution.ContainsProjectPath(filename))
    {
        var existingItem = Solution.GetProjectItemByPath(filename);
        if (existingItem != null)
            Solution.SetSelectedItem(existingItem);
        return;
    }

    var project = new ProjectViewModel();
    project.AttachToProject(project);
    SetLegacyProject(project);

    project.FromFile(filename);
    EnsureProjectInSolution(project, project.ProjectFile?.FullName, Solution?.SolutionFile?.FullName);
}
 
        /// <summary>
        /// A cancelled dialog or an empty path does nothing; otherwise the dialog's creation choice
        /// is passed on.
        /// </summary>
        private async Task AddNewProjectToSolution()
        {
            var createProjectWindow = new CreateProjectWindow();

            if (!await createProjectWindow.ShowDialog<bool>(App.ThisMainWindow))
                return;

            if (createProjectWindow.FullPathProject.IsEmpty())
                return;

            await CreateAndAddNewProjectToSolution(createProjectWindow.FullPathProject, createProjectWindow.CreateWithIndex);
        }
 
        /// <summary>
        /// Choice 2 copies the frameworks and loads the existing file at the path as a project. Any
        /// other choice builds a project from scratch. That means creating its directory, which is
        /// a no-op if it exists, copying the default diagram under a generated name, registering it
        /// as the main file item, opening its tab and saving. The project joins the solution only
        /// if the save reports success. Exceptions are swallowed.
        /// </summary>
        private async Task CreateAndAddNewProjectToSolution(string fullPathProject, int createWithIndex)
        {
            try
            {
                if (fullPathProject.IsEmpty())
                    return;

                if (createWithIndex == 2)
                {
                    CopyFrameworks(fullPathProject);
                    var project = new ProjectViewModel();
                    project.AttachToProject(project);
                    SetLegacyProject(project);

                    project.FromFile(fullPathProject);
                    EnsureProjectInSolution(project, project.ProjectFile?.FullName, Solution?.SolutionFile?.FullName);
                    return;
                }

                var projectModel = new ProjectViewModel();
                projectModel.AttachToProject(projectModel);
                SetLegacyProject(projectModel);

                projectModel.ProjectFile = new FileInfo(fullPathProject);
                projectModel.Header = projectModel.ProjectFile.Name;
                projectModel.Instance.SetData(null, projectModel.ProjectFile.DirectoryName);
                Directory.CreateDirectory(projectModel.ProjectFile.DirectoryName);

                var diagramName = projectModel.GenerateNameDiagram();
                var defaultPath = Path.Combine(projectModel.ProjectFile.DirectoryName, diagramName + "." + Variables.DiagramExtension);

                // Overwrite is true, so an existing file with the generated diagram name is
                // replaced by the default template.
                File.Copy(GetDefaultDiagram(), defaultPath, true);

                var mainDiagramItem = projectModel.AddFileItem(null, defaultPath);

                // These are stored before saving so the paths of the project being created and its
                // main diagram are available while the project is saved, and cleared after it.
                CreateProject_FullPathProject = fullPathProject;
                CreateProject_FullPathDiagram = defaultPath;

                await AddTabItem(mainDiagramItem.Diagram, mainDiagramItem.Pinned);

                var saved = await SaveProject(projectModel);
                // Cleared whether or not the save succeeded, so the paths do not leak into a later
                // save.
                CreateProject_FullPathProject = CreateProject_FullPathDiagram = "";
                if (!saved)
                    return;

                EnsureProjectInSolution(projectModel, fullPathProject, Solution?.SolutionFile?.FullName);
            }
            catch
            {
                // ignored
            }
        }
 
/// <summary>
/// Accepts either a SolutionProjectItem or any value whose text is a project path in the solution.
/// Outside stop mode, the currently selected project cannot be removed. After confirmation, the
/// project's tabs are closed, then the project itself. Any refusal aborts before the solution
/// changes. An item with no loaded project skips the closing steps.
/// </summary>
internal async void RemoveProjectFromSolution(object item)
{
    try
    {
        var projectItem = item as SolutionProjectItem ?? Solution.GetProjectItemByPath($"{item}");
        if (projectItem == null)
            return;

        if (!Variables.IsStopMode && projectItem.Project != null && ReferenceEquals(projectItem.Project, GetSelectedProjectContext(false)))
        {
            await MessageBox.MessageInformation(Languages.Properties.Resources.StopExecutionBeforeRemovingProjectFromSolutionMessage, null);
            return;
        }

        if (await MessageBox.MessageQuestion(App.ThisMainWindow, Languages.Properties.Resources.RemoveProjectFromSolutionQuestion, null) != ButtonResult.Yes)
            return;

        if (projectItem.Project != null)
        {
            if (!await CloseProjectTabs(projectItem.Project))
                return;

            if (!await projectItem.Project.Close())
                return;
        }

        Solution.RemoveProject(projectItem);
        Solution.Save();
        NotifySolutionStateChanged();
    }
    catch
    {
        // ignored
    }
}
 
        /// <summary>
        /// Closes the project's tabs one by one and stops at the first tab that refuses to close;
        /// tabs closed before it stay closed.
        /// </summary>
        private async Task<bool> CloseProjectTabs(ProjectViewModel project)
        {
            foreach (var tab in GetProjectTabs(project))
            {
                if (!await CloseTabItem(tab, true))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// ToArray takes a snapshot, so callers can close tabs while iterating without walking the
        /// live TabItemList.
        /// </summary>
        private TabItem[] GetProjectTabs(ProjectViewModel project)
        {
            if (project == null)
                return Array.Empty<TabItem>();

            return TabItemList
                .Where(tab => IsProjectTab(tab, project))
                .ToArray();
        }

        /// <summary>
        /// A tab belongs to the project if the tab or its content names the project as owner, or if
        /// the project contains the tab's diagram. A null tab or project never matches.
        /// </summary>
        private static bool IsProjectTab(TabItem tab, ProjectViewModel project)
        {
            if (tab == null || project == null)
                return false;

            if (ReferenceEquals(tab.OwnerProject, project) || ReferenceEquals(tab.Content?.OwnerProject, project))
                return true;

            return tab.Content != null && project.ContainsDiagram(tab.Content);
        }
 
        /// <summary>
        /// Saves every diagram of the project, then any owned tab whose content is changed or
        /// marked for a forced save. The first failure returns false before project.Save runs.
        /// After saving, true is returned only if the project is not empty.
        /// </summary>
        private async Task<bool> SaveProject(ProjectViewModel project)
        {
            if (project == null)
                return false;

            foreach (var fileItem in project.Diagrams)
            {
                if (!await SaveDiagram(fileItem.Diagram, project))
                    return false;
            }

            foreach (var tab in TabItemList.Where(tab => ReferenceEquals(tab.OwnerProject, project)))
            {
                var forceSave = tab.Content.IsChanged || tab.Content.SaveForced;
                if (forceSave && !await SaveDiagram(tab.Content, project))
                    return false;
            }

            await project.Save();
            return !project.IsEmptyProject;
        }
 
        /// <summary>
        /// Returns the first project holding a folder, file or link item at the path, checking them
        /// in that order; returns null when none does.
        /// </summary>
        internal ProjectViewModel FindProjectByItemPath(string fullPath)
        {
            foreach (var project in GetAllProjects())
            {
                if (project == null)
                    continue;

                if (project.GetFolderItem(fullPath) != null || project.GetFileItem(fullPath) != null ||
                    project.GetLinkItem(fullPath) != null)
                    return project;
            }

            return null;
        }
 
        /// <summary>
        /// Uses the current _project and lets the solution path be derived from the project path.
        /// </summary>
        internal void EnsureCurrentProjectInSolution(string projectPath)
        {
            EnsureProjectInSolution(_project, projectPath);
        }

        /// <summary>
        /// Does nothing for a null project or an empty path. When a different solution, compared
        /// ignoring case, or none is open, Solution.Create runs at the target path. For example,
        /// with nothing open, "D:\W\Flow" with the project extension creates "D:\W\Flow" with the
        /// solution extension. A project already in the solution is only selected. The solution is
        /// then saved, recorded as recent, and listeners are notified.
        /// </summary>
        internal void EnsureProjectInSolution(ProjectViewModel project, string projectPath, string solutionPath = null)
        {
            if (project == null || projectPath.IsEmpty())
                return;

            solutionPath ??= GetSolutionPathFromProjectPath(projectPath);
            if (solutionPath.IsEmpty())
                return;

            if (Solution.SolutionFile == null ||
                !string.Equals(Solution.SolutionFile.FullName, solutionPath, StringComparison.OrdinalIgnoreCase))
                Solution.Create(solutionPath);

            // An existing ProjectFile is kept; the path argument only fills it when it is null.
            project.ProjectFile ??= new FileInfo(projectPath);

            if (!Solution.ContainsProjectPath(project.ProjectFile.FullName))
            {
                project.AttachToProject(project);

                Solution.AddProject(project, true);
            }
            else
            {
                var existingItem = Solution.GetProjectItemByPath(project.ProjectFile.FullName);
                if (existingItem != null)
                    Solution.SetSelectedItem(existingItem);
            }

            SetLegacyProject(project);
            Solution.Save();
            AddRecentSolution(Solution.SolutionFile.FullName);
            NotifySolutionStateChanged();
        }

        /// <summary>
        /// Requires an open solution before showing the project picker.
        /// </summary>
        internal async void AddExistingProjectToCurrentSolution()
        {
            if (Solution?.SolutionFile == null)
            {
                await MessageBox.MessageInformation(Languages.Properties.Resources.OpenOrCreateSolutionFirstMessage, null);
                return;
            }

            if (Solution?.SolutionFile == null)
            {
                await MessageBox.MessageInformation(Languages.Properties.Resources.OpenOrCreateSolutionFirstMessage, null);
                return;
            }

            await AddExistingProjectToSolution();
        }

        /// <summary>
        /// Creates a project without a dialog, under the first free new-project name in the
        /// solution's directory. It passes choice 1, so a project is built from scratch and never
        /// loaded from an existing file.
        /// </summary>
        internal async Task CreateEmptyProjectInCurrentSolution()
        {
            if (Solution?.SolutionFile == null)
            {
                await MessageBox.MessageInformation(Languages.Properties.Resources.OpenOrCreateSolutionFirstMessage, null);
                return;
            }

            var projectPath = GetNewProjectPathInCurrentSolution();
            if (projectPath.IsEmpty())
            {
                await MessageBox.MessageError(Languages.Properties.Resources.UnablePreparePathForNewProjectMessage, null);
                return;
            }

            await CreateAndAddNewProjectToSolution(projectPath, 1);
        }

        /// <summary>
        /// Returns "" when the solution has no directory. For example, if "New Project" already
        /// exists there, the result is "New Project 2" with the project extension.
        /// </summary>
        private string GetNewProjectPathInCurrentSolution()
        {
            var solutionDirectory = Solution?.SolutionFile?.DirectoryName;
            if (solutionDirectory.IsEmpty())
                return "";

            return GetUniqueProjectPathInDirectory(solutionDirectory, Languages.Properties.Resources.NewProject);
        }

        /// <summary>
        /// Shows the create-project dialog but always passes choice 1, so the dialog's
        /// CreateWithIndex value is not used here.
        /// </summary>
        internal async Task CreateProjectInCurrentSolution()
        {
            if (Solution?.SolutionFile == null)
            {
                await MessageBox.MessageInformation(Languages.Properties.Resources.OpenOrCreateSolutionFirstMessage, null);
                return;
            }

            if (Solution?.SolutionFile == null)
            {
                await MessageBox.MessageInformation(Languages.Properties.Resources.OpenOrCreateSolutionFirstMessage, null);
                return;
            }

            var createProjectWindow = new CreateProjectWindow();

            if (!await createProjectWindow.ShowDialog<bool>(App.ThisMainWindow))
                return;

            if (createProjectWindow.FullPathProject.IsEmpty())
                return;

            await CreateAndAddNewProjectToSolution(createProjectWindow.FullPathProject, 1);
        }
    }
}
