/*
 * Holds the UI data types and helpers that other code builds on: tree nodes that carry an
 * automation element and an icon chosen by index, attribute and selector rows that raise change
 * notifications, and an INI-backed settings wrapper with typed accessors. It also has Error result
 * structs, a path layout with temp and result file naming, combo-box items, and a dynamic XML
 * reader. ClassSetting keeps one shared IniData: LoadRobotSetting fills it, the Get and Set
 * overloads read and change it in memory only, and SaveRobotSetting writes it back to disk.
 * ClassPath both reads and updates MainHelpers.Paths, so that object must exist before a ClassPath
 * is built.
 */
using Avalonia;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Material.Icons;
using Material.Icons.Avalonia;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Xml.Linq;
using IniParser;
using IniParser.Model;
using ProcessAgent.Automation;
using ReactiveUI;
using SkiaSharp;

namespace ValvaRio;

public class TreeNodeCollection : ObservableCollection<TreeNode>
{
  
}

/// <summary>
/// Node for a tree view that is bound to an automation element. IsSelected and IsExpanded raise
/// PropertyChanged through SetProperty. Name, Image, Element and Nodes are plain properties, so
/// changing them after binding raises no notification.
/// </summary>
public class TreeNode : AvaloniaObject, System.ComponentModel.INotifyPropertyChanged
{
	/// <summary>
	/// Child nodes. ExpandAll walks this collection recursively.
	/// </summary>
	public TreeNodeCollection Nodes { get; set; } = [];
    private bool _isSelected;
    private bool _isExpanded;


    public TreeNode()
    {
    }

    /// <summary>
    /// indexIndex picks one of sixteen tree icons, 0 through 15, each tested in turn. Any other
    /// value leaves Image null. For example, 4 loads the window icon and 16 loads nothing.
    /// </summary>
    public TreeNode(string name, int indexImage)
    {
        Name = name;

        if (indexImage == 0)
        {
            Image = ImageHelper.LoadFromResource(
                new Uri("avares://valvario/Assets/tree/unknown.png"));
        }

        if (indexImage == 1)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/error.png"));
        }

        if (indexImage == 2)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/custom.png"));
        }

        if (indexImage == 3)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/desktop.png"));
        }

        if (indexImage == 4)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/window.png"));
        }

        if (indexImage == 5)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/panel.png"));
        }

        if (indexImage == 6)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/tab.png"));
        }

        if (indexImage == 7)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/tabitem.png"));
        }

        if (indexImage == 8)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/list.png"));
        }

        if (indexImage == 9)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/listitem.png"));
        }

        if (indexImage == 10)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/edit.png"));
        }

        if (indexImage == 11)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/button.png"));
        }

        if (indexImage == 12)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/checkbox.png"));
        }

        if (indexImage == 13)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/application.png"));
        }

        if (indexImage == 14)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/combobox.png"));
        }

        if (indexImage == 15)
        {
	        Image = ImageHelper.LoadFromResource(
		        new Uri("avares://valvario/Assets/tree/label.png"));
        }
    }

    public new event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Stores value and raises PropertyChanged only when it differs under the default equality
    /// comparer. It returns false and stays silent when the value is equal, so setting the same
    /// value twice notifies once.
    /// </summary>
    protected virtual bool SetProperty<T>(ref T item, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(item, value))
        {
            return false;
        }

        item = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    public string Name { get; set; }

    public Avalonia.Media.Imaging.Bitmap Image { get; set; }

    public AutomationElement Element { get; set; }


    /// <summary>
    /// Goes through the IsExpanded setter, so a bound tree view sees the change. Calling it on a
    /// node that is already expanded raises nothing.
    /// </summary>
    internal void Expand()
    {
        IsExpanded = true;
        
    }

    /// <summary>
    /// Expands this node first, then each descendant depth-first. Recursion depth equals tree
    /// depth.
    /// </summary>
    internal void ExpandAll()
    {
        Expand();

        foreach (TreeNode node in Nodes)
        {
            node.ExpandAll();
        }
    }

    internal void EnsureVisible()
    {
        
	}

    /// <summary>
    /// Returns the stored Element as is, which is null when the node was built without one.
    /// </summary>
    internal AutomationElement ToElement()
    {
        return Element;
	}

    public bool IsSelected
    {
	    get => _isSelected;
	    set => SetProperty(ref _isSelected, value);
    }


    public bool IsExpanded
    {
	    get => _isExpanded;
	    set => SetProperty(ref _isExpanded, value);
    }
}

