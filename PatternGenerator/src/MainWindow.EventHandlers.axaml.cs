/*
 * Handles the main window's menu and toolbar actions for a pattern editor. These cover the pattern
 * file (new, open, save, close), the zoom and overlay switches of the page view cScreen, page
 * navigation, and recognition runs. They also add, move, copy and delete anchors, attributes,
 * tables and drawing tables. Most edits change the shared Program.cPattern first, then
 * FillProperties rebinds the affected editor and SelectGridItem selects the item again. Picking an
 * area, place or column line on the page needs Status Success, and the pick result comes back
 * through a callback that cScreen calls. Before a pattern is replaced, closed or run, a
 * Yes/No/Cancel question guards unsaved changes.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Material.Icons.Avalonia;
using MsBox.Avalonia;
using MsBox.Avalonia.Dto;
using MsBox.Avalonia.Enums;
using MsBox.Avalonia.Models;
using OCRModules;
using static OCRModules.JsonPattern;
using PatternGenerator.Properties;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;
using static System.Runtime.InteropServices.JavaScript.JSType;
using AnchorPlace = OCRModules.JsonPattern.AnchorPlace;
using Attribute = OCRModules.JsonPattern.Attribute;
using Color = Avalonia.Media.Color;
using Colors = Avalonia.Media.Colors;

namespace PatternGenerator;

public partial class MainWindow : Window
{
    // Resources in this class's code means the UI texts, not the control's resource dictionary.
    private new class Resources : PatternGenerator.Properties.Resources { }

    #region Pattern
    private void mainmenu_file_newpattern_Click(object sender, RoutedEventArgs e)
    {
        // NewPattern is async void, so this handler returns at its first await, before any save
        // question is answered.
        NewPattern();
    }
    /// <summary>
    /// Close from the menu is a programmatic close, which MainWindow_Closing lets through
    /// unprompted, so its prompts are asked here and the settings saved once the window is closed.
    /// </summary>
    private async void mainmenu_file_close_Click(object sender, RoutedEventArgs e)
    {
        // Cancel on the unsaved-pattern question stops the close here; Yes saves first and No goes
        // on without saving.
        if (!await IsSavePattern())
            return;
        // The returned answer is not checked, so the close goes on whatever the source-file
        // question gives.
        await IsCloseSourceFile();
        // MainWindow_Closing is detached so it does not run for this Close call, and
        // MainWindow_Closed is attached so it runs once the window has closed.
        this.Closing -= MainWindow_Closing;
        this.Closed += MainWindow_Closed;
        Close();
    }
    /// <summary>
    /// The editors are detached before the pattern is closed so they do not hold data from the old
    /// pattern. FillProperties rebinds them at the end; the reload raises FilesChanged, which
    /// retitles the window for the new pattern.
    /// </summary>
    private async void NewPattern()
	{
		// All five editors are emptied before the question, so the Cancel branch below must rebind
		// them from the unchanged pattern.
		cEditSettings.Data = null;
		cEditAnchors.Data = null;
		cEditAttributes.Data = null;
		cEditTables.Data = null;
		cEditDrawingTables.Data = null;

		if (Program.cPattern.IsChanged)
		{
			// Yes saves before the pattern is dropped; No falls through and discards the changes.
			var result = await MessageBox.MessageQuestionCancel(this, Resources.PatternNotSaved);
			if (result == ButtonResult.Cancel)
			{
				FillProperties();
				return;
			}
			else if (result == ButtonResult.Yes)
				await SavePattern();
		}
		// After ClosePattern the empty FilePattern marks the pattern as having no file, so a later
		// SavePattern goes through Save as.
		Program.cPattern.ClosePattern();
		Program.cPattern.FilePattern = "";
        await Program.cPattern.OpenFiles(reloadPattern: true);

		FillProperties();
	}
    /// <summary>
    /// Asks about unsaved changes only when the pattern is marked changed. Yes saves and No
    /// continues without saving; Cancel gives false.
    /// </summary>
    private async Task<bool> IsSavePattern()
    {
        // No path except Cancel returns false, and No leaves the changes unsaved.
        if (Program.cPattern.IsChanged)
        {
            var result = await MessageBox.MessageQuestionCancel(this, Resources.PatternNotSaved);
            if (result == ButtonResult.Cancel)
                return false;
            else if (result == ButtonResult.Yes)
                await SavePattern();
        }
        return true;
    }
    private async Task SavePattern()
	{
        // An empty FilePattern means no file yet, so the picker asks for one. If it is cancelled,
        // FilePattern is not set here, and callers such as ProcessingElements and the robot run
        // check it again after the call.
        if (Program.cPattern.FilePattern.Length == 0)
        {
            await SaveAsPattern();
            return;
        }
        // The overload that takes a path is given the known file, with no dialog.
        SavePattern(Program.cPattern.FilePattern);
    }

    private async void mainmenu_file_saveas_Click(object sender, RoutedEventArgs e)
	{
        await SaveAsPattern();
    }
    private async Task SaveAsPattern()
    {
        try
        {
            // The title and the .json default extension are fixed; the current file path is
            // suggested when there is one, otherwise a default name.
            FilePickerSaveOptions options = new FilePickerSaveOptions()
            {
                Title = "Save pattern",
                DefaultExtension = ".json"
            };
            if (Program.cPattern.FilePattern.Length > 0)
                options.SuggestedFileName = Program.cPattern.FilePattern;
            else
                options.SuggestedFileName = "New pattern.json";
            var fileTypes = new List<FilePickerFileType>();
			fileTypes.Add(new FilePickerFileType("Pattern files (*.json)")
			{
				Patterns = ["*.json"],
				MimeTypes = ["*/*"]
			});
			options.FileTypeChoices = fileTypes.ToArray();
			// Avalonia's save picker gives null when the user cancels, and then nothing is saved.
			IStorageFile file = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(options);

            if (file != null)
            {
                // Any exception from getting the local path or from writing is caught and ignored,
                // as is any from the picker in the outer catch.
                try
                {
                    string path = ClassSystem.GetPath(file);
                    SavePattern(path);
                }
                catch { }
            }
        }
        catch { }
    }
    /// <summary>
    /// With no argument all five editors are rebound from Program.cPattern. With one editor, only
    /// that one is rebound; the add, move, copy and delete handlers use this after changing one
    /// kind of element. A control that is none of the five rebinds nothing.
    /// </summary>
    private void FillProperties(UserControl? control = null)
    {
        if (control == null || control == cEditSettings)
            cEditSettings.Data = Program.cPattern.GetSetting();
        if (control == null || control == cEditAnchors)
            cEditAnchors.Data = Program.cPattern.GetAnchors();
        if (control == null || control == cEditAttributes)
            cEditAttributes.Data = Program.cPattern.GetAttributes();
        if (control == null || control == cEditTables)
            cEditTables.Data = Program.cPattern.GetTables();
        if (control == null || control == cEditDrawingTables)
            cEditDrawingTables.Data = Program.cPattern.GetDrawingTables();
    }

    private async void mainmenu_file_opensource_Click(object sender, RoutedEventArgs e)
    {

        // Only one file can be picked, and the filter offers png, jpg and pdf.
        var result = await App.ThisMainWindow.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = "Open source file",
            AllowMultiple = false,
            FileTypeFilter =
            [
                new FilePickerFileType("Files (*.png,*.jpg,*pdf)")
                {
                    Patterns = ["*.png","*.jpg","*.pdf"],
                    MimeTypes = ["*/*"]
                }
            ],
        });

        // A cancelled picker gives an empty list, so nothing is opened.
        if (result.Count == 0)
            return;
        var path = ClassSystem.GetPath(result[0]);
        OpenSource(path, 1);
    }
    private async void mainmenu_file_openpattern_Click(object sender, RoutedEventArgs e)
    {
        // This is the same Yes/No/Cancel guard as IsSavePattern, asked before the picker so that
        // Cancel never shows it.
        if (Program.cPattern.IsChanged)
        {
            var result = await MessageBox.MessageQuestionCancel(this, Resources.PatternNotSaved);
            if (result == ButtonResult.Cancel)
                return;
            else if (result == ButtonResult.Yes)
                await SavePattern();
        }

        var result1 = await App.ThisMainWindow.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = "Open template file",
            AllowMultiple = false,
            FileTypeFilter =
            [
                new FilePickerFileType("Template files (.json)")
                {
                    Patterns = ["*.json"],
                    MimeTypes = ["*/*"]
                }
            ],
        });

        // Cancel in the picker leaves the current pattern open; any changes were already saved or
        // discarded by the question above.
        if (result1.Count == 0)
            return;
        var path = ClassSystem.GetPath(result1[0]);
        OpenPattern(path);
    }
    #endregion

    #region Document
    private void toolimage_but_scale_in_Click(object sender, RoutedEventArgs e)
    {
        // Zoom steps up by 10 from cScreen's current percent and stops at 200. For example, 195.4
        // rounds to 205 and is clamped to 200.
        double percent = Math.Round(cScreen.ZoomPercent + 10, 0);
        if (percent > 200)
            percent = 200;
        // The value is written as text such as "120%", with any comma turned into a point.
        // SetScale then reads the combo box.
        toolimage_combo_scale.SelectedValue = percent.ToString().Replace(",", ".") + "%";
        SetScale();
    }
    private void toolimage_but_scale_out_Click(object sender, RoutedEventArgs e)
    {
        // Zoom steps down by 10 with a floor of 10. For example, 15 gives 5, which is raised to
        // 10.
        double percent = Math.Round(cScreen.ZoomPercent - 10, 0);
        if (percent < 10)
            percent = 10;
        toolimage_combo_scale.SelectedValue = percent.ToString().Replace(",", ".") + "%";
        SetScale();
    }

    private void toolimage_combo_scale_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        SetScale();
    }


    private void toolimage_viewanchors_Click(object sender, RoutedEventArgs e)
    {
        // ToggleViewItem gets the negation of the checked state as read here, then cScreen's flag
        // gets the checked state itself. The seven overlay switches below all follow these same
        // two steps.
        ToggleViewItem(toolimage_viewanchors_image, !ClassSystem.IsChecked(toolimage_viewanchors));
        cScreen.ViewAnchors = ClassSystem.IsChecked(toolimage_viewanchors);
    }
    private void toolimage_viewattributes_Click(object sender, RoutedEventArgs e)
    {
        ToggleViewItem(toolimage_viewattributes_image, !ClassSystem.IsChecked(toolimage_viewattributes));
        cScreen.ViewAttributes = ClassSystem.IsChecked(toolimage_viewattributes);
    }
    private void toolimage_viewtables_Click(object sender, RoutedEventArgs e)
    {
        ToggleViewItem(toolimage_viewtables_image, !ClassSystem.IsChecked(toolimage_viewtables));
        cScreen.ViewTables = ClassSystem.IsChecked(toolimage_viewtables);
    }
    private void toolimage_viewdrawingtables_Click(object sender, RoutedEventArgs e)
    {
        ToggleViewItem(toolimage_viewdrawingtables_image, !ClassSystem.IsChecked(toolimage_viewdrawingtables));
        cScreen.ViewDrawingTables = ClassSystem.IsChecked(toolimage_viewdrawingtables);
    }
    private void toolimage_viewocrblocks_Click(object sender, RoutedEventArgs e)
    {
        ToggleViewItem(toolimage_viewocrblocks_image, !ClassSystem.IsChecked(toolimage_viewocrblocks));
        cScreen.ViewOcrBlocks = ClassSystem.IsChecked(toolimage_viewocrblocks);
    }
    private void toolimage_viewocrtables_Click(object sender, RoutedEventArgs e)
    {
        ToggleViewItem(toolimage_viewocrtables_image, !ClassSystem.IsChecked(toolimage_viewocrtables));
        cScreen.ViewOcrTables = ClassSystem.IsChecked(toolimage_viewocrtables);
    }
    private void toolimage_viewocrlines_Click(object sender, RoutedEventArgs e)
    {
        ToggleViewItem(toolimage_viewocrlines_image, !ClassSystem.IsChecked(toolimage_viewocrlines));
        cScreen.ViewOcrLines = ClassSystem.IsChecked(toolimage_viewocrlines);
    }
    #endregion

    #region Processing
    #region Pages
    private void menu_processing_nextpage_Click(object sender, RoutedEventArgs e)
    {
        // The menu and toolbar entries share NextPage, PreviousPage and GotoPage, so both paths
        // keep the same bounds.
        NextPage();
    }
    private void tool_setting_processing_nextpage_Click(object sender, RoutedEventArgs e)
    {
        NextPage();
    }
    private void menu_processing_previouspage_Click(object sender, RoutedEventArgs e)
    {
        PreviousPage();
    }
    private void tool_setting_processing_previouspage_Click(object sender, RoutedEventArgs e)
    {
        PreviousPage();
    }
    private async void menu_processing_gotopage_Click(object sender, RoutedEventArgs e)
    {
        await GotoPage();
    }
    private async void tool_setting_processing_gotopage_Click(object sender, RoutedEventArgs e)
    {
        await GotoPage();
    }
    /// <summary>
    /// Reloads the current page from the source, e.g. after the rotation or alignment settings
    /// changed; the recognition status goes back to None.
    /// </summary>
    private async void tool_setting_processing_openpageagain_Click(object sender, RoutedEventArgs e)
    {
        // Without a source there is nothing to reload, so only a red notice is shown.
        if (Program.cPattern.FileSource.IsEmpty)
        {
            OnNotification(Resources.NeedSource, Colors.Red);
            return;
        }
        // The status is reset before the reload. Selectors and element processing, which need
        // Success, then wait for a new recognition.
        Program.cPattern.Status = ProcessedStatus.None;
        // The answer is not used, so the reload goes on even after Cancel on the save question.
        await IsSavePattern();
        // reloadSource is set so that OpenFiles reloads the source, not the pattern.
        await Program.cPattern.OpenFiles(null, null, reloadSource: true);
    }
    /// <summary>
    /// Page numbers are 1-based; a step past the first or the last page does nothing.
    /// </summary>
    private void NextPage()
    {
        // For example, on page 3 of 3 the step does nothing, and on page 2 of 3 it opens page 3.
        int index = Program.cPattern.FileSource.CurrentPageIndex;
        if (index < Program.cPattern.FileSource.PagesCount)
            GotoPageIndex(index + 1);
    }
    private void PreviousPage()
    {
        int index = Program.cPattern.FileSource.CurrentPageIndex;
        // Only pages above 1 can step back, so on page 1 nothing happens.
        if (index > 1)
            GotoPageIndex(index - 1);
    }
    /// <summary>
    /// Asks for a page number; one outside 1..PagesCount, or not a number, is ignored.
    /// </summary>
    private async Task GotoPage()
    {
        if (Program.cPattern.FileSource.IsEmpty)
        {
            OnNotification(Resources.NeedSource, Colors.Red);
            return;
        }
        // The dialog starts with the current page number as its text.
        var wnd = new WindowInput
        {
            LabelText = Resources.EnterPageNumber,
            InputText = Program.cPattern.FileSource.CurrentPageIndex.ToString()
        };
        await wnd.ShowDialog(this);
        if (wnd.ThisResult != MainHelpers.DialogResult.OK)
            return;
        // The text is trimmed first, so " 4 " parses as 4; empty, null or "abc" makes TryParse
        // fail and the dialog is ignored.
        if (!int.TryParse(wnd.InputText?.Trim(), out int index))
            return;
        // For example, with 5 pages, 0 or 6 is dropped and 5 opens the last page.
        if (index < 1 || index > Program.cPattern.FileSource.PagesCount)
            return;
        GotoPageIndex(index);
    }
    #endregion

    /// <summary>
    /// Full scan asks for the mode: the full recognition mode recognises the page again, the simple
    /// mode only processes the elements over the last recognition, without the OCR tables pass
    /// when the tables are not shown.
    /// </summary>
    private async void tool_setting_processing_fullscan_Click(object sender, RoutedEventArgs e)
    {
        var box = MessageBoxManager.GetMessageBoxCustom(new MessageBoxCustomParams
        {
            ContentTitle = Resources.FullScanTitle,
            ContentMessage = Resources.OperationMode,
            ButtonDefinitions = new[]
            {
                new ButtonDefinition { Name = Resources.FullRecognitionMode, IsDefault = true },
                new ButtonDefinition { Name = Resources.SimpleMode },
                new ButtonDefinition { Name = Resources.Cancel, IsCancel = true }
            },
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        });
        // The box returns the name of the pressed button, so the mode is found by comparing it
        // with the same resource texts. Cancel matches neither and does nothing.
        string mode = await box.ShowWindowDialogAsync(this);
        if (mode == Resources.FullRecognitionMode)
            await ProcessingDocument();
        else if (mode == Resources.SimpleMode)
            await ProcessingElements(true);
    }

    /// <summary>
    /// Runs the saved pattern on the source as a robot does (MainRecognizePattern.ProcessedPattern
    /// from the pattern file, over the pages the pattern asks for) and shows what it returned.
    /// </summary>
    private async void menu_processing_asrobot_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            ClassSystem.UseWaitCursor(this, true);
            OnNotification("");
            // With no source data there is nothing to run, so only a red notice is shown.
            if (!Program.cPattern.IsDataExists)
            {
                OnNotification(Resources.NeedSource, Colors.Red);
                return;
            }
            // The robot reads the pattern from its file, so it is saved first. A cancelled Save as
            // leaves FilePattern empty and the run stops.
            await SavePattern();
            if (Program.cPattern.FilePattern.Length == 0)
                return;
            OnNotification(Resources.SmartAssistantProcessed, Colors.Blue);
            // FileSource.Copy() and the pattern path are read on the UI thread before Task.Run.
            // This way the worker thread reads no Program.cPattern members.
            var source = Program.cPattern.FileSource.Copy();
            string filePattern = Program.cPattern.FilePattern;
            MainHelpers.PSResult result = null;
            await Task.Run(() =>
            {
                // The using disposes the robot when the work ends. An exception thrown inside
                // comes back through the await to the catch below.
                using var robot = new MainRecognizePattern();
                result = robot.ProcessedPattern(source, filePattern);
            });
            if (result.IsError)
            {
                OnNotification($"{Resources.SmartAssistantProcessedError} {result.ErrorMessage}", Colors.Red);
                return;
            }
            OnNotification(Resources.SmartAssistantProcessedSuccess, Colors.DarkGreen);
            var lines = new List<string>();
            // Pairs from a Hashtable RawResult become "key: value" lines and are sorted. For
            // example, {B: 2, A: 1} gives "A: 1" then "B: 2".
            if (result.RawResult is System.Collections.Hashtable values)
                foreach (System.Collections.DictionaryEntry value in values)
                    lines.Add($"{value.Key}: {value.Value}");
            lines.Sort();
            // The table summaries are added after the sort, so they stay in list order below the
            // values.
            if (result.RawResult2 is List<System.Data.DataTable> tables)
                foreach (var table in tables)
                    lines.Add($"{Resources.PropertyTable} {table.TableName}: {table.Rows.Count} {Resources.PropertyRows}");
            await MessageBox.MessageInformation(this, string.Join(Environment.NewLine, lines));
        }
        catch (Exception ex)
        {
            OnNotification($"{Resources.SmartAssistantProcessedError} {ex.Message}", Colors.Red);
        }
        finally
        {
            // The finally block restores the cursor on every exit, including the early returns.
            ClassSystem.UseWaitCursor(this, false);
        }
    }
    private void tool_setting_processing_Click(object sender, RoutedEventArgs e)
    {
        // Nulls are passed because the document handler does not read its arguments.
        menu_processing_document_Click(null, null);
    }
    private async void menu_processing_document_Click(object? sender, RoutedEventArgs? e)
    {
        await ProcessingDocument();
    }
    private async void menu_processing_elements_Click(object? sender, RoutedEventArgs? e)
    {
        await ProcessingElements(false);
    }
    private async void tool_setting_processing_elements_Click(object sender, RoutedEventArgs e)
    {
        await ProcessingElements(false);
    }

    private async Task ProcessingDocument()
    {
        try
        {
            ClassSystem.UseWaitCursor(this, true);
            OnNotification("");
            // The wait cursor is already on here, and the finally block turns it off after this
            // early return too.
            if (!Program.cPattern.IsDataExists)
            {
                OnNotification(Resources.NeedSource, Colors.Red);
                return;
            }
            // The OCR tables pass runs when its overlay is shown or the pattern already has
            // tables.
            bool isProcessOcrTables = cScreen.ViewOcrTables || Program.cPattern.Tables.Count > 0;
            await Program.cPattern.ProcessingDocumentGenerator(isProcessOcrTables);
        }
        catch
        {
            // Errors are dropped without a notice; the finally block still restores the cursor.
            return;
        }
        finally
        {
            ClassSystem.UseWaitCursor(this, false);
            // For a new pattern the OCR blocks overlay is switched on after the run, even when the
            // run failed or returned early.
            if (Program.cPattern.IsNew)
            {
                ToggleViewItem(toolimage_viewocrblocks_image, true);
                cScreen.ViewOcrBlocks = true;
            }
        }
    }

    private async Task ProcessingElements(bool isLite = false)
    {
        try
        {
            ClassSystem.UseWaitCursor(this, true);
            // Elements are processed against the saved pattern. If no file was chosen, Status
            // becomes Error, so selectors and later element runs need a new recognition.
            await SavePattern();

            if (Program.cPattern.FilePattern.Length == 0)
            {
                Program.cPattern.Status = ProcessedStatus.Error;
                return;
            }

            OnNotification("");
            if (!Program.cPattern.IsDataExists)
            {
                OnNotification(Resources.NeedSource, Colors.Red);
                return;
            }
            // Without a successful recognition the whole document is recognised instead, and no
            // element processing follows in this call.
            if (Program.cPattern.Status != ProcessedStatus.Success)
            {
                await ProcessingDocument();
                return;
            }
            bool isProcessOcrTables = cScreen.ViewOcrTables || Program.cPattern.Tables.Count > 0;
            // Lite mode drops the OCR tables pass when only the pattern's tables asked for it. For
            // example, overlay off with 2 tables gives false; overlay on gives true either way.
            if (isLite && !cScreen.ViewOcrTables && Program.cPattern.Tables.Count > 0)
                isProcessOcrTables = false;

            Program.cPattern.ProcessingElementsGenerator(isProcessOcrTables);
        }
        catch
        {
            return;
        }
        finally
        {
            ClassSystem.UseWaitCursor(this, false);
        }
    }
    #endregion

    #region Anchors
    private async void mainmenu_file_savepattern_Click(object sender, RoutedEventArgs e)
    {
        await SavePattern();
    }
    private void tool_anchors_add_Click(object sender, RoutedEventArgs e)
    {
        // The new anchor is added, the editor rebound and the anchor selected. Its value selector
        // on the page then starts at once if GetInstance finds a working object for it.
        var anchor = Program.cPattern.AddAnchor();
        FillProperties(cEditAnchors);
        cEditAnchors.SelectGridItem(anchor, true);

        var instance = Program.cPattern.GetInstance(anchor);
        if (instance == null) return;
        StartAnchorValueSelector(instance);
    }
    private void tool_anchors_up_Click(object sender, RoutedEventArgs e)
    {
        var item = cEditAnchors.GetItem();
        if (item == null) return;
        // When the move fails, the grid is left as it is. Otherwise the editor is rebound and the
        // same item, found by its Main, is selected again.
        if (!Program.cPattern.MoveUpAnchor(item)) return;
        FillProperties(cEditAnchors);
        cEditAnchors.SelectGridItem(item.Main);
    }
    private void tool_anchors_down_Click(object sender, RoutedEventArgs e)
    {
        var settingitem = cEditAnchors.GetItem();
        if (settingitem == null) return;
        // This is the same as moving up, in the other direction.
        if (!Program.cPattern.MoveDownAnchor(settingitem)) return;
        FillProperties(cEditAnchors);
        cEditAnchors.SelectGridItem(settingitem.Main);
    }
    private async void tool_anchors_copy_Click(object sender, RoutedEventArgs e)
    {
        var thisanchor = cEditAnchors.GetItem();
        if (thisanchor == null) return;
        // The question shows the item's text so the user can see what will be copied.
        var result = await MessageBox.MessageQuestion(this, string.Format(Resources.CopyElement, $"{Resources.PropertyAnchor} : {thisanchor}"));
        if (result == ButtonResult.Yes)
        {
            var anchor = Program.cPattern.CopyAnchor(thisanchor);
            FillProperties(cEditAnchors);
            cEditAnchors.SelectGridItem(anchor, true);
        }
    }
    private async void tool_anchors_delete_Click(object sender, RoutedEventArgs e)
    {
        var thisanchor = cEditAnchors.GetItem();
        if (thisanchor == null)
            return;
        var result = await MessageBox.MessageQuestion(this, string.Format(Resources.DeleteElement, $"{Resources.PropertyAnchor} : {thisanchor}"));
        if (result == ButtonResult.Yes)
        {
            // The item to select afterwards is looked up while the deleted one is still in the
            // grid.
            var anchor = cEditAnchors.FindSimilarItemBack();
            Program.cPattern.DeleteAnchor(thisanchor);
            FillProperties(cEditAnchors);
            cEditAnchors.SelectGridItem(anchor, true);
        }
    }
    private void CEditAnchors_AnchorPlaceAddForAnchor(object? sender, EventArgs e)
    {
        var thisitem = cEditAnchors.GetItem();
        if (thisitem == null) return;
        // The anchor place is added and selected even without a recognition. Only the picking on
        // the page needs Status Success, and then only a notice is shown.
        var anchorplace = Program.cPattern.AddAnchorPlace(thisitem);
        FillProperties(cEditAnchors);
        cEditAnchors.SelectGridItem(thisitem.Main, anchorplace, true);
        if (Program.cPattern.Status != ProcessedStatus.Success)
        {
            OnNotification(Resources.NeedProcessingDocument, Colors.Red);
            return;
        }
        var instance = Program.cPattern.GetInstance(anchorplace);
        if (instance == null) return;
        StartAnchorPlaceSelector(instance);
    }
    private void CEditAttributes_AnchorPlaceAddForAttribute(object? sender, string e)
    {
		try
		{
			var thisitem = cEditAttributes.GetItem();
			if (thisitem == null) return;
			// The event's string is passed to AddAnchorPlace as the base of the new place. The
			// steps match the anchor case, and any exception is ignored.
			string sbase = e;
			var anchorplace = Program.cPattern.AddAnchorPlace(thisitem, sbase);
			FillProperties(cEditAttributes);
			cEditAttributes.SelectGridItem(thisitem.Main, anchorplace, true);
			if (Program.cPattern.Status != ProcessedStatus.Success)
			{
				OnNotification(Resources.NeedProcessingDocument, Colors.Red);
				return;
			}
			var instance = Program.cPattern.GetInstance(anchorplace);
			if (instance == null) return;
			StartAnchorPlaceSelector(instance);
		}
		catch
        {
        }
    }
    private void CEditTables_AnchorPlaceAddForTable(object? sender, string e)
    {
		try
		{
			var thisitem = cEditTables.GetItem();
			if (thisitem == null) return;
			// The same steps as for attributes apply, on the selected table.
			string sbase = e;
			var anchorplace = Program.cPattern.AddAnchorPlace(thisitem, sbase);
			FillProperties(cEditTables);
			cEditTables.SelectGridItem(thisitem.Main, anchorplace, true);
			if (Program.cPattern.Status != ProcessedStatus.Success)
			{
				OnNotification(Resources.NeedProcessingDocument, Colors.Red);
				return;
			}
			var instance = Program.cPattern.GetInstance(anchorplace);
			if (instance == null) return;
			StartAnchorPlaceSelector(instance);
		}
		catch
		{
		}
	}
    #endregion

    #region Anchors Support
    internal void StartAnchorValueSelector(object Instance)
    {
        // Every selector below refuses to start without a successful recognition and shows a red
        // notice instead.
        if (Program.cPattern.Status != ProcessedStatus.Success)
        {
            OnNotification(Resources.NeedProcessingDocument, Colors.Red);
            return;
        }
        // cScreen is focused before the selector starts on it.
        cScreen.Focus();
        cScreen.StartAnchorValueSelector(Instance);
    }
    internal void StartAnchorPlaceSelector(object Instance)
    {
        if (Program.cPattern.Status != ProcessedStatus.Success)
        {
            OnNotification(Resources.NeedProcessingDocument, Colors.Red);
            return;
        }
        cScreen.Focus();
        cScreen.StartAnchorPlaceSelector(Instance);
    }
    internal void StartAttributeSelector(object Instance)
    {
        if (Program.cPattern.Status != ProcessedStatus.Success)
        {
            OnNotification(Resources.NeedProcessingDocument, Colors.Red);
            return;
        }
        cScreen.Focus();
        // SetAttributeProcessed is the callback that cScreen calls with the pick result.
        cScreen.StartAttributeSelector(Instance, SetAttributeProcessed);
    }
    public void SetAttributeProcessed(bool mode)
    {
        try
        {
            // When the selector's instance is not an AttributeWork, nothing is stored.
            if (cScreen.AttributeSelectorInstance is not AttributeWork item)
                return;
			MyRect data = cScreen.AttributeSelectorValue;
			// The picked rectangle goes through RP.CalculateAttributeArea with the attribute's
			// Main. The result is stored in item.Area together with the source image size.
			data = (MyRect)Program.cPattern.RP.CalculateAttributeArea(item.Main, data);
            item.Area.Set(data, Program.cPattern.RP.ImageSource.Size);
            item.OnUpdateData();
        }
        catch
        {
        }
    }
    #endregion

    #region Attributes
    /// <summary>
    /// The toolbar's Add attribute: the attribute is added on its tab and its area is picked on the
    /// page straight away (that step needs a processed document, as the selector says).
    /// </summary>
    private void tool_setting_add_attribute_Click(object sender, RoutedEventArgs e)
    {
        // Index 2 is the third tab of tabElements; it is shown before the attribute is added.
        tabElements.SelectedIndex = 2;
        var attribute = Program.cPattern.AddAttribute();
        FillProperties(cEditAttributes);
        cEditAttributes.SelectGridItem(attribute, true);

        var instance = Program.cPattern.GetInstance(attribute);
        if (instance == null) return;
        StartAttributeSelector(instance);
    }
    private void tool_attributes_add_Click(object sender, RoutedEventArgs e)
    {
        // Unlike the toolbar's Add attribute, this one starts no area selector.
        var attribute = Program.cPattern.AddAttribute();
        FillProperties(cEditAttributes);
        cEditAttributes.SelectGridItem(attribute, true);
    }
    private void tool_attributes_up_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var item = cEditAttributes.GetItem();
            if (item == null) return;
            // When the move fails, the grid is left as it is; otherwise the item is selected again
            // by its Main.
            if (!Program.cPattern.MoveUpAttribute(item)) return;
            FillProperties(cEditAttributes);
            cEditAttributes.SelectGridItem(item.Main);
        }
        catch
        {
        }
    }
    private void tool_attributes_down_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var item = cEditAttributes.GetItem();
            if (item == null) return;
            if (!Program.cPattern.MoveDownAttribute(item)) return;
            FillProperties(cEditAttributes);
            cEditAttributes.SelectGridItem(item.Main);
        }
        catch
        {
        }
    }
    private async void tool_attributes_copy_Click(object sender, RoutedEventArgs e)
    {
        var item = cEditAttributes.GetItem();
        if (item == null)
            return;
        var result = await MessageBox.MessageQuestion(this, string.Format(Resources.CopyElement, $"{Resources.PropertyAttribute} : {item}"));
        if (result == ButtonResult.Yes)
        {
            var attribute = Program.cPattern.CopyAttribute(item);
            FillProperties(cEditAttributes);
            cEditAttributes.SelectGridItem(attribute, true);
        }
    }
    private async void tool_attributes_delete_Click(object sender, RoutedEventArgs e)
    {
        var item = cEditAttributes.GetItem();
        if (item == null)
            return;
        var result = await MessageBox.MessageQuestion(this, string.Format(Resources.DeleteElement, $"{Resources.PropertyAttribute} : {item}"));
        if (result == ButtonResult.Yes)
        {
            // The item to select afterwards is looked up before the delete, while the deleted one
            // is still in the grid.
            var attribute = cEditAttributes.FindSimilarItemBack();
            Program.cPattern.DeleteAttribute(item);
            FillProperties(cEditAttributes);
            cEditAttributes.SelectGridItem(attribute, true);
        }
    }
    #endregion

    #region Tables
    private void CEditTables_ColumnAddForTable(object? sender, EventArgs e)
    {
        var thisitem = cEditTables.GetItem();
        if (thisitem == null)
            return;
        // AddColumn works on the selected table, and the grid then selects the new column under
        // that table's Main.
        var column = Program.cPattern.AddColumn(thisitem);
        FillProperties(cEditTables);
        cEditTables.SelectGridItem(thisitem.Main, column, true);
    }
    private void tool_tables_add_Click(object sender, RoutedEventArgs e)
    {
        var table = Program.cPattern.AddTable();
        FillProperties(cEditTables);
        cEditTables.SelectGridItem(table, true);
    }
    private async void tool_tables_copy_Click(object sender, RoutedEventArgs e)
    {
        var item = cEditTables.GetItem();
        if (item == null)
            return;
        var result = await MessageBox.MessageQuestion(this, string.Format(Resources.CopyElement, $"{Resources.PropertyTable} : {item}"));
        if (result == ButtonResult.Yes)
        {
            var table = Program.cPattern.CopyTable(item);
            FillProperties(cEditTables);
            cEditTables.SelectGridItem(table, true);
        }
    }
    private async void tool_tables_delete_Click(object sender, RoutedEventArgs e)
    {
		var item = cEditTables.GetItem();
		if (item == null)
			return;
		var result = await MessageBox.MessageQuestion(this, string.Format(Resources.DeleteElement, $"{Resources.PropertyTable} : {item}"));
		if(result == ButtonResult.Yes)
        {
            var table = cEditTables.FindSimilarItemBack();
            Program.cPattern.DeleteTable(item);
            FillProperties(cEditTables);
            cEditTables.SelectGridItem(table, true);
		}
	}
    private async void tool_tables_importalltables_Click(object sender, RoutedEventArgs e)
    {
        // Without source data or a successful recognition the import returns with no notice.
        if(!Program.cPattern.IsDataExists)
            return;
        if(Program.cPattern.Status != ProcessedStatus.Success)
            return;
		var result = await MessageBox.MessageQuestionCancel(this, Resources.ImportAllTables);
		if(result == ButtonResult.Cancel)
            return;
        // Yes passes true as cleantables and No passes false; Cancel has already returned.
        var cleantables = (result == ButtonResult.Yes);
        Program.cPattern.AddAllTables(0, cleantables);
        FillProperties(cEditTables);
        // Element processing follows, and it saves the pattern first.
        await ProcessingElements();
    }
    #endregion

    #region DrawingTable
    private void tool_drawingtables_add_Click(object sender, RoutedEventArgs e)
    {
        var drawingtable = Program.cPattern.AddDrawingTable();
        FillProperties(cEditDrawingTables);
        cEditDrawingTables.SelectGridItem(drawingtable, true);
    }
    private async void tool_drawingtables_delete_Click(object sender, RoutedEventArgs e)
    {
        var item = cEditDrawingTables.GetItem();
        if (item == null)
            return;
        var result = await MessageBox.MessageQuestion(this, string.Format(Resources.DeleteElement, $"{Resources.PropertyDrawingTable} : {item}"));
        if (result == ButtonResult.Yes)
        {
            var drawingtable = cEditDrawingTables.FindSimilarItemBack();
            Program.cPattern.DeleteDrawingTable(item);
            FillProperties(cEditDrawingTables);
            cEditDrawingTables.SelectGridItem(drawingtable, true);
        }
    }
    private void CEditDrawingTables_ColumnAddForDrawingTable(object? sender, EventArgs e)
    {
        var thisitem = cEditDrawingTables.GetItem();
        if (thisitem == null) return;
        // An anchor place is added to the selected drawing table and picked on the page, as for
        // anchors.
        var anchorplace = Program.cPattern.AddAnchorPlace(thisitem);
        FillProperties(cEditDrawingTables);
        cEditDrawingTables.SelectGridItem(thisitem.Main, anchorplace, true);
        if (Program.cPattern.Status != ProcessedStatus.Success)
        {
            OnNotification(Resources.NeedProcessingDocument, Colors.Red);
            return;
        }
        var instance = Program.cPattern.GetInstance(anchorplace);
        if (instance == null) return;
        StartAnchorPlaceSelector(instance);
    }
    private void tool_drawingtables_setwidthcolumn_Click(object sender, RoutedEventArgs e)
    {
        var thisitem = cEditDrawingTables.GetItem();
        if (thisitem == null)
            return;
        // The status is checked here before the column-line selector starts;
        // StartWidthColumnSelector checks it again.
        if (Program.cPattern.Status != ProcessedStatus.Success)
        {
            OnNotification(Resources.NeedProcessingDocument, Colors.Red);
            return;
        }
        StartWidthColumnSelector(thisitem);
    }
    #endregion

    #region DrawingTable Support
    public void StartWidthColumnSelector(object Instance)
    {
        // The public overload focuses cScreen and passes SetWidthColumnProcessed as the callback.
        // The internal one checks the status and starts the selector.
        cScreen.Focus();
        StartWidthColumnSelector(Instance, SetWidthColumnProcessed);
    }
    internal void StartWidthColumnSelector(object Instance, Action<bool> action)
    {
        if (Program.cPattern.Status != ProcessedStatus.Success)
        {
            OnNotification(Resources.NeedProcessingDocument, Colors.Red);
            return;
        }
        cScreen.StartWidthColumnSelector(Instance, action);
    }
    void SetWidthColumnProcessed(bool mode)
    {
        // true adds a column line at the picked X, and false removes the nearest one.
        if (mode)
        {
            AddWidthColumnProcessed();
        }
        else
        {
            DeleteWidthColumnProcessed();
        }
    }
    void AddWidthColumnProcessed()
    {
		try
		{
			if (cScreen.WidthColumnSelectorInstance is not DrawingTableWork item)
				return;
			MyPoint p = cScreen.WidthColumnSelectorValue;
			int pos = (int)p.X;
			// Star widths such as "50*" are percents of the width left after the fixed widths. For
			// example, a 1000 px table with "200","50*","50*" leaves 800, so each star column is
			// 400 px.
			int tablewidth = item.WorkData.Polygon.Width;
			int oldwidth = 0;
			foreach (var s in item.ColumnWidths)
			{
				var w = s.Trim();
				if (!w.Contains("*"))
				{
					oldwidth += ClassSystem.ToInt32(w);
				}
			}
			tablewidth -= oldwidth;
			int column = -1;
			// Columns are walked from the table's left edge, the smaller X of its two left
			// corners.
			int posstart = Math.Min(item.WorkData.Polygon.TopLeft.X, item.WorkData.Polygon.BottomLeft.X);
			for (int i = 0; i < item.ColumnWidths.Count; i++)
			{
				var s = item.ColumnWidths[i].Trim();
				int width = 0;
				if (s.Contains("*"))
				{
					double percent = ClassSystem.ToDouble(s.TrimEnd('*'));
					width = (int)((tablewidth * percent) / 100);
				}
				else
				{
					width = ClassSystem.ToInt32(s);
				}
				// The first column whose right edge lies past the click contains it. With the
				// widths above and a click at left+500, 200 ends at 200 and the next column ends
				// at 600, so column is 1 and posstart is left+200.
				if (posstart + width > pos)
				{
					column = i;
					break;
				}
				else
					posstart += width;
			}
			// A click right of every column appends a star share for the gap from the last edge.
			// With no columns, a click at left+250 on a 1000 px table gives "25*".
			if (column == -1)
			{
				double w = (((pos - posstart) * 100d) / tablewidth);
				item.ColumnWidths.Add(Math.Round(w, 1).ToString() + "*");
			}
			else
			{
				// A fixed column is split at the click into the part left of it and the rest; for
				// example, "200" split 80 px in gives "80" and "120".
				var cw = item.ColumnWidths[column].Trim();
				if (!cw.Contains("*"))
				{
					int oldw = ClassSystem.ToInt32(cw);
					item.ColumnWidths[column] = (pos - posstart).ToString();
					item.ColumnWidths.Insert(column + 1, (oldw - (pos - posstart)).ToString());
				}
				else
				{
					// In the running example, 300 px from posstart is 37.5 percent of 800. So
					// "50*" becomes "37.5*", and "12.5*" is inserted after it, keeping the total
					// share.
					double oldp = ClassSystem.ToDouble(cw.TrimEnd('*'));
					double newp = (((pos - posstart) * 100d) / tablewidth);
					item.ColumnWidths[column] = Math.Round(newp, 1).ToString() + "*";
					oldp -= newp;
					item.ColumnWidths.Insert(column + 1, Math.Round(oldp, 1).ToString() + "*");
				}
			}
			// The editor is rebound, and the table is selected again by its Main.
			FillProperties(cEditDrawingTables);
			cEditDrawingTables.SelectGridItem(item.Main, true);
		}
		catch
		{
		}
	}
    /// <summary>
    /// Removes the column line nearest to the clicked X: the column to its left takes the share of
    /// the column to its right. Widths are measured as in AddWidthColumnProcessed.
    /// </summary>
    void DeleteWidthColumnProcessed()
    {
        try
        {
            if (cScreen.WidthColumnSelectorInstance is not DrawingTableWork item)
                return;
            // With fewer than two columns there is no line between columns.
            if (item.ColumnWidths.Count < 2)
                return;
            int pos = (int)cScreen.WidthColumnSelectorValue.X;
            int tablewidth = item.WorkData.Polygon.Width;
            foreach (var s in item.ColumnWidths)
            {
                var w = s.Trim();
                if (!w.Contains("*"))
                    tablewidth -= ClassSystem.ToInt32(w);
            }
            // posend steps over each column's right edge from the table's left edge. The edge
            // nearest the click wins, and a tie keeps the earlier one because the test is strict.
            int posend = Math.Min(item.WorkData.Polygon.TopLeft.X, item.WorkData.Polygon.BottomLeft.X);
            int column = 0;
            int distance = int.MaxValue;
            // Only the lines between two columns can go, so the last column's right edge is not
            // a candidate.
            for (int i = 0; i < item.ColumnWidths.Count - 1; i++)
            {
                var s = item.ColumnWidths[i].Trim();
                posend += s.Contains("*") ? (int)((tablewidth * ClassSystem.ToDouble(s.TrimEnd('*'))) / 100) : ClassSystem.ToInt32(s);
                if (Math.Abs(posend - pos) < distance)
                {
                    distance = Math.Abs(posend - pos);
                    column = i;
                }
            }
            var left = item.ColumnWidths[column].Trim();
            var right = item.ColumnWidths[column + 1].Trim();
            // Two shares of the same kind add up; a star and a fixed width cannot, so the left one
            // keeps its own.
            if (left.Contains("*") == right.Contains("*"))
            {
                // For example, "200","50*","50*" on an 800 px star width has inner edges at 200
                // and 600. A click at 450 picks the second edge, and the two "50*" become "100*".
                double sum = ClassSystem.ToDouble(left.TrimEnd('*')) + ClassSystem.ToDouble(right.TrimEnd('*'));
                item.ColumnWidths[column] = Math.Round(sum, 1).ToString() + (left.Contains("*") ? "*" : "");
            }
            // The right neighbour is removed in both cases. For example, "200" followed by "50*"
            // leaves just "200".
            item.ColumnWidths.RemoveAt(column + 1);
            FillProperties(cEditDrawingTables);
            cEditDrawingTables.SelectGridItem(item.Main, true);
        }
        catch
        {
        }
    }
    #endregion

}
