/*
 * Holds the designer's preferences as a single lazily created instance, persisted as indented JSON
 * in FileDesignerSetting. The first read of Instance runs Load. Load builds the settings path,
 * runs the folder migration helpers, then either deserializes the file or writes a fresh default
 * file with the current culture and a light theme. PropertyTypes is always reset to the built-in
 * list after loading, so the saved value has no effect. Save writes the current instance back,
 * silently ignoring errors. SettingsExtensions separately resolves paths against the folder that
 * holds both Designer and Robot.
 */
using Avalonia.Controls;
using DiagramDesigner.ViewModels;
using Helpers;
using Newtonsoft.Json;
using System.Drawing;
using System.IO;
using System.Text;
using static MainHelpers.Paths;

namespace DiagramDesigner.Infrastructure;

class Settings
{
    /// <summary>
    /// Load replaces this with the Settings folder under PathDesigner.
    /// </summary>
    static public string PathSettingsConst = "Settings";
    public Rectangle WindowPosition { get; set; } = new(0, 0, 1280, 1024);
    public string Language { get; set; } = "ru-RU";
    public string MainColumnDefinitions { get; set; } = "";
    public string MouseOverColor { get; set; } = "Gray";
    public string MouseOverFill { get; set; } = "Transparent";
    /// <summary>
    /// Overwritten by Load with this default list, so edits to it in the file are not kept.
    /// </summary>
    public string[] PropertyTypes { get; set; } = "Number,Logical,Text,Hashtable,Dictionary,DateTime,List,DataTable,Money,SecureString,Object".Split(',');

    public bool IsDarkTheme { get; set; }
    public WindowState WindowState { get; set; } = WindowState.Normal;
    public string ExpressionFontSize { get; set; } = "12";
    public bool ExpressionIntelliSense { get; set; } = true;
    public bool IsRestarting { get; set; } = false;
    /// <summary>
    /// Left null until first assigned; readers must handle a missing list, as with the other null
    /// string arrays below.
    /// </summary>
    public string[] LastTenProjects { get; set; } = null;
    public double DockLeftWindowWidth { get; set; } = 0;
    public double DockRightWindowWidth { get; set; } = 0;
    public int DockLeftWindowState { get; set; } = 2;
    public int DockRightWindowState { get; set; } = 2;
    public string[] ListFindTexts { get; set; } = null;
    public string[] ListReplaceTexts { get; set; } = null;
    public string[] ListConsoleTexts { get; set; } = null;
    public bool FindAreaBlockName { get; set; } = true;
    public bool FindAreaVariable { get; set; } = true;
    public bool FindAreaBlockProperty { get; set; } = true;
    public bool FindAreaValueDefault { get; set; } = true;
    public bool FindAreaSelector { get; set; } = true;
    public bool FindAreaDisplayName { get; set; } = true;
    public bool FindWhoAll { get; set; } = false;
    public bool FindWhoCurrent { get; set; } = true;
    public bool FindMatchCase { get; set; } = false;
    public bool FindMatchWholeWord { get; set; } = false;
    public bool ViewLogWordWrap { get; set; } = true;
    public bool SettingRunMinimize { get; set; } = true;
    public bool SettingDebugMinimize { get; set; } = false;
    public bool SettingRunClearLog { get; set; } = false;
    public bool SettingEnableGrid { get; set; } = true;
    public int  SettingGridValue { get; set; } = 5;
    public bool ConvertFromVB { get; set; } = true;
    public bool ConvertFromSharp { get; set; } = false;
    public bool ConvertFromBluePrism { get; set; } = false;
    public bool SingleRowTabs { get; set; } = false;
    public bool SettingAutoConnectBlock { get; set; } = true;
    public bool SettingAutoPositioningBlock { get; set; } = true;
    public bool InvertAltKeyOnDrag { get; set; } = false;
    public bool SettingAutoGlueBlocks { get; set; } = true;
    public bool SettingAutoInsertBlock { get; set; } = true;
    public bool SettingAutoReplaceBlock { get; set; } = true;
    public bool SettingDisableUndoRedo { get; set; } = false;
    public bool AutoIncrementVersionOnPublic { get; set; } = true;
    public string PreviousDirectoryInner { get; set; } = "";
    public string ProjectVersion { get; set; } = "1.25";
    public string MyBlocksBackupPath { get; set; } = "";
    public bool DeleteUnusedImages { get; set; } = true;
    public bool ForVariableEditUseExpression { get; set; } = true;
    public string DirectoriesLocalPackages { get; set; } = "";
    public bool WatchWindowTopMainWindow { get; set; } = true;
    public Rectangle WatchWindowPosition { get; set; } = new();
    public List<string> WatchWindowNames { get; set; } = new();
    public bool WatchWindowDeleteAll { get; set; } = false;
    public bool RemoteConsoleWindowTopMainWindow { get; set; } = true;
    public Rectangle RemoteConsoleWindowPosition { get; set; } = new();
    public bool ExpressionWindowUseOwner { get; set; } = false;
    public bool ModeDebugRemote { get; set; } = false;
    public bool SettingEnableAutoSave { get; set; } = true;
    public int SettingAutoSaveValue { get; set; } = 5;
    public bool IsShowApplicationToolbarTab { get; set; } = true;
    public bool IsCheckDotNetInstalled { get; set; } = true;
    public string UsedInterface { get; set; } = "";
    public int WorkModeBlocks { get; set; } = 0;
    [JsonIgnore]
    private int _DiagramZoom = 100;

