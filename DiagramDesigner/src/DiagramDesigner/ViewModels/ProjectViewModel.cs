/*
 * Keeps the state of one open diagram project and carries out every edit a user can make to its
 * tree: adding, moving, copying, renaming and deleting folders, diagram files, links and
 * references. The tree hangs from one root folder item. Each change ends in OnChangeInstance,
 * which links every node back to this project and tells the view to rebuild Children. Cut and copy
 * write a command text to the system clipboard, and OnFolderPaste reads it back and sends it to a
 * handler by its prefix. The project is saved as indented JSON and read back by FromFile, which
 * also accepts an older list-only format. A hash taken after each load or save lets StateChanged
 * report unsaved edits, and Close uses it to ask whether to save.
 */
using Avalonia.Threading;
using static DiagramDesigner.ClassInvokeCode;
using DiagramDesigner.Controls;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.ViewModels;
using DiagramDesigner.Windows;
using MsBox.Avalonia.Enums;
using MVVM_Framework;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DiagramDesigner.ViewModels
{
    internal class ProjectViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts as the localized new-project label. Save and load replace it with the project
        /// file name, and the Header setter copies it onto the root node.
        /// </summary>
        private string _header = Languages.Properties.Resources.NewProject;
        public ReferencesFolder References = new ReferencesFolder();
        public PropertiesObject Properties = new PropertiesObject();
        /// <summary>
        /// Holds only the root folder item. The constructor and Clear both rebuild it with exactly
        /// that one element.
        /// </summary>
        public ObservableCollection<ProjectFolderItem> ProjectFolders = new ObservableCollection<ProjectFolderItem>();
        private ProjectFolderItem _instance;
        private FileInfo _projectfile;
        /// <summary>
        /// The result of CalculateHash taken at construction, after a load, after a save and after
        /// Clear. StateChanged compares the current hash against it.
        /// </summary>
        private int previousHash;
        private bool IsFirstGetMainDiagram = true;

        public event EventHandler<ProjectFolderItem>? StartEditFolderItem;
        public event EventHandler<ProjectFileItem>? StartEditFileItem;
        public event EventHandler<ProjectFolderItem>? SelectFolderItem;
        public event EventHandler<ProjectFileItem>? SelectFileItem;
        public event EventHandler<ProjectLinkItem>? SelectLinkItem;

        public FileInfo? ProjectRobot { get; set; }
        public DirectoryInfo? BackupPath { get; set; }

        public FileInfo? ProjectFile
        {
            get { return _projectfile; }
            set
            {
                // SetProperty returns false when the value does not change, so the backup folder
                // is only worked out when a different file is assigned.
                if (SetProperty(ref _projectfile, value))
                {
                    if (_projectfile is object)
                    {
                        try
                        {
                            // Backups go to a ".backup" folder next to the project file, and
                            // SaveBackup uses that folder for files in the project.
                            BackupPath = new DirectoryInfo(Path.Combine(_projectfile.DirectoryName, ".backup"));
                            if (!BackupPath.Exists)
                            {
                                BackupPath.Create();
                                // DirectoryInfo keeps its state from when it was made, so a new
                                // instance is created after Create before the Hidden flag is added
                                // to its attributes. Any failure is swallowed; SaveBackup creates
                                // the folder again if it is still missing.
                                BackupPath = new DirectoryInfo(BackupPath.FullName);
                                BackupPath.Attributes |= FileAttributes.Hidden;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        public string? Header
        {
            get { return _header; }
            set
            {
                if (SetProperty(ref _header, value))
                {
                    // Keeps the root tree node's caption the same as the header. For example,
                    // loading "Sales.proj" shows "Sales.proj" on the root node.
                    Instance.DisplayName = value;
                }
            }
        }
        public string? HeaderForTitle
        {
            // Drops the extension for the window title, so "Sales.proj" becomes "Sales". An empty
            // header shows the localized no-name label instead.
            get { return _header.IsNotEmpty() ? Path.GetFileNameWithoutExtension(_header) : Languages.Properties.Resources.NoName; }
        }
        public ProjectFolderItem Instance
        {
            get { return _instance; }
        }
        public IList Children
        {
            get
            {
                // A new collection is built on every read: the references node first, then the
                // project folders. Raising PropertyChanged for Children is therefore enough to
                // make the tree fetch a fresh list.
                var treeViewItems = new ObservableCollection<DiagramDesigner.Models.TreeViewItem>();
                treeViewItems.Add(References);
                foreach (var folder in ProjectFolders)
                {
                    treeViewItems.Add(folder);
                }
                return treeViewItems;
            }
        }
        public bool IsEmptyProject
        {
            get
            {
                // A project counts as empty when it has no file yet, or when its only diagram is
                // one that is not part of the project. ToFile uses this to save such loose
                // diagrams first.
                if (ProjectFile is null) return true;
                var diagrams = Diagrams;
                if (diagrams.Length == 1)
                {
                    if (diagrams[0].IsNotInProject) return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Computed on every read, and CalculateHash itself calls OnChangeInstance, so reading this
        /// raises a Children change as a side effect.
        /// </summary>
        public bool StateChanged { get { return previousHash != this.CalculateHash(); } }
        public DiagramViewModel? MainDiagram
        {
            get { return this.GetMainDiagram(); }
        }
        public ProjectFileItem[] Diagrams
        {
            get { return Instance.GetAllDiagram(); }
        }
        public ICommand? FileSetMainCommand { get; }
        public ICommand? FileAddProjectCommand { get; }
        public ICommand? FolderAddNewCommand { get; }
        public ICommand? FolderNewFolderCommand { get; }
        public ICommand? ItemCutCommand { get; }
        public ICommand? ItemCopyCommand { get; }
        public ICommand? ItemPasteCommand { get; }
        public ICommand? ItemDeleteCommand { get; }
        public ICommand? ItemRenameCommand { get; }

        public ProjectViewModel()
        {
            // The root folder has no parent. Files with no folder are added straight to its Files
            // list elsewhere in this class.
            _instance = new ProjectFolderItem(null);
            _instance.IsExpanded = true;
            ProjectFolders.Add(_instance);
            // Owner links are set before the first hash, because CalculateHash walks the folders
            // under the root.
            AttachToProject(this);
            FileSetMainCommand = ReactiveCommand.Create<object?>(OnFileSetMain);
            FileAddProjectCommand = ReactiveCommand.Create<object?>(OnFileAddProject);
            FolderAddNewCommand = ReactiveCommand.Create<object?>(OnFolderAddNew);
            FolderNewFolderCommand = ReactiveCommand.Create<object?>(OnFolderNewFolder);
            ItemCutCommand = ReactiveCommand.Create<object?>(OnItemCut);
            ItemCopyCommand = ReactiveCommand.Create<object?>(OnItemCopy);
            ItemPasteCommand = ReactiveCommand.Create<object?>(OnItemPaste);
            ItemDeleteCommand = ReactiveCommand.Create<object?>(OnItemDelete);
            ItemRenameCommand = ReactiveCommand.Create<object?>(OnItemRename);
            // Takes the starting hash after everything is built, so a fresh project reports no
            // unsaved changes.
            previousHash = this.CalculateHash();
        }
        internal void OnItemCut(object? obj)
        {
            // A folder node is handled by its full path. A file that is not part of the project is
            // ignored, so it can't be put on the clipboard.
            if (obj is ProjectFolderItem folderItem) OnFolderCut(folderItem.ThisPath.FullName);
            if (obj is ProjectFileItem fileItem)
            {
                if (fileItem.IsNotInProject) return;
                OnFileCut(fileItem.ThisPath.FullName);
            }
        }
        internal void OnItemCopy(object? obj)
        {
            if (obj is ProjectFolderItem folderItem) OnFolderCopy(folderItem.ThisPath.FullName);
            if (obj is ProjectFileItem fileItem)
            {
                if (fileItem.IsNotInProject) return;
                OnFileCopy(fileItem.ThisPath.FullName);
            }
        }
        internal void OnItemPaste(object? obj)
        {
            // The paste target can be a folder node or a plain path string. OnFolderPaste falls
            // back to the root when the path is not a folder in this project.
            if (obj is ProjectFolderItem folderItem) OnFolderPaste(folderItem.ThisPath.FullName);
            // the solution tree hands a project's node on as the path of its folder
            if (obj is string path) OnFolderPaste(path);
        }
        public void OnItemDelete(object? obj)
        {
            // Several type tests run in turn, but a node matches only one of them. References are
            // removed by their value, and links go through the same delete dialog as files.
            if (obj is ReferencesItem referencesItem) OnReferenceDelete(referencesItem.ItemValue);
            if (obj is ProjectFolderItem folderItem) OnFolderDelete(folderItem.ThisPath.FullName);
            if (obj is ProjectFileItem fileItem)
            {
                if (fileItem.IsNotInProject) return;
                OnFileDelete(fileItem.ThisPath.FullName);
            }
            if (obj is ProjectLinkItem linkItem) OnFileDelete(linkItem.ThisPath.FullName);
        }
        internal void OnItemRename(object? obj)
        {
            if (obj is ProjectFolderItem folderItem) OnFolderRename(folderItem.ThisPath.FullName);
            if (obj is ProjectFileItem fileItem)
            {
                if (fileItem.IsNotInProject) return;
                OnFileRename(fileItem.ThisPath.FullName);
            }
        }
        internal void OnFileAddProject(object? obj)
        {
            // Command parameters arrive as objects and are turned into strings by interpolation,
            // so null becomes an empty string and is rejected by the next check.
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFileItem fileItem = GetFileItem(_thispath);
            if (fileItem is object)
            {
                // Only a file shown beside the project but not yet part of it can be added. A file
                // already in the project is left alone.
                if (!fileItem.IsNotInProject) return;
                // The file is moved into the root folder, then its folder is expanded and the file
                // is selected so the user can see where it went.
                Instance.MoveFileItem(fileItem, Instance);
                OnChangeInstance();
                fileItem.Folder.IsExpanded = true;
                fileItem.IsSelected = true;
                OnChangeInstance();
            }
            else
            {
                ProjectLinkItem linkItem = GetLinkItem(_thispath);
                if (linkItem is object)
                {
                    // A link is turned into a file item in the link's own folder. If MoveLinkItem
                    // returns null, the tree is still refreshed but nothing is selected.
                    fileItem = Instance.MoveLinkItem(linkItem, linkItem.Folder);
                    if (fileItem is object)
                    {
                        OnChangeInstance();
                        fileItem.Folder.IsExpanded = true;
                        fileItem.IsSelected = true;
                    }
                    OnChangeInstance();
                    return;
                }
            }
        }
        public void OnFolderAddNew(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? folderItem = GetFolderItem(_thispath);
            // A path that is not a folder in this project, such as the project's own node, puts
            // the new diagram in the root folder.
            if (folderItem is null) folderItem = Instance;
            folderItem.IsExpanded = true;
            ProjectFileItem newItem = App.MainModel.NewDiagram(folderItem);
            // Queued on the UI dispatcher at render priority, so it runs after this handler
            // returns and the tree has had time to show the new node before editing starts.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                StartEditFileItem?.Invoke(this, newItem);
            }, DispatcherPriority.Render);
        }
        public void OnFileSetMain(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFileItem fileItem = GetFileItem(_thispath);
            if (fileItem is null) return;
            // Only diagrams that are part of the project can be made main. Other files and loose
            // diagrams are skipped.
            if (fileItem.IsNotInProject) return;
            if (!fileItem.IsDiagram) return;
            // Clears the flag on every diagram first, so this path leaves exactly one main
            // diagram.
            ClearMain();
            fileItem.Main = true;
            OnChangeInstance();
        }
        private void ClearMain()
        {
            foreach (ProjectFileItem item in Diagrams)
                item.Main = false;
        }
        public async void OnFolderAddExists(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? thisFolder = GetFolderItem(_thispath);
            if (thisFolder is null) thisFolder = Instance;
            thisFolder.IsExpanded = true;
            string _ext_diagram = Variables.DiagramExtension;
            var topLevel = App.ThisMainWindow as Avalonia.Controls.TopLevel;
            // Only one file can be picked, filtered by the diagram extension, with an all-files
            // choice as a second filter. The picker opens in the last folder the user chose.
            var files = await topLevel.StorageProvider.OpenFilePickerAsync(new Avalonia.Platform.Storage.FilePickerOpenOptions()
            {
                Title = Languages.Properties.Resources.Open,
                AllowMultiple = false,
                SuggestedStartLocation = Infrastructure.Settings.Instance.PreviousDirectory.ToStorage(),
                FileTypeFilter =
                [
                    new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.DiagramFiles)
                    {
                        Patterns = new[] { "*." + _ext_diagram },
                        MimeTypes = new[] { "*/*" }
                    },
                    new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.AllFiles)
                    {
                        Patterns = new[] { "*.*" },
                        MimeTypes = new[] { "*/*" }
                    }
                ]
            });
            // A cancelled picker returns null or an empty list, and then nothing changes.
            if (files is null) return;
            if (files.Count == 0) return;
            ProjectFileItem fileItem = null;
            foreach (var file in files)
            {
                var f = file.GetPath();
                // Each chosen file's folder is remembered as the start folder for the next picker.
                Settings.Instance.PreviousDirectory = Path.GetDirectoryName(f);
                fileItem = thisFolder.ImportFile(f, true);
            }
            // Only the last imported item is selected, after the tree has been refreshed.
            OnChangeInstance();
            if (fileItem is object)
            {
                fileItem.Folder.IsExpanded = true;
                fileItem.IsSelected = true;
            }
        }
        public void OnFolderNewFolder(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem folderItem = GetFolderItem(_thispath);
            if (folderItem is null) folderItem = Instance;
            folderItem.IsExpanded = true;
            // Picks a name that is free both on disk and among the sibling folders before the
            // folder is added. The new folder then goes straight into rename mode.
            string newfolder = GenerateNameFolder(folderItem);
            ProjectFolderItem newItem = folderItem.AddFolder(newfolder);
            OnChangeInstance();
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                StartEditFolderItem?.Invoke(this, newItem);
            }, DispatcherPriority.Render);
        }
        /// <summary>
        /// Builds "&lt;localized new-folder label&gt; N". N starts at 1 and is raised until no
        /// directory with that name exists next to the project file, and no subfolder of mainFolder
        /// has that name in any letter case.
        /// </summary>
        internal string GenerateNameFolder(ProjectFolderItem mainFolder)
        {
            int _count = 1;
            string _name = $"{Languages.Properties.Resources.NewFolder} {_count}";
            // Имя на диске
            if (ProjectFile is not null)
            {
                string dirName = ProjectFile.DirectoryName;
                string _namePath = Path.Combine(dirName, _name);
                // Disk check. For example, if "… 1" and "… 2" exist in the project folder, the
                // loop ends at "… 3".
                while (Directory.Exists(_namePath))
                {
                    _count++;
                    _name = $"{Languages.Properties.Resources.NewFolder} {_count}";
                    _namePath = Path.Combine(dirName, _name);
                }
            }
            // Имя в проекте
            for (int i = 0; i < mainFolder.Folders.Count; i++)
                if (mainFolder.Folders[i].DisplayName.ToLower() == _name.ToLower())
                {
                    _count++;
                    _name = $"{Languages.Properties.Resources.NewFolder} {_count}";
                    // Setting i to -1 restarts the scan at the first subfolder after each bump. A
                    // later name can then still be caught by an earlier sibling. For example, with
                    // siblings "… 3" and "… 2", the name "… 2" moves to "… 3", which is checked
                    // again from the start and becomes "… 4".
                    i = -1;
                }
            return _name;
        }
        public async void OnFolderAddFolderExists(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? folderItem = GetFolderItem(_thispath);
            if (folderItem is null) folderItem = Instance;
            folderItem.IsExpanded = true;
            var topLevel = App.ThisMainWindow as Avalonia.Controls.TopLevel;
            var folders = await topLevel.StorageProvider.OpenFolderPickerAsync(new Avalonia.Platform.Storage.FolderPickerOpenOptions() { });
            if (folders is null) return;
            if (folders.Count == 0) return;
            var folder = folders[0].GetPath();
            // Imports the picked directory as a new folder under the target, then expands and
            // selects it.
            ProjectFolderItem newItem = folderItem.ImportDirectory(folder, false);
            OnChangeInstance();
            newItem.IsExpanded = true;
            newItem.IsSelected = true;
        }
        public async void OnFolderAddLinkExists(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem thisFolder = GetFolderItem(_thispath);
            if (thisFolder is null) thisFolder = Instance;
            thisFolder.IsExpanded = true;
            string _ext_diagram = Variables.DiagramExtension;
            var topLevel = App.ThisMainWindow as Avalonia.Controls.TopLevel;
            var files = await topLevel.StorageProvider.OpenFilePickerAsync(new Avalonia.Platform.Storage.FilePickerOpenOptions()
            {
                Title = Languages.Properties.Resources.Open,
                AllowMultiple = false,
                SuggestedStartLocation = Infrastructure.Settings.Instance.PreviousDirectory.ToStorage(),
                FileTypeFilter =
                [
                    new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.DiagramFiles)
                    {
                        Patterns = new[] { "*." + _ext_diagram },
                        MimeTypes = new[] { "*/*" }
                    },
                    new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.AllFiles)
                    {
                        Patterns = new[] { "*.*" },
                        MimeTypes = new[] { "*/*" }
                    }
                ]
            });
            if (files is null) return;
            if (files.Count == 0) return;
            ProjectLinkItem fileItem = null;
            foreach (var file in files)
            {
                var f = file.GetPath();
                Settings.Instance.PreviousDirectory = Path.GetDirectoryName(f);
                // Adds the picked file as a link in this folder instead of importing it as a
                // project file. The tree is refreshed before the link is selected.
                fileItem = thisFolder.ImportLink(f);
            }
            OnChangeInstance();
            if (fileItem is object)
            {
                fileItem.Folder.IsExpanded = true;
                fileItem.IsSelected = true;
            }
        }
        public async void OnFolderAddUrlLinkExists(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem thisFolder = GetFolderItem(_thispath);
            if (thisFolder is null) thisFolder = Instance;
            thisFolder.IsExpanded = true;
            var wnd = new AddWebLinkWindow();
            if (await wnd.ShowDialog<bool>(App.ThisMainWindow))
            {
                var _fileName = wnd.FileName;
                // A web link name with no extension gets ".process". For example, "Report" becomes
                // "Report.process", while "Report.txt" is kept as typed.
                if (Path.GetExtension(_fileName) == "") _fileName += ".process";
                ProjectLinkItem fileItem = thisFolder.ImportLink(_fileName, wnd.UrlLink);
                OnChangeInstance();
                if (fileItem is object)
                {
                    fileItem.Folder.IsExpanded = true;
                    fileItem.IsSelected = true;
                }
            }
        }
        public async void OnImportAllFrom(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? thisFolder = GetFolderItem(_thispath);
            if (thisFolder is null)
            {
                // GetFolderItem may not return the root, so the project's own folder path is
                // matched here against the root item.
                if (Instance.ThisPath.FullName == _thispath) thisFolder = Instance;
            }
            if (thisFolder is null) return;
            thisFolder.IsExpanded = true;
            // Предупреждающее сообщение
            if (await MessageBox.MessageQuestion(Languages.Properties.Resources.ProjectImportAllQuestion, Languages.Properties.Resources.ProjectImportAllCaption) == ButtonResult.No) return;
            // Imports the folder's own directory into itself, so files that exist on disk but are
            // missing from the tree are added.
            thisFolder.ImportDirectory(thisFolder.ThisPath.FullName, false);
            OnChangeInstance();
            thisFolder.IsExpanded = true;
            thisFolder.IsSelected = true;
        }
        public async void OnCorrectPathLinks(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? thisFolder = GetFolderItem(_thispath);
            if (thisFolder is null) return;
            thisFolder.IsExpanded = true;
            var topLevel = App.ThisMainWindow as Avalonia.Controls.TopLevel;
            var folders = await topLevel.StorageProvider.OpenFolderPickerAsync(new Avalonia.Platform.Storage.FolderPickerOpenOptions() { });
            if (folders is null) return;
            if (folders.Count == 0) return;
            var folder = folders[0].GetPath();
            // Passes the folder the user picked to CorrectPathLinks for every link under
            // thisFolder. The folder is then expanded and selected.
            thisFolder.CorrectPathLinks(folder);
            OnChangeInstance();
            thisFolder.IsExpanded = true;
            thisFolder.IsSelected = true;
        }
        public async void OnFolderCut(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? thisFolder = GetFolderItem(_thispath);
            if (thisFolder is null) return;
            // Clipboard command format: a verb, the separator "|||", then the full path of the
            // item. OnFolderPaste reads this back by its prefix.
            string text = "FolderCut|||" + thisFolder.ThisPath.FullName;
            await Clipboard.Get().SetTextAsync(text);
        }
        public async void OnFolderCopy(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? thisFolder = GetFolderItem(_thispath);
            if (thisFolder is null) return;
            string text = "FolderCopy|||" + thisFolder.ThisPath.FullName;
            await Clipboard.Get().SetTextAsync(text);
        }
        public async void OnFolderPaste(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? thisFolder = GetFolderItem(_thispath);
            if (thisFolder is null) thisFolder = Instance;
            try
            {
                var clipboard = Clipboard.Get();
                string command = await clipboard.GetTextAsync();
                // The clipboard is cleared once its text is read, so one cut or copy can be pasted
                // only once.
                await clipboard.ClearAsync();
                // The prefix picks the handler: FolderCut moves a folder, FolderCopy imports it
                // again, FileCut moves a file, and FileCopy imports a file into the target. Any
                // other text is ignored, and all failures, including an empty clipboard, are
                // swallowed.
                if (command.StartsWith("FolderCut")) OnFolderPaste_FolderCut(thisFolder, command);
                if (command.StartsWith("FolderCopy")) OnFolderPaste_FolderCopy(thisFolder, command);
                if (command.StartsWith("FileCut")) OnFolderPaste_FileCut(thisFolder, command);
                if (command.StartsWith("FileCopy")) OnFolderPaste_FileCopy(thisFolder, command);
            }
            catch { }
        }
        public void OnFolderPaste_ImportItem(ProjectFolderItem item, string file)
        {
            FileInfo fileInfo = new FileInfo(file);
            // Chooses between directory import and file import by the Directory attribute of the
            // path, then refreshes and selects the target folder.
            if (fileInfo.Attributes.HasFlag(FileAttributes.Directory))
                item.ImportDirectory(file, false);
            else
                item.ImportFile(file, true);
            OnChangeInstance();
            item.IsExpanded = true;
            item.IsSelected = true;
        }
        public void OnFolderPaste_FolderCut(ProjectFolderItem toFolder, string command)
        {
            try
            {
                // Takes the part after the last separator. For example, "FolderCut|||/p/A" gives
                // "/p/A".
                string thispath = command.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                if (thispath.IsEmpty()) return;
                ProjectFolderItem folder = GetFolderItem(thispath);
                // Pasting a folder into its own parent does nothing. Any exception, such as a path
                // that no longer matches a folder, ends the paste silently.
                if (folder.Folder == toFolder) return;
                Instance.MoveFolderItem(folder, toFolder);
                OnChangeInstance();
                folder.IsExpanded = true;
                folder.IsSelected = true;
            }
            catch { }
        }
        private void OnFolderPaste_FolderCopy(ProjectFolderItem toFolder, string command)
        {
            try
            {
                string thispath = command.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                if (thispath.IsEmpty()) return;
                ProjectFolderItem folder = GetFolderItem(thispath);
                if (folder.Folder == toFolder) return;
                // Copying imports the source directory from disk under the target. The source
                // folder is only looked up to check that the target is not its parent.
                ProjectFolderItem? folderItem = toFolder.ImportDirectory(thispath, false);
                OnChangeInstance();
                folderItem.IsExpanded = true;
                folderItem.IsSelected = true;
            }
            catch { }
        }
        public void OnFolderPaste_FileCut(ProjectFolderItem toFolder, string command)
        {
            try
            {
                string thispath = command.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                if (thispath.IsEmpty()) return;
                ProjectFileItem fileItem = GetFileItem(thispath);
                // A cut file is moved within the tree to the target folder, then the folder is
                // expanded and the file is selected.
                Instance.MoveFileItem(fileItem, toFolder);
                OnChangeInstance();
                fileItem.Folder.IsExpanded = true;
                fileItem.IsSelected = true;
            }
            catch { }
        }
        private void OnFolderPaste_FileCopy(ProjectFolderItem toFolder, string command)
        {
            try
            {
                string thispath = command.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                if (thispath.IsEmpty()) return;
                var item = GetFileItem(thispath);
                // A copied file is imported from its source path into the target folder.
                ProjectFileItem fileItem = toFolder.ImportFile(thispath, true);
                OnChangeInstance();
                fileItem.Folder.IsExpanded = true;
                fileItem.IsSelected = true;
            }
            catch { }
        }
        public async void OnFolderDelete(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? thisFolder = GetFolderItem(_thispath);
            if (thisFolder is null) return;
            var wnd = new ProjectItemDeleteWindow();
            wnd.LabelText = string.Format(Languages.Properties.Resources.FormProjectItemDeleteText, thisFolder.DisplayName);
            await wnd.ShowDialog<bool>(App.ThisMainWindow);
            // The dialog's result decides what happens: Cancel stops, Abort passes true to
            // RemoveFolderItem, and Ok passes false. Any other result removes nothing but still
            // refreshes the tree.
            if (wnd.ThisDialogResult == ButtonResult.Cancel) return;
            if (wnd.ThisDialogResult == ButtonResult.Abort) Instance.RemoveFolderItem(thisFolder, true);
            else if (wnd.ThisDialogResult == ButtonResult.Ok) Instance.RemoveFolderItem(thisFolder, false);
            OnChangeInstance();
        }
        public void OnFolderShow(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            try
            {
                // Opens the path in the system file browser through the OS helper. A failure is
                // ignored.
                App.cOSManagement.StartExplorer(_thispath);
            }
            catch { }
        }
        public void RemoveUnusedDiagram(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? folderItem = GetFolderItem(_thispath);
            // Checks diagrams under the chosen folder. A path that is not a folder in this project
            // means the whole project.
            if (folderItem is null) folderItem = Instance;
            RemoveUnusedDiagramProcessed(folderItem);
        }
        /// <summary>
        /// Finds diagrams that no other diagram in the project calls, logs them, and posts a log
        /// entry that holds the remove command. Nothing is deleted here.
        /// </summary>
        private void RemoveUnusedDiagramProcessed(ProjectFolderItem item)
        {
            try
            {
                if (item is null) return;
                List<ProjectFileItem> listRemove = new List<ProjectFileItem>();
                // The callers are always searched across the whole project, even when only one
                // folder's diagrams are being checked.
                ProjectFileItem[] diagrams = Instance.GetAllDiagram();
                foreach (ProjectFileItem fileItem in item.GetAllDiagram())
                {
                    // The main diagram is never reported as unused, whether or not anything calls
                    // it.
                    if (fileItem.Main) continue;
                    string thisShortName = fileItem.ShortDisplayName;
                    bool exists = false;
                    foreach (var diagram in diagrams)
                    {
                        // A diagram's calls to its own short name are skipped, so calling itself
                        // does not keep it. For example, with main A calling B and nothing calling
                        // C, only C is listed.
                        if (diagram.ShortDisplayName == thisShortName) continue;
                        if (diagram.Diagram.ChechCallDiagram(thisShortName))
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists) listRemove.Add(fileItem);
                }
                if (listRemove.Count == 0)
                {
                    App.MainModel.AddLogMessageInfo(Languages.Properties.Resources.RemoveUnusedDiagramText1, true);
                }
                else
                {
                    List<string> listFies = new List<string>();
                    App.MainModel.AddLogMessageInfo(Languages.Properties.Resources.RemoveUnusedDiagramText2, true);
                    foreach (ProjectFileItem removeItem in listRemove)
                    {
                        App.MainModel.AddLogMessageFileItem(removeItem.ShortDisplayName, removeItem);
                        listFies.Add(removeItem.ThisPath.FullName);
                    }
                    // Joins the full paths with the same "|||" separator used on the clipboard,
                    // after the verb "RemoveFileItems". RemoveFileItems takes such a list of full
                    // paths.
                    string cmd = "RemoveFileItems|||" + string.Join("|||", listFies);
                    LogItem logItem = new LogItem();
                    logItem.ForegroundColor = Avalonia.Media.Colors.DarkBlue;
                    logItem.Text = Languages.Properties.Resources.RemoveUnusedDiagramText4;
                    logItem.MessageBlock = Languages.Properties.Resources.RemoveUnusedDiagramText3;
                    logItem.MessageBlockToolTip = "";
                    logItem.MessageBlockCommand = cmd;
                    App.MainModel.LogViewModel.AddLog(logItem);
                }
                return;
            }
            catch { return; }
            finally { OnChangeInstance(); }
        }
        public async void ShowProjectProperties(int indexTab)
        {
            try
            {
                var wnd = new ProjectPropertiesWindow();
                // The dialog edits a copy. The project's properties are replaced, again with a
                // copy, only when the dialog returns true, so cancelling leaves them as they were.
                wnd.Properties = Properties.Copy();
                wnd.ProjectFullName = ProjectFile.FullName;
                wnd.IndexTab = indexTab;
                if (await wnd.ShowDialog<bool>(App.ThisMainWindow))
                {
                    Properties = wnd.Properties.Copy();
                }
            }
            catch { }
        }
        public void OnProjectProperties(object? obj)
        {
            // Minus one is passed as the tab index when the properties are opened from the project
            // command.
            ShowProjectProperties(-1);
        }
        public async void OnFileCut(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFileItem? thisFile = GetFileItem(_thispath);
            if (thisFile is null) return;
            // Same clipboard format as folders, with the verbs FileCut and FileCopy.
            string text = "FileCut|||" + thisFile.ThisPath.FullName;
            await Clipboard.Get().SetTextAsync(text);
        }
        public async void OnFileCopy(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFileItem? thisFile = GetFileItem(_thispath);
            if (thisFile is null) return;
            string text = "FileCopy|||" + thisFile.ThisPath.FullName;
            await Clipboard.Get().SetTextAsync(text);
        }
        public async void OnFileDelete(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            var _onlyFileName = Path.GetFileName(_thispath);
            var wnd = new ProjectItemDeleteWindow();
            wnd.LabelText = string.Format(Languages.Properties.Resources.FormProjectItemDeleteText, _onlyFileName);
            await wnd.ShowDialog<bool>(App.ThisMainWindow);
            if (wnd.ThisDialogResult == ButtonResult.Cancel) return;
            // Stays null if the dialog ends with a result other than Cancel, Abort or Ok, and then
            // nothing is removed.
            bool? fromDisk = null;
            if (wnd.ThisDialogResult == ButtonResult.Abort) fromDisk = true;
            else if (wnd.ThisDialogResult == ButtonResult.Ok) fromDisk = false;
            if (fromDisk is null) return;
            // The path is first looked up among files and then among links.
            ProjectFileItem? fileItem = GetFileItem(_thispath);
            if (fileItem is object)
            {
                // Before the true (Abort) path, the file is copied into the backup folder. Both
                // kinds of delete also close any open tab for the item.
                if (fromDisk.Value) SaveBackup(fileItem.ThisPath.FullName);
                Instance.RemoveFileItem(fileItem, fromDisk.Value);
                App.MainModel.RemoveTabItem(fileItem);
                OnChangeInstance();
            }
            else
            {
                ProjectLinkItem? linkItem = GetLinkItem(_thispath);
                if (linkItem is object)
                {
                    if (fromDisk.Value) SaveBackup(linkItem.ThisPath.FullName);
                    Instance.RemoveLinkItem(linkItem, fromDisk.Value);
                    App.MainModel.RemoveTabItem(linkItem);
                    OnChangeInstance();
                }
            }
        }
        public void OnFileRename(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFileItem fileItem = GetFileItem(_thispath);
            if (fileItem is null) return;
            if (fileItem.IsNotInProject) return;
            // Only turns on edit mode on the node. The rename itself happens wherever the edited
            // name is committed.
            fileItem.IsEditMode = true;
        }
        public void OnFileShow(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            try
            {
                App.cOSManagement.StartExplorer(_thispath);
            }
            catch { }
        }
        public async void OnUrlLinkShowProperty(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectLinkItem linkItem = GetLinkItem(_thispath);
            if (linkItem is null) return;
            var wnd = new AddWebLinkWindow();
            // The dialog opens in edit mode filled with the link's values, but only the two update
            // flags are written back when it returns true.
            wnd.FileName = linkItem.DisplayName;
            wnd.UrlLink = linkItem.UrlLink;
            wnd.UrlLinkUpdateOpenProject = linkItem.UrlLinkUpdateOpenProject;
            wnd.UrlLinkUpdatePublish = linkItem.UrlLinkUpdatePublish;
            wnd.IsEdit = true;
            if (await wnd.ShowDialog<bool>(App.ThisMainWindow))
            {
                linkItem.UrlLinkUpdateOpenProject = wnd.UrlLinkUpdateOpenProject;
                linkItem.UrlLinkUpdatePublish = wnd.UrlLinkUpdatePublish;
                OnChangeInstance();
            }
        }
        public async void OnAddReference()
        {
            try
            {
                var wnd = new AddReferenceWindow();
                wnd.References = References;
                // The dialog works on the live References folder, so a true result only needs a
                // tree refresh.
                if (await wnd.ShowDialog<bool>(App.ThisMainWindow)) OnChangeInstance();
            }
            catch { }
        }
        public void OnReferenceDelete(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            // References are found by their value, the same value OnItemDelete passes in for a
            // reference node.
            ReferencesItem? referencesItem = References.GetItem(_thispath);
            if (referencesItem is null) return;
            References.Items.Remove(referencesItem);
            OnChangeInstance();
        }
        public void OnReferenceShow(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            try
            {
                App.cOSManagement.StartExplorer(_thispath);
            }
            catch { }
        }
        public void OnFolderRename(object? obj)
        {
            string? _thispath = $"{obj}";
            if (_thispath.IsEmpty()) return;
            ProjectFolderItem? folderItem = GetFolderItem(_thispath);
            if (folderItem is null) return;
            folderItem.IsEditMode = true;
        }
        /// <summary>
        /// Called after every change to the tree. Owner links are set again first, because new
        /// nodes may not have them yet.
        /// </summary>
        public void OnChangeInstance()
        {
            AttachToProject(this);
            // When App.MainModel is null, only the owner links are refreshed, and no statistics or
            // tree updates are sent.
            if (App.MainModel is not null)
            {
                App.MainModel.UpdateStatProject();
                OnPropertyChanged(nameof(Children));
            }
        }
        /// <summary>
        /// Sets this project as owner on the root, the references folder, each reference and each
        /// folder from GetAllFolders. File and link items are not touched here.
        /// </summary>
        public void AttachToProject(ProjectViewModel ownerProject)
        {
            if (ownerProject is null) return;
            _instance.OwnerProject = ownerProject;
            References.OwnerProject = ownerProject;
            foreach (ReferencesItem item in References.Items)
            {
                item.OwnerProject = ownerProject;
            }
            foreach (ProjectFolderItem folder in _instance.GetAllFolders())
            {
                folder.OwnerProject = ownerProject;
            }
        }
        /// <summary>
        /// Combines the tracked project values with the usual 17/23 pattern: start at 17, then for
        /// each value use hash = hash * 23 + value hash. Int arithmetic wraps on overflow instead
        /// of throwing. String hash codes differ between .NET Core process runs, so the value is
        /// only compared within one run.
        /// </summary>
        public int CalculateHash()
        {
            OnChangeInstance();
            int hash = 17;
            // References and properties count only for a non-empty project. The folder, file and
            // link parts always count.
            if (!IsEmptyProject)
            {
                // ссылки на внешние библиотеки
                if (References is object)
                {
                    // Null collections and strings are replaced with empty ones so the loops below
                    // can run. This writes the defaults back into the project.
                    if (References.Items is null) References.Items = new ReferencesItemCollection();
                    foreach (ReferencesItem item in References.Items)
                    {
                        hash = hash * 23 + item.DisplayName.GetHashCode();
                    }
                }
                // описание блоков
                if (Properties is object)
                {
                    if (Properties.RobotName is null) Properties.RobotName = "";
                    if (Properties.RobotVersion is null) Properties.RobotVersion = "";
                    if (Properties.Description is null) Properties.Description = "";
                    if (Properties.InParams is null) Properties.InParams = new List<ParamObject>();
                    if (Properties.OutParams is null) Properties.OutParams = new List<ParamObject>();
                    hash = hash * 23 + Properties.RobotName.GetHashCode();
                    hash = hash * 23 + Properties.RobotVersion.GetHashCode();
                    hash = hash * 23 + Properties.Description.GetHashCode();
                    hash = hash * 23 + Properties.AllowedRunWithoutConfirm.GetHashCode();
                    foreach (ParamObject item in Properties.InParams)
                    {
                        hash = hash * 23 + item.Name.GetHashCode();
                        hash = hash * 23 + item.Type.GetHashCode();
                        hash = hash * 23 + item.Description.GetHashCode();
                    }
                    foreach (ParamObject item in Properties.OutParams)
                    {
                        hash = hash * 23 + item.Name.GetHashCode();
                        hash = hash * 23 + item.Type.GetHashCode();
                        hash = hash * 23 + item.Description.GetHashCode();
                    }
                    foreach (SettingObject item in Properties.Settings)
                    {
                        hash = hash * 23 + item.Name.GetHashCode();
                        hash = hash * 23 + item.Type.GetHashCode();
                        hash = hash * 23 + item.Description.GetHashCode();
                    }
                }
            }
            // каталоги проекта
            foreach (ProjectFolderItem folder in Instance.GetAllFolders())
            {
                hash = hash * 23 + folder.DisplayName.GetHashCode();
                if (folder.Folder is object) hash = hash * 23 + folder.Folder.DisplayName.GetHashCode();
            }
            // вложенные файлы проекта
            foreach (ProjectFileItem file in Instance.GetAllFiles())
            {
                // The name hash is doubled for the main diagram. Moving the main flag to another
                // file therefore changes the result even when no names change.
                hash = hash * 23 + file.DisplayName.GetHashCode() * (file.Main ? 2 : 1);
                if (file.Folder is object) hash = hash * 23 + file.Folder.DisplayName.GetHashCode();
            }
            // ссылки
            foreach (ProjectLinkItem link in Instance.GetAllLinks())
            {
                // Links add their path, URL and both update flags, so editing a link's properties
                // counts as an unsaved change.
                hash = hash * 23 + link.FullPath.GetHashCode();
                hash = hash * 23 + link.UrlLink.GetHashCode();
                hash = hash * 23 + link.UrlLinkUpdateOpenProject.GetHashCode();
                hash = hash * 23 + link.UrlLinkUpdatePublish.GetHashCode();
                if (link.Folder is object) hash = hash * 23 + link.Folder.DisplayName.GetHashCode();
            }
            return hash;
        }
        public DiagramViewModel? GetMainDiagram()
        {
            // Three steps: return the current main diagram if there is one; otherwise clear the
            // flag and make the first diagram main; if there are no diagrams, create one in the
            // root and return it.
            DiagramViewModel? content = Instance.GetMainDiagram();
            if (content is not null)
            {
                if (IsFirstGetMainDiagram)
                {
                    // When a main diagram is found, it is passed to ClearMainFlag before being
                    // returned.
                    Instance.ClearMainFlag(content);
                    IsFirstGetMainDiagram = true;
                }
                return content;
            }
            Instance.ClearMainFlag(null);
            content = Instance.SetMainFirst();
            if (content is not null) return content;
            App.MainModel.NewDiagram(Instance);
            return Instance.GetMainDiagram();
        }
        /// <summary>
        /// Same naming scheme as GenerateNameFolder, using the new-diagram label. It checks for a
        /// file with the diagram extension in the project folder, then the short names of all
        /// diagrams in any letter case.
        /// </summary>
        internal string GenerateNameDiagram()
        {
            int _count = 1;
            string _name = $"{Languages.Properties.Resources.NewDiagram} {_count}";
            // Имя на диске
            if (ProjectFile is not null)
            {
                string dirName = ProjectFile.DirectoryName;
                string _namePath = Path.Combine(dirName, _name + "." + Variables.DiagramExtension);
                // For example, if "… 1.<ext>" exists next to the project file, the name moves on
                // to "… 2".
                while (File.Exists(_namePath))
                {
                    _count++;
                    _name = $"{Languages.Properties.Resources.NewDiagram} {_count}";
                    _namePath = Path.Combine(dirName, _name + "." + Variables.DiagramExtension);
                }
            }
            // Имя в проекте
            var diags = Diagrams;
            for (int i = 0; i < diags.Length; i++)
                if (diags[i].Diagram.ShortDisplayName.ToLower() == _name.ToLower())
                {
                    _count++;
                    _name = $"{Languages.Properties.Resources.NewDiagram} {_count}";
                    // Restarts the scan after each bump, as in GenerateNameFolder, so the final
                    // name differs from every diagram.
                    i = -1;
                }
            return _name;
        }
        /// <summary>
        /// Searches diagrams only and compares view models by reference. It returns null when no
        /// diagram matches.
        /// </summary>
        internal ProjectFileItem GetFileItem(DiagramViewModel content)
        {
            foreach (ProjectFileItem file in Diagrams)
            {
                if (file.Diagram == content) return file;
            }
            return null;
        }
        /// <summary>
        /// The full-path lookups compare strings exactly, case included, and return the first match
        /// or null.
        /// </summary>
        internal ProjectFileItem GetFileItem(string fullName)
        {
            foreach (ProjectFileItem file in Instance.GetAllFiles())
            {
                if (file.ThisPath.FullName == fullName) return file;
            }
            return null;
        }
        internal ProjectLinkItem GetLinkItem(string fullName)
        {
            foreach (ProjectLinkItem file in Instance.GetAllLinks())
            {
                if (file.ThisPath.FullName == fullName) return file;
            }
            return null;
        }
        internal ProjectFolderItem GetFolderItem(string fullName)
        {
            foreach (ProjectFolderItem folder in Instance.GetAllFolders())
            {
                if (folder.ThisPath.FullName == fullName) return folder;
            }
            return null;
        }
        internal ProjectFileItem AddFileItem(ProjectFolderItem folder, string fullName)
        {
            // With no folder given, the folder is worked out from the path. If that also fails,
            // the file is added directly to the root with a null folder.
            if (folder is null) folder = Instance.GetFolderFromRelativePath(fullName);
            if (folder is null)
            {
                ProjectFileItem newItem = new ProjectFileItem(null, fullName, true);
                Instance.Files.Add(newItem);
                return newItem;
            }
            else return folder.ImportFile(fullName, true);
        }
        /// <summary>
        /// Leaves non-diagram names unchanged. For a diagram name that is already used, it tries
        /// the base name plus 1, 2, and so on. For example, "Flow.&lt;ext&gt;" taken gives
        /// "Flow1.&lt;ext&gt;", and if that is taken too, "Flow2.&lt;ext&gt;".
        /// </summary>
        internal string CheckUniqueDiagramName(string name)
        {
            string _ext = Path.GetExtension(name).ToLower();
            // The extension is lower-cased before the check, so upper-case diagram extensions
            // still go through the renaming.
            if (_ext != "." + Variables.DiagramExtension) return name;
            int _count = 1;
            string _name = name;
            ProjectFileItem[] items = Instance.GetAllFiles();
            while (true)
            {
                // Here exists becomes false when a file already has the candidate name. The loop
                // ends at the first candidate no file uses.
                bool exists = true;
                foreach (var item in items)
                {
                    if (item.DisplayName == _name)
                    {
                        exists = false;
                        break;
                    }
                }
                if (exists) break;
                _name = Path.GetFileNameWithoutExtension(name) + _count.ToString() + _ext;
                _count++;
            }
            return _name;
        }
        public void SaveBackup(string fileName)
        {
            // Uses the file's own extension and the project's backup folder when one is set.
            SaveBackup(fileName, Path.GetExtension(fileName), false);
        }
        public void SaveBackup(string fileName, string _ext, bool isNotInProject = false)
        {
            try
            {
                if (!File.Exists(fileName)) return;
                var BackupPath1 = BackupPath;
                // Files outside the project, or a project with no backup folder yet, get a
                // ".backup" folder next to the file itself.
                if (BackupPath is null || isNotInProject)
                    BackupPath1 = new System.IO.DirectoryInfo(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName), ".backup"));
                if (!BackupPath1.Exists)
                {
                    BackupPath1.Create();
                    BackupPath1 = new DirectoryInfo(BackupPath1.FullName);
                    BackupPath1.Attributes |= FileAttributes.Hidden;
                }
                _ext = _ext.TrimStart('.');
                int _count = 1;
                // Backups are named "<name> [N].<ext>" with N from 1 to 20. The loop below moves
                // to the first free number and remembers the newest existing copy in
                // prevBackupFullName.
                string backupFullName = Path.Combine(BackupPath1.FullName, Path.GetFileNameWithoutExtension(fileName) + $" [{_count}]." + _ext);
                string prevBackupFullName = "";
                while (File.Exists(backupFullName))
                {
                    // Once copies [1] to [20] all exist, the oldest [1] is dropped and each copy
                    // moves down one number. The new backup then goes into [20], and
                    // prevBackupFullName, which is [19], now holds the copy that was in [20].
                    if (_count > 20)
                    {
                        for (int i = 2; i <= 20; i++)
                        {
                            try
                            {
                                string backupFullNamePrev = Path.Combine(BackupPath1.FullName, Path.GetFileNameWithoutExtension(fileName) + $" [{i - 1}]." + _ext);
                                string backupFullNameThis = Path.Combine(BackupPath1.FullName, Path.GetFileNameWithoutExtension(fileName) + $" [{i}]." + _ext);
                                if (File.Exists(backupFullNamePrev)) File.Delete(backupFullNamePrev);
                                File.Move(backupFullNameThis, backupFullNamePrev);
                                if (File.Exists(backupFullNameThis)) File.Delete(backupFullNameThis);
                            }
                            catch { }
                        }
                        break;
                    }
                    prevBackupFullName = backupFullName;
                    // The first pass rebuilds the same "[1]" name, so after k existing copies the
                    // target is [k+1] and prev is [k]. For example, with [1] and [2] present, the
                    // new copy becomes [3] and is compared with [2].
                    backupFullName = Path.Combine(BackupPath1.FullName, Path.GetFileNameWithoutExtension(fileName) + $" [{_count}]." + _ext);
                    _count++;
                }
                // If the newest backup has the same content hash as the current file, no new copy
                // is made, so repeated saves without edits don't use up the 20 slots.
                if (prevBackupFullName.Length > 0)
                {
                    string hashSource = ClassSystem.CalculateHash(prevBackupFullName);
                    string hashCurrent = ClassSystem.CalculateHash(fileName);
                    if (hashSource == hashCurrent) return;
                }
                File.Copy(fileName, backupFullName, true);
            }
            catch { }
        }
        internal void MoveFileItem(ProjectFileItem fileItem, string fileName)
        {
            // The current item is removed first, which deletes its file when it has a folder. If
            // the new name is already in the project, the method stops there.
            RemoveFileItem(fileItem);
            if (GetFileItem(fileName) is object) return;
            // The folder for the new name is worked out from its path relative to the root, with
            // the root as the fallback.
            ProjectFolderItem folder = Instance.GetFolderFromRelativePath(Instance.ThisPath.FullName, fileName);
            if (folder is null) folder = Instance;
            fileItem.SetData(folder, fileName);
            folder.Files.Add(fileItem);
            OnChangeInstance();
        }
        internal void RemoveFileItem(ProjectFileItem fileItem)
        {
            // The file on disk is deleted only for items that have a folder and a path. Items with
            // no folder are only removed from the root list.
            if (fileItem.Folder is object)
                if (fileItem.ThisPath is object) File.Delete(fileItem.ThisPath.FullName);
            if (fileItem.Folder is object) fileItem.Folder.Files.Remove(fileItem);
            else Instance.Files.Remove(fileItem);
            OnChangeInstance();
        }
        /// <summary>
        /// Returns the id unchanged when no block in any diagram uses it. On a clash, or on any
        /// error, it returns a new Guid, which is not checked again.
        /// </summary>
        internal Guid CheckUniqueBlockID(Guid id)
        {
            try
            {
                foreach (ProjectFileItem fileItem in Instance.GetAllDiagram())
                {
                    foreach (DesignerItem designerItem in fileItem.Diagram.Blocks)
                    {
                        if (designerItem.ID == id) return Guid.NewGuid();
                    }
                }
                return id;
            }
            catch { return Guid.NewGuid(); }
        }
        internal void AddLinkForDiagram(FileInfo? nestedDiagramFile)
        {
            try
            {
                // Nested diagrams are linked under a top-level "External" folder, in a subfolder
                // named after the file's directory. For example, "/libs/common/x.<ext>" goes to
                // External/common.
                ProjectFolderItem externalFolderItem = Instance.AddFolder("External");
                string? nameFolder = Path.GetFileName(nestedDiagramFile.DirectoryName);
                if (nameFolder.IsNotEmpty()) externalFolderItem = externalFolderItem.AddFolder(nameFolder);
                externalFolderItem.ImportLink(nestedDiagramFile.FullName);
                OnChangeInstance();
            }
            catch { }
        }
        internal bool ContainsDiagram(DiagramViewModel content)
        {
            foreach (ProjectFileItem file in Diagrams)
            {
                if (file.Diagram == content) return true;
            }
            return false;
        }
        internal void RemoveDiagram(DiagramViewModel content)
        {
            Instance.RemoveDiagram(content);
        }
        public async Task SaveAs()
        {
            // A path already chosen by the create-project flow is saved to directly, with no
            // picker, and is then cleared so the next Save As asks again.
            if (App.MainModel.CreateProject_FullPathProject.IsNotEmpty())
            {
                try
                {
                    Settings.Instance.PreviousDirectory = Path.GetDirectoryName(App.MainModel.CreateProject_FullPathProject);
                    ToFile(App.MainModel.CreateProject_FullPathProject);
                }
                catch (Exception ex)
                {
                    App.cLog.Error(ex);
                }
                App.MainModel.CreateProject_FullPathProject = "";
                return;
            }
            var _ext = Variables.ProjectExtension;
            var saveFileDialog = new Avalonia.Platform.Storage.FilePickerSaveOptions
            {
                Title = Languages.Properties.Resources.SaveProjectAs,
                DefaultExtension = "." + _ext,
                SuggestedFileName = Header
            };
            var fileTypes = new List<Avalonia.Platform.Storage.FilePickerFileType>();
            fileTypes.Add(
                new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.ProjectFiles)
                {
                    Patterns = new[] { "*." + _ext },
                    MimeTypes = new[] { "*/*" }
                });
            fileTypes.Add(
                new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.AllFiles)
                {
                    Patterns = new[] { "*.*" },
                    MimeTypes = new[] { "*/*" }
                });
            saveFileDialog.FileTypeChoices = fileTypes.ToArray();
            saveFileDialog.SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage();
            var topLevel = App.ThisMainWindow as Avalonia.Controls.TopLevel;
            // A cancelled picker returns null, and then nothing is written.
            var files = await topLevel.StorageProvider.SaveFilePickerAsync(saveFileDialog);
            if (files is object)
            {
                try
                {
                    var f = files.GetPath();
                    Settings.Instance.PreviousDirectory = Path.GetDirectoryName(f);
                    ToFile(f);
                }
                catch (Exception ex)
                {
                    App.cLog.Error(ex);
                }
            }
        }
        internal async void ToFile(string fileName)
        {
            try
            {
                // The old file is kept so it can be deleted below if the project is saved under a
                // new name.
                FileInfo? LastProjectFile = this.ProjectFile;
                this.ProjectFile = new FileInfo(fileName);
                // Sets the root's path to the new project folder, then makes sure a main diagram
                // exists before the empty-project check.
                Instance.SetData(null, ProjectFile.DirectoryName);
                GetMainDiagram();
                // A project whose only diagram is not part of it first asks to save that diagram.
                // If the diagram is still outside the project afterwards, such as after a cancel,
                // the project file is not written.
                if (IsEmptyProject)
                {
                    // сохраняем все диаграммы из вкладок
                    foreach (var fileItem in Diagrams)
                    {
                        if (!fileItem.IsDiagram) continue;
                        if (!fileItem.IsNotInProject) continue;
                        await fileItem.Diagram.ExportToFileAs();
                        if (fileItem.IsNotInProject) return;
                    }
                }
                // удаляем предыдущий проект, если файл проекта поменялся
                if (LastProjectFile is object && ProjectFile.FullName != LastProjectFile.FullName)
                {
                    // A Save As to a new path removes the old project file, so the project is
                    // moved rather than copied.
                    File.Delete(LastProjectFile.FullName);
                }
                Header = ProjectFile.Name;
                SaveToFile(fileName);
                App.MainModel?.Solution?.Save();
                // The hash is taken after writing, so StateChanged reports no changes straight
                // after a save.
                previousHash = this.CalculateHash();
            }
            catch (Exception ex)
            {
                App.cLog.Error(ex);
            }
        }
        internal void SaveToFile(string fileName)
        {
            try
            {
                ProjectObject projectObject = Instance.ToProjectObject();
                // The tree, the current program version, each reference value and a copy of the
                // properties are written together as one JSON object. Errors are logged and not
                // rethrown.
                projectObject.ProductVersion = App.GetFullVersion();
                foreach (ReferencesItem refItem in References.Items)
                {
                    projectObject.References.Items.Add(refItem.ItemValue);
                }
                if (Properties is null) Properties = new PropertiesObject();
                projectObject.Properties = Properties.Copy();
                // сохранение в JSON
                string json = JsonConvert.SerializeObject(projectObject, Formatting.Indented).ToString();
                // Encoding.UTF8 writes a byte-order mark at the start of the file.
                File.WriteAllText(fileName, json, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                App.cLog.Error(ex);
            }
        }
        internal async void FromFile(string fileName)
        {
            string json;
            try
            {
                // A read failure shows the exception in a message box and leaves the current
                // project unchanged.
                json = File.ReadAllText(fileName, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                await MessageBox.MessageError(ex.StackTrace, ex.Message);
                return;
            }
            bool isLastProject = false;
            // Files that use the misspelt key "RealtivePath" are marked as the older layout, and
            // the key is renamed so it fits the current model.
            if (json.Contains("\"RealtivePath\""))
            {
                isLastProject = true;
                json = json.Replace("\"RealtivePath\"", "\"RelativePath\"");
            }
            // пробуем прочитать новый формат
            ProjectObject? projectObject = null;
            if (projectObject is null)
            {
                try
                {
                    // A JSON array can't be read as ProjectObject, so the exception is caught and
                    // the old list format is tried next.
                    projectObject = JsonConvert.DeserializeObject<ProjectObject?>(json);
                }
                catch { }
            }
            // пробуем прочитать и конвертировать старый формат
            if (projectObject is null)
            {
                try
                {
                    // The old format is a bare list of file entries. It is wrapped in a new object
                    // with version "1.00" and the light theme.
                    var files = JsonConvert.DeserializeObject<List<ProjectFileObject>>(json);
                    projectObject = new ProjectObject();
                    projectObject.Version = "1.00";
                    projectObject.IsDarkTheme = false;
                    projectObject.Files.AddRange(files);
                }
                catch { }
            }
            // If neither format can be read, loading goes on with an empty project instead of
            // failing.
            if (projectObject is null) projectObject = new ProjectObject();
            // читаем на основе этих данных
            this.ProjectFile = new FileInfo(fileName);
            Header = ProjectFile.Name;
            Instance.Clear(ProjectFile.DirectoryName);
            projectObject.References ??= new ReferencesObject();
            if (References is null) References = new ReferencesFolder();
            References.Items.Clear();
            foreach (string item in projectObject.References.Items) References.Items.Add(new ReferencesItem(item));
            // Stored references replace the current ones, then the default references are added
            // and owners are linked.
            References.AddDefaultReferences();
            AttachToProject(this);
            if (projectObject.Properties is null) projectObject.Properties = new PropertiesObject();
            this.Properties = projectObject.Properties.Copy();
            Settings.Instance.ProjectVersion = projectObject.Version;
            App.MainModel.SetIndexProjectVersion();
            // For the older layout, relative paths are corrected first. The user can also choose
            // to import everything on disk, which happens before the stored tree is read.
            if (isLastProject)
            {
                projectObject.CorrectRelativePath();
                if (await MessageBox.MessageQuestion(Languages.Properties.Resources.ProjectLastVersionQuestion, Languages.Properties.Resources.ProjectLastVersionCaption) == ButtonResult.Yes)
                {
                    Instance.ImportDirectory(this.ProjectFile.DirectoryName, false);
                }
            }
            int countDiag = projectObject.GetCountFiles("." + Variables.DiagramExtension);
            App.MainModel.cShowProgress ??= new ClassShowProgress();
            // The progress bar's total is the number of diagram files listed in the project.
            App.MainModel.cShowProgress.StartProgress(Languages.Properties.Resources.LoadProjectProgressText, countDiag, false);
            Instance.FromProjectObject(projectObject, isLastProject);
            App.MainModel.cShowProgress.StopProgress();
            foreach (var fileItem in Diagrams)
            {
                // At most one hint is logged, however many diagrams have new blocks.
                if (fileItem.Diagram.IsExistsNewBlocks)
                {
                    LogItem logItem = new LogItem();
                    logItem.ForegroundColor = Avalonia.Media.Colors.DarkGreen;
                    logItem.Text = Languages.Properties.Resources.PressCtrlRForUpdate;
                    App.MainModel.LogViewModel.AddLog(logItem);
                    break;
                }
            }
            // The hash is taken after everything has loaded, so a freshly opened project reports
            // no changes.
            previousHash = this.CalculateHash();
            App.MainModel.ClearNavigation();
        }
        public async Task<bool> Close()
        {
            // Returns true when closing may go ahead. Yes saves first, No throws the changes away,
            // and Cancel or closing the box returns false. With no changes, the user is not asked.
            if (this.StateChanged)
            {
                ButtonResult resultSave = await MessageBox.MessageQuestionCancel(
                    string.Format(Languages.Properties.Resources.SaveAfterCloseProjectMessage, Header),
                    Languages.Properties.Resources.SaveAfterCloseTitle);
                switch (resultSave)
                {
                    case ButtonResult.Yes:
                        await this.Save();
                        return true;
                    case ButtonResult.No:
                        return true;
                    default:
                        return false;
                }
            }
            return true;
        }
        public async Task Save()
        {
            try
            {
                if (ProjectFile is null)
                {
                    await this.SaveAs();
                    return;
                }
                // Before the project file is overwritten, it is copied into the backup folder with
                // the project extension.
                SaveBackup(ProjectFile.FullName, Variables.ProjectExtension, false);
                ToFile(ProjectFile.FullName);
            }
            catch { }
        }
        internal void Clear()
        {
            try
            {
                // Does nothing unless a project file is set. Fields are reset directly, bypassing
                // the setters, so no change notifications are raised and no backup folder is made.
                if (_projectfile is object)
                {
                    _projectfile = null;
                    _header = Languages.Properties.Resources.NewProject;
                    _instance = new ProjectFolderItem(null);
                    _instance.IsExpanded = true;
                    ProjectFolders.Clear();
                    ProjectFolders.Add(_instance);
                    References = new ReferencesFolder();
                    AttachToProject(this);
                    previousHash = this.CalculateHash();
                }
            }
            catch { }
        }
        public bool CheckNeedRebuild()
        {
            try
            {
                foreach (var fileItem in Diagrams)
                {
                    try
                    {
                        // True as soon as one diagram has changes or a different version. A
                        // diagram that throws is skipped and does not count as a reason to
                        // rebuild.
                        if (fileItem.Diagram.IsChanged || fileItem.Diagram.DifferentVersion) return true;
                    }
                    catch { }
                }
            }
            catch { }
            return false;
        }
        public void LockVersion()
        {
            try
            {
                foreach (var fileItem in Diagrams)
                {
                    try
                    {
                        // Locks each diagram's version on its own, so one failure does not stop
                        // the rest.
                        fileItem.Diagram.LockVersion();
                    }
                    catch { }
                }
            }
            catch { }
        }
        internal void ProcessedReferences()
        {
            try
            {
                foreach (var item in References.Items)
                {
                    try
                    {
                        // Only external references are copied into the project folder, keeping
                        // their file names. CheckAndCopyFile decides whether a copy is needed.
                        if (!item.IsExternal) continue;
                        string newFileName = Path.Combine(ProjectFile.DirectoryName, Path.GetFileName(item.ItemValue));
                        ClassSystem.CheckAndCopyFile(item.ItemValue, newFileName);
                    }
                    catch { }
                }
            }
            catch { }
        }
        internal void SelectProjectItem(string fullName)
        {
            try
            {
                // The lookup order is folder, then file, then link. The first match raises its
                // select event on the UI thread at render priority, after the tree has updated.
                var folderItem = GetFolderItem(fullName);
                if (folderItem is not null)
                {
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        SelectFolderItem?.Invoke(this, folderItem);
                    }, DispatcherPriority.Render);
                    return;
                }
                var fileItem = GetFileItem(fullName);
                if (fileItem is not null)
                {
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        SelectFileItem?.Invoke(this, fileItem);
                    }, DispatcherPriority.Render);
                    return;
                }
                var linkItem = GetLinkItem(fullName);
                if (linkItem is not null)
                {
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        SelectLinkItem?.Invoke(this, linkItem);
                    }, DispatcherPriority.Render);
                    return;
                }
            }
            catch { }
        }

        internal async void RemoveFileItems(string[] strarr)
        {
            try
            {
                // Only an explicit Yes removes anything. The finally block still refreshes the
                // tree when the user declines.
                if (await MessageBox.MessageQuestion(Languages.Properties.Resources.RemoveUnusedDiagramText5) != ButtonResult.Yes) return;
                foreach (string fullName in strarr)
                {
                    ProjectFileItem fileItem = GetFileItem(fullName);
                    if (fileItem is not null)
                    {
                        // Each path is removed from the project with false as the second argument,
                        // as a file if found, otherwise as a link. Any open tab for it is closed.
                        Instance.RemoveFileItem(fileItem, false);
                        App.MainModel.RemoveTabItem(fileItem);
                    }
                    else
                    {
                        ProjectLinkItem? linkItem = GetLinkItem(fullName);
                        if (linkItem is object)
                        {
                            Instance.RemoveLinkItem(linkItem, false);
                            App.MainModel.RemoveTabItem(linkItem);
                        }
                    }
                }
                return;
            }
            catch { return; }
            finally { OnChangeInstance(); }
        }
        internal void OnAutoIncVersion()
        {
            try
            {
                if (!DiagramDesigner.Infrastructure.Settings.Instance.AutoIncrementVersionOnPublic) return;
                // Only runs when auto-increment is on in the settings. The last dot-separated part
                // is increased, so "1.2.9" becomes "1.2.10". A missing version throws, and the
                // throw is swallowed.
                var ver = this.Properties.RobotVersion.Split('.');
                int i = ver[ver.Length - 1].ToInt();
                i++;
                ver[ver.Length - 1] = i.ToString();
                this.Properties.RobotVersion = string.Join(".", ver);

            }
            catch { }
        }
        internal void AddReferencesCSharp(ref string jsonConf)
        {
            try
            {
                var json = JsonCSharp.Deserialize(jsonConf);
                json.Initialize();
                foreach (ReferencesItem item in References.Items)
                {
                    // Each reference becomes a dll name: values ending in .dll (in any case) keep
                    // only their file name, and others get ".dll" added. For example,
                    // "/libs/Foo.DLL" gives "Foo.DLL", and "System.Xml" gives "System.Xml.dll".
                    var ext = Path.GetExtension(item.ItemValue).ToLower();
                    string newName = "";
                    if (ext == ".dll") newName = Path.GetFileName(item.ItemValue);
                    else newName = item.ItemValue + ".dll";
                    // Exact-match check, so a name is never added twice. Names already in the
                    // config are kept.
                    if (!json.Dlls.Contains(newName))
                    {
                        json.Dlls.Add(newName);
                    }
                }
                // The config is written back only at the end, so on an exception jsonConf keeps
                // its original text.
                jsonConf = json.Serialize();
            }
            catch { }
        }
        internal void AddReferencesVB(ref string jsonConf)
        {
            try
            {
                var json = JsonVB.Deserialize(jsonConf);
                json.Initialize();
                foreach (ReferencesItem item in References.Items)
                {
                    var ext = Path.GetExtension(item.ItemValue).ToLower();
                    string newName = "";
                    // Same dll naming rule as AddReferencesCSharp, applied to the VB config model.
                    if (ext == ".dll") newName = Path.GetFileName(item.ItemValue);
                    else newName = item.ItemValue + ".dll";
                    if (!json.Dlls.Contains(newName))
                    {
                        json.Dlls.Add(newName);
                    }
                }
                jsonConf = json.Serialize();
            }
            catch { }
        }
    }
}