/// <summary>
/// Name/value row for an attribute list. Both properties notify only on a real change.
/// </summary>
public class AttributeItem : System.ComponentModel.INotifyPropertyChanged
{
    private string _Name;
    private string _Value;
      

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    protected virtual bool SetProperty<T>(ref T item, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(item, value))
        {
            return false;
        }

        item = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    public string Name
    {
        get => _Name;
        
        set => SetProperty(ref _Name, value);
    }

    public string Value
    {
        get => _Value;

        set => SetProperty(ref _Value, value);

    }
}

/// <summary>
/// Selector row whose IsEnabled also drives the element kept in Tag.
/// </summary>
public class SelectorItem : System.ComponentModel.INotifyPropertyChanged
{
    private string _Name;
    private string _Value;
    private bool _IsEnabled = true;
    private bool _IsBad = false;
      

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    protected virtual bool SetProperty<T>(ref T item, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(item, value))
        {
            return false;
        }

        item = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    public bool IsEnabled
    {
        get => _IsEnabled;

        // The Tag update runs even when SetProperty reports no change, so the element's Enabled is
        // set again on every assignment. If Tag is not a BlockBaseElement, only the row changes.
        set
        {
            SetProperty(ref _IsEnabled, value);
            if (Tag is ProcessAgent.BlockBaseElement element)
            {
	            element.Enabled = value;
            }
        }
    }


    public string Name
    {
        get => _Name;

        set => SetProperty(ref _Name, value);
    }

    public string Value
    {
        get => _Value;

        set => SetProperty(ref _Value, value);

    }

    /// <summary>
    /// A flag on the row only. Nothing in this class sets it or reads it.
    /// </summary>
    public bool IsBad
    {
        get => _IsBad;

        set => SetProperty(ref _IsBad, value);

    }

    /// <summary>
    /// Not a notifying property. Tag must be assigned before IsEnabled for the enabled state to
    /// reach the element.
    /// </summary>
    public object Tag { get; set; }
}

/// <summary>
/// Same shape as SelectorItem, but its IsEnabled does not touch Tag, and Tag raises no change
/// notification.
/// </summary>
public class SelectorValueItem : System.ComponentModel.INotifyPropertyChanged
{
    private object tag;
    private string _Name;
    private string _Value;
    private bool _IsEnabled = true;


    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    protected virtual bool SetProperty<T>(ref T item, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(item, value))
        {
            return false;
        }

        item = value;
        OnPropertyChanged(propertyName);
        return true;
    }
    public object Tag
    {
        get => tag;

        set => tag = value;
    }


    public bool IsEnabled
    {
        get => _IsEnabled;

        set => SetProperty(ref _IsEnabled, value);
    }


    public string Name
    {
        get => _Name;

        set => SetProperty(ref _Name, value);
    }

    public string Value
    {
        get => _Value;

        set => SetProperty(ref _Value, value);

    }

}

/// <summary>
/// Typed access to INI settings. Every one-argument key overload goes to the "Main" section.
/// </summary>
public class ClassSetting
{
    public ClassPath Paths;

    /// <summary>
    /// Null until LoadRobotSetting runs, so every accessor needs that call first.
    /// </summary>
    public IniData Setting;

    public ClassSetting()
    {
        Paths = new ClassPath(AppContext.BaseDirectory);
    }

    /// <summary>
    /// Any failure while reading, such as a missing or malformed file, is swallowed and leaves an
    /// empty IniData. The returned Error is never an error, so callers cannot tell a load from a
    /// fallback.
    /// </summary>
    public Error LoadRobotSetting()
    {
        var fileIniDataParser = new FileIniDataParser();
        try
        {
            Setting = fileIniDataParser.ReadFileAsBytes(MainHelpers.Paths.FileRobotSetting, Encoding.UTF8);
        }
        catch
        {
            Setting = new IniData();
        }

        return new Error(false);
    }

