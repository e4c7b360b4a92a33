/*
 * Creates, saves, verifies, publishes and closes diagrams and projects, and keeps the list of open
 * diagram tabs in step with them. A new diagram is a copy of a language-specific template, placed
 * in a temp file or the project folder; AddToProjectFromFile registers it with a project and
 * AddTabItem opens or reuses its tab. SaveAll first repairs duplicate block IDs and logs
 * conflicting properties, then saves every project and the solution. Publish saves and compiles
 * through RobotFile, IsProjectPublished wraps it with property checks, and SendCommand passes
 * debug commands to ModeDebugControl. TabItemList, SelectedTabIndex and the
 * CreateProject_/CreateSolution_ paths are shared between these steps, and many methods swallow
 * exceptions and report failure as false or null.
 */
using DiagramDesigner.Functionality;
using DiagramDesigner.Models;
using DiagramDesigner.Views;
using MsBox.Avalonia;
using static DiagramDesigner.Models.Globals;
using System.Collections.Generic;
using DiagramDesigner.Infrastructure;
using MainHelpers;
using System;
using System.IO;
using System.Threading.Tasks;
using Avalonia.Media;
using ToolboxDesigner.Core;
using Avalonia;
using System.Globalization;
using Avalonia.Controls.ApplicationLifetimes;
using MsBox.Avalonia.Enums;
using System.Linq;
using MVVM_Framework;

namespace DiagramDesigner.ViewModels
{
    internal partial class HomeViewModel : ViewModelBase
    {
        #region Fields
        private CultureInfo _selectedLanguage;
        private string _selectedTheme;
        private int _diagramZoom;
        private string _diagramZoomText;
        private string _statProject;

        private string _title;

        private TabItem _selectedItem;

        /// <summary>
        /// OnButPanelViewOpenLogsFolder acts only while this is 0.
        /// </summary>
        public int PanelViewIndex;
        #endregion Fields

        #region Title
        public bool IsOpenProject = false;
        public bool IsNavigationMove = false;

        /// <summary>
        /// Copied into the next command built by SendCommand and set back to null once it has been
        /// sent, so it applies to a single command.
        /// </summary>
        public string DebugFromBlockID = null;
        private int CountSendStop = 0;
        private bool _startupActionProcessed = false;

        public Point? DesignerPointerPoint = null;
        public Point? ScrollPointerPoint = null;

        public int CountPSVerifiedError = 0;
        public int CountDiagramNotFoundError = 0;

        private ProjectViewModel _executionProject;
        private ProjectFileItem _executionMainDiagramOverride;

        #region ModeDebugControl
        internal ClassShowProgress cShowProgress = null;
        #endregion ModeDebugControl
        #endregion Title

        #region SelectedHelpTextLeft

        #region SelectedHelpText
        private bool _EnableAlwaysShowToolTip = false;
        #endregion SelectedHelpText

        #region Public routines for placement

        private bool _LogExpanded = false;

        #endregion Public routines for placement

        #region ProjectVersion125
        private int _IndexProjectVersion;

        private bool _SwitchProjectVersion125 = false;
        #endregion ProjectVersion125

        /// <summary>
        /// Opens the logs folder only when the panel index is 0; any exception from the log view is
        /// ignored.
        /// </summary>
        private void OnButPanelViewOpenLogsFolder()
        {
            try
            {
                if (this.PanelViewIndex == 0)
                {
                    LogViewModel.OnButPanelViewOpenLogsFolder();
                }
            }
            catch { }
        }

        #endregion SelectedHelpTextLeft

        #region Properties

        /// <summary>
        /// Statistics of the current project
        /// </summary>
        internal void UpdateStatProject()
        {
            // Counts blocks in the focused diagram tab (countFocus) and across every distinct
            // diagram of all projects (countAll), then refreshes tabs and command states. A
            // diagram's identity is its full path, or its short display name when it has no path.
            // Example: the focused diagram has 3 blocks and the project holds it plus one other
            // diagram with 5 blocks; countFocus is 3 and countAll is 3 + 5 = 8, because the
            // focused diagram is already in listFiles and is skipped in the loop.
            try
            {
                List<string> listFiles = new List<string>();
                int countFocus = 0; int countAll = 0;
                TabItem tiCurrent = CurrentTabItem;
                if (tiCurrent != null)
                {
                    if (tiCurrent.IsDiagram)
                    {
                        listFiles.Add(tiCurrent.Content.ThisPath?.FullName ?? tiCurrent.Content.ShortDisplayName);
                        countFocus = tiCurrent.Content.Blocks.Count();
                    }
                }
                // countAll starts from the focused diagram's count, so that diagram is counted
                // once even when no project lists it.
                countAll = countFocus;
                foreach (var item in GetAllProjects())
                {
                    if (item == null) continue;
                    foreach (ProjectFileItem pfi in item.Diagrams)
                    {
                        string fullName = pfi.Diagram.ThisPath?.FullName ?? pfi.Diagram.ShortDisplayName;
                        // Skips diagrams already counted, which covers both the focused diagram
                        // and a diagram listed by more than one project.
                        if (!listFiles.Contains(fullName))
                        {
                            listFiles.Add(fullName);
                            countAll += pfi.Diagram.Blocks.Count();
                        }
                    }
                }
                StatProject = string.Format(Languages.Properties.Resources.StatProjectValue,
                    countFocus.ToString(), countAll.ToString());

                // Tabs are refreshed before the command and property updates, and nothing happens
                // if no tab control exists.
                App.DesignersTabControl?.UpdateAllTabs();

                UpdateCanCommands();
                UpdateProperties();
            }
            catch { }
        }
        private void UpdateProperties()
        {
        }

