/*
 * Code-behind for a console panel made of a command text box, an output list and a popup of
 * suggestions. On its first load it takes its ConsoleViewModel from DataContext, gives the model a
 * reference back to the view, and watches the model's Items so that each change scrolls the output
 * list to its end. Keys in the text box copy its text into the model and then run the command, ask
 * for suggestions with Ctrl+Space, or swap in text returned by ListConsoleTexts. SetIntellisense
 * turns a string array into popup items, opens the popup at the caret and moves focus into it.
 * Choosing an item inserts its text at the caret and gives focus back to the text box.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using DiagramDesigner.ViewModels;
using System;
using System.Collections.Generic;
using Avalonia.Logging;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Controls.Presenters;
using Avalonia.VisualTree;

namespace DiagramDesigner.Views;

public partial class ConsoleView : UserControl
{
    /// <summary>
    /// Loaded fires each time the control is attached to the visual tree, so this flag keeps the
    /// subscription below from being added twice.
    /// </summary>
    private bool IsInternalLoaded = false;
    private ConsoleViewModel ThisModel = null!;
    /// <summary>
    /// Command text when the popup was last filled; the suggestion list returns to its top only
    /// when the text has changed since then.
    /// </summary>
    private string LastTextIntellisense = "";

    #region Inizializzazione...

    public ConsoleView()
    {
        InitializeComponent();
        // In the designer previewer the runtime wiring below is skipped.
        if (Avalonia.Controls.Design.IsDesignMode)
            return;

        Loaded += ConsoleView_Loaded;
        // The list handles Enter itself, so its key handler also takes the handled keys.
        lstMethodsSelection.AddHandler(KeyDownEvent, lstMethodsSelection_KeyDown, RoutingStrategies.Bubble, true);
    }

    private void ConsoleView_Loaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        if (IsInternalLoaded == true)
            return;

        IsInternalLoaded = true;
        try
        {
            // If DataContext is not a ConsoleViewModel, ThisModel is null and the next line
            // throws; the empty catch swallows it and leaves Items unwatched.
            ThisModel = this.DataContext as ConsoleViewModel;
            ThisModel.ThisView = this;

            ThisModel.Items.CollectionChanged += Items_CollectionChanged;
        }
        catch
        {
        }
    }
    private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Any kind of change, including add, remove or reset, scrolls to the bottom so the latest
        // output stays in view.
        ListBoxScroll(ListItems, true);
    }
    private void ListBoxScroll(ListBox listItems, bool isBottom)
    {
        try
        {
            // This assumes the template's first child is a Border that holds the ScrollViewer;
            // with any other template a cast yields null, the exception is swallowed, and nothing
            // scrolls.
            if (listItems.GetChildrenCount() > 0)
            {
                var boder = listItems.GetChild(0) as Border;
                var viewer = boder.GetChild(0) as ScrollViewer;
                if (isBottom == true)
                    viewer.ScrollToEnd();
                else
                    viewer.ScrollToHome();
            }
        }
        catch
        {
        }
    }

    internal void TextCommandFocus()
    {
        try
        {
            // Queued on the UI thread rather than run at once, so the caret goes to the end of the
            // text and focus is set after pending work.
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                textCommand.CaretIndex = textCommand.Text.Length;
                textCommand.Focus(NavigationMethod.Directional);
            }, DispatcherPriority.Render);
        }
        catch
        {
        }
    }
    #endregion

    #region Intellisense...

    internal void SetIntellisense(string[] e)
    {
        try
        {
            var icons = ToIntellisenseItems(e);
            // When no items come back, for example from empty input or input with only markers,
            // the popup is left as it was.
            if (icons.Count == 0)
                return;

                    // The popup opens at the caret: the presenter's caret rectangle, in the text box's
                    // coordinates.
                    var presenter = textCommand.FindDescendantOfType<TextPresenter>();
                    var caretAt = presenter?.TranslatePoint(presenter.CursorRectangle.Position, textCommand);
                    var rTarget = caretAt == null ? MyRect.Empty : (MyRect)new Rect(caretAt.Value, presenter.CursorRectangle.Size);
            // If the caret position cannot be found, the popup does not open.
            if (rTarget.IsEmpty)
            return;

                    popupLinqMethods.PlacementTarget = textCommand;
                    popupLinqMethods.PlacementRect = (Rect)rTarget;
            popupLinqMethods.IsOpen = true;
                    lstMethodsSelection.ItemsSource = icons;
                    // Selecting index 0 makes the first suggestion the one that Enter commits.
                    lstMethodsSelection.SelectedIndex = 0;
            lstMethodsSelection.Focus();
            // The list itself takes no focus: its first item does, once a layout pass has realized it.
            lstMethodsSelection.UpdateLayout();
            var item = (lstMethodsSelection.ContainerFromIndex(0) as ListBoxItem);
            if (item != null)
            {
                item.Focus();
            }
            // Refilling with unchanged text keeps the scroll position; new text scrolls the list
            // back to its first item.
            if (LastTextIntellisense != textCommand.Text)
            {
                LastTextIntellisense = textCommand.Text;
                ListBoxScroll(lstMethodsSelection, false);
            }
        }
        catch
        {
        }
    }

    private List<ConsoleIntellisenseItem> ToIntellisenseItems(string[] e)
    {
        var res = new List<ConsoleIntellisenseItem>();
        try
        {
            // Lines before any marker get the property icon, "---" switches later lines to the
            // method icon and "{{Classes}}" switches them to the class icon, and the markers
            // themselves make no item. For example, ["Count|int", "---", "Where|filter"] gives
            // Count with the property image and description "int", then Where with the method
            // image.
            var img = App.cThemeManager.ImgProperty;
            foreach (var line in e)
            {
                if (line == "---")
                {
                    img = App.cThemeManager.ImgMethod;
                    continue;
                }
                else if (line == "{{Classes}}")
                {
                    img = App.cThemeManager.ImgClass;
                    continue;
                }
                // RemoveEmptyEntries means "|desc" yields only ["desc"], so desc becomes the Text,
                // and an empty line makes no item; fields after the second are ignored.
                var items = line.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length == 0)
                    continue;

                var item = new ConsoleIntellisenseItem
                {
                    Text = items[0],
                    Image = img
                };
                if (items.Length >= 2)
                    item.Description = items[1];

                res.Add(item);
            }
        }
        catch
        {
        }
        // If an exception stops the loop partway, the items built so far are still returned.
        return res;
    }

    private void lstMethodsSelection_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.Key == Key.Enter)
            {
                PopupSelectionCompleted();
            }
            else if (e.Key == Key.Escape)
            {
                // Escape closes the popup and leaves the command text unchanged.
                popupLinqMethods.IsOpen = false;
            }
        }
        catch
        {
        }
    }
    private void PopupSelectionCompleted()
    {
        try
        {
            popupLinqMethods.IsOpen = false;
            // The inserted text is whatever the selected item's ToString returns; with nothing
            // selected this line throws, so the popup stays closed and the text is unchanged.
            var newText = lstMethodsSelection.SelectedItem.ToString();
            var oldPos = textCommand.CaretIndex;

            // Insertion happens at the caret, and nothing already typed is replaced.
            textCommand.Text = textCommand.Text.Insert(oldPos, newText);
            // The caret moves past the inserted text, so a caret at 4 with a 5-character insert
            // ends at 9.
            textCommand.CaretIndex = oldPos + newText.Length;
                textCommand.Focus();
        }
        catch
        {
        }
    }
    private void lstMethodsSelection_MouseDoubleClick(object sender, TappedEventArgs e)
    {
        PopupSelectionCompleted();
    }
    #endregion

    #region Comando...
    private void textCommand_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        try
        {
            // A box taller than twice its MinHeight counts as multi-line mode: Enter then adds new
            // lines, and running a command needs Ctrl+Enter, as textCommand_KeyDown checks.
            if (textCommand.ActualHeight() > textCommand.MinHeight * 2)
            {
                textCommand.VerticalContentAlignment = VerticalAlignment.Top;
                textCommand.AcceptsReturn = true;
                textCommand.BorderBrush = Brushes.Black;
            }
            else
            {
                textCommand.VerticalContentAlignment = VerticalAlignment.Center;
                textCommand.AcceptsReturn = false;
                textCommand.BorderBrush = Brushes.LightGray;
            }
        }
        catch
        {
        }
    }

    private void textCommand_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // AcceptsReturn also serves as the mode flag, and textCommand_SizeChanged sets it.
            if (textCommand.AcceptsReturn == true)
            {
                // Only Control alone qualifies, so Ctrl+Shift+Enter does not run. Plain Enter is
                // left unhandled so the text box inserts a line break.
                if (e.Key == Key.Enter && e.KeyModifiers == KeyModifiers.Control)
                {
                    // The text is copied into the model first, because the command is run from
                    // TextCommand.
                    ThisModel.TextCommand = textCommand.Text;
                    ThisModel.OnButExecuteCommand();
                    e.Handled = true;
                }
            }
            else
            {
                if (e.Key == Key.Enter)
                {
                    ThisModel.TextCommand = textCommand.Text;
                    ThisModel.OnButExecuteCommand();
                    e.Handled = true;
                }
                else if (e.Key == Key.Up)
                {
                    // A null result leaves the text as it is, but the key is still marked handled,
                    // so the caret does not move.
                    var res = ThisModel.ListConsoleTexts.GetUp();
                    if (res != null)
                    {
                        textCommand.Text = res;
                        textCommand.CaretIndex = textCommand.Text.Length;
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.Down)
                {
                    var res = ThisModel.ListConsoleTexts.GetDown();
                    if (res != null)
                    {
                        textCommand.Text = res;
                        textCommand.CaretIndex = textCommand.Text.Length;
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.Space && e.KeyModifiers == KeyModifiers.Control)
                {
                    // The current text is copied first so the model can build suggestions from it.
                    ThisModel.TextCommand = textCommand.Text;
                    ThisModel.GetIntellisense();
                    e.Handled = true;
                }
            }
        }
        catch
        {
        }
    }
    #endregion
}