    /// <summary>
    /// Write errors are swallowed, so a failed save is silent and the changes stay only in memory.
    /// </summary>
    public void SaveRobotSetting()
    {
        try
        {
            var fileIniDataParser = new FileIniDataParser();
            fileIniDataParser.SaveFile(MainHelpers.Paths.FileRobotSetting, Setting, Encoding.UTF8);
        }
        catch
        {
        }
    }

    public string GetString(string section, string key)
    {
        // A missing section or key gives "" rather than null. Callers use Length == 0 to test for
        // absence.
        return !Setting.ContainsKey(section, key) ? "" : Setting[section][key];
    }

    /// <summary>
    /// When the stored value is empty, the default's ToString is written into Setting and then read
    /// back. The default is therefore added to the in-memory data and reaches disk on the next
    /// SaveRobotSetting. A key stored as an empty string counts as missing.
    /// </summary>
    public string GetString(string key, object defvalue)
    {
        if (GetString(key).Length == 0)
        {
            SetString(key, defvalue.ToString());
        }

        return GetString(key);
    }

    public string GetString(string section, string key, object defvalue)
    {
        if (GetString(section, key).Length == 0)
        {
            SetString(section, key, defvalue.ToString());
        }

        return GetString(section, key);
    }

    public string GetString(string key)
    {
        return GetString("Main", key);
    }

    public void SetString(string section, string key, string value)
    {
        Setting[section][key] = value;
    }

    public void SetString(string key, string value)
    {
        SetString("Main", key, value);
    }

    /// <summary>
    /// Stored values are passed through ClassSystem.FromBase64. A missing key gives "" without
    /// decoding.
    /// </summary>
    public string GetString64(string section, string key)
    {
        return !Setting.ContainsKey(section, key)
            ? ""
            : ClassSystem.FromBase64(Setting[section][key]);
    }

    /// <summary>
    /// Compares the decoded value with empty. The default is stored encoded through SetString64.
    /// </summary>
    public string GetString64(string key, object defvalue)
    {
        if (GetString64(key).Length == 0)
        {
            SetString64(key, defvalue.ToString());
        }

        return GetString64(key);
    }

    public string GetString64(string section, string key, object defvalue)
    {
        if (GetString64(section, key).Length == 0)
        {
            SetString64(section, key, defvalue.ToString());
        }

        return GetString64(section, key);
    }

    public string GetString64(string key)
    {
        return GetString64("Main", key);
    }

    public void SetString64(string section, string key, string value)
    {
        Setting[section][key] = ClassSystem.ToBase64(value);
    }

    public void SetString64(string key, string value)
    {
        SetString64("Main", key, value);
    }

    /// <summary>
    /// The empty test uses the raw string. Any non-empty text that bool.TryParse rejects then reads
    /// as false rather than the default.
    /// </summary>
    public bool GetBoolean(string section, string key, bool defvalue)
    {
        if (GetString(section, key).Length == 0)
        {
            SetBoolean(section, key, defvalue);
        }

        return GetBoolean(section, key);
    }

    public bool GetBoolean(string section, string key)
    {
        // Missing or unparsable text gives false, so false cannot be told apart from absent.
        return bool.TryParse(GetString(section, key), out var result) && result;
    }

    public bool GetBoolean(string key, bool defvalue)
    {
        if (GetString(key).Length == 0)
        {
            SetBoolean(key, defvalue);
        }

        return GetBoolean(key);
    }

    public bool GetBoolean(string key)
    {
        return GetBoolean("Main", key);
    }

    /// <summary>
    /// A null value is stored as "False" through GetValueOrDefault.
    /// </summary>
    public void SetBoolean(string section, string key, bool? value)
    {
        Setting[section][key] = value.GetValueOrDefault().ToString();
    }

    public void SetBoolean(string key, bool? value)
    {
        SetBoolean("Main", key, value.GetValueOrDefault());
    }

    /// <summary>
    /// With isForcibly false it only writes when the key is absent, so existing values survive.
    /// With true it always overwrites.
    /// </summary>
    public void SetBoolean(string section, string key, bool value, bool isForcibly)
    {
        if (isForcibly)
            Setting[section][key] = value.ToString();
        else if (!Setting.ContainsKey(section, key))
            Setting[section][key] = value.ToString();
    }

    public void SetBoolean(string key, bool value, bool isForcibly)
    {
        SetBoolean("Main", key, value, isForcibly);
    }

