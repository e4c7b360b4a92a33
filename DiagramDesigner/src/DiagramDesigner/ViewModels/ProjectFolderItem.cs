/*
 * Models one directory of a project tree as a node tied to a real directory on disk, holding child
 * folders, files and links and exposing them together as Children. Recursive walks over the
 * subtree collect diagrams, files, links or folders, and the path lookups used by import, load and
 * move are built on them. ToProjectObject saves the tree with files and subfolders relative to
 * their parent directory and links by absolute path; FromProjectObject rebuilds it. Renames and
 * moves change the disk first and then rewrite the stored paths of the whole subtree. A node whose
 * parent Folder is null acts as the root: it cannot be dragged, and setting its DisplayName
 * renames nothing on disk.
 */
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.Views;
using Newtonsoft.Json;
using System;
using PSHelpers;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace DiagramDesigner.ViewModels {
	#region class : ProjectFolderItem
	internal class ProjectFolderItem : TreeViewItem, IDragDrop {
		#region Properties
		/// <summary>
		/// Parent folder. A null value marks the root, which CanDrag, the DisplayName setter,
		/// ImportDirectory and GetInstance all test for.
		/// </summary>
		private ProjectFolderItem _Folder = null;
		public ProjectFolderItem Folder => _Folder;
		/// <summary>
		/// Copied from the parent in SetData, so a root node must have it assigned directly.
		/// </summary>
		public ProjectViewModel OwnerProject { get; internal set; }
		/// <summary>
		/// Directory on disk. It stays null until a non-empty path reaches SetData or Clear.
		/// </summary>
		private DirectoryInfo _thisPath = null;
		public DirectoryInfo ThisPath => _thisPath;
		public override string ToString() {
			return ThisPath?.FullName ?? "";
		}
		public ProjectFolderItemCollection Folders { get; set; } = new ProjectFolderItemCollection();
		public ProjectFileItemCollection Files { get; set; } = new ProjectFileItemCollection();
		public ProjectLinkItemCollection Links { get; set; } = new ProjectLinkItemCollection();
		#endregion

		#region Constructor
		public ProjectFolderItem(ProjectFolderItem parent) {
			SetData(parent, null);
		}
		public ProjectFolderItem(ProjectFolderItem parent, string fullName) {
			SetData(parent, fullName);
		}
		/// <summary>
		/// Sets the parent and, when a path is given, creates the directory (DirectoryInfo.Create
		/// does nothing if it already exists). The display name is written to the field rather than
		/// through DisplayName, because the setter would try to rename the directory on disk. Only
		/// a node with a parent takes its name from the directory, so a root keeps the NoName
		/// default.
		/// </summary>
		internal void SetData(ProjectFolderItem toFolder, string fileName) {
			_Folder = toFolder;
			if (toFolder != null) {
				OwnerProject = toFolder.OwnerProject;
			}
			if (fileName.IsNotEmpty()) {
				_thisPath = new DirectoryInfo(fileName);
				_thisPath.Create();
			}

			if (Folder != null && _thisPath != null) {
				_displayName = _thisPath.Name;
				OnChandeDisplayName();
			}
		}
		private void OnChandeDisplayName() {
			OnPropertyChanged("DisplayName");
		}
		#endregion

		#region Extra Properties
		/// <summary>
		/// Dynamic allocation
		/// </summary>
		public IList Children {
			// Builds a new collection on every read, in the order folders, files, links. Adding to
			// or removing from the result does not change this node.
			get {
				ObservableCollection<TreeViewItem> result = new ObservableCollection<TreeViewItem>();
				foreach (ProjectFolderItem item in Folders) {
					result.Add(item);
				}
				foreach (ProjectFileItem item in Files) {
					result.Add(item);
				}
				foreach (ProjectLinkItem item in Links) {
					result.Add(item);
				}
				return result;
			}
		}
		private string _displayName = Languages.Properties.Resources.NoName;
		/// <summary>
		/// Name in the project tree
		/// </summary>
		public string DisplayName {
			get => _displayName;
			// Only a non-root node with a changed name goes through Rename. Rename can hand back
			// the old name on conflict or failure, so the stored value may differ from the
			// assigned one.
			set {
				string newName = value;
				if (Folder != null) {
					if (_displayName != newName) {
						newName = Rename(newName, _displayName);
					}
				}
				SetProperty(ref _displayName, newName);
			}
		}

		/// <summary>
		/// Returns the first diagram with Main set, in the depth-first order of GetAllDiagram, or
		/// null if there is none.
		/// </summary>
		internal DiagramViewModel GetMainDiagram() {
			foreach (ProjectFileItem fItem in GetAllDiagram()) {
				if (fItem.Main) {
					return fItem.Diagram;
				}
			}
			return null;
		}
		/// <summary>
		/// Example: a folder at C:\P\A renamed to "B" gives C:\P\B. If the sibling check finds a
		/// folder already named "B", the old name is kept. For a change of case only ("a" to "A"),
		/// the directory is not moved but the stored paths are still rewritten. Any exception
		/// returns the old name, so the tree keeps its previous state in the display.
		/// </summary>
		private string Rename(string newName, string lastName) {
			try {
				if (newName.IsEmpty()) {
					return lastName;
				}

				string lastFullName = ThisPath.FullName;
				// ThisPath.Parent is the disk parent, which can differ from the tree parent Folder
				// used for the clash check below.
				string newFullName = Path.Combine(ThisPath.Parent.FullName, newName);
				if (lastFullName == newFullName) {
					return newName;
				}
				// Compares display names of the parent's subfolders with a case-sensitive string
				// match.
				if (Folder.ExistsFolder(newName)) {
					return lastName;
				}

				if (lastFullName.ToLower() != newFullName.ToLower()) {
					PathNetCore.MoveDirectory(lastFullName, newFullName);
				}

				// Rewrites the stored path of this folder, its files and every descendant folder
				// using the old and new prefixes.
				Rename(this, lastFullName, newFullName);

				return newName;
			}
			catch { }
			return lastName;
		}
		private bool ExistsFolder(string name) {
			foreach (ProjectFolderItem item in Folders) {
				if (item.DisplayName == name) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Recursive. Each folder's path goes through PathNetCore.RenamePath with the old and new
		/// prefix, and each file in that folder is given the same pair through RenameFolder.
		/// </summary>
		private void Rename(ProjectFolderItem mainfolder, string lastFullName, string newFullName) {
			mainfolder._thisPath = new DirectoryInfo(PathNetCore.RenamePath(mainfolder._thisPath.FullName, lastFullName, newFullName));
			foreach (ProjectFileItem fileItem in mainfolder.Files) {
				fileItem.RenameFolder(lastFullName, newFullName);
			}
			foreach (ProjectFolderItem item in mainfolder.Folders) {
				Rename(item, lastFullName, newFullName);
			}
		}

		#endregion

		#region File Handling
		/// <summary>
		/// list of ProjectFileItem
		/// </summary>
		internal ProjectFileItem[] GetAllDiagram() {
			// Order: this folder's diagram files, then its diagram links (contributing their
			// FileItem), then each subfolder depth first.
			List<ProjectFileItem> result = new List<ProjectFileItem>();
			GetAllDiagram(this, ref result);
			return result.ToArray();
		}
		private void GetAllDiagram(ProjectFolderItem mainfolder, ref List<ProjectFileItem> result) {
			foreach (ProjectFileItem fileItem in mainfolder.Files) {
				if (fileItem.IsDiagram) {
					result.Add(fileItem);
				}
			}
			foreach (ProjectLinkItem linkItem in mainfolder.Links) {
				if (linkItem.IsDiagram) {
					result.Add(linkItem.FileItem);
				}
			}
			foreach (ProjectFolderItem item in mainfolder.Folders) {
				GetAllDiagram(item, ref result);
			}
		}
		/// <summary>
		/// list of ProjectFileItem
		/// </summary>
		internal ProjectFileItem[] GetAllFiles() {
			List<ProjectFileItem> result = new List<ProjectFileItem>();
			GetAllFiles(this, ref result);
			return result.ToArray();
		}
		/// <summary>
		/// Collects only entries of Files. Items held as links are not included.
		/// </summary>
		private void GetAllFiles(ProjectFolderItem mainfolder, ref List<ProjectFileItem> result) {
			foreach (ProjectFileItem fileItem in mainfolder.Files) {
				result.Add(fileItem);
			}
			foreach (ProjectFolderItem item in mainfolder.Folders) {
				GetAllFiles(item, ref result);
			}
		}
		/// <summary>
		/// list of ProjectLinkItem
		/// </summary>
		internal ProjectLinkItem[] GetAllLinks() {
			List<ProjectLinkItem> result = new List<ProjectLinkItem>();
			GetAllLinks(this, ref result);
			return result.ToArray();
		}
		private void GetAllLinks(ProjectFolderItem mainfolder, ref List<ProjectLinkItem> result) {
			foreach (ProjectLinkItem linkItem in mainfolder.Links) {
				result.Add(linkItem);
			}
			foreach (ProjectFolderItem item in mainfolder.Folders) {
				GetAllLinks(item, ref result);
			}
		}
		/// <summary>
		/// list of ProjectFolderItem
		/// </summary>
		internal ProjectFolderItem[] GetAllFolders() {
			List<ProjectFolderItem> result = new List<ProjectFolderItem>();
			GetAllFolders(this, ref result);
			return result.ToArray();
		}
		/// <summary>
		/// Pre-order walk that leaves out the starting folder itself.
		/// </summary>
		private void GetAllFolders(ProjectFolderItem mainfolder, ref List<ProjectFolderItem> result) {
			foreach (ProjectFolderItem item in mainfolder.Folders) {
				result.Add(item);
				GetAllFolders(item, ref result);
			}
		}

		/// <summary>
		/// Remove Diagram
		/// </summary>
		internal void RemoveDiagram(DiagramViewModel content) {
			RemoveDiagram(this, content);
		}
		/// <summary>
		/// Matches by reference and removes only the first hit. It returns right after Remove, so
		/// the foreach never continues over the changed collection. Diagrams held as links are not
		/// searched.
		/// </summary>
		private bool RemoveDiagram(ProjectFolderItem mainfolder, DiagramViewModel content) {
			foreach (ProjectFileItem fileItem in mainfolder.Files) {
				if (fileItem.Diagram == content) {
					mainfolder.Files.Remove(fileItem);
					return true;
				}
			}
			foreach (ProjectFolderItem item in mainfolder.Folders) {
				if (RemoveDiagram(item, content)) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Set Main Diagram
		/// </summary>
		internal DiagramViewModel SetMainFirst() {
			// Sets only the first diagram's flag and leaves every other Main flag as it is.
			ProjectFileItem[] fileDiagramItems = GetAllDiagram();
			if (fileDiagramItems.Length == 0) {
				return null;
			}
			fileDiagramItems[0].Main = true;
			return fileDiagramItems[0].Diagram;
		}
		/// <summary>
		/// Clear Main Flags and set Main Diagram
		/// </summary>
		internal void ClearMainFlag(DiagramViewModel exclude = null) {
			// Files are matched against the excluded diagram by display name, so every file
			// sharing that name keeps its flag. If reading exclude.FileItem throws (for example,
			// when it is null), the exception is swallowed and the file is cleared.
			foreach (ProjectFileItem fileItem in GetAllFiles()) {
				try {
					if (exclude != null && exclude.FileItem.DisplayName == fileItem.DisplayName) { continue; }
				}
				catch { }
				fileItem.Main = false;
			}
		}

		/// <summary>
		/// Empties Folders and Files, but Links are kept. The path is replaced only when a
		/// non-empty name is passed.
		/// </summary>
		internal void Clear(string fullName = null) {
			Folders.Clear();
			Files.Clear();
			if (fullName.IsNotEmpty()) {
				_thisPath = new DirectoryInfo(fullName);
			}
		}
		#endregion

		#region Project Object

		/// <summary>
		/// The result holds a single top folder entry for this node, with no RelativePath set.
		/// Everything else is nested inside it.
		/// </summary>
		internal ProjectObject ToProjectObject() {
			ProjectObject result = new ProjectObject();
			ProjectFolderObject thisFolderObj = new ProjectFolderObject();
			result.Folders.Add(thisFolderObj);
			AddFolder(ref thisFolderObj, this);
			return result;
		}


		private void AddFolder(ref ProjectFolderObject thisFolderObj, ProjectFolderItem thisFolder) {
			foreach (ProjectFileItem fileItem in thisFolder.Files) {
				// Files flagged IsNotInProject are not saved. Correct runs on each saved file
				// before its path is read.
				if (fileItem.IsNotInProject == false) {
					fileItem.Correct();
					ProjectFileObject fileObj = new ProjectFileObject();
					// Relative to the containing folder: for folder C:\P\Sub and file C:\P\Sub\d.x
					// this stores "d.x".
					fileObj.RelativePath = PathNetCore.GetRelativePath(thisFolder.ThisPath.FullName, fileItem.ThisPath.FullName);
					fileObj.Main = fileItem.Main;
					fileObj.Showing = fileItem.Showing;
					fileObj.Pinned = fileItem.Pinned;
					thisFolderObj.Files.Add(fileObj);
				}
			}
			foreach (ProjectLinkItem linkItem in thisFolder.Links) {
				ProjectLinkObject linkObj = new ProjectLinkObject();
				// Links are stored as absolute paths, since their targets need not lie under the
				// project directory.
				linkObj.AbsolutePath = linkItem.ThisPath.FullName;
				linkObj.UrlLink = linkItem.UrlLink;
				linkObj.UrlLinkUpdateOpenProject = linkItem.UrlLinkUpdateOpenProject;
				linkObj.UrlLinkUpdatePublish = linkItem.UrlLinkUpdatePublish;
				linkObj.Showing = linkItem.Showing;
				thisFolderObj.Links.Add(linkObj);
			}
			foreach (ProjectFolderItem folderItem in thisFolder.Folders) {
				ProjectFolderObject folderObj = new ProjectFolderObject();
				folderObj.RelativePath = PathNetCore.GetRelativePath(thisFolder.ThisPath.FullName, folderItem.ThisPath.FullName);
				thisFolderObj.Folders.Add(folderObj);
				AddFolder(ref folderObj, folderItem);
			}
		}

		/// <summary>
		/// Reads one of two layouts. With isLastProject, it uses the flat obj.Files list with paths
		/// relative to this root and places each file in a folder derived from its path. Otherwise
		/// it walks the nested tree in obj.Folders[0] and ignores obj.Files. Null lists are
		/// replaced with empty ones so the loops can run.
		/// </summary>
		internal void FromProjectObject(ProjectObject obj, bool isLastProject) {
			obj.Files ??= new List<ProjectFileObject>();
			obj.Folders ??= new List<ProjectFolderObject>();
			obj.Links ??= new List<ProjectLinkObject>();

			if (isLastProject) {
				foreach (ProjectFileObject fileObject in obj.Files) {
					// Example: root C:\P with RelativePath "Sub\d.x" gives C:\P\Sub\d.x, and the
					// lookup below gets or creates the Sub folder for it.
					string argNewName = Path.GetFullPath(Path.Combine(ThisPath.FullName, fileObject.RelativePath));
					ProjectFolderItem toFolder = GetFolderFromRelativePath(this.ThisPath.FullName, argNewName);
					// The lookup returns null for paths outside the root or under a .backup
					// directory, and such files are then imported into the root.
					if (toFolder == null) { toFolder = this; }

					ProjectFileItem newFileItem = toFolder.ImportFile(argNewName, false);
					App.MainModel.cShowProgress?.StepProgressDiagram(argNewName);
					newFileItem.Main = fileObject.Main;
					newFileItem.Showing = fileObject.Showing;
					newFileItem.Pinned = fileObject.Pinned;
				}
			}
			else {
				if (obj.Folders.Count > 0) {
					ProjectFolderItem thisFolder = this;
					FromFolderObject(ref thisFolder, obj.Folders[0]);
				}
			}
		}

		/// <summary>
		/// Resolves paths against toFolder, the node being filled. Duplicates are found by
		/// searching this node's subtree. App.DoEvents runs between items while a project loads.
		/// </summary>
		private void FromFolderObject(ref ProjectFolderItem toFolder, ProjectFolderObject mainFolder) {
			mainFolder.Files ??= new List<ProjectFileObject>();
			mainFolder.Folders ??= new List<ProjectFolderObject>();
			mainFolder.Links ??= new List<ProjectLinkObject>();

			foreach (ProjectFileObject fileObject in mainFolder.Files) {
				string argNewName = Path.GetFullPath(Path.Combine(toFolder.ThisPath.FullName, fileObject.RelativePath));
				if (GetFile(argNewName) == null) {
					App.MainModel.CheckExistsDiagram(argNewName);

					ProjectFileItem newFileItem = new ProjectFileItem(toFolder, argNewName, fileObject.Showing);
					newFileItem.Main = fileObject.Main;
					newFileItem.Showing = fileObject.Showing;
					newFileItem.Pinned = fileObject.Pinned;
					toFolder.Files.Add(newFileItem);
					App.MainModel.cShowProgress?.StepProgressDiagram(argNewName);
					App.DoEvents(10);
				}
			}
			foreach (ProjectLinkObject linkObject in mainFolder.Links) {
				string linkFullName = linkObject.AbsolutePath;
				string urlLink = linkObject.UrlLink;

				// If the stored absolute target is missing, a file with the same name in
				// toFolder's directory is tried instead. When that file exists, it becomes a
				// regular file item with Main false, or is skipped if already present. When it
				// does not exist, linkFullName keeps the toFolder-based path, and the link below
				// is created with that path.
				if (File.Exists(linkFullName) == false) {
					// try relative
					linkFullName = Path.Combine(toFolder.ThisPath.FullName, Path.GetFileName(linkFullName));
					if (File.Exists(linkFullName)) {
						var fileItem = GetFile(linkFullName);
						if (fileItem != null) { continue; }

						App.MainModel.CheckExistsDiagram(linkFullName);

						ProjectFileItem newFileItem = new ProjectFileItem(toFolder, linkFullName, linkObject.Showing);
						newFileItem.Main = false;
						newFileItem.Showing = linkObject.Showing;
						newFileItem.Pinned = linkObject.Pinned;
						toFolder.Files.Add(newFileItem);
						App.MainModel.cShowProgress?.StepProgressDiagram(linkFullName);
						App.DoEvents(10);
						continue;
					}
				}

				if (GetLink(linkFullName) == null) {
					App.MainModel.CheckExistsDiagram(linkFullName);

					// Downloads only when a URL is set, the open-project update flag is on, and
					// the target lies inside the root folder's directory (GetInstance walks up to
					// the root). A failed download is logged, and the link is still added.
					if (urlLink.IsNotEmpty() && linkObject.UrlLinkUpdateOpenProject && IsInsideFolder(GetInstance(toFolder).ThisPath, linkFullName)) {
						using (ClassWebClient web = ClassWebClient.Create()) {
							web.MyDownloadFile(urlLink, linkFullName);
							if (web.IsError) { App.cLog.Error($"{web.StatusCode} : {web.ErrorString}"); }
						}
					}

					ProjectLinkItem newLItem = new ProjectLinkItem(toFolder, linkFullName, urlLink, linkObject.Showing);
					newLItem.Showing = linkObject.Showing;
					newLItem.UrlLinkUpdatePublish = linkObject.UrlLinkUpdatePublish;
					newLItem.UrlLinkUpdateOpenProject = linkObject.UrlLinkUpdateOpenProject;
					toFolder.Links.Add(newLItem);
					App.MainModel.cShowProgress?.StepProgressDiagram(linkFullName);
					App.DoEvents(10);
				}
			}
			// Reuses an existing folder found anywhere in this subtree with the same full path,
			// and creates one only when none exists.
			foreach (ProjectFolderObject subfolder in mainFolder.Folders) {
				string argNewName = Path.GetFullPath(Path.Combine(toFolder.ThisPath.FullName, subfolder.RelativePath));
				ProjectFolderItem newFolderItem = GetFolder(argNewName);
				if (newFolderItem == null) {
					newFolderItem = new ProjectFolderItem(toFolder, argNewName);
					toFolder.Folders.Add(newFolderItem);
				}
				FromFolderObject(ref newFolderItem, subfolder);
				App.DoEvents(10);
			}
		}




		/// <summary>
		/// The prefix test is a case-sensitive string match. Paths containing a .backup directory
		/// give null. The remainder is split into segments; all but the last (the file name) become
		/// folders. Example: start C:\P, full C:\P\A\B\d.x gives segments A, B, d.x, so A and then
		/// A\B are fetched or created and B is returned. Any exception falls back to this node.
		/// </summary>
		public ProjectFolderItem GetFolderFromRelativePath(string startPath, string fullPath) {
			try {
				if (fullPath.StartsWith(startPath) == false) {
					return null;
				}
				if (fullPath.Contains($"{Path.DirectorySeparatorChar}.backup{Path.DirectorySeparatorChar}")) {
					return null;
				}

				string[] p = fullPath.Substring(startPath.Length).Split(new string[] { $"{Path.DirectorySeparatorChar}" }, StringSplitOptions.RemoveEmptyEntries);
				ProjectFolderItem currentItem = this;
				for (int i = 0; i < p.Length - 1; i++) {
					currentItem = currentItem.GetOrCreateFolder(Path.Combine(currentItem.ThisPath.FullName, p[i]));
				}
				return currentItem;
			}
			catch { }
			return this; // default
		}
		public ProjectFolderItem GetFolderFromRelativePath(string fullPath) {
			if (this.ThisPath == null) { return null; }
			return GetFolderFromRelativePath(this.ThisPath.FullName, fullPath);
		}

		/// <summary>
		/// Example: with base C:\P, the path C:\Q\f gives "..\Q\f" and returns false. A path on
		/// another drive comes back rooted and also returns false. The base itself gives "." and
		/// returns true.
		/// </summary>
		private static bool IsInsideFolder(DirectoryInfo baseFolder, string fullPath) {
			if (baseFolder == null || fullPath.IsEmpty()) { return false; }
			string rel = Path.GetRelativePath(baseFolder.FullName, Path.GetFullPath(fullPath));
			return rel != ".." && !rel.StartsWith(".." + Path.DirectorySeparatorChar) && !rel.StartsWith(".." + Path.AltDirectorySeparatorChar) && !Path.IsPathRooted(rel);
		}

		#endregion

		#region Import

		/// <summary>
		/// If fullName is not this folder's own directory, a child named after the source directory
		/// is fetched or created, and the contents go there. Hidden files and project or compiled
		/// project files (compared case-insensitively) are skipped. Files are copied in through
		/// ImportFile or referenced in place as links.
		/// </summary>
		internal ProjectFolderItem ImportDirectory(string fullName, bool asLink = false) {
			ProjectFolderItem thisFolder = this;
			DirectoryInfo info = new DirectoryInfo(fullName);
			if (ThisPath.FullName != info.FullName) {
				thisFolder = GetOrCreateFolder(Path.Combine(ThisPath.FullName, info.Name));
			}
			foreach (FileInfo fileInfo in info.GetFiles()) {
				if (fileInfo.Attributes.HasFlag(FileAttributes.Hidden)) { continue; }
				if (fileInfo.Extension.ToLower() == "." + Variables.ProjectExtension) { continue; }
				if (fileInfo.Extension.ToLower() == "." + Variables.CompiledProjectExtension) { continue; }
				
				if (asLink == true) {
					thisFolder.ImportLink(fileInfo.FullName);
				}
				else {
					thisFolder.ImportFile(fileInfo.FullName, false);
				}
			}
			foreach (DirectoryInfo dirInfo in info.GetDirectories()) {
				// Tests this node, not thisFolder, so images and library are skipped only among
				// the source's immediate subdirectories when the import starts at the root.
				if (Folder == null) {
					if (dirInfo.Name.ToLower() == "images") { continue; }
					if (dirInfo.Name.ToLower() == "library") { continue; }
				}
				if (dirInfo.Attributes.HasFlag(FileAttributes.Hidden)) { continue; }
				thisFolder.ImportDirectory(dirInfo.FullName, asLink);
			}
			return thisFolder;
		}
		/// <summary>
		/// Copies the file into this folder's directory under its own name, or under the unique
		/// name from the project when checkUniqueDiagramName is set.
		/// </summary>
		public ProjectFileItem ImportFile(string fullName, bool checkUniqueDiagramName) {
			App.DoEvents(10);
			FileInfo fileInfo = new FileInfo(fullName);
			string fileName = fileInfo.Name;
			if (checkUniqueDiagramName) {
				fileName = App.MainModel.Project.CheckUniqueDiagramName(fileName);
			}
			return GetOrCreateFile(Path.Combine(ThisPath.FullName, fileName), fileInfo.FullName);
		}
		/// <summary>
		/// References the file where it is, with no copy and no duplicate check.
		/// </summary>
		public ProjectLinkItem ImportLink(string fullName) {
			ProjectLinkItem linkItem = new ProjectLinkItem(this, fullName, null, false);
			Links.Add(linkItem);
			return linkItem;
		}
		/// <summary>
		/// Downloads into this folder's directory. It returns null on a download error or any
		/// exception, and no link is added in that case.
		/// </summary>
		public ProjectLinkItem ImportLink(string name, string url) {
			try {
				string fullName = Path.Combine(ThisPath.FullName, name);
				using (var web = ClassWebClient.Create()) {
					web.MyDownloadFile(url, fullName);
					if (web.IsError) {
						App.cLog.Error($"{web.StatusCode} : {web.ErrorString}");
						return null;
					}
					ProjectLinkItem linkItem = new ProjectLinkItem(this, fullName, url, false);
					Links.Add(linkItem);
					return linkItem;
				}
			}
			catch(Exception e) {
				App.cLog.Error(e);
				return null;
			}
		}
		/// <summary>
		/// Copies only when the target is missing and the source exists, so an existing target is
		/// never overwritten here. The existing-item search covers this node's subtree by exact
		/// full-path string.
		/// </summary>
		private ProjectFileItem GetOrCreateFile(string fullName, string origFullName) {
			if (File.Exists(fullName) == false) {
				if (File.Exists(origFullName)) {
					File.Copy(origFullName, fullName, true);
				}
			}
			foreach (ProjectFileItem existsItem in GetAllFiles()) {
				if (existsItem.ThisPath.FullName == fullName) { return existsItem; }
			}
			ProjectFileItem newItem = new ProjectFileItem(this, fullName, false);
			Files.Add(newItem);
			return newItem;
		}
		private ProjectFolderItem GetFolder(string fullName) {
			foreach (ProjectFolderItem existsItem in GetAllFolders()) {
				if (existsItem.ThisPath.FullName == fullName) { return existsItem; }
			}
			return null;
		}
		private ProjectFileItem GetFile(string fullName) {
			foreach (ProjectFileItem existsItem in GetAllFiles()) {
				if (existsItem.ThisPath.FullName == fullName) { return existsItem; }
			}
			return null;
		}
		private ProjectLinkItem GetLink(string fullName) {
			foreach (ProjectLinkItem existsItem in GetAllLinks()) {
				if (existsItem.ThisPath.FullName == fullName) { return existsItem; }
			}
			return null;
		}
		/// <summary>
		/// Searches the whole subtree, but a newly created folder is always added as a direct child
		/// of this node. Its constructor creates the directory.
		/// </summary>
		private ProjectFolderItem GetOrCreateFolder(string fullName) {
			foreach (ProjectFolderItem existsItem in GetAllFolders()) {
				if (existsItem.ThisPath.FullName == fullName) { return existsItem; }
			}
			ProjectFolderItem newItem = new ProjectFolderItem(this, fullName);
			Folders.Add(newItem);
			return newItem;
		}

		/// <summary>
		/// Has no duplicate check. The directory is created by the constructor.
		/// </summary>
		internal ProjectFolderItem AddFolder(string newName) {
			string fileName = Path.Combine(ThisPath.FullName, newName);
			ProjectFolderItem newItem = new ProjectFolderItem(this, fileName);
			Folders.Add(newItem);
			return newItem;
		}

		#endregion

		#region Remove
		/// <summary>
		/// Acts on the item's own parent, not on this node. Delete errors are ignored, so the node
		/// is removed even if the directory remains. A root item (no parent) is never removed from
		/// any list.
		/// </summary>
		internal void RemoveFolderItem(ProjectFolderItem item, bool permamently) {
			if (permamently == true) {
				try {
					Directory.Delete(item.ThisPath.FullName, true);
				} catch { }
			}
			if (item.Folder == null) { return; }
			item.Folder.Folders.Remove(item);
		}
		internal void RemoveFileItem(ProjectFileItem item, bool permamently) {
			if (permamently == true) {
				try {
					File.Delete(item.ThisPath.FullName);
				} catch { }
			}
			if (item.Folder == null) { return; }
			item.Folder.Files.Remove(item);
		}
		/// <summary>
		/// Never deletes the target file; permamently has no effect here.
		/// </summary>
		internal void RemoveLinkItem(ProjectLinkItem item, bool permamently) {
			if (item.Folder == null) { return; }
			item.Folder.Links.Remove(item);
		}
		#endregion

		#region Drag & Drop

		public bool CanDrag => (Folder == null) ? false : true;
		/// <summary>
		/// The only drop refused is a folder onto itself.
		/// </summary>
		public bool CanDrop(IDragDrop draggedObject) {
			if (draggedObject is ProjectFolderItem folderItem) {
				if (folderItem == this) {
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Hands the dragged item's path to the project's cut-and-paste handlers. Other dropped
		/// kinds fall through and still return true.
		/// </summary>
		public bool Drop(IDragDrop draggedObject) {
			if (draggedObject is ProjectFolderItem itemFolder) {
				if (itemFolder == this) {
					return false;
				}
				App.MainModel.Project.OnFolderPaste_FolderCut(this, itemFolder.ThisPath.FullName);
			}
			if (draggedObject is ProjectFileItem itemFile) {
				App.MainModel.Project.OnFolderPaste_FileCut(this, itemFile.ThisPath.FullName);
			}
			return true;
		}

		public bool CanDropFiles(StringCollection draggedList) {
			return true;
		}
		/// <summary>
		/// Each dropped path goes to the project's import handler for this folder.
		/// </summary>
		public bool DropFiles(StringCollection draggedList) {
			foreach (string fullName in draggedList) {
				App.MainModel.Project.OnFolderPaste_ImportItem(this, fullName);
			}
			return true;
		}
		#endregion

		#region Move & Cut & Paste
		/// <summary>
		/// Moves the directory (skipped when only the case differs), detaches the node from its old
		/// parent (or from the root's list if it has none), then reattaches it under toFolder
		/// through SetData, which also resets its display name. Finally it rewrites the paths of
		/// the subtree. Any exception silently stops the remaining steps.
		/// </summary>
		internal void MoveFolderItem(ProjectFolderItem thisItem, ProjectFolderItem toFolder) {
			try {
				string lastFullName = thisItem.ThisPath.FullName;
				string newFullName = Path.Combine(toFolder.ThisPath.FullName, thisItem.ThisPath.Name);
				if (lastFullName.ToLower() != newFullName.ToLower()) {
					PathNetCore.MoveDirectory(lastFullName, newFullName);
				}
				if (thisItem.Folder != null) {
					thisItem.Folder.Folders.Remove(thisItem);
				}
				else {
					GetInstance(toFolder).Folders.Remove(thisItem);
				}
				thisItem.SetData(toFolder, newFullName);
				toFolder.Folders.Add(thisItem);
				Rename(thisItem, lastFullName, newFullName);
			}
			catch { }
		}
		/// <summary>
		/// The disk step runs only when the target is free and the source exists. A file not in the
		/// project is copied rather than moved. The tree is updated even when the disk step was
		/// skipped.
		/// </summary>
		internal void MoveFileItem(ProjectFileItem thisItem, ProjectFolderItem toFolder) {
			try {
				string lastFullName = thisItem.ThisPath.FullName;
				string newFullName = Path.Combine(toFolder.ThisPath.FullName, thisItem.ThisPath.Name);
				if (lastFullName.ToLower() != newFullName.ToLower() && !File.Exists(newFullName) && File.Exists(lastFullName)) {
					if (thisItem.IsNotInProject) {
						File.Copy(lastFullName, newFullName);
					}
					else {
						File.Move(lastFullName, newFullName);
					}
				}
				if (thisItem.Folder != null) {
					thisItem.Folder.Files.Remove(thisItem);
				}
				else {
					GetInstance(toFolder).Files.Remove(thisItem);
				}
				thisItem.SetData(toFolder, newFullName);
				toFolder.Files.Add(thisItem);
			}
			catch { }
		}
		/// <summary>
		/// Copies the linked file into the destination and replaces the link with a regular file
		/// item holding the same diagram. It returns null if any step throws.
		/// </summary>
		internal ProjectFileItem MoveLinkItem(ProjectLinkItem thisItem, ProjectFolderItem toFolder) {
			try {
				string lastFullName = thisItem.ThisPath.FullName;
				string newFullName = Path.Combine(toFolder.ThisPath.FullName, thisItem.ThisPath.Name);
				if (lastFullName.ToLower() != newFullName.ToLower() && !File.Exists(newFullName) && File.Exists(lastFullName)) {
					File.Copy(lastFullName, newFullName);
				}
				if (thisItem.Folder != null) {
					thisItem.Folder.Links.Remove(thisItem);
				}
				else {
					GetInstance(toFolder).Links.Remove(thisItem);
				}
				ProjectFileItem newItem = new ProjectFileItem(toFolder, newFullName, thisItem.Diagram);
				toFolder.Files.Add(newItem);
				return newItem;
			}
			catch { return null; }
		}

		/// <summary>
		/// Walks up parent links to the root. For a null argument it returns this node.
		/// </summary>
		private ProjectFolderItem GetInstance(ProjectFolderItem folder) {
			if (folder == null) { return this; }
			if (folder.Folder == null) { return folder; }
			return GetInstance(folder.Folder);
		}
		#endregion

		#region Setting

		/// <summary>
		/// Checks only this folder's own links. Each link is repointed into newPath when a file
		/// with the same name exists there; otherwise it is left as it is. An exception ends the
		/// loop silently.
		/// </summary>
		internal void CorrectPathLinks(string newPath) {
			try {
				foreach (ProjectLinkItem item in this.Links) {
					var oldFullName = item.ThisPath.FullName;
					var newFullName = Path.Combine(newPath, item.ThisPath.Name);
					if (File.Exists(newFullName)) {
						item.SetData(this, newFullName, null);
					}
				}
			}
			catch { }
		}

		#endregion
	}
	#endregion
}