        private string GetDiagramIdentity(DiagramViewModel diagram)
        {
            // Uses the same identity rule as UpdateStatProject, and returns an empty string when
            // the diagram is null or has neither a path nor a short name.
            return diagram?.ThisPath?.FullName ?? diagram?.ShortDisplayName ?? "";
        }

        #endregion Properties

        #region MenuItems

        /// <summary>
        /// Creat new diagram
        /// </summary>
        public void NewDiagram()
        {
            // A null folder sends the new diagram to the currently selected project context.
            NewDiagram(null);
        }

        public ProjectFileItem NewDiagram(ProjectFolderItem instance)
        {
            // The temp file name comes from the owning project's GenerateNameDiagram, or from the
            // selected project when no folder is given; if both are null the exception is not
            // caught here and reaches the caller.
            string tempDiagram = MainHelpers.Paths.GetTempPath(
                (instance?.OwnerProject
                    ?? GetSelectedProjectContext(true)).GenerateNameDiagram() + "."
                + Variables.DiagramExtension);
            // Overwrites any temp file left with the same name, then registers the copy with the
            // project and opens its tab.
            File.Copy(GetDefaultDiagram(), tempDiagram, true);
            return AddToProjectFromFile(instance, tempDiagram);
        }
        private string GetDefaultDiagram()
        {
            // Picks a template by exact culture name; any language other than ru-RU or pt-PT gets
            // the English template.
            if (Settings.Instance.Language == "ru-RU")
            {
                return _defaultFileInfoRu;
            }
            else if (Settings.Instance.Language == "pt-PT")
            {
                return _defaultFileInfoPt;
            }
            return _defaultFileInfoEn;
        }

        /// <summary>
        /// Runs as async void, so any exception from creating the project is swallowed here and the
        /// caller is never told about it.
        /// </summary>
        public async void NewProject()
        {
            try
            {
                await CreateEmptyProjectInCurrentSolution();
            }
            catch { }
        }

        /// <summary>
        /// Index 1 creates a new project next to a found or created solution, index 2 copies the
        /// framework files and opens the result, and any other value does nothing. Both branches
        /// first close everything and stop if the user cancels.
        /// </summary>
        private async void CreateProjectWithIndex(string fullPathProject, int createWithIndex)
        {
            try
            {
                if (fullPathProject.IsEmpty()) return;

                if (createWithIndex == 1)
                {
                    if (!await CloseAll()) return;

                    //Find or create solution
                    CreateSolution_FullPathSolution =
                        GetSolutionPathFromProjectPath(fullPathProject);
                    // The solution path must be set first, because CreateProjectAndSave reads it
                    // after saving to attach the project. That method is async void, so this call
                    // returns before the save finishes.
                    CreateProjectAndSave(fullPathProject);
                }
                else if (createWithIndex == 2)
                {
                    if (!await CloseAll()) return;

                    CopyFrameworks(fullPathProject);
                    OpenProject(fullPathProject);
                }
            }
            catch { }
        }
        private void CopyFrameworks(string fullPathProject)
        {
            try
            {
                // Copies the whole framework folder into the project directory, then renames the
                // framework project file to the chosen project path. An error at any step is
                // swallowed, which can leave the folder partly copied.
                string dirProjects = Path.GetDirectoryName(fullPathProject);
                string pathFrameworks = MainHelpers.Paths.PathFrameworks;

                Directory.CreateDirectory(dirProjects);
                ClassSystem.CopyFilesRecursively(pathFrameworks, dirProjects);

                File.Move(Path.Combine(dirProjects, "Zenrato Enterprise Framework.zenrato"), fullPathProject);
            }
            catch { }
        }

