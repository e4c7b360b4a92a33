using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Threading;
using AvaloniaEdit.Highlighting;
using Languages.Properties;
using MVVM_Framework;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Language;
using System.Runtime.InteropServices;
using System.Security.Policy;

namespace DiagramDesigner;

public partial class WindowEditorJavaScript : Window, INotifyPropertyChanged
{
    private bool IsInternalLoaded = false;
    /// <summary>
    /// Set to true in OnClosing only after SaveData has run, so code that checks it can read Data
    /// already updated with the editor's contents.
    /// </summary>
    public bool IsClosed = false;
    /// <summary>
    /// Must be assigned before the window loads: the Loaded handler reads Code and Variables from
    /// it, and closing writes the edited values back into this same object.
    /// </summary>
    public ClassInvokeCode.JsonJavaScript Data;
    /// <summary>
    /// A pipe-separated list whose pieces become the PSName choices of every row; for example "a|b"
    /// gives each row the choices "a" and "b".
    /// </summary>
    public string ListVars;
    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// The first entry, "string" with this default, becomes the Type of rows added with the add
    /// button.
    /// </summary>
    public string ListTypes { get; set; } = "string|int|bool|double|float|decimal|Hashtable|List<object>|List<string>";
    public string PathProject;

    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// An editing buffer: rows are copied from Data on load and copied back in SaveData, so edits
    /// reach Data only when the window closes.
    /// </summary>
    public ObservableCollection<InvokeCodeVariableWork> Variables { get; set; } = new ObservableCollection<InvokeCodeVariableWork>();
    /// <summary>
    /// In design mode the constructor returns before the Loaded handler is attached, so the
    /// previewer never touches Data.
    /// </summary>
    public WindowEditorJavaScript()
    {
        InitializeComponent();

        if (Avalonia.Controls.Design.IsDesignMode)
        {
            return;
        }

        this.Loaded += WindowEditorJavaScript_Loaded;

        this.Width = 1024;
        this.Height = 800;
    }

    private void WindowEditorJavaScript_Loaded(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }

            if (IsInternalLoaded)
            {
                return;
            }

            IsInternalLoaded = true;

            // Initialize highlighting
            codeEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition("JavaScript");

            // Set data
            codeEditor.Text = Data.Code;

            // Get variables
            Variables.Clear();
            // Each stored variable becomes one editable row, and its JavaScriptName is shown as
            // the row's CSName.
            foreach (ClassInvokeCode.JavaScriptVariable item in Data.Variables)
            {
                InvokeCodeVariableWork work = new InvokeCodeVariableWork();
                foreach (string variable in ListVars.Split('|'))
                {
                    work.ListPSName.Add(variable);
                }
                foreach (string variableType in ListTypes.Split('|'))
                {
                    work.ListType.Add(variableType);
                }

                work.Direction = item.Direction;
                work.Type = item.Type;
                // The PSName setter copies its value into CSName while CSName is still empty, so
                // CSName is assigned afterwards to end up as the stored JavaScriptName.
                work.PSName = item.PSName;
                work.CSName = item.JavaScriptName;


                Variables.Add(work);
            }

            // Clearing ItemsSource before assigning the same collection again makes the list
            // rebind and redraw every row.
            this.listVariables.ItemsSource = null;
            this.listVariables.ItemsSource = this.Variables;


        }
        catch
        {

        }
        finally
        {
            // Clearing the flag in finally means the guard only blocks a re-entrant Loaded raised
            // while this body runs; a later Loaded event rebuilds the editor text and the
            // Variables rows.
            IsInternalLoaded = false;
        }


    }

    /// <summary>
    /// Data is written before base.OnClosing runs, so anything handling the closing already sees
    /// the saved code and variables.
    /// </summary>
    protected override void OnClosing(WindowClosingEventArgs e)
    {
        // Save Codigo
        SaveData();
        IsClosed = true;

        base.OnClosing(e);
    }
    /// <summary>
    /// Data.Variables is cleared and rebuilt from the rows, so rows deleted in the window are
    /// removed from Data, and no rows leaves an empty list.
    /// </summary>
    private void SaveData()
    {
        // Save code
        Data.Code = codeEditor.Text;

        // Save variables
        Data.Variables.Clear();

        foreach (InvokeCodeVariableWork work in this.Variables)
        {
            Data.Variables.Add(new ClassInvokeCode.JavaScriptVariable()
            {
                JavaScriptName = work.CSName,
                PSName = work.PSName,
                Type = work.Type,
                Direction = work.Direction
            });
        }
    }

    /// <summary>
    /// A new row starts with Direction "In", the first entry of ListDirection, and the first type
    /// from ListTypes; PSName and CSName stay empty until the user picks them.
    /// </summary>
    private void butAddVariable_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            InvokeCodeVariableWork work = new InvokeCodeVariableWork();
            foreach (string variable in ListVars.Split('|'))
            {
                work.ListPSName.Add(variable);
            }
            foreach (string variableType in ListTypes.Split('|'))
            {
                work.ListType.Add(variableType);
            }

            work.Direction = work.ListDirection[0];
            work.Type = work.ListType[0];


            Variables.Add(work);

            this.listVariables.ItemsSource = null;
            this.listVariables.ItemsSource = this.Variables;
        }
        catch
        {
        }
    }

    private void butDeleteVariable_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            // With no selected row, nothing is removed and the list is not rebound.
            if (this.listVariables.SelectedItem == null)
            {
                return;
            }

            Variables.Remove(this.listVariables.SelectedItem as InvokeCodeVariableWork);
            this.listVariables.ItemsSource = null;
            this.listVariables.ItemsSource = this.Variables;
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

    /// <summary>
    /// Appends one timestamped line to the output box, for example "14:03:07 - done" followed by a
    /// newline, and keeps the earlier text.
    /// </summary>
    private void AddOutput(string text)
    {
        try
        {
            this.text_output.Text = $"{this.text_output.Text}{DateTime.Now.ToString("HH:mm:ss")} - {text}{Environment.NewLine}";
        }
        catch
        {
        }
    }

    /// <summary>
    /// One row of the variables list, holding its selectable choices and the current values bound
    /// to them.
    /// </summary>
    public class InvokeCodeVariableWork : BindableBase
    {
        public string PSName
        {
            get { return _PSName; }
            set { _PSName = value;
                // The first PSName chosen also fills CSName; for example, picking "count" on a new
                // row sets both to "count", and later picks leave CSName unchanged.
                if (CSName.IsEmpty())
                {
                    CSName = value;
                }
                OnPropertyChanged(); 
            }
        }
        private string _PSName = "";

        public List<string> ListPSName
        {
            get;
            set;
        } = new List<string>();


        public string CSName
        {
            get { return _CSName; }
            set { _CSName = value; OnPropertyChanged(); }
        }
        private string _CSName = "";



        /// <summary>
        /// Direction and Type are plain properties with no change notification, unlike PSName and
        /// CSName.
        /// </summary>
        public string Direction { get; set; } = "";
        public List<string> ListDirection { get; set; } = new List<string>() { "In", "Out" };


        public string Type { get; set; } = "";
        public List<string> ListType { get; set; } = new List<string>();
    }
}
