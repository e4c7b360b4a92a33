/*
 * Tracks which packages from the remote server are installed locally and in which version.
 * Initialize starts a timer whose first tick comes after 10 seconds. Each tick reloads both lists
 * through LoadItems and then runs CompareItems with events on, so DifferentVersion fires for
 * outdated packages. LocalItems, RemoteItems and LastError are public and are cleared and refilled
 * on each load. A caller that loads by hand must await LoadItems before CompareItems, because
 * comparison only reads what the last load left.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using static DiagramDesigner.ClassOrkestrData;
using AvaloniaEdit.Utils;
using System.IO;
using MainHelpers;
using System.Text;
using Avalonia.Media;

namespace DiagramDesigner
{
    public class ClassControlRemotePackages
    {
        /// <summary>
        /// Raised from CompareItems with the remote package whose current version differs from a
        /// local one. On the timer path it is raised on a thread-pool thread, not the UI thread.
        /// </summary>
        public event EventHandler<ClassOrkestrData.PackageItem> DifferentVersion;

        private System.Timers.Timer TimerUpdate;

        public List<PackageVersionItem> LocalItems = new List<PackageVersionItem>();

        public List<PackageItem> RemoteItems = new List<PackageItem>();

        public string LastError = "";

        private SemaphoreSlim LoadItemsSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// The timer is created only once, so repeated calls do nothing.
        /// </summary>
        internal void Initialize()
        {
            if(TimerUpdate == null)
            {
                this.TimerUpdate = new System.Timers.Timer();
                this.TimerUpdate.Elapsed += TimerUpdate_Elapsed;
                this.TimerUpdate.Interval = 10000;
                TimerUpdate.Start();
            }
        }

        internal void StartUpdate()
        {
            this.TimerUpdate?.Start();
        }

        internal void StopUpdate()
        {
            this.TimerUpdate?.Stop();
        }

        /// <summary>
        /// Stopping first keeps ticks from overlapping while a slow load runs. After the first tick
        /// the interval becomes 300000 ms (5 minutes). The finally block restarts the timer even
        /// when loading or comparing fails.
        /// </summary>
        private async void TimerUpdate_Elapsed(object? sender, ElapsedEventArgs e)
        {
            try
            {
                this.TimerUpdate.Stop();
                this.TimerUpdate.Interval = 300000;
                await this.LoadItems();
                this.CompareItems(true);
            }
            catch { }
            finally
            {
                try
                {
                    this.TimerUpdate.Start();
                }
                catch { }
            }
        }

        public async Task LoadItems()
        {
            this.LastError = "";
            // WaitAsync(0) does not wait: if a load is already running, this call returns at once
            // without loading, after having cleared LastError.
            if (!await this.LoadItemsSemaphore.WaitAsync(0)) { return; }
            try
            {
                // Both loads run one after the other on a pool thread, local first, then remote,
                // and they fill the shared lists in place.
                await Task.Run(() => { this.LoadLocalItems(); this.LoadRemoteItems(); });
            }
            catch { }
            finally
            {
                this.LoadItemsSemaphore.Release();
            }
        }

        private void LoadLocalItems()
        {
            try
            {
                this.LocalItems.Clear();
                // A package version counts only if a .xaml file with the same base name sits
                // beside its .json, for example v2.json needs v2.xaml. Unreadable or invalid JSON
                // files are skipped one by one.
                foreach (string file in Directory.GetFiles(Paths.PathPackages, "*.json", SearchOption.AllDirectories))
                {
                    if (File.Exists(Path.ChangeExtension(file, ".xaml")))
                    {
                        try
                        {
                            PackageVersionItem pvi = JsonConvert.DeserializeObject<PackageVersionItem>(File.ReadAllText(file, Encoding.UTF8));
                            if (pvi != null) { this.LocalItems.Add(pvi); }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        private void LoadRemoteItems()
        {
            try
            {
                this.RemoteItems.Clear();
                using (OrkestHttpRequest httpRequest = new OrkestHttpRequest())
                {
                    // If the request object reports an error, RemoteItems stays empty and
                    // LastError carries its message.
                    if (httpRequest.IsError)
                    {
                        this.LastError = httpRequest.ErrorMessage;
                        return;
                    }
                    // The first request lists packages with process_type=1. Versions are then
                    // fetched per package, keyed by GUID.
                    var responce = httpRequest.Get(httpRequest.Server + "/api/process/read?process_type=1");
                    PackageItem[] array = JsonConvert.DeserializeObject<PackageItem[]>(responce.ToString());
                    this.RemoteItems.AddRange(array);
                    // A failed version request for one package leaves that package's Versions
                    // unfilled and moves on to the next package.
                    foreach (PackageItem p in this.RemoteItems)
                    {
                        try
                        {
                            responce = httpRequest.Get(httpRequest.Server + "/api/processVersion/read/" + p.GUID);
                            PackageVersionItem[] versions = JsonConvert.DeserializeObject<PackageVersionItem[]>(responce.ToString());
                            p.Versions.AddRange(versions);
                            p.InitalizeVersions();
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                this.LastError = ex.Message;
            }
        }

        /// <summary>
        /// Resets every remote item's Status to None, then checks the item against every local
        /// version with the same process id. A later match overwrites an earlier one. For example,
        /// with current version 7 and local ids 5 then 7, local 5 sets OutVersion and raises the
        /// event, then local 7 sets Installed, while LocalVersion stays 5.
        /// </summary>
        public void CompareItems(bool needEvent)
        {
            try
            {
                foreach (PackageItem item in this.RemoteItems)
                {
                    item.Status = PackageItemStatusEnum.None;
                    foreach (PackageVersionItem local in this.LocalItems)
                    {
                        if (local.Process != null && local.Process.id == item.id)
                        {
                            item.Status = PackageItemStatusEnum.Installed;
                            // A local id equal to the server's current version id means up to
                            // date. Any other id marks the package outdated and records both ids.
                            if (item.CurrentVersion_Id != local.id)
                            {
                                item.Status = PackageItemStatusEnum.OutVersion;
                                item.LocalVersion = local.id;
                                item.RemoteVersion = item.CurrentVersion_Id;
                                if (needEvent)
                                {
                                    this.DifferentVersion?.Invoke(this, item);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }
    }
}