    /// <summary>
    /// Raised with the new percentage on every assignment to DiagramZoom, including the one made
    /// while JSON is being read.
    /// </summary>
    public event EventHandler<int> DiagramZoomChanged;

    /// <summary>
    /// Persisted under the key "DiagramZoom" through the property, not the ignored backing field.
    /// </summary>
    [JsonProperty("DiagramZoom")]
    public int DiagramZoom
    {
        get { return _DiagramZoom; }
        set
        {
            _DiagramZoom = value;
            DiagramZoomChanged?.Invoke(this, _DiagramZoom);
        }
    }

    /// <summary>
    /// Zoom as a scale factor, with 0 treated as 5 percent: 0 gives 0.05, 150 gives 1.5.
    /// </summary>
    [JsonIgnore]
    public double dDiagramZoom => ((DiagramZoom == 0 ? 5 : DiagramZoom) / 100d);
    public string CertificateFile { get; set; } = "";
    public string CertificatePassword { get; set; } = "";

    public List<string> CreateProjectPaths { get; set; } = [];
    public int CreateWithIndex { get; set; } = -1;
    public bool EnableAutoScrollLog { get; set; } = true;
    public bool StrictValidationExpressions { get; set; } = true;

    public int DebugRemotePortAssistant { get; set; } = 18930;
    public int DebugRemotePortRobot { get; set; } = 18931;
    public int RunRemotePortRobot { get; set; } = 18935;
    public int SelectorRemotePortRobot { get; set; } = 19035;
    public string LastCaptureMode { get; set; } = "";
    public Dictionary<string, string> DebugRemoteClients { get; set; } = new();
    public string DebugRemoteDefaultClient { get; set; } = "";
    public string AlignmentConnections { get; set; } = "Angle";
    /// <summary>
    /// Not serialized itself; PreviousDirectoryInner carries the value. A missing or empty
    /// directory falls back to PathProjects, and the getter writes that fallback back so the next
    /// Save stores it.
    /// </summary>
    [JsonIgnore]
    public string PreviousDirectory
    {
        get
        {
            if (string.IsNullOrEmpty(PreviousDirectoryInner) || Directory.Exists(PreviousDirectoryInner) == false) { PreviousDirectoryInner = PathProjects; }
            return PreviousDirectoryInner;
        }
        set
        {
            PreviousDirectoryInner = value;
        }
    }

