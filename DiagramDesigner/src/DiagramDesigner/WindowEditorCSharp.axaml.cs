/*
 * Hosts a C# code editor window that edits a JsonCSharp object held in Data: its code text, its
 * variable mappings, DLL list and namespaces. The Loaded handler copies Data into the editor
 * controls and the Variables collection. SaveData writes everything back before closing and before
 * each compile. Compiling serialises Data and passes it to a helper assembly loaded from disk, and
 * the result is shown in the output box.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using AvaloniaEdit.Highlighting;
using MainHelpers;
using MVVM_Framework;
using static DiagramDesigner.ClassInvokeCode;
using PropertyModels.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace DiagramDesigner
{
    public partial class WindowEditorCSharp : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #region Create property

        /// <summary>
        /// Row model for one variable mapping in the variables list; each row carries its own
        /// choice lists for PSName, Direction and Type.
        /// </summary>
        public class InvokeCodeVariableWork : BindableBase
        {
            private string _PSName = "";
            public  string PSName { get {
                    return _PSName;
                } set { 
                    _PSName = value;
                    // A new PSName is also copied into CSName while CSName reports IsEmpty, so a
                    // row picks up a default C# name. Callers that want a different CSName must
                    // set it after PSName.
                    if (CSName.IsEmpty()) CSName = value;
                    OnPropertyChanged("PSName"); } }
            private string _CSName = "";
            public  string CSName { get {
                    return _CSName;
                } set { 
                    _CSName = value;
                    OnPropertyChanged("CSName");
                } }
            public  string Direction { get; set; } = "";
            public  List<string> ListPSName { get; set; } = [];
            public  List<string> ListDirection { get; set; } = new List<string>(["In", "Out"]);
            public  string Type { get; set; } = "";
            public  List<string> ListType { get; set; } = [];
        }
       
        

        /// <summary>
        /// Pipe-separated type names; each one becomes an entry in a row's ListType, and the first
        /// ("string") is the default type for new rows.
        /// </summary>
        public string ListTypes { get; set; } = "string|int|bool|double|float|decimal|DataTable|Hashtable|List<object>|List<string>|object";
        /// <summary>
        /// Pipe-separated names for the rows' ListPSName. If it stays empty, Split('|') still
        /// yields one empty entry.
        /// </summary>
        public string ListVars = "";

        public ObservableCollection<InvokeCodeVariableWork> Variables { get; set; } = new();

        public System.Windows.Input.ICommand CompileCommand { get; }
        #endregion

        bool IsInternalLoaded = false;
        public bool IsClosed = false;

        /// <summary>
        /// Must be assigned before the window loads, because the Loaded handler reads it directly.
        /// </summary>
        public JsonCSharp Data;
        public string PathProject = "";
        public WindowEditorCSharp()
        {
            InitializeComponent();
            // In the designer the constructor stops here, so the Loaded handler is not attached
            // and CompileCommand stays null.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;
            Loaded += WindowEditorCSharp_Loaded;

            Width = 1024;
            Height = 800;
            CompileCommand = PropertyModels.ComponentModel.ReactiveCommand.Create(OnCompileCommand);
        }

        private void WindowEditorCSharp_Loaded(object? sender, RoutedEventArgs e)
        {
            try
            {
                if (Avalonia.Controls.Design.IsDesignMode) return;

                // The flag only blocks re-entry while a load is in progress, because the finally
                // block clears it again.
                if (IsInternalLoaded) return;
                IsInternalLoaded = true;

                codeEditor.SyntaxHighlighting = AvaloniaEdit.Highlighting.HighlightingManager.Instance.GetDefinition("C#");
                codeEditor.Text = Data.Code;

                Variables.Clear();
                foreach (CSVariable p in Data.Variables)
                {
                    InvokeCodeVariableWork work = new InvokeCodeVariableWork();
                    foreach (string item in ListVars.Split('|'))
                        work.ListPSName.Add(item);
                    foreach (string item in ListTypes.Split('|'))
                        work.ListType.Add(item);
                    work.Direction = p.Direction;
                    work.Type = p.Type;
                    // PSName is set before CSName so that the row ends up with the stored CSName,
                    // not one copied from PSName by the setter.
                    work.PSName = p.PSName;
                    work.CSName = p.CSName;
                    Variables.Add(work);
                }
                // Setting ItemsSource to null and back to Variables makes the list rebind to the
                // collection. The add and delete handlers do the same.
                listVariables.ItemsSource = null;
                listVariables.ItemsSource = Variables;

                textDlls.Text = Data.GetDlls();
                textNamespaces.Text = Data.GetNamespaces();
            }
            catch { }
            finally
            {
                IsInternalLoaded = false;
            }
        }

        protected override void OnClosing(WindowClosingEventArgs e)
        {
            // Changes are written back to Data before the window closes, and IsClosed then tells
            // other code that the window has gone.
            SaveData();
            IsClosed = true;
            base.OnClosing(e);
        }
        private void SaveData()
        {
            Data.Code = codeEditor.Text;
            // Data.Variables is rebuilt from scratch, so rows deleted in the editor disappear and
            // the saved order matches the list.
            Data.Variables.Clear();
            foreach (InvokeCodeVariableWork p in Variables)
            {
                Data.Variables.Add(new CSVariable() { CSName = p.CSName, PSName = p.PSName, Type = p.Type, Direction = p.Direction });
            }
            Data.SetDlls(textDlls.Text);
            Data.SetNamespaces(textNamespaces.Text);
        }

        private void butAddVariable_Click(object? sender, RoutedEventArgs e)
        {
            try
            {
                InvokeCodeVariableWork add = new InvokeCodeVariableWork();
                foreach (string item in ListVars.Split('|'))
                    add.ListPSName.Add(item);
                foreach (string item in ListTypes.Split('|'))
                    add.ListType.Add(item);
                // New rows start with the first direction ("In") and the first type from
                // ListTypes, while both names stay empty.
                add.Direction = add.ListDirection[0];
                add.Type = add.ListType[0];
                Variables.Add(add);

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
                // If the selection is not a row object, the cast gives null and Remove simply
                // finds nothing to delete.
                Variables.Remove(listVariables.SelectedItem as InvokeCodeVariableWork);
                listVariables.ItemsSource = null;
                listVariables.ItemsSource = Variables;
            }
            catch { }
        }

        private void MenuClose_Click(object? sender, RoutedEventArgs e)
        {
            try { Close(); } catch { }
        }
        private void MenuCompile_Click(object? sender, RoutedEventArgs e)
        {
            OnCompileCommand();
        }
        private void codeEditor_KeyUp(object? sender, Avalonia.Input.KeyEventArgs e)
        {
            // F7 in the editor, the compile menu item and CompileCommand all run the same compile
            // routine.
            if (e.Key == Avalonia.Input.Key.F7) { OnCompileCommand(); }
        }

        private void OnCompileCommand()
        {
            try
            {
                text_output.Text = "";
                // Saving first makes the compile use the editor's current state, and it also
                // updates Data even if the compile later fails.
                SaveData();
                string serialize = Data.Serialize();
                //test compile
                string fileDir = MainHelpers.Paths.PathRobot;
                if (MainHelpers.Paths.IsLorrotix) fileDir = @"D:\Documents\Visual Studio\Projects\TZ\ProcessAgent\Works\LinuxBuild\ProcessAgent\Debug\net8.0";
                // Calls the static LoadJsonConf on InvokeCode.ClassCSharpObject in PSHelpers.dll,
                // passing the serialised data and a project directory. The directory belongs to
                // the current tab content's owner project when the tab, its content and that owner
                // are all present, and to the main project otherwise. The result is used
                // dynamically.
                dynamic assembly = Assembly.LoadFile(Path.Combine(fileDir , "PSHelpers.dll")).GetType("InvokeCode.ClassCSharpObject").GetMethod("LoadJsonConf").Invoke(null, [serialize, (App.MainModel.CurrentTabItem != null && App.MainModel.CurrentTabItem.Content != null && App.MainModel.CurrentTabItem.Content.OwnerProject != null ? App.MainModel.CurrentTabItem.Content.OwnerProject : App.MainModel.Project).ProjectFile.Directory.FullName]);
                AddOutput(Languages.Properties.Resources.CompileConfigSuccess);
                AddOutput(Languages.Properties.Resources.CompileStart);
                string temp = Paths.GetTempFile(".dll");
                // The helper compiles into a new temp .dll path. Any error text it returns is
                // printed before the error message; an empty result counts as success.
                var errors = assembly.CompileCodeLocal(temp);
                if (errors.Length > 0) 
                { 
                    AddOutput(errors);
                    AddOutput(Languages.Properties.Resources.CompileError);
                }
                else
                {
                    AddOutput(Languages.Properties.Resources.CompileEnd);
                }
            }
            catch { }
        }
        private void AddOutput(string text)
        {
            try
            {
                // Each entry gets a time prefix and a newline, for example "14:03:07 - text".
                text_output.Text += $"{DateTime.Now:HH:mm:ss} - {text}" + System.Environment.NewLine;
            }
            catch { }
        }
    }
}
