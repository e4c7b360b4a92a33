using System.Diagnostics;
using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Avalonia.VisualTree;
using SkiaSharp;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;
using PG = PatternGenerator;

namespace Program.Tests.PatternGenerator;

/// <summary>
/// The pattern editor's jobs, done in its main window (headless) as the program joins it: Main's
/// start-up statics, then the window's own handlers. File dialogs are not shown headless, so the
/// tests call what the dialogs hand their file to (OpenSource, OpenPattern, SavePattern). Its
/// settings and log go to a data folder of each test's own (DataRoot), so they run in that
/// collection, alone.
/// </summary>
[Collection("MainHelpers.Paths")]
public class PatternGeneratorTests
{
    private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    private static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "pattern-generator-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A page the test makes: a title and three "label: value" lines, in pixels of a 1240x1754 page;
    /// ruled, a table below them (x 100..1100, y 650..1050: 3 columns, a caption and 3 rows).</summary>
    private static string MakePage(string dir, string title = "INVOICE", bool ruled = false)
    {
        string file = Path.Combine(dir, "page.png");
        using var bitmap = new SKBitmap(1240, 1754);
        using var canvas = new SKCanvas(bitmap);
        canvas.Clear(SKColors.White);
        using var paint = new SKPaint { Color = SKColors.Black, IsAntialias = true };
        using var big = new SKFont(SKTypeface.FromFamilyName("DejaVu Sans"), 48);
        using var font = new SKFont(SKTypeface.FromFamilyName("DejaVu Sans"), 36);
        canvas.DrawText(title, 100, 200, big, paint);
        canvas.DrawText("Number: 12345", 100, 350, font, paint);
        canvas.DrawText("Date: 01.02.2024", 100, 450, font, paint);
        canvas.DrawText("Total: 987.65", 100, 550, font, paint);
        if (ruled)
        {
            using var pen = new SKPaint { Color = SKColors.Black, StrokeWidth = 3, Style = SKPaintStyle.Stroke };
            canvas.DrawRect(100, 650, 1000, 400, pen);
            for (int i = 1; i < 4; i++) canvas.DrawLine(100, 650 + i * 100, 1100, 650 + i * 100, pen);
            canvas.DrawLine(400, 650, 400, 1050, pen);
            canvas.DrawLine(700, 650, 700, 1050, pen);
            string[] cells = { "Item", "Qty", "Price", "Apple", "3", "1.50", "Pear", "5", "2.25", "Plum", "7", "0.80" };
            for (int i = 0; i < cells.Length; i++)
                canvas.DrawText(cells[i], 130 + i % 3 * 300, 715 + i / 3 * 100, font, paint);
        }
        using var data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
        File.WriteAllBytes(file, data.ToArray());
        return file;
    }

    private static string MakePdf(string dir, int pages)
    {
        var builder = new PdfDocumentBuilder();
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        for (int i = 1; i <= pages; i++)
            builder.AddPage(PageSize.A4).AddText($"Page {i}", 24, new UglyToad.PdfPig.Core.PdfPoint(60, 700), font);
        string file = Path.Combine(dir, "document.pdf");
        File.WriteAllBytes(file, builder.Build());
        return file;
    }

    /// <summary>What Program.Main does before the window, then the window with its deferred start.</summary>
    private static PG.MainWindow Start(string ini = "[Main]\nTextZoom = 100%\n")
    {
        Directory.CreateDirectory(MainHelpers.Paths.PathPatternGenerator);
        File.WriteAllText(Path.Combine(MainHelpers.Paths.PathPatternGenerator, "setting.ini"), ini);
        PG.Program.cLog = MegaLogger.Logger.InitializeDates(MainHelpers.Paths.PathPatternGenerator, "", 20000000, 7);
        PG.Program.cSetting = new PG.ClassSetting();
        PG.Program.cSetting.LoadSetting();
        PG.Program.cPattern = new PG.ClassPattern();
        OCRModules.Program.Initialize();
        var window = new PG.MainWindow { Width = 1600, Height = 900 };
        PG.App.ThisMainWindow = window;
        window.Show();
        // the window's deferred start (a 10 ms DispatcherTimer set on Loaded) is run here at once,
        // unless it has just fired (it stops itself): headless timers do not fire dependably
        Pump(() => typeof(PG.MainWindow).GetField("timer_initialize", Any).GetValue(window) != null);
        var timer = (DispatcherTimer)typeof(PG.MainWindow).GetField("timer_initialize", Any).GetValue(window);
        if (timer.IsEnabled)
        {
            timer.Stop();
            Call(window, "timer_initialize_Tick", null, EventArgs.Empty);
        }
        Pump(() => window.cEditSettings.Data != null);
        return window;
    }

