/*
 * Main window code-behind. It restores saved window bounds and main-grid column widths from
 * Settings when constructed, applies the position in OnOpened, and writes the state back in
 * OnClosing before passing shutdown to the view model's save step. It connects the property grid,
 * the designer tab control and the bottom panel (log, variables, console) to the shared
 * App.MainModel. The panel is switched by three Select*View methods that set PanelViewIndex to 0,
 * 1 or 2 and toggle the matching toolbar buttons. Variable toolbar buttons forward to the current
 * tab's Content, except on the welcome tab.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using DiagramDesigner.Infrastructure;
using DiagramProperty = DiagramDesigner.Models.DiagramProperty;
using Globals = DiagramDesigner.Models.Globals;

namespace DiagramDesigner;

public partial class MainWindow : Window
{
    public bool IsNeedOnClosing;
    /// <summary>
    /// Lets MainWindow_Activated call App.StopSherpaLoader only on the first activation.
    /// </summary>
    private bool IsFirstActivated = true;
    /// <summary>
    /// Position worked out in the constructor from saved settings and kept here until OnOpened
    /// applies it.
    /// </summary>
    private PixelPoint newPosition;
    static Action<Object> all;

    public MainWindow()
    {
        AddResources();
        InitializeComponent();
        BuildDiagramDataGridColumns();
        // In the designer preview the controls are built, but no view model, settings or event
        // handlers are attached.
        if (Design.IsDesignMode)
            return;
        try
        {
            DataContext = new DiagramDesigner.ViewModels.HomeViewModel();
            // Only the first window registers its tab control in the App-wide static, so a later
            // instance does not replace it.
            if (App.DesignersTabControl == null)
            {
                App.DesignersTabControl = DesignersTabControl;
            }

            Loaded += MainWindow_Loaded;
            Activated += MainWindow_Activated;
            gridDesigner.SizeChanged += gridDesigner_SizeChanged;
            ItemPropertyGrid.PropertyValueChanged += ItemPropertyGrid_PropertyValueChanged;

            var settings = Settings.Instance;
            Rect rect = new(settings.WindowPosition.X, settings.WindowPosition.Y, settings.WindowPosition.Width, settings.WindowPosition.Height);
            // The saved rectangle is clamped to the primary screen before use, so a stale size or
            // position from another monitor setup still shows the window.
            rect = CorrectRect(rect);
            newPosition = new((int)rect.Left, (int)rect.Top);
            WindowState = settings.WindowState;
            try
            {
                // The setting holds one GridLength string per column, separated by spaces. For
                // example, "250 * 300" sets columns 0, 1 and 2. An extra entry or a bad string
                // throws, and the inner catch keeps the widths already applied.
                if (Settings.Instance.MainColumnDefinitions.IsNotEmpty())
                {
                    var colDefs = Settings.Instance.MainColumnDefinitions.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < colDefs.Length; i++)
                    {
                        maingrid.ColumnDefinitions[i].Width = Avalonia.Controls.GridLength.Parse(colDefs[i]);
                    }
                }
            }
            catch (Exception ex1)
            {
                App.cLog.Write(ex1);
            }

            Width = rect.Width;
            Height = rect.Height;

            try
            {
                // The log view is the starting panel. The model can later switch panels by raising
                // SelectCenterDownPanel with an index.
                SelectLogView();
                App.MainModel.SelectCenterDownPanel += MainModel_SelectCenterDownPanel;
            }
            catch (Exception ex2)
            {
                App.cLog.Write(ex2);
            }
        }
        catch (Exception ex)
        {
            App.cLog.Write(ex);
        }
    }

    private void ItemPropertyGrid_PropertyValueChanged(object? sender, Avalonia.PropertyGrid.Controls.PropertyValueChangedEventArgs e)
    {
        try
        {
            if (App.DesignersTabControl != null)
            {
                // Old and new values are compared as strings, so an edit whose text does not
                // change adds no undo entry. Undo is pushed before the designer item is updated,
                // so the entry holds the state before the edit.
                if ($"{e.NewValue}" != $"{e.OldValue}")
                {
                    var item = App.DesignersTabControl.SelectedContent as DiagramDesigner.Models.TabItem;
                    item.Content.PushToUndoList();
                    item.Content.UpdateSelectedDesignerItem();
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Fits the status bar to the designer width. The fixed controls plus the project label are
    /// summed first; if they do not fit, the label and version combo are both hidden. Otherwise the
    /// combo's width is added and checked on its own. Example: parent 800 and a sum of 700 show the
    /// label; adding a 150-wide combo gives 850, so the combo alone is hidden.
    /// </summary>
    private void gridDesigner_SizeChanged(object? sender, SizeChangedEventArgs e)
    {
        try
        {
            double parentlength = gridDesigner.ActualWidth();
            double childlength = 0;
            childlength += butLogViewShow.ActualWidth();
            childlength += butVariableViewShow.ActualWidth();
            childlength += butConsoleViewShow.ActualWidth();
            childlength += butShowDescription.ActualWidth();
            childlength += labelDiagramZoomText.ActualWidth();
            childlength += sliderZoom.ActualWidth();
            childlength += labelStatProject.ActualWidth();

            if (childlength >= parentlength)
            {
                labelStatProject.IsVisible = false;
                comboProjectVersion.IsVisible = false;
                return;
            }
            else
            {
                labelStatProject.IsVisible = true;
                comboProjectVersion.IsVisible = true;
            }

            childlength += comboProjectVersion.ActualWidth();
            if (childlength >= parentlength)
            {
                comboProjectVersion.IsVisible = false;
                return;
            }
            else
            {
                comboProjectVersion.IsVisible = true;
            }
        }
        catch
        {
        }
    }

    private void MainModel_SelectCenterDownPanel(object? sender, int e)
    {
        try
        {
            // The indices match the PanelViewIndex values set by the Select*View methods. Null
            // sender and args are passed because those click handlers do not read them.
            if (e == 0) butLogViewShow_Click(null, null);
            if (e == 1) butVariableViewShow_Click(null, null);
            if (e == 2) butConsoleViewShow_Click(null, null);
        }
        catch
        {
        }
    }

    protected override void OnOpened(EventArgs e)
    {
        if (Design.IsDesignMode) { return; }
        // The position is set here, when the window opens, rather than in the constructor.
        Position = newPosition;
        base.OnOpened(e);
    }

    protected override void OnClosing(WindowClosingEventArgs e)
    {
        if (Design.IsDesignMode) { return; }
        try
        {
            var model = DataContext as ViewModels.HomeViewModel;
            // When IsNeedClosing is already set, the close goes ahead without saving settings
            // again.
            if (model.IsNeedClosing)
                return;
            try
            {
                // Width and Height are truncated to int to fit the stored rectangle.
                Settings.Instance.WindowPosition =new System.Drawing.Rectangle(Position.X, Position.Y, (int)Width, (int)Height);
                Settings.Instance.MainColumnDefinitions = maingrid.ColumnDefinitions.toString();
                Settings.Instance.WindowState = this.WindowState;
                Settings.Instance.LastTenProjects = model.LastTenProjects.ToArray();
                Settings.Instance.Save();
            }
            catch (Exception exSave)
            {
                App.cLog.Write(exSave);
            }
            // While IsNeedClosing is false the close is cancelled and passed to
            // SaveBeforeCloseApp. If the model is null, the outer catch swallows the error and the
            // close is not cancelled.
            if (!model.IsNeedClosing)
            {
                e.Cancel = true;
                model.SaveBeforeCloseApp();
            }
        }
        catch
        {
        }
    }

    private void MainWindow_Loaded(object? sender, RoutedEventArgs e)
    {
        // The window's property grid is published through App once, when the window first loads.
        if (App.ItemPropertyGrid == null)
        {
            App.ItemPropertyGrid = ItemPropertyGrid;
        }
        // Startup actions are queued on the UI dispatcher, so they run after this Loaded handler
        // returns.
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            App.MainModel.ProcessStartupActionsIfNeeded();
        });
    }

    private void MainWindow_Activated(object? sender, EventArgs e)
    {
        if (IsFirstActivated)
        {
            App.StopSherpaLoader();
            IsFirstActivated = false;
        }
    }

    /// <summary>
    /// Clamps a saved rectangle to the primary screen's working area. A width or height under a
    /// quarter of the area is replaced by the full size. The rectangle is then pushed left or up to
    /// fit. Example: working area 0,0,1920x1040 and saved 100,50,300x900. The width 300 is under
    /// 480, so it becomes 1920. Then 100+1920 exceeds 1920, so x becomes 0, giving 0,50,1920x900.
    /// Any exception, such as a missing primary screen, returns the input unchanged.
    /// </summary>
    private Rect CorrectRect(Rect oldrect)
    {
        try
        {
            Double newX = oldrect.X;
            Double newY = oldrect.Y;
            Double newWidth = oldrect.Width;
            Double newHeight = oldrect.Height;

            if (newWidth < Screens.Primary.WorkingArea.Width / 4) newWidth = Screens.Primary.WorkingArea.Width;
            if (newHeight < Screens.Primary.WorkingArea.Height / 4) newHeight = Screens.Primary.WorkingArea.Height;
            if (newX < Screens.Primary.WorkingArea.X) newX = Screens.Primary.WorkingArea.X;
            if (newY < Screens.Primary.WorkingArea.Y) newY = Screens.Primary.WorkingArea.Y;
            if (newX + newWidth > Screens.Primary.WorkingArea.Width) newX = Screens.Primary.WorkingArea.Width - newWidth;
            if (newY + newHeight > Screens.Primary.WorkingArea.Height) newY = Screens.Primary.WorkingArea.Height - newHeight;
            // If shifting left or up moved the origin more than 5 pixels past the area's edge, the
            // window is larger than the area, so it is pinned to the area's origin instead.
            if (newX < Screens.Primary.WorkingArea.X - 5) newX = Screens.Primary.WorkingArea.X;
            if (newY < Screens.Primary.WorkingArea.Y - 5) newY = Screens.Primary.WorkingArea.Y;
            return new Rect(newX, newY, newWidth, newHeight);
        }
        catch (Exception)
        {
            return oldrect;
        }
    }

    private void DesignersTabControl_SelectionChanged(object? sender, Avalonia.Controls.SelectionChangedEventArgs e)
    {
        try
        {
            // Only the first added item is used. Its navigation entry is recorded, and the tooltip
            // option follows the diagram tab's setting or is turned off for other tab kinds.
            if (e.AddedItems.Count > 0)
            {
                var tabitem = e.AddedItems[0] as DiagramDesigner.Models.TabItem;
                if (tabitem != null)
                {
                    App.MainModel.AddNavigation(tabitem);
                    try
                    {
                        if (tabitem.IsDiagram)
                        {
                            DiagramDesigner.App.MainModel.EnableAlwaysShowToolTip = tabitem.Content.AlwaysShowToolTip;
                        }
                        else
                        {
                            DiagramDesigner.App.MainModel.EnableAlwaysShowToolTip = false;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch
        {
        }
    }

    private void butclose_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            // Walks up the parents from the clicked element to the enclosing Avalonia TabItem.
            // That control's DataContext is the model tab to close.
            StyledElement source = (StyledElement)e.Source;
            while (source != null && !(source is TabItem))
            {
                source = source.GetParent();
            }

            if (source == null) return;
            object resource = (source as TabItem).DataContext;
            var thisTabItem = resource as DiagramDesigner.Models.TabItem;
            if (thisTabItem == null) return;
            // The close is queued at Background priority, so the click handling finishes before
            // the tab and its close button are removed.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                App.MainModel.CloseTabItem(thisTabItem, false);
            }, DispatcherPriority.Background);
        }
        catch
        {
        }
    }

    private void txtVariableFilter_TextChanged(object? sender, Avalonia.Controls.TextChangedEventArgs e)
    {
        // The filter is only applied while the variable panel is active. Leading '$' and
        // surrounding spaces are removed, so "$ count " becomes "count".
        if (App.MainModel.PanelViewIndex == 1)
        {
            App.MainModel.VariableViewModel.SetFilter(txtVariableFilter.Text.TrimStart('$').Trim());
        }
    }

    private void butLogViewShow_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            // The bottom panel is expanded before the view is chosen, so a button click always
            // shows the panel.
            if (!App.MainModel.LogExpanded)
            {
                App.MainModel.LogExpanded = true;
            }
            SelectLogView();
        }
        catch
        {
        }
    }

    private void butVariableViewShow_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (!App.MainModel.LogExpanded)
            {
                App.MainModel.LogExpanded = true;
            }
            SelectVariableView();
        }
        catch
        {
        }
    }

    public void butConsoleViewShow_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (!App.MainModel.LogExpanded)
            {
                App.MainModel.LogExpanded = true;
            }
            SelectConsoleView();
            // The console's command box gets focus when its view exists.
            App.MainModel.ConsoleViewModel.ThisView?.TextCommandFocus();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Each Select*View method sets every toolbar button's visibility, so switching panels never
    /// leaves buttons from the previous view showing.
    /// </summary>
    private void SelectLogView()
    {
        try
        {
            App.MainModel.PanelViewIndex = 0;
            butLogViewShow.IsChecked = true;
            butVariableViewShow.IsChecked = false;
            butConsoleViewShow.IsChecked = false;
            TabLogTrigger.SelectedIndex = 0;
            butClear.IsVisible = true;
            butSaveToFile.IsVisible = true;
            butCopyToClipboard.IsVisible = true;
            butOpenLogsFolder.IsVisible = true;
            butOpenProjectFolder.IsVisible = true;
            butReloadLocalConsole.IsVisible = false;
            panelVariableFilter.IsVisible = false;
        }
        catch
        {
        }
    }

    private void SelectVariableView()
    {
        try
        {
            App.MainModel.PanelViewIndex = 1;
            butLogViewShow.IsChecked = false;
            butVariableViewShow.IsChecked = true;
            butConsoleViewShow.IsChecked = false;
            TabLogTrigger.SelectedIndex = 1;
            butClear.IsVisible = true;
            butSaveToFile.IsVisible = false;
            butCopyToClipboard.IsVisible = true;
            butOpenLogsFolder.IsVisible = false;
            butOpenProjectFolder.IsVisible = false;
            butReloadLocalConsole.IsVisible = false;
            panelVariableFilter.IsVisible = true;
        }
        catch
        {
        }
    }

    private void SelectConsoleView()
    {
        try
        {
            App.MainModel.PanelViewIndex = 2;
            butLogViewShow.IsChecked = false;
            butVariableViewShow.IsChecked = false;
            butConsoleViewShow.IsChecked = true;
            TabLogTrigger.SelectedIndex = 2;
            butClear.IsVisible = true;
            butSaveToFile.IsVisible = false;
            butCopyToClipboard.IsVisible = false;
            butOpenLogsFolder.IsVisible = false;
            butOpenProjectFolder.IsVisible = false;
            butReloadLocalConsole.IsVisible = true;
            panelVariableFilter.IsVisible = false;
        }
        catch
        {
        }
    }

    private void sliderZoom_ValueChanged(object? sender, Avalonia.Controls.Primitives.RangeBaseValueChangedEventArgs e)
    {
        // A change from 0 is ignored, which skips the slider's first value assignment. Values from
        // 90 to 110 snap to 100, so 104 is stored as 100 and 111 stays 111.
        if (e.OldValue == 0) return;
        int newvalue = (int)e.NewValue;
        if (newvalue >= 90 && newvalue <= 110) newvalue = 100;

        Settings.Instance.DiagramZoom = newvalue;
    }

    private async void TextBox_CopyingToClipboard(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (e.Source is TextBox tb)
            {
                // All leading '$' are removed and exactly one is added, so "$$x" and "x" both copy
                // as "$x". Marking the event handled stops the default copy from overwriting this.
                var text = tb.Text.TrimStart('$');
                text = "$" + text;
                await this.Clipboard.SetTextAsync(text);
                e.Handled = true;
            }
        }
        catch
        {
        }
    }

    private async void TextBox_PastingFromClipboard(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            // Rewrites the clipboard text without leading '$'. The event is not marked handled.
            var text = await this.Clipboard.GetTextAsync();
            text = text.TrimStart('$');
            await this.Clipboard.SetTextAsync(text);
        }
        catch
        {
        }
    }

    private void butAddVar_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            // The welcome tab has no diagram content, so variable commands are ignored there. The
            // same guard appears in each variable toolbar handler below.
            if (App.MainModel.CurrentTabItem.IsWelcome) return;
            App.MainModel.CurrentTabItem.Content.OnAddPropertyCommand();
        }
        catch { }
    }

    private void butRemoveVar_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (App.MainModel.CurrentTabItem.IsWelcome) return;
            // Remove and copy act on every selected grid row, while move up and move down act only
            // on the current row.
            App.MainModel.CurrentTabItem.Content.OnRemovePropertyCommand(diagramDataGrid.SelectedItems);
        }
        catch { }
    }

    private void butCopyVar_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (App.MainModel.CurrentTabItem.IsWelcome) return;
            App.MainModel.CurrentTabItem.Content.OnCopyPropertyCommand(diagramDataGrid.SelectedItems);
        }
        catch { }
    }

    private void butPasteVar_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (App.MainModel.CurrentTabItem.IsWelcome) return;
            App.MainModel.CurrentTabItem.Content.OnPastePropertyCommand();
        }
        catch { }
    }

    private void butMoveUpVar_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (App.MainModel.CurrentTabItem.IsWelcome) return;
            App.MainModel.CurrentTabItem.Content.OnMoveUpPropertyCommand(diagramDataGrid.SelectedItem as DiagramProperty);
        }
        catch { }
    }

    private void butMoveDownVar_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            if (App.MainModel.CurrentTabItem.IsWelcome) return;
            App.MainModel.CurrentTabItem.Content.OnMoveDownPropertyCommand(diagramDataGrid.SelectedItem as DiagramProperty);
        }
        catch { }
    }

    private void butEditVar_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        try
        {
            // The edit button's DataContext is the row's DiagramProperty. In a running mode
            // ShowViewLog is tried first, and the property window opens only when that returns
            // false or no running mode is active.
            if (e.Source is not Button b) return;
            if (b.DataContext is not DiagramProperty variable) return;

            if ((Globals.Variables.IsCurrentModeInRunningModes && App.MainModel.CurrentTabItem.Content.ShowViewLog(variable))) { }
            else { new DiagramDesigner.Windows.PropertyWindow(variable).Show(); }
        }
        catch { }
    }

    internal void SetCursorDefault()
    {
        // The cursor reset is posted to the UI dispatcher, so SetCursorDefault can be called from
        // any thread.
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            Cursor = Cursor.Default;
        });
    }
}
