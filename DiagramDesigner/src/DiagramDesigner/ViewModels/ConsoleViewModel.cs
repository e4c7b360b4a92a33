/*
 * Runs an interactive PowerShell console pane. A typed command goes into a deduplicated history of
 * at most 15 entries, is rewritten by a refactoring step, echoed, and sent to the shared
 * PowerShell controller in local or remote mode. Output comes back through controller events and
 * base64 result blocks into AddConsole, which either adds a styled console line or, when the text
 * holds the intellisense marker, passes completion lines to the view. The history is loaded from
 * settings in the constructor and saved after each command, while controller and run-mode events
 * are subscribed only when Initialize is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Avalonia.Media;
using Avalonia.Threading;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using DiagramDesigner.Views;
using MsBox.Avalonia.Enums;
using ReactiveUI;
using Languages.Properties;
using MVVM_Framework;

namespace DiagramDesigner.ViewModels;

/// <summary>
/// Shared state for the console view: the pending command text, the output lines, the command
/// history and the local/remote target.
/// </summary>
public class ConsoleViewModel : ViewModelBase
{
    private string _textcommand = "";
    private bool _islocal = true;
    private bool _isremote;
    private bool _canremote;
    /// <summary>
    /// Cached intellisense script template, null until GetIntellisense first reaches the resource
    /// load.
    /// </summary>
    private string GetIntellisenseCode;

    public ConsoleView ThisView { get; set; }
    public ObservableCollection<ConsoleItem> Items { get; set; } = new();
    public LastConsoleTextCollection ListConsoleTexts { get; set; } = new();
    public ICommand ButExecuteCommand { get; }

    /// <summary>
    /// Rewriters that turn console text into the expression actually executed; which one is used
    /// depends on project version and remote mode.
    /// </summary>
    private ClassRefactoringExpression100 cRefactoringExpression100 = new();
    private ClassRefactoringExpression125 cRefactoringExpression125 = new();

    public string TextCommand
    {
        get => _textcommand;
        set => SetProperty(ref _textcommand, value);
    }

    public bool IsLocal
    {
        get => _islocal;
        set
        {
            // Keeps IsLocal and IsRemote complementary: the opposite setter writes back a value
            // this field already holds, which ends the mutual update if SetProperty reports no
            // change for an equal value.
            if(SetProperty(ref _islocal, value))
            {
                IsRemote = !IsLocal;
            }
        }
    }

    public bool IsRemote
    {
        get => _isremote;
        set
        {
            if (SetProperty(ref _isremote, value))
            {
                IsLocal = !IsRemote;
            }
        }
    }

    public bool CanRemote
    {
        get => _canremote;
        set => SetProperty(ref _canremote, value);
    }

    //constructor
    public ConsoleViewModel()
    {
        ButExecuteCommand = ReactiveCommand.Create(OnButExecuteCommand);
        LoadSetting();
    }

    public void OnButPanelViewClear()
    {
        Items.Clear();
    }

    internal void Initialize()
    {
        try
        {
            App.cPowerShellControl.AddConsoleItemError += CPowerShellControl_AddConsoleItemError;
            App.cPowerShellControl.AddConsoleItemInfo += CPowerShellControl_AddConsoleItemInfo;
            Globals.Variables.PropertyChanged += Variables_PropertyChanged;

        }
        catch (Exception)
        {
        }
    }

    private void Variables_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Remote execution is offered and selected only while the run mode is one of the pause
        // modes; any other mode forces local and disables the remote choice.
        if(e.PropertyName == "CurrentRunMode")
        {
            if(Globals.Variables.IsCurrentModeInPauseModes)
            {
                IsLocal = false;
                IsRemote = true;
                CanRemote = true;
            }
            else
            {
                IsLocal = true;
                IsRemote = false;
                CanRemote = false;
            }
        }
    }

    private void CPowerShellControl_AddConsoleItemInfo(ClassPowerShellControl.CommandFrom from, string e)
    {
        // Only output produced by console commands is shown here; output from other sources is
        // dropped.
        if (from != ClassPowerShellControl.CommandFrom.Console)
        {
            return;
        }

        // Invoke runs AddConsole on the UI thread, since Items is an observable collection the
        // view watches and the event may be raised from another thread.
        Dispatcher.UIThread.Invoke(() => AddConsole(e, AddConsoleType.Info));
    }

    private void CPowerShellControl_AddConsoleItemError(ClassPowerShellControl.CommandFrom from, string e)
    {
        if (from != ClassPowerShellControl.CommandFrom.Console)
        {
            return;
        }

        Dispatcher.UIThread.Invoke(() => AddConsole(e, AddConsoleType.Error));
    }

    private void LoadSetting()
    {
        try
        {
            // A missing stored history becomes an empty array, so the loop in Add(string[]) simply
            // adds nothing.
            if (Settings.Instance.ListConsoleTexts == null)
            {
                Settings.Instance.ListConsoleTexts = new string[] { };
            }

            // Clearing first prevents duplicated entries if the settings are loaded again.
            ListConsoleTexts.Clear();
            ListConsoleTexts.Add(Settings.Instance.ListConsoleTexts);
        }
        catch
        {
        }
    }

    internal void SaveSetting()
    {
        try
        {
            List<string> lst = new();
            foreach (var item in ListConsoleTexts)
            {
                lst.Add(item.Text);
            }
            Settings.Instance.ListConsoleTexts = lst.ToArray();
        }
        catch
        {
        }
    }

    public void OnButExecuteCommand()
    {
        try
        {
            if(TextCommand.Length == 0)
            {
                return;
            }

            // Re-running an earlier command moves it to the end rather than adding a copy; the
            // loop below then drops the oldest entries, so a 16th distinct command removes index 0
            // and leaves 15.
            ListConsoleTexts.Add(TextCommand);

            while (ListConsoleTexts.Count > 15)
            {
                ListConsoleTexts.RemoveAt(0);
            }

            SaveSetting();

            // ExecuteCommand is async void, so control returns here at its first await and the box
            // is cleared before the command finishes; the command text has already been passed as
            // an argument.
            ExecuteCommand(TextCommand);

            TextCommand = "";
        }
        catch
        {
        }
    }

    public async void OnButPanelViewReloadLocalConsole()
    {
        try
        {
            // Asks for confirmation first; on Yes the output is cleared and the controller is
            // initialized again.
            if (await MessageBox.MessageQuestion(Languages.Properties.Resources.ReloadLocalConsolePromt) != ButtonResult.Yes)
            {
                return;
            }

            OnButPanelViewClear();
            App.cPowerShellControl.Initialize();
        }
        catch
        { }
    }

    private async void ExecuteCommand(string textCommand)
    {
        try
        {
            // Version 125 projects in remote mode use the asynchronous rewriter; every other case
            // uses the synchronous version 100 rewriter.
            if (App.MainModel.IsProjectVersion125 && IsRemote)
            {
                textCommand = await cRefactoringExpression125.Processed(textCommand);
            }
            else
            {
                textCommand = cRefactoringExpression100.Processed(textCommand);
            }
            // The echo shows the rewritten text, not what was typed.
            AddConsole("> " + textCommand, AddConsoleType.Command);
            await App.cPowerShellControl.ExecuteCommand(ClassPowerShellControl.CommandFrom.Console, textCommand, IsLocal);
        }
        catch
        { }
    }

    /// <summary>
    /// Builds a completion query from the typed text. A trailing "." asks for members, or for a
    /// type path when the text is an open "[" name such as "[System.IO."; a trailing ":" asks for
    /// static members, so "[System.Math]::" becomes "[System.Math]" with isStatic set.
    /// </summary>
    internal async void GetIntellisense()
    {
        try
        {
            bool isPublic = false;
            bool isStatic = false;
            bool isClass = false;

            string command = TextCommand.Trim();
            if(command.Length == 0)
            {
                return;
            }

            if (App.MainModel.IsProjectVersion125 && IsRemote)
            {
                command = await cRefactoringExpression125.Processed(command);
            }
            else
            {
                command = cRefactoringExpression100.Processed(command);
            }

            if (command.EndsWith("."))
            {
                isPublic = true;
                // Trim('.') removes dots from both ends of the text, not only the trailing one.
                command = command.Trim('.').Trim();

                // For "[System.IO" CheckIsClass returns 1, so the query switches from members to a
                // class lookup.
                if (CheckIsClass(command) >= 0)
                {
                    isPublic = false;
                    isClass = true;
                }
            }

            if(command.EndsWith(":"))
            {
                isStatic = true;
                command = command.Trim(':').Trim();
            }

            // Text ending in neither "." nor ":" produces no query.
            if(!isPublic && !isStatic && !isClass)
            {
                return;
            }


            if (GetIntellisenseCode == null)
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                string _resourceName = "DiagramDesigner.Resources.GetIntellisenseLocal.ps1";

                using (Stream stream = _assembly.GetManifestResourceStream(_resourceName))
                using (var reader = new StreamReader(stream))
                {
                    GetIntellisenseCode = reader.ReadToEnd();
                }
            }

            // First the text after the last unclosed "(" or "{" is kept, then the last space- or
            // comma-separated token; "foo ($x." becomes "$x".
            command = CheckBrackets(command);
            command = CheckFullExpression(command);

            // Class paths are quoted so the script receives them as a string literal.
            if (isClass)
            {
                command = "'" + command + "'";
            }

            string code = GetIntellisenseCode.Replace("{{TYPE}}", command);
            // bool.ToString gives "True" or "False" for these placeholders.
            code = code.Replace("{{ISPUBLIC}}", isPublic.ToString());
            code = code.Replace("{{ISSTATIC}}", isStatic.ToString());
            code = code.Replace("{{ISCLASS}}", isClass.ToString());

            await App.cPowerShellControl.ExecuteCommand(ClassPowerShellControl.CommandFrom.Console, code, IsLocal);

            return;
        }
        catch
        {

        }
    }

    /// <summary>
    /// Scans back over letters, digits and dots and returns the index just after a "[" that ends
    /// that run, e.g. 1 for "[System.IO"; any other character, an empty string or no bracket gives
    /// -1.
    /// </summary>
    public int CheckIsClass(string command)
    {
        try
        {
            for (int i = command.Length - 1; i >= 0; i--)
            {
                var c = command[i];
                if (c == '.' || char.IsLetterOrDigit(c))
                {
                    continue;
                }

                if (c == '[')
                {
                    return i + 1;
                }

                return -1;
            }

            return -1;
        }
        catch
        {
            return -1;
        }
    }

    /// <summary>
    /// Returns the text after the last space or comma that lies outside quotes and brackets, e.g.
    /// "$b" for "Get-Item $a,$b" but "('x y')" for "Get-Item ('x y')". Single and double quotes
    /// share one toggle; with no such separator the whole text is returned.
    /// </summary>
    private string CheckFullExpression(string command)
    {
        try
        {
            bool f = false;
            int level = 0;

            for (int i = command.Length - 1; i >= 0; i--)
            {
                var c = command[i];

                if (c == '\'' || c == '\"')
                {
                    f = !f;
                    continue;
                }

                if (c == '}' || c == ']' || c == ')')
                {
                    level--;
                    continue;
                }

                if (c == '{' || c == '[' || c == '(')
                {
                    level++;
                    continue;
                }

                if (c == ' ' || c == ',')
                {
                    if (f || level != 0)
                    {
                        continue;
                    }

                    return command.Substring(i + 1);
                }
            }
        }
        catch
        {
        }

        return command;
    }

    /// <summary>
    /// Scanning from the end, closers lower the level and openers raise it; square brackets are
    /// ignored. An opener that leaves the level above zero is unmatched and the text after it is
    /// returned; one that brings it back to zero starts a closed group, returned with the opener,
    /// so "a(b)(c)" gives "(c)".
    /// </summary>
    private string CheckBrackets(string command)
    {
        try
        {
            int level = 0;

            for (int i = command.Length - 1; i >= 0; i--)
            {
                var c = command[i];

                if (c == '}' || c == ')')
                {
                    level--;
                    continue;
                }

                if (c == '{' || c == '(')
                {
                    level++;

                    if (level > 0)
                    {
                        return command.Substring(i + 1);
                    }

                    if (level == 0)
                    {
                        return command.Substring(i);
                    }
                }
            }
        }
        catch
        {

        }

        return command;
    }

    private void SetIntellisense(string text)
    {
        try
        {
            text = text.Replace("{{GetIntellisense}}", "");

            // Splitting on CR and LF separately with RemoveEmptyEntries keeps CRLF line ends from
            // producing blank entries.
            string[] ar = text.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

            // ThisView must be assigned before completion output arrives.
            ThisView.SetIntellisense(ar);
        }
        catch
        {

        }
    }

    private void AddConsole(string text, AddConsoleType type)
    {
        try
        {
            // The marker check comes before the type check, so marked output of any type fills the
            // completion list and never appears as a console line.
            if (text.Contains("{{GetIntellisense}}"))
            {
                SetIntellisense(text);
                return;
            }

            if (type == AddConsoleType.Command)
            {
                // Colors go through the theme manager so the console follows the current theme; a
                // type that matches none of the four cases adds nothing.
                Items.Add(new ConsoleItem() { Text = text, IsBold = true, ForegroundColor = App.cThemeManager.Apply(Colors.Navy) });
                return;
            }

            if (type == AddConsoleType.Info)
            {
                Items.Add(new ConsoleItem() { Text = text, IsBold = false, ForegroundColor = App.cThemeManager.Apply(Colors.Black) });
                return;
            }

            if (type == AddConsoleType.Error)
            {
                Items.Add(new ConsoleItem() { Text = text, IsBold = false, ForegroundColor = App.cThemeManager.Apply(Colors.Red) });
                return;
            }

            if (type == AddConsoleType.CriticalError)
            {
                Items.Add(new ConsoleItem() { Text = text, IsBold = true, ForegroundColor = App.cThemeManager.Apply(Colors.Red) });
            }
        }
        catch
        {
        }
    }

    internal void AddText(string text)
    {
        try
        {
            TextCommand += text;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Result values arrive base64-encoded; types other than "Error" and "Info" are ignored.
    /// </summary>
    internal void AddPSResult(BlockPSResult result)
    {
        try
        {
            if (result.IsType == "Error")
            {
                AddConsole(ClassSystem.FromBase64(result.Value), AddConsoleType.Error);
                return;
            }

            if (result.IsType == "Info")
            {
                AddConsole(ClassSystem.FromBase64(result.Value), AddConsoleType.Info);
            }
        }
        catch
        {
        }
    }

    internal void AddVariable(LogItem item)
    {
        try
        {
            // The "$name" reference is filled in only when the box is empty, but the object is
            // registered with the controller under that name in every case.
            if(TextCommand.Length == 0)
            {
                TextCommand = $"${item.MessageBlock}";
            }

            App.cPowerShellControl.AddVariable(item.MessageBlock, item.RawObject);
        }
        catch
        {
        }
    }
}

//class
public class ConsoleItem
{
    /// <summary>
    /// Each color has a matching brush that its setter rebuilds, so the brushes always reflect the
    /// current colors; defaults are black text on a transparent background.
    /// </summary>
    private string _text = "";
    private Color _foregroundcolor = Colors.Black;
    private Brush _foregroundBrush = Brushes.Black.ToBrush();
    private Color _backgroundcolor = Colors.Transparent;
    private Brush _backgroundBrush = Brushes.Transparent.ToBrush();

    public string Text
    {
        get => _text;
        set => _text = value;
    }
    public bool IsBold { get; set; }

    public Color ForegroundColor
    {
        get => _foregroundcolor;
        set
        {
            _foregroundcolor = value;
            _foregroundBrush = new SolidColorBrush(_foregroundcolor);
        }
    }

    public Brush ForegroundBrush
    { 
        get => _foregroundBrush;
    }

    public Color BackgroundColor
    {
        get => _backgroundcolor;
        set
        {
            _backgroundcolor = value;
            _backgroundBrush = new SolidColorBrush(_backgroundcolor);
        }
    }
    public Brush BackgroundBrush
    {
        get => _backgroundBrush;
    }

    public ConsoleItem()
    {

    }
}

//class
public class LastConsoleTextCollection : List<LastConsoleText>
{
    internal void Add(string text)
    {
        try
        {
            // Adding a command resets browsing so the next GetUp starts from the newest entry.
            ResetFlag();

            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Text == text)
                {
                    // After removing, the method returns at once, so the shifted indexes are never
                    // revisited.
                    RemoveAt(i);

                    // This argument is a LastConsoleText, so the call resolves to List.Add rather
                    // than this method.
                    Add(new LastConsoleText(text));

                    return;
                }
            }

            Add(new LastConsoleText(text));
        }
        catch
        {
        }
    }

    /// <summary>
    /// Loads stored texts in order without removing duplicates.
    /// </summary>
    internal void Add(string[] listTexts)
    {
        try
        {
            foreach (var item in listTexts)
            {
                Add(new LastConsoleText(item));
            }

            ResetFlag();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Moves the cursor one entry older; with three entries and no cursor, the first call returns
    /// index 2 and the next returns index 1. At index 0 it returns null and leaves the cursor in
    /// place.
    /// </summary>
    internal string? GetUp()
    {
        try
        {
            int flag = GetFlag();

            flag--;
            if (flag < 0 || flag >= this.Count)
            {
                return null;
            }

            ResetFlag();
            this[flag].Flag = true;
            return this[flag].Text;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Moves the cursor one entry newer; from the newest entry or with no cursor it returns null
    /// and leaves the flags unchanged.
    /// </summary>
    internal string? GetDown()
    {
        try
        {

            int flag = GetFlag();

            flag++;
            if (flag < 0 || flag >= this.Count)
            {
                return null;
            }

            ResetFlag();
            this[flag].Flag = true;
            return this[flag].Text;
        }
        catch
        {
            return null;
        }
    }

    private int GetFlag()
    {
        for (int i = 0; i < this.Count; i++)
        {
            if (this[i].Flag)
            {
                return i;
            }
        }

        // Returning Count when nothing is flagged makes GetUp start at the last entry and GetDown
        // return null.
        return this.Count;
    }

    private void ResetFlag()
    {
        try
        {
            foreach (var item in this)
            {
                item.Flag = false;
            }
        }
        catch
        {
        }
    }
}

/// <summary>
/// One history entry; Flag marks it as the current browsing position.
/// </summary>
public class LastConsoleText
{
    public string Text { get; set; } = "";
    public bool Flag { get; set; }

    public LastConsoleText(string text)
    {
        Text = text;
    }
}
