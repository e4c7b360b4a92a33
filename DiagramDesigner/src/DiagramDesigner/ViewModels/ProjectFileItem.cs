/*
 * A project tree node for one file on disk, which may sit in a project folder or come through a
 * link item. SetData is the single point that assigns the folder and path, and it refreshes the
 * display name, the file-type flags and the header of any attached diagram. The first two
 * constructors try to load a diagram when the extension matches the diagram extension, and the
 * third attaches a diagram that is already built. Assigning DisplayName renames the file on disk
 * through Rename, which calls SetData again and tells the owning project. The node can be dragged
 * when it has a folder, and it refuses every drop.
 */
using Avalonia;
using Avalonia.Input;
using Avalonia.Media;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.Views;
using LightInject;
using Languages.Properties;
using System;
using PSHelpers;
using System.Collections.Specialized;
using System.IO;

namespace DiagramDesigner.ViewModels
{
    internal class ProjectFileItem : TreeViewItem,
        IDragDrop
    {
        /// <summary>
        /// A null folder means the file is outside any project (IsNotInProject) and cannot be
        /// dragged or renamed.
        /// </summary>
        private ProjectFolderItem _Folder = null;

        private string _displayName = Languages.Properties.Resources.NoName;
        private bool _main = false;
        private bool _showing = false;
        private bool _pinned = false;

        /// <summary>
        /// Set only by the first constructor, and its presence makes IsLink true.
        /// </summary>
        private ProjectLinkItem _ParentLinkItem = null;

        public bool IsLink => _ParentLinkItem != null;
        public bool IsNotLink => _ParentLinkItem == null;

        private FileInfo _thisPath = null;
        public FileInfo ThisPath => _thisPath;

        public DiagramViewModel Diagram = null;
        /// <summary>
        /// LoadDiagram reads this only after a successful import, where it sets SaveForced and
        /// clears the flag. A value assigned after construction counts only if it is set before the
        /// asynchronous import finishes.
        /// </summary>
        public bool NeedSave = false;

        public override string ToString()
        {
            return ThisPath?.FullName ?? "";
        }

        public ProjectFileItem(ProjectLinkItem parentlink, ProjectFolderItem parent, string filename, bool showing = true)
        {
            _ParentLinkItem = parentlink;
            // SetData must run before LoadDiagram, which reads ThisPath, and Showing is set before
            // it so that IsFastLoad = !Showing uses the requested value.
            SetData(parent, filename);
            Showing = showing;
            LoadDiagram();
        }
        public ProjectFileItem(ProjectFolderItem parent, string filename, bool showing = true)
        {
            SetData(parent, filename);
            Showing = showing;
            LoadDiagram();
        }
        /// <summary>
        /// Does no loading and links the given diagram back to this item. A null diagram leaves
        /// IsDiagram false.
        /// </summary>
        public ProjectFileItem(ProjectFolderItem parent, string filename, DiagramViewModel diagram)
        {
            SetData(parent, filename);
            Diagram = diagram;
            if (Diagram != null)
            {
                Diagram.FileItem = this;
            }
        }

        internal void SetData(ProjectFolderItem toFolder, string fileName)
        {
            _Folder = toFolder;
            _thisPath = new FileInfo(fileName);
            _displayName = _thisPath.Name;
            OnChandeDisplayName();
            SetFileType();
            // During the constructors Diagram is still null at this point, so the header is
            // refreshed only on later calls such as a rename or a folder move.
            Diagram?.OnChangedHeader();
        }
        private void OnChandeDisplayName()
        {
            OnPropertyChanged(nameof(DisplayName));
            OnPropertyChanged(nameof(IsNotInProject));
        }
        /// <summary>
        /// async void: the constructor returns once the import first awaits, and any exception is
        /// caught here instead of reaching the caller.
        /// </summary>
        private async void LoadDiagram()
        {
            try
            {
                // Both sides are lowercased, so the match ignores case.
                if (ThisPath.Extension.ToLower() == $".{Variables.DiagramExtension.ToLower()}")
                {
                    Diagram = App.Container.Create<DiagramViewModel>();
                    Diagram.FileItem = this;
                    Diagram.IsFastLoad = !Showing;
                    // A failed import drops the diagram, so IsDiagram stays false for this item.
                    if (!await Diagram.ImportFromFile(ThisPath.FullName, false))
                    {
                        Diagram = null;
                    }
                    if (Diagram != null)
                    {
                        if (NeedSave)
                        {
                            Diagram.SaveForced = true;
                            NeedSave = false;
                        }
                    }
                }
            }
            catch
            {
                Diagram = null;
            }
        }
        public bool IsNotInProject => _Folder == null;
        public ProjectFolderItem Folder => _Folder;
        public ProjectViewModel OwnerProject => Folder?.OwnerProject;
        public bool Main
        {
            get { return _main; }
            set { SetProperty(ref _main, value, nameof(Main)); }
        }
        public bool Showing
        {
            get { return _showing; }
            set { SetProperty(ref _showing, value, nameof(Showing)); }
        }
        public bool Pinned
        {
            get { return _pinned; }
            set { SetProperty(ref _pinned, value, nameof(Pinned)); }
        }
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // Only a changed value is processed. Rename returns the name that was actually
                // applied, which is either an adjusted unique name or the old name, and
                // SetProperty stores that result.
                var val = value;
                if (_displayName != val)
                {
                    val = Rename(val, _displayName);
                    SetProperty(ref _displayName, val, nameof(DisplayName));
                    try
                    {
                        // Errors raised by the project's change handler are swallowed so that a
                        // rename that has already happened is not reported as a failure.
                        OwnerProject?.OnChangeInstance();
                    }
                    catch
                    { }
                }
            }
        }
        /// <summary>
        /// Returns the name that was actually applied. An empty name, an item outside a project, a
        /// name that another file in the folder has, or any failure returns lastName and leaves the
        /// file untouched.
        /// </summary>
        private string Rename(string newName, string lastName)
        {
            try
            {
                if (newName.IsEmpty()) { return lastName; }
                if (IsNotInProject) { return lastName; }
                // Without an owner project the requested name is used unchanged.
                newName = OwnerProject?.CheckUniqueDiagramName(newName) ?? newName;
                string oldFullName = ThisPath.FullName;
                string newFullName = System.IO.Path.Combine(ThisPath.Directory.FullName, newName);
                // The same full path needs no disk work, so the name is simply accepted.
                if (oldFullName == newFullName) { return newName; }
                // Another file that already has the new name is left alone and the old name is
                // kept. A name that differs only in case is moved where the file system tells the
                // two apart; where it does not, the file already answers to the new name, the move
                // is skipped and only the path is switched to newFullName.
                if (oldFullName.ToLower() != newFullName.ToLower() && System.IO.File.Exists(newFullName)) { return lastName; }
                if (!System.IO.File.Exists(newFullName))
                {
                    System.IO.File.Move(oldFullName, newFullName);
                }
                // Repoints the item at the new path, which also resets DisplayName, the type flags
                // and the diagram header.
                SetData(Folder, newFullName);
                if (IsDiagram)
                {
                    // Only items with a loaded diagram are passed on, and the names are passed
                    // without their extensions.
                    App.MainModel.RenameDiagram(ClassSystem.GetNameWithoutExtension(lastName), ClassSystem.GetNameWithoutExtension(newName));
                }
                return newName;
            }
            catch
            {
            }
            return lastName;
        }
        public bool IsDiagram => Diagram != null;
        public string ShortDisplayName => System.IO.Path.GetFileNameWithoutExtension(ThisPath.Name);
        public bool IsFileDiagram { get; set; } = false;
        public bool IsFileExcel { get; set; } = false;
        public bool IsFileWord { get; set; } = false;
        public bool IsFileArchive { get; set; } = false;
        public bool IsFileAudio { get; set; } = false;
        public bool IsFileImage { get; set; } = false;
        public bool IsFilePdf { get; set; } = false;
        public bool IsFilePowerpoint { get; set; } = false;
        /// <summary>
        /// Every flag is cleared first, so a path whose extension is not in these lists leaves them
        /// all false. These are plain auto properties and raise no change notification.
        /// </summary>
        private void SetFileType()
        {
            IsFileDiagram = false;
            IsFileExcel = false;
            IsFileWord = false;
            IsFileArchive = false;
            IsFileAudio = false;
            IsFileImage = false;
            IsFilePdf = false;
            IsFilePowerpoint = false;
            if (ThisPath == null) { return; }
            var ext = ThisPath.Extension.ToLower();
            IsFileDiagram = ext == $".{Variables.DiagramExtension}";
            IsFileExcel = ext == ".xls" || ext == ".xlsx" || ext == ".xlsm";
            IsFileWord = ext == ".doc" || ext == ".docx";
            IsFilePowerpoint = ext == ".ppt" || ext == ".pptx";
            IsFileArchive = ext == ".zip" || ext == ".rar" || ext == ".7z" || ext == ".tar" || ext == ".bz2" || ext == ".gz" || ext == ".lz";
            IsFileAudio = ext == ".wav" || ext == ".mp3" || ext == ".ogg" || ext == ".flac";
            IsFileImage = ext == ".png" || ext == ".bmp" || ext == ".jpeg" || ext == ".jpg";
            IsFilePdf = ext == ".pdf";
        }

        /// <summary>
        /// Called when an ancestor folder is renamed: PathNetCore.RenamePath maps the file's path
        /// from lastFullName to newFullName, and SetData then applies it.
        /// </summary>
        internal void RenameFolder(string lastFullName, string newFullName)
        {
            string path = PathNetCore.RenamePath(_thisPath.FullName, lastFullName, newFullName);
            SetData(Folder, path);
        }

        public bool CanDrag => _Folder != null;
        /// <summary>
        /// A file node accepts no dragged objects or files, so all four drop members return false.
        /// </summary>
        public bool CanDrop(IDragDrop draggedObject)
        {
            return false;
        }
        public bool Drop(IDragDrop draggedObject)
        {
            return false;
        }

        public bool CanDropFiles(StringCollection draggedList)
        {
            return false;
        }

        public bool DropFiles(StringCollection draggedList)
        {
            return false;
        }

        /// <summary>
        /// When the stored path no longer exists, the file is looked for under the same name in its
        /// folder's directory. Example: a stored /old/a.txt is missing and the folder is /proj, so
        /// if /proj/a.txt exists the item is repointed there. With no folder, the exception is
        /// swallowed and nothing changes.
        /// </summary>
        internal void Correct()
        {
            try
            {
                string newPath = ThisPath.FullName;
                if (System.IO.File.Exists(newPath))
                {
                    return;
                }
                newPath = System.IO.Path.Combine(Folder.ThisPath.FullName, ThisPath.Name);
                if (System.IO.File.Exists(newPath))
                {
                    SetData(Folder, newPath);
                }
            }
            catch
            {
            }
        }
    }
}
