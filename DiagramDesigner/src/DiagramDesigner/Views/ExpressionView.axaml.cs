/*
 * Hosts a PowerShell-highlighted AvaloniaEdit editor bound to an ExpressionViewModel, together
 * with category, element and variable lists whose picks are inserted at the caret. On its first
 * Loaded event it wires the view model's get/set/insert-text, completion and font-size events and
 * the editor's input events, then installs a text marker service and a 2-second timer. Every edit
 * clears the error markers and restarts that timer. When the timer fires, the text is rewritten by
 * ClassRefactoringExpression and tokenized with the PowerShell parser, and any errors are
 * underlined and summarized in a tooltip. Typing "." or ":" or pressing Ctrl+Space asks the view
 * model for completions, which come back through OnSetIntellisense and open a completion window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.VisualTree;
using AvaloniaEdit.CodeCompletion;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.ViewModels;
using Languages.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Language;
using System.Timers;
using Timer = System.Timers.Timer;

namespace DiagramDesigner.Views
{
    public partial class ExpressionView : UserControl
    {
        /// <summary>
        /// Holds the text that was last given error markers, so PSParserValidate does not mark the
        /// same text twice; ClearTextMarkerService resets it to "" so the next validation marks
        /// again.
        /// </summary>
        private string OldTextTextMarker = "";

        /// <summary>
        /// Makes the Loaded handler do its wiring once, even if Loaded is raised again; otherwise
        /// every handler would be subscribed a second time.
        /// </summary>
        bool IsInternalLoaded;
        ExpressionViewModel ViewModel;
        /// <summary>
        /// Cached average character width used to size the completion window; 0 means not measured
        /// yet.
        /// </summary>
        double WidthOneSymbol;
        /// <summary>
        /// Non-null only while a completion popup is open; its Closed handler sets it back to null,
        /// and TextEntering checks it before forwarding keys.
        /// </summary>
        private CompletionWindow completionWindow;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, which is why its handler
        /// hands the editor work to the UI thread.
        /// </summary>
        private Timer TimerPSParserValidate;
        private ITextMarkerService TextMarkerService;
        private ClassRefactoringExpression cRefactoringExpression;
        /// <summary>
        /// True while Categories_SelectionChanged clears the filter box, so
        /// FilterCategories_TextChanged does not run a second, redundant filter.
        /// </summary>
        bool blockFilterCategories;


        public ExpressionView()
        {
            this.InitializeComponent();

            // In the designer preview there is no view model, so none of the runtime wiring is
            // attached.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }

            this.Loaded += ExpressionView_Loaded;
        }

        private void ExpressionView_Loaded(object sender, RoutedEventArgs e)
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

                // Precondition: DataContext must already be an ExpressionViewModel here; if it is
                // not, the next line throws, and the catch skips all of the wiring below it,
                // including highlighting, markers and the timer.
                ViewModel = this.DataContext as ExpressionViewModel;
                ViewModel.ThisView = this;
                ViewModel.NeedUpdate += ExpressionView_NeedUpdate;
                ViewModel.NeedClickPasteWithEscaping += ViewModel_NeedClickPasteWithEscaping;
                ViewModel.OnGetText += ViewModel_OnGetText;
                ViewModel.OnSetText += ViewModel_OnSetText;
                ViewModel.OnInsertText += ViewModel_OnInsertText;
                ViewModel.OnSetIntellisense += ViewModel_OnSetIntellisense;
                ViewModel.ExpressionFontSizeChanged += ViewModel_ExpressionFontSizeChanged;

                if (cRefactoringExpression == null)
                {
                    cRefactoringExpression = new ClassRefactoringExpression();
                }
                // GetDefinition looks up a highlighting definition by its registered name; the
                // dark variant is chosen when the application runs the dark theme.
                if (Settings.Instance.IsDarkTheme)
                {
                    ExpressionText.SyntaxHighlighting = AvaloniaEdit.Highlighting.HighlightingManager.Instance.GetDefinition("PowerShellDark");
                }
                else
                {
                    ExpressionText.SyntaxHighlighting = AvaloniaEdit.Highlighting.HighlightingManager.Instance.GetDefinition("PowerShell");
                }
                ExpressionText.TextArea.TextEntering += ExpressionText_TextArea_TextEntering;
                ExpressionText.TextArea.TextEntered += ExpressionText_TextArea_TextEntered;
                ExpressionText.TextChanged += ExpressionText_TextChanged;
                // With hyperlinks off, paths and URLs typed into an expression stay plain text
                // instead of becoming clickable links.
                ExpressionText.Options.EnableEmailHyperlinks = false;
                ExpressionText.Options.EnableHyperlinks = false;
                // Both handlers ignore their arguments, so they are called with nulls to apply the
                // view model's current font size and load its text into the editor.
                ViewModel_ExpressionFontSizeChanged(null, null);
                ViewModel_OnSetText(null, null);

                // The marker service is added both as a background renderer and as a line
                // transformer so it can draw the error squiggles created in PSParserValidate.
                var textMarkerService = new TextMarkerService(ExpressionText.Document);
#pragma warning disable CS0618 // Type or member is obsolete
                ExpressionText.TextArea.TextView.BackgroundRenderers.Add(textMarkerService);
                ExpressionText.TextArea.TextView.LineTransformers.Add(textMarkerService);
#pragma warning restore CS0618 // Type or member is obsolete

                // Registering the service in the document's service container lets other code look
                // it up as ITextMarkerService; the field keeps a direct reference for this view.
                var services = (System.ComponentModel.Design.IServiceContainer)((IServiceProvider)ExpressionText.Document).GetService(typeof(System.ComponentModel.Design.IServiceContainer));
                if (services != null)
                {
                    services.AddService(typeof(ITextMarkerService), textMarkerService);
                }
                TextMarkerService = textMarkerService;

                // Because ClearTextMarkerService restarts this timer on every edit, validation
                // runs 2000 ms after typing stops. Starting it here also validates the text loaded
                // at startup.
                TimerPSParserValidate = new Timer();
                TimerPSParserValidate.Interval = 2000;
                TimerPSParserValidate.Elapsed += TimerPSParserValidate_Elapsed;
                TimerPSParserValidate.Start();
            }
            catch { }

            // Shrinks the second grid column inside each combo box's template to 1 pixel. It is
            // kept in its own try so a template without that grid cannot undo the wiring above; if
            // the template is not applied yet, grid is null and nothing changes.
            try
            {
                var grid = this.comboFontSize.GetVisualDescendants().OfType<Grid>().FirstOrDefault();
                if (grid != null)
                {
                    grid.ColumnDefinitions[1].Width = GridLength.Parse("1");
                }
                var grid2 = this.comboIntelliSense.GetVisualDescendants().OfType<Grid>().FirstOrDefault();
                if (grid2 != null)
                {
                    grid2.ColumnDefinitions[1].Width = GridLength.Parse("1");
                }
            }
            catch { }

        }

        /// <summary>
        /// Each edit invalidates the old error markers and delays validation until typing pauses
        /// again.
        /// </summary>
        private void ExpressionText_TextChanged(object sender, EventArgs e)
        {
            ClearTextMarkerService();
        }

        void ExpressionText_TextArea_TextEntered(object sender, TextInputEventArgs e)
        {
            try
            {
                // Member access after "." (and after each ":" of "::") requests completions
                // without classes; Ctrl+Space in ExpressionText_KeyDown is the path that includes
                // classes.
                if (e.Text == "." || e.Text == ":")
                {
                    if (!Settings.Instance.ExpressionIntelliSense)
                    {
                        return;
                    }
                    GetIntellisense(false);
                }
            }
            catch { }
        }

        void ExpressionText_TextArea_TextEntering(object sender, TextInputEventArgs e)
        {
            try
            {
                // Letters and digits pass through, so they keep narrowing the open list instead of
                // committing it.
                if (e.Text.Length > 0 && completionWindow != null)
                {
                    if (!char.IsLetterOrDigit(e.Text[0]))
                    {
                        // Вставить набранный символ, а затем закрыть окно завершения
                        completionWindow.CompletionList.RequestInsertion(e);
                    }
                }
            }
            catch { }
        }

        void ViewModel_ExpressionFontSizeChanged(object sender, EventArgs e)
        {
            try
            {
                // If the conversion throws, the catch leaves the editor at its previous font size.
                ExpressionText.FontSize = ViewModel.ExpressionFontSize.ToInt32();
            }
            catch { }
        }

        /// <summary>
        /// An empty parsed list opens no window. Otherwise a new window is created and replaces the
        /// reference, and its width is set before Show.
        /// </summary>
        void ViewModel_OnSetIntellisense(object sender, string[] e)
        {
            try
            {
                var list = ToCompletionData(e);

                if (list.Count == 0)
                {
                    return;
                }

                completionWindow = new CompletionWindow(ExpressionText.TextArea);
                IList<ICompletionData> data = completionWindow.CompletionList.CompletionData;
                foreach (var item in list)
                {
                    data.Add(item);
                }
                completionWindow.Width = CalculateWidth(ref list);
                completionWindow.Show();
                // Clearing the field on close is what stops TextEntering from forwarding
                // keystrokes to a window that is gone.
                completionWindow.Closed += delegate
                {
                    completionWindow = null;
                };
            }
            catch { }
        }

        /// <summary>
        /// Returns at least 175, or the estimated width of the longest "Text StringType" line.
        /// Example: WidthOneSymbol 6 and "ToString string" (15 chars) gives 90, so the result stays
        /// 175; a 40-character line gives 240.
        /// </summary>
        private double CalculateWidth(ref List<MyCompletionData> list)
        {
            double width = 175;

            if (WidthOneSymbol == 0)
            {
                // Measures seven mixed glyphs at font size 10 and divides by 7 to get one average
                // width. It is computed once and cached in WidthOneSymbol.
                var sizeOneSymbol = MeasureString("ДЩЙQjщf");
                WidthOneSymbol = sizeOneSymbol.Width / 7;
            }

            foreach (var item in list)
            {
                var s = "";
                s = $"{item.Text} {item.StringType}";
                var w = WidthOneSymbol * s.Length;
                if (w > width)
                {
                    width = w;
                }
            }
            return width;
        }

        /// <summary>
        /// Uses this control's font family, style, weight and stretch at a fixed size of 10, not
        /// the editor's current font size.
        /// </summary>
        private Size MeasureString(string candidate)
        {
            var formattedText = new FormattedText(
                candidate,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch),
                10,
                Brushes.Black);

            return new Size(formattedText.Width, formattedText.Height);
        }

        /// <summary>
        /// Expects the list's first child to be a Border whose first child is a ScrollViewer; any
        /// other shape throws, and the catch ignores it.
        /// </summary>
        private void ListBoxScroll(ListBox listItems, bool isBottom)
        {
            try
            {
                if (listItems.GetChildrenCount() > 0)
                {
                    var border = (Border)listItems.GetChild(0);
                    var scroll = (ScrollViewer)border.GetChild(0);
                    if (isBottom)
                    {
                        scroll.ScrollToEnd();
                    }
                    else
                    {
                        scroll.ScrollToHome();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns a 10×10 rectangle at the caret's visual position on its line's bottom edge, or
        /// MyRect.Empty if the position cannot be computed.
        /// </summary>
        private MyRect GetRectFromCharacterIndex()
        {
            try
            {
                var position = ExpressionText.TextArea.Caret.Position;
                var point = ExpressionText.TextArea.TextView.GetVisualPosition(position, AvaloniaEdit.Rendering.VisualYPosition.LineBottom);
                return (MyRect)new Rect(point.X, point.Y, 10, 10);
            }
            catch { }
            return MyRect.Empty;
        }

        /// <summary>
        /// Each entry is "name|type|description". The markers "---" and "{{Classes}}" switch the
        /// icon for the entries that follow to method or class, and entries before any marker get
        /// the property icon. Example: ["Length|int", "---", "ToString|string|Returns text"] gives
        /// Length (property, priority 0) and ToString (method, priority 1, with a description).
        /// </summary>
        private List<MyCompletionData> ToCompletionData(string[] e)
        {
            var list = new List<MyCompletionData>();
            try
            {
                int i = 0;
                var image = App.ImageProperty;
                foreach (var s in e)
                {
                    if (s == "---")
                    {
                        image = App.ImageMethod;
                        continue;
                    }
                    if (s == "{{Classes}}")
                    {
                        image = App.ImageClass;
                        continue;
                    }

                    // Empty pieces are dropped, so "|x" yields the name "x", and "" or "||" yields
                    // nothing and is skipped without using up a priority number.
                    var split = s.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length == 0)
                    {
                        continue;
                    }
                    var item = new MyCompletionData(split[0], image, App.cThemeManager.ForegroundBrush)
                    {
                        _priority = i,
                    };
                    if (split.Length >= 2)
                    {
                        item.SetStringType(split[1]);
                    }
                    if (split.Length >= 3)
                    {
                        item.SetDescription(split[2]);
                    }

                    list.Add(item);
                    i++;
                }
            }
            catch { }
            return list;
        }

        /// <summary>
        /// Inserts at the caret, then pushes the whole text to the view model so it never holds a
        /// stale value. Refocusing is queued at Render priority, so it runs after the current click
        /// or picker handler has returned.
        /// </summary>
        void ViewModel_OnInsertText(object sender, string e)
        {
            try
            {
                var caret = ExpressionText.CaretOffset;
                ExpressionText.Document.Insert(caret, e);
                ViewModel.SetValue(ExpressionText.Text);

                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    this.ExpressionText.TextArea.Focusable = true;
                    this.ExpressionText.TextArea.Focus(NavigationMethod.Pointer, KeyModifiers.None);
                }, Avalonia.Threading.DispatcherPriority.Render);
            }
            catch { }
        }

        /// <summary>
        /// Setting Text raises TextChanged, so loading text from the view model also clears the
        /// markers and restarts validation.
        /// </summary>
        void ViewModel_OnSetText(object sender, EventArgs e)
        {
            try
            {
                ExpressionText.Text = ViewModel.GetValue();
            }
            catch { }
        }

        /// <summary>
        /// Copies the editor text into the view model; GetIntellisense calls this first so the view
        /// model sees what was typed.
        /// </summary>
        void ViewModel_OnGetText(object sender, EventArgs e)
        {
            try
            {
                ViewModel.SetValue(ExpressionText.Text);
            }
            catch { }
        }

        /// <summary>
        /// The view model's request runs the same code as the context-menu item.
        /// </summary>
        private void ViewModel_NeedClickPasteWithEscaping(object sender, EventArgs e)
        {
            ClickPasteWithEscaping(sender, new Avalonia.Interactivity.RoutedEventArgs());
        }

        private void ExpressionText_KeyDown(object sender, Avalonia.Input.KeyEventArgs e)
        {
            try
            {
                // Ctrl+Enter stores the text straight into Expression.Value and marks the key
                // handled so no newline is typed. OnOk gets the enclosing window and is queued, so
                // it runs after this key event finishes.
                if (e.KeyModifiers.HasFlag(KeyModifiers.Control) && e.Key == Key.Enter)
                {
                    ViewModel.Expression.Value = ExpressionText.Text;
                    e.Handled = true;

                    Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        ViewModel.OnOk(this.FindParent<Window>());
                    }, Avalonia.Threading.DispatcherPriority.Render);

                    return;
                }

                if (e.KeyModifiers.HasFlag(KeyModifiers.Control) && e.Key == Key.Space)
                {
                    GetIntellisense(true);
                    e.Handled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Closes the error tooltip, forgets the last marked text, removes every marker (the
        /// predicate accepts all), then calls Stop and Start so the 2-second interval counts from
        /// zero.
        /// </summary>
        private void ClearTextMarkerService()
        {
            try
            {
                if (Avalonia.Controls.ToolTip.GetIsOpen(this.ExpressionText))
                {
                    Avalonia.Controls.ToolTip.SetIsOpen(this.ExpressionText, false);
                }
                OldTextTextMarker = "";
                TextMarkerService.RemoveAll((m) => { return true; });
                TimerPSParserValidate.Stop();
                TimerPSParserValidate.Start();
            }
            catch { }
        }

        /// <summary>
        /// Stopping first makes the timer fire once per restart. The editor text is read on the UI
        /// thread because this handler runs on a pool thread.
        /// </summary>
        private void TimerPSParserValidate_Elapsed(object sender, ElapsedEventArgs e)
        {
            TimerPSParserValidate.Stop();

            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                PSParserValidate(ExpressionText.Text);
            }, Avalonia.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// Nothing is validated while the ExpressionIntelliSense setting is off. Reset must run
        /// before Refactoring, because ConvertStart later maps offsets in the rewritten text back
        /// to the text the user sees.
        /// </summary>
        private void PSParserValidate(string text)
        {
            try
            {
                if (!Settings.Instance.ExpressionIntelliSense)
                {
                    return;
                }
                cRefactoringExpression.Reset();

                Collection<PSParseError> errors = null;
                System.Management.Automation.PSParser.Tokenize(cRefactoringExpression.Refactoring(text), out errors);

                // When there are no errors, nothing is left to do, since the markers were already
                // cleared when the text changed.
                if (errors.Count == 0)
                {
                    return;
                }

                if (OldTextTextMarker == text)
                {
                    return;
                }
                OldTextTextMarker = text;

                string message = "";
                foreach (var err in errors)
                {
                    int start = err.Token.Start;

                    start = cRefactoringExpression.ConvertStart(start);

                    // Zero-length tokens are widened to 1 so the squiggle is visible.
                    int l = err.Token.Length;
                    if (l == 0)
                    {
                        l = 1;
                    }

                    // Keeps the marker inside the text. Example: with a text length of 10, an
                    // error at 10 with length 1 gives 11 >= 10, so start becomes 9 and the last
                    // character is underlined.
                    if (start + l >= text.Length)
                    {
                        start = text.Length - l;
                    }

                    // The tooltip shows only the first error's message, though every error gets
                    // its own underline.
                    if (message.IsEmpty())
                    {
                        message = err.Message;
                    }

                    var textMarker = TextMarkerService.Create(start, l);
                    textMarker.MarkerTypes = TextMarkerTypes.SquigglyUnderline;
                    textMarker.MarkerColor = Avalonia.Media.Colors.Red;
                }

                // The tooltip is placed next to the caret's rectangle, offset by its right and
                // bottom edges.
                var caretRect = ExpressionText.TextArea.Caret.CalculateCaretRectangle();
                Avalonia.Controls.ToolTip.SetPlacement(this.ExpressionText, Avalonia.Controls.PlacementMode.LeftEdgeAlignedTop);
                Avalonia.Controls.ToolTip.SetHorizontalOffset(this.ExpressionText, caretRect.Right);
                Avalonia.Controls.ToolTip.SetVerticalOffset(this.ExpressionText, caretRect.Bottom);
                Avalonia.Controls.ToolTip.SetTip(this.ExpressionText, message);
                Avalonia.Controls.ToolTip.SetIsOpen(this.ExpressionText, true);
            }
            catch { }
        }

        /// <summary>
        /// Syncs the view model, then sends the trimmed text up to the caret; for "$a.Name" with
        /// the caret after "$a.", it sends "$a.". Empty or whitespace-only text sends nothing. The
        /// results arrive later through OnSetIntellisense.
        /// </summary>
        private void GetIntellisense(bool classEnable)
        {
            try
            {
                ViewModel_OnGetText(null, null);

                string text = ExpressionText.Text.Substring(0, ExpressionText.CaretOffset).Trim();

                if (string.IsNullOrEmpty(text))
                {
                    return;
                }
                ViewModel.GetIntellisense(text, classEnable);
            }
            catch { }
        }

        /// <summary>
        /// Setting -1 and then the old index forces SelectionChanged even when the index is
        /// unchanged, which runs the filtering again.
        /// </summary>
        private void ExpressionView_NeedUpdate(object sender, EventArgs e)
        {
            var index = Categories.SelectedIndex;
            Categories.SelectedIndex = -1;
            Categories.SelectedIndex = index;
        }

        /// <summary>
        /// The flag stays set while the filter box is cleared, so the filter runs once here with
        /// the new category; finally resets it even after an exception.
        /// </summary>
        private void Categories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            blockFilterCategories = true;
            try
            {
                // the list's first selection comes while the view is still loading, before its
                // named parts are set
                textHelp.IsVisible = true;
                FilterCategories.Text = "";
                ViewModel?.FilterCurrentElements(this.Categories.SelectedItem, FilterCategories.Text);
            }
            catch { }
            finally
            {
                blockFilterCategories = false;
            }
        }

        private void FilterCategories_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (blockFilterCategories)
            {
                return;
            }
            ViewModel?.FilterCurrentElements(this.Categories.SelectedItem, FilterCategories.Text);
        }

        /// <summary>
        /// Copy and Cut are enabled only when there is a selection, and both paste items only when
        /// the clipboard holds text.
        /// </summary>
        private async void CxmOpened(object sender, RoutedEventArgs e)
        {
            if (ExpressionText.SelectedText == "")
            {
                cxmItemCopy.IsEnabled = cxmItemCut.IsEnabled = false;
            }
            else
            {
                cxmItemCopy.IsEnabled = cxmItemCut.IsEnabled = true;
            }

            if ((await Clipboard.Get().GetTextAsync()).IsNotEmpty())
            {
                cxmItemPaste.IsEnabled = true;
                cxmItemPasteWithEscaping.IsEnabled = true;
            }
            else
            {
                cxmItemPaste.IsEnabled = false;
                cxmItemPasteWithEscaping.IsEnabled = false;
            }
        }

        private void ClickPaste(object sender, Avalonia.Interactivity.RoutedEventArgs args)
        {
            ExpressionText.Paste();
        }

        private void ClickCopy(object sender, Avalonia.Interactivity.RoutedEventArgs args)
        {
            ExpressionText.Copy();
        }

        private void ClickCut(object sender, Avalonia.Interactivity.RoutedEventArgs args)
        {
            ExpressionText.Cut();
        }

        private void ClickSelectAll(object sender, Avalonia.Interactivity.RoutedEventArgs args)
        {
            ExpressionText.SelectAll();
        }

        private void ClickClear(object sender, Avalonia.Interactivity.RoutedEventArgs args)
        {
            ExpressionText.Clear();
        }

        /// <summary>
        /// Inserts the first chosen folder's path in double quotes, so paths with spaces stay one
        /// PowerShell argument. Cancelling returns an empty list and inserts nothing.
        /// </summary>
        private async void ClickSelectFolder(object sender, Avalonia.Interactivity.RoutedEventArgs args)
        {
            try
            {
                var selectedPath = await App.ThisMainWindow.StorageProvider.OpenFolderPickerAsync(new Avalonia.Platform.Storage.FolderPickerOpenOptions());

                if (selectedPath.Count == 0)
                {
                    return;
                }

                var path = selectedPath[0].GetPath();
                ViewModel_OnInsertText(this, "\"" + path + "\"");
            }
            catch { }
        }

        private async void ClickSelectFile(object sender, Avalonia.Interactivity.RoutedEventArgs args)
        {
            try
            {
                var StorageProvider = App.ThisMainWindow.StorageProvider;

                // Allows a single file of any type, starting in the previously used directory.
                var Options = new Avalonia.Platform.Storage.FilePickerOpenOptions
                {
                    Title = Languages.Properties.Resources.Open,
                    AllowMultiple = false,
                    SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
                    FileTypeFilter = new Avalonia.Platform.Storage.FilePickerFileType[]{
                            new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.AllFiles + " (*.*)")
                            {
                                Patterns = new string[]{ "*.*" },
                                MimeTypes = new string[]{ "*/*" }
                            }
                        }
                };

                var files = await StorageProvider.OpenFilePickerAsync(Options);

                if (files.Count == 0)
                {
                    return;
                }

                var path = files[0].GetPath();
                ViewModel_OnInsertText(this, "\"" + path + "\"");
            }
            catch { }
        }

        /// <summary>
        /// Escapes the clipboard text before inserting, so it stays literal inside a PowerShell
        /// double-quoted string.
        /// </summary>
        private async void ClickPasteWithEscaping(object sender, Avalonia.Interactivity.RoutedEventArgs args)
        {
            try
            {
                var text = await Clipboard.Get().GetTextAsync();

                if (text.IsNotEmpty())
                {
                    var t = text;
                    t = EscapeText(t);
                    ViewModel_OnInsertText(null, t);
                }
            }
            catch { }
        }

        /// <summary>
        /// Backtick is PowerShell's escape character; prefixing '"' and '$' stops them from ending
        /// the string or starting a variable.
        /// </summary>
        private string EscapeText(string text)
        {
            if (text.IsEmpty())
            {
                return text;
            }
            text = EscapeSymbol(text, '"', '`');
            text = EscapeSymbol(text, '$', '`');
            return text;
        }

        /// <summary>
        /// Puts v2 before each v1 that is not already preceded by v2, and moves past the inserted
        /// pair. Example: a"b finds '"' at 1, inserts '`' to get a`"b, then searches from 3 and
        /// stops. In `"x the '"' is already escaped, so i only advances by one.
        /// </summary>
        private string EscapeSymbol(string text, char v1, char v2)
        {
            for (int i = text.IndexOf(v1); i >= 0 && i < text.Length; i = text.IndexOf(v1, i))
            {
                if (i == 0)
                {
                    text = text.Insert(0, v2.ToString());
                    i += 2;
                }
                else if (text[i - 1] != v2)
                {
                    text = text.Insert(i, v2.ToString());
                    i += 2;
                }
                else
                {
                    i++;
                }
            }
            return text;
        }

        private void textFilterVariables_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel?.FilterVariables(textFilterVariables.Text);
        }

        /// <summary>
        /// A double-tapped variable is inserted with the "$" prefix PowerShell uses for variable
        /// references.
        /// </summary>
        private void dataFilterVariables_MouseDoubleClick(object sender, Avalonia.Input.TappedEventArgs e)
        {
            try
            {
                if (!(dataFilterVariables.SelectedItem is VariableItem vi))
                {
                    return;
                }
                ViewModel_OnInsertText(this, "$" + vi.Name);
            }
            catch { }
        }

        private void Elements_DoubleTapped(object sender, Avalonia.Input.TappedEventArgs e)
        {
            try
            {
                var el = Elements.SelectedItem as Element;
                if (el == null)
                {
                    return;
                }
                // For projects where IsProjectVersion100 is set, the ShowAllVariables entry is a
                // command, not text: it asks the view model to re-add the quick-insert variables
                // instead of inserting its name.
                if (App.MainModel.IsProjectVersion100 && el.Name == Languages.Properties.Resources.ShowAllVariables)
                {
                    Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        ViewModel.ReAddQuickInsertVariables();
                    });
                    return;
                }

                ViewModel_OnInsertText(this, el.Name);
            }
            catch { }
        }

        /// <summary>
        /// Returns fileName unchanged when useFullPath is set. Otherwise it strips a leading
        /// project-folder prefix (case-insensitive, trailing backslashes trimmed) and any leading
        /// backslashes. Example: a folder "C:\Proj\" and "c:\proj\data\a.txt" give "data\a.txt". If
        /// anything throws, the input comes back unchanged.
        /// </summary>
        private string GetRelativePath(string fileName, bool useFullPath)
        {
            try
            {
                if (useFullPath)
                {
                    return fileName;
                }

                string prefix = App.MainModel.Project.Instance.ThisPath.FullName;
                prefix = prefix.TrimEnd('\\');

                if (fileName.IndexOf(prefix, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    fileName = fileName.Substring(prefix.Length);
                    fileName = fileName.TrimStart('\\');
                }

                return fileName;
            }
            catch
            {
                return fileName;
            }
        }

        /// <summary>
        /// The help text is shown only while no element is selected.
        /// </summary>
        private void Elements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.textHelp.IsVisible = this.Elements.SelectedItem == null;
        }
    }
}
