/*
 * Models a diagram file as a tree node; editing DisplayName renames the file on disk with the
 * diagram extension forced.
 */
using DiagramDesigner.Models;
using MVVM_Framework;
using System;
using System.IO;

namespace DiagramDesigner.ViewModels
{
	public class FileViewModel : TreeViewItem
	{
		public FileViewModel(FileInfo file)
		{
			File = file;
			DisplayName = File.Name;
		}
		public FileInfo File { get; set; }
		public DirectoryInfo Directory => File.Directory;

		private string _displayName;
		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				if (SetProperty(ref _displayName, value))
				{
					if (File.Name != DisplayName)
					{
						Rename();
					}
				}
			}
		}

		private void Rename()
		{
			try
			{
				// Whatever extension is typed is replaced: "plan.txt" becomes "plan." plus
				// DiagramExtension.
				string displayname = Path.GetFileNameWithoutExtension(DisplayName) + "." + Globals.Variables.DiagramExtension;
				string filename = Path.Combine(File.DirectoryName, displayname);
				File.MoveTo(filename);
			}
			catch (Exception ex)
			{
				MessageBox.MessageError(ex.Message, null);
			}
			finally
			{
				// Syncs the shown name with the file's real name on success and reverts it on
				// failure; since they then match, Rename does not run again.
				DisplayName = File.Name;
			}
		}
	}
}
