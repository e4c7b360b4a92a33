/*
 * Fills the package tab of the manager window: remote package items held in App.MainModel are
 * copied into DataPackages with status text and tooltips, and the versions of the selected package
 * go into DataVersions. Toolbar handlers ask for confirmation or input and then call worker
 * methods. Some workers send create, publish, delete or set-production requests on a background
 * task; install and uninstall write or delete files in the packages folder. The workers turn on
 * the wait cursor, report any error through SetStatus and end with UpdatePackages. Double-click
 * handlers edit names, captions and versions of local toolboxes and their blocks and save them.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using DiagramDesigner.Infrastructure;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.Models;
using EditMyBlocks;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using static DiagramDesigner.ClassOrkestrData;
using Avalonia.Platform.Storage;
using Newtonsoft.Json;
using System.Text;

namespace DiagramDesigner.Windows
{
    public partial class ManagerPackageWindow : Window
    {
        /// <summary>
        /// Rebuilds DataPackages from the remote items and restores the previous selection by GUID,
        /// because clearing the collection drops the grid's selection.
        /// </summary>
        private void UpdateDataPackages()
        {
            try
            {
                // With no GUID handed in beforehand, the current grid selection is captured here,
                // before the Clear call below discards it.
                if (LastSelected_Guid == null)
                {
                    var sel = data_packages.GetSelectedObject<PackageItem>();
                    if (sel != null)
                    {
                        LastSelected_Guid = sel.GUID;
                    }
                }
                if (LastSelected_Guid == null)
                {
                    // Last fallback is the GUID kept in the global variables, so a selection can
                    // also be restored when the grid had none.
                    LastSelected_Guid = Globals.Variables.FormManagerPackage_LastSelectedGuid;
                }
                DataPackages.Clear();
                // Refreshes the versions list against the just-cleared packages list, before any
                // rows are added back.
                UpdateDataVersions();
                if (App.MainModel.cRemotePackages.RemoteItems.Count == 0)
                {
                    // Returning here still runs the finally block, so the versions list is
                    // refreshed even when there are no remote items.
                    return;
                }
                foreach (var item in App.MainModel.cRemotePackages.RemoteItems)
                {
                    // Status text and tooltip are recomputed on every rebuild, so they always
                    // match the item's Status at refresh time.
                    item.TextStatus = GetTextStatusFromStatus(item);
                    item.ToolTip = GetToolTipFromStatus(item);
                    DataPackages.Add(item);
                    if (LastSelected_Guid != null && LastSelected_Guid == item.GUID)
                    {
                        // The matching item was just appended, so its index is Count - 1; for
                        // example, if it is the third item added, Count is 3 and index 2 is
                        // selected. UpdateLayout makes the grid apply the selection at once.
                        data_packages.SelectedIndex = DataPackages.Count - 1;
                        data_packages.UpdateLayout();
                    }
                }
                // When no GUID was known, the first row is selected so the versions list has a
                // package to show.
                if (LastSelected_Guid.IsEmpty() && DataPackages.Count > 0)
                {
                    data_packages.SelectedIndex = 0;
                }
                // Cleared so the next rebuild reads the selection from the grid again instead of
                // reusing this GUID.
                LastSelected_Guid = null;
            }
            catch
            { }
            finally
            {
                // Runs after success, early return or a swallowed exception, so DataVersions
                // always follows whatever row ended up selected.
                UpdateDataVersions();
            }
        }

        /// <summary>
        /// Maps a package's Status to tooltip text. For OutVersion, the local version name fills
        /// slot {0} and the remote one slot {1} of the localized format string. For example, local
        /// "1.2" and remote "1.3" go into those two slots. If either name is empty the tooltip is
        /// empty. Any status not handled here also yields an empty string.
        /// </summary>
        private string GetToolTipFromStatus(PackageItem package)
        {
            if (package.Status == PackageItemStatusEnum.OutVersion)
            {
                var tooltip = "";
                var localVersion = package.GetLocalVersionName();
                var remoteVersion = package.GetRemoteVersionName();
                if (localVersion.IsEmpty() || remoteVersion.IsEmpty())
                {
                    return tooltip;
                }
                return string.Format(Languages.Properties.Resources.OutVersionDescription, localVersion, remoteVersion);
            }
            if (package.Status == PackageItemStatusEnum.None)
            {
                return Languages.Properties.Resources.NotInstalled;
            }
            if (package.Status == PackageItemStatusEnum.Installed)
            {
                return Languages.Properties.Resources.InstalledLastVersion;
            }
            return "";
        }

        /// <summary>
        /// Short marker for the status column: "V" for Installed, "!!!" for OutVersion, and an
        /// empty string for every other status, including None.
        /// </summary>
        private string GetTextStatusFromStatus(PackageItem package)
        {
            if (package.Status == PackageItemStatusEnum.Installed)
            {
                return "V";
            }
            if (package.Status == PackageItemStatusEnum.OutVersion)
            {
                return "!!!";
            }
            return "";
        }

        /// <summary>
        /// Rebuilds DataVersions from the selected package and flags each version whose id equals
        /// the package's CurrentVersion_Id. With no selection, the list is left empty. An exception
        /// is discarded and leaves whatever was added so far.
        /// </summary>
        private void UpdateDataVersions()
        {
            try
            {
                DataVersions.Clear();
                var package = data_packages.GetSelectedObject<PackageItem>();
                if (package == null)
                {
                    return ;
                }
                foreach (var item in package.Versions)
                {
                    item.IsCurrentVersion = (package.CurrentVersion_Id == item.id);
                    DataVersions.Add(item);
                }
                return ;
            }
            catch
            { }
        }

        /// <summary>
        /// Asks for a name and a description. Cancelling the dialog or leaving the name empty stops
        /// here. An empty description is still sent.
        /// </summary>
        private async void tool_packages_addpackage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var wnd = new InputBoxTwoFieldsWindow();
                wnd.FormCaption = Languages.Properties.Resources.Orkest_AddPackageCaption;
                wnd.LabelCaption1 = Languages.Properties.Resources.Orkest_AddPackageLabelName;
                wnd.DefaultValue1 = "";
                wnd.LabelCaption2 = Languages.Properties.Resources.Orkest_AddPackageLabelDescription; ;
                wnd.DefaultValue2 = "";
                if (!(await wnd.ShowDialog<bool>(this)))
                {
                    return;
                }
                if (wnd.InputValue1.IsEmpty())
                {
                    return;
                }
                // AddPackage is async void and is not awaited, so this handler returns while the
                // request is still running.
                AddPackage(wnd.InputValue1, wnd.InputValue2);
            }
            catch
            { }
        }

        /// <summary>
        /// Creates a package on the server. The request is built and posted inside Task.Run so the
        /// UI thread stays free. error_message is captured by the lambda, written on the worker
        /// thread and read in finally after the await completes. process_type is always "1" and the
        /// response text is discarded.
        /// </summary>
        private async void AddPackage(string processName, string processDesc)
        {
            var error_message = "";
            try
            {
                this.UseWaitCursor(true);
                SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);
                await System.Threading.Tasks.Task.Run(() =>
                {
                    using (var request = new OrkestHttpRequest())
                    {
                        // When the request object reports an error as soon as it is created, its
                        // message becomes the status and nothing is posted.
                        if (request.IsError)
                        {
                            error_message = request.ErrorMessage;
                            return;
                        }
                        request.AddParam("name", processName);
                        request.AddParam("Description", processDesc);
                        request.AddParam("process_type", "1");
                        var response = request.Post(request.Server + $"/api/process/create").ToString();
                    }
                });
                return;
            }
            catch (Exception ex)
            {
                error_message = ex.Message;
                return ;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(error_message);
                // The refresh runs in finally, so the list is reloaded whether the request
                // succeeded or failed.
                UpdatePackages();
            }
        }

        /// <summary>
        /// Installs the selected package after a Yes answer; any other button leaves things
        /// unchanged.
        /// </summary>
        private async void tool_packages_install_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var package = data_packages.GetSelectedObject<PackageItem>();
                if (package == null)
                {
                    return;
                }
                var res = await MessageBox.MessageQuestion(this, Languages.Properties.Resources.Orkest_QInstallPackage);
                if (res != MsBox.Avalonia.Enums.ButtonResult.Yes)
                {
                    return;
                }
                InstallPackage(package);
            }
            catch
            {}
        }

        /// <summary>
        /// Uninstall is skipped for packages whose Status is None, since there are no local files
        /// for them.
        /// </summary>
        private async void tool_packages_uninstall_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var package = data_packages.GetSelectedObject<PackageItem>();
                if (package == null)
                {
                    return;
                }
                if (package.Status == PackageItemStatusEnum.None)
                {
                    return;
                }
                var res = await MessageBox.MessageQuestion(this, Languages.Properties.Resources.Orkest_QUninstallPackage);
                if (res != MsBox.Avalonia.Enums.ButtonResult.Yes)
                {
                    return;
                }
                UninstallPackage(package);
            }
            catch
            { }
        }

        /// <summary>
        /// Installs the package's current version locally. Its payload is written under the
        /// packages folder using GetNameForFile, and a JSON sidecar with the same base name holds
        /// the version metadata. If the payload is not yet held in memory, it is first fetched on
        /// the calling thread through LoadProcessFile.
        /// </summary>
        private void InstallPackage(PackageItem package)
        {
            try
            {
                // A package without a current version has nothing to install.
                if (package.CurrentVersion == null)
                {
                    return;
                }
                var tmp = package.CurrentVersion;
                var fn = System.IO.Path.Combine(MainHelpers.Paths.PathPackages, tmp.GetNameForFile());
                // The payload is fetched only when ProcessFile is null or empty; one already held
                // is reused.
                if (string.IsNullOrEmpty(tmp.ProcessFile))
                {
                    var error_message = "";
                    try
                    {
                        this.UseWaitCursor(true);
                        SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);
                        error_message = tmp.LoadProcessFile();
                        SetStatus(error_message);
                    }
                    catch (Exception ex)
                    {
                        error_message = ex.Message;
                    }
                    finally
                    {
                        this.UseWaitCursor(false);
                        SetStatus(error_message);
                    }
                    if (!string.IsNullOrEmpty(error_message))
                    {
                        return;
                    }
                }
                // The payload is stored as base64 and written back as raw bytes. If
                // LoadProcessFile above returned an error, the install stops there and nothing is
                // written.
                File.WriteAllBytes(fn, Convert.FromBase64String(tmp.ProcessFile));
                // ChangeExtension swaps only the extension, so for example "pkg.xaml" gets the
                // sidecar "pkg.json" in the same folder; UninstallPackage derives the same two
                // paths.
                var newfn = System.IO.Path.ChangeExtension(fn, ".json");
                // ProcessFile is cleared before serializing so the sidecar holds metadata only.
                // The in-memory version also loses its payload, so a later install or export
                // fetches it again.
                tmp.ProcessFile = null;
                File.WriteAllText(newfn, JsonConvert.SerializeObject(tmp), Encoding.UTF8);
                // Marks that the local packages changed, then the package list is refreshed so the
                // new Status shows.
                IsChangedLocalPackages = true;
                UpdatePackages();
                return;
            }
            catch
            { }
        }
        
        /// <summary>
        /// Removes both files written by InstallPackage, using the same path derivation from the
        /// current version. File.Delete raises no error for a missing file, so a missing sidecar
        /// does not stop the payload from being deleted.
        /// </summary>
        private void UninstallPackage(PackageItem package)
        {
            try
            {
                if (package.CurrentVersion == null)
                {
                    return;
                }
                var tmp = package.CurrentVersion;
                var fn = System.IO.Path.Combine(MainHelpers.Paths.PathPackages, tmp.GetNameForFile());
                File.Delete(System.IO.Path.ChangeExtension(fn, ".json"));
                File.Delete(fn);
                IsChangedLocalPackages = true;
                UpdatePackages();
                return;
            }
            catch
            { }
        }

        /// <summary>
        /// The publish dialog is given LocalPackages to choose from. Its Description and
        /// SelectedItem are used only when the dialog returns true.
        /// </summary>
        private async void tool_packages_publish_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var package = data_packages.GetSelectedObject<PackageItem>();
                if (package == null)
                {
                    return;
                }
                var wnd = new PublishPackageVersionWindow();
                wnd.SetLocalPackages(LocalPackages);
                if (!(await wnd.ShowDialog<bool>(this)))
                {
                    return;
                }
                PublishPackageVersion(package, wnd.Description, wnd.SelectedItem);
            }
            catch
            { }
        }

        /// <summary>
        /// Uploads a local file as a new version of the package. The version name is the file name
        /// without extension, a space, and the current version count plus one. For example,
        /// "flow.xaml" with 2 existing versions becomes "flow 3". The file content is sent as
        /// produced by ToBase64File.
        /// </summary>
        private async void PublishPackageVersion(PackageItem package, string description, ClassData selectedItem)
        {
            var error_message = "";
            try
            {
                this.UseWaitCursor(true);
                SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);
                await System.Threading.Tasks.Task.Run(() =>
                {
                    using (var request = new OrkestHttpRequest())
                    {
                        if (request.IsError)
                        {
                            error_message = request.ErrorMessage;
                            return;
                        }
                        var fn = selectedItem.FileName;
                        request.AddField("ProcessGUID", package.GUID);
                        request.AddField("Name", Path.GetFileNameWithoutExtension(fn) + $" {package.Versions.Count+1}");
                        request.AddField("Description", description);
                        request.AddField("ProcessFileName", Path.GetFileName(fn));
                        request.AddField("ProcessFile", fn.ToBase64File());
                        var response = request.Post(request.Server + $"/api/processVersion/create").ToString();
                    }
                });
                return;
            }
            catch (Exception ex)
            {
                error_message = ex.Message;
                return;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(error_message);
                // Unlike the other request workers, this one refreshes the list only when no error
                // message was recorded.
                if (error_message.Length == 0)
                {
                    UpdatePackages();
                }
            }
        }
        /// <summary>
        /// Deletes the selected version after a Yes answer.
        /// </summary>
        private async void tool_versions_delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var packageVersion = data_versions.GetSelectedObject<PackageVersionItem>();
                if (packageVersion == null)
                {
                    return;
                }
                var res = await MessageBox.MessageQuestion(this, Languages.Properties.Resources.Orkest_QDeleteVersion);
                if (res != MsBox.Avalonia.Enums.ButtonResult.Yes)
                {
                    return;
                }
                DeletePackageVersion(packageVersion);
            }
            catch
            { }
        }
        
        /// <summary>
        /// Sends a DELETE request with the version GUID appended to the path. The status shows any
        /// error, and the list is reloaded afterwards in every case.
        /// </summary>
        private async void DeletePackageVersion(PackageVersionItem packageVersion)
        {
            var error_message = "";
            try
            {
                this.UseWaitCursor(true);
                SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);
                await System.Threading.Tasks.Task.Run(() =>
                {
                    using (var request = new OrkestHttpRequest())
                    {
                        if (request.IsError)
                        {
                            error_message = request.ErrorMessage;
                            return;
                        }
                        var response = request.Delete(request.Server + $"/api/processVersion/delete/" + packageVersion.GUID).ToString();
                    }
                });
                return;
            }
            catch (Exception ex)
            {
                error_message = ex.Message;
                return;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(error_message);
                UpdatePackages();
            }
        }

        /// <summary>
        /// Exports the selected version's payload to a file chosen by the user. The payload is
        /// fetched first if it is not held yet, then decoded from base64 and written as raw bytes.
        /// The suggested name comes from GetNameForFile with invalid filename characters removed.
        /// If the picker is cancelled, a payload loaded here stays in selItem.ProcessFile.
        /// </summary>
        private async void tool_versions_exportfile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selItem = data_versions.GetSelectedObject<PackageVersionItem>();
                if (selItem == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(selItem.ProcessFile))
                {
                    var error_message = "";
                    try
                    {
                        this.UseWaitCursor(true);
                        SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);
                        error_message = selItem.LoadProcessFile();
                        SetStatus(error_message);
                    }
                    catch (Exception ex)
                    {
                        error_message = ex.Message;
                    }
                    finally
                    {
                        this.UseWaitCursor(false);
                        SetStatus(error_message);
                    }
                    if (!string.IsNullOrEmpty(error_message))
                    {
                        return;
                    }
                }
                var fn = selItem.GetNameForFile();
                fn = fn.RemoveInvalidFilenameCharacters();
                var opt = new FilePickerSaveOptions();
                opt.DefaultExtension = ".xaml";
                opt.SuggestedFileName = fn;
                var lst = new List<FilePickerFileType>();
                // ".xaml" is offered first and is also the default extension; "All files" allows
                // any other name.
                lst.Add(new FilePickerFileType("Toolbox (*.xaml)") { Patterns = new[] { "*.xaml" }, MimeTypes = new[] { "*/*" } });
                lst.Add(new FilePickerFileType(Languages.Properties.Resources.AllFiles) { Patterns = new[] { "*.*" }, MimeTypes = new[] { "*/*" } });
                opt.FileTypeChoices = lst.ToArray();
                // The picker starts in the directory stored in the settings as PreviousDirectory.
                opt.SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage();
                var res = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(opt);
                if (res == null)
                {
                    return;
                }
                // The picked storage item is turned back into a file system path, because
                // File.WriteAllBytes needs one.
                fn = res.GetPath();
                File.WriteAllBytes(fn, Convert.FromBase64String(selItem.ProcessFile));
            }
            catch
            { }
        }

        /// <summary>
        /// Makes the selected version the production version after a Yes answer.
        /// </summary>
        private async void tool_versions_setcurrent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var packageVersion = data_versions.GetSelectedObject<PackageVersionItem>();
                if (packageVersion == null)
                {
                    return;
                }
                var res = await MessageBox.MessageQuestion(this, Languages.Properties.Resources.Orkest_QSetCurrent);
                if (res != MsBox.Avalonia.Enums.ButtonResult.Yes)
                {
                    return;
                }
                SetCurrentPackageVersion(packageVersion);
            }
            catch
            { }
        }

        /// <summary>
        /// Sends a PUT request that names both the owning process GUID and this version's GUID. The
        /// list is reloaded afterwards whether it succeeded or not, so the current-version flags in
        /// the versions list update.
        /// </summary>
        private async void SetCurrentPackageVersion(PackageVersionItem packageVersion)
        {
            var error_message = "";
            try
            {
                this.UseWaitCursor(true);
                SetStatus(Languages.Properties.Resources.Orkest_InfoRunRequest);
                await System.Threading.Tasks.Task.Run(() =>
                {
                    using (var request = new OrkestHttpRequest())
                    {
                        if (request.IsError)
                        {
                            error_message = request.ErrorMessage;
                            return;
                        }
                        request.AddParam("ProcessGUID", packageVersion.Process.GUID );
                        request.AddParam("ProcessVersionGUID", packageVersion.GUID );
                        var response = request.Put(request.Server + $"/api/process/setProductionVersion").ToString();
                    }
                });
                return;
            }
            catch (Exception ex)
            {
                error_message = ex.Message;
                return;
            }
            finally
            {
                this.UseWaitCursor(false);
                SetStatus(error_message);
                UpdatePackages();
            }
        }

        /// <summary>
        /// Refreshes the versions list when the pointer is released over the packages grid, so a
        /// mouse click on another package shows that package's versions.
        /// </summary>
        private void data_packages_MouseUp(object sender, Avalonia.Input.PointerReleasedEventArgs e)
        {
            UpdateDataVersions();
        }

        /// <summary>
        /// Edits the selected local toolbox's file name, caption and version through a three-field
        /// dialog. Each field is acted on only when its value differs from the current one, so a
        /// single edit can save the toolbox up to three times.
        /// </summary>
        private async void data_localpackages_MouseDoubleClick(object sender, Avalonia.Input.TappedEventArgs e)
        {
            try
            {
                var sel = data_localpackages.GetSelectedObject<ClassCategory>();
                if (sel == null)
                {
                    return;
                }
                var wnd = new InputBoxThreeFieldsWindow();
                wnd.FormCaption = Languages.Properties.Resources.Orkest_AddProcessCaption;
                wnd.LabelCaption1 = "File Name";
                wnd.DefaultValue1 = sel.Name;
                wnd.LabelCaption2 = "Caption";
                wnd.DefaultValue2 = sel.Caption;
                wnd.LabelCaption3 = "Version";
                wnd.DefaultValue3 = sel.Version;
                if (!(await wnd.ShowDialog<bool>(this)))
                {
                    return;
                }
                if (wnd.InputValue1 != sel.Name)
                {
                    var newName = wnd.InputValue1 ?? "";
                    // RenameToolbox is awaited and SaveToolbox follows only when it returns true;
                    // the file name passed is the one read from sel at this point.
                    var error = await RenameToolbox(sel.FileName, newName);
                    if (error == true)
                    {
                        SaveToolbox(sel.FileName);
                    }
                }
                if (wnd.InputValue2 != sel.Caption)
                {
                    // The settings object is changed and saved before the displayed property is
                    // updated. A null input is stored as an empty string in both places.
                    sel.ToolboxSettings.Caption = wnd.InputValue2 ?? "";
                    SaveToolbox(sel.FileName);
                    sel.Caption = wnd.InputValue2 ?? "";
                }
                if (wnd.InputValue3 != sel.Version)
                {
                    sel.ToolboxSettings.Version = wnd.InputValue3 ?? "";
                    SaveToolbox(sel.FileName);
                    sel.Version = wnd.InputValue3 ?? "";
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Edits the display name, tooltip and version of the selected block in the selected
        /// toolbox. Both selections are required, and each changed field saves the block's file.
        /// </summary>
        private async void data_blockslocalpackages_MouseDoubleClick(object sender, Avalonia.Input.TappedEventArgs e)
        {
            try
            {
                var modelCat = data_localpackages.GetSelectedObject<ClassCategory>();
                var modelToolbox = data_blockslocalpackages.GetSelectedObject<ClassToolbox>();
                if (modelCat == null || modelToolbox == null)
                {
                    return;
                }
                var wnd = new InputBoxThreeFieldsWindow();
                wnd.FormCaption = Languages.Properties.Resources.Orkest_AddProcessCaption;
                wnd.LabelCaption1 = "Name";
                wnd.DefaultValue1 = modelToolbox.DisplayName;
                wnd.LabelCaption2 = "ToolTip";
                wnd.DefaultValue2 = modelToolbox.FriendlyName;
                wnd.LabelCaption3 = "Version";
                wnd.DefaultValue3 = modelToolbox.Version;
                if (!(await wnd.ShowDialog<bool>(this)))
                {
                    return;
                }

                if (wnd.InputValue1 != modelToolbox.DisplayName)
                {
                    // Same order as for toolboxes: settings first, then save, then the displayed
                    // property, with null input stored as an empty string.
                    modelToolbox.ToolboxItemSettings.DisplayName = wnd.InputValue1 ?? "";
                    SaveToolbox(modelToolbox.FileName);
                    modelToolbox.DisplayName = wnd.InputValue1 ?? "";
                }
                if (wnd.InputValue2 != modelToolbox.FriendlyName)
                {
                    modelToolbox.ToolboxItemSettings.FriendlyName = wnd.InputValue2 ?? "";
                    SaveToolbox(modelToolbox.FileName);
                    modelToolbox.FriendlyName = wnd.InputValue2 ?? "";
                }
                if (wnd.InputValue3 != modelToolbox.Version)
                {
                    modelToolbox.ToolboxItemSettings.Version = wnd.InputValue3 ?? "";
                    SaveToolbox(modelToolbox.FileName);
                    modelToolbox.Version = wnd.InputValue3 ?? "";
                }
            }
            catch
            { }
        }
    }
}
