/*
 * Lets the user manage local block packages, which are toolbox .xaml files gathered from
 * configured folders and the MyBlocks folder, and also shows the remote package list. On load it
 * pauses the remote package updater, shows or fetches remote packages, and starts a short one-shot
 * timer. The timer scans the local files into LocalPackages and rebuilds the package grid.
 * Selecting a package fills the block grid. Package-level actions change files on disk and restart
 * the timer to rescan. Block-level actions edit the selected package in memory, save its file and
 * refill the block list. Closing saves the selected remote package and restarts the updater.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using static DiagramDesigner.ClassOrkestrData;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using EditMyBlocks;
using Languages.Properties;
using MainHelpers;
using MsBox.Avalonia.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml;
using ToolboxDesigner.Core;

using DiagramDesigner.Converters;
namespace DiagramDesigner.Windows
{
	public partial class ManagerPackageWindow : Window
	{
		/// <summary>
		/// Public flag set to true by every action that writes, copies, deletes or replaces a file
		/// in the local package folders; nothing in this window resets it. Export actions do not
		/// set it.
		/// </summary>
		public bool IsChangedLocalPackages = false;
		private string LastSelected_Guid;
		/// <summary>
		/// One-shot reload timer: each Start schedules a rescan 100 ms later and the tick stops the
		/// timer, so several Starts before it fires lead to a single rescan.
		/// </summary>
		private DispatcherTimer timer_initialize;
		/// <summary>
		/// Guards against running the load sequence twice if Loaded is raised again.
		/// </summary>
		private bool IsLoadedWnd = false;
		public bool IsClosed { get; private set; }
		/// <summary>
		/// One parsed ClassData per package file, with FileName set to the path it was read from;
		/// DataLocalPackages is rebuilt from this list.
		/// </summary>
		private List<ClassData> LocalPackages = new List<ClassData>();
		public ObservableCollection<ClassCategory> DataLocalPackages { get; set; } = new ObservableCollection<ClassCategory>();
		public ObservableCollection<ClassToolbox> DataBlocksLocalPackages { get; set; } = new ObservableCollection<ClassToolbox>();
		public ObservableCollection<PackageItem> DataPackages { get; set; } = new ObservableCollection<PackageItem>();
		public ObservableCollection<PackageVersionItem> DataVersions { get; set; } = new ObservableCollection<PackageVersionItem>();
		public ManagerPackageWindow()
		{
			InitializeComponent();
			// Registered before the design-mode return so the XAML that references this converter
			// resolves in the designer as well.
			this.Resources["BoolToForegroundConverter"] = new BoolToForegroundConverter();
			// In the designer, skip the data context, the timer and the event wiring that touch
			// settings and remote packages.
			if (Avalonia.Controls.Design.IsDesignMode)
			{
				return;
			}
			this.DataContext = this;
			timer_initialize = new DispatcherTimer(DispatcherPriority.Background);
			timer_initialize.Tick += Timer_initialize_Tick;
			timer_initialize.Interval = TimeSpan.FromMilliseconds(100);
			data_localpackages.SelectionChanged += Data_localpackages_SelectionChanged;
			this.Loaded += ManagerPackageWindow_Loaded;
			this.Closing += ManagerPackageWindow_Closing;
		}
		private void Data_localpackages_SelectionChanged(object? sender, SelectionChangedEventArgs e)
		{
			try
			{
				// A negative index means no row is selected, and the block list is cleared.
				int sri = data_localpackages.GetSelectedIndexRow();
				if (sri < 0)
				{
					FillDataBlocksLocalPackages(null);
				}
				else
				{
					// Indexing DataLocalPackages by the grid row assumes the grid shows the
					// collection in its own order.
					ClassCategory? code = DataLocalPackages[sri];
					if (code != null)
					{
						FillDataBlocksLocalPackages(code);
					}
				}
			}
			catch { }
		}
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			IsClosed = true;
		}
		private void ManagerPackageWindow_Loaded(object? sender, RoutedEventArgs e)
		{
			if (IsLoadedWnd)
			{
				return;
			}
			IsLoadedWnd = true;
			this.DataContext = this;
			// Pauses background updates of the remote package list while this window is open;
			// ManagerPackageWindow_Closing restarts them with StartUpdate.
			App.MainModel.cRemotePackages.StopUpdate();
			// Already-fetched remote items are shown directly; otherwise UpdatePackages fetches
			// them and calls UpdateDataPackages itself in its finally block.
			if (App.MainModel.cRemotePackages.RemoteItems.Count > 0)
			{
				UpdateDataPackages();
			}
			else
			{
				UpdatePackages();
			}
			LoadDirectoriesLocalPackages();
			// Defers the local file scan to the timer tick so it runs at background priority after
			// the window has loaded.
			timer_initialize.Start();
			CheckBackup();
		}
		private void ManagerPackageWindow_Closing(object? sender, WindowClosingEventArgs e)
		{
			try
			{
				// Stores the GUID of the selected remote package before the updater is restarted.
				SaveSetting();
				App.MainModel.cRemotePackages.StartUpdate();
			}
			catch { }
		}
		/// <summary>
		/// Shows the backup folder and puts a red recommendation in the status bar when none is
		/// set. Because UpdatePackages calls this right after showing its result, the warning
		/// replaces that result whenever the path is empty.
		/// </summary>
		private void CheckBackup()
		{
			try
			{
				text_MyBlocksBackupPath.Text = Settings.Instance.MyBlocksBackupPath;
				if (Settings.Instance.MyBlocksBackupPath.IsEmpty())
				{
					SetStatus(Languages.Properties.Resources.RecommendMyBlocksBackupEnable, Colors.Red);
				}
			}
			catch { }
		}
		private void SetStatus(string value)
		{
			SetStatus(value, Colors.Black);
		}
		/// <summary>
		/// A message starting with "ERROR" is always red. Black stands for the default colour and
		/// is replaced by the theme foreground. Example: SetStatus("ERROR x", Colors.Green) shows
		/// red text.
		/// </summary>
		private void SetStatus(string value, Color color)
		{
			if (value.StartsWith("ERROR"))
			{
				color = Colors.Red;
			}
			if (color == Colors.Black)
			{
				color = App.cThemeManager.ForegroundBrush.Color;
			}
			mainstatus_label.Text = value;
			mainstatus_label.Foreground = new SolidColorBrush(color, 1);
		}
		private void Timer_initialize_Tick(object? sender, EventArgs e)
		{
			// Stop first to make the timer one-shot. The directory text is saved before loading
			// because GetFilesMyBlocks reads the folders from Settings, not from the text box.
			timer_initialize.Stop();
			SaveDirectoriesLocalPackages();
			LoadLocalPackages();
			FillDataLocalPackages();
		}
		private void LoadDirectoriesLocalPackages()
		{
			try
			{
				text_DirectoriesLocalPackages.Text = Settings.Instance.DirectoriesLocalPackages;
			}
			catch { }
		}
		private void SaveDirectoriesLocalPackages()
		{
			try
			{
				string before = Settings.Instance.DirectoriesLocalPackages;
				Settings.Instance.DirectoriesLocalPackages = text_DirectoriesLocalPackages.Text;
				// Settings are written to disk only when the folder list actually changed, not on
				// every rescan.
				if (before != Settings.Instance.DirectoriesLocalPackages)
				{
					Settings.Instance.Save();
				}
			}
			catch { }
		}
		private void LoadLocalPackages()
		{
			try
			{
				LocalPackages.Clear();
				// Empties the package grid while the files are re-read; the tick fills it again
				// afterwards.
				FillDataLocalPackages();
				string[] paths = GetFilesMyBlocks();
				foreach (string path in paths)
				{
					try
					{
						ClassData data = new ClassData();
						data.LoadFile(path);
						// FileName is the key that SaveToolbox and RenameToolbox match against, so
						// it holds the exact path from the scan.
						data.FileName = path;
						LocalPackages.Add(data);
					}
					catch { continue; }
				}
			}
			catch { }
		}
		/// <summary>
		/// Collects .xaml files from every configured folder, one folder per line, and then from
		/// Paths.PathMyBlocks. A folder that throws is skipped.
		/// </summary>
		private string[] GetFilesMyBlocks()
		{
			List<string> paths = new List<string>();
			try
			{
				// Splitting on the characters of NewLine with RemoveEmptyEntries handles both CRLF
				// and LF. Example: "C:\A\r\nD:\B" gives ["C:\A", "D:\B"].
				string[] lines = Settings.Instance.DirectoriesLocalPackages.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				foreach (string line in lines)
				{
					try
					{
						string[] ps = Directory.GetFiles(line, "*.xaml", SearchOption.AllDirectories);
						paths.AddRange(ps);
					}
					catch { }
				}
			}
			catch { }
			try
			{
				string[] ps2 = Directory.GetFiles(Paths.PathMyBlocks, "*.xaml", SearchOption.AllDirectories);
				paths.AddRange(ps2);
			}
			catch { }
			try
			{//удаление дубликатов
				for (int ii2 = 0; ii2 < paths.Count; ii2++)
				{
					string path1 = paths[ii2];
					for (int j = ii2 + 1; j < paths.Count; j++)
					{
						string path2 = paths[j];
						if (Path.GetFileName(path1).ToLower() == Path.GetFileName(path2).ToLower())
						{
							paths.RemoveAt(j);
							j--;
						}
					}
				}
			}
			catch { }
			return paths.ToArray();
		}
		private void FillDataLocalPackages()
		{
			try
			{
				// Clears the block list and remembers the selected row before the package
				// collection is emptied.
				FillDataBlocksLocalPackages(null);
				int sri = data_localpackages.GetSelectedIndexRow();
				DataLocalPackages.Clear();
				if (LocalPackages.Count == 0)
				{
					return;
				}
				foreach (ClassData ipack in LocalPackages)
				{
					ClassCategory? category = ipack.GetCategory();
					if (category != null)
					{
						category.Caption = GetToolboxCaption(category);
						category.Version = GetToolboxVersion(category);
						DataLocalPackages.Add(category);
						// With no earlier selection the first row is chosen. The old index is
						// re-applied once that many rows exist. Example: with row 2 selected
						// before and only two packages now, the loop never selects a row.
						if (sri < 0)
						{
							sri = 0;
						}
						if (sri >= 0 && sri < DataLocalPackages.Count)
						{
							data_localpackages.SelectedIndex = sri;
							data_localpackages.UpdateLayout();
						}
					}
				}
			}
			catch { }
		}
		private string GetToolboxCaption(ClassCategory category)
		{
			// Writes the default caption into ToolboxSettings itself, so a later save of that
			// package stores it.
			if (category.ToolboxSettings.Caption.IsEmpty())
			{
				category.ToolboxSettings.Caption = Languages.Properties.Resources.MyBlocksCaption;
			}
			return category.ToolboxSettings.Caption;
		}
		private string GetToolboxVersion(ClassCategory category)
		{
			// Same as the caption: a missing version becomes "1" in the settings object.
			if (category.ToolboxSettings.Version.IsEmpty())
			{
				category.ToolboxSettings.Version = "1";
			}
			return category.ToolboxSettings.Version;
		}
		private void FillDataBlocksLocalPackages(ClassCategory? category)
		{
			try
			{
				// Tag holds the category currently shown, so repeated selection events for the
				// same package do not rebuild the list. After editing a category's blocks, callers
				// pass null first to force a refill.
				if (data_blockslocalpackages.Tag == category)
				{
					return;
				}
				data_blockslocalpackages.Tag = category;
				DataBlocksLocalPackages.Clear();
				if (category == null)
				{
					return;
				}
				foreach (ClassToolbox toolbox in category.GetToolbox())
				{
					// Copies the settings fields onto the properties the block grid binds to.
					toolbox.DisplayName = toolbox.ToolboxItemSettings.DisplayName;
					toolbox.FriendlyName = toolbox.ToolboxItemSettings.FriendlyName;
					toolbox.Version = toolbox.ToolboxItemSettings.Version;
					DataBlocksLocalPackages.Add(toolbox);
				}
			}
			catch { }
		}
		/// <summary>
		/// Saves every loaded package whose FileName equals the given path exactly, as a
		/// case-sensitive string. A failure goes to the status bar.
		/// </summary>
		private void SaveToolbox(string fileName)
		{
			try
			{
				foreach (ClassData ipack in LocalPackages)
				{
					if (ipack.FileName == fileName)
					{
						ipack.SaveFileWithoutBackup();
						IsChangedLocalPackages = true;
					}
				}
				return;
			}
			catch (Exception ex)
			{
				SetStatus(ex.Message);
			}
		}
		/// <summary>
		/// Renames the package file within its folder and keeps its extension, then moves the
		/// matching .ini next to it if possible. Example: C:\B\My.xaml with "Tools" becomes
		/// C:\B\Tools.xaml and C:\B\Tools.ini. Returns false if the target exists or no loaded
		/// package has that path.
		/// </summary>
		private async Task<bool> RenameToolbox(string fileName, string newName)
		{
			try
			{
				foreach (ClassData ipack in LocalPackages)
				{
					if (ipack.FileName == fileName)
					{
						string dn = Path.Combine(Path.GetDirectoryName(fileName), newName + Path.GetExtension(fileName));
						if (File.Exists(dn))
						{
							await MessageBox.MessageError(this, Languages.Properties.Resources.FileExists);
							return false;
						}
						File.Move(fileName, dn);
						try
						{
							string fileName_ini = Path.ChangeExtension(fileName, ".ini");
							string dn_ini = Path.Combine(Path.GetDirectoryName(fileName_ini), newName + Path.GetExtension(fileName_ini));
							File.Move(fileName_ini, dn_ini);
						}
						catch { }
						ipack.FileName = dn;
						return true;
					}
				}
			}
			catch { }
			return false;
		}
		private async void mainmenu_edit_setting_Click(object? sender, RoutedEventArgs e)
		{
			OrkestrSettingWindow window = new OrkestrSettingWindow();
			bool result = await window.ShowDialog<bool>(this);
			if (!result)
			{
				return;
			}
			// The remote list is fetched again only when the settings dialog reports a confirmed
			// change.
			UpdatePackages();
		}
		private void tool_localpackages_add_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				// The hex of the current tick count gives each new file its own name.
				string path = Path.Combine(Paths.PathMyBlocks, "MyBlocks" + ClassSystem.ToHex(DateTime.Now.Ticks) + ".xaml");
				Assembly assembly = Assembly.GetExecutingAssembly();
				string www = "DiagramDesigner.Resources.MyBlocksTemplate.xaml";
				using (Stream? stream = assembly.GetManifestResourceStream(www))
				using (StreamReader reader = new StreamReader(stream))
				{
					string s = reader.ReadToEnd();
					// The embedded template is filled in: [[NAME]] with a caption for the UI
					// language, and [[GUID]] with 32 lowercase hex digits without dashes.
					if (Settings.Instance.Language == "ru-RU")
					{
						s = s.Replace("[[NAME]]", "Мои блоки");
					}
					else
					{
						s = s.Replace("[[NAME]]", "My Blocks");
					}
					s = s.Replace("[[GUID]]", Guid.NewGuid().ToString().Replace("-", "").ToLower());
					File.WriteAllText(path, s);
					timer_initialize.Start();
					IsChangedLocalPackages = true;
				}
			}
			catch { }
		}
		private async void tool_localpackages_remove_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				ClassCategory? category = data_localpackages.GetSelectedObject<ClassCategory>();
				if (category == null)
				{
					return;
				}
				ButtonResult result = await MessageBox.MessageQuestion(this, string.Format(Languages.Properties.Resources.MessageRemovePackage, category.ToolboxSettings.Caption));
				if (result != ButtonResult.Yes)
				{
					return;
				}
				// Removes the package file and its .ini companion, then rescans.
				File.Delete(category.FileName);
				File.Delete(Path.ChangeExtension(category.FileName, ".ini"));
				timer_initialize.Start();
				IsChangedLocalPackages = true;
			}
			catch { }
		}
		private async void tool_localpackages_importfile_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				IStorageProvider iprovider = App.ThisMainWindow.StorageProvider;
				FilePickerOpenOptions poption = new FilePickerOpenOptions() { AllowMultiple = false, SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage() };
				poption.FileTypeFilter = new FilePickerFileType[] {
					new FilePickerFileType("Toolbox (*.xaml)")
					{
						Patterns = new string[]{ "*.xaml" },
						MimeTypes = new string[]{ "*/*" }
					}
				};
				IReadOnlyList<IStorageFile> storageFiles = await iprovider.OpenFilePickerAsync(poption);
				if (storageFiles.Count == 0)
				{
					return;
				}
				string filename_from = storageFiles[0].GetPath();
				// Imports by copying into the MyBlocks folder. When a loaded package already has
				// that exact path, a tick-based name is used instead. File.Copy does not
				// overwrite, so any other existing file with that name ends the action in the
				// catch.
				string filename_to = Path.Combine(Paths.PathMyBlocks, Path.GetFileName(filename_from));
				foreach (ClassData code in LocalPackages)
				{
					if (code.FileName == filename_to)
					{
						filename_to = Path.Combine(Paths.PathMyBlocks, "MyBlocks" + ClassSystem.ToHex(DateTime.Now.Ticks) + ".xaml");
						break;
					}
				}
				File.Copy(filename_from, filename_to);
				timer_initialize.Start();
				IsChangedLocalPackages = true;
			}
			catch { }
		}
		private async void tool_localpackages_exportfile_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				ClassCategory? category = data_localpackages.GetSelectedObject<ClassCategory>();
				if (category == null)
				{
					return;
				}
				FilePickerSaveOptions saveFileOptions = new FilePickerSaveOptions();
				saveFileOptions.DefaultExtension = ".xaml";
				List<FilePickerFileType> filetypes = new List<FilePickerFileType>();
				filetypes.Add(new FilePickerFileType("Toolbox (*.xaml)")
				{
					Patterns = new string[] { "*.xaml" },
					MimeTypes = new string[] { "*/*" }
				});
				filetypes.Add(new FilePickerFileType(Languages.Properties.Resources.AllFiles)
				{
					Patterns = new string[] { "*.*" },
					MimeTypes = new string[] { "*/*" }
				});
				saveFileOptions.FileTypeChoices = filetypes.ToArray();
				saveFileOptions.SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage();
				IStorageFile? fileDialog = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(saveFileOptions);
				if (fileDialog == null)
				{
					return;
				}
				string path = fileDialog.GetPath();
				// Writes the whole ClassData of the selected package to the chosen path. The local
				// folders are untouched, so IsChangedLocalPackages stays as it is.
				category.Parent.SaveFile(path);
			}
			catch (Exception ex)
			{
				SetStatus(ex.Message);
			}
		}
		private void tool_localpackages_refresh_Click(object? sender, RoutedEventArgs e)
		{
			timer_initialize.Start();
		}
		/// <summary>
		/// Refreshes from a folder. Each .xaml in the chosen folder replaces the same-named file,
		/// compared case-insensitively, found anywhere under the MyBlocks folder. Files with no
		/// match there are not copied.
		/// </summary>
		private async void tool_localpackages_refreshfolder_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				IReadOnlyList<IStorageFolder> folders = await App.ThisMainWindow.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions());
				if (folders.Count == 0)
				{
					return;
				}
				string foldername = folders[0].GetPath();
				// Remembered in memory only; this handler does not save Settings.
				Settings.Instance.PreviousDirectory = foldername;
				string pathMyblockes = Paths.PathMyBlocks;
				string[] filenames = Directory.GetFiles(foldername, "*.xaml", SearchOption.AllDirectories);
				foreach (string filename in filenames)
				{
					string filename_short = Path.GetFileName(filename).ToLower();
					string filename_my = "";
					string[] filenames_my = Directory.GetFiles(pathMyblockes, "*.xaml", SearchOption.AllDirectories);
					foreach (string filename1 in filenames_my)
					{
						string filename1_short = Path.GetFileName(filename1).ToLower();
						if (filename_short == filename1_short)
						{
							filename_my = filename1;
							break;
						}
					}
					// Skipped when both paths are the same file, since deleting filename_my would
					// then delete the source before the copy.
					if (filename_my.IsNotEmpty() && !string.Equals(Path.GetFullPath(filename_my), Path.GetFullPath(filename), StringComparison.OrdinalIgnoreCase))
					{
						File.Delete(filename_my);
						File.Copy(filename, filename_my);
					}
				}
				timer_initialize.Start();
				IsChangedLocalPackages = true;
			}
			catch { }
		}
		private async void tool_blockslocalpackages_remove_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				ClassCategory? category = data_localpackages.GetSelectedObject<ClassCategory>();
				ClassToolbox? toolbox = data_blockslocalpackages.GetSelectedObject<ClassToolbox>();
				if (category == null || toolbox == null)
				{
					return;
				}
				ButtonResult result = await MessageBox.MessageQuestion(this, string.Format(Languages.Properties.Resources.MessageRemoveBlock, toolbox.ToolboxItemSettings.DisplayName));
				if (result != ButtonResult.Yes)
				{
					return;
				}
				// The block is removed from the in-memory category, then the category's file is
				// saved.
				category.DeleteToolbox(toolbox);
				SaveToolbox(category.FileName);
				// Passing null first clears the Tag so the same category is rebuilt.
				FillDataBlocksLocalPackages(null);
				FillDataBlocksLocalPackages(category);
				IsChangedLocalPackages = true;
			}
			catch { }
		}
		private async void tool_blockslocalpackages_importfile_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				ClassCategory? category = data_localpackages.GetSelectedObject<ClassCategory>();
				if (category == null)
				{
					return;
				}
				IStorageProvider iprovider = App.ThisMainWindow.StorageProvider;
				FilePickerOpenOptions poption = new FilePickerOpenOptions() { AllowMultiple = false, SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage() };
				poption.FileTypeFilter = new FilePickerFileType[]
				{
					new FilePickerFileType("Toolbox (*.xaml)")
					{
						Patterns = new string[]{ "*.xaml" },
						MimeTypes = new string[]{ "*/*" }
					}
				};
				IReadOnlyList<IStorageFile> storageFiles = await iprovider.OpenFilePickerAsync(poption);
				if (storageFiles.Count == 0)
				{
					return;
				}
				string filename = storageFiles[0].GetPath();
				// The chosen file is parsed into a throwaway ClassData, and all its blocks are
				// appended to the selected package. CorrectDuplicateBlocks on the parent runs
				// before saving.
				ClassData temp = new ClassData();
				temp.LoadFile(filename);
				IEnumerable<ClassToolbox>? tools = temp.GetCategory()?.GetToolbox();
				if (tools == null)
				{
					return;
				}
				category.AddToolbox(tools.ToArray());
				category.Parent.CorrectDuplicateBlocks();
				SaveToolbox(category.FileName);
				FillDataBlocksLocalPackages(null);
				FillDataBlocksLocalPackages(category);
				IsChangedLocalPackages = true;
			}
			catch { }
		}
		private async void tool_blockslocalpackages_exportfile_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				// Copies the selected blocks into a fresh default ClassData and saves that to the
				// chosen path; the source package is not changed.
				ClassToolbox[]? toolboxs = data_blockslocalpackages.GetListSelectedObject<ClassToolbox>();
				if (toolboxs == null)
				{
					return;
				}
				ClassData temp = new ClassData();
				temp.LoadDefaultData("");
				ClassCategory? category = temp.GetCategory();
				category.AddToolbox(toolboxs);
				FilePickerSaveOptions saveFileOptions = new FilePickerSaveOptions();
				saveFileOptions.DefaultExtension = ".xaml";
				List<FilePickerFileType> filetypes = new List<FilePickerFileType>();
				filetypes.Add(new FilePickerFileType("Toolbox (*.xaml)")
				{
					Patterns = new string[] { "*.xaml" },
					MimeTypes = new string[] { "*/*" }
				});
				filetypes.Add(new FilePickerFileType(Languages.Properties.Resources.AllFiles)
				{
					Patterns = new string[] { "*.*" },
					MimeTypes = new string[] { "*/*" }
				});
				saveFileOptions.FileTypeChoices = filetypes.ToArray();
				saveFileOptions.SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage();
				IStorageFile? fileDialog = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(saveFileOptions);
				if (fileDialog == null)
				{
					return;
				}
				string path = fileDialog.GetPath();
				category.Parent.SaveFile(path);
			}
			catch (Exception ex)
			{
				SetStatus(ex.Message);
			}
		}
		private async void tool_blockslocalpackages_importproject_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				ClassCategory? category = data_localpackages.GetSelectedObject<ClassCategory>();
				if (category == null)
				{
					return;
				}
				ButtonResult result = await MessageBox.MessageQuestion(this, Languages.Properties.Resources.MessageImportBlockProject);
				if (result != ButtonResult.Yes)
				{
					return;
				}
				// Collects blocks from every diagram in the open project whose content is
				// ToolboxItemSettings with an InternalName starting with "MyBlock".
				DiagramDesigner.ViewModels.ProjectFileItem[] diagrams = App.MainModel.Project.Instance.GetAllDiagram();
				if (diagrams == null || diagrams.Length == 0)
				{
					return;
				}
				bool changed = false;
				foreach (DiagramDesigner.ViewModels.ProjectFileItem idiagram in diagrams)
				{
					try
					{
						foreach (DiagramDesigner.Functionality.DesignerItem iblock in idiagram.Diagram.Blocks)
						{
							if (iblock.Content is ToolboxItemSettings ts)
							{
								if (ts.InternalName.StartsWith("MyBlock"))
								{
									ClassToolbox toolbox_new = new ClassToolbox(category);
									toolbox_new.ToolboxItemSettings = ToToolbox(ts);
									category.AddToolbox(toolbox_new, true);
									changed = true;
								}
							}
						}
					}
					catch { }
				}
				// The package is deduplicated, saved and redisplayed only if at least one block
				// was added.
				if (changed)
				{
					category.Parent.CorrectDuplicateBlocks();
					SaveToolbox(category.FileName);
					FillDataBlocksLocalPackages(null);
					FillDataBlocksLocalPackages(category);
					IsChangedLocalPackages = true;
				}
			}
			catch { }
		}
		private EditMyBlocks.XAML.ToolboxItemSettings ToToolbox(ToolboxItemSettings toolbox)
		{
			// Converts by round-tripping through XML: the settings are serialized with
			// SaveXmlProcess and deserialized as the EditMyBlocks type. The block code then goes
			// into a CDATA section made by a throwaway XmlDocument, so markup characters in the
			// code stay literal.
			EditMyBlocks.XAML.ToolboxItemSettings s = EditMyBlocks.Serializer.Deserialize<EditMyBlocks.XAML.ToolboxItemSettings>(toolbox.SaveXmlProcess());
			XmlDocument document = new XmlDocument();
			s.ToolboxItemSettingsCode = document.CreateCDataSection(toolbox.Code);
			return s;
		}
		private void SaveSetting()
		{
			try
			{
				PackageItem? package = data_packages.GetSelectedObject<PackageItem>();
				if (package != null)
				{
					Variables.FormManagerPackage_LastSelectedGuid = package.GUID;
				}
			}
			catch { }
		}
		private async void but_MyBlocksBackupPath_Click(object? sender, RoutedEventArgs e)
		{
			try
			{
				IReadOnlyList<IStorageFolder> folders = await App.ThisMainWindow.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions());
				if (folders.Count == 0)
				{
					return;
				}
				string foldername = folders[0].GetPath();
				text_MyBlocksBackupPath.Text = foldername;
				// The backup folder is saved to disk at once, and CheckBackup redraws the field
				// and status.
				Settings.Instance.MyBlocksBackupPath = text_MyBlocksBackupPath.Text;
				Settings.Instance.Save();
				CheckBackup();
			}
			catch { }
		}
		private void tool_packages_refresh_Click(object? sender, RoutedEventArgs e)
		{
			UpdatePackages();
		}
		/// <summary>
		/// async void, so callers do not wait for it. It shows a wait cursor, clears
		/// ClassOrkestrData.Processes, fetches the remote items and compares them. The error text
		/// comes from LastError or from an exception.
		/// </summary>
		private async void UpdatePackages()
		{
			string error = "";
			try
			{
				this.UseWaitCursor(true);
				ClassOrkestrData.Processes.Clear();
				SetStatus(Languages.Properties.Resources.Orkest_InfoGetPackages);
				await App.MainModel.cRemotePackages.LoadItems();
				error = App.MainModel.cRemotePackages.LastError;
				App.MainModel.cRemotePackages.CompareItems(false);
			}
			catch (Exception ex)
			{
				error = ex.Message;
			}
			finally
			{
				this.UseWaitCursor(false);
				// An empty error clears the status. CheckBackup may then overwrite it with the
				// backup warning, and the remote grid is refilled even after a failure.
				SetStatus(error);
				CheckBackup();
				UpdateDataPackages();
			}
		}
	}
}
