using Avalonia;
using Avalonia.Headless;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Threading;
using DiagramDesigner;
using DiagramDesigner.ViewModels;
using Material.Icons.Avalonia;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// The Designer started inside the headless test application: its styles and resources are added
/// to the test application, its App sets up what it sets up at start (log, settings, theme, the
/// block palette), then its main window opens as at start, with a new diagram.
/// </summary>
internal static class Designer
{
    private static bool started;
    private static Application styledApplication;
    private static MainWindow window;
    private static Mutex instanceMutex;

    private static void Start()
    {
        // the styles, resources and view templates go to each test application (a test session
        // may bring a new one); the Designer's own start runs once
        var current = Application.Current!;
        if (ReferenceEquals(styledApplication, current))
            return;
        styledApplication = current;
        var baseUri = new Uri("avares://diagram-designer/");
        foreach (var source in new[]
                 {
                     "avares://Avalonia.Controls.DataGrid/Themes/Fluent.xaml",
                     "avares://AvaloniaEdit/Themes/Fluent/AvaloniaEdit.xaml",
                     "avares://diagram-designer/src/DiagramDesigner/Resources/BlockStyles.axaml",
                 })
        {
            current.Styles.Add(new StyleInclude(baseUri) { Source = new Uri(source) });
        }
        current.Styles.Add(new MaterialIconStyles(null));
        current.DataTemplates.Add(new global::DiagramDesigner.ViewLocator());
        current.Resources.MergedDictionaries.Add(new ResourceInclude(baseUri)
        {
            Source = new Uri("avares://diagram-designer/src/DiagramDesigner/Resources/AppResources.axaml")
        });
        // The Designer's instance mutex is taken first, so this Designer starts as a second
        // instance without its pipe server: the pipe stays free for the tests that stand in for
        // the Designer on it (RequestConstructor's "add as block").
        var hash = 23;
        foreach (var c in Environment.UserName)
            hash = hash * 31 + c;
        if (started)
            return;
        started = true;
        instanceMutex = new Mutex(true, "DiagramDesigner" + hash, out _);
        new App().Initialize();
        App.ArgOpenFile = "";
        App.ArgBlocksFile = "";
    }

    /// <summary>
    /// A new main window as at start, with its new diagram (each test opens its own: input reaches
    /// only the windows shown in the running test). It becomes the Designer's main window.
    /// </summary>
    public static MainWindow Open()
    {
        Start();
        // the window of the test before stays open (its closing asks about unsaved diagrams), out of sight
        window?.Hide();
        App.DesignersTabControl = null;
        App.ItemPropertyGrid = null;
        App.windowFindReplace = null;
        App.modelFindReplace = null;
        window = new MainWindow { Width = 1400, Height = 900 };
        App.ThisMainWindow = window;
        window.Show();
        window.Activate();
        Run();
        return window;
    }

    /// <summary>The main window the running test opened.</summary>
    public static MainWindow Window => window ?? Open();

    internal static HomeViewModel Model => (HomeViewModel)Window.DataContext!;

    /// <summary>Runs the jobs queued on the UI thread (twice, for those queued by the first).</summary>
    public static void Run()
    {
        Dispatcher.UIThread.RunJobs();
        AvaloniaHeadlessPlatform.ForceRenderTimerTick();
        window?.UpdateLayout();
        Dispatcher.UIThread.RunJobs();
    }

    /// <summary>The diagram of the selected tab.</summary>
    internal static DiagramViewModel Diagram => Model.CurrentTabItem?.Content;

    /// <summary>A new diagram in its own tab, selected.</summary>
    internal static DiagramViewModel NewDiagram()
    {
        Open();
        Model.NewDiagram();
        Run();
        return Diagram;
    }
}
