/*
 * Debounces the toolbox search box and forwards its text to the shared toolbox model. Each text
 * change restarts a one-second timer. When the timer fires, the trimmed text is sent only if it
 * differs from the last search, and text under three characters is blanked first. On first load
 * the control binds to the model and subscribes to its search-text event, whose writes re-enter
 * the same path. Double-taps add items to the canvas.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using System;

namespace DiagramDesigner.Views;

public partial class ToolboxView : UserControl
{
    DispatcherTimer TextChangedTimer;
    string LastTextBoxText = "";
    /// <summary>
    /// Keeps repeated Loaded events from adding a second subscription and a second timer.
    /// </summary>
    bool IsFirstLoad = true;

    public ToolboxView()
    {
        InitializeComponent();
        if (Avalonia.Controls.Design.IsDesignMode)
            return;

        Loaded += ToolboxView_Loaded;
    }

    private void ToolboxView_Loaded(object? sender, RoutedEventArgs e)
    {
        if (IsFirstLoad)
        {
            DataContext = App.MainModel.Toolbox;
            if (App.MainModel.Toolbox == null)
                return;

            App.MainModel.Toolbox.SetSearchText += ThisModel_SetSearchText;

            TextChangedTimer = new DispatcherTimer();
            TextChangedTimer.Tick += TextChangedTimer_Tick;
            TextChangedTimer.Interval = TimeSpan.FromMilliseconds(1000);
            IsFirstLoad = false;
        }
    }

    private void ThisModel_SetSearchText(object? sender, string e)
    {
        // Clearing the box first makes it raise a change even when the new text equals the old.
        text_SearchBlocks.Text = "";
        text_SearchBlocks.Text = e;
    }

    private void TextChangedTimer_Tick(object? sender, EventArgs e)
    {
        TextChangedTimer.Stop();
        string SearchString = text_SearchBlocks.Text.Trim();
        // For example, "ab" becomes empty, so the search runs as if the box were cleared.
        if (SearchString.Length < 3)
            SearchString = "";

        if (LastTextBoxText != SearchString)
        {
            LastTextBoxText = SearchString;
            App.MainModel.Toolbox.GetAllToolBoxes(SearchString);
            if (SearchString.Length > 0)
                scrollBlocks.ScrollToHome();
        }
    }

    private void text_SearchBlocks_TextChanged(object? sender, TextChangedEventArgs e)
    {
        // Stopping first resets the interval, so the single tick comes one second after the last
        // keystroke.
        TextChangedTimer.Stop();
        TextChangedTimer.Start();
    }

    private void ToolboxItem_DoubleTapped(object? sender, Avalonia.Input.TappedEventArgs e)
    {
        if (sender is DiagramDesigner.Functionality.ToolboxItem ToolboxItem)
            if (ToolboxItem.Content is ToolboxDesigner.Core.ToolboxItemSettings ToolboxItemSettings)
                App.MainModel.AddItemToCanvas(ToolboxItemSettings);
    }

    private void MyBlocks_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (sender is Button button)
                if (button.DataContext is ToolboxDesigner.Core.ToolboxSettings toolbox)
                    App.MainModel.Toolbox.OnMyBlockEdit(toolbox.FileName);
        }
        catch
        { }
    }
}