    private static void Pump(Func<bool> until, int timeoutMs = 60000, Func<string> state = null)
    {
        var watch = Stopwatch.StartNew();
        while (!until() && watch.ElapsedMilliseconds < timeoutMs)
        {
            Dispatcher.UIThread.RunJobs();
            Thread.Sleep(10);
        }
        Dispatcher.UIThread.RunJobs();
        Assert.True(until(), "timed out " + (state ?? State).Invoke());
    }

    private static string State()
    {
        var p = PG.Program.cPattern;
        return $"status={p?.Status} label=[{(PG.App.ThisMainWindow?.status_label.Text)}] page={p?.FileSource.CurrentPageIndex}/{p?.FileSource.PagesCount} image={p?.RP.ImageSource != null} file={p?.FilePattern} owned={PG.App.ThisMainWindow?.OwnedWindows.Count}";
    }

    private static void Wait(int ms)
    {
        var watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < ms) { Dispatcher.UIThread.RunJobs(); Thread.Sleep(10); }
    }

    private static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);

    private static void Click(Control control)
    {
        if (control is Button { Command: not null } button)
        {
            button.Command.Execute(button.CommandParameter);
            Dispatcher.UIThread.RunJobs();
            return;
        }
        control.RaiseEvent(new RoutedEventArgs(control is MenuItem ? MenuItem.ClickEvent : control is SplitButton ? SplitButton.ClickEvent : Button.ClickEvent));
        Dispatcher.UIThread.RunJobs();
    }

    /// <summary>Where a point of the page (in image pixels) lies in the window: the screen's own
    /// mapping of the pointer (page position, scroll offsets, zoom), turned round.</summary>
    private static Point OnPage(PG.MainWindow w, double x, double y)
    {
        object Get(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);
        var s = w.cScreen;
        var page = (MyShapes.MyRect)Get(Get(s, "Page"), "Rect");
        object h = Get(s, "cHScroll"), v = Get(s, "cVScroll");
        double left = page.X - ((int)Get(h, "Value") - (int)Get(h, "Maximum") / 2);
        var p = new Point(left + x * s.ZoomPercentRaw, y * s.ZoomPercentRaw - (int)Get(v, "Value"));
        return s.TranslatePoint(p, w).Value;
    }

    /// <summary>A left-button press, moves and release on the page, from one page point to another.</summary>
    private static void DragOnPage(PG.MainWindow w, double x1, double y1, double x2, double y2)
    {
        w.MouseMove(OnPage(w, x1, y1));
        w.MouseDown(OnPage(w, x1, y1), MouseButton.Left);
        w.MouseMove(OnPage(w, (x1 + x2) / 2, (y1 + y2) / 2), RawInputModifiers.LeftMouseButton);
        w.MouseMove(OnPage(w, x2, y2), RawInputModifiers.LeftMouseButton);
        w.MouseUp(OnPage(w, x2, y2), MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
    }

    private static IEnumerable<T> Realized<T>(Control root) where T : Control
    {
        (TopLevel.GetTopLevel(root) ?? root).UpdateLayout();
        Dispatcher.UIThread.RunJobs();
        return root.GetVisualDescendants().OfType<T>();
    }

    private static void OpenSource(PG.MainWindow w, string file, int page = 1)
    {
        Call(w, "OpenSource", file, page);
        Pump(() => PG.Program.cPattern.RP.ImageSource != null && PG.Program.cPattern.FileSource.CurrentPageIndex == page);
    }

    private static void ProcessDocument(PG.MainWindow w)
    {
        Click(w.tool_setting_processing);
        Pump(() => PG.Program.cPattern.Status != PG.ProcessedStatus.None);
        Assert.Equal(PG.ProcessedStatus.Success, PG.Program.cPattern.Status);
    }

    /// <summary>An anchor on "Number:" and an attribute "Number" right of it, saved to the folder.</summary>
    private static string AnchorAndAttribute(PG.MainWindow w, string dir)
    {
        Click(w.tool_anchors_add);
        w.cEditAnchors.Items[0].Value = "number:";
        Click(w.tool_attributes_add);
        var attribute = PG.Program.cPattern.Attributes[0];
        w.cEditAttributes.Items[0].Name = "Number";
        w.cEditAttributes.Items[0].DataType = "Int";
        attribute.Area.Set(new System.Drawing.Rectangle(240, 300, 260, 70), new System.Drawing.Size(1240, 1754));
        string file = Path.Combine(dir, "invoice.json");
        Call(w, "SavePattern", file);
        return file;
    }

    [AvaloniaFact]
    public void New_save_and_open_a_pattern_round_trip()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        var w = Start();
        string file = AnchorAndAttribute(w, dir);
        Assert.False(PG.Program.cPattern.IsChanged);
        Assert.Contains("\"number:\"", File.ReadAllText(file));

        Click(w.mainmenu_file_newpattern);
        Pump(() => w.cEditAnchors.Items.Count == 0 && w.cEditAttributes.Items.Count == 0);
        Assert.Equal("", PG.Program.cPattern.FilePattern);

        Call(w, "OpenPattern", file);
        Pump(() => w.cEditAnchors.Items.Count == 1);
        Assert.Equal("number:", w.cEditAnchors.Items[0].Value);
        Assert.Equal("Number", w.cEditAttributes.Items[0].Name);
        Assert.Equal("240;300;260;70", PG.Program.cPattern.Attributes[0].Area.ToString());
        // both the save and the open put the file in the recent files menu, once
        Assert.Single(w.mainmenu_file_recentfiles.Items.OfType<MenuItem>(), m => (string)m.Tag == file);
    }

    [AvaloniaFact]
    public void Cancel_in_the_unsaved_changes_prompt_keeps_the_pattern_and_the_window()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        var w = Start();
        string file = AnchorAndAttribute(w, NewDir());
        w.cEditAnchors.Items[0].Value = "total:";
        Click(w.mainmenu_file_newpattern);
        Pump(() => w.OwnedWindows.Count == 1);
        Click(Realized<Button>(w.OwnedWindows[0]).First(b => b.Content as string == "Cancel"));
        Pump(() => w.OwnedWindows.Count == 0);
        Assert.Equal(file, PG.Program.cPattern.FilePattern);
        Assert.Equal("total:", Assert.Single(w.cEditAnchors.Items).Value);

        // File > Close, Cancel: the window stays
        Click(((MenuItem)w.mainmenu_file_newpattern.Parent).Items.OfType<MenuItem>().Last());
        Pump(() => w.OwnedWindows.Count == 1);
        Click(Realized<Button>(w.OwnedWindows[0]).First(b => b.Content as string == "Cancel"));
        Pump(() => w.OwnedWindows.Count == 0);
        Wait(300);
        Assert.True(w.IsVisible);
    }

    [AvaloniaFact]
    public void The_previous_session_is_reopened_at_start()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        string page = MakePage(dir);
        var first = Start();
        string pattern = AnchorAndAttribute(first, dir);
        OpenSource(first, page);
        // File > Close: the pattern is saved, so no prompt; the session is written once it has closed
        var fileMenu = (MenuItem)first.mainmenu_file_newpattern.Parent;
        Click(fileMenu.Items.OfType<MenuItem>().Last());
        Pump(() => !first.IsVisible);

        var w = Start(File.ReadAllText(Path.Combine(MainHelpers.Paths.PathPatternGenerator, "setting.ini")));
        // the title is set once the page's load has ended (FilesChanged), after the image is there
        Pump(() => w.Title.StartsWith("invoice.json - page.png") && w.cEditAnchors.Items.Count == 1);
        Assert.Equal(pattern, PG.Program.cPattern.FilePattern);
        Assert.Equal(page, PG.Program.cPattern.FileSource.CurrentFileName);
        Assert.Equal(2, w.mainmenu_file_recentfiles.Items.OfType<MenuItem>().Count());
    }

    [AvaloniaFact]
    public void A_pdf_source_is_paged_thumbnailed_and_zoomed()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        var w = Start();
        OpenSource(w, MakePdf(dir, 3));
        Assert.Equal(3, PG.Program.cPattern.FileSource.PagesCount);
        Pump(() => w.cThumbnails.Pages.Count == 3);

        Click(w.tool_setting_processing_nextpage);
        Pump(() => PG.Program.cPattern.FileSource.CurrentPageIndex == 2);
        Click(w.menu_processing_previouspage);
        Pump(() => PG.Program.cPattern.FileSource.CurrentPageIndex == 1);
        Click(w.menu_processing_previouspage);
        Wait(200);
        Assert.Equal(1, PG.Program.cPattern.FileSource.CurrentPageIndex);

        // go to page: the number is asked in WindowInput; one past the last page is ignored
        Click(w.menu_processing_gotopage);
        var input = w.OwnedWindows.OfType<PG.WindowInput>().Single();
        input.InputText = "4";
        Click(input.FindControl<Button>("but_ok"));
        Wait(200);
        Assert.Equal(1, PG.Program.cPattern.FileSource.CurrentPageIndex);
        Click(w.tool_setting_processing_gotopage);
        input = w.OwnedWindows.OfType<PG.WindowInput>().Single();
        input.InputText = "3";
        Click(input.FindControl<Button>("but_ok"));
        Pump(() => PG.Program.cPattern.FileSource.CurrentPageIndex == 3);

        Click(w.toolimage_but_scale_in);
        Assert.Equal(110, w.cScreen.ZoomPercent);
        Assert.Equal("110%", w.toolimage_combo_scale.SelectedItem);
        Click(w.toolimage_but_scale_out);
        Click(w.toolimage_but_scale_out);
        Assert.Equal(90, w.cScreen.ZoomPercent);
    }

    [AvaloniaFact]
    public void The_overlay_buttons_switch_what_the_page_shows()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        var w = Start();
        Assert.True(w.cScreen.ViewAnchors);
        Assert.False(w.cScreen.ViewOcrBlocks);
        Click(w.toolimage_viewanchors);
        Click(w.toolimage_viewocrblocks);
        Assert.False(w.cScreen.ViewAnchors);
        Assert.True(w.cScreen.ViewOcrBlocks);
    }

    [AvaloniaFact]
    public void A_source_that_fails_to_load_keeps_its_error_shown()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string file = Path.Combine(NewDir(), "broken.png");
        File.WriteAllText(file, "not an image");
        var w = Start();
        Call(w, "OpenSource", file, 1);
        Pump(() => w.status_label.Text != PG.Properties.Resources.LoadImage);
        Wait(300);
        Assert.NotEqual("", w.status_label.Text);
        Assert.Equal(Avalonia.Media.Colors.Red, ((Avalonia.Media.SolidColorBrush)w.status_label.Foreground).Color);
    }

    [AvaloniaFact]
    public void A_page_is_recognized_with_tesseract_and_the_attribute_read()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        var w = Start();
        AnchorAndAttribute(w, dir);
        OpenSource(w, MakePage(dir));
        ProcessDocument(w);
        var words = PG.Program.cPattern.RP.cOCRDoc.Result.Items.Select(i => i.Text).ToList();
        Assert.Contains(words, t => t.Contains("INVOICE"));

        Click(w.tool_setting_processing_elements);
        Pump(() => PG.Program.cPattern.RP.Pattern.Attributes[0]._Value != "");
        Assert.True(PG.Program.cPattern.RP.Pattern.Anchors[0]._Success);
        Assert.Equal("12345", PG.Program.cPattern.RP.Pattern.Attributes[0]._Value.Trim());

        // a new pattern on the processed page: the window is retitled for it, the page stays
        Click(w.mainmenu_file_newpattern);
        Pump(() => w.cEditAnchors.Items.Count == 0);
        Assert.StartsWith("New pattern - page.png - ", w.Title);
    }

    [AvaloniaFact]
    public void Full_scan_asks_the_mode_and_recognizes_in_the_full_one()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        var w = Start();
        OpenSource(w, MakePage(dir));
        Click(w.tool_setting_processing_fullscan);
        Pump(() => w.OwnedWindows.Count == 1);
        var full = Realized<Button>(w.OwnedWindows[0]).First(b => b.Content as string == PG.Properties.Resources.FullRecognitionMode);
        Click(full);
        Pump(() => PG.Program.cPattern.Status == PG.ProcessedStatus.Success);
    }

    [AvaloniaFact]
    public void Process_as_robot_runs_the_saved_pattern_and_shows_its_values()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        var w = Start();
        AnchorAndAttribute(w, dir);
        OpenSource(w, MakePage(dir));
        Click(w.menu_processing_asrobot);
        Pump(() => w.OwnedWindows.Count == 1);
        Assert.Equal(PG.Properties.Resources.SmartAssistantProcessedSuccess, w.status_label.Text);
        var texts = Realized<Control>(w.OwnedWindows[0]).Select(c => (c as TextBlock)?.Text ?? (c as TextBox)?.Text).ToList();
        Assert.Contains(texts, t => t != null && t.Contains("Number: 12345"));
        Assert.DoesNotContain("CenterScreen", texts);
    }

    [AvaloniaFact]
    public void Settings_edits_go_to_the_pattern_and_mark_it_changed()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        var w = Start();
        Assert.Contains("TesseractOCR", w.cEditSettings.ListOCRModule);
        w.cEditSettings.Context_OCRModule = "OCRSpace";
        w.cEditSettings.Context_OCRGetText = "Auto";
        Assert.Equal("OCRSpace", PG.Program.cPattern.RP.Pattern.Setting.OCRModule);
        Assert.Equal("Auto", PG.Program.cPattern.RP.Pattern.Setting.OCRGetText);
        Assert.True(PG.Program.cPattern.IsChanged);
    }

    [AvaloniaFact]
    public void Anchors_and_their_places_are_added_moved_and_deleted()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        var w = Start();
        Click(w.tool_anchors_add);
        Click(w.tool_anchors_add);
        Assert.Equal(new[] { 1, 2 }, PG.Program.cPattern.RP.Pattern.Anchors.Select(a => a.ID));
        Click(w.tool_anchors_up);
        Assert.Equal(new[] { 2, 1 }, PG.Program.cPattern.RP.Pattern.Anchors.Select(a => a.ID));

        Call(w.cEditAnchors, "tool_placeadd_Click", null, null);
        Assert.Single(PG.Program.cPattern.RP.Pattern.Anchors[0].Places);
        // a place needs a processed page to be picked on: the window says so
        Assert.Equal(PG.Properties.Resources.NeedProcessingDocument, w.status_label.Text);
    }

    [AvaloniaFact]
    public void The_attribute_card_shows_its_item()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        var w = Start();
        w.tabElements.SelectedIndex = 2;
        Click(w.tool_setting_add_attribute);
        Assert.Equal(2, w.tabElements.SelectedIndex);
        w.cEditAttributes.Items[0].Name = "Total";
        var texts = Realized<TextBlock>(w.cEditAttributes).Select(t => t.Text).ToList();
        Assert.Contains("Total", texts);
        Assert.Contains($"{PG.Properties.Resources.Attribute_Places} (0)", texts);
        Assert.Contains(Realized<ComboBox>(w.cEditAttributes), c => (c.ItemsSource as IEnumerable<string>)?.Contains("FullTextPage") == true);
    }

    [AvaloniaFact]
    public void Tables_get_columns_and_anchor_places_in_their_cards()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        var w = Start();
        w.tabElements.SelectedIndex = 3;
        Click(w.tool_tables_add);
        w.cEditTables.listTables.SelectedIndex = 0;
        Call(w.cEditTables, "tool_columnadd_Click", null, null);
        w.cEditTables.listTables.SelectedIndex = 0;
        Call(w.cEditTables, "tool_limitinganchorplaceadd_click", null, null);
        var table = PG.Program.cPattern.RP.Pattern.Tables[0];
        Assert.Single(table.Columns);
        Assert.NotNull(table.LimitingAnchor);

        for (int i = 0; i < 3; i++)
            Realized<Expander>(w.cEditTables).ToList().ForEach(e => e.IsExpanded = true);
        var texts = Realized<TextBlock>(w.cEditTables).Select(t => t.Text).ToList();
        Assert.Contains($"{PG.Properties.Resources.Table_Columns} (1)", texts);
        Assert.Contains($"{PG.Properties.Resources.Table_LimitingAnchor} (1)", texts);
        Assert.Contains(Realized<ComboBox>(w.cEditTables), c => (c.ItemsSource as IEnumerable<string>)?.Contains("FullArea") == true);
    }

    [AvaloniaFact]
    public void The_drawing_table_card_edits_its_table()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        var w = Start();
        w.tabElements.SelectedIndex = 4;
        Click(w.tool_drawingtables_add);
        var item = w.cEditDrawingTables.Items.Single();
        item.ColumnWidths = "200;50*;50*";
        Assert.Equal(new[] { "200", "50*", "50*" }, PG.Program.cPattern.RP.Pattern.DrawingTables[0].ColumnWidths);

        var expanders = Realized<Expander>(w.cEditDrawingTables).ToList();
        Assert.Contains(expanders, e => e.Name == "mainExpander");
        Assert.Contains(expanders, e => e.Name == "ColumnsExpander");
        Assert.Contains(Realized<Button>(w.cEditDrawingTables), b => b.Name == "butSetTopLeft");
        Assert.Contains(Realized<TextBox>(w.cEditDrawingTables), t => t.Text == "200;50*;50*");
    }

    [AvaloniaFact]
    public void The_anchor_value_and_an_attributes_anchor_are_picked_on_the_page()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        var w = Start("[Main]\nTextZoom = 50%\n");
        Call(w, "SavePattern", Path.Combine(dir, "anchors.json"));
        OpenSource(w, MakePage(dir));
        ProcessDocument(w);
        // on a processed page a new anchor starts its value selector: a click on "Number:" gives it
        Click(w.tool_anchors_add);
        Assert.Equal(PG.Properties.Resources.SelectOCRBlock, w.status_label.Text);
        DragOnPage(w, 150, 335, 150, 335);
        Assert.Equal("number:", w.cEditAnchors.Items[0].Value);

        // once found, the anchor is picked on the page as the place of an attribute
        Click(w.tool_setting_processing_elements);
        Pump(() => PG.Program.cPattern.RP.Pattern.Anchors[0]._Success);
        Click(w.tool_setting_add_attribute);
        Call(w.cEditAttributes, "tool_placeadd_Click", null, null);
        Assert.Equal(PG.Properties.Resources.SelectAnchor, w.status_label.Text);
        DragOnPage(w, 150, 335, 150, 335);
        Assert.Equal(1, PG.Program.cPattern.RP.Pattern.Attributes[0].Places.Single().ID);
    }

    [AvaloniaFact]
    public void The_attribute_area_is_drawn_on_the_page_and_read()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        var w = Start("[Main]\nTextZoom = 50%\n");
        OpenSource(w, MakePage(dir));
        ProcessDocument(w);
        Click(w.tool_setting_add_attribute);
        w.cEditAttributes.Items[0].DataType = "Int";
        DragOnPage(w, 240, 300, 500, 370);
        var area = PG.Program.cPattern.Attributes[0].Area;
        Assert.InRange(area.X, 236, 244);
        Assert.InRange(area.Width, 256, 264);
        Assert.Equal("12345", PG.Program.cPattern.RP.Pattern.Attributes[0]._Value.Trim());
    }

    [AvaloniaFact]
    public void The_tables_of_a_ruled_page_are_imported_into_the_pattern()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        var w = Start();
        Call(w, "SavePattern", Path.Combine(dir, "tables.json"));
        OpenSource(w, MakePage(dir, ruled: true));
        Click(w.toolimage_viewocrtables);
        ProcessDocument(w);
        Assert.Single(PG.Program.cPattern.RP.tableOCR.Tables);

        w.tabElements.SelectedIndex = 3;
        Click(w.tool_tables_importalltables);
        Pump(() => w.OwnedWindows.Count == 1);
        Click(Realized<Button>(w.OwnedWindows[0]).First(b => b.Content as string == "Yes"));
        // the pattern's new table is recognized on the page at once: 3 columns, the caption and 3 rows
        var table = PG.Program.cPattern.RP.Pattern.Tables;
        Pump(() => table.Count == 1 && table[0]._TableItem != null);
        Assert.Equal(3, table[0].Columns.Count);
        Assert.Equal(4, table[0]._TableItem.Rows.Count);
    }

    [AvaloniaFact]
    public void A_drawing_tables_limits_and_column_width_are_set_by_clicks_on_the_page()
    {
        using var root = new Program.Tests.MainHelpersTests.DataRoot();
        string dir = NewDir();
        var w = Start("[Main]\nTextZoom = 50%\n");
        OpenSource(w, MakePage(dir, ruled: true));
        ProcessDocument(w);
        w.tabElements.SelectedIndex = 4;
        Click(w.tool_drawingtables_add);
        var item = w.cEditDrawingTables.Items.Single();
        // the table runs between its limits, picked on the ruled table's top and bottom lines
        Click(Realized<Button>(w.cEditDrawingTables).First(b => b.Name == "butSetUpper"));
        DragOnPage(w, 600, 650, 600, 650);
        Click(Realized<Button>(w.cEditDrawingTables).First(b => b.Name == "butSetLower"));
        DragOnPage(w, 600, 1050, 600, 1050);
        Assert.InRange(int.Parse(item.UpperTableConstraint), 646, 654);
        Assert.InRange(int.Parse(item.LowerTableConstraint), 700, 708);
        var table = PG.Program.cPattern.RP.Pattern.DrawingTables[0];
        Assert.InRange(table._CurrentPolygon.BottomLeft.Y, 1046, 1054);

        w.cEditDrawingTables.listTables.SelectedIndex = 0;
        Click(w.tool_drawingtables_setwidthcolumn);
        DragOnPage(w, 400, 800, 400, 800);
        // the first column ends where the click was: a share of the width ("31.9*" or so), drawn there
        Assert.EndsWith("*", Assert.Single(table.ColumnWidths));
        Assert.InRange(Assert.Single(table._Columns).P1.X, 396, 404);
        Assert.Contains(table.ColumnWidths[0], item.ColumnWidths);
    }

    [Fact]
    public void WaitCloseProgram_EndsTheRunningProgram()
    {
        // A program of its own name, so that no other process is touched.
        var dir = NewDir();
        var name = "wcp" + Guid.NewGuid().ToString("N").Substring(0, 8);
        var file = Path.Combine(dir, name);
        File.Copy("/bin/sleep", file);
        File.SetUnixFileMode(file, UnixFileMode.UserRead | UnixFileMode.UserExecute);
        using var program = Process.Start(file, "60");
        try
        {
            Assert.True(Task.Run(() => PG.ClassSystem.WaitCloseProgram(file)).Wait(10000));
            Assert.True(program.WaitForExit(5000));
        }
        finally
        {
            try { program.Kill(); } catch { }
            Directory.Delete(dir, true);
        }
    }
}
