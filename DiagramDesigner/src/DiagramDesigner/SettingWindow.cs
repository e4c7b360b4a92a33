/*
 * Backs a settings window that binds to itself: each public property mirrors one entry of
 * Settings.Instance. Every setter that sees a changed value writes it to Settings.Instance, calls
 * Save and raises PropertyChanged so bound controls refresh. Values flow the other way only in the
 * Loaded handler, which assigns every property from Settings.Instance while _loadingSettings is
 * set. Because those assignments go through the same setters, any stored value that differs from a
 * field's initial default is written back and saved again. The two options that call
 * App.MainModel.NeedRestart skip that call while loading, so opening the window does not request a
 * restart.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using DiagramDesigner.Infrastructure;

namespace DiagramDesigner;

public partial class SettingWindow : Window, INotifyPropertyChanged
{
    /// <summary>
    /// True only while SettingWindow_Loaded runs; setters read it to tell the initial load apart
    /// from a user edit.
    /// </summary>
    private bool _loadingSettings;

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// CallerMemberName fills propertyName with the caller's member name when the argument is
    /// omitted; the setters below pass nameof explicitly instead.
    /// </summary>
    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Generic change-and-notify helper: it compares with object.Equals, so value types are boxed
    /// for the check, and it returns true only when the field was replaced and PropertyChanged was
    /// raised.
    /// </summary>
    protected virtual bool SetProperty<T>(ref T item, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null!)
    {
        if (Equals(item, value))
        {
            return false;
        }
        item = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    /// <summary>
    /// Initial field values match the fallbacks used in the setters (5, 5, 18930, 18931, 18935,
    /// 19035). During Loaded, a stored value equal to its default leaves the setter body unrun, so
    /// it causes no Save.
    /// </summary>
    private string _SettingGridValue = "5";
    private bool _SettingRunMinimize = false;
    private bool _SettingDebugMinimize = false;
    private bool _SettingRunClearLog = false;
    private bool _SettingSingleRowTabs = false;
    private bool _StrictValidationExpressionss = false;
    private bool _SettingEnableGrid = false;
    private bool _SettingAutoConnectBlock = false;
    private bool _SettingAutoPositioningBlock = false;
    private bool _SettingAutoGlueBlocks = false;
    private bool _DeleteUnusedImages = false;
    private bool _InvertAltKeyOnDrag = false;
    private bool _ForVariableEditUseExpression = false;
    private bool _SettingDisableUndoRedo = false;

    private bool _SettingEnableAutoSave = false;
    private string _SettingAutoSaveValue = "5";
    private bool _ExpressionWindowUseOwner = false;
    /// <summary>
    /// These two are kept as strings for text binding; each setter parses its own numeric copy for
    /// Settings.
    /// </summary>
    private string _DebugRemotePortAssistant = "18930";
    private string _DebugRemotePortRobot = "18931";
    private string _AlignmentConnections = "";
    private bool _SettingAutoInsertBlock = true;
    private bool _SettingAutoReplaceBlock = true;
    private bool _AutoIncrementVersionOnPublic = false;
    private int _RunRemotePortRobot = 18935;
    private int _SelectorRemotePortRobot = 19035;
    private string _CertificateFile = "";
    private string _CertificatePassword = "";

    public bool SettingRunMinimize
    {
        get { return _SettingRunMinimize; }
        set
        {
            // Pattern shared by the plain boolean setters: only a real change updates the field,
            // copies it into Settings.Instance, persists with Save, then notifies bindings.
            // Assigning the same value does nothing, not even a Save.
            if (_SettingRunMinimize != value)
            {
                _SettingRunMinimize = value;
                Settings.Instance.SettingRunMinimize = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingRunMinimize));
            }
        }
    }

    public bool SettingDebugMinimize
    {
        get { return _SettingDebugMinimize; }
        set
        {
            if (_SettingDebugMinimize != value)
            {
                _SettingDebugMinimize = value;
                Settings.Instance.SettingDebugMinimize = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingDebugMinimize));
            }
        }
    }

    public bool SettingRunClearLog
    {
        get { return _SettingRunClearLog; }
        set
        {
            if (_SettingRunClearLog != value)
            {
                _SettingRunClearLog = value;
                Settings.Instance.SettingRunClearLog = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingRunClearLog));
            }
        }
    }

    public bool SettingSingleRowTabs
    {
        get { return _SettingSingleRowTabs; }
        set
        {
            if (_SettingSingleRowTabs != value)
            {
                _SettingSingleRowTabs = value;
                Settings.Instance.SingleRowTabs = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingSingleRowTabs));
                // Assignments made while the window loads its values are not user edits, so
                // NeedRestart is skipped then. Any later change, including toggling back to the
                // original value, requests a restart.
                if (!_loadingSettings)
                {
                    App.MainModel.NeedRestart();
                }
            }
        }
    }

    public bool StrictValidationExpressions
    {
        get { return _StrictValidationExpressionss; }
        set
        {
            if (_StrictValidationExpressionss != value)
            {
                _StrictValidationExpressionss = value;
                Settings.Instance.StrictValidationExpressions = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(StrictValidationExpressions));
                // Same restart rule as SettingSingleRowTabs: suppressed during load, requested on
                // any later change.
                if (!_loadingSettings)
                {
                    App.MainModel.NeedRestart();
                }
            }
        }
    }

    public bool SettingEnableGrid
    {
        get { return _SettingEnableGrid; }
        set
        {
            if (_SettingEnableGrid != value)
            {
                _SettingEnableGrid = value;
                Settings.Instance.SettingEnableGrid = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingEnableGrid));
            }
        }
    }

    public string SettingGridValue
    {
        get
        {
            return _SettingGridValue;
        }
        set
        {
            if (_SettingGridValue != value)
            {
                _SettingGridValue = value;
                // The raw text stays in the field for display while the parsed number goes to
                // Settings. If ToInt gives zero or less, the stored value falls back to 5.
                // Example: typing "0" leaves "0" shown but stores 5; typing "12" shows and stores
                // 12.
                int val = value.ToInt();
                if (val <= 0) val = 5;
                Settings.Instance.SettingGridValue = val;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingGridValue));
            }
        }
    }

    public bool SettingAutoConnectBlock
    {
        get { return _SettingAutoConnectBlock; }
        set
        {
            if (_SettingAutoConnectBlock != value)
            {
                _SettingAutoConnectBlock = value;
                Settings.Instance.SettingAutoConnectBlock = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingAutoConnectBlock));
            }
        }
    }

    public bool SettingAutoPositioningBlock
    {
        get { return _SettingAutoPositioningBlock; }
        set
        {
            if (_SettingAutoPositioningBlock != value)
            {
                _SettingAutoPositioningBlock = value;
                Settings.Instance.SettingAutoPositioningBlock = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingAutoPositioningBlock));
            }
        }
    }

    public bool SettingAutoGlueBlocks
    {
        get { return _SettingAutoGlueBlocks; }
        set
        {
            if (_SettingAutoGlueBlocks != value)
            {
                _SettingAutoGlueBlocks = value;
                Settings.Instance.SettingAutoGlueBlocks = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingAutoGlueBlocks));
            }
        }
    }

    public bool DeleteUnusedImages
    {
        get { return _DeleteUnusedImages; }
        set
        {
            if (_DeleteUnusedImages != value)
            {
                _DeleteUnusedImages = value;
                Settings.Instance.DeleteUnusedImages = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(DeleteUnusedImages));
            }
        }
    }

    public bool InvertAltKeyOnDrag
    {
        get { return _InvertAltKeyOnDrag; }
        set
        {
            if (_InvertAltKeyOnDrag != value)
            {
                _InvertAltKeyOnDrag = value;
                Settings.Instance.InvertAltKeyOnDrag = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(InvertAltKeyOnDrag));
            }
        }
    }

    public bool ForVariableEditUseExpression
    {
        get { return _ForVariableEditUseExpression; }
        set
        {
            if (_ForVariableEditUseExpression != value)
            {
                _ForVariableEditUseExpression = value;
                Settings.Instance.ForVariableEditUseExpression = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(ForVariableEditUseExpression));
            }
        }
    }

    public bool SettingDisableUndoRedo
    {
        get { return _SettingDisableUndoRedo; }
        set
        {
            if (_SettingDisableUndoRedo != value)
            {
                _SettingDisableUndoRedo = value;
                Settings.Instance.SettingDisableUndoRedo = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingDisableUndoRedo));
            }
        }
    }

    public bool SettingEnableAutoSave
    {
        get { return _SettingEnableAutoSave; }
        set
        {
            if (_SettingEnableAutoSave != value)
            {
                _SettingEnableAutoSave = value;
                Settings.Instance.SettingEnableAutoSave = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingEnableAutoSave));
            }
        }
    }

    public string SettingAutoSaveValue
    {
        get
        {
            return _SettingAutoSaveValue;
        }
        set
        {
            if (_SettingAutoSaveValue != value)
            {
                _SettingAutoSaveValue = value;
                // Same parse-and-fallback rule as SettingGridValue with fallback 5: typing "-2"
                // keeps "-2" in the field but stores 5.
                int val = value.ToInt();
                if (val <= 0) val = 5;
                Settings.Instance.SettingAutoSaveValue = val;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingAutoSaveValue));
            }
        }
    }

    public bool ExpressionWindowUseOwner
    {
        get { return _ExpressionWindowUseOwner; }
        set
        {
            if (_ExpressionWindowUseOwner != value)
            {
                _ExpressionWindowUseOwner = value;
                Settings.Instance.ExpressionWindowUseOwner = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(ExpressionWindowUseOwner));
            }
        }
    }

    public string DebugRemotePortAssistant
    {
        get
        {
            return _DebugRemotePortAssistant;
        }
        set
        {
            if (_DebugRemotePortAssistant != value)
            {
                _DebugRemotePortAssistant = value;
                // Text is kept as typed, and a parsed result of zero or less stores 18930, the
                // field's initial text. Example: "0" stores 18930, while "20000" stores 20000.
                int val = value.ToInt();
                if (val <= 0) val = 18930;
                Settings.Instance.DebugRemotePortAssistant = val;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(DebugRemotePortAssistant));
            }
        }
    }

    public string DebugRemotePortRobot
    {
        get
        {
            return _DebugRemotePortRobot;
        }
        set
        {
            if (_DebugRemotePortRobot != value)
            {
                _DebugRemotePortRobot = value;
                // Same rule as DebugRemotePortAssistant, with 18931 as the fallback and initial
                // value.
                int val = value.ToInt();
                if (val <= 0) val = 18931;
                Settings.Instance.DebugRemotePortRobot = val;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(DebugRemotePortRobot));
            }
        }
    }

    public string AlignmentConnections
    {
        get
        {
            return _AlignmentConnections;
        }
        set
        {
            // When value.IsNotEmpty() is false the assignment is dropped, so the field, Settings
            // and the bindings all keep the previous choice.
            if (_AlignmentConnections != value && value.IsNotEmpty())
            {
                _AlignmentConnections = value;
                Settings.Instance.AlignmentConnections = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(AlignmentConnections));
            }
        }
    }

    public bool SettingAutoInsertBlock
    {
        get { return _SettingAutoInsertBlock; }
        set
        {
            if (_SettingAutoInsertBlock != value)
            {
                _SettingAutoInsertBlock = value;
                Settings.Instance.SettingAutoInsertBlock = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingAutoInsertBlock));
            }
        }
    }

    public bool SettingAutoReplaceBlock
    {
        get { return _SettingAutoReplaceBlock; }
        set
        {
            if (_SettingAutoReplaceBlock != value)
            {
                _SettingAutoReplaceBlock = value;
                Settings.Instance.SettingAutoReplaceBlock = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SettingAutoReplaceBlock));
            }
        }
    }

    public bool AutoIncrementVersionOnPublic
    {
        get { return _AutoIncrementVersionOnPublic; }
        set
        {
            if (_AutoIncrementVersionOnPublic != value)
            {
                _AutoIncrementVersionOnPublic = value;
                Settings.Instance.AutoIncrementVersionOnPublic = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(AutoIncrementVersionOnPublic));
            }
        }
    }

    public int RunRemotePortRobot
    {
        get
        {
            return _RunRemotePortRobot;
        }
        set
        {
            // Zero is replaced by 18935 before the change check. Assigning 0 while the field
            // already holds 18935 therefore saves nothing, and negative values pass through
            // unchanged.
            if (value == 0)
                value = 18935;
            if (_RunRemotePortRobot != value)
            {
                _RunRemotePortRobot = value;
                Settings.Instance.RunRemotePortRobot = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(RunRemotePortRobot));
            }
        }
    }

    public int SelectorRemotePortRobot
    {
        get
        {
            return _SelectorRemotePortRobot;
        }
        set
        {
            // Same zero-replacement rule as RunRemotePortRobot, with 19035 as the substitute.
            if (value == 0)
                value = 19035;
            if (_SelectorRemotePortRobot != value)
            {
                _SelectorRemotePortRobot = value;
                Settings.Instance.SelectorRemotePortRobot = value;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(SelectorRemotePortRobot));
            }
        }
    }

    public string CertificateFile
    {
        get
        {
            return _CertificateFile;
        }
        set
        {
            if (_CertificateFile != value)
            {
                _CertificateFile = value;
                Settings.Instance.CertificateFile = _CertificateFile;
                Settings.Instance.Save();
                OnPropertyChanged(nameof(CertificateFile));
            }
        }
    }

    public string CertificatePassword
    {
        get
        {
            return _CertificatePassword;
        }
        set
        {
            if (_CertificatePassword != value)
            {
                _CertificatePassword = value;
                // The field keeps the value the binding supplied, while Settings receives it
                // passed through ClassSystem.Crypt. Loaded reads it back through
                // ClassSystem.Decrypt, so the two calls must stay paired.
                Settings.Instance.CertificatePassword = ClassSystem.Crypt(_CertificatePassword);
                Settings.Instance.Save();
                OnPropertyChanged(nameof(CertificatePassword));
            }
        }
    }

    /// <summary>
    /// Choices for the connection-alignment selector; filled in the Loaded handler, not in the
    /// constructor.
    /// </summary>
    public ObservableCollection<string> AlignmentConnectionsType { get; set; } = new ();

    public SettingWindow()
    {
        InitializeComponent();
        // In the designer preview the window stops after building its XAML tree. It gets no
        // DataContext and no Loaded handler, so Settings.Instance is never touched there.
        if (Design.IsDesignMode)
        {
            return;
        }
        // Binding to the window itself is what lets the XAML reach the properties above and listen
        // to PropertyChanged.
        DataContext = this;
        
        // Stored values are read when the window has loaded rather than in the constructor.
        this.Loaded += SettingWindow_Loaded;
    }

    private void SettingWindow_Loaded(object? sender, RoutedEventArgs e)
    {
        _loadingSettings = true;
        try
        {
            // The choice list is filled before AlignmentConnections is assigned below, so it
            // already holds its items when the selection value arrives.
            AlignmentConnectionsType.Add("None");
            AlignmentConnectionsType.Add("Angle");
            AlignmentConnectionsType.Add("Move");
            
            // Each assignment runs the full setter. Example: a stored grid value of 10 becomes
            // "10", which differs from "5", so the setter parses 10, writes it back to Settings
            // and calls Save once more.
            SettingRunMinimize = Settings.Instance.SettingRunMinimize;
            SettingDebugMinimize = Settings.Instance.SettingDebugMinimize;
            SettingRunClearLog = Settings.Instance.SettingRunClearLog;
            SettingEnableGrid = Settings.Instance.SettingEnableGrid;
            SettingGridValue = Settings.Instance.SettingGridValue.ToString();
            SettingAutoConnectBlock = Settings.Instance.SettingAutoConnectBlock;
            // Both restart-sensitive options are assigned here with _loadingSettings still true,
            // so NeedRestart is not called.
            SettingSingleRowTabs = Settings.Instance.SingleRowTabs;
            StrictValidationExpressions = Settings.Instance.StrictValidationExpressions;
            SettingAutoPositioningBlock = Settings.Instance.SettingAutoPositioningBlock;
            SettingAutoGlueBlocks = Settings.Instance.SettingAutoGlueBlocks;
            DeleteUnusedImages = Settings.Instance.DeleteUnusedImages;
            InvertAltKeyOnDrag = Settings.Instance.InvertAltKeyOnDrag;
            ForVariableEditUseExpression = Settings.Instance.ForVariableEditUseExpression;
            SettingDisableUndoRedo = Settings.Instance.SettingDisableUndoRedo;
            SettingEnableAutoSave = Settings.Instance.SettingEnableAutoSave;
            SettingAutoSaveValue = Settings.Instance.SettingAutoSaveValue.ToString();
            ExpressionWindowUseOwner = Settings.Instance.ExpressionWindowUseOwner;
            DebugRemotePortAssistant = Settings.Instance.DebugRemotePortAssistant.ToString();
            DebugRemotePortRobot = Settings.Instance.DebugRemotePortRobot.ToString();
            AlignmentConnections = Settings.Instance.AlignmentConnections;
            SettingAutoInsertBlock = Settings.Instance.SettingAutoInsertBlock;
            SettingAutoReplaceBlock = Settings.Instance.SettingAutoReplaceBlock;
            AutoIncrementVersionOnPublic = Settings.Instance.AutoIncrementVersionOnPublic;

            // Int ports are assigned directly; a stored 0 is turned into its substitute by the
            // setter, which also writes that substitute back and saves.
            RunRemotePortRobot = Settings.Instance.RunRemotePortRobot;
            SelectorRemotePortRobot = Settings.Instance.SelectorRemotePortRobot;
            
            CertificateFile = Settings.Instance.CertificateFile;
            // Decrypt is needed here because the CertificatePassword setter passes the value
            // through Crypt again before storing it.
            CertificatePassword = ClassSystem.Decrypt(Settings.Instance.CertificatePassword);
        }
        finally
        {
            // Cleared in finally so that a throwing read cannot leave restart requests suppressed
            // for the rest of the window's life.
            _loadingSettings = false;
        }
    }

    /// <summary>
    /// Lets other code check whether this window instance has already closed; it is set only after
    /// the base close handling has run.
    /// </summary>
    public bool IsClosed { get; private set; } = false;

    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);
        this.IsClosed = true;
    }

    private void butClose_Click(object? sender, RoutedEventArgs e)
    {
        this.Close();
    }

    private async void but_CertificateFile_Click(object? sender, RoutedEventArgs e)
    {
        // Any exception from the picker or the path lookup is swallowed, and CertificateFile keeps
        // its previous value.
        try
        {
            // Start async operation to open the dialog.
            var files = await StorageProvider.OpenFilePickerAsync(new() { Title = "Open certificate file", AllowMultiple = false, FileTypeFilter = new []{new Avalonia.Platform.Storage.FilePickerFileType("Certificate (*.pfx,*.p12)"){Patterns = new string[]{"*.pfx", "*.p12"}, MimeTypes = new string[]{"*/*"}}} });
            // The picker returns an empty list when the user cancels, and the current certificate
            // path then stays as it was.
            if (files.Count == 0)
            {
                    return;
            }

            // AllowMultiple is false, so only the first entry can exist. Assigning through the
            // property stores the path in Settings and saves it.
            string path = files[0].GetPath();
            
            CertificateFile = path;
        }
        catch
        {
        }
    }
}