    /// <summary>
    /// The default is used only for an empty value. A stored non-numeric string gives -1, not the
    /// default.
    /// </summary>
    public int GetInt32(string section, string key, int defvalue)
    {
        if (GetString(section, key).Length == 0)
        {
            SetInt32(section, key, defvalue);
        }

        return GetInt32(section, key);
    }

    public int GetInt32(string section, string key)
    {
        // -1 marks both a missing key and an unparsable value, so a stored -1 looks the same as
        // those cases.
        return !int.TryParse(GetString(section, key), out var result) ? -1 : result;
    }

    public int GetInt32(string key, int defvalue)
    {
        if (GetString(key).Length == 0)
        {
            SetInt32(key, defvalue);
        }

        return GetInt32(key);
    }

    public int GetInt32(string key)
    {
        return GetInt32("Main", key);
    }

    public void SetInt32(string section, string key, int value)
    {
        Setting[section][key] = value.ToString();
    }

    public void SetInt32(string key, int value)
    {
        SetInt32("Main", key, value);
    }

    /// <summary>
    /// Text format and parsing come from ClassSystem.ToPoint, which is the counterpart of the
    /// ClassSystem.ToString used by SetPoint.
    /// </summary>
    public System.Drawing.Point GetPoint(string section, string key)
    {
	    return ClassSystem.ToPoint(GetString(section, key));
    }

    public System.Drawing.Point GetPoint(string key)
    {
	    return GetPoint("Main", key);
    }

    public void SetPoint(string section, string key, System.Drawing.Point value)
    {
        Setting[section][key] = ClassSystem.ToString(value);
    }

    public void SetPoint(string key, System.Drawing.Point value)
    {
        SetPoint("Main", key, value);
    }

    public System.Drawing.Size GetSize(string section, string key)
    {
	    return ClassSystem.ToSize(GetString(section, key));
    }

    public System.Drawing.Size GetSize(string key)
    {
	    return GetSize("Main", key);
    }

    public void SetSize(string section, string key, System.Drawing.Size value)
    {
        Setting[section][key] = ClassSystem.ToString(value);
    }

    public void SetSize(string key, System.Drawing.Size value)
    {
        SetSize("Main", key, value);
    }

    /// <summary>
    /// Splits on commas and silently drops pieces that do not parse. For example, "1,x,3" gives [1,
    /// 3], and an absent key gives an empty array.
    /// </summary>
    public int[] GetInt32Array(string section, string key)
    {
        var _int = 0;
        var result = new List<int>();
        var array = GetString(section, key).Split(',');
        foreach (var text in array)
        {
            if (int.TryParse(text, out _int))
            {
                result.Add(_int);
            }
        }

        return result.ToArray();
    }

    public int[] GetInt32Array(string key)
    {
        return GetInt32Array("Main", key);
    }

    /// <summary>
    /// Writes the values comma-joined without spaces, so [1, 2, 3] becomes "1,2,3", which
    /// GetInt32Array reads back. An empty array stores "".
    /// </summary>
    public void SetInt32Array(string section, string key, int[] value)
    {
        var stringBuilder = new StringBuilder();
        foreach (var _int in value)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(",");
            }

            stringBuilder.Append(_int);
        }

        Setting[section][key] = stringBuilder.ToString();
    }

    public void SetInt32Array(string key, int[] value)
    {
        SetInt32Array("Main", key, value);
    }

    public string[] GetStringArray(string section, string key)
    {
        // Empty pieces are removed, so "a||b" gives [a, b] and an absent key gives an empty array.
        // Empty strings saved by SetStringArray are lost on read.
        return GetString(section, key).Split('|', StringSplitOptions.RemoveEmptyEntries);
    }

    public string[] GetStringArray(string key)
    {
        return GetStringArray("Main", key);
    }

    /// <summary>
    /// Joins with "|". An item containing "|" splits into two on read.
    /// </summary>
    public void SetStringArray(string section, string key, string[] value)
    {
        var stringBuilder = new StringBuilder();
        foreach (var text in value)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append("|");
            }

            stringBuilder.Append(text);
        }

        Setting[section][key] = stringBuilder.ToString();
    }

    /// <summary>
    /// The foreach casts each element to string, so every element must be a string (null is
    /// allowed). Other types throw InvalidCastException.
    /// </summary>
    public void SetStringArray(string section, string key, object[] value)
    {
        var stringBuilder = new StringBuilder();
        foreach (string text in value)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append("|");
            }

            stringBuilder.Append(text);
        }

        Setting[section][key] = stringBuilder.ToString();
    }

    public void SetStringArray(string key, object[] value)
    {
        SetStringArray("Main", key, value);
    }

    public void SetStringArray(string key, string[] value)
    {
        SetStringArray("Main", key, value);
    }
}

