/*
 * Sets up the main window's view model: unless running in the designer, it reads stored settings
 * (theme, language, auto-scroll, recent projects, zoom), registers itself as App.MainModel,
 * creates the shared helper objects and wires every ReactiveCommand, many of them gated by
 * observable Can* properties. It ends by opening an empty diagram and queuing command-line
 * argument handling on the UI dispatcher. Helper methods then decide which project a command works
 * on: the solution's active project first, then the owner of the current diagram tab, then the
 * standalone _project. SetExecutionProject stores a run target and main-diagram override that
 * GetExecutionProjectContext and GetExecutionMainDiagramOverride read back. Back/forward
 * navigation walks a history of tab keys, and save-and-close waits for any run to stop before
 * closing tabs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Logging;
using Avalonia.Media;
using Avalonia.Threading;
using AvaloniaEdit;
using DiagramDesigner.Functionality;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.Services;
using DiagramDesigner.Views;
using Languages;
using Languages.Properties;
using LightInject;
using LumenWorks.Framework.IO.Csv;
using MainHelpers;
using Material.Icons;
using Microsoft.Win32;
using MVVM_Framework;
using Newtonsoft.Json;
using PowerShellHost;
using ReactiveUI;
using L10n = Languages.Properties.Resources;
using File = System.IO.File;
using Settings = DiagramDesigner.Infrastructure.Settings;
using System.Threading.Channels;
namespace DiagramDesigner.ViewModels;

internal partial class HomeViewModel : ViewModelBase
{
    public ObservableCollection<DiagramDesigner.Models.TabItem> TabItemList { get; } = new();
    public ObservableCollection<string> LastTenProjects { get; set; } = new();
    /// <summary>
    /// Starts at -1 before any tab has been added to TabItemList.
    /// </summary>
    private int _tabSelectedIndex = -1;
    /// <summary>
    /// Holds the same "1"/"2" values that OnApplicationToolbarTabCommand accepts.
    /// </summary>
    private string _applicationToolbarTab = "1";
    public Queue<DesignerItem> FullVerifyBlockList = new();
    public List<ProjectFileItem> ListCheckLongPath = new();
    /// <summary>
    /// Ticks on the UI thread every 100 ms once started; the constructor attaches
    /// FullVerifyBlockTimer_Tick but does not start it.
    /// </summary>
    public DispatcherTimer FullVerifyBlockTimer = new()
    {
        Interval = TimeSpan.FromMilliseconds(100)
    };
    public Queue<DesignerItem> CompileInvokeCodeBlocksList = new();
    /// <summary>
    /// Ticks every 100 ms once started.
    /// </summary>
    public DispatcherTimer CompileInvokeCodeBlocksTimer = new()
    {
        Interval = TimeSpan.FromMilliseconds(100)
    };
    public List<FindBlockItem> FindBlockCache = new();
    public string CreateProject_FullPathProject = "";
    public string CreateProject_FullPathDiagram = "";
    public string CreateSolution_FullPathSolution = "";
    public List<DiagramProperty> ListCopyProperty = new();
    /// <summary>
    /// These child view models come from the LightInject container in field initializers, which run
    /// before the constructor body, so they exist even in design mode when the body returns early.
    /// </summary>
    public LogViewModel LogViewModel { get; set; } = App.Container.Create<LogViewModel>();
    public VariableViewModel VariableViewModel { get; set; } = App.Container.Create<VariableViewModel>();
    public ConsoleViewModel ConsoleViewModel { get; set; } = App.Container.Create<ConsoleViewModel>();
    public ObservableCollection<CultureInfo> CulturesList { get; set; } = new()
    {
        new CultureInfo("en-US"),
        new CultureInfo("pt-PT"),
        new CultureInfo("ru-RU")
    };
    public ToolboxViewModel Toolbox { get; set; } = App.Container.Create<ToolboxViewModel>();
    public ObservableCollection<string> ThemeList { get; set; } = new();
    private bool _EnableAutoScrollLog = true;
    private ProjectViewModel _project = new();
    private SolutionViewModel _solution = new();
    private LibraryViewModel _library = new();
    public ObservableCollection<string> ListProjectVersion { get; } = new();             ///Доступные версии проектов 		
    /// <summary>
    /// Maps each run mode to the names of the commands allowed in it; filled by FillEnabledCommands
    /// during construction.
    /// </summary>
    private Dictionary<CurrentRunMode, IEnumerable<string>> EnabledCommands = new();



    public HomeViewModel()
    {
        // The early return also skips every command assignment below, so all command properties
        // stay unset in the designer.
        if (Design.IsDesignMode) return;        /// will not work in Visual Studio designer
        // Any exception is logged and ends construction at that step, leaving every later step
        // (commands, timers, the first diagram) undone.
        try
        {
            _selectedLanguage = Thread.CurrentThread.CurrentUICulture;
            ThemeList.Add(L10n.ThemeLight);
            ThemeList.Add(L10n.ThemeDark);
            // The dark theme is chosen for any setting value other than exactly false.
            _selectedTheme = Settings.Instance.IsDarkTheme != false ? L10n.ThemeDark : L10n.ThemeLight;
            _EnableAutoScrollLog = Settings.Instance.EnableAutoScrollLog;
            // Set early because the deferred ArgProcessed call at the end reaches this instance
            // through App.MainModel.
            App.MainModel = this;
            // A missing recent-projects list becomes an empty collection instead of null.
            LastTenProjects = new(Settings.Instance.LastTenProjects ?? new string[] { });
            _project.AttachToProject(_project);
            App.PSVerified = new ClassPSVerified();
            App.BlockVerified = new ClassBlockVerified();
            App.cErrorConst = new ClassErrorConst();
            App.cPowerShellControl = new();
            ConsoleViewModel.Initialize();
            // The stored zoom is clamped to 5..200 percent; for example 250 becomes 200 with text
            // "200%", and 0 becomes 5 with "5%".
            int zoom = Settings.Instance.DiagramZoom;
            if (zoom < 5) zoom = 5;
            if (zoom > 200) zoom = 200;
            DiagramZoom = zoom;
            DiagramZoomText = $"{zoom}%";
            StatProject = "";
            Settings.Instance.DiagramZoomChanged += Instance_DiagramZoomChanged;
            ProgramProxy.Setting.Initialize();
            NewDiagramCommand = ReactiveCommand.Create(NewDiagram);
            FillEnabledCommands();
            ApplicationToolbarTabCommand = ReactiveCommand.Create<string>(OnApplicationToolbarTabCommand);
            NewProjectCommand = ReactiveCommand.Create(NewProject);
            NewSolutionCommand = ReactiveCommand.Create(NewSolution);
            OpenCommand = ReactiveCommand.Create(OpenFiles);
            OpenProjectCommand = ReactiveCommand.Create<object>(OpenProject);
            OpenSolutionCommand = ReactiveCommand.Create(OpenSolution);
            AddProjectToSolutionCommand = ReactiveCommand.Create(AddExistingProjectToCurrentSolution);
            // Enabled state follows cNavigation.CanBack; cNavigation is a field initializer, so it
            // is already non-null here.
            NavigationMoveBackCommand = ReactiveCommand.Create(OnNavigationMoveBack, this.WhenAnyValue(x => x.cNavigation.CanBack));
            NavigationMoveForwardCommand = ReactiveCommand.Create(OnNavigationMoveForward, this.WhenAnyValue(x => x.cNavigation.CanForward));
            SaveAllCommand = ReactiveCommand.Create(OnSaveAll);
            SaveDiagramCommand = ReactiveCommand.Create(() => SaveDiagram());
            SaveForcedDiagramCommand = ReactiveCommand.Create(OnSaveForcedDiagram);
            SaveAsDiagramCommand = ReactiveCommand.Create(OnSaveAsDiagram);
            SaveAsProjectCommand = ReactiveCommand.Create(SaveAsProject);
            SaveAllForcedCommand = ReactiveCommand.Create(SaveAllForced);
            SaveAndCloseCommand = ReactiveCommand.Create(SaveAndClose);
            ButPanelViewClearCommand = ReactiveCommand.Create(OnButPanelViewClear);
            ButPanelViewSaveToFileCommand = ReactiveCommand.Create(OnButPanelViewSaveToFile);
            ButPanelViewCopyToClipboardCommand = ReactiveCommand.Create(OnButPanelViewCopyToClipboard);
            ButPanelViewOpenLogsFolderCommand = ReactiveCommand.Create(OnButPanelViewOpenLogsFolder);
            ButPanelViewOpenProjectFolderCommand = ReactiveCommand.Create(OnButPanelViewOpenProjectFolderCommand);
            ButPanelViewReloadLocalConsoleCommand = ReactiveCommand.Create(OnButPanelViewReloadLocalConsole);
            PublishCommand = ReactiveCommand.Create(PublishAs);
            PublishAsOrkestrCommand = ReactiveCommand.Create(PublishAsOrkestr);
            PublishAsProjectCommand = ReactiveCommand.Create(PublishAsProject);
            PublishAsMyRobotsCommand = ReactiveCommand.Create(PublishAsMyRobots);
            PublishAsDesktopCommand = ReactiveCommand.Create(PublishAsDesktop);
            PublishAsRobotBlockCommand = ReactiveCommand.Create(PublishAsRobotBlock);
            // Each run-control command reads its Can* property through WhenAnyValue, so its
            // enabled state updates whenever that property raises a change.
            PauseCommand = ReactiveCommand.Create(SendPause, this.WhenAnyValue(x => x.CanPauseCommand));
            RunCommand = ReactiveCommand.Create(SendRunExtra, this.WhenAnyValue(x => x.CanRunCommand));
            RunActiveDiagramCommand = ReactiveCommand.Create(SendRunActiveDiagram, this.WhenAnyValue(x => x.CanRunCommand));
            RunAlternateActiveDiagramCommand = ReactiveCommand.Create(SendRunAlternateActiveDiagram, this.WhenAnyValue(x => x.CanRunCommand));
            // The three capture commands share one handler and one enabled flag; the argument
            // (null, "ClickImageScreen" or "ClickOCRText") selects the kind of capture.
            CaptureCommand = ReactiveCommand.Create(() => SendCapture(null), this.WhenAnyValue(x => x.CanCaptureCommand));
            CaptureImageCommand = ReactiveCommand.Create(() => SendCapture("ClickImageScreen"), this.WhenAnyValue(x => x.CanCaptureCommand));
            CaptureOcrCommand = ReactiveCommand.Create(() => SendCapture("ClickOCRText"), this.WhenAnyValue(x => x.CanCaptureCommand));
            CaptureImageScreenThumbCommand = ReactiveCommand.Create(SendCaptureImageScreenThumb, this.WhenAnyValue(x => x.CanCaptureCommand));
            StopCommand = ReactiveCommand.Create(SendStop, this.WhenAnyValue(x => x.CanStopCommand));
            StepIntoCommand = ReactiveCommand.Create(SendStepInto, this.WhenAnyValue(x => x.CanStepIntoCommand));
            StepOverCommand = ReactiveCommand.Create(SendStepOver, this.WhenAnyValue(x => x.CanStepOverCommand));
            DebugCommand = ReactiveCommand.Create(SendDebugExtra, this.WhenAnyValue(x => x.CanDebugCommand));
            DebugActiveDiagramCommand = ReactiveCommand.Create(SendDebugActiveDiagram, this.WhenAnyValue(x => x.CanDebugCommand));
            DebugActiveBlockCommand = ReactiveCommand.Create(SendDebugActiveBlock, this.WhenAnyValue(x => x.CanDebugCommand));
            DebuggingSettingsCommand = ReactiveCommand.Create(OnDebuggingSettings);
            ProjectPropertiesCommand = ReactiveCommand.Create(OnProjectProperties);
            ExtractByTemplateCommand = ReactiveCommand.Create(ExtractByTemplate);
            // Breakpoints can be toggled only while CanSelectionOne is true.
            BreakpointCommand = ReactiveCommand.Create(SetBreakpoint, this.WhenAnyValue(x => x.CanSelectionOne));
            DeleteAllBreakpointsCommand = ReactiveCommand.Create(DeleteAllBreakpoints);
            StartValvaRioCommand = ReactiveCommand.Create(OnStartValvaRio);
            StartSherpaRegexCommand = ReactiveCommand.Create(OnStartSherpaRegex);
            StartRequestConstructorCommand = ReactiveCommand.Create(OnStartRequestConstructor);
            HelpItem1Command = ReactiveCommand.Create(HelpItem1);
            HelpItem2Command = ReactiveCommand.Create(HelpItem2);
            HelpItem3Command = ReactiveCommand.Create(HelpItem3);
            HelpAboutCommand = ReactiveCommand.Create(HelpAbout);
            FindCommand = ReactiveCommand.Create(OnFind);
            FindNextCommand = ReactiveCommand.Create(OnFindNext);
            ReplaceCommand = ReactiveCommand.Create(OnReplace);
            ManagerPackageCommand = ReactiveCommand.Create(OnManagerPackage);
            SettingAppCommand = ReactiveCommand.Create(OnSettingApp);
            EnabledCommand = ReactiveCommand.Create(SetEnabled);
            EditDescriptionCommand = ReactiveCommand.Create(SendEditDescription);
            ToggleOutputCommand = ReactiveCommand.Create(SendToggleOutput);
            ExpressionOnPauseCommand = ReactiveCommand.Create(SendExpressionOnPause);
            ExpressionOnPauseCommandEdit = ReactiveCommand.Create(SendExpressionOnPauseEdit);
            UpdateBlocksCommand = ReactiveCommand.Create(UpdateBlocks);
            UpdateDiagramForcedCommand = ReactiveCommand.Create(UpdateDiagramForced);
            ZoomAddCommand = ReactiveCommand.Create(OnZoomAdd);
            ZoomSubtractCommand = ReactiveCommand.Create(OnZoomSubtract);
            // The list is rebuilt with exactly two entries before SetIndexProjectVersion runs, so
            // the index it picks refers to these entries.
            ListProjectVersion.Clear();
            ListProjectVersion.Add(L10n.ProjectVersion100);
            ListProjectVersion.Add(L10n.ProjectVersion125);
            SetIndexProjectVersion();
            // Subscribing before Initialize means a DifferentVersion raised synchronously during
            // initialization already reaches the handler.
            cRemotePackages.DifferentVersion += CRemotePackages_DifferentVersion;
            cRemotePackages.Initialize();
            if (Settings.Instance.WatchWindowDeleteAll)
            {
                // Creates the list if it is null so that Clear cannot throw.
                Settings.Instance.WatchWindowNames ??= new();
                Settings.Instance.WatchWindowNames.Clear();
            }
            FullVerifyBlockTimer.Tick += FullVerifyBlockTimer_Tick;
            // Gives the window an initial diagram tab.
            NewDiagram();
            // InvokeAsync is not awaited, so argument handling runs at Render priority after the
            // constructor has returned and the dispatcher reaches this item.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                App.MainModel.ArgProcessed();
            }, DispatcherPriority.Render);
        }
        catch(Exception ex)
		{
			App.cLog.Write(ex);
		}
    }

    /// <summary>
    /// Обработка выбора вкладки Application Toolbar
    /// </summary>
    /// <param name="value"></param>
    private void OnApplicationToolbarTabCommand(string value)
    {
        // Only "1" and "2" are handled; any other value leaves both toolbar flags as they were.
        if(value == "1")
        {
            IsApplicationToolbar1 = true;
            return;
        }
        if (value == "2")
        {
            IsApplicationToolbar2 = true;
            return;
        }
    }

    /// <summary>
    /// Resolution order: the solution's active project, then the owner of the current tab if it is
    /// a diagram, then _project. Errors while reading the tab are ignored and fall through to
    /// _project, so the result is non-null whenever _project is.
    /// </summary>
    internal ProjectViewModel ResolveProjectContext()
    {
        if (Solution?.ActiveProject != null) return Solution.ActiveProject;

        try
        {
            if (CurrentTabItem?.IsDiagram == true && CurrentTabItem.Content?.OwnerProject != null)
                return CurrentTabItem.Content.OwnerProject;
        }
        catch { }

        return _project;
    }

    /// <summary>
    /// Same order as ResolveProjectContext, but with fallbackToCurrentTab false the diagram tab is
    /// skipped; for example, with no active solution project it returns _project even while a
    /// diagram from another project is open.
    /// </summary>
    internal ProjectViewModel GetSelectedProjectContext(bool fallbackToCurrentTab = true)
    {
        if (Solution?.ActiveProject != null) return Solution.ActiveProject;

        if (fallbackToCurrentTab)
        {
            try
            {
                if (CurrentTabItem?.IsDiagram == true && CurrentTabItem.Content?.OwnerProject != null)
                    return CurrentTabItem.Content.OwnerProject;
            }
            catch { }
        }

        return _project;
    }

    /// <summary>
    /// Priority: an explicit project, then the stored execution project when
    /// preferStoredExecutionProject is set, then the solution. Once a solution file is loaded,
    /// Solution.ActiveProject is returned as it is and the tab and _project fallbacks are not
    /// consulted; otherwise the current diagram's owner and then _project are tried.
    /// </summary>
    internal ProjectViewModel GetExecutionProjectContext(ProjectViewModel explicitProject = null, bool preferStoredExecutionProject = false)
    {
        if (explicitProject != null) return explicitProject;
        if (preferStoredExecutionProject && _executionProject != null) return _executionProject;
        if (Solution?.SolutionFile != null) return Solution.ActiveProject;

        try
        {
            if (CurrentTabItem?.IsDiagram == true && CurrentTabItem.Content?.OwnerProject != null)
                return CurrentTabItem.Content.OwnerProject;
        }
        catch { }

        return _project;
    }

    /// <summary>
    /// A null project is ignored and leaves both stored values unchanged. With
    /// preserveMainDiagramOverride true, the previous override is kept even when the project
    /// changes.
    /// </summary>
    internal void SetExecutionProject(ProjectViewModel project, ProjectFileItem mainDiagramOverride = null, bool preserveMainDiagramOverride = false)
    {
        if (project == null) return;
        _executionProject = project;
        if (!preserveMainDiagramOverride)
            _executionMainDiagramOverride = mainDiagramOverride;
    }

    /// <summary>
    /// Returns the stored override only when the caller asks for the stored execution context and
    /// passes the very same instance stored by SetExecutionProject; an equal but different instance
    /// gets null.
    /// </summary>
    internal ProjectFileItem GetExecutionMainDiagramOverride(ProjectViewModel project, bool preferStoredExecutionProject = false)
    {
        if (!preferStoredExecutionProject) return null;
        if (project == null || !ReferenceEquals(_executionProject, project)) return null;
        return _executionMainDiagramOverride;
    }

    /// <summary>
    /// With a solution loaded, this returns a lazy query over ProjectItems that skips items without
    /// a project, so it reflects the items at the time it is enumerated.
    /// </summary>
    internal IEnumerable<ProjectViewModel> GetAllProjects()
    {
        if (Solution?.SolutionFile != null)
            return Solution.ProjectItems.Select(item => item.Project).Where(project => project != null);

        // Without a solution, the result is the single _project, or empty if it is null.
        if (_project == null) return Enumerable.Empty<ProjectViewModel>();
        return new[] { _project };
    }

    /// <summary>
    /// Null is ignored; otherwise the project is assigned through the Project property.
    /// </summary>
    internal void SetLegacyProject(ProjectViewModel project)
    {
        if (project == null) return;
        Project = project;
    }

    /// <summary>
    /// Raises change notifications for both project properties and then refreshes the project
    /// status text.
    /// </summary>
    internal void NotifySolutionStateChanged()
    {
        OnPropertyChanged("CurrentProject");
        OnPropertyChanged(nameof(Project));
        UpdateStatProject();
    }

    //проверка открытого проекта на существование диаграммы с тем же именем
    internal void CheckExistsDiagram(string fullname)
    {
        try
        {
            string s1 = Path.GetExtension(fullname).ToLower();
            string s2 = "." + Globals.Variables.DiagramExtension.ToLower();
            if (s1 != s2)
                return;
            string s1_ = ClassSystem.GetNameWithoutExtension(fullname);
            foreach (var item in Project.Diagrams)
            {
                string s2_ = ClassSystem.GetNameWithoutExtension(item.ThisPath.FullName);
                if (s1_ == s2_)
                {
                    AddLogMessageInfo(string.Format(L10n.WarningDuplicateDiag, item.ThisPath.FullName, fullname), true);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Falls back to the title without the project header if reading the project header throws.
    /// </summary>
    private string GetTitleDiagramDesigner()
    {
        try
        {
            return Project.HeaderForTitle + " - " + L10n.DiagramDesigner + " v" + App.GetFullVersion();
        }
        catch
        {
            return L10n.DiagramDesigner + " v" + App.GetFullVersion();
        }
    }

    /// <summary>
    /// Обработка файла перед отображением, может заменить файл на альтернативный, например, если нет репета
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    internal FileInfo GetFileThumbImage(string guid)
    {
        try
        {
            DirectoryInfo diProj = null, di = null;
            FileInfo fi = null, fiOut = null;
            if (this.Project.ProjectFile != null)
            {
                diProj = new DirectoryInfo(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.Project.ProjectFile.FullName), "Images"));
                if (diProj.Exists)
                {
                    fi = diProj.EnumerateFiles().FirstOrDefault(f => Path.GetFileNameWithoutExtension(f.Name).Equals(guid, StringComparison.InvariantCultureIgnoreCase));
                }
            }
            if (fi != null && fi.Exists)
                return fi;
            di = new DirectoryInfo(Paths.PathExternalImages);
            if (di.Exists)
            {
                fiOut = di.EnumerateFiles().FirstOrDefault(f => Path.GetFileNameWithoutExtension(f.Name).Equals(guid, StringComparison.InvariantCultureIgnoreCase));
                // The copy is made only into an existing Images folder; the folder is never
                // created here.
                if (fiOut != null && fiOut.Exists && diProj != null && diProj.Exists)
                {
                    string path = System.IO.Path.Combine(diProj.FullName, fiOut.Name);
                    File.Copy(fiOut.FullName, path);
                    fi = new FileInfo(path);
                }
            }
            if (fi != null && fi.Exists)
                return fi;
            if (fiOut != null && fiOut.Exists)
                return fiOut;
            return null;
        }
        catch
        {
            return null;
        }
    }

    internal void AddNavigation(DiagramDesigner.Models.TabItem curTab)
    {
        cNavigation.Add(curTab);
    }

    internal void ClearNavigation()
    {
        cNavigation.Clear();
    }

    /// <summary>
    /// Records tab NavigationKey values; the back and forward handlers map them back to open tabs.
    /// </summary>
    private ClassNavigation cNavigation = new();

    internal ClassControlRemotePackages cRemotePackages = new();

    /// <summary>
    /// IsNavigationMove stays true while the selected tab changes and is reset in finally,
    /// including on early return. Keys whose tab has been closed are skipped: with history A, B, C
    /// at C and B's tab closed, MoveBack yields B (no tab), then A, which gets selected. It stops
    /// when MoveBack returns null.
    /// </summary>
    private void OnNavigationMoveBack()
    {
        try
        {
            IsNavigationMove = true;
            DiagramDesigner.Models.TabItem item;
            do
            {
                string header = cNavigation.MoveBack();
                if (header == null) return;
                item = TabItemList.FirstOrDefault(item => item.NavigationKey.Equals(header));
            } while (item == null);
            SelectedTabIndex = TabItemList.IndexOf(item);
        }
        catch { }
        finally { IsNavigationMove = false; }
    }

    /// <summary>
    /// Mirror of OnNavigationMoveBack, stepping forward through the history and skipping keys whose
    /// tab is closed.
    /// </summary>
    private void OnNavigationMoveForward()
    {
        try
        {
            IsNavigationMove = true;
            DiagramDesigner.Models.TabItem item;
            do
            {
                string header = cNavigation.MoveForward();
                if (header == null) return;
                item = TabItemList.FirstOrDefault(item => item.NavigationKey.Equals(header));
            } while (item == null);
            SelectedTabIndex = TabItemList.IndexOf(item);
        }
        catch { }
        finally { IsNavigationMove = false; }
    }

    private void OnSaveAll()
    {
        SaveAll(false);
    }

    /// <summary>
    /// The order matters: execution is stopped before tabs are closed, then a fresh diagram and the
    /// welcome view are shown. As an async void method, any failure is swallowed by the empty
    /// catch.
    /// </summary>
    private async void SaveAndClose()
    {
        try
        {
            await this.SendStopAsync();
            await CloseAll();
            NewDiagram();
            ShowWelcome();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Runs on a thread-pool thread and sends one stop, then checks every 100 ms whether Stop is
    /// still allowed. k drops to -100 after the 31st sleep (about 3.1 s), and from then on each
    /// check sends four more stops. There is no time limit: it returns only when Stop is no longer
    /// executable.
    /// </summary>
    private async Task SendStopAsync()
    {
        await Task.Run(() =>
        {
            if (CanExecuteCommands(nameof(StopCommand)))
                SendStop();

            int k = 3000;
            while (CanExecuteCommands(nameof(StopCommand)))
            {
                Thread.Sleep(100);
                k -= 100;
                if (k < 0)
                {
                    SendStop();
                    SendStop();
                    SendStop();
                    SendStop();
                }
            }
        });
    }
}
