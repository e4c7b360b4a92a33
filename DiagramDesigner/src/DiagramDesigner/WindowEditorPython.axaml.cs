/*
 * Edits Python code and its variable mappings in a window. On load, the code, the variable rows
 * and three path strings are copied from Data into the editor, the list and the text boxes. On
 * closing, they are written back into the same Data object. Callers must set Data and ListVars
 * before the window loads; if either is missing, loading stops silently because the exception is
 * swallowed. IsClosed tells the caller that the window has closed and its data has been saved.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using AvaloniaEdit.Highlighting;
using MVVM_Framework;
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace DiagramDesigner
{
  public partial class WindowEditorPython : Window, INotifyPropertyChanged
  {
    public bool IsClosed = false;
    /// <summary>
    /// Stops a second Loaded event from reloading while a load is still running. The finally block
    /// clears it, so a later Loaded event fills the controls again.
    /// </summary>
    private bool IsInternalLoaded = false;
    public ClassInvokeCode.JsonPython Data = null!;
    public string ListVars = null!;
    public string PathProject = null!;
    public event PropertyChangedEventHandler? PropertyChanged;
    protected void OnPropertyChanged(string name)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
    /// <summary>
    /// Wraps one variable row, carrying its own option lists for that row's dropdowns.
    /// </summary>
    public class InvokeCodeVariableWork : BindableBase
    {
      public List<string> ListDirection { get; set; } = new List<string>(["In", "Out"]);
      public List<string> ListPSName { get; set; } = new List<string>();
      private string _PSName = "";
      public string PSName
      {
        get => _PSName;
        set
        {
          _PSName = value;
          // CSName copies the PS name only while CSName is still empty, so the first chosen PS
          // name pre-fills it and later changes leave it alone.
          if (CSName.IsEmpty()) CSName = value;
          OnPropertyChanged("PSName");
        }
      }
      private string _CSName = "";
      public string CSName
      {
        get => _CSName;
        set
        {
          _CSName = value;
          OnPropertyChanged("CSName");
        }
      }
      public string Direction { get; set; } = "";
      public List<string> ListType { get; set; } = new List<string>();
      public string Type { get; set; } = "";
    }
    /// <summary>
    /// A pipe-separated list that is split into each row's ListType, so the first entry, "string",
    /// is the default type for new rows.
    /// </summary>
    public string ListTypes { get; set; } = "string|int|bool|double|float|decimal|DataTable|Hashtable|List<object>|List<string>|object";
    public System.Collections.ObjectModel.ObservableCollection<InvokeCodeVariableWork> Variables { get; set; } = new System.Collections.ObjectModel.ObservableCollection<InvokeCodeVariableWork>();

    public WindowEditorPython()
    {
      InitializeComponent();
      if (Avalonia.Controls.Design.IsDesignMode) return;
      Loaded += WindowEditorPython_Loaded;
      Width = 1024;
      Height = 800;
    }
    private void WindowEditorPython_Loaded(object? sender, RoutedEventArgs e)
    {
      try
      {
        if (Avalonia.Controls.Design.IsDesignMode) return;
        if (IsInternalLoaded) return;
        IsInternalLoaded = true;

        codeEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition("Python");
        codeEditor.Text = Data.Code;

        Variables.Clear();
        foreach (ClassInvokeCode.PythonVariable variable in Data.Variables)
        {
          InvokeCodeVariableWork work = new InvokeCodeVariableWork();
          // Every row gets its own copy of the name and type options.
          foreach (string item in ListVars.Split('|')) work.ListPSName.Add(item);
          foreach (string item in ListTypes.Split('|')) work.ListType.Add(item);
          work.Direction = variable.Direction;
          work.Type = variable.Type;
          // PSName is set before CSName, so the value mirrored into CSName is then overwritten
          // with the stored PythonName.
          work.PSName = variable.PSName;
          work.CSName = variable.PythonName;
          Variables.Add(work);
        }
        // Setting ItemsSource to null and then back makes the list rebuild from the collection.
        listVariables.ItemsSource = null;
        listVariables.ItemsSource = Variables;

        textPythonPath.Text = Data.PythonPath;
        textPythonSoPath.Text = Data.PythonSoPath;
        textProjectPath.Text = Data.ProjectPath;
      }
      catch { }
      finally
      {
        IsInternalLoaded = false;
      }
    }
    protected override void OnClosing(WindowClosingEventArgs e)
    {
      base.OnClosing(e);
      // Saves only when no handler has cancelled the close.
      if (e.Cancel) return;
      SaveData();
      IsClosed = true;
    }
    private void SaveData()
    {
      // Data.Variables is cleared and rebuilt from the rows, with each row's CSName stored as
      // PythonName.
      Data.Code = codeEditor.Text!;
      Data.Variables.Clear();
      foreach (InvokeCodeVariableWork work in Variables)
        Data.Variables.Add(new ClassInvokeCode.PythonVariable()
        {
          PythonName = work.CSName,
          PSName = work.PSName,
          Type = work.Type,
          Direction = work.Direction
        });
      Data.PythonPath = textPythonPath.Text;
      Data.PythonSoPath = textPythonSoPath.Text;
      Data.ProjectPath = textProjectPath.Text;
    }
    private void butAddVariable_Click(object? sender, RoutedEventArgs e)
    {
      try
      {
        InvokeCodeVariableWork work = new InvokeCodeVariableWork();
        foreach (string item in ListVars.Split('|')) work.ListPSName.Add(item);
        foreach (string item in ListTypes.Split('|')) work.ListType.Add(item);
        // New rows start as "In" with the first type from ListTypes.
        work.Direction = work.ListDirection[0];
        work.Type = work.ListType[0];
        Variables.Add(work);
        listVariables.ItemsSource = null;
        listVariables.ItemsSource = Variables;
      }
      catch { }
    }
    private void butDeleteVariable_Click(object? sender, RoutedEventArgs e)
    {
      try
      {
        if (listVariables.SelectedItem == null) return;
        // Removes the selected row; nothing happens when no row is selected.
        Variables.Remove((listVariables.SelectedItem as InvokeCodeVariableWork)!);
        listVariables.ItemsSource = null;
        listVariables.ItemsSource = Variables;
      }
      catch { }
    }
    private void MenuClose_Click(object? sender, RoutedEventArgs e)
    {
      try
      {
        Close();
      }
      catch { }
    }
    private void AddOutput(string text)
    {
      try
      {
        // Appends a timestamped line, for example "14:05:09 - text".
        text_output.Text += $"{DateTime.Now:HH:mm:ss} - {text}{Environment.NewLine}";
      }
      catch { }
    }
  }
}
