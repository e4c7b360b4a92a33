/*
 * Models a directory as a tree node. Folders holds child nodes for non-hidden subdirectories,
 * followed by the diagram file entries from EnumerateDiagramFiles. Construction recurses, so the
 * whole subtree is read from disk at once. Editing DisplayName moves the directory on disk and
 * re-syncs the name. Update inserts a newly appeared entry at its ordered position, and Remove
 * searches the subtree for an item.
 */
using DiagramDesigner.Models;
using MVVM_Framework;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace DiagramDesigner.ViewModels
{
	public class FileSystemViewModel : TreeViewItem
	{
		private DirectoryInfo folder;
		public ObservableCollection<object> Folders { get; set; } = new ObservableCollection<object>();

		public FileSystemViewModel(DirectoryInfo directory)
		{
			// The Folder setter adds a null placeholder when the directory has any entries.
			// DisplayName then matches the real name, so no rename happens. RefreshFolder clears
			// Folders, which drops that placeholder.
			Folder = directory;
			DisplayName = Folder.Name;

			RefreshFolder();
		}

		private string _displayName;
		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				if (SetProperty(ref _displayName, value))
				{
					// Rename runs only when the text differs from the real name; its finally sets
					// the name back to Folder.Name, which matches, so it does not recurse.
					if (Folder.Name != DisplayName)
					{
						Rename();
					}
				}
			}
		}

		public DirectoryInfo Directory => Folder;

		private bool isExpanded;
		public virtual DirectoryInfo Folder
		{
			get => folder;
			set
			{
				SetProperty(ref folder, value);
				// The placeholder is added whenever the directory has any entries, files included.
				AddPlaceholderFolder();
			}
		}

		private void RefreshFolder()
		{
			Folders.Clear();
			foreach (DirectoryInfo di in Folder.GetDirectories())
			{
				if ((di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
				{
					Folders.Add(new FileSystemViewModel(di));
				}
			}

			// Diagram file entries always follow the subdirectories, an order that Update relies
			// on.
			Folders.AddRange(Folder.EnumerateDiagramFiles());
		}

		protected void AddPlaceholderFolder()
		{
			if (Folder?.GetFileSystemInfos().Length > 0)
			{
				Folders.Add(null);
			}
		}

		private void Rename()
		{
			try
			{
				// The new name stays in the same parent directory.
				string filename = Path.Combine(Folder.Parent.FullName, DisplayName);
				Folder.MoveTo(filename);
				RefreshFolder();
			}
			catch (Exception ex)
			{
				MessageBox.MessageError(ex.Message, null);
			}
			finally
			{
				// After success this is the new name; after failure it reverts to the old one.
				DisplayName = Folder.Name;
			}
		}

		/// <summary>
		/// Returns true only when obj is a direct child. Results from subfolders are ignored, so a
		/// removal deeper in the tree still returns false.
		/// </summary>
		public bool Remove(object obj)
		{

			if (!Folders.Remove(obj))
			{
				Folders.OfType<FileSystemViewModel>().ToList().ForEach(f => f.Remove(obj));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true when directory is this node or a descendant. At most one new entry,
		/// directories first, is inserted at its position in the GetDirectories then diagram
		/// file order.
		/// </summary>
		public bool Update(DirectoryInfo directory)
		{
			if (folder.FullName == directory.FullName)
			{
				// index counts directories first, then files, matching the RefreshFolder order.
				// For example, with A and B already shown and a new C on disk, C is inserted at
				// index 2.
				int index = -1;
				FileSystemInfo newFileSystem = null;
				foreach (DirectoryInfo dir in Folder.GetDirectories())
				{
					index++;
					if (!Folders.OfType<FileSystemViewModel>().Any(f => f.Folder.FullName == dir.FullName))
					{
						newFileSystem = dir;
						break;
					}
				}
				if (newFileSystem == null)
				{
					foreach (FileInfo file in Folder.EnumerateDiagramFiles().Select(f => f.File))
					{
						index++;
						if (!Folders.OfType<FileViewModel>().Any(f => f.File.FullName == file.FullName))
						{
							newFileSystem = file;
							break;
						}
					}
				}

				if (newFileSystem != null)
				{
					if (newFileSystem is DirectoryInfo)
						Folders.Insert(index, new FileSystemViewModel(newFileSystem as DirectoryInfo));
					else
						Folders.Insert(index, new FileViewModel(newFileSystem as FileInfo));
				}
				return true;
			}
			else
			{
				// Stops at the first subtree that claims the directory.
				foreach (FileSystemViewModel folder in Folders.OfType<FileSystemViewModel>())
				{
					if (folder.Update(directory))
					{
						return true;
					}
				}
			}

			return false;
		}



		public override string ToString()
		{
			return Folder.ToString();
		}

	}
}
