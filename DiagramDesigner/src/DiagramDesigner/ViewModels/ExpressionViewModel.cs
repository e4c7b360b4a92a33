/*
 * Backs an expression editor dialog. The constructor loads per-culture categories from a JSON
 * file, builds the font size and IntelliSense option lists from settings, and copies the incoming
 * Expression so edits stay separate until OK. It then places the "-", Diagrams and Variables
 * categories at the top. GetIntellisense isolates the expression before the caret, resolves
 * variable types through GetMembers, fills an embedded PowerShell script and runs it through
 * App.cPowerShellControl. Output carrying the {{GetIntellisense}} marker comes back through the
 * console event handlers and is raised to the view as OnSetIntellisense. The view also talks to
 * this class through OnGetText, OnSetText and NeedUpdate.
 */
using Avalonia.Media;
using AvaloniaEdit.CodeCompletion;
using AvaloniaEdit.Document;
using AvaloniaEdit.Editing;
using Languages.Properties;
using MVVM_Framework;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using ToolboxDesigner;
using ToolboxDesigner.Core;
using ToolboxDesigner.Windows;

namespace DiagramDesigner.ViewModels
{
	public class ExpressionViewModel : BindableBase
	{
		/// <summary>
		/// One parser instance is shared; SplitDot calls Reset before each use, so its state only
		/// lives for one split.
		/// </summary>
		private ExpressionParser expParser = new ExpressionParser();
		private Expression _expression;


		public Expression OldValue { get; private set; }
		public Expression Expression
		{
			// Every read raises OnGetText before returning, so subscribers run first; GetValue
			// reads _expression directly and skips this event.
			get { OnGetText?.Invoke(this, EventArgs.Empty); return _expression; }
			set { SetProperty(ref _expression, value); OnSetText?.Invoke(this, EventArgs.Empty); }
		}
		public event EventHandler ExpressionFontSizeChanged;
		public string ExpressionFontSize
		{
			get => _expressionFontSize;
			// The setting is saved and ExpressionFontSizeChanged raised only when the value
			// actually changes.
			set { if (SetProperty(ref _expressionFontSize, value)) { DiagramDesigner.Infrastructure.Settings.Instance.ExpressionFontSize = value; ExpressionFontSizeChanged?.Invoke(this, EventArgs.Empty); } }
		}
		public string ExpressionIntelliSense
		{
			get => _expressionIntelliSense;
			// Saved as a bool: true only when the selected string equals the localized On text.
			set { if (SetProperty(ref _expressionIntelliSense, value)) { DiagramDesigner.Infrastructure.Settings.Instance.ExpressionIntelliSense = _expressionIntelliSense == Languages.Properties.Resources.On; } }
		}
		public ObservableCollection<VariableItem> Variables { get; set; } = new ObservableCollection<VariableItem>();
		public ObservableCollection<string> ListExpressionFontSize { get; } = new ObservableCollection<string>();
		/// <summary>
		/// The initial "12" is replaced in the constructor by the saved setting.
		/// </summary>
		private string _expressionFontSize = "12";
		public ObservableCollection<string> ListExpressionIntelliSense { get; } = new ObservableCollection<string>();
		private string _expressionIntelliSense = Languages.Properties.Resources.On;

		/// <summary>
		/// Scope passed to GetAllVariables by AddQuickInsertVariables; it stays true until
		/// ReAddQuickInsertVariables clears it.
		/// </summary>
		public bool IsOnlyCurrentDiagram { get; set; } = true;
		public ObservableCollection<Category> Categories { get; set; } = new ObservableCollection<Category>();
		public ObservableCollection<Element> CurrentElements { get; set; } = new ObservableCollection<Element>();
		public DiagramDesigner.Views.ExpressionView ThisView;
		public ICommand OkCommand { get; }
		public ICommand CancelCommand { get; }
		public ICommand ConvertToPSCommand { get; }

		public ICommand ClickPasteWithEscapingCommand { get; }

		public event EventHandler NeedUpdate;

		public event EventHandler NeedClickPasteWithEscaping;
		public event EventHandler OnGetText;
		public event EventHandler OnSetText;
		public event EventHandler<string> OnInsertText;
		public event EventHandler<string[]> OnSetIntellisense;

