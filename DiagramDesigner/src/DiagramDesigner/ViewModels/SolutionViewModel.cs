/*
 * Keeps the in-memory state of one solution: the ordered project entries, the active project, the
 * selected tree node and the backing solution file. Root is the single tree node the view binds to
 * through RootItems. LoadFromFile and Save convert between that state and a SolutionObject
 * serialized as JSON, with project paths stored relative to the solution file's folder via
 * ToRelativePath and ToAbsolutePath. Project lookups compare normalized full paths ignoring case,
 * which keeps one path from being listed twice. Tree context-menu commands find the owning project
 * of the clicked node, fall back to ActiveProject, and pass a normalized node on to that project's
 * own handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using DiagramDesigner.Models;
using Newtonsoft.Json;
using MVVM_Framework;
using ReactiveUI;
using System.IO;
using System.Windows.Input;
using DiagramDesigner.Services;
using Avalonia.Controls;
using System.Linq;
using MsBox.Avalonia.Dto;
using MsBox.Avalonia.Models;
using MsBox.Avalonia.Enums;

namespace DiagramDesigner.ViewModels
{
    class SolutionViewModel : ViewModelBase
    {
        /// <summary>
        /// Null means no solution file is open; Save then does nothing and paths are not made
        /// relative.
        /// </summary>
        private FileInfo _solutionFile;
        /// <summary>
        /// Entries in solution order; besides loaded projects, it can hold entries built from a
        /// path alone for project files that did not exist at load time.
        /// </summary>
        public ObservableCollection<SolutionProjectItem> ProjectItems { get; } = new ObservableCollection<SolutionProjectItem>();
        /// <summary>
        /// Holds only Root, giving the tree a collection of top-level nodes.
        /// </summary>
        public ObservableCollection<Models.TreeViewItem> RootItems { get; } = new ObservableCollection<Models.TreeViewItem>();

        public SolutionViewModel()
        {
            // Root is created once and is never replaced; Clear resets its state instead.
            Root = new SolutionRootItem(this);
            RootItems.Add(Root);

            AddProjectCommand = ReactiveCommand.Create(AddProjectToSolution);
            // Passes the raw parameter to the main model without resolving a project; nothing
            // happens while App.MainModel is null.
            RemoveProjectCommand = ReactiveCommand.Create<object>(item => App.MainModel?.RemoveProjectFromSolution(item));
            FileSetMainCommand = ReactiveCommand.Create<object>(OnFileSetMain);
            FileAddProjectCommand = ReactiveCommand.Create<object>(OnFileAddProject);
            FolderAddNewCommand = ReactiveCommand.Create<object>(OnFolderAddNew);
            FolderNewFolderCommand = ReactiveCommand.Create<object>(OnFolderNewFolder);
            ItemCutCommand = ReactiveCommand.Create<object>(OnItemCut);
            ItemCopyCommand = ReactiveCommand.Create<object>(OnItemCopy);
            ItemPasteCommand = ReactiveCommand.Create<object>(OnItemPaste);
            ItemDeleteCommand = ReactiveCommand.Create<object>(OnItemDelete);
            ItemRenameCommand = ReactiveCommand.Create<object>(OnItemRename);
        }

        public FileInfo SolutionFile
        {
            get { return _solutionFile; }
            set { this.SetProperty(ref _solutionFile, value); }
        }

        /// <summary>
        /// Starts as the localized default title, which Clear restores.
        /// </summary>
        private string _header = Languages.Properties.Resources.Solution;
        public string Header
        {
            get { return _header; }
            set
            {
                // Root is refreshed only when SetProperty reports a real change, so the tree
                // header follows Header.
                if (this.SetProperty(ref _header, value))
                    Root.Refresh();
            }
        }

        public SolutionRootItem Root { get; }

        private ProjectViewModel _activeProject;
        public ProjectViewModel ActiveProject
        {
            get
            {
                return _activeProject;
            }
            set
            {
                // The main model is notified only on an actual change, including a change to null.
                if (this.SetProperty(ref _activeProject, value))
                {
                    App.MainModel?.NotifySolutionStateChanged();
                }
            }
        }

        private object _selectedItem;
        public object SelectedItem
        {
            get { return _selectedItem; }
            set { this.SetProperty(ref _selectedItem, value); }
        }

        public ICommand AddProjectCommand { get; }
        public ICommand RemoveProjectCommand { get; }
        public ICommand FileSetMainCommand { get; }
        public ICommand FileAddProjectCommand { get; }
        public ICommand FolderAddNewCommand { get; }
        public ICommand FolderNewFolderCommand { get; }
        public ICommand ItemCutCommand { get; }
        public ICommand ItemCopyCommand { get; }
        public ICommand ItemPasteCommand { get; }
        public ICommand ItemDeleteCommand { get; }
        public ICommand ItemRenameCommand { get; }

        /// <summary>
        /// Items are cleared first so the final Root.Refresh sees an empty solution; setting
        /// ActiveProject to null notifies the main model only if a project was active.
        /// </summary>
        public void Clear()
        {
            ProjectItems.Clear();
            SolutionFile = null;
            Header = Languages.Properties.Resources.Solution;
            SelectedItem = Root;
            ActiveProject = null;
            Root.IsExpanded = true;
            Root.Refresh();
        }

        public void SetSelectedItem(object item)
        {
            SelectedItem = item;
        }

        /// <summary>
        /// Nothing is written here; the file appears on disk at the next Save, because SolutionFile
        /// is now set.
        /// </summary>
        public void Create(string solutionPath)
        {
            Clear();
            SolutionFile = new FileInfo(solutionPath);
            Header = Path.GetFileNameWithoutExtension(solutionPath);
            Root.Refresh();
        }

        /// <summary>
        /// Clear runs first so no entry from the previous solution survives. SolutionFile is set
        /// before the loop because ToAbsolutePath resolves relative entries against its folder. For
        /// example, a solution in C:\work with RelativePath "proj\p.json" opens
        /// C:\work\proj\p.json.
        /// </summary>
        public void LoadFromFile(string fileName)
        {
            Clear();
            // A file that deserializes to null is treated as an empty solution.
            SolutionObject solutionObject = JsonConvert.DeserializeObject<SolutionObject>(File.ReadAllText(fileName)) ?? new SolutionObject();
            SolutionFile = new FileInfo(fileName);
            Header = Path.GetFileNameWithoutExtension(fileName);

            // A JSON file without a project list still loads, with no entries.
            solutionObject.Projects ??= new System.Collections.Generic.List<SolutionProjectObject>();
            foreach (var solutionProject in solutionObject.Projects)
            {
                string absolutePath = ToAbsolutePath(solutionProject.RelativePath);
                if (File.Exists(absolutePath))
                {
                    ProjectViewModel project = new ProjectViewModel();
                    project.AttachToProject(project);
                    project.FromFile(absolutePath);
                    // makeActive is false so loading does not switch the active project; the
                    // stored active project is restored after the loop.
                    AddProject(project, false);
                }
                else
                {
                    // A missing file keeps a placeholder entry, so it stays listed and is written
                    // back by Save.
                    AddMissingProject(absolutePath);
                }
            }

            ProjectViewModel activeProject = null;
            if (!string.IsNullOrWhiteSpace(solutionObject.ActiveProjectRelativePath))
            {
                string absolutePath = ToAbsolutePath(solutionObject.ActiveProjectRelativePath);
                // Resolves to null when the stored path matches no entry.
                activeProject = GetProjectItemByPath(absolutePath)?.Project;
            }

            // Assigned even when null, so a stale active project cannot remain.
            ActiveProject = activeProject;
            Root.Refresh();
        }

        /// <summary>
        /// Without a solution file, Save returns silently.
        /// </summary>
        public void Save()
        {
            if (SolutionFile == null)
                return;

            // An empty string is stored when no project is active or it has no file.
            SolutionObject solutionObject = new SolutionObject()
            {
                ActiveProjectRelativePath = ActiveProject?.ProjectFile == null ? "" : ToRelativePath(ActiveProject.ProjectFile.FullName)
            };

            foreach (SolutionProjectItem item in ProjectItems)
            {
                // Entries with a blank path are skipped; placeholders for missing files still have
                // a path and are saved.
                if (string.IsNullOrWhiteSpace(item.ProjectPath))
                    continue;

                solutionObject.Projects.Add(new SolutionProjectObject()
                {
                    RelativePath = ToRelativePath(item.ProjectPath)
                });
            }

            string json = JsonConvert.SerializeObject(solutionObject, Formatting.Indented);
            // UTF8Encoding(true) writes a byte order mark at the start of the file.
            File.WriteAllText(SolutionFile.FullName, json, new UTF8Encoding(true));
        }

        /// <summary>
        /// Both sides pass through Path.GetFullPath and are compared ignoring case, so
        /// "proj\..\proj\p.json" and "PROJ\p.json" match; relative inputs resolve against the
        /// process's current directory.
        /// </summary>
        public bool ContainsProjectPath(string projectPath)
        {
            string normalizedPath = Path.GetFullPath(projectPath);
            return ProjectItems.Any(item => !string.IsNullOrWhiteSpace(item.ProjectPath) &&
                                            string.Equals(Path.GetFullPath(item.ProjectPath), normalizedPath, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Ignores a null project or one without a file. On a duplicate path the existing entry is
        /// kept and, if requested, made active; the passed instance is not added.
        /// </summary>
        public void AddProject(ProjectViewModel project, bool makeActive = true)
        {
            if (project?.ProjectFile == null)
                return;

            if (ContainsProjectPath(project.ProjectFile.FullName))
            {
                if (makeActive)
                    ActiveProject = GetProjectItemByPath(project.ProjectFile.FullName)?.Project;
                return;
            }

            project.AttachToProject(project);
            SolutionProjectItem item = new SolutionProjectItem(project) 
            { 
                IsExpanded = true 
            };
            ProjectItems.Add(item);

            if (makeActive)
            {
                ActiveProject = project;
                // Selection moves to the new entry only when it is also made active.
                SelectedItem = item;
            }

            Root.Refresh();
        }

        /// <summary>
        /// A path already listed, as either a loaded or a missing project, is ignored.
        /// </summary>
        public void AddMissingProject(string missingPath)
        {
            if (ContainsProjectPath(missingPath))
                return;

            ProjectItems.Add(new SolutionProjectItem(missingPath));
            Root.Refresh();
        }

        /// <summary>
        /// Removing the active project clears ActiveProject, and a removed selected entry hands the
        /// selection back to Root.
        /// </summary>
        public void RemoveProject(SolutionProjectItem item)
        {
            if (item == null)
                return;

            ProjectItems.Remove(item);
            if (ActiveProject == item.Project)
                ActiveProject = null;
            if (SelectedItem == item)
                SelectedItem = Root;
            Root.Refresh();
        }

        /// <summary>
        /// Uses the same normalization as ContainsProjectPath and returns the first match, or null
        /// for a blank path.
        /// </summary>
        public SolutionProjectItem GetProjectItemByPath(string projectPath)
        {
            if (string.IsNullOrWhiteSpace(projectPath))
                return null;

            string normalizedPath = Path.GetFullPath(projectPath);
            return ProjectItems.FirstOrDefault(item => !string.IsNullOrWhiteSpace(item.ProjectPath) &&
                                                      string.Equals(Path.GetFullPath(item.ProjectPath), normalizedPath, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Maps each project-tree node type to its project; Root, null and other types give null.
        /// </summary>
        public ProjectViewModel GetProjectByItem(object item)
        {
            return item switch
            {
                SolutionProjectItem projectItem => projectItem.Project,
                ProjectFolderItem folderItem => folderItem.OwnerProject,
                ProjectFileItem fileItem => fileItem.OwnerProject,
                ProjectLinkItem linkItem => linkItem.OwnerProject,
                ReferencesFolder folderItem => folderItem.OwnerProject,
                ReferencesItem fileItem => fileItem.OwnerProject,
                _ => null
            };
        }

        private void AddProjectToSolution()
        {
            App.MainModel?.AddExistingProjectToCurrentSolution();
        }

        /// <summary>
        /// Saves right away so the new active project is stored in the solution file; without a
        /// file, Save does nothing.
        /// </summary>
        public void SetActiveProject(object item)
        {
            ProjectViewModel project = GetProjectByItem(item);
            if (project == null)
                return;

            SelectedItem = item;
            ActiveProject = project;
            App.MainModel?.SetLegacyProject(project);
            Save();
        }

        private void OnFileSetMain(object item)
        {
            // The same pattern repeats in each forwarding handler: the clicked node's project
            // wins, otherwise the active project; with neither, the command does nothing.
            ProjectViewModel project = GetProjectByItem(item) ?? ActiveProject;
            if (project == null)
                return;
            project.OnFileSetMain(NormalizeItem(item));
        }

        private void OnFileAddProject(object item)
        {
            ProjectViewModel project = GetProjectByItem(item) ?? ActiveProject;
            if (project == null)
                return;
            project.OnFileAddProject(NormalizeItem(item));
        }

        private void OnFolderAddNew(object item)
        {
            ProjectViewModel project = GetProjectByItem(item) ?? ActiveProject;
            if (project == null)
                return;
            project.OnFolderAddNew(NormalizeItem(item));
        }

        private void OnFolderNewFolder(object item)
        {
            ProjectViewModel project = GetProjectByItem(item) ?? ActiveProject;
            if (project == null)
                return;
            project.OnFolderNewFolder(NormalizeItem(item));
        }

        private void OnItemCut(object item)
        {
            ProjectViewModel project = GetProjectByItem(item) ?? ActiveProject;
            if (project == null)
                return;
            project.OnItemCut(NormalizeItem(item));
        }

        private void OnItemCopy(object item)
        {
            ProjectViewModel project = GetProjectByItem(item) ?? ActiveProject;
            if (project == null)
                return;
            project.OnItemCopy(NormalizeItem(item));
        }

        private void OnItemPaste(object item)
        {
            ProjectViewModel project = GetProjectByItem(item) ?? ActiveProject;
            if (project == null)
                return;
            project.OnItemPaste(NormalizeItem(item));
        }

        /// <summary>
        /// A multi-selection holding more than one distinct file goes to the batch dialog. A single
        /// file from a list is unwrapped and handled like a single click. A project entry is
        /// removed from the solution rather than deleted.
        /// </summary>
        private async void OnItemDelete(object item)
        {
            var selectedFiles = GetSelectedFiles(item);
            if (selectedFiles.Count > 1)
            {
                await DeleteSelectedFiles(selectedFiles);
                return;
            }
            if (selectedFiles.Count == 1)
                item = selectedFiles[0];

            if (item is SolutionProjectItem solutionProjectItem)
            {
                App.MainModel?.RemoveProjectFromSolution(solutionProjectItem);
                return;
            }

            ProjectViewModel project = GetProjectByItem(item) ?? ActiveProject;
            if (project == null)
                return;
            project.OnItemDelete(NormalizeItem(item));
        }

        private void OnItemRename(object item)
        {
            ProjectViewModel project = GetProjectByItem(item) ?? ActiveProject;
            if (project == null)
                return;
            project.OnItemRename(NormalizeItem(item));
        }

        /// <summary>
        /// Project entries and Root become the full path of the project instance's file, or "" when
        /// it is unavailable, so project handlers receive a path string; other nodes pass through
        /// unchanged.
        /// </summary>
        private object NormalizeItem(object item)
        {
            if (item is SolutionProjectItem solutionProjectItem)
                return solutionProjectItem.Project?.Instance?.ThisPath?.FullName ?? "";
            if (item is SolutionRootItem)
                return ActiveProject?.Instance?.ThisPath?.FullName ?? "";
            return item;
        }

        /// <summary>
        /// Only a list parameter counts as a multi-selection. It keeps file nodes that have an
        /// owner project and a path and are in the project, then removes duplicates by path
        /// ignoring case, keeping the first. Example: two nodes for one file plus a folder give a
        /// count of 1.
        /// </summary>
        private List<ProjectFileItem> GetSelectedFiles(object item)
        {
            if (item is not System.Collections.IList items)
                return new List<ProjectFileItem>();

            return items.Cast<object>()
                        .OfType<ProjectFileItem>()
                        .Where(file => file?.OwnerProject != null && file.ThisPath != null && !file.IsNotInProject)
                        .GroupBy(file => file.ThisPath.FullName, StringComparer.OrdinalIgnoreCase)
                        .Select(group => group.First())
                        .ToList();
        }

        /// <summary>
        /// Cancel and any other result stop the deletion. Abort deletes from disk after a backup,
        /// and Ok removes the files only from their projects.
        /// </summary>
        private async Task DeleteSelectedFiles(IReadOnlyCollection<ProjectFileItem> files)
        {
            if (files == null || files.Count <= 1)
                return;

            ProjectItemDeleteWindow window = new ProjectItemDeleteWindow
            {
                LabelText = string.Format(Languages.Properties.Resources.FormProjectItemsDeleteText, files.Count)
            };
            await window.ShowDialog<bool>(App.ThisMainWindow);
            if (window.ThisDialogResult == ButtonResult.Cancel)
                return;

            bool? diskAction = window.ThisDialogResult switch
            {
                ButtonResult.Abort => true,
                ButtonResult.Ok => false,
                _ => null
            };
            if (diskAction == null)
                return;

            // Files are grouped by owner so OnChangeInstance runs once per project, after all of
            // its files are removed.
            foreach (var group in files.GroupBy(file => file.OwnerProject))
            {
                ProjectViewModel project = group.Key;
                if (project == null)
                    continue;

                foreach (ProjectFileItem file in group)
                {
                    // The backup is taken before removal, while the file still exists.
                    if (diskAction == true)
                        project.SaveBackup(file.ThisPath.FullName);
                    project.Instance.RemoveFileItem(file, diskAction == true);
                    App.MainModel?.RemoveTabItem(file);
                }

                project.OnChangeInstance();
            }

            // Selection returns to Root because the removed nodes may have been selected.
            SelectedItem = Root;
        }

        /// <summary>
        /// Without a solution folder or with a blank path, the path comes back unchanged ("" for
        /// null). Example: folder C:\work and C:\work\proj\p.json give "proj\p.json"; a path on
        /// another drive stays absolute.
        /// </summary>
        private string ToRelativePath(string path)
        {
            if (SolutionFile?.DirectoryName == null || string.IsNullOrWhiteSpace(path))
                return path ?? "";
            return Path.GetRelativePath(SolutionFile.DirectoryName, path);
        }

        /// <summary>
        /// A blank path gives "". Rooted paths, and any path when no solution folder exists, are
        /// only normalized. Otherwise, for example, "..\shared\p.json" with folder C:\work\sol
        /// gives C:\work\shared\p.json.
        /// </summary>
        private string ToAbsolutePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return "";
            if (Path.IsPathRooted(path) || SolutionFile?.DirectoryName == null)
                return Path.GetFullPath(path);
            return Path.GetFullPath(Path.Combine(SolutionFile.DirectoryName, path));
        }
    }
}