/// <summary>
/// Result value that carries a message. YesError is set only by the constructors and cannot change
/// afterwards.
/// </summary>
public struct Error
{
    private bool _YesError;

    public string Value;

    public string Caption;

    public string Tag;

    public bool YesError
    {
        get => _YesError;
    }

    public Error(bool error)
    {
        Tag = "";
        Value = "";
        Caption = "BelvaDor";
        _YesError = error;
    }

    /// <summary>
    /// The error flag follows the message: empty means success, non-empty means error. The argument
    /// must not be null, because Length is read.
    /// </summary>
    public Error(string _Value)
    {
        Tag = "";
        Value = _Value;
        Caption = "BelvaDor";
        _YesError = _Value.Length != 0;
    }

    /// <summary>
    /// Value takes a fixed prefix, a newline and ex.ToString(), so the stack trace is included. It
    /// is always an error.
    /// </summary>
    public Error(Exception ex)
    {
        Tag = "";
        Value = "Ошибка: " + Environment.NewLine + ex;
        Caption = "BelvaDor";
        _YesError = true;
    }
}

/// <summary>
/// Either a table with a success Error, or an Error with a null table. Callers should check
/// error.YesError before using table.
/// </summary>
public struct ErrorDataTable
{
    public Error error;

    public DataTable table;

    public ErrorDataTable(string strerror)
    {
        error = new Error(strerror);
        table = null;
    }

    public ErrorDataTable(Exception ex)
    {
        error = new Error(ex);
        table = null;
    }

    public ErrorDataTable(DataTable _table)
    {
        error = new Error(false);
        table = _table;
    }
}

/// <summary>
/// Fixed file locations under a base directory. Nested folders are written with a backslash inside
/// one Path.Combine segment.
/// </summary>
public class ClassPath
{
    public string PathMain;

    public string PathImages;

    public string FileProcessAgent;

    public string FileBelvaDor;

    public string FileCloseRDPSession;

    public string FileRepairSAP;

    public string FileCitrixRegister;

    public string FileInstallPiP;
    
    public string FileLaunchPiPClient;

    /// <summary>
    /// Building this reads MainHelpers.Paths.PathRoot and then calls
    /// MainHelpers.Paths.CopyPathAsNotEmpty. PathImages therefore sits under that root, not under
    /// the path argument, and is created when absent. Every other file path is joined to the path
    /// argument.
    /// </summary>
    public ClassPath(string path)
    {
        PathMain = path;
        PathImages = Path.Combine(MainHelpers.Paths.PathRoot, "Images");
        FileProcessAgent = Path.Combine(PathMain, "ProcessAgent.exe");
        FileBelvaDor = Path.Combine(PathMain, "BelvaDor.exe");
        FileCloseRDPSession = Path.Combine(PathMain, "closerdpsession.exe");
        FileRepairSAP = Path.Combine(PathMain, "repairsap.exe");
        FileCitrixRegister = Path.Combine(PathMain, "Remote\\RDP", "CitrixRegister.exe");
        FileInstallPiP = Path.Combine(PathMain, "Remote\\RDP", "InstallPiP.exe");
        FileLaunchPiPClient = Path.Combine(PathMain, "Remote\\PiP", "LaunchPiPClient.exe");
        if (!Directory.Exists(PathImages))
        {
            Directory.CreateDirectory(PathImages);
        }
        MainHelpers.Paths.CopyPathAsNotEmpty();
    }

    /// <summary>
    /// Tries random names in MainHelpers.Paths.PathWorkData until one does not exist. It returns
    /// only the name and does not create the file, so another writer could still take it before
    /// use. extension may be given with or without a dot, because ChangeExtension handles both.
    /// </summary>
    public static string GetTempFile(string extension)
    {
        string text;
        do
        {
            text = Path.ChangeExtension(Path.GetRandomFileName(), extension);
            text = Path.Combine(MainHelpers.Paths.PathWorkData, text);
        } while (File.Exists(text));

        return text;
    }