		/// <summary>
		/// Script text, read from the embedded resource on the first GetIntellisense call that gets
		/// that far and reused afterwards.
		/// </summary>
		private string GetIntellisenseCode;
		/// <summary>
		/// Cache for the quick-insert Variables category and for type lookup in GetMembers; null
		/// forces a reload on the next use.
		/// </summary>
		private VariableItemCollection AllVariables = null;
		/// <summary>
		/// Cache of variables from all diagrams (argument false), loaded once for FilterVariables.
		/// </summary>
		private VariableItemCollection FullVariables = null;

		public ExpressionViewModel(Expression value)
		{
			try
			{
				string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

				// For culture "en" this is expressions-en.json in the settings folder.
				FileInfo fileExpressions = new FileInfo(Path.Combine(DiagramDesigner.Infrastructure.Settings.PathSettingsConst, "expressions-" + culture + ".json"));
				// A missing or unreadable file just leaves out the JSON categories; the rest of
				// the constructor still runs.
				try
				{
					if (fileExpressions.Exists)
					{
						string text = File.ReadAllText(fileExpressions.FullName);
						var rootElement = JsonConvert.DeserializeObject<ExpressionModelRoot>(text);
						foreach (var category in rootElement.Categories)
						{
							Categories.Add(category);
						}
					}
				}
				catch
				{

				}


				ListExpressionFontSize.Clear();
				// Produces 11 entries: 10, 12, … 30.
				for (int k = 10; k <= 30; k += 2)
				{
					ListExpressionFontSize.Add(k.ToString());
				}

				// Assigning the backing fields skips the setters, so loading does not write the
				// setting back or raise ExpressionFontSizeChanged.
				_expressionFontSize = DiagramDesigner.Infrastructure.Settings.Instance.ExpressionFontSize;
				ListExpressionIntelliSense.Add(Languages.Properties.Resources.On);
				ListExpressionIntelliSense.Add(Languages.Properties.Resources.Off);
				_expressionIntelliSense = DiagramDesigner.Infrastructure.Settings.Instance.ExpressionIntelliSense ? Languages.Properties.Resources.On : Languages.Properties.Resources.Off;

				// The editor works on a copy; OldValue keeps the caller's object, which is written
				// only in OnOk.
				Expression = new Expression(value.Value);
				this.OldValue = value;

				this.OkCommand = ReactiveCommand.Create(OnOk);
				this.CancelCommand = ReactiveCommand.Create(OnCancel);
				this.ClickPasteWithEscapingCommand = ReactiveCommand.Create(OnClickPasteWithEscaping);

				// Diagram names are wrapped in double quotes so they are inserted as string
				// literals.
				var elements = App.MainModel.GetAllDiagrams().Select(p => new Element { Name = "\"" + p + "\"", Description = Resources.DoubleClickToAddDiagramVariableToExpression }).ToArray();
				Categories.Insert(0, new Category { Name = Languages.Properties.Resources.Diagrams, Elements = elements });

				// Both inserts go to index 0, so the order is now "-", Diagrams, then the JSON
				// categories. The "-" entry has null Elements.
				Categories.Insert(0, new Category { Name = "-", Elements = null });



				// This is async void and may finish later; if it finishes, Variables sits above
				// "-".
				AddQuickInsertVariables();

				if (Categories.Count > 0)
				{
					FilterCurrentElements(Categories[0], "");
				}
				FilterVariables("");

				// PowerShell output for every command source arrives here; the handlers keep only
				// Expression-source output.
				App.cPowerShellControl.AddConsoleItemError += CPowerShellControl_AddConsoleItemError;
				App.cPowerShellControl.AddConsoleItemInfo += CPowerShellControl_AddConsoleItemInfo;
			}
			catch
			{

			}
		}

		private void CPowerShellControl_AddConsoleItemInfo(ClassPowerShellControl.CommandFrom from, string e)
		{
			if (from != ClassPowerShellControl.CommandFrom.Expression)
			{
				return;
			}


			// Invoke runs synchronously on the UI thread, because the result ends up in
			// OnSetIntellisense, which the view handles.
			Avalonia.Threading.Dispatcher.UIThread.Invoke(() =>
			{
				AddConsole(e, AddConsoleType.Info);
			});
		}

