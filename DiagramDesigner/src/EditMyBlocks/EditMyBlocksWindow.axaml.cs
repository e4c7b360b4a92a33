/*
 * Edits the user's own toolbox blocks stored in the file named by Program.FileMyBlocks, with
 * Program.cData holding the loaded data and Program.cSetting the saved selection. After Loaded, a
 * one-shot timer subscribes to cData change notifications, loads the file and fills the block
 * list, whose Tag keeps the current category for the add, delete, paste and move handlers.
 * Selecting a block writes the editor text back into the block left behind and shows the new
 * block's attributes, properties and code. The FillDataBlock flag keeps that refill from marking
 * the window dirty. IsChanged drives the title's asterisk and raises MyBlocksChanged when a save
 * clears it.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using AvaloniaEdit.Highlighting;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Avalonia;
using Avalonia.Threading;
using Avalonia.Controls.Primitives;
using System.Threading.Tasks;
using AvaloniaEdit.Rendering;
using Avalonia.Media;
using System.Data;
using AvaloniaEdit.Editing;
using System.IO;
using System.Linq;
using MsBox.Avalonia.Enums;
using System.Collections.Generic;
using Avalonia.Input;
using DiagramDesigner;

namespace EditMyBlocks
{
    public partial class EditMyBlocksWindow : Window
    {
        /// <summary>
        /// Supplies cData, cSetting and FileMyBlocks, and must be set before the window loads,
        /// because the Loaded handler already reads FileMyBlocks.
        /// </summary>
        public ClassMain Program;

        /// <summary>
        /// Fires once, 100 ms after Loaded, to run the file load outside the Loaded handler.
        /// </summary>
        private DispatcherTimer timer_initialize;
        /// <summary>
        /// Set in OnClosed, so callers holding this window can tell it has been closed.
        /// </summary>
        public bool IsClosed{ get; set; } = false;

		/// <summary>
		/// Raised only by the IsChanged setter, when the flag goes from true to false.
		/// </summary>
		public event EventHandler MyBlocksChanged;

		private bool _IsChanged = false;
        public bool IsChanged
        {
            get
            {
                return _IsChanged;
            }

            set
            {
                // The old value is kept so the event fires only on a transition: true to false
                // raises it, while false to false or false to true does not.
                bool tempIsChanged = _IsChanged;
                _IsChanged = value;

                // The title is rewritten on every set, even when the value is unchanged.
                if (_IsChanged)
                {
                    Title = DefaultTitle + "*";
                }
                else
                {
                    Title = DefaultTitle;
                }
                if (tempIsChanged != _IsChanged) { 
                    // Only the move back to clean counts, which happens after a successful save.
                    if (_IsChanged == false)
                    {
                        MyBlocksChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// Built in the Loaded handler; the asterisk for unsaved changes is appended to it.
        /// </summary>
        private string DefaultTitle = "";
        public EditMyBlocksWindow()
        {
            InitializeComponent();
            // In the designer preview no data or events are wired up.
            if (Avalonia.Controls.Design.IsDesignMode) return;

            DataContext = this;
            // A local null keeps both grids from inheriting the window as their DataContext, so
            // they stay empty until FillData gives them a block's collections.
            propertyAttributes.DataContext = null;
            propertyProperties.DataContext = null;
            Loaded += EditMyBlocksWindow_Loaded;
			Closing += EditMyBlocksWindow_Closing;
		}

        private void EditMyBlocksWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The title combines the localized window name with only the file name part of
            // FileMyBlocks.
            DefaultTitle = Languages.Properties.Resources.TitleEditMyBlocksWindow +" : " +Path.GetFileName(Program.FileMyBlocks);
            Title= DefaultTitle;
            if (DiagramDesigner.Infrastructure.Settings.Instance.IsDarkTheme)
            {
                editCode.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition("PowerShellDark");
            }
            else
            {
                editCode.SyntaxHighlighting = HighlightingManager.Instance.GetDefinition("PowerShell");
            }

            //URL마다 밑줄이 쳐지는 불편함이 있어서 꺼둠
            editCode.Options.EnableEmailHyperlinks = false;
            editCode.Options.EnableHyperlinks = false;

            LoadSetting();

            // The load runs from this timer, so the window is already up when a bad-file question
            // may be shown over it.
            timer_initialize = new DispatcherTimer();
            timer_initialize.Interval = TimeSpan.FromMilliseconds(100);
            timer_initialize.Tick += Timer_initialize_Tick;
            timer_initialize.Start();
        }

        private async void Timer_initialize_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the tick run only once.
            timer_initialize.Stop();

            // This subscription comes before the load, so change notifications raised by loading
            // can set the dirty flag.
            Program.cData.PropertyChanged += CData_PropertyChanged;

            // On a load error the user may replace the data with the defaults for FileMyBlocks.
            // Otherwise the list is filled from whatever cData holds.
            if (Program.cData.LoadFile(Program.FileMyBlocks).YesError)
            {
                if (await MessageBox.MessageQuestion(this, Languages.Properties.Resources.BadFile) == ButtonResult.Yes)
                {
                    Program.cData.LoadDefaultData(Program.FileMyBlocks);
                }
            }
            // The backing field is reset directly, which clears whatever the load did to the flag
            // without raising MyBlocksChanged.
            _IsChanged = false;
            FillListToolbox();
        }

        /// <summary>
        /// True only while FillData runs; TextChanged and cData notifications check it so that
        /// refilling the controls does not count as an edit.
        /// </summary>
        private bool FillDataBlock = false;

		private void LoadSetting()
		{

		}


		private void SaveSetting()
		{
            // Stores the selected row index, which is -1 when nothing is selected; FillListToolbox
            // ignores indexes that are out of range.
            Program.cSetting.SetInt32("LastSelectedBlock", listToolbox.SelectedIndex);
            Program.cSetting.SaveSetting();
		}


		private void mainmenu_file_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Saves the selection on every close. e.Cancel is set before the first await because the
        /// close goes ahead once the handler returns. Cancel keeps the window open, Yes saves
        /// first, and No closes without saving. The handler unsubscribes itself before calling
        /// Close again so the question is not asked a second time.
        /// </summary>
        private async void EditMyBlocksWindow_Closing(object sender, WindowClosingEventArgs e)
        {
			SaveSetting();
			// Other close reasons, such as the owner or the application shutting down, skip the
			// question.
			if (e.CloseReason == WindowCloseReason.WindowClosing && this.IsChanged == true)
            {
                e.Cancel=true;

				ButtonResult result = await MessageBox.MessageQuestionCancel(this, Languages.Properties.Resources.ConfirmSaveChanged);

				if (result == ButtonResult.Cancel) return;

				if (result == ButtonResult.Yes)  mainmenu_file_save_Click(null, null);

                this.Closing -=EditMyBlocksWindow_Closing;
				this.Close();
			}

        }

        /// <summary>
        /// Rebuilds the list from cData's category and first blanks the grids and editor. The
        /// category goes into listToolbox.Tag for the other handlers. Any exception is swallowed,
        /// which leaves the list partly filled.
        /// </summary>
        private void FillListToolbox()
        {
            try
            {
                listToolbox.Items.Clear();
                FillData(null);

                ClassCategory category = Program.cData.GetCategory();
                // With no category the list stays empty and Tag keeps its old value.
                if (category == null) return;

                listToolbox.Tag = category;

                foreach (ClassToolbox toolbox in category.GetToolbox())
                {
                    listToolbox.Items.Add(toolbox);
                }

                // Restores the saved row, falling back to row 0. For example, a saved 5 with three
                // blocks selects row 0, and so does a saved -1.
                int lastSelectedBlock = Program.cSetting.GetInt32("LastSelectedBlock", 0);
                if (lastSelectedBlock >= 0 && lastSelectedBlock < listToolbox.Items.Count)
                {
                    listToolbox.SelectedIndex = lastSelectedBlock;
                }
                else if (listToolbox.Items.Count > 0)
                {
                    listToolbox.SelectedIndex = 0;
                }

            }
            catch { }
        }

        /// <summary>
        /// Before the new block is shown, the editor text is copied into the block that was
        /// deselected, so switching blocks keeps edits. RobotBlock blocks are skipped because their
        /// code is never editable, and equal text is not written again.
        /// </summary>
        private void listToolbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0 && e.RemovedItems[0] is ClassToolbox previous && !previous.InternalName.StartsWith("RobotBlock") && previous.CodeZone != editCode.Text)
                previous.CodeZone = editCode.Text;
            ClassToolbox toolbox = listToolbox.SelectedItem as ClassToolbox;
            if (toolbox == null) return;
            FillData(toolbox);

        }
        
        /// <summary>
        /// FillDataBlock stays true for the whole method, and the finally block resets it even on
        /// an early return or an exception.
        /// </summary>
        private void FillData(ClassToolbox toolbox)
        {
            FillDataBlock = true;
            try
            {
                propertyAttributes.DataContext = null;
                propertyProperties.DataContext = null;
                editCode.Clear();

                // A null toolbox leaves everything blank; FillListToolbox uses this to reset the
                // view.
                if (toolbox == null) return;

                propertyAttributes.DataContext = toolbox.GetAttributes();

                // RobotBlock blocks show only their attributes, with the properties and code
                // groups disabled and the editor left empty.
                if (toolbox.InternalName.StartsWith("RobotBlock"))
                {
					group_Properties.IsEnabled = false;
					group_Code.IsEnabled = false;
                    return;
                }

                group_Properties.IsEnabled = true;
                group_Code.IsEnabled = true;

				propertyProperties.DataContext = toolbox.GetProperties();
				editCode.Text = toolbox.CodeZone;

                // Setting the text may change the undo history, so the buttons are refreshed from
                // the editor.
                toolCode_undo.IsEnabled = editCode.CanUndo;
                toolCode_redo.IsEnabled = editCode.CanRedo;

			}
			catch { }
            finally
            {
                FillDataBlock = false;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Brings the main window back to the front once this window closes.
            DiagramDesigner.App.ThisMainWindow?.Activate();
            base.OnClosed(e);
            IsClosed = true;
        }

        /// <summary>
        /// Does nothing without data and goes to Save As when no file name is set. Otherwise it
        /// commits the current block and writes the file. A failure shows the message and leaves
        /// the window dirty. Success clears IsChanged, which raises MyBlocksChanged if there were
        /// unsaved changes.
        /// </summary>
        private async void  mainmenu_file_save_Click(object sender, RoutedEventArgs e)
        {
            if (Program.cData.Data == null) return;

            if (Program.cData.FileName.Length == 0)
            {
                await mainmenu_file_saveas_Click2(null,null);
                return;
            }

			SaveSetting();
			SaveToolbox();

            try
            {
                Program.cData.SaveFile();
            }
            catch (Exception ex)
            {
                await MessageBox.MessageError(this, ex.Message);
                return;
            }

            this.IsChanged = false;

        }

        /// <summary>
        /// Commits the editor text into the selected block, except for RobotBlock blocks, and
        /// raises its version on every save.
        /// </summary>
        private void SaveToolbox()
        {
            ClassToolbox toolbox = listToolbox.SelectedItem as ClassToolbox;
            if (toolbox == null) return;

            if (!toolbox.InternalName.StartsWith("RobotBlock")) toolbox.CodeZone = editCode.Text;
            // Only the selected block's version rises, for example from 3 to 4. Other blocks keep
            // theirs.
            toolbox.Attributes.Version++;
            // Setting the grid to null before the same collection forces it to rebind and show the
            // new version.
            propertyAttributes.DataContext = null;
            propertyAttributes.DataContext = toolbox.GetAttributes();
        }

        private async void mainmenu_file_saveas_Click(object sender, RoutedEventArgs e)
        {
            await mainmenu_file_saveas_Click2(sender, e);
        }
        

        /// <summary>
        /// Asks for a target path, with .xaml as the default extension and the previous directory
        /// as the starting place.
        /// </summary>
        private async System.Threading.Tasks.Task mainmenu_file_saveas_Click2(object sender, RoutedEventArgs e)
        {
            if (Program.cData.Data == null) return;

            Avalonia.Platform.Storage.FilePickerSaveOptions saveOptions = new Avalonia.Platform.Storage.FilePickerSaveOptions();
            saveOptions.DefaultExtension = ".xaml";
            List<Avalonia.Platform.Storage.FilePickerFileType> patterns = new List<Avalonia.Platform.Storage.FilePickerFileType>();
            patterns.Add(new Avalonia.Platform.Storage.FilePickerFileType("Toolbox (*.xaml)") { Patterns = new[] { "*.xaml" }, MimeTypes = new[] { "*/*" } });
            patterns.Add(new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.AllFiles) { Patterns = new[] { "*.*" }, MimeTypes = new[] { "*/*" } });
            saveOptions.FileTypeChoices = patterns.ToArray();

            saveOptions.SuggestedStartLocation = DiagramDesigner.Infrastructure.Settings.Instance.PreviousDirectory.ToStorage();

            // The picker is opened through the main window's storage provider and returns null
            // when cancelled.
            var pathObject = await DiagramDesigner.App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(saveOptions);
            if (pathObject == null) return;
            string path = pathObject.GetPath();

            // These run only after a path is chosen, so a cancelled dialog does not raise the
            // block's version.
            SaveSetting();
            SaveToolbox();

            try
            {
                Program.cData.SaveFile(path);
            }
            catch (Exception ex)
            {
                await MessageBox.MessageError(this, ex.Message);
            }


		}

		/// <summary>
		/// Adds a new property to the selected block, rebinds the grid through null so the new row
		/// appears, and lets the block update its code from the property list with
		/// ChangeZoneProperties.
		/// </summary>
		private void toolProperties_add_Click(object sender, RoutedEventArgs e)
        {
            if (Program.cData.Data == null) return;

            ClassToolbox toolbox = listToolbox.SelectedItem as ClassToolbox;
            if (toolbox == null) return;

            toolbox.AddProperty();

            PropertiesCollection list = toolbox.GetProperties();

            propertyProperties.DataContext = null;
            propertyProperties.DataContext = list;

            toolbox.ChangeZoneProperties();

            this.IsChanged = true;
        }

        /// <summary>
        /// The row comes from a string taken from the clicked menu item, with every '#' removed;
        /// for example "#2" gives index 2. A bad index throws before the question is asked, and the
        /// catch ends the handler quietly.
        /// </summary>
        private async void toolProperties_delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Program.cData.Data == null) return;

                if (listToolbox.SelectedItem is not ClassToolbox toolbox) return;

                if (sender is not MenuItem menuitem) return;
                int index = ClassSystem.ToInt32(Expressions.GetPropertyName(menuitem).Replace("#", ""));
                ClassProperty property = toolbox.Properties[index];

                if (await MessageBox.MessageQuestion(this, Languages.Properties.Resources.DeleteProperty) != ButtonResult.Yes) return;

                // After the deletion the grid is rebound and the block's code is brought in line
                // with the remaining properties.
                toolbox.DeleteProperty(property);

                propertyProperties.DataContext = null;
                propertyProperties.DataContext = toolbox.GetProperties();

                toolbox.ChangeZoneProperties();

                this.IsChanged = true;
            }
            catch { }

        }



		/// <summary>
		/// Adds a block to the category held in Tag, rebuilds the list and selects the last row.
		/// </summary>
		private void toolToolboxItem_add_Click(object sender, RoutedEventArgs e)
        {
            if (Program.cData.Data == null) return;

            if (listToolbox.Tag is not ClassCategory category) return;


            category.AddToolbox();

            FillListToolbox();

            listToolbox.SelectedIndex = listToolbox.Items.Count - 1;

            this.IsChanged = true;

        }

        /// <summary>
        /// Removes the selected block after the user confirms, then rebuilds the list.
        /// </summary>
        private async void toolToolboxItem_delete_Click(object sender, RoutedEventArgs e)
        {
            if (Program.cData.Data == null) return;

            if (listToolbox.Tag is not ClassCategory category) return;
            if (listToolbox.SelectedItem is not ClassToolbox toolbox) return;

            if (await MessageBox.MessageQuestion(this, Languages.Properties.Resources.DeleteBlock) != ButtonResult.Yes) return;

            category.DeleteToolbox(toolbox);

            FillListToolbox();

            this.IsChanged = true;
        }

        /// <summary>
        /// Any change in cData counts as an edit, except while FillData is filling the controls or
        /// when no data is loaded.
        /// </summary>
        private void CData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (FillDataBlock) return;
                if (Program.cData == null) return;
                if(Program.cData.Data==null) return;
                this.IsChanged = true;
            }
            catch { }
        }

        /// <summary>
        /// Puts the selected block on the clipboard as the text from Serialize.
        /// </summary>
        private async void toolToolboxItem_copy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ClassToolbox toolbox = listToolbox.SelectedItem as ClassToolbox;
                if (toolbox == null) return;

                await this.Clipboard.SetTextAsync(toolbox.Serialize());

            }
            catch { }
        }

        /// <summary>
        /// Builds a block from clipboard text and reports text that cannot be read. The version is
        /// reset to "0" before the block is added. CorrectDuplicateBlocks runs after the add, so
        /// the pasted block is checked against the existing ones. The last row is then selected.
        /// </summary>
        private async void toolToolboxItem_paste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listToolbox.Tag is not ClassCategory category) return;

                string data = await this.Clipboard.GetTextAsync();
                if (DiagramDesigner.Extensions.IsEmpty(data)) return;

                ClassToolbox toolbox = ClassToolbox.Deserialize(data);
                if (toolbox == null)
                {
                    await MessageBox.MessageError(this, Languages.Properties.Resources.ClipboardInvalidData);
                    return;
                }

                toolbox.ToolboxItemSettings.Version = "0";

                category.AddToolbox(toolbox, false);
                Program.cData.CorrectDuplicateBlocks();

                FillListToolbox();

                listToolbox.SelectedIndex = listToolbox.Items.Count - 1;

                IsChanged= true;
            }
            catch { }

        }

        /// <summary>
        /// Moves the selected block up one place. Row 0 and no selection (-1) are ignored. For
        /// example, index 2 swaps with 1, and row 1 is selected after the rebuild.
        /// </summary>
        private void toolToolboxItem_up_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listToolbox.Tag is not ClassCategory category) return;

                int index = listToolbox.SelectedIndex;
                if (index <=0) { return; }

                category.Swap(index, index-1);
				FillListToolbox();
				listToolbox.SelectedIndex = index - 1;

			}
            catch{ }
        }

        /// <summary>
        /// Moves the selected block down one place and ignores the last row. For example, with
        /// three blocks index 0 swaps with 1 and row 1 is selected, while index 2 is left where it
        /// is.
        /// </summary>
        private void toolToolboxItem_down_Click(object sender, RoutedEventArgs e)
        {
			try
			{
				if (listToolbox.Tag is not ClassCategory category) return;

				int index = listToolbox.SelectedIndex;
				if (index >= listToolbox.Items.Count - 1) { return; }

				category.Swap(index, index + 1);
				FillListToolbox();
				listToolbox.SelectedIndex = index + 1;
			}
			catch { }
		}



		/// <summary>
		/// The property row is found the same way as in delete, and its Serialize text goes to the
		/// clipboard.
		/// </summary>
		private async void toolProperties_copy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ClassToolbox toolbox = listToolbox.SelectedItem as ClassToolbox;
                if (toolbox == null) return;

                if (sender is not MenuItem menuitem) return;
                int index = ClassSystem.ToInt32(Expressions.GetPropertyName(menuitem).Replace("#", ""));
                ClassProperty property = toolbox.Properties[index];

                await this.Clipboard.SetTextAsync(property.Serialize());
            }
            catch { }

        }

        /// <summary>
        /// Builds a property from clipboard text and adds it to the selected block. The grid is
        /// rebound and the block's code updated, as after adding a new property.
        /// </summary>
        private async void toolProperties_paste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listToolbox.SelectedItem is not ClassToolbox toolbox) return;

                string data = await this.Clipboard.GetTextAsync();
                if (DiagramDesigner.Extensions.IsEmpty(data)) return;

                ClassProperty property = ClassProperty.Deserialize(data);
                if (property == null)
                {
                    await MessageBox.MessageError(this, Languages.Properties.Resources.ClipboardInvalidData);
                    return;
                }

                toolbox.AddProperty(property);

                propertyProperties.DataContext = null;
                propertyProperties.DataContext = toolbox.GetProperties();
                toolbox.ChangeZoneProperties();

                IsChanged = true;
            }
            catch { }

        }

        /// <summary>
        /// Moves the clicked property up within its block and rebinds the grid through null so the
        /// new order shows.
        /// </summary>
        private void toolProperties_up_Click(object sender, RoutedEventArgs e)
        {
            if (Program.cData.Data == null) return;

            ClassToolbox toolbox = listToolbox.SelectedItem as ClassToolbox;
            if (toolbox == null) return;

            if (sender is not MenuItem menuitem) return;
            int index = ClassSystem.ToInt32(Expressions.GetPropertyName(menuitem).Replace("#", ""));
            ClassProperty property = toolbox.Properties[index];

            toolbox.PropertyUp(property);
            propertyProperties.DataContext = null;
            propertyProperties.DataContext = toolbox.GetProperties();
        }

        /// <summary>
        /// Moves the clicked property down within its block, with the same rebind as moving up.
        /// </summary>
        private void toolProperties_down_Click(object sender, RoutedEventArgs e)
        {
            if (Program.cData.Data == null) return;

            ClassToolbox toolbox = listToolbox.SelectedItem as ClassToolbox;
            if (toolbox == null) return;

            if (sender is not MenuItem menuitem) return;
            int index = ClassSystem.ToInt32(Expressions.GetPropertyName(menuitem).Replace("#", ""));
            ClassProperty property = toolbox.Properties[index];

            toolbox.PropertyDown(property);
            propertyProperties.DataContext = null;
            propertyProperties.DataContext = toolbox.GetProperties();
        }


		/// <summary>
		/// Edits made while FillData fills the editor, or made with no data loaded, are ignored.
		/// Any other edit marks the window dirty and refreshes the undo and redo buttons.
		/// </summary>
		private void editCode_TextChanged(object sender, EventArgs e)
		{
			if (FillDataBlock) return;
			if (Program.cData.IsNull) return;

			this.IsChanged = true;

            toolCode_undo.IsEnabled = editCode.CanUndo;
            toolCode_redo.IsEnabled = editCode.CanRedo;
		}


		/// <summary>
		/// Undoes one step in the editor and refreshes both buttons from its history.
		/// </summary>
		private void toolCode_undo_Click(object sender, RoutedEventArgs e)
        {
            editCode.Undo();

			toolCode_undo.IsEnabled = editCode.CanUndo;
			toolCode_redo.IsEnabled = editCode.CanRedo;
		}

        /// <summary>
        /// Redoes one step in the editor and refreshes both buttons from its history.
        /// </summary>
        private void toolCode_redo_Click(object sender, RoutedEventArgs e)
        {
            editCode.Redo();

			toolCode_undo.IsEnabled = editCode.CanUndo;
			toolCode_redo.IsEnabled = editCode.CanRedo;
		}

        private void maintool_save_Click(object sender, RoutedEventArgs e)
        {
            // Passes null sender and args, which the save handler does not read.
            mainmenu_file_save_Click(null, null);
        }

        /// <summary>
        /// After confirmation, empties all data and rebuilds the now empty list.
        /// </summary>
        private async void mainmenu_file_deleteall_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (await MessageBox.MessageQuestion(this, Languages.Properties.Resources.ConfirmDeleteAll) != ButtonResult.Yes) return;

                Program.cData.Clear();
                FillListToolbox();

            }
            catch { }
        }

        /// <summary>
        /// Replaces the current data with a chosen .xaml file once the user agrees. Cancelling the
        /// picker gives an empty list and ends the handler. A load error offers the defaults, and
        /// declining leaves the handler without refilling the list.
        /// </summary>
        private async void mainmenu_file_openfile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (await MessageBox.MessageQuestion(this, Languages.Properties.Resources.ConfirmOpenFile) != ButtonResult.Yes) return;

                var topLevel = DiagramDesigner.App.ThisMainWindow.StorageProvider;
                Avalonia.Platform.Storage.FilePickerOpenOptions options = new Avalonia.Platform.Storage.FilePickerOpenOptions() { AllowMultiple = false };
                options.SuggestedStartLocation = DiagramDesigner.Infrastructure.Settings.Instance.PreviousDirectory.ToStorage();
                options.FileTypeFilter = new[] { new Avalonia.Platform.Storage.FilePickerFileType("Toolbox (*.xaml)") { Patterns = new[] { "*.xaml" }, MimeTypes = new[] { "*/*" } } };
                var files = await topLevel.OpenFilePickerAsync(options);
                if (files.Count == 0) return;

                string path = files[0].GetPath();

                if (Program.cData.LoadFile(path).YesError)
                {
                    if (await MessageBox.MessageQuestion(this, Languages.Properties.Resources.BadFile) == ButtonResult.Yes)
                    {
                        Program.cData.LoadDefaultData(Program.FileMyBlocks);
                    }
                    else
                    {
                        return;
                    }
                }
                // The file name is pointed back at FileMyBlocks, so a later Save writes there and
                // not to the opened file.
                Program.cData.FileName = Program.FileMyBlocks;

                FillListToolbox();

            }
            catch { }
        }

        /// <summary>
        /// Merges a chosen .xaml file into the current data without asking, then rebuilds the list.
        /// </summary>
        private async void mainmenu_file_appendfile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var topLevel = DiagramDesigner.App.ThisMainWindow.StorageProvider;
                Avalonia.Platform.Storage.FilePickerOpenOptions options = new Avalonia.Platform.Storage.FilePickerOpenOptions() { AllowMultiple = false };
                options.SuggestedStartLocation = DiagramDesigner.Infrastructure.Settings.Instance.PreviousDirectory.ToStorage();
                options.FileTypeFilter = new[] { new Avalonia.Platform.Storage.FilePickerFileType("Toolbox (*.xaml)") { Patterns = new[] { "*.xaml" }, MimeTypes = new[] { "*/*" } } };
                var files = await topLevel.OpenFilePickerAsync(options);
                if (files.Count == 0) return;

                string path = files[0].GetPath();

                Program.cData.AppendFile(path);
                FillListToolbox();


            }
            catch { }
        }


        private void maintool_export_Click(object sender, RoutedEventArgs e)
        {
            // Export shares the Save As path.
            mainmenu_file_saveas_Click(sender, e);
        }

        private async void mainmenu_edit_correctnames_Click(object sender, RoutedEventArgs e)
        {
            try
            {
				// Only an explicit No stops here; any other answer carries on.
				if (await MessageBox.MessageQuestion(this, Languages.Properties.Resources.CorrectNamesWarning) == ButtonResult.No) return;


				ClassCategory category = Program.cData.GetCategory();
				if (category == null) return;

				foreach (ClassToolbox toolbox in category.GetToolbox())
				{
					// Each block in the category gets its internal name recomputed, after which
					// the list is rebuilt and the window marked dirty.
					toolbox.UpdateInternalName();
				}
				FillListToolbox();

				this.IsChanged = true;
			}
            catch { }
        }

        /// <summary>
        /// Builds a drop-down of the selected block's properties, each shown as "$" plus its name,
        /// and opens it under the button.
        /// </summary>
        private void toolCode_addproperty_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ClassToolbox toolbox = listToolbox.SelectedItem as ClassToolbox;
                if (toolbox == null) return;

				var menu = new MenuFlyout();
				menu.Placement = PlacementMode.Bottom;

				foreach (ClassProperty property in toolbox.Properties)
                {
					var item = new MenuItem();
					item.Header = "$" + property.Name;
					item.Click += MenuItem_Click;
					menu.Items.Add(item);
				}
				menu.ShowAt((Control)toolCode_addproperty);

			}
			catch { }
        }

        void MenuItem_Click(object sender, RoutedEventArgs e)
        {
			if (sender is not MenuItem menuitem) return;

			// The header text, such as "$Speed" for a property named Speed, is inserted into the
			// code.
			string header = $"{menuitem.Header}";

			editCode.InsertText(header);

			// 포커스 이동을 위해 비동기 호출
			Dispatcher.UIThread.InvokeAsync(() => {
				editCode.TextArea.Focus(NavigationMethod.Directional);
			}, DispatcherPriority.Render);


		}



	}
}