    public static string GetTempFile(string pathtemp, string extension)
    {
        string text;
        do
        {
            text = Path.ChangeExtension(Path.GetRandomFileName(), extension);
            text = Path.Combine(pathtemp, text);
        } while (File.Exists(text));

        return text;
    }

    /// <summary>
    /// The name is the current time in the form yyyy_MM_dd_HH_mm_ss plus extension. When taken, "
    /// 1", " 2" and so on are added. extension is appended as is, so it must include its dot,
    /// unlike GetTempFile. The clock is read again on each try, so the timestamp part can move on
    /// between tries.
    /// </summary>
    public static string GetResultFile(string pathdata, string extension)
    {
        var num = 1;
        var text = Path.Combine(pathdata, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + extension);
        while (File.Exists(text))
        {
            text = Path.Combine(pathdata, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + " " + num + extension);
            num++;
        }

        return text;
    }

    /// <summary>
    /// Joins the 8-character stems of two random file names into a 16-character folder name under
    /// PathWorkData, retrying while it exists. The directory is not created.
    /// </summary>
    public static string GetTempPath()
    {
        string path;
        do
        {
            path = Path.Combine(MainHelpers.Paths.PathWorkData,
                Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) +
                Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
        } while (Directory.Exists(path));

        return path;
    }
}

public class ComboItem
{
    public object Id;

    public string Value;

    public ComboItem()
    {
    }

    public ComboItem(object id, string value)
    {
        Id = id;
        Value = value;
    }

    /// <summary>
    /// List controls show Value. A null Value shows as empty.
    /// </summary>
    public override string ToString()
    {
        return Value;
    }
}

/// <summary>
/// Read-only dynamic view of XML. Member access on an instance looks up attributes and child
/// elements by local name.
/// </summary>
public class DynamicXml : System.Dynamic.DynamicObject
{
    private XElement _root;
    private DynamicXml(XElement root)
    {
        _root = root;
    }

    public static DynamicXml Parse(string xmlString)
    {
        return new DynamicXml(RemoveNamespaces(XDocument.Parse(xmlString).Root));
    }

    public static DynamicXml Load(string filename)
    {
        return new DynamicXml(RemoveNamespaces(XDocument.Load(filename).Root));
    }

    /// <summary>
    /// Rebuilds the tree with local names only and drops namespace declaration attributes. A leaf
    /// keeps its text and attributes. An element with children keeps only its child elements and
    /// attributes, so text mixed between children is not copied.
    /// </summary>
    private static XElement RemoveNamespaces(XElement xElem)
    {
        var attributes = xElem.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => new XAttribute(a.Name.LocalName, a.Value)).ToList();
        if (!xElem.HasElements)
        {
            var xElement = new XElement(xElem.Name.LocalName, attributes)
            {
                Value = xElem.Value
            };
            return xElement;
        }
        var xElement1 = new XElement(xElem.Name.LocalName, xElem.Elements().Select(e => RemoveNamespaces(e)));
        xElement1.Add(attributes);
        return xElement1;
    }

    /// <summary>
    /// Lookup order is an attribute first, then repeated children, then a single child. Repeated
    /// children become a List with a DynamicXml for each child that has child elements and its text
    /// for each that does not. One child is wrapped when it has children or attributes, else it
    /// gives its text. Unknown names still return true, with result null, so they read as null
    /// instead of throwing.
    /// </summary>
    public override bool TryGetMember(System.Dynamic.GetMemberBinder binder, out object result)
    {
        result = null;
        var attribute = _root.Attribute(binder.Name);
        if (attribute != null)
        {
            result = attribute.Value;
            return true;
        }

        var nodes = _root.Elements(binder.Name);
        if (nodes.Count() > 1)
        {
            result = nodes.Select(n => n.HasElements ? (dynamic)new DynamicXml(n) : n.Value).ToList();
            return true;
        }

        var node = _root.Element(binder.Name);
        if (node != null)
        {
            result = node.HasElements || node.HasAttributes ? (dynamic)new DynamicXml(node) : node.Value;
            return true;
        }

        return true;
    }
}