        private async void CreateProjectAndSave(string fullPathProject)
        {
            try
            {
            // Builds a project at the given path, makes it the current Project, copies the
            // template diagram into the project folder, opens it in a tab, saves everything and
            // finally attaches the project to the pending solution.
            if (fullPathProject.IsEmpty()) return;
            string dirSource = Path.GetDirectoryName(fullPathProject);
            if (dirSource.IsEmpty()) return;

            var createdProject = new ProjectViewModel();
            Project = createdProject;
            createdProject.ProjectFile = new FileInfo(fullPathProject);
            createdProject.Header = createdProject.ProjectFile.Name;
            createdProject.Instance.SetData(null, dirSource);

            // The folder must exist before the template can be copied into it.
            Directory.CreateDirectory(dirSource);

            // The diagram is named by the new project and saved as a real file next to the project
            // file, not in the temp folder.
            string shortName = createdProject.GenerateNameDiagram();
            string diagramPath = Path.Combine(dirSource, shortName + "." + Variables.DiagramExtension);
            File.Copy(GetDefaultDiagram(), diagramPath, true);

            ProjectFileItem pfi = createdProject.AddFileItem(null, diagramPath);
            await AddTabItem(pfi.Diagram, pfi.Pinned);

            // SaveAll runs later and these two paths record what was just created; they must be
            // set before the save call and are cleared after it, so a later save asks for its path.
            CreateProject_FullPathProject = fullPathProject;
            CreateProject_FullPathDiagram = diagramPath;
            var sr = await SaveAll();
            CreateProject_FullPathProject = CreateProject_FullPathDiagram = "";

            // The project is added to the solution only if the save succeeded. The path is then
            // cleared, so a later project creation does not reuse it.
            if (sr && CreateSolution_FullPathSolution.IsNotEmpty())
            {
                EnsureProjectInSolution(createdProject, fullPathProject, CreateSolution_FullPathSolution);
                CreateSolution_FullPathSolution = "";
            }
            }
            catch { }
        }

        private async Task<bool> SaveAll(bool isAutoIncVersion = false)
        {
            try
            {
                // Order matters here: stale tabs are removed first, then duplicate block IDs are
                // repaired before anything is written, and property conflicts are only logged. The
                // method returns false at the first diagram that fails to save, if a project is
                // still empty after its diagrams are saved, or on any exception, and the projects
                // after that one are not saved. Publish passes isFull as isAutoIncVersion, so full
                // builds bump the version before the project file is written.
                RemoveTabItemWelcome();

                VerifyAsDublicateID();
                VerifyAsDublicateProperties();

                // The loop runs over a snapshot, so changes to the project list during the awaited
                // saves cannot break it.
                ProjectViewModel[] projectList = GetAllProjects().ToArray();
                foreach (var project in projectList)
                {
                    if (project != null)
                    {
                        SetLegacyProject(project);

                        project.ProcessedReferences();

                        foreach (var pfi in project.Diagrams)
                        {
                            // Every diagram of the project is saved, whether or not it has
                            // changed.
                            if (!await SaveDiagram(pfi.Diagram, project)) return false;
                        }
                        if (project.IsEmptyProject) return false;

                        // Open tabs of this project are saved again only when their diagram has
                        // changed or a save is forced.
                        foreach (var item in TabItemList.Where(tab => tab.OwnerProject == project))
                        {
                            DiagramViewModel di = item.Content;
                            if (di.IsChanged || di.SaveForced)
                            {
                                if (!await SaveDiagram(di, project)) return false;
                            }
                        }

                        if (isAutoIncVersion) project.OnAutoIncVersion();

                        await project.Save();
                    }
                }

                // The solution is saved after all projects and added to the recent list. This step
                // is skipped when no solution file exists.
                if (Solution?.SolutionFile != null)
                {
                    Solution.Save();
                    AddRecentSolution(Solution.SolutionFile.FullName);
                }

                return true;
            }
            catch { }
            return false;
        }

        #region VerifyAsDublicates
        private void VerifyAsDublicateProperties()
        {
            try
            {
                // Finds properties that share a name but differ in type or default value, across
                // all diagrams of all projects, and logs each such name in red with the diagrams
                // involved; it changes no data. In project version 125 mode, only global
                // properties are compared. Example: "Count" as Int default 0 in diagram A and as
                // Text in B gives dict["Count"] = "" and dictLogs["Count"] = "A|B". This splits
                // into two names, so one entry is logged: Count with A, B.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                Dictionary<string, string> dictLogs = new Dictionary<string, string>();
                foreach (var project in GetAllProjects())
                {
                    if (project == null) continue;

                    foreach (ProjectFileItem pfi in project.Diagrams)
                    {
                        foreach (var item in pfi.Diagram.Properties)
                        {
                            if (IsProjectVersion125 && !item.IsGlobal) continue;

                            string key = item.Name;
                            string dictValue = item.Name + "|" + item.Type + "|" + item.DefaultValue;
                            if (dict.ContainsKey(key))
                            {
                                if (dict[key] != dictValue)//different properties with the same name or key
                                {
                                    // Blanking the stored signature makes every later occurrence
                                    // of this name mismatch as well, so each further diagram that
                                    // uses it is added to the list.
                                    dict[key] = "";
                                    dictLogs[key] = dictLogs[key] + "|" + pfi.Diagram.ShortDisplayName;
                                }
                            }
                            else
                            {
                                dict[key] = dictValue;
                                dictLogs[key] = pfi.Diagram.ShortDisplayName;
                            }
                        }
                    }
                }
                foreach (var item in dictLogs)
                {
                    string[] strings = item.Value.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    // A single name means every occurrence matched the first definition, and
                    // nothing is logged for it.
                    if (strings.Length > 1)
                    {
                        LogItem r = new LogItem();
                        r.Text = string.Format(Languages.Properties.Resources.DublicateProperties, item.Key, string.Join(", ", strings));
                        r.ForegroundColor = Colors.Red;
                        LogViewModel.AddLog(r);
                    }
                }
            }
            catch { }
        }
        private void VerifyAsDublicateID()
        {
            // Keeps block IDs unique across all diagrams of all projects by comparing their
            // lower-case string form. The first block with a given ID keeps it; each later
            // duplicate gets a new Guid, repeated until it is unseen. There is no try block, so an
            // exception here ends in SaveAll's catch and the save returns false.
            List<string> listID = new List<string>();
            foreach (var project in GetAllProjects())
            {
                if (project == null) continue;

                foreach (ProjectFileItem pfi in project.Diagrams)
                {
                    foreach (DesignerItem item in pfi.Diagram.Blocks)
                    {
                        string key = item.ID.ToString().ToLower();
                        while (listID.Contains(key))
                        {
                            item.SetNewID(Guid.NewGuid());
                            key = item.ID.ToString().ToLower();
                        }
                        listID.Add(key);
                    }
                }
            }
        }
        #endregion VerifyAsDublicates

