/*
 * Shows the processes and versions held on a remote server and lets the user create processes,
 * publish the current project as a new version, delete or download versions, mark a version as
 * current, or unpack one as a local project. Every server call uses an OrkestHttpRequest; each
 * action awaits its request on a background task, then shows the outcome through SetStatus and
 * refreshes the list. The fetched process list lives in the shared ClassOrkestrData.Processes
 * cache. UpdateDataProcesses copies a name-filtered view of that cache into Processes.
 * UpdateDataVersions fills Versions for the selected process, loading each process's versions from
 * the server only once.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Ionic.Zip;
using MsBox.Avalonia.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace DiagramDesigner
{
    public partial class PublishAsOrkestrWindow : Window
    {
        /// <summary>
        /// One-shot timer that checks the connection shortly after the window loads; the first tick
        /// stops it.
        /// </summary>
        private DispatcherTimer timer_initialize;

        /// <summary>
        /// Set only after the base close handling has run, so callers can test whether this window
        /// instance is still usable.
        /// </summary>
        public bool IsClosed { get; private set; } = false;

        public PublishAsOrkestrWindow()
        {
            InitializeComponent();

            // In the XAML designer, no handlers or timer are set up and no server is contacted.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            // Lets the XAML bind directly to the Processes and Versions collections exposed below.
            this.DataContext = this;
            Loaded += PublishAsOrkestrWindow_Loaded;
            Closing += PublishAsOrkestrWindow_Closing;

            // Background priority and a 100 ms interval let the window render before the
            // connection check, which can open a modal settings dialog.
            timer_initialize = new DispatcherTimer(DispatcherPriority.Background);
            timer_initialize.Tick += Timer_initialize_Tick;
            timer_initialize.Interval = TimeSpan.FromMilliseconds(100);
        }

        private void PublishAsOrkestrWindow_Loaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // A non-empty shared cache means the list was already fetched, so reopening the window
            // only rebuilds the view. An empty cache triggers a server request.
            if (ClassOrkestrData.Processes.Count > 0)
                UpdateDataProcesses();
            else
                UpdateProcesses();

            timer_initialize.Start();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Gives focus back to the main window before the base close logic runs.
            App.ThisMainWindow?.Activate();
            base.OnClosed(e);
            IsClosed = true;
        }

        /// <summary>
        /// Stores the GUID of the selected process in a global setting. UpdateDataProcesses falls
        /// back to that GUID to reselect the same row the next time the window opens.
        /// </summary>
        private void SaveSetting()
        {
            try
            {
                ClassOrkestrData.ProcessItem selItem = data_processes.GetSelectedObject<ClassOrkestrData.ProcessItem>();
                if (selItem != null)
                    Models.Globals.Variables.FormPublishAsOrkestr_LastSelectedGuid = selItem.GUID;
            }
            catch { }
        }

        #region Events

        private void Timer_initialize_Tick(object? sender, EventArgs e)
        {
            // Stopped first so the check runs once, even if the settings dialog it may open stays
            // up across later intervals.
            timer_initialize.Stop();
            // A request object that reports IsError right after construction means the connection
            // settings are unusable, so the settings dialog opens with null sender and arguments.
            using (OrkestHttpRequest hr = new OrkestHttpRequest())
            {
                if (hr.IsError)
                {
                    mainmenu_edit_setting_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Runs on every close, including the Close() called after extracting a project, so the
        /// last selection is always saved.
        /// </summary>
        private void PublishAsOrkestrWindow_Closing(object? sender, WindowClosingEventArgs e)
        {
            try
            {
                SaveSetting();
            }
            catch { }
        }

        private async void mainmenu_edit_setting_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // The settings dialog returns true only when confirmed; the process list is reloaded
            // only then, because the server or credentials may have changed.
            bool result = await new OrkestrSettingWindow().ShowDialog<bool> (this);
            if (!result)
                return;

            UpdateProcesses();
        }

        private void tool_processes_refresh_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            UpdateProcesses();
        }

        /// <summary>
        /// Replaces the shared process cache with the server's list and rebuilds the view. The
        /// request runs on a worker task, and the error text is passed back through the captured
        /// errorMessage. Exceptions from the request or from JSON parsing come back through the
        /// await and end up in the catch.
        /// </summary>
        private async void UpdateProcesses()
        {
            string errorMessage = "";

            try
            {
                this.UseWaitCursor(true);

                // The cache is emptied before the request, so if the request fails the view is
                // left empty rather than showing stale rows.
                ClassOrkestrData.Processes.Clear();
                SetStatus(Languages.Properties.Resources.Orkest_InfoGetProcesses);

                await Task.Run(() =>
                   {
                       using (OrkestHttpRequest hr = new OrkestHttpRequest())
                       {
                           if (hr.IsError)
                           {
                               errorMessage = hr.ErrorMessage;
                               return;
                           }

                           var result = hr.Get(hr.Server + "/api/process/read");
                           ClassOrkestrData.ProcessItem[] readedProcesses = JsonConvert.DeserializeObject<ClassOrkestrData.ProcessItem[]>(result.ToString());
                           ClassOrkestrData.Processes.AddRange(readedProcesses);
                       }
                   });
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                // Always runs: the cursor is reset, an empty errorMessage clears the status line,
                // and the view is rebuilt from whatever reached the cache.
                this.UseWaitCursor(false);
                SetStatus(errorMessage);

                UpdateDataProcesses();
            }
        }

        /// <summary>
        /// Rebuilds the visible Processes collection from the shared cache, applying the name
        /// filter and keeping the selected row selected. Exceptions are swallowed, so a failed
        /// rebuild leaves a partial list rather than an error.
        /// </summary>
        private void UpdateDataProcesses()
        {
            try
            {
                // Clearing Processes below drops the grid selection, so the selected GUID is
                // captured first unless a GUID is already pending.
                if (string.IsNullOrEmpty(LastSelected_Guid))
                {
                    ClassOrkestrData.ProcessItem selItem = data_processes.GetSelectedObject<ClassOrkestrData.ProcessItem>();
                    if (selItem != null)
                        LastSelected_Guid = selItem.GUID;
                }

                // Only a null GUID falls back to the saved setting; an empty string does not.
                if (LastSelected_Guid == null)
                    LastSelected_Guid = Models.Globals.Variables.FormPublishAsOrkestr_LastSelectedGuid;

                this.Processes.Clear();
                // Clears the version grid while the process rows are rebuilt; the call in finally
                // fills it for the final selection.
                UpdateDataVersions();
                if (ClassOrkestrData.Processes.Count == 0)
                    return;

                foreach (ClassOrkestrData.ProcessItem item in ClassOrkestrData.Processes) 
                {
                    // Фильтр по имени
                    if (NameFilter1.IsNotEmpty())
                    {
                        // Both sides are lower-case, because NameFilter1 is stored lower-cased,
                        // which makes the ordinal Contains case-insensitive. For example, typing
                        // "Inv" stores "inv", and the name "Invoice Bot" becomes "invoice bot",
                        // which matches.
                        if ((item.Name ?? "").ToLower().Contains(NameFilter1) == false)
                            continue;
                    }

                    this.Processes.Add(item);
                    // The index of the row just added, so a match can be selected while the list
                    // is still growing.
                    int rowIndex = Processes.Count - 1;

                    //Выделим на ранее выбранном
                    if (LastSelected_Guid != null)
                        if (LastSelected_Guid == item.GUID)
                        {
                            // UpdateLayout before ScrollIntoView lets the grid realise the new row
                            // so it can scroll to it.
                            data_processes.SelectedIndex = rowIndex;
                            data_processes.UpdateLayout();
                            data_processes.ScrollIntoView(data_processes.SelectedItem, data_processes.Columns[0]);
                        }
                }
                // Reset so that the next rebuild captures the grid's current selection instead of
                // reusing this GUID.
                LastSelected_Guid = null;
            }
            catch
            {
            }
            finally
            {
                // Runs even when the cache is empty or the loop throws, so the version grid always
                // reflects the final selection.
                UpdateDataVersions();
            }
        }

        /// <summary>
        /// Fills Versions for the selected process. A process's versions are fetched once and kept
        /// on the ProcessItem; clearing process.Versions forces another fetch. Failures are
        /// swallowed and leave the grid empty or partly filled.
        /// </summary>
        private async void UpdateDataVersions()
        {
            try
            {
                this.Versions.Clear();

                ClassOrkestrData.ProcessItem? process = data_processes.GetSelectedObject<ClassOrkestrData.ProcessItem>();
                if (process == null)
                    return;

                // Only an empty list triggers the request; the refresh button on the version
                // toolbar empties it on purpose.
                if (process.Versions.Count == 0)
                {
                    try
                    {
                        this.UseWaitCursor(true);

                        await Task.Run(() =>
                        {
                            // Cleared before the request so no stale current version survives a
                            // reload.
                            process.CurrentVersion = null;
                            using (OrkestHttpRequest hr = new OrkestHttpRequest())
                            {
                                if (hr.IsError)
                                    return;

                                var result = hr.Get(hr.Server + "/api/processVersion/read/" + process.GUID);
                                ClassOrkestrData.ProcessVersionItem[] readedVersions = JsonConvert.DeserializeObject<ClassOrkestrData.ProcessVersionItem[]>(result.ToString());
                                process.Versions.AddRange(readedVersions);

                                process.InitalizeVersions();
                            }
                        });
                    }
                    catch { }
                    finally
                    {
                        this.UseWaitCursor(false);
                    }
                }
                foreach (ClassOrkestrData.ProcessVersionItem version in process.Versions) 
                {
                    // Marks as current each version whose id equals the process's
                    // CurrentVersion_Id; every other version is unmarked.
                    version.IsCurrentVersion = process.CurrentVersion_Id == version.id;
                    this.Versions.Add(version);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Bound grid collection holding only the process rows that pass the filter; the full list
        /// stays in ClassOrkestrData.Processes.
        /// </summary>
        public ObservableCollection<ClassOrkestrData.ProcessItem> Processes { get; private set; } = new ObservableCollection<ClassOrkestrData.ProcessItem>();
        public ObservableCollection<ClassOrkestrData.ProcessVersionItem> Versions { get; private set; } = new ObservableCollection<ClassOrkestrData.ProcessVersionItem>();

        /// <summary>
        /// Shows a message in the status bar in the normal theme colour. A message starting with
        /// "403" or containing "Forbidden" is replaced by the localised wrong-credentials text in
        /// red. An "ERROR:" prefix is stripped and the rest is shown in red, so "ERROR:x" displays
        /// as "x". An empty message clears the status bar.
        /// </summary>
        private void SetStatus(string message)
        {
            Color messageColor = App.cThemeManager.ForegroundBrush.Color;
            if (message.StartsWith("403") || message.Contains("Forbidden"))
            {
                message = Languages.Properties.Resources.Orkest_InfoWrongAuth;
                messageColor = Colors.Red;
            }
            if (message.StartsWith("ERROR:"))
            {
                message = message.Substring("ERROR:".Length);
                messageColor = Colors.Red;
            }
            mainstatus_label.Text = message;
            mainstatus_label.Foreground = new SolidColorBrush(messageColor);
        }

        /// <summary>
        /// Process GUID to reselect while UpdateDataProcesses rebuilds the list; it is null between
        /// rebuilds.
        /// </summary>
        private string LastSelected_Guid = null;

        /// <summary>
        /// Reloads the version grid on a pointer release over the process grid, which normally
        /// follows a click that changes the selection.
        /// </summary>
        private void data_processes_PointerReleased(object? sender, Avalonia.Input.PointerReleasedEventArgs e)
        {
            UpdateDataVersions();
        }

        /// <summary>
        /// Asks for a name and description in a two-field dialog. The process is created only when
        /// the dialog is confirmed and the name is non-empty; the description may be left empty.
        /// </summary>
        private async void tool_processes_addprocess_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            try
            {
                var window = new InputBoxTwoFieldsWindow();
                window.FormCaption = Languages.Properties.Resources.Orkest_AddProcessCaption;
                window.LabelCaption1 = Languages.Properties.Resources.Orkest_AddProcessLabelName;
                window.DefaultValue1 = "";
                window.LabelCaption2 = Languages.Properties.Resources.Orkest_AddPackageLabelDescription;
                window.DefaultValue2 = "";

                bool result = await window.ShowDialog<bool>(this);
                if (!result)
                    return;

                if (window.InputValue1.IsEmpty())
                    return;

                AddProcess(window.InputValue1, window.InputValue2);
            }
            catch { }
        }

        /// <summary>
        /// Posts the name and description as request parameters to create a process; the server's
        /// response is not examined.
        /// </summary>
        private async void AddProcess(string processName, string processDesc)
        {
            string errorMessage = "";

            try
            {
                this.UseWaitCursor(true);
                SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);

                await Task.Run(() =>
                {
                    using (OrkestHttpRequest hr = new OrkestHttpRequest())
                    {
                        if (hr.IsError)
                        {
                            errorMessage = hr.ErrorMessage;
                            return;
                        }

                        hr.AddParam("name", processName);
                        hr.AddParam("Description", processDesc);
                        var result = hr.Post(hr.Server + "/api/process/create").ToString();
                    }
                });
            }
            catch (System.Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(errorMessage);
                // The refresh runs even after an error and sets its own status, so the error text
                // set just before is soon replaced.
                UpdateProcesses();
            }
        }

        private async void tool_processes_publish_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            try
            {
                // The project is published locally first; a false result stops the process before
                // anything is sent to the server.
                bool result = await App.MainModel.Publish(true, null, null);
                if (!result)
                    return;
                App.MainModel.AddPublishLog(Languages.Properties.Resources.PublishAsOrkestrLog, "");
                // Lets the UI process pending work, such as showing the new log entry, before the
                // dialog opens.
                App.DoEvents(10);

                // A target process must be selected in the process grid, or nothing is uploaded.
                ClassOrkestrData.ProcessItem? process = data_processes.GetSelectedObject<ClassOrkestrData.ProcessItem>();
                if (process == null)
                    return;

                var window = new InputBoxWindow();
                window.FormCaption = Languages.Properties.Resources.Orkest_PublishVersionCaption;
                window.LabelCaption = Languages.Properties.Resources.Orkest_PublishVersionLabel;
                window.DefaultValue = "";
                // The dialog's check option chooses whether the new version is also made the
                // current version.
                window.CheckOptionTitle = Languages.Properties.Resources.PubOrk_SetCurrent;

                result = await window.ShowDialog<bool>(this);
                if (!result)
                    return;

                PublishProcessVersion(process, window.InputValue, window.CheckOptionChecked);
            }
            catch { }
        }

        /// <summary>
        /// Uploads the selected project's file as a new version of the process and can make it
        /// current. The version name is the file name without extension, followed by the cached
        /// version count plus one. For example, a file "Invoice.ext" with 2 loaded versions gives
        /// "Invoice 3"; if the versions were never loaded, the count is 0 and the name ends in "1".
        /// </summary>
        private async void PublishProcessVersion(ClassOrkestrData.ProcessItem process, string description, bool setCurrent)
        {
            string ProcessGUID = process.GUID;
            string currentFile = "", errorMessage = "";

            try
            {
                // Read on the UI thread before the task starts. An exception here, such as no
                // selected project, goes to the catch with the message.
                currentFile = App.MainModel.GetSelectedProjectContext(true).ProjectRobot.FullName;

                this.UseWaitCursor(true);
                SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);

                await Task.Run(() =>
                {
                    using (OrkestHttpRequest hr = new OrkestHttpRequest())
                    {
                        if (hr.IsError)
                        {
                            errorMessage = hr.ErrorMessage;
                            return;
                        }

                        hr.AddField("ProcessGUID", ProcessGUID);
                        hr.AddField("Name", Path.GetFileNameWithoutExtension(currentFile) + $" {process.Versions.Count + 1}");
                        hr.AddField("Description", description);
                        hr.AddField("ProcessFileName", Path.GetFileName(currentFile));
                        // The whole file is sent as Base64 in a form field, alongside its file
                        // name.
                        hr.AddField("ProcessFile", ClassSystem.ToBase64File(currentFile));

                        var result = hr.Post(hr.Server + "/api/processVersion/create").ToString();

                        // The id of the new version is read from the "guid" property of the create
                        // response and sent in a second PUT. Any failure in this step is
                        // swallowed, so the version still exists but is not made current, and no
                        // error is shown.
                        if (setCurrent)
                        {
                            try
                            {
                                var jsonSingleObject1 = JsonConvert.DeserializeObject<dynamic>(result);
                                string id = $"{jsonSingleObject1.guid}";
                                hr.AddParam("ProcessGUID", ProcessGUID);
                                hr.AddParam("ProcessVersionGUID", id);
                                hr.Put(hr.Server + "/api/process/setProductionVersion");
                            }
                            catch { }
                        }
                    }
                });

            }
            catch (System.Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(errorMessage);
                // The list is refreshed only on success, so an error stays visible in the status
                // bar.
                if (errorMessage.Length == 0)
                    UpdateProcesses();
            }
        }

        private void tool_versions_refresh_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            try
            {
                ClassOrkestrData.ProcessItem? process = data_processes.GetSelectedObject<ClassOrkestrData.ProcessItem>();
                if (process == null)
                    return;

                // Emptying the cached versions forces UpdateDataVersions to fetch them again from
                // the server.
                process.Versions.Clear();
                UpdateDataVersions();
            }
            catch { }
        }

        /// <summary>
        /// Asks for confirmation, then deletes the selected version on the server; any answer other
        /// than Yes cancels.
        /// </summary>
        private async void tool_versions_delete_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            try
            {
                ClassOrkestrData.ProcessVersionItem? processVersion = data_versions.GetSelectedObject<ClassOrkestrData.ProcessVersionItem>();
                if (processVersion == null)
                    return;

                ButtonResult buttonResult = await MessageBox.MessageQuestion(this, Languages.Properties.Resources.Orkest_QDeleteVersion, null);
                if (buttonResult != ButtonResult.Yes)
                    return;

                DeleteProcessVersion(processVersion);
            }
            catch { }
        }

        /// <summary>
        /// Sends a DELETE for the version's GUID, then reloads the whole process list. That reload
        /// clears the shared cache, so the deleted version drops out of the view.
        /// </summary>
        private async void DeleteProcessVersion(ClassOrkestrData.ProcessVersionItem processVersion)
        {
            string errorMessage = "";

            try
            {
                this.UseWaitCursor(true);
                SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);

                await Task.Run(() =>
                {
                    using (OrkestHttpRequest hr = new OrkestHttpRequest())
                    {
                        if (hr.IsError)
                        {
                            errorMessage = hr.ErrorMessage;
                            return;
                        }

                        var result = hr.Delete(hr.Server + "/api/processVersion/delete/" + processVersion.GUID).ToString();
                    }
                });
            }
            catch (System.Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(errorMessage);
                UpdateProcesses();
            }
        }

        /// <summary>
        /// Saves the selected version's file to a location the user chooses, decoding the Base64
        /// content to bytes.
        /// </summary>
        private async void tool_versions_download_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            string errorMessage = "";

            try
            {
                ClassOrkestrData.ProcessVersionItem? selItem = data_versions.GetSelectedObject<ClassOrkestrData.ProcessVersionItem>();
                if (selItem == null)
                    return;

                // Versions loaded in a list may lack file content. In that case the full record is
                // fetched by GUID, synchronously on the UI thread, unlike the other requests.
                if (selItem.ProcessFile.IsEmpty())
                {
                    this.UseWaitCursor(true);
                    SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);

                    using (OrkestHttpRequest hr = new OrkestHttpRequest())
                    {
                        if (hr.IsError)
                        {
                            errorMessage = hr.ErrorMessage;
                            return;
                        }

                        var result = hr.Get(hr.Server + "/api/processVersion/read/" + selItem.GUID).ToString();
                        // The fetched record replaces only the local variable; the cached grid
                        // item keeps its empty content, so the next download fetches it again.
                        selItem = JsonConvert.DeserializeObject<ClassOrkestrData.ProcessVersionItem>(result);
                        SetStatus(errorMessage);
                    }
                }

                this.UseWaitCursor(false);

                // The suggested file name is the version name with characters that are invalid in
                // file names removed.
                string FileName = ClassSystem.RemoveInvalidFilenameCharacters(selItem.Name);
                string ext = DiagramDesigner.Models.Globals.Variables.CompiledProjectExtension;
                var saveOptions = new FilePickerSaveOptions()
                {
                    DefaultExtension = "." + ext,
                    SuggestedFileName = FileName,
                    FileTypeChoices = new FilePickerFileType[]
                    {
                        new FilePickerFileType(Languages.Properties.Resources.FilterRobot)
                        {
                            Patterns = new[] { "*." + ext },
                            MimeTypes = new[] { "*/*"}
                        }
                    }.ToArray()
                };
                // The picker starts in the folder recorded in the PreviousDirectory setting.
                saveOptions.SuggestedStartLocation = DiagramDesigner.Infrastructure.Settings.Instance.PreviousDirectory.ToStorage();

                var resultFile = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(saveOptions);
                if (resultFile == null)
                    return;

                // Invalid Base64 throws here; the catch shows the exception message in the status
                // bar.
                System.IO.File.WriteAllBytes(resultFile.GetPath(),
                System.Convert.FromBase64String(selItem.ProcessFile));
            }
            catch (System.Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(errorMessage);
            }
        }

        /// <summary>
        /// Unpacks a version's file, which is treated as a zip archive, into a chosen folder, and
        /// can then open the project found there. Content is fetched the same way as for a download
        /// when it is missing.
        /// </summary>
        private async void tool_versions_extractasproject_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            string errorMessage = "";

            try
            {
                ClassOrkestrData.ProcessVersionItem? selItem = data_versions.GetSelectedObject<ClassOrkestrData.ProcessVersionItem>();
                if (selItem == null)
                    return;

                if (selItem.ProcessFile.IsEmpty())
                {
                    this.UseWaitCursor(true);
                    SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);

                    using (OrkestHttpRequest hr = new OrkestHttpRequest())
                    {
                        if (hr.IsError)
                        {
                            errorMessage = hr.ErrorMessage;
                            return;
                        }

                        var result = hr.Get(hr.Server + "/api/processVersion/read/" + selItem.GUID).ToString();
                        selItem = JsonConvert.DeserializeObject<ClassOrkestrData.ProcessVersionItem>(result);
                        SetStatus(errorMessage);
                    }
                }

                this.UseWaitCursor(false);

                // The archive is written to a temporary .zip file, because ZipFile.Read reads from
                // a path here.
                string tempfile = MainHelpers.Paths.GetTempFile(".zip");
                System.IO.File.WriteAllBytes(tempfile,
                System.Convert.FromBase64String(selItem.ProcessFile));

                var target = await App.ThisMainWindow.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions());
                // A cancelled folder picker returns an empty list, which ends the action without
                // extracting anything.
                if (target.Count == 0)
                    return;

                string extractpath = target[0].GetPath();

                ZipFile zip = ZipFile.Read(tempfile);
                // All entries are checked before ExtractAll, so an archive with any entry outside
                // the folder writes nothing.
                EnsureEntriesInsideFolder(zip, extractpath);
                zip.ExtractAll(extractpath);
                // The "__app.process" entry is removed after extraction, so it does not remain in
                // the unpacked project folder.
                System.IO.File.Delete(System.IO.Path.Combine(extractpath, "__app.process"));

                ButtonResult buttonResult = await MessageBox.MessageQuestion(this, Languages.Properties.Resources.QuestionOpenProject, null);
                if (buttonResult == ButtonResult.Yes)
                {
                    // Only the top level of the extract folder is searched, and only the first
                    // .sherpa file found is opened. If none is found, the "ERROR:" message shows
                    // in red.
                    string[] files = System.IO.Directory.GetFiles(extractpath, "*.sherpa");
                    if(files.Length == 0)
                    {
                        errorMessage = "ERROR:" + Languages.Properties.Resources.FileNotFound + " *.sherpa";
                        return;
                    }

                    var sherpaFileName = files[0];

                    // The open is queued at Background priority, so it runs after this handler has
                    // returned and the window has started closing.
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        App.MainModel.OpenFromFileName(sherpaFileName);
                    }, DispatcherPriority.Background);
                    Close();
                }
            }
            catch (System.Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(errorMessage);
            }
        }

        /// <summary>
        /// Throws before extraction if any entry's resolved path lies outside the folder. For
        /// example, with folder "/home/u/out", the entry "../x.txt" resolves to "/home/u/x.txt".
        /// That path does not start with "/home/u/out/", so an IOException with message
        /// "ERROR:../x.txt" is raised, and the caller shows it in red.
        /// </summary>
        private static void EnsureEntriesInsideFolder(ZipFile zip, string folder)
        {
            string basePath = Path.GetFullPath(folder);
            // The trailing separator ensures a sibling path such as "/home/u/output/x" does not
            // pass as being inside "/home/u/out".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar))
                basePath += Path.DirectorySeparatorChar;

            foreach (ZipEntry entry in zip)
            {
                // GetFullPath resolves "." and ".." segments, so the comparison uses the real
                // target path.
                string entryPath = Path.GetFullPath(Path.Combine(basePath, entry.FileName));
                if (!entryPath.StartsWith(basePath, StringComparison.Ordinal))
                    throw new IOException("ERROR:" + entry.FileName);
            }
        }

        /// <summary>
        /// Asks for confirmation, then makes the selected version the current one of its process.
        /// </summary>
        private async void tool_versions_setcurrent_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            try
            {
                ClassOrkestrData.ProcessVersionItem? processVersion = data_versions.GetSelectedObject<ClassOrkestrData.ProcessVersionItem>();
                if (processVersion == null)
                    return;

                ButtonResult buttonResult = await MessageBox.MessageQuestion(this, Languages.Properties.Resources.Orkest_QSetCurrent, null);
                if (buttonResult != ButtonResult.Yes)
                    return;

                SetCurrentProcessVersion(processVersion);
            }
            catch { }
        }

        /// <summary>
        /// Takes the process GUID from the version's Process reference, so the action needs no
        /// selection in the process grid.
        /// </summary>
        private void SetCurrentProcessVersion(ClassOrkestrData.ProcessVersionItem processVersion)
        {
            SetCurrentProcessVersion(processVersion.Process.GUID, processVersion.GUID);
        }

        /// <summary>
        /// Sends a PUT with both GUIDs as parameters to make the version current, then reloads the
        /// list so IsCurrentVersion flags reflect the change.
        /// </summary>
        private async void SetCurrentProcessVersion(string ProcessGUID, string ProcessVersionGUID)
        {
            string errorMessage = "";

            try
            {
                this.UseWaitCursor(true);
                SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);

                await Task.Run(() =>
                {
                    using (OrkestHttpRequest hr = new OrkestHttpRequest())
                    {
                        if (hr.IsError)
                        {
                            errorMessage = hr.ErrorMessage;
                            return;
                        }

                        hr.AddParam("ProcessGUID", ProcessGUID);
                        hr.AddParam("ProcessVersionGUID", ProcessVersionGUID);

                        var result = hr.Put(hr.Server + "/api/process/setProductionVersion").ToString();
                    }
                });
            }
            catch (System.Exception ex)
            {
                errorMessage = ex.Message;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(errorMessage);
                UpdateProcesses();
            }
        }

        #endregion

        #region Фильтры

        /// <summary>
        /// Lower-cased name filter applied in UpdateDataProcesses; an empty value shows every
        /// cached process.
        /// </summary>
        public string NameFilter1 = "";
        private void txtFilter1_TextChanged(object? sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                if (tb == null)
                    return;

                // The stored filter is lower-cased while tb.Text is raw, so text containing
                // capitals counts as a change on every event.
                if (this.NameFilter1 != tb.Text)
                {
                    // Only the view is rebuilt from the cached list; filtering makes no server
                    // request.
                    this.NameFilter1 = (tb.Text ?? "").ToLower();
                    // Пересоздадим список
                    UpdateDataProcesses();
                }

            }
            catch { }
        }

        #endregion

    }
}