		private void CPowerShellControl_AddConsoleItemError(ClassPowerShellControl.CommandFrom from, string e)
		{
			if (from != ClassPowerShellControl.CommandFrom.Expression)
			{
				return;
			}

			Avalonia.Threading.Dispatcher.UIThread.Invoke(() =>
			{
				AddConsole(e, AddConsoleType.Error);
			});
		}

		private void AddConsole(string text, AddConsoleType type)
		{
			try
			{
				// Leading and trailing newline characters are removed. Only output containing the
				// marker is used; all other output is dropped.
				text = (text ?? "").Trim(Environment.NewLine.ToArray());
				if (text.Contains("{{GetIntellisense}}"))
				{
					SetIntellisense(text);
				}

			}
			catch
			{

			}
		}

		private void SetIntellisense(string text)
		{
			try
			{
				text = text.Replace("{{GetIntellisense}}", "");
				// Splits on each newline character and drops empty parts, so the marker-free text
				// "a\r\nb" gives ["a", "b"].
				var words = text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				OnSetIntellisense?.Invoke(this, words);
			}
			catch
			{

			}
		}

		void OnClickPasteWithEscaping()
		{
			NeedClickPasteWithEscaping?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// CurrentElements is cleared before the type check, so a non-Category selection leaves it
		/// empty. Matching is a case-insensitive substring test, and an empty filter keeps every
		/// element.
		/// </summary>
		internal void FilterCurrentElements(object selectedItem, string filterText)
		{
			try
			{
				CurrentElements.Clear();
				filterText = filterText.ToLower();
				if (!(selectedItem is Category selectedItem2))
				{
					return;
				}

				foreach (Element element in selectedItem2.Elements)
				{
					if (filterText.Length <= 0 || element.Name.ToLower().Contains(filterText))
					{
						CurrentElements.Add(element);
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Async void, so callers cannot await it; completion is signalled by the Categories
		/// PropertyChanged and NeedUpdate. Each variable becomes an element named "$" plus the
		/// variable.
		/// </summary>
		async void AddQuickInsertVariables()
		{
			try
			{
				if (AllVariables == null)
				{
					AllVariables = await App.MainModel.GetAllVariables(IsOnlyCurrentDiagram);
				}

				List<Element> elements = AllVariables.Select(p => new Element { Name = $"${p}", Description = Resources.DoubleClickToAddDiagramVariableToExpression }).ToList();

				Category existCategory = null;
				if (Categories.Count > 0)
				{
					foreach (Category category in Categories)
					{
						if (category.Name == Languages.Properties.Resources.Variables)
						{
							existCategory = category;
							break;
						}
					}
				}

				// Adds a ShowAllVariables pseudo-entry only while the scope is limited to the
				// current diagram.
				if (App.MainModel.IsProjectVersion100 && IsOnlyCurrentDiagram)
				{
					elements.Add(new Element { Name = Languages.Properties.Resources.ShowAllVariables, Description = Languages.Properties.Resources.ShowAllVariablesDescription });
				}

				// The first run inserts the Variables category at index 0; later runs find it by
				// name and only replace its Elements.
				if (existCategory == null)
				{
					existCategory = new Category { Name = Languages.Properties.Resources.Variables, Elements = elements.ToArray() };
					Categories.Insert(0, existCategory);
				}
				existCategory.Elements = elements.ToArray();
				OnPropertyChanged(nameof(Categories));
				NeedUpdate?.Invoke(this, EventArgs.Empty);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Widens the scope to all diagrams and drops the cache. The reload is async, so Categories
		/// and NeedUpdate are raised again once the new elements have arrived.
		/// </summary>
		public void ReAddQuickInsertVariables()
		{
			IsOnlyCurrentDiagram = false;
			AllVariables = null;
			AddQuickInsertVariables();
			OnPropertyChanged(nameof(Categories));
			NeedUpdate?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only OK copies the edited text into the caller's Expression; Cancel leaves OldValue
		/// unchanged. IsDialogResult is set only when the host is an ExpressionWindow.
		/// </summary>
		internal void OnOk(Avalonia.Controls.Window window)
		{
			try
			{
				OldValue.Value = Expression.Value;

				if (window is ExpressionWindow expWindow) expWindow.IsDialogResult = true;

				window.Close();
			}
			catch
			{

			}
		}

		internal void OnCancel(Avalonia.Controls.Window window)
		{
			try
			{
				if (window is ExpressionWindow expWindow) expWindow.IsDialogResult = false;

				window.Close();
			}
			catch
			{

			}
		}
		/// <summary>
		/// These overloads, used by the commands, find the host window by walking up from ThisView,
		/// so ThisView must be set before they run.
		/// </summary>
		internal void OnOk()
		{
			OnOk(Extensions.FindParent<Avalonia.Controls.Window>(ThisView));
		}

		internal void OnCancel()
		{
			OnCancel(Extensions.FindParent<Avalonia.Controls.Window>(ThisView));
		}

		internal string GetValue()
		{
			try
			{
				return _expression.Value;
			}
			catch
			{
				return "";
			}
		}

		internal void SetValue(string text)
		{
			try
			{
				_expression.Value = text;
			}
			catch
			{

			}
		}

		/// <summary>
		/// Examples: "$a.b." ends with '.', so command becomes "$a.b" and CheckIsClass returns -1
		/// at '$': member lookup. "[System.IO." becomes "[System.IO", and CheckIsClass reaches '['
		/// and returns 1: type-name lookup. "[Math]::" sets isStatic with command "[Math]".
		/// Trim('.') strips dots from both ends.
		/// </summary>
		internal async void GetIntellisense(string text, bool classEnable)
		{
			try
			{
				bool isClient = false;
				bool isStatic = false;
				bool isClass = false;

				string command = text.Trim();
				if (command.Length == 0)
				{
					return;
				}
				if (command.EndsWith("."))
				{
					isClient = true;
					command = command.Trim('.').Trim();
					if (CheckIsClass(command) >= 0)
					{
						isClass = true;
					}
				}
				if (command.EndsWith("::"))
				{
					isStatic = true;
					command = command.TrimEnd(':').Trim();
				}

				// Text ending in neither '.' nor '::' produces no request.
				if (!isClient && !isStatic && !isClass)
				{
					return;
				}
				// classEnable gates type-name completion only; member and static lookups still
				// run.
				if (isClass && !classEnable)
				{
					return;
				}

				// CheckBrackets cuts at an unclosed '(' or '{'. CheckFullExpression then cuts at
				// the last top-level space or comma.
				command = CheckBrackets(command);

				command = CheckFullExpression(command);

				// Plain string literals get no completion.
				if (command.StartsWith("\""))
				{
					return;
				}
				if (command.StartsWith("'"))
				{
					return;
				}

				if (GetIntellisenseCode == null)
				{
					var assembly = Assembly.GetExecutingAssembly();
					string resourceName = "DiagramDesigner.Resources.GetIntellisenseLocalExpression.ps1";
					using (Stream stream = assembly.GetManifestResourceStream(resourceName))
					using (StreamReader reader = new StreamReader(stream))
					{
						GetIntellisenseCode = reader.ReadToEnd();
					}
				}

				// Default is the empty PowerShell string literal "".
				string members = "\"\"";
				if (isClass)
				{
					// PowerShell single-quote escaping: embedded quotes are doubled, so [System.IO
					// becomes '[System.IO'.
					command = "'" + command.Replace("'", "''") + "'";
				}
				else if (command.StartsWith("$"))
				{
					// GetMembers returns the resolved type at index 0 and the member chain after
					// it; an empty or failed result cancels the request.
					var memberCollection = await GetMembers(command);
					if (memberCollection == null || memberCollection.Count == 0)
					{
						return;
					}

					command = memberCollection[0];
					memberCollection.RemoveAt(0);
					// Members are joined with ';', and backtick, double quote and dollar are
					// backtick-escaped so they survive inside a double-quoted PowerShell string.
					// For example, ["Get","Item"] becomes "Get;Item".
					members = "\"" + string.Join(";", memberCollection).Replace("`", "``").Replace("\"", "`\"").Replace("$", "`$") + "\"";
				}

				// Fills the script placeholders; the bools become "True" or "False".
				var code = GetIntellisenseCode.Replace("{{TYPE}}", command);
				code = code.Replace("{{MEMBERS}}", members);
				code = code.Replace("{{ISSTATIC}}", isStatic.ToString());
				code = code.Replace("{{ISCLASS}}", isClass.ToString());

				if (Environment.MachineName == "DEVSTATION01")
				{
					File.WriteAllText("e:\\code3.ps1", code);
				}
				// Nothing is returned here; the script output comes back through the
				// Expression-source console events and reaches SetIntellisense by its marker.
				await (App.cPowerShellControl.ExecuteCommand(ClassPowerShellControl.CommandFrom.Expression, code, true));
			}
			catch
			{

			}
		}

		/// <summary>
		/// Per-segment example: "list[0]" becomes "list" followed by the inserted "Get" and "Item",
		/// and "Foo(1)" becomes "Foo". So ["list[0]","Count"] turns into
		/// ["list","Get","Item","Count"]. If a variable named "list" exists, the first entry is
		/// replaced with "[" + its full type + "]". Any failure yields null.
		/// </summary>
		private async Task<List<string>> GetMembers(string textCommand)
		{
			try
			{
				textCommand = textCommand.TrimStart('$');
				var res = SplitDot(textCommand);
				List<string> result = new List<string>(res);
				if (AllVariables == null)
				{
					AllVariables = await App.MainModel.GetAllVariables(true);
				}

				for (int i = 0; i < result.Count; i++)
				{
					int pos = result[i].IndexOf('(');
					// pos > 0 leaves a segment that starts with '(' untouched. Only the first
					// bracketed pair is removed, and a removal that would leave nothing keeps the
					// segment as it was.
					if (pos > 0)
					{
						int pos2 = result[i].IndexOf(")", pos);
						if (pos2 > 0)
						{
							string str = result[i].Remove(pos, pos2 - pos + 1).Trim();
							if (str.Length == 0)
							{
								continue;
							}
							result[i] = str;
						}
					}
					int pos1 = result[i].IndexOf('[');
					if (pos1 > 0)
					{
						int pos2 = result[i].IndexOf("]", pos1);
						if (pos2 > 0)
						{
							string str = result[i].Remove(pos1, pos2 - pos1 + 1).Trim();
							if (str.Length == 0)
							{
								continue;
							}
							result[i] = str;
							result.Insert(i + 1, "Item");
							result.Insert(i + 1, "Get");
							// Skips the two inserted entries so they are not processed again.
							i += 2;
						}
					}
				}

				// With no match, result[0] stays the bare name. If several names match, the last
				// one wins.
				foreach (var variableItem in AllVariables)
				{
					if (variableItem.Name == result[0])
					{
						result[0] = "[" + variableItem.GetFullType() + "]";
					}
				}

				return result;
			}
			catch
			{

			}
			return null;
		}

		/// <summary>
		/// Segments from the parser that start with a quote are left out.
		/// </summary>
		private string[] SplitDot(string textCommand)
		{
			List<string> result = new List<string>();
			try
			{
				expParser.Reset(textCommand);

				while (expParser.NextExpression(out string exp))
				{
					if (exp.StartsWith("\""))
					{
						continue;
					}
					if (exp.StartsWith("'"))
					{
						continue;
					}

					result.Add(exp);
				}
			}
			catch
			{

			}
			return result.ToArray();
		}


		/// <summary>
		/// Scans backward over letters, digits and dots. Returns the index after '[' if it reaches
		/// one, otherwise -1. Examples: "[System.IO" gives 1; "$a.b" gives -1 at '$'; "System.IO"
		/// with no '[' gives -1.
		/// </summary>
		public int CheckIsClass(string command)
		{
			try
			{
				for (int i = command.Length - 1; i >= 0; i--)
				{
					char c = command[i];
					if (c == '.')
					{
						continue;
					}
					if (char.IsLetterOrDigit(c))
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
		/// Walks backward, toggling a string flag on quotes and tracking bracket depth: closers
		/// decrement and openers increment. It returns the text after the last space or comma
		/// outside strings and brackets, or from a '[' that leaves depth positive. Examples:
		/// "Write-Host $a.b" gives "$a.b"; "x [System.IO" gives "[System.IO"; in "$x[0]" the '[' is
		/// balanced and is skipped.
		/// </summary>
		private string CheckFullExpression(string command)
		{
			try
			{
				bool isString = false;
				int blackets = 0;
				for (int i = command.Length - 1; i >= 0; i--)
				{
					char c = command[i];

					if (c == '\'' || c == '"')
					{
						isString = !isString;
						continue;
					}
					if (c == '}' || c == ']' || c == ')')
					{
						blackets--;
						continue;
					}
					if (c == '{' || c == '(')
					{
						blackets++;
						continue;
					}
					if (c == '[')
					{
						blackets++;
						if (blackets <= 0)
						{
							continue;
						}

						return command.Substring(i);
					}

					if (c == ' ' || c == ',')
					{
						if (isString)
						{
							continue;
						}
						if (blackets != 0)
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
		/// Scans backward with a depth counter. An opener that makes depth positive returns the
		/// text after it, so "foo($a.b" gives "$a.b". An opener that brings depth back to 0 returns
		/// from that opener, so "Write($a)" gives "($a)".
		/// </summary>
		private string CheckBrackets(string command)
		{
			try
			{
				int brakets = 0;
				for (int i = command.Length - 1; i >= 0; i--)
				{
					char c = command[i];
					if (c == '}' || c == ')')
					{
						brakets--;
						continue;
					}
					if (c == '{' || c == '(')
					{
						brakets++;
						if (brakets > 0)
						{
							return command.Substring(i + 1);
						}
						if (brakets == 0)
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

		/// <summary>
		/// A variable is kept when the case-insensitive filter appears in its name, type or diagram
		/// name; an empty filter keeps all. Clones are added to Variables.
		/// </summary>
		public async void FilterVariables(string filter)
		{
			try
			{
				Variables.Clear();

				if (FullVariables == null)
				{
					FullVariables = await App.MainModel.GetAllVariables(false);
				}

				filter = (filter ?? "").ToLower();
				foreach (VariableItem variable in FullVariables)
				{
					bool isAdd = filter.Length == 0;
					if (filter.Length > 0)
					{
						if (variable.Name.ToLower().Contains(filter))
						{
							isAdd = true;
						}
						if (variable.Type.ToLower().Contains(filter))
						{
							isAdd = true;
						}
						if (variable.DiagramName.ToLower().Contains(filter))
						{
							isAdd = true;
						}
					}

					if (isAdd)
					{
						Variables.Add(variable.Clone());
					}
				}
			}
			catch
			{

			}
		}
	}

	/// <summary>
	/// Completion entry for AvaloniaEdit; Description and StringType are filled after construction
	/// through SetDescription and SetStringType.
	/// </summary>
	public class MyCompletionData : ICompletionData
	{
		internal double _priority = 0;
		private Avalonia.Media.Brush _foreground;
		private string _text;
		private string _stringtype;
		private Avalonia.Media.IImage _image;
		private string _description;

		public MyCompletionData(string text, Avalonia.Media.IImage image, Avalonia.Media.Brush foreground)
		{
			this._text = text;
			this._image = image;
			this._foreground = foreground;
		}

		public IImage Image
		{
			get { return _image; }
		}
		public Avalonia.Media.Brush Foreground
		{
			get { return _foreground; }
		}

		public string Text
		{
			get { return _text; }
		}


		public object Description
		{
			get
			{
				return _description;
			}
		}

		#region ICompletionData Members

		public object Content
		{
			get { return this.Text; }
		}

		public object StringType
		{
			get
			{
				// Brackets the type text; if SetStringType was never called, this is "[]".
				return "[" + _stringtype + "]";
			}
		}

		public double Priority
		{
			get { return _priority; }
		}

		public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
		{
			// Replaces the whole typed segment with Text.
			textArea.Document.Replace(completionSegment, this.Text);
		}

		internal void SetDescription(string v)
		{
			_description = v;
		}

		internal void SetStringType(string v)
		{
			_stringtype = v;
		}
		#endregion
	}

	/// <summary>
	/// Root shape of the expressions-&lt;culture&gt;.json file.
	/// </summary>
	public class ExpressionModelRoot
	{
		public List<Category> Categories = new List<Category>();
	}
	public class Category
	{
		public string Name { get; set; }


		/// <summary>
		/// When serializing, a null Elements is omitted; the "-" category is built with null
		/// Elements.
		/// </summary>
		[JsonProperty("Elements", NullValueHandling = NullValueHandling.Ignore)]
		public Element[] Elements { get; set; }
	}
	public class Element
	{
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