        private void RemoveTabItemWelcome()
        {
            try
            {
                // Removes the first welcome tab, if any, before saving.
                TabItem welcomeTab = TabItemList.FirstOrDefault(t => t.IsWelcome);
                if (welcomeTab != null) TabItemList.Remove(welcomeTab);
            }
            catch { }

            try
            {
                for (int i = 0; i < TabItemList.Count; i++)
                {
                    if (TabItemList[i] == null)
                    {
                        TabItemList.RemoveAt(i);
                        // RemoveAt shifts the next tab into index i, so i steps back to check that
                        // tab too.
                        i--;
                    }
                }
            }
            catch { }
        }
        public async void SendBreakpoints()
        {
            try
            {
                // Acts only in debug, step-into or step-over mode. It rebuilds the execution
                // project, then sends the robot file path with the set-breakpoints mode, so the
                // running robot picks up the current breakpoints.
                if (Variables.CurrentRunMode == CurrentRunMode.CR_RUNDEBUG ||
                    Variables.CurrentRunMode == CurrentRunMode.CR_RUNSTEPINTO ||
                    Variables.CurrentRunMode == CurrentRunMode.CR_RUNSTEPOVER)
                {
                    var executionProject = GetExecutionProjectContext(null, true);
                    if (executionProject == null) return;

                    var executionMainDiagram = GetExecutionMainDiagramOverride(executionProject, true);
                    // The first argument false skips property verification; a full build happens
                    // only in remote debug mode.
                    await IsProjectPublished(false, Settings.Instance.ModeDebugRemote,
                        executionProject, executionMainDiagram);

                    SendCommand(executionProject.ProjectRobot?.FullName,
                        CurrentRunMode: (int)CurrentRunMode.CR_SETBREAKPOINTS);
                }
            }
            catch { }
        }
        private BreakpointList FindBlocksWithBreakpoint()
        {
            try
            {
                // Collects a Breakpoint for every block marked with a breakpoint in any open tab.
                var list = TabItemList.SelectMany(tab => tab.Content.Blocks.Where(
                block => block.Breakpoint).Select(block => new Breakpoint(block.ID)));
                BreakpointList breakpointList = null;
                // Returns null rather than an empty list when no block has a breakpoint, and also
                // on any exception.
                if (list != null && list.Count() > 0)
                {
                    breakpointList = new BreakpointList(list);
                }
                return breakpointList;
            }
            catch { }
            return null;
        }
        private async void SendCommand(string commandString = null, string blockId = null, int? CurrentRunMode = null,
            string blockInternalName = null, string currentBlockID = null, string blockInternalType = null)
        {
            try
            {
                // Builds one Command and sends it to ModeDebugControl as XML. Breakpoints are
                // attached only in debug or pause modes. If the last mode was a debug mode and the
                // project needs a rebuild, the project is republished, the command string is
                // replaced by the new robot file path, and NeedRebuild becomes "True". Without an
                // execution project nothing is sent.
                var executionProject = GetExecutionProjectContext(null, true);
                if (executionProject == null) return;

                bool isGeneratedFile = false;
                BreakpointList breakpointList = null;
                if (Variables.IsCurrentModeInDebugAndPauseModes)
                {
                    breakpointList = FindBlocksWithBreakpoint();
                }

                if (Variables.IsLastModeInDebugModes && executionProject.CheckNeedRebuild())
                {
                    var executionMainDiagram = GetExecutionMainDiagramOverride(executionProject, true);
                    await IsProjectPublished(false, Settings.Instance.ModeDebugRemote,
                        executionProject, executionMainDiagram);
                    commandString = executionProject.ProjectRobot?.FullName;
                    isGeneratedFile = true;
                }
                executionProject.LockVersion();
                try
                {
                    // In remote debug mode, a command string that names an existing file is
                    // replaced by the result of ToBase64File, so the remote side gets the file's
                    // content rather than a local path.
                    if (Settings.Instance.ModeDebugRemote && File.Exists(commandString))
                    {
                        commandString = commandString.ToBase64File();
                    }
                }
                catch { }
                DiagramDesigner.Models.Command command = new DiagramDesigner.Models.Command();
                {
                    // An explicit CurrentRunMode argument overrides the current run mode, as
                    // SendBreakpoints does with CR_SETBREAKPOINTS.
                    command.CurrentRunMode = CurrentRunMode ?? (int)Variables.CurrentRunMode;
                    command.CurrentBlockID = currentBlockID;
                    command.CommandString = commandString;
                    command.BlockID = blockId;
                    command.BlockInternalName = blockInternalName;
                    command.Breakpoints = breakpointList;
                    command.BlockInternalType = blockInternalType;
                    command.DebugFromBlockID = DebugFromBlockID;
                    // bool.ToString gives "True" or "False" as text.
                    command.NeedRebuild = isGeneratedFile.ToString();
                }
                ModeDebugControl.SendMessage(command.ToXElement());
                // Cleared after sending so the start block applies to one command only.
                DebugFromBlockID = null;
            }
            catch { }
        }