    /// <summary>
    /// Lazy&lt;T&gt; with the default mode runs Load once, even if threads race on first access.
    /// </summary>
    static private readonly Lazy<Settings> settings = new(Load);
    public static Settings Instance => settings.Value;
    /// <summary>
    /// A file that fails to parse is not kept: control falls through and overwrites it with
    /// defaults. Only a failure outside that inner try, such as writing the default file, ends the
    /// process with exit code 1, so the trailing return is never reached.
    /// </summary>
    static Settings Load()
    {
        try
        {
            PathSettingsConst = Path.Combine(PathDesigner, "Settings");
            SavePreviousSetting();
            Settings settings = new() { };
            FileInfo fileSettings = new(FileDesignerSetting);
            if (fileSettings.Exists)
            {
                try
                {
                    Settings objItems = JsonConvert.DeserializeObject<Settings>(File.ReadAllText(fileSettings.FullName, Encoding.UTF8));
                    // A file whose JSON is the literal null deserializes to null; a default
                    // instance is used instead.
                    if (objItems == null) { objItems = new(); }
                    objItems.PropertyTypes = settings.PropertyTypes;
                    return objItems;
                }
                catch (Exception) { }
            }

            settings.Language = GetDefaultLanguage();
            settings.IsDarkTheme = GetDefaultTheme();
            string json = JsonConvert.SerializeObject(settings, Formatting.Indented);
            File.WriteAllText(FileDesignerSetting, json, Encoding.UTF8);

            return settings;
        }
        catch (Exception) { }
        Environment.Exit(1);
        return null;
    }
    /// <summary>
    /// Pairs each known path (library, my robots, projects, templates) with a folder built from
    /// PathDesigner's parent or PathRobot and passes both to the copy helpers, then moves the old
    /// my-blocks file. The first exception silently skips all remaining steps.
    /// </summary>
    static void SavePreviousSetting()
    {
        try
        {
            string curPath = Path.Combine(PathDesigner, "Library");
            CopyPathAsNotEmpty(PathLibrary, curPath);
            curPath = Path.Combine(Path.GetDirectoryName(PathDesigner), "myrobots");
            CopyPathAsNotEmpty(PathMyRobots, curPath);
            curPath = Path.Combine(Path.GetDirectoryName(PathDesigner), "projects");
            CopyPathAsNotEmpty(PathProjects, curPath);
            CopySubPathAsNotExists(PathProjects, curPath);
            curPath = Path.Combine(PathRobot, "templates");
            CopyPathAsNotEmpty(PathTemplates, curPath);
            MoveFileAsNotExists(FileOldMyBlocks, PathMyBlocks);
        }
        catch { }
    }
    /// <summary>
    /// Serializes every public property except the JsonIgnore ones; on any write failure the
    /// changes are simply lost.
    /// </summary>
    public void Save()
    {
        try
        {
            string json = JsonConvert.SerializeObject(this, Formatting.Indented);
            File.WriteAllText(FileDesignerSetting, json, Encoding.UTF8);
        }
        catch { }
    }
    static private string GetDefaultLanguage()
    {
        // The culture name, e.g. "en-US", replaces the "ru-RU" default only when no settings file
        // was read.
        return Thread.CurrentThread.CurrentCulture.Name;
    }
    static private bool GetDefaultTheme()
    {
        return false;
    }
}

public static class SettingsExtensions
{
    /// <summary>
    /// Walks up from the application base directory until it finds a folder containing both
    /// Designer and Robot subfolders, then appends the relative path. With base C:\App\Designer\bin
    /// and C:\App holding both, "x" gives C:\App\x. If no such folder exists, the climb ends with a
    /// null path, Path.Combine throws, and "" is returned.
    /// </summary>
    public static string GetFullPath(this string relativePath)
    {
        string fullPath = "";
        try
        {
            string cPath = Path.GetDirectoryName(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).FullName);
            while (Directory.Exists(cPath))
            {
                string dPath = Path.Combine(cPath, "Designer");
                string rPath = Path.Combine(cPath, "Robot");
                if (Directory.Exists(dPath) && Directory.Exists(rPath))
                {
                    break;
                }
                cPath = Path.GetDirectoryName(cPath);
            }
            fullPath = Path.Combine(cPath, relativePath);
        }
        catch { }
        return fullPath;
    }
}
