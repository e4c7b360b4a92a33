using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Helpers;
using MainHelpers;
using Newtonsoft.Json;

namespace BelvaDor.Models
{
    /// <summary>
    /// The robots the launcher lists: the local ones (robot files under the user's robots folder,
    /// Paths.PathMyRobotsDocuments, one folder each), the remote ones (robot files added by their
    /// path, kept in the robot setting "RemoteScripts") and the orchestrator's processes (their
    /// production version is fetched into the work data before each launch).
    /// </summary>
    public class ClassLaunchScripts
    {
        public class LaunchScriptsItem
        {
            public string FileName { get; set; } = "";
            public string Name { get; set; } = "";
            public bool IsRemote { get; set; }
            public bool IsOrkest { get; set; }

            /// <summary>The orchestrator process (its guid and its production version's id).</summary>
            public string GUID { get; set; } = "";
            public string ProcessVersionId { get; set; } = "";

            /// <summary>
            /// Drops what a run of an orchestrator process left: the file of its version, fetched
            /// again before the next launch.
            /// </summary>
            public void ClearTempData()
            {
                if (IsOrkest && File.Exists(FileName))
                    File.Delete(FileName);
            }
        }

        /// <summary>A process as the orchestrator lists it (/api/process/read).</summary>
        public class ProcessItem
        {
            [JsonProperty("id")]
            public string id { get; set; } = "";
            [JsonProperty("guid")]
            public string GUID { get; set; } = "";
            [JsonProperty("name")]
            public string Name { get; set; } = "";
            [JsonProperty("process_version_id")]
            public string process_version_id { get; set; } = "";
        }

        /// <summary>A version of a process (/api/processVersion/read); ProcessFile is the robot file in Base64.</summary>
        public class ProcessVersionItem
        {
            [JsonProperty("id")]
            public string id { get; set; } = "";
            [JsonProperty("guid")]
            public string GUID { get; set; } = "";
            [JsonProperty("name")]
            public string Name { get; set; } = "";
            [JsonProperty("process_file_name")]
            public string ProcessFileName { get; set; } = "";
            [JsonProperty("process_file")]
            public string ProcessFile { get; set; } = "";
        }

        private readonly object _lock = new object();
        private List<LaunchScriptsItem> _items = new List<LaunchScriptsItem>();
        private List<LaunchScriptsItem> _orkestItems = new List<LaunchScriptsItem>();
        private List<string> _remoteScripts;

        /// <summary>The robots as the last Load left them (a copy: the list may change meanwhile).</summary>
        public List<LaunchScriptsItem> Items
        {
            get { lock (_lock) return _items.ToList(); }
        }

        /// <summary>Reads the list again: the local robot files, the remote ones and the orchestrator's last known processes.</summary>
        public void Load()
        {
            var items = new List<LaunchScriptsItem>();
            try
            {
                if (Directory.Exists(Paths.PathMyRobotsDocuments))
                {
                    foreach (string file in Directory.GetFiles(Paths.PathMyRobotsDocuments, "*.robot", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                        items.Add(new LaunchScriptsItem { FileName = file, Name = Path.GetFileNameWithoutExtension(file) });
                }
            }
            catch (Exception ex)
            {
                Program.cLog?.WriteProcessLog(ex);
            }

            lock (_lock)
            {
                _remoteScripts ??= Program.cSetting.GetStringArray("RemoteScripts").ToList();
                foreach (string file in _remoteScripts)
                    items.Add(new LaunchScriptsItem { FileName = file, Name = Path.GetFileNameWithoutExtension(file), IsRemote = true });
                items.AddRange(_orkestItems);
                _items = items;
            }
        }

        public LaunchScriptsItem GetItem(string fileName)
        {
            lock (_lock)
                return _items.FirstOrDefault(i => i.FileName == fileName);
        }

        /// <summary>
        /// The robots started one after another with -autorun: those the robot setting
        /// "StartupRobots" names (by name or file, separated by '|'), in its order.
        /// </summary>
        public List<LaunchScriptsItem> GetStartup()
        {
            var list = new List<LaunchScriptsItem>();
            lock (_lock)
            {
                foreach (string name in Program.cSetting.GetStringArray("StartupRobots"))
                {
                    var item = _items.FirstOrDefault(i => i.FileName == name.Trim()) ?? _items.FirstOrDefault(i => i.Name == name.Trim());
                    if (item != null)
                        list.Add(item);
                }
            }
            return list;
        }

        public void AddRemoteScript(string fileName)
        {
            Load();
            lock (_lock)
            {
                if (!_remoteScripts.Contains(fileName))
                    _remoteScripts.Add(fileName);
            }
            Load();
        }

        public void DeleteRemoteScript(string fileName)
        {
            lock (_lock)
                _remoteScripts.Remove(fileName);
        }

        public void SaveRemoteScripts()
        {
            lock (_lock)
                Program.cSetting.SetStringArray("RemoteScripts", _remoteScripts.ToArray());
            Program.cSetting.SaveRobotSetting();
        }

        /// <summary>
        /// Asks the orchestrator for its robot processes and takes them into the list; gives the
        /// number of processes that came, went or changed their production version.
        /// </summary>
        public int LoadOrkestProcesses()
        {
            string json = Request("/api/process/read?process_type=0");
            var processes = JsonConvert.DeserializeObject<List<ProcessItem>>(json) ?? new List<ProcessItem>();
            var items = processes.Select(p => new LaunchScriptsItem
            {
                GUID = p.GUID,
                Name = p.Name,
                ProcessVersionId = p.process_version_id,
                IsOrkest = true,
                FileName = Path.Combine(Paths.PathWorkData, "orkest", p.GUID, string.Concat(p.Name.Split(Path.GetInvalidFileNameChars())) + ".robot"),
            }).ToList();

            int count;
            lock (_lock)
            {
                count = items.Count(n => !_orkestItems.Any(o => o.GUID == n.GUID && o.Name == n.Name && o.ProcessVersionId == n.ProcessVersionId))
                      + _orkestItems.Count(o => !items.Any(n => n.GUID == o.GUID));
                _orkestItems = items;
                _items = _items.Where(i => !i.IsOrkest).Concat(items).ToList();
            }
            return count;
        }

        /// <summary>
        /// The production version of the orchestrator process <paramref name="item"/> (without its
        /// file), or null when it has none; its folder for the file is made ready.
        /// </summary>
        public ProcessVersionItem GetCurrentVersionProcess(LaunchScriptsItem item)
        {
            if (item == null || !item.IsOrkest || ClassSystem.IsEmpty(item.ProcessVersionId))
                return null;
            string json = Request("/api/processVersion/read/" + item.GUID);
            var versions = JsonConvert.DeserializeObject<List<ProcessVersionItem>>(json) ?? new List<ProcessVersionItem>();
            var version = versions.FirstOrDefault(v => v.id == item.ProcessVersionId);
            if (version != null)
                Directory.CreateDirectory(Path.GetDirectoryName(item.FileName));
            return version;
        }

        private static string Request(string path)
        {
            using var request = new Rest.HttpRequest();
            request.ConnectTimeout = Program.cOrkest.Timeout * 1000;
            request.ReadWriteTimeout = Program.cOrkest.Timeout * 1000;
            request.Authorization = Program.cOrkest.GetAuthorizationBasic;
            request.ClientCertificate = Program.cOrkest.ClientCertificate;
            return request.Get(Program.cOrkest.GetOrkestrServer + path).ToString();
        }
    }
}
