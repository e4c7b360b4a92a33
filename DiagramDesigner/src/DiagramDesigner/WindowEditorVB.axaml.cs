/*
 * Edits a VB code snippet held in Data, a ClassInvokeCode.JsonVB, and test-compiles it. On load
 * the code, variables, DLL list and namespaces are copied from Data into the editor, the bindable
 * Variables collection and two text boxes. SaveData copies them back; it runs on closing and
 * before every compile. Compiling serializes Data and loads PSHelpers.dll by reflection. It then
 * calls the static LoadJsonConf with the JSON and a project directory, and CompileCodeLocal into a
 * temp DLL, with timestamped progress written to text_output. The caller must set Data and
 * ListVars before the window loads.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using AvaloniaEdit.Highlighting;
using DiagramDesigner;
using MVVM_Framework;
using PropertyModels.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Input;



namespace DiagramDesigner;

public partial class WindowEditorVB : Window, INotifyPropertyChanged
{
    /// <summary>
    /// Re-entry guard for WindowEditorVB_Loaded; it is reset in finally, so a later Loaded event
    /// fills the controls again.
    /// </summary>
    bool IsInternalLoaded = false;
    /// <summary>
    /// Set in OnClosing only after SaveData, so a caller that sees true can read the edited Data.
    /// </summary>
    public bool IsClosed = false;

    public ClassInvokeCode.JsonVB Data;
    /// <summary>
    /// Pipe-separated choices for each row's PSName list; an empty string still splits into one
    /// empty entry.
    /// </summary>
    public string ListVars = "";
    public string PathProject = "";

    //Init
    //--------------------------------------------------------
    public event PropertyChangedEventHandler? PropertyChanged;
    protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

    public ICommand CompileCommand { get; }

    /// <summary>
    /// The first entry, String, becomes the type of any row added with butAddVariable_Click.
    /// </summary>
    public string ListTypes { get; set; } = "String|Integer|Boolean|Double|Decimal|DataTable|Hashtable|List(Of Object)|List(Of String)|Object";
    public ObservableCollection<InvokeCodeVariableWork> Variables { get; set; } = [];
    /// <summary>
    /// One row of the variable list; CSName is written back to Data as VBName.
    /// </summary>
    public class InvokeCodeVariableWork : BindableBase
    {
        public string PSName
        {
            get { return _PSName; }
            set
            {
                // If CSName is still empty, it takes the PS name, so picking a variable prefills
                // the VB name.
                _PSName = value;
                if (CSName.IsEmpty())
                    CSName = value;
                OnPropertyChanged(nameof(PSName));
            }
        }
        public string CSName { get { return _CSName; } set { _CSName = value; OnPropertyChanged(nameof(CSName)); } }
        public string Direction { get; set; } = "";
        public List<string> ListDirection { get; set; } = new List<string>() { "In", "Out" };
        private string _PSName = "";
        public List<string> ListPSName { get; set; } = [];
        private string _CSName = "";
        public string Type { get; set; } = "";
        public List<string> ListType { get; set; } = [];
    }


    public WindowEditorVB()
    {
        InitializeComponent();
        // In the designer the Loaded handler and CompileCommand are never set up, so
        // CompileCommand stays null there.
        if (Avalonia.Controls.Design.IsDesignMode)
            return;

        this.Loaded += WindowEditorVB_Loaded;
        this.Width = 1024;
        this.Height = 800;

        CompileCommand = ReactiveCommand.Create(OnCompileCommand);
    }

    private void WindowEditorVB_Loaded(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (Avalonia.Controls.Design.IsDesignMode)
                return;
            if (IsInternalLoaded)
                return;
            IsInternalLoaded = true;


            //Init
            //--------------------------------------------------------
            codeEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition("VB");

            codeEditor.Text = this.Data.Code;

            Variables.Clear();
            foreach (var item in Data.Variables)
            {
                var m = new InvokeCodeVariableWork();
                // Each row gets its own copies of the choice lists, built from ListVars and
                // ListTypes.
                foreach (var type in ListVars.Split('|'))
                    m.ListPSName.Add(type);
                foreach (var type in ListTypes.Split('|'))
                    m.ListType.Add(type);

                m.Direction = item.Direction;
                m.Type = item.Type;
                // PSName is set before CSName, so the stored VBName overwrites the default that
                // the PSName setter copies in.
                m.PSName = item.PSName;
                m.CSName = item.VBName;

                //Add
                //--------------------------------------------------------
                Variables.Add(m);
            }

            //To List
            //--------------------------------------------------------
            listVariables.ItemsSource = null;
            // Clearing ItemsSource first makes the list rebind to the same collection instance.
            listVariables.ItemsSource = Variables;
            textDlls.Text = Data.GetDlls();
            textNamespaces.Text = Data.GetNamespaces();

        }
        catch
        {
        }
        finally
        {
            IsInternalLoaded = false;
        }
    }

    protected override void OnClosing(WindowClosingEventArgs e)
    {
        // Saving here keeps edits in Data even if the user never compiles.
        SaveData();

        IsClosed = true;
        base.OnClosing(e);
    }
    private void SaveData()
    {
        Data.Code = codeEditor.Text;

        // Data.Variables is rebuilt from the rows, so deleted rows and the current order carry
        // over.
        Data.Variables.Clear();
        foreach (var item in Variables)
            Data.Variables.Add(new ClassInvokeCode.VBVariable() { VBName = item.CSName, PSName = item.PSName, Type = item.Type, Direction = item.Direction });

        Data.SetDlls(textDlls.Text);
        Data.SetNamespaces(textNamespaces.Text);
    }
    private void butAddVariable_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            var m = new InvokeCodeVariableWork();
            foreach (var type in ListVars.Split('|'))
                m.ListPSName.Add(type);

            foreach (var type in ListTypes.Split('|'))
                m.ListType.Add(type);


            // New rows start as "In" with the first type in ListTypes.
            m.Direction = m.ListDirection[0];
            m.Type = m.ListType[0];

            Variables.Add(m);
            listVariables.ItemsSource = null;
            listVariables.ItemsSource = Variables;
        }
        catch
        {
        }
    }
    private void butDeleteVariable_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (listVariables.SelectedItem == null)
                return;
            // The as cast gives null for any other item type, and Remove(null) just returns false.
            Variables.Remove(listVariables.SelectedItem as InvokeCodeVariableWork);
            listVariables.ItemsSource = null;
            listVariables.ItemsSource = Variables;
        }
        catch
        {
        }
    }
    private void MenuClose_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            Close();
        }
        catch
        {
        }
    }
    private void MenuCompile_Click(object? sender, RoutedEventArgs e)
    {
        OnCompileCommand();
    }
    private void codeEditor_KeyUp(object? sender, Avalonia.Input.KeyEventArgs e)
    {
        // F7 in the editor compiles, the same as the menu entry and CompileCommand.
        if (e.Key == Avalonia.Input.Key.F7)
            OnCompileCommand();
    }
    private void OnCompileCommand()
    {
        try
        {
            text_output.Text = "";

            // Saving first puts unsaved editor and grid changes into the serialized JSON.
            SaveData();

            string text = Data.Serialize();

            string path = MainHelpers.Paths.PathRobot;
            // When this flag is set, the DLL is loaded from a fixed folder instead of PathRobot.
            if (MainHelpers.Paths.IsLorrotix)
            {
                path = @"D:\Documents\Visual Studio\Projects\TZ\ProcessAgent\Works\LinuxBuild\ProcessAgent\Debug\net8.0";
            }
            string assemblyPath = System.IO.Path.Combine(path, "PSHelpers.dll");
            Assembly assembly = Assembly.LoadFile(assemblyPath);
            // The directory passed is that of the current tab's owning project, or of the main
            // project when no tab content exists. A missing type or method throws, and the catch
            // below hides the failure.
            dynamic compileInterface  = assembly.GetType("InvokeCode.ClassVBObject").GetMethod("LoadJsonConf").Invoke(null, [text, (App.MainModel.CurrentTabItem?.Content?.OwnerProject ?? App.MainModel.Project).ProjectFile.Directory.FullName]);

            AddOutput(Languages.Properties.Resources.CompileConfigSuccess);

            AddOutput(Languages.Properties.Resources.CompileStart);

            var filename = MainHelpers.Paths.GetTempFile(".dll");

            // The result is used as a string. If its Length is 0, the compile succeeded; otherwise
            // the whole text is printed, then the error message.
            dynamic errorList = compileInterface.CompileCodeLocal(filename);
            if (errorList.Length == 0)
                AddOutput(Languages.Properties.Resources.CompileEnd);
            else
            {
                AddOutput(errorList);
                AddOutput(Languages.Properties.Resources.CompileError);
            }
        }
        catch
        {
        }
    }
    private void AddOutput(string text)
    {
        try
        {
            // Each message gets an HH:mm:ss prefix and a newline, so the messages build up a log.
            text_output.Text += $"{DateTime.Now:HH:mm:ss} - {text}{Environment.NewLine}";
        }
        catch
        {
        }
    }
}