        /// <summary>
        /// Checks and sends for assembly.
        /// </summary>
        /// <param name="IsVerifyProperties">Verify for empty properties</param>
        /// <param name="isFull">Build into executable file</param>
        public async Task<bool> IsProjectPublished(bool IsVerifyProperties, bool isFull,
            ProjectViewModel projectContext = null, ProjectFileItem mainDiagramOverride = null)
        {
            // Uses the given project or the selected one. A missing project returns false, and a
            // project with no diagrams shows an error and returns false.
            ProjectViewModel project = projectContext ?? GetSelectedProjectContext(true);
            if (project == null) return false;
            if (project.Diagrams.Length == 0)
            {
                await MessageBox.MessageError(Languages.Properties.Resources.ProjectNotDiagram);
                return false;
            }

            //VERIFY FOR EMPTY PROPERTIES
            if (IsVerifyProperties)
            {
                try
                {
                    foreach (var pfi in project.Diagrams)
                    {
                        foreach (DiagramProperty property in pfi.Diagram.Properties)
                        {
                            // Text properties are forced into quoted form, and both Value and
                            // DefaultValue are rewritten. A value shorter than two characters
                            // becomes "" (two quote marks), so both an empty value and x end up as
                            // "". For longer values, abc becomes "abc" and "abc gains only the
                            // closing quote. Values already quoted at both ends are left as they
                            // are.
                            if (property.Type == "Text")
                            {
                                string propValue = property.DeserializeTo<string>();
                                if (propValue.Length < 2)
                                {
                                    propValue = "\"\"";
                                    property.Value = Serializer.Binary.Serialize(propValue);
                                    property.DefaultValue = property.Value;
                                }
                                else
                                {
                                    bool isUpdated = false;
                                    char firstChar = propValue.First();
                                    if (firstChar != '"')
                                    {
                                        propValue = '"' + propValue;
                                        isUpdated = true;
                                    }
                                    char lastChar = propValue.Last();
                                    if (lastChar != '"')
                                    {
                                        propValue += '"';
                                        isUpdated = true;
                                    }
                                    if (isUpdated)
                                    {
                                        property.Value = Serializer.Binary.Serialize(propValue);
                                        property.DefaultValue = property.Value;
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }
                // Scans enabled blocks that hold ToolboxItemSettings and stops at the first
                // problem: a block that is not PS-verified, an empty Required or Output property,
                // a Variable property whose value does not start with '$', or an empty Variable in
                // the "Error processing" catalog. The problem is logged in bold red and linked to
                // its block, and the method returns false.
                string requiredPropertiesVerify = "";
                try
                {
                    ProjectFileItem blockExecutorDiagram = null;
                    DesignerItem blockExecute = null;
                    foreach (var pfi in project.Diagrams)
                    {
                        foreach (var block in pfi.Diagram.Blocks)
                        {
                            if ((block.Content is ToolboxItemSettings tis) && block.IsEnabled)
                            {
                                if (!block.IsPSVerified)
                                {
                                    string named = Path.GetFileNameWithoutExtension(pfi.Diagram.ShortDisplayName);
                                    requiredPropertiesVerify =
                                        Languages.Properties.Resources.InDiagramErrors + $": " +
                                        $"\"{named}\" - \"{tis.DisplayName}\"";
                                    blockExecutorDiagram = pfi;
                                    blockExecute = block;
                                    // This break leaves the block loop directly; the check at the
                                    // end of the diagram loop then stops the scan.
                                    break;
                                }

                                foreach (var item in tis.Properties)
                                {
                                    string propname = string.IsNullOrEmpty(item.Caption) ? item.Name : item.Caption;
                                    if (item.CatalogName == "Required" || item.CatalogName == "Output")
                                    {
                                        if (string.IsNullOrEmpty(item.Value))
                                        {
                                            requiredPropertiesVerify = Languages.Properties.Resources.RequiredProperty + Environment.NewLine + propname;
                                            blockExecutorDiagram = pfi;
                                            blockExecute = block;
                                            break;
                                        }
                                    }
                                    if (item.Type == "Variable")
                                    {
                                        if (item.Value != null && item.Value.Length > 0)
                                        {
                                            // Only values beginning with '$' pass. For example,
                                            // $count is accepted and count is reported.
                                            if (item.Value[0] == '$') continue;
                                            requiredPropertiesVerify = Languages.Properties.Resources.OnlyVariableProperty1 + Environment.NewLine + propname;
                                            blockExecutorDiagram = pfi;
                                            blockExecute = block;
                                            break;
                                        }
                                        else if (item.CatalogName == "Error processing")
                                        {
                                            requiredPropertiesVerify = Languages.Properties.Resources.OnlyVariableProperty1 + Environment.NewLine + propname;
                                            blockExecutorDiagram = pfi;
                                            blockExecute = block;
                                            break;
                                        }
                                    }
                                }
                                // Property-level breaks leave only the property loop, so these two
                                // checks carry the stop out through the block and diagram loops.
                                if (requiredPropertiesVerify.Length > 0) break;
                            }
                        }
                        if (requiredPropertiesVerify.Length > 0) break;
                    }
                    if (requiredPropertiesVerify.Length > 0)
                    {
                        LogItem r = new LogItem();
                        r.ForegroundColor = Colors.Red;
                        r.IsBold = true;
                        r.Text = requiredPropertiesVerify;
                        if (blockExecutorDiagram != null && blockExecute != null)
                        {
                            r.SetBlock(blockExecutorDiagram, blockExecute);
                        }
                        LogViewModel.AddLog(r);
                        return false;
                    }
                }
                catch { }
            }

            // A project that has never been saved gets one save attempt. If it is still empty
            // afterwards, the user is asked to save it and the run does not start.
            if (project.IsEmptyProject) await project.Save();

            if (project.IsEmptyProject)
            {
                await MessageBox.MessageInformation(Languages.Properties.Resources.SaveProjectForRunMessage);
                return false;
            }

            if (!await Publish(isFull, project, mainDiagramOverride)) return false;

            // Success needs both a successful Publish and a robot file, which Publish sets only
            // after compiling.
            if (project.ProjectRobot == null) return false;

            return true;
        }

        public async Task<bool> Publish(bool isFull,
            ProjectViewModel projectContext = null, ProjectFileItem mainDiagramOverride = null)
        {
            try
            {
                // ProjectRobot is cleared first, so any failure below leaves it null for
                // IsProjectPublished to detect.
                ProjectViewModel project = projectContext ?? GetSelectedProjectContext(true);
                if (project == null) return false;
                project.ProjectRobot = null;

                if (project.IsEmptyProject)
                {
                    await MessageBox.MessageInformation(Languages.Properties.Resources.SaveDiagramForPublishMessage,
                        Languages.Properties.Resources.SaveDiagramForPublishTitle);
                    return false;
                }

                // isFull also makes SaveAll raise the project version, so each full build is saved
                // with a new version.
                if (!await SaveAll(isFull)) return false;

                if (isFull && Settings.Instance.DeleteUnusedImages)
                {
                    DeleteUnusedImages(project);
                }

                var robotFile = new RobotFile(project, mainDiagramOverride);
                // A full build uses CompiledFull and the other path uses Compiled. The robot file
                // either produces becomes the project's ProjectRobot.
                if (isFull)
                {
                    robotFile.CompiledFull();
                }
                else
                {
                    robotFile.Compiled();
                }
                project.ProjectRobot = robotFile.FileRobot;
                return true;
            }
            catch (Exception e)
            {
                // Unlike most methods here, the exception message is logged instead of silently
                // dropped.
                AddLogError(e.Message);
            }
            return false;
        }

        private void DeleteUnusedImages(ProjectViewModel project)
        {
            try
            {
                // Deletes .png files in the project's Images folder that no Image property of any
                // block refers to, whether or not the block is enabled. Example: the folder holds
                // a.png and b.png and one block's Image property is "a", so only b.png is deleted
                // and logged. Matching compares exact path strings. A missing folder makes
                // GetFiles throw, and then nothing is deleted.
                string dir = Path.Combine(project.ProjectFile.DirectoryName, "Images");
                List<string> list = new List<string>();
                list.AddRange(Directory.GetFiles(dir, "*.png"));
                foreach (var item in project.Diagrams)
                {
                    foreach (var dItem in item.Diagram.Blocks)
                    {
                        if (dItem.Content is ToolboxItemSettings tis)
                        {
                            foreach (var prt in tis.Properties)
                            {
                                if (prt.Type == "Image" && prt.Value != null && prt.Value.Length > 0)
                                {
                                    string pathImage = Path.Combine(dir, prt.Value + ".png");
                                    if (list.Contains(pathImage))
                                    {
                                        list.Remove(pathImage);
                                    }
                                }
                            }
                        }
                    }
                }
                foreach (var item in list)
                {
                    // Each deletion has its own try, so one file that cannot be deleted does not
                    // stop the others.
                    try
                    {
                        File.Delete(item);
                        App.cLog.Log("Delete unused image: " + item);
                    }
                    catch { }
                }
            }
            catch { }

        }

        internal async void AddTabItem(ProjectFileItem fileItem)
        {
            // Only diagram items open a tab: an existing tab with the same content is selected,
            // otherwise a new one is added. The item is then marked as showing. This is async
            // void, so callers return before a new tab exists.
            if (fileItem == null) return;

            if (fileItem.IsDiagram)
            {
                TabItem tb = TabItemList.FirstOrDefault(item => item.Content.Equals(fileItem.Diagram));
                if (tb == null)
                {
                    await AddTabItem(fileItem.Diagram, fileItem.Pinned);
                }
                else
                {
                    SelectedTabIndex = TabItemList.IndexOf(tb);
                }
                fileItem.Showing = true;
            }
        }

        /// <summary>
        /// Make active section for diagram.
        /// </summary>
        private async Task<DiagramDesigner.Models.TabItem> AddTabItem(
            DiagramViewModel content, bool ispinned)
        {
            // Reuses a tab whose content equals the diagram. Otherwise it adds a tab holding the
            // reloaded diagram, owned by the diagram's project or the selected one, with TabIndex
            // set to the current tab count. A found tab that has no owner is given one. Either way
            // the tab becomes selected.
            TabItem tabItem = TabItemList.FirstOrDefault(item => item.Content.Equals(content));
            if (tabItem == null)
            {
                DiagramViewModel reCont = await content.Reload();
                tabItem = new TabItem()
                {
                    Content = reCont,
                    OwnerProject = reCont.OwnerProject ?? GetSelectedProjectContext(true),
                    TabIndex = TabItemList.Count,
                    IsPinned = ispinned
                };
                TabItemList.Add(tabItem);
            }
            else if (tabItem.OwnerProject == null)
            {
                tabItem.OwnerProject = content.OwnerProject ?? GetSelectedProjectContext(true);
            }
            SelectedTabIndex = TabItemList.IndexOf(tabItem);
            return tabItem;
        }
        #endregion MenuItems

        #region TabItems

        #region FileItems

        internal ProjectFileItem AddToProjectFromFile(ProjectFolderItem folder, string fullName)
        {
            try
            {
                // The target project comes from the folder, then the selected context, then
                // _project. If the path is a link of that project, the link's tab is opened and
                // null is returned. Otherwise an existing file item is reused, or a new one is
                // added, before its tab is opened and the project is notified of the change.
                ProjectViewModel project = folder?.OwnerProject ?? GetSelectedProjectContext(true);
                if (project == null) project = _project;
                SetLegacyProject(project);

                ProjectLinkItem linkItem = project.GetLinkItem(fullName);
                if (linkItem != null)
                {
                    // The tab opening is not awaited, so the return value is available before the
                    // tab appears.
                    AddTabItem(linkItem);
                    linkItem.OwnerProject?.OnChangeInstance();
                    return null;
                }
                ProjectFileItem fileItem = project.GetFileItem(fullName);
                if (fileItem == null)
                    fileItem = project.AddFileItem(folder, fullName);

                AddTabItem(fileItem);
                fileItem?.OwnerProject?.OnChangeInstance();

                return fileItem;
            }
            catch { }
            return null;
        }

        internal void RemoveTabItem(ProjectFileItem fileItem)
        {
            try
            {
                // Closes the diagram's tab and selects the one whose position is the stored
                // TabIndex minus one. Example: closing the tab with TabIndex 2 among three tabs
                // selects position 1. TabIndex is fixed when a tab is added, so after earlier
                // closes it may not match the position; the range check keeps the selection valid.
                // The item is marked as no longer showing even when no tab was found.
                if (fileItem == null) return;
                if (fileItem.IsDiagram)
                {
                    TabItem tabItem = TabItemList.FirstOrDefault(item => item.Content.Equals(fileItem.Diagram));
                    if (tabItem != null)
                    {
                        TabItemList.Remove(tabItem);
                        //Here is forced because the call chain at the edge closing TabItem somewhere is interrupted
                        tabItem.Content.FileItem.Showing = false;
                        int index = tabItem.TabIndex - 1;
                        if (index >= 0 && index < TabItemList.Count)
                            SelectedTabIndex = index;
                    }
                    fileItem.Showing = false;
                }
            }
            catch { }
        }

        #endregion FileItems

        #region LinkItems

        internal async void AddTabItem(ProjectLinkItem linkItem)
        {
            // Mirrors the file-item version: it selects an existing tab for the linked diagram or
            // opens a new one, then marks the link as showing.
            if (linkItem == null) return;

            if (linkItem.IsDiagram)
            {
                TabItem tb = TabItemList.FirstOrDefault(item => item.Content.Equals(linkItem.Diagram));
                if (tb == null)
                {
                    await AddTabItem(linkItem.Diagram, linkItem.Pinned);
                }
                else
                {
                    SelectedTabIndex = TabItemList.IndexOf(tb);
                }
                linkItem.Showing = true;
            }
        }

        internal void RemoveTabItem(ProjectLinkItem linkItem)
        {
            try
            {
                // Closes the linked diagram's tab and selects the previous one using the same
                // TabIndex-minus-one rule as the file-item version.
                if (linkItem == null) return;
                if (linkItem.IsDiagram)
                {
                    TabItem tb = TabItemList.FirstOrDefault(item => item.Content.Equals(linkItem.Diagram));
                    if (tb != null)
                    {
                        TabItemList.Remove(tb);
                        //Here is forced because the call chain at the edge closing TabItem somewhere is interrupted
                        tb.Content.FileItem.Showing = false;
                        int index = tb.TabIndex - 1;
                        if (index >= 0 && index < TabItemList.Count)
                            SelectedTabIndex = index;
                    }
                    linkItem.Showing = true;
                }
            }
            catch { }
        }

        #endregion LinkItems

        #endregion TabItems

        #region ProjectVersion125

        public void UpdateCanCommands()
        {
            // Raises change notifications for the run, debug, step and selection availability
            // properties, so bound buttons ask for their state again.
            OnPropertyChanged("CanRunCommand");
            OnPropertyChanged("CanCaptureCommand");
            OnPropertyChanged("CanRunCommand");
            OnPropertyChanged("CanPauseCommand");
            OnPropertyChanged("CanStopCommand");
            OnPropertyChanged("CanStepIntoCommand");
            OnPropertyChanged("CanStepOverCommand");
            OnPropertyChanged("CanDebugCommand");

            OnPropertyChanged("CanSelectionOne");
            OnPropertyChanged("CanSelectionMore");
        }

        #endregion ProjectVersion125

        #region HomeViewModelEvents

        private void Instance_DiagramZoomChanged(object sender, int e)
        {
            // Keeps the zoom between 5 and 200 percent. For example, 250 becomes 200 with text
            // "200%", and 3 becomes 5 with "5%".
            var ez = e;
            if (ez < 5) ez = 5;
            if (ez > 200) ez = 200;
            DiagramZoom = ez;
            DiagramZoomText = $"{ez}%";
        }
        #endregion HomeViewModelEvents

        public async void NeedRestart()
        {
            // Language and theme are saved whatever the answer, so they apply at the next start
            // even if the user declines. On Yes, the restart flag is saved, the designer
            // executable is started and the desktop lifetime shuts down. The theme is stored as a
            // bool by comparing the selected text with the localized dark theme name.
            var reti = await MessageBox.MessageQuestion(App.ThisMainWindow,
                Languages.Properties.Resources.RestartAppMessage);

            //Save before restart
            Settings.Instance.Language = SelectedLanguage.Name;
            Settings.Instance.IsDarkTheme = SelectedTheme == Languages.Properties.Resources.ThemeDark;
            Settings.Instance.Save();

            if (reti == ButtonResult.Yes)
            {
                Settings.Instance.IsRestarting = true;
                Settings.Instance.Save();
                System.Diagnostics.Process.Start(MainHelpers.Paths.FileDesigner);
                if (Avalonia.Application.Current?.ApplicationLifetime
                    is IClassicDesktopStyleApplicationLifetime desktop)
                    desktop.Shutdown();
            }
        }

        public async void SaveBeforeCloseApp()
        {
            try
            {
                // If any tab or project refuses to close, the app stays open. IsNeedClosing is set
                // before Shutdown.
                if (!await CloseAll()) return;
                App.MainModel.IsNeedClosing = true;
                if (Avalonia.Application.Current?.ApplicationLifetime
                    is IClassicDesktopStyleApplicationLifetime desktop)
                    desktop.Shutdown();
            }
            catch { }
        }

        private async Task<bool> CloseAll()
        {
            try
            {
                // Works over a copy of the tab list, so the loop stays valid if closing a tab
                // changes TabItemList. A refusal from any tab returns false, but an exception from
                // a single tab is ignored.
                foreach (var item in TabItemList.ToArray())
                {
                    try
                    {
                        if (!await CloseTabItem(item, false)) return false;
                    }
                    catch { }
                }

                TabItemList.Clear();

                // All projects must agree to close before any of them is cleared; the first
                // refusal returns false and leaves the projects untouched.
                foreach (var item in GetAllProjects().ToArray())
                {
                    if (item != null)
                    {
                        if (!await item.Close()) return false;
                    }
                }

                foreach (var item in GetAllProjects().ToArray())
                {
                    if (item == null) continue;
                    item.Clear();
                }

                Solution.Clear();

                // Leaves a usable empty project behind: a new one when none exists, otherwise the
                // current one is cleared and attached to itself.
                if (_project == null)
                {
                    Project = new ProjectViewModel();
                }
                else
                {
                    _project.Clear();
                    _project.AttachToProject(_project);
                }
                return true;
            }
            catch { return true; }
        }
    }
}
