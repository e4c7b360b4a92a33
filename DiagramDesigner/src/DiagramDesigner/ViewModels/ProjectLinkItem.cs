/*
 * Wraps a linked file in a tree node whose path, diagram, folder and owner project all come from
 * an inner ProjectFileItem built with this link as its parent, so that item reports IsLink.
 * SetData rebuilds the inner item, stores the URL, takes the display name from the file name, sets
 * the file type flags and refreshes any diagram header. UpdateUrlLink reuses the stored URL and
 * the inner item's current path to overwrite the local file from the web.
 */
using Avalonia;
using Avalonia.Input;
using Avalonia.Media;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.Views;
using Languages.Properties;
using System;
using PSHelpers;
using System.Collections.Specialized;
using System.IO;

namespace DiagramDesigner.ViewModels
{
    /// <summary>
    /// Tree node for a linked file. The path, diagram and folder all come from an inner
    /// ProjectFileItem. A non-empty UrlLink lets the file be downloaded again from that address.
    /// </summary>
    internal class ProjectLinkItem : TreeViewItem,
        IDragDrop
    {

        private string _displayName = Languages.Properties.Resources.NoName;
        private bool _showing = false;
        private bool _pinned = false;
        private string _urlLink = null;

        public ProjectFileItem FileItem;

        /// <summary>
        /// Gives the full path of the inner file, or an empty string when that path is null.
        /// </summary>
        public override string ToString()
        {
            return ThisPath?.FullName ?? "";
        }

        public ProjectLinkItem(ProjectFolderItem parent, string filename, string UrlLink, bool showing)
        {
            // Showing must be set before SetData because the inner file item is created with it.
            Showing = showing;
            SetData(parent, filename, UrlLink);
        }

        /// <summary>
        /// These forwarders read whatever FileItem holds at the moment. After SetData they point at
        /// the new inner item. If FileItem is null, they throw.
        /// </summary>
        public FileInfo ThisPath => FileItem.ThisPath;
        public DiagramViewModel Diagram => FileItem.Diagram;

        internal void SetData(ProjectFolderItem toFolder, string fileName, string UrlLink)
        {
            // Every SetData call replaces FileItem with a new item, which loads the diagram again.
            FileItem = new ProjectFileItem(this, toFolder, fileName, Showing);
            // The URL is stored only after the inner item exists, and before SetFileType, which
            // reads IsUrlLink.
            _urlLink = UrlLink;
            _displayName = ThisPath.Name;
            OnChandeDisplayName();
            // This has to run after _urlLink is set. Otherwise a URL link would get file type
            // flags from its extension.
            SetFileType();
            if (Diagram != null)
            {
                Diagram.OnChangedHeader();
            }
        }
        private void OnChandeDisplayName()
        {
            OnPropertyChanged(nameof(DisplayName));
        }
        /// <summary>
        /// This follows whether the inner item really loaded a diagram, not the extension. A file
        /// with the diagram extension whose import failed has IsFileDiagram true but IsDiagram
        /// false.
        /// </summary>
        public bool IsDiagram => FileItem.IsDiagram;
        public ProjectFolderItem Folder => FileItem.Folder;
        public ProjectViewModel OwnerProject => FileItem.OwnerProject;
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
            // The value given is ignored. The link's name can only change through SetData.
            set
            {
                var val = _displayName;
                SetProperty(ref _displayName, val, nameof(DisplayName));
            }
        }
        public string ShortDisplayName => System.IO.Path.GetFileNameWithoutExtension(ThisPath.Name);
        /// <summary>
        /// Unlike ThisPath and the other forwarders, this guards a null FileItem and gives an empty
        /// string.
        /// </summary>
        public string FullPath => FileItem?.ThisPath.FullName ?? "";
        public bool IsFileDiagram { get; set; } = false;
        public bool IsFileExcel { get; set; } = false;
        public bool IsFileWord { get; set; } = false;
        public bool IsFileArchive { get; set; } = false;
        public bool IsFileAudio { get; set; } = false;
        public bool IsFileImage { get; set; } = false;
        public bool IsFilePdf { get; set; } = false;
        public bool IsFilePowerpoint { get; set; } = false;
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
            // URL links get no file type flags, whatever their extension.
            if (IsUrlLink) { return; }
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
        /// A link can be dragged only when its inner item sits in a folder. It never accepts drops,
        /// because all four drop methods return false.
        /// </summary>
        public bool CanDrag => FileItem != null && FileItem.Folder != null;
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
        /// Overwrites the local file with the download from UrlLink. Download errors are logged,
        /// and exceptions are swallowed. The loaded diagram is not reloaded here.
        /// </summary>
        internal void UpdateUrlLink()
        {
            try
            {
                // A link with no URL leaves the local file untouched.
                if (IsUrlLink == false) return;
                using (var client = ClassWebClient.Create())
                {
                    // The target is the inner item's current path, so the download replaces the
                    // file that FileItem points at.
                    client.MyDownloadFile(UrlLink, ThisPath.FullName);
                    // Failures the client reports through IsError, rather than by throwing, are
                    // logged with the status code and error text.
                    if (client.IsError)
                    {
                        App.cLog.Error($"{client.StatusCode} : {client.ErrorString}");
                    }
                }
            }
            catch
            {
            }
        }

        public bool IsUrlLink { get { return _urlLink.IsNotEmpty(); } }
        public bool UrlLinkUpdateOpenProject { get; set; } = false;
        public bool UrlLinkUpdatePublish { get; set; } = false;
        /// <summary>
        /// A null URL reads as an empty string, so callers get a string in both cases.
        /// </summary>
        public string UrlLink { get { return _urlLink ?? ""; } }
    }
}
