/*
 * Writes coloured entries to the log and variable panels, finds and shows diagrams, copies runtime
 * variables into diagram properties, and handles the save, panel-button, clickable-log and
 * run/pause/stop commands of the home view model. Each log helper fills a LogItem and passes it to
 * LogViewModel. Clickable entries carry a "Kind|||argument" command string, which
 * RunDblClickCommand splits and dispatches back to methods such as ShowDiagram, ShowFindBlock and
 * SelectProjectItem. FindDiagram shares FindBlockCache with Run, which clears it when a new
 * session starts. Most methods catch and discard every exception, so a failure simply drops that
 * log entry or action.
 */
using Avalonia.Media;
using Avalonia.Threading;
using DiagramDesigner.Controls;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using MsBox.Avalonia.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ToolboxDesigner.Core;
using static DiagramDesigner.Models.Globals;

namespace DiagramDesigner.ViewModels
{
	partial class HomeViewModel : MVVM_Framework.ViewModelBase
	{
		#region Private properties
		/// <summary>
		/// Picks a format from the runtime type name. Null gives "[null]". A name containing "List"
		/// or "[]" joins the elements, so an int[] {1, 2} gives "1 | 2". Hashtable or Dictionary
		/// entries become "key = value" pairs, so {a:1, b:2} gives "a = 1 | b = 2". Any other value
		/// uses its ToString.
		/// </summary>
		private string GetStringFromObject(dynamic item)
		{
			try
			{
				if (item == null)
				{
					return "[null]";
				}
				string type = item.GetType().Name;
				if (type.Contains("List") || type.Contains("[]"))
				{
					// item is dynamic, so the string.Join overload is chosen at run time from the
					// actual collection type.
					return string.Join(" | ", item);
				}
				else if (type.Contains("Hashtable") || type.Contains("Dictionary"))
				{
					List<string> result = new List<string>();
					foreach (dynamic key in (System.Collections.IEnumerable)item)
					{
						result.Add($"{key.Key} = {key.Value}");
					}
					return string.Join(" | ", result);
				}
				else
				{
					return $"{item}";
				}
			}
			catch
			{
				// Any binding or enumeration failure falls back to the value's plain text.
				return $"{item}";
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Logs only the exception message, in red bold, with no stack trace. Unlike the message
		/// variants below, the error variants do not call App.DoEvents.
		/// </summary>
		internal void AddLogError(Exception ex)
		{
			LogItem lg = new LogItem();
			lg.ForegroundColor = Colors.Red;
			lg.IsBold = true;
			lg.Text = ex.Message;
			LogViewModel.AddLog(lg);
		}
		internal void AddLogError(string error)
		{
			LogItem lg = new LogItem();
			lg.ForegroundColor = Colors.Red;
			lg.IsBold = true;
			lg.Text = error;
			LogViewModel.AddLog(lg);
		}
		internal void AddLogMessage(string message, bool isbold = false)
		{
			LogItem lg = new LogItem();
			lg.ForegroundColor = Colors.Black;
			lg.IsBold = isbold;
			lg.Text = message;
			LogViewModel.AddLog(lg);
			// Each message variant calls App.DoEvents(10) right after adding its entry.
			App.DoEvents(10);
		}
		internal void AddLogMessageInfo(string message, bool isbold = false, string commandtitle = "", string command = "")
		{
			LogItem lg = new LogItem();
			lg.ForegroundColor = Colors.DarkBlue;
			lg.IsBold = isbold;
			lg.Text = message;
			// A clickable block is attached only when both the title and the command are
			// non-empty; otherwise the entry is plain dark-blue text.
			if ((commandtitle.IsNotEmpty()) && (command.IsNotEmpty()))
			{
				lg.MessageBlock = commandtitle;
				lg.MessageBlockToolTip = "";
				lg.MessageBlockCommand = command;
			}
			LogViewModel.AddLog(lg);
			App.DoEvents(10);
		}
		internal void AddLogMessageFileItem(string message, ProjectFileItem fileItem)
		{
			try
			{
				LogItem lg = new LogItem();
				lg.ForegroundColor = Colors.DarkBlue;
				lg.Text = message;
				lg.MessageBlock = fileItem.ThisPath.Name;
				lg.MessageBlockToolTip = "";
				// The block shows the file name and carries "SelectProjectItem|||<full path>".
				// RunDblClickCommand splits this back apart and calls SelectProjectItem with the
				// path.
				lg.MessageBlockCommand = "SelectProjectItem|||" + fileItem.ThisPath.FullName;
				LogViewModel.AddLog(lg);
				App.DoEvents(10);
			}
			catch
			{
			}
		}
		// Only show
		public void ShowDiagram(string headerDiagram)
		{
			// Passing isselect as true bypasses FindBlockCache and opens and focuses the diagram.
			FindDiagram(headerDiagram, true, out _);
		}
		// Only find
		public void FindDiagram(string headerDiagram, bool isselect, out ProjectFileItem outDiagram)
		{
			outDiagram = null;
			try
			{
				TabItem tabitem;
				// Matching ignores case. The lowered header is compared with each diagram's
				// lowered ShortDisplayName, and the first match across GetAllProjects wins.
				headerDiagram = headerDiagram.ToLower();
				if (!isselect)
				{
					// Search cache 1
					var findex = FindBlockCache.FirstOrDefault(t => t.ID == headerDiagram);
					if (findex != null)
					{
						outDiagram = findex.outDiagram;
						return;
					}
				}
				foreach (var solution in GetAllProjects())
				{
					if (solution == null)
					{
						continue;
					}
					foreach (ProjectFileItem diagram in solution.Diagrams)
					{
						if (isselect)
						{
							// Selections are cleared only in diagrams scanned up to the match,
							// because the loop returns as soon as a diagram matches.
							diagram.Diagram.SelectionService.ClearSelection();
						}
						if (diagram.Diagram.ShortDisplayName.ToLower() == headerDiagram)
						{
							outDiagram = diagram;
							if (isselect)
							{
								OpenFileItem(diagram);
								// The tab is found by its content being this diagram's view model;
								// SelectedTabIndex changes only if such a tab exists.
								tabitem = TabItemList.FirstOrDefault(t => t.Content.Equals(diagram.Diagram));
								if (tabitem != null)
								{
									SelectedTabIndex = TabItemList.IndexOf(tabitem);
								}
							}
							else
							{
								// Add cache 1
								FindBlockCache.Add(new FindBlockItem()
								{
									ID = headerDiagram,
									outDiagram = outDiagram,
								});
							}
							return;
						}
					}
				}
			}
			catch
			{
			}
		}
		internal void AddLogMessage(LogItem log)
		{
			ProjectFileItem outDiagram2 = null;
			try
			{
				// Looks up the block named by log.ID in find-only mode, so repeated log lines for
				// one block are served from FindBlockCache.
				FindBlock(log.ID, false, out outDiagram2, out DesignerItem outitem);
				// Verify may return a different LogItem, so the result replaces log before the
				// block is attached.
				log = ClassPerformCriticalError.Verify(log);
				if (outitem != null)
				{
					log.SetBlock(outDiagram2, outitem);
				}
				LogViewModel.AddLog(log);
			}
			catch
			{
			}
		}
		public void ShowFindReplaceItem(ClassFindReplaceControl.FindReplaceItem item, bool onlyLog = false)
		{
			try
			{
				if (!onlyLog)
				{
					// Navigation prefers the block when BlockID is set and falls back to the
					// diagram header; when both are empty, only the log line is written.
					if (item.BlockID.Length > 0)
					{
						ShowFindBlock(item.BlockID);
					}
					else if (item.DiagramHeader.Length > 0)
					{
						ShowDiagram(item.DiagramHeader);
					}
				}


				LogItem lg = new LogItem();
				lg.ForegroundColor = Colors.Gray;

				// The type checks are independent ifs. The text comes from whichever find-area
				// type matches, and it is left unassigned if none does.
				if (item is ClassFindReplaceControl.FindAreaBlockNameItem)
				{
					lg.Text = string.Format(Languages.Properties.Resources.FindAreaBlockNameItemText, item.BlockName, item.BlockID, item.DiagramHeader);
				}
				if (item is ClassFindReplaceControl.FindAreaVariableItem)
				{
					// A variable found inside a block is reported with the block name; a
					// diagram-level variable uses the shorter format.
					if (item.BlockID.Length > 0)
					{
						lg.Text = string.Format(Languages.Properties.Resources.FindAreaVariableItemText1, item.BlockName, item.DiagramHeader, item.Name);
					}
					else
					{
						lg.Text = string.Format(Languages.Properties.Resources.FindAreaVariableItemText2, item.Name, item.DiagramHeader);
					}
				}
				if (item is ClassFindReplaceControl.FindAreaBlockPropertyItem)
				{
					lg.Text = string.Format(Languages.Properties.Resources.FindAreaBlockPropertyItemText, item.BlockName, item.DiagramHeader, item.Name);
				}
				if (item is ClassFindReplaceControl.FindAreaValueDefaultItem)
				{
					lg.Text = string.Format(Languages.Properties.Resources.FindAreaValueDefaultItemText, item.Name, item.DiagramHeader);
				}
				if (item is ClassFindReplaceControl.FindAreaSelectorItem)
				{
					lg.Text = string.Format(Languages.Properties.Resources.FindAreaSelectorItemText, item.BlockName, item.DiagramHeader);
				}
				if (item is ClassFindReplaceControl.FindAreaDisplayNameItem)
				{
					lg.Text = string.Format(Languages.Properties.Resources.FindAreaDisplayNameItemText, item.BlockName, item.BlockID, item.DiagramHeader);
				}

				lg.SetBlock(item);
				// Goes through AddLogMessage(LogItem) rather than LogViewModel, so the block
				// lookup and the Verify step also apply here.
				App.MainModel.AddLogMessage(lg);
			}
			catch
			{
			}
		}
		public void SetDiagramVariable(Var var)
		{
			try
			{
				// The tab contents are copied with ToList first. Each open diagram gets at most
				// one property updated: the first whose versioned name equals var.Name.
				foreach (DiagramViewModel diagram in TabItemList.Select(item => item.Content).ToList())
				{
					DiagramProperty property = diagram.Properties.FirstOrDefault(p => GetPropertyName2Version(p, diagram) == var.Name);
					if (property != null)
					{
						property.Value = GetVarDiagramValue(var);
					}
				}
				// Add Var to VariableViewModel
				LogItem lg = new LogItem();
				// The variables panel shows the dotted display form, for example "clsMain.Count",
				// not the runtime name.
				lg.MessageBlock = ConvertPropertyName2Version(var.Name) ?? "";
				lg.MessageType = var.IsType ?? "";
				lg.Text = GetVarValue(var);
				lg.RawObject = Serializer.Binary.Deserialize(var);
				lg.ForegroundColor = Colors.Black;
				VariableViewModel.AddLog(lg);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Builds the name a property has at run time. Version 1.0 projects, empty names and global
		/// properties keep the plain name. A local property "Count" in class "Main" becomes
		/// "clsMain_Count" with the default separator. SetDiagramVariable compares this form with
		/// incoming variable names.
		/// </summary>
		public string GetPropertyName2Version(DiagramProperty property, DiagramViewModel diagram, char separator = '_')
		{
			if ((IsProjectVersion100))
			{
				return property.Name;
			}

			if (string.IsNullOrEmpty(property.Name))
			{
				return property.Name;
			}
			// Global
			if (property.IsGlobal)
			{
				return property.Name;
			}
			// Local
			string classname = diagram.ClassName;
			return $"cls{classname}{separator}{property.Name}";
		}
		/// <summary>
		/// Turns a local runtime name back into display form by replacing the first underscore
		/// after "cls" with a dot, so "clsMain_Count" becomes "clsMain.Count". Other names pass
		/// through unchanged.
		/// </summary>
		private string ConvertPropertyName2Version(string propertyname)
		{
			if ((IsProjectVersion100))
			{
				return propertyname;
			}

			if (string.IsNullOrEmpty(propertyname))
			{
				return propertyname;
			}
			// Local
			if (propertyname.StartsWith("cls"))
			{
				int index = propertyname.IndexOf("_");
				if (index > 0)
				{
					return propertyname.Substring(0, index) + "." + propertyname.Substring(index + 1);
				}
			}
			return propertyname;
		}
		private string GetVarDiagramValue(Var var)
		{
			try
			{
				// For these numeric, boolean and date types, Value holds serialized data. It is
				// deserialized and formatted through interpolation with the current culture. Other
				// types return the raw string, and a null Value returns "".
				switch (var.IsType ?? "")
				{
					case "Single":
					case "Double":
					case "Boolean":
					case "DateTime":
					case "Decimal":
						return $"{Serializer.Binary.Deserialize(var.Value)}";
				}
				return var.Value ?? "";
			}
			catch
			{
				// If deserialization fails, the raw stored value is shown instead.
				return var.Value ?? "";
			}
		}
		public void AddItemToCanvas(ToolboxItemSettings obj)
		{
			// Nothing is added when there is no tab, when the welcome tab is active, or when the
			// tab has no content.
			if (CurrentTabItem == null)
			{
				return;
			}
			if (CurrentTabItem.IsWelcome)
			{
				return;
			}
			if (CurrentTabItem.Content == null)
			{
				return;
			}
			// Works on a DeepClone of the toolbox settings rather than the toolbox object itself.
			var settings = obj.DeepClone();
			// With exactly one item selected, that block is passed to AddNewBlock along with the
			// new block; with zero or several selected, null is passed. Either way, the new block
			// ends up as the selection.
			if (CurrentTabItem.Content.SelectionService.CurrentSelection.Count == 1)
			{
				var newblock = CurrentTabItem.Content.AddNewBlock(settings, Guid.NewGuid(), CurrentTabItem.Content.SelectedBlock, true);
				CurrentTabItem.Content.SelectionService.SelectItem(newblock);
			}
			else
			{
				var newblock = CurrentTabItem.Content.AddNewBlock(settings, Guid.NewGuid(), null, true);
				CurrentTabItem.Content.SelectionService.SelectItem(newblock);
			}
		}
		#endregion

		#region Private methods		

		private void OnSaveForcedDiagram()
		{
			SaveForcedDiagram();
		}
		private void SaveForcedDiagram(DiagramViewModel diagramViewModel = null)
		{
			try
			{
				DiagramViewModel diagram = diagramViewModel ?? CurrentTabItem.Content;
				if (diagram == null)
				{
					return;
				}
				if (!diagram.IsDiagram)
				{
					return;
				}
				// SaveForced is set and CheckBlocksProcess runs before ExportToFileDirect, so the
				// export sees both.
				diagram.SaveForced = true;
				diagram.CheckBlocksProcess();
				diagram.ExportToFileDirect();
			}
			catch
			{
			}
		}
		private void OnSaveAsDiagram()
		{
			SaveAsDiagram();
		}
		private async void SaveAsDiagram(DiagramViewModel diagramViewModel = null)
		{
			try
			{
				// An unsaved, empty project must first be saved as a project. If the user cancels,
				// the project stays empty and nothing is exported.
				if (Project.IsEmptyProject)
				{
					await Project.SaveAs();
					if (Project.IsEmptyProject)
					{
						return;
					}
				}

				// Looks for the tab showing the given view model and falls back to the current tab
				// when none matches; welcome tabs are never exported.
				TabItem item = TabItemList.FirstOrDefault(t => t.Content == diagramViewModel);

				if (item != null)
				{
					if (item.IsWelcome)
					{
						return;
					}
					await item.Content.ExportToFileAs();
				}
				else
				{
					if (CurrentTabItem.IsWelcome)
					{
						return;
					}
					await CurrentTabItem.Content.ExportToFileAs();
				}
				SelectedItem = CurrentTabItem;
			}
			catch
			{
			}
		}
		private void SaveAsProject()
		{
			var projectContext = GetSelectedProjectContext(true);
			if (projectContext == null)
			{
				return;
			}
			projectContext.SaveAs();
		}
		private void SaveAllForced()
		{
			try
			{
				foreach (var solution in GetAllProjects())
				{
					if (solution == null)
					{
						continue;
					}
					foreach (ProjectFileItem diagram in solution.Diagrams)
					{
						// Only real diagrams that are not links are marked, so SaveAll(false)
						// writes those unconditionally.
						if (diagram.IsDiagram && diagram.IsNotLink)
						{
							diagram.Diagram.SaveForced = true;
						}
					}
				}
			}
			catch
			{
			}
			// Sits outside the try, so SaveAll still runs if marking stopped partway.
			SaveAll(false);
		}
		private bool CanExecuteCommands(string commandName)
		{
			try
			{
				if (TabItemList.Count == 0)
				{
					return false;
				}
				// A command is enabled only if its name is listed for the current run mode; a
				// missing mode entry throws and returns false.
				return EnabledCommands[Variables.CurrentRunMode].Any(com => com.Equals(commandName));
			}
			catch
			{
				return false;
			}
		}
		private void SendStop()
		{
			Variables.__NextBlockID = new Guid();
			// Sends command code 3 with the empty-Guid string as the block argument.
			SendCommand(null, null, 3, null, Guid.Empty.ToString(), null);
			// The counter is reset to 0 by Run. Calls one to four see 0 to 3, so only the fifth
			// and later stop requests of a session also call ModeDebugControl.Stop.
			if (CountSendStop > 3)
			{
				ModeDebugControl.Stop();
			}
			CountSendStop++;
		}
		private void OnButPanelViewClear()
		{
			try
			{
				// Index 0 is the log, 1 the variables panel and 2 the console; other values do
				// nothing. Saving to a file below applies only to the log, and copying to the
				// clipboard only to the log and variables.
				if (PanelViewIndex == 0)
				{
					LogViewModel.OnButPanelViewClear();
				}
				else if (PanelViewIndex == 1)
				{
					VariableViewModel.OnButPanelViewClear();
				}
				else if (PanelViewIndex == 2)
				{
					ConsoleViewModel.OnButPanelViewClear();
				}
			}
			catch
			{
			}
		}
		private void OnButPanelViewSaveToFile()
		{
			try
			{
				if (PanelViewIndex == 0)
				{
					LogViewModel.OnButPanelViewSaveToFile();
				}
			}
			catch
			{
			}
		}
		private void OnButPanelViewCopyToClipboard()
		{
			try
			{
				if (PanelViewIndex == 0)
				{
					LogViewModel.OnButPanelViewCopyToClipboard();
				}
				else if (PanelViewIndex == 1)
				{
					VariableViewModel.OnButPanelViewCopyToClipboard();
				}
			}
			catch
			{
			}
		}
		private void OnButPanelViewOpenProjectFolderCommand()
		{
			try
			{
				var projectContext = GetSelectedProjectContext(true);
				// Opens the folder holding the selected project's file; nothing happens when there
				// is no project or no file.
				var url = projectContext?.ProjectFile?.DirectoryName;
				if (url.IsNotEmpty())
				{
					App.cOSManagement.StartExplorer(url);
				}
			}
			catch
			{
			}
		}
		private void OnButPanelViewReloadLocalConsole()
		{
			try
			{
				if (PanelViewIndex == 2)
				{
					ConsoleViewModel.OnButPanelViewReloadLocalConsole();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Shows a file of the project in the project tree (its folders opened, the file selected).
		/// </summary>
		internal void SelectProjectItem(string fullName)
		{
			var fileItem = Project?.GetFileItem(fullName);
			if (fileItem == null) return;
			// Walks up through parent folders until one has no parent, so every level above the
			// file is expanded.
			for (var folder = fileItem.Folder; folder != null; folder = folder.Folder)
				folder.IsExpanded = true;
			fileItem.IsSelected = true;
		}

		/// <summary>
		/// Removes the listed files from the project (and from the disk) once the user agrees.
		/// </summary>
		internal async void RemoveFileItems(params string[] fileNames)
		{
			if (Project == null || fileNames.Length == 0) return;
			if (await MessageBox.MessageQuestion(Languages.Properties.Resources.RemoveUnusedDiagramText4) != ButtonResult.Yes) return;
			foreach (var fileName in fileNames)
			{
				var fileItem = Project.GetFileItem(fileName);
				if (fileItem != null) Project.Instance.RemoveFileItem(fileItem, true);
			}
			// Called once after all removals, even if none of the names matched a file.
			Project.OnChangeInstance();
		}

		internal void RunDblClickCommand(string command)
		{
			try
			{
				// Splits on "|||" and drops empty parts. "GoBlock|||abc" gives ["GoBlock", "abc"],
				// and "RemoveFileItems|||a|||b" gives every part after the first, here a and b. A
				// missing argument throws and is swallowed, and unknown kinds are ignored.
				var strarr = command.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);
				if (strarr[0] == "Url")
				{
					try
					{
						// UseShellExecute hands the argument to the operating system's default
						// handler.
						Process.Start(new ProcessStartInfo(strarr[1]) { UseShellExecute = true });
					}
					catch
					{
					}
				}
				else if (strarr[0] == "GoBlock")
				{
					// Navigation actions are queued on the UI thread at Render priority instead of
					// running inside the click handler.
					Dispatcher.UIThread.InvokeAsync(() => { ShowFindBlock(strarr[1]); }, DispatcherPriority.Render);
				}
				else if (strarr[0] == "GoDiagram")
				{
					Dispatcher.UIThread.InvokeAsync(() => { ShowDiagram(strarr[1]); }, DispatcherPriority.Render);
				}
				else if (strarr[0] == "ShowFile")
				{
					try
					{
						App.cOSManagement.StartExplorer(strarr[1]);
					}
					catch
					{
					}
				}
				else if (strarr[0] == "SelectProjectItem")
				{
					Dispatcher.UIThread.InvokeAsync(() => { SelectProjectItem(strarr[1]); }, DispatcherPriority.Render);
				}
				else if (strarr[0] == "RemoveFileItems")
				{
					Dispatcher.UIThread.InvokeAsync(() => { RemoveFileItems(strarr[1..]); }, DispatcherPriority.Render);
				}
			}
			catch
			{
			}
		}
		public void DiagramOnChangedHeader()
		{
			try
			{
				// Only diagram tabs are marked changed; other tabs are ignored.
				if (CurrentTabItem.IsDiagram)
				{
					CurrentTabItem.Content.SetChanged(true);
				}
			}
			catch
			{
			}
		}
		private void SendPause()
		{
			// Setting the mode to paused before sending the command lets Run treat the next run
			// request as a continue.
			Variables.CurrentRunMode = CurrentRunMode.CR_PAUSED;
			SendCommand(null, null, null);
		}
		/// <summary>
		/// Runs the diagram in the active tab as the main diagram of its project, as
		/// SendDebugActiveDiagram debugs it; a diagram that is not part of the project is refused
		/// with a log message.
		/// </summary>
		private async void SendRunActiveDiagram()
		{
			try
			{
				// Returns without a message when the welcome tab is active, when the tab has no
				// owning project, or when that project has no main diagram.
				if (CurrentTabItem.IsWelcome)
					return;
				var owner = CurrentTabItem.Content?.OwnerProject;
				if (owner == null)
					return;
				if (owner.Diagrams.FirstOrDefault(d => d.Main) == null)
					return;
				var activeDiagram = owner.GetFileItem(CurrentTabItem.Content);
				if (activeDiagram.IsNotInProject)
				{
					AddLogMessageInfo(Languages.Properties.Resources.NeedAddDiagramToProject, true);
					return;
				}
				// Panels are cleared only when starting from stop mode, so a continued debug
				// session keeps its variables and log.
				if (Variables.IsStopMode)
				{
					VariableViewModel.OnButPanelViewClear();
					if (Settings.Instance.SettingRunClearLog)
						LogViewModel.OnButPanelViewClear();
				}
				AddLogMessageInfo(string.Format(Languages.Properties.Resources.RunActiveDiagramText, activeDiagram.DisplayName), false);
				// Passes the active diagram as mainDiagramOverride, which replaces the project's
				// own main diagram for this run.
				await Run(owner, activeDiagram);
			}
			catch
			{
			}
		}
		private async void SendRun(ProjectViewModel projectContext = null, ProjectFileItem mainDiagramOverride = null)
		{
			if (Variables.IsStopMode)
			{
				VariableViewModel.OnButPanelViewClear();
				if (Settings.Instance.SettingRunClearLog)
				{
					LogViewModel.OnButPanelViewClear();
				}
			}
			await Run(projectContext, mainDiagramOverride);
		}
		private async Task Run(ProjectViewModel projectContext = null, ProjectFileItem mainDiagramOverride = null)
		{
			// A continue is a paused session with an active debug client. It skips publishing and
			// starting and only switches the mode back to run.
			var isdebugcontinue = (ModeDebugControl.ActiveClient && Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED);
			var project = GetExecutionProjectContext(projectContext, isdebugcontinue);
			if (project == null)
			{
				AddLogMessageInfo(Languages.Properties.Resources.SelectProjectInSolutionFirstMessage, true);
				return;
			}

			SetExecutionProject(project, mainDiagramOverride, isdebugcontinue);

			if ((ModeDebugControl.ActiveClient) && (Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED))
			{
				if (Variables.IsLastModeInDebugModes)
				{
					// The confirmation is asked only when the last mode was a debug mode;
					// answering No returns after SetExecutionProject has already been applied.
					if ((await MessageBox.MessageQuestion(Languages.Properties.Resources.RunAfterDebug, null)) == ButtonResult.No)
					{
						return;
					}
				}
				if (Settings.Instance.SettingRunMinimize)
				{
					App.MinimizedMainWindow();
				}
				Variables.CurrentRunMode = CurrentRunMode.CR_RUN;
				SendCommand(null, null, null);
			}
			else
			{
				RemoveTabItemWelcome();
				var diagram = mainDiagramOverride ?? GetExecutionMainDiagramOverride(project, isdebugcontinue);
				// Order matters here. The project must be published before ModeDebugControl.Start,
				// and either failing stops the run before any state is reset.
				if (!await IsProjectPublished(true, Settings.Instance.ModeDebugRemote, project, diagram))
				{
					return;
				}
				if (!await ModeDebugControl.Start(false))
				{
					return;
				}
				// A new session resets the stop counter used by SendStop and empties
				// FindBlockCache.
				CountSendStop = 0;
				FindBlockCache.Clear();
				if (Settings.Instance.SettingRunMinimize)
				{
					App.MinimizedMainWindow();
				}
				Variables.CurrentRunMode = CurrentRunMode.CR_RUN;
				// The first command of a fresh run carries the full path of the project's robot
				// file.
				SendCommand(project.ProjectRobot.FullName, null, null);
			}
		}
		private void SendRunExtra()
		{
			// Uses the defaults, so the project and main diagram come from
			// GetExecutionProjectContext and GetExecutionMainDiagramOverride.
			SendRun();
		}
		#endregion
	}
}
