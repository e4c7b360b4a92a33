/*
 * Holds the data model for processes and packages exchanged as JSON with a server, using
 * Newtonsoft.Json attribute names for the wire format. Each item owns a list of versions. After
 * that list is filled, InitalizeVersions links every version back to its owner and picks the
 * current version by matching process_version_id against each version's id. The static Processes
 * list and LastSelected_Guid are shared through the class itself rather than an instance.
 * PackageVersionItem fetches its own process file from the server on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Languages.Properties;
using Newtonsoft.Json;

namespace DiagramDesigner
{
    public class ClassOrkestrData
    {
        public ClassOrkestrData()
        {
        }
        /// <summary>
        /// Application-wide list of processes; because it is static, every ClassOrkestrData
        /// instance sees the same list.
        /// </summary>
        public static List<ProcessItem> Processes = new List<ProcessItem>();
        /// <summary>
        /// Shared GUID string, empty until some code assigns it.
        /// </summary>
        public static string LastSelected_Guid = "";
        /// <summary>
        /// A process record that raises PropertyChanged so bound UI can refresh; InitalizeVersions
        /// raises it for CurrentVersion_Name once a current version is found.
        /// </summary>
        public class ProcessItem : INotifyPropertyChanged
        {


            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Assigns and notifies only when the value differs by the default equality comparer,
            /// returning whether it changed; an equal value raises no event.
            /// </summary>
            protected virtual bool SetProperty<T>(ref T item, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            {
                if (EqualityComparer<T>.Default.Equals(item, value)) { return false; }
                item = value;
                OnPropertyChanged(propertyName);
                return true;
            }


            [JsonProperty("id")]
            public string id { get; set; } = "";
            [JsonProperty("guid")]
            public string GUID { get; set; } = "";
            [JsonProperty("name")]
            public string Name { get; set; } = "";
            [JsonProperty("description")]
            public string Description { get; set; } = "";
            [JsonProperty("process_version_id")]
            public string process_version_id { get; set; } = "";

            /// <summary>
            /// JsonIgnore members are runtime state filled after deserialization, neither read from
            /// nor written to JSON.
            /// </summary>
            [JsonIgnore]
            public ProcessVersionItem? CurrentVersion { get; set; }
            [JsonIgnore]
            public string? CurrentVersion_Id => process_version_id;
            /// <summary>
            /// Shows the current version's name, or the localized DontLoaded text while
            /// CurrentVersion is still null.
            /// </summary>
            [JsonIgnore]
            public string? CurrentVersion_Name => CurrentVersion?.Name ?? Resources.DontLoaded;
            [JsonIgnore]
            public List<ProcessVersionItem> Versions = new List<ProcessVersionItem>();

            /// <summary>
            /// Must run after Versions is filled. It first sets every version's Process
            /// back-reference. Then, if process_version_id is non-empty, it takes the first version
            /// with an equal id as CurrentVersion. With no match, CurrentVersion keeps its earlier
            /// value. Exceptions are swallowed, e.g. a null Versions list or a null
            /// process_version_id.
            /// </summary>
            internal void InitalizeVersions()
            {
                try
                {
                    foreach (var ver in Versions)
                    {
                        ver.Process = this;
                    }

                    if (process_version_id.Length > 0)
                    {
                        foreach (var ver in Versions)
                        {
                            if (ver.id == process_version_id)
                            {
                                CurrentVersion = ver;
                                // CurrentVersion_Name is computed, so its change notification has
                                // to be raised by hand here.
                                OnPropertyChanged(nameof(CurrentVersion_Name));
                                break;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// One version of a process; Process is the owner back-link set by
        /// ProcessItem.InitalizeVersions and is excluded from JSON.
        /// </summary>
        public class ProcessVersionItem
        {
            [JsonIgnore]
            public ProcessItem? Process { get; set; }
            [JsonProperty("id")]
            public string id { get; set; } = "";
            [JsonProperty("guid")]
            public string GUID { get; set; } = "";
            [JsonProperty("name")]
            public string Name { get; set; } = "";
            [JsonProperty("description")]
            public string Description { get; set; } = "";
            [JsonProperty("process_file_name")]
            public string ProcessFileName { get; set; } = "";
            [JsonProperty("process_file")]
            public string ProcessFile { get; set; } = "";
            [JsonProperty("created")] 
            public string Created { get; set; } = "";
            [JsonProperty("updated")] 
            public string Updated { get; set; } = "";
            [JsonIgnore]
            public bool IsCurrentVersion { get; set; }

        }

        /// <summary>
        /// A package record shaped like ProcessItem plus install-status fields, without change
        /// notification.
        /// </summary>
        public class PackageItem
        {
            [JsonProperty("id")]
            public string id { get; set; } = "";
            [JsonProperty("guid")]
            public string GUID { get; set; } = "";
            [JsonProperty("name")]
            public string Name { get; set; } = "";
            [JsonProperty("description")]
            public string Description { get; set; } = "";
            [JsonProperty("process_version_id")]
            public string process_version_id { get; set; } = "";
            [JsonIgnore]
            public PackageVersionItem? CurrentVersion { get; set; }
            [JsonIgnore]
            public string? CurrentVersion_Id => process_version_id;
            [JsonIgnore]
            public string? CurrentVersion_Name => CurrentVersion?.Name ?? Resources.DontLoaded;
            [JsonIgnore]
            public List<PackageVersionItem> Versions = new List<PackageVersionItem>();
            /// <summary>
            /// Status, LocalVersion, RemoteVersion, ToolTip and TextStatus are runtime values
            /// ignored by JSON. LocalVersion and RemoteVersion hold version ids that the
            /// Get…VersionName methods look up.
            /// </summary>
            [JsonIgnore]
            public PackageItemStatusEnum Status { get; set; } = PackageItemStatusEnum.None;
            [JsonIgnore]
            public string LocalVersion { get; set; } = "";
            [JsonIgnore]
            public string RemoteVersion { get; set; } = "";
            [JsonIgnore]
            public string ToolTip { get; set; } = "";
            [JsonIgnore]
            public string TextStatus { get; set; } = "";

            /// <summary>
            /// Same linking and selection as ProcessItem.InitalizeVersions, but without raising a
            /// property change.
            /// </summary>
            internal void InitalizeVersions()
            {
                try
                {
                    foreach (var ver in Versions)
                    {
                        ver.Process = this;
                    }

                    if (process_version_id.Length > 0)
                    {
                        foreach (var ver in Versions)
                        {
                            if (ver.id == process_version_id)
                            {
                                CurrentVersion = ver;
                                break;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            /// <summary>
            /// Formats the version whose id equals LocalVersion as "(id) : name", e.g. id "12" and
            /// name "Main" give "(12) : Main". It returns "" when the list is null or empty or no
            /// id matches. GetRemoteVersionName does the same with RemoteVersion.
            /// </summary>
            internal string GetLocalVersionName()
            {
                if (Versions == null || Versions.Count == 0)
                    return "";
                foreach (var ver in Versions)
                {
                    if (ver.id == LocalVersion)
                        return "("+ver.id+") : " + ver.Name;
                }
                return "";
            }

            internal string GetRemoteVersionName()
            {
                if (Versions == null || Versions.Count == 0)
                    return "";
                foreach (var ver in Versions)
                {
                    if (ver.id == RemoteVersion)
                        return "(" + ver.id + ") : " + ver.Name;
                }
                return "";
            }
        }

        /// <summary>
        /// A package version. Unlike ProcessVersionItem, its owner link is serialized under
        /// "ProcessObj", so serializing a linked version also writes its package.
        /// </summary>
        public class PackageVersionItem
        {
            [JsonProperty("ProcessObj")]
            public PackageItem? Process { get; set; }
            [JsonProperty("id")]
            public string id { get; set; } = "";
            [JsonProperty("guid")]
            public string GUID { get; set; } = "";
            [JsonProperty("name")]
            public string Name { get; set; } = "";
            [JsonProperty("description")]
            public string Description { get; set; } = "";
            [JsonProperty("process_file_name")]
            public string ProcessFileName { get; set; } = "";
            [JsonProperty("process_file")]
            public string ProcessFile { get; set; } = "";
            [JsonProperty("created")]
            public string Created { get; set; } = "";
            [JsonProperty("updated")]
            public string Updated { get; set; } = "";
            [JsonIgnore]
            public bool IsCurrentVersion { get; set; }

            /// <summary>
            /// Builds the file name from the owning package's name, or this version's own name when
            /// no owner is set, plus ".xaml".
            /// </summary>
            public string GetNameForFile()
            {
                return (Process?.Name ?? this.Name)+".xaml";
            }

            /// <summary>
            /// Returns "" on success and an error message otherwise, so callers test the string for
            /// emptiness rather than catching exceptions.
            /// </summary>
            internal string LoadProcessFile()
            {
                string ret = "";
                try
                {
                    using (var request = new OrkestHttpRequest())
                    {
                        if (request.IsError)
                        {
                            ret = request.ErrorMessage;
                            return ret;
                        }

                        // Reads this version from the server by GUID. Only ProcessFile is copied
                        // from the reply; every other field of this object stays as it was.
                        var res = request.Get(request.Server + "/api/processVersion/read/" + this.GUID);
                        // A reply that deserializes to null makes the next line throw, and the
                        // catch turns that into the returned message.
                        var o = Newtonsoft.Json.JsonConvert.DeserializeObject<PackageVersionItem>(res.ToString());
                        this.ProcessFile = o.ProcessFile;

                    }
                }
                catch (Exception ex)
                {
                    ret = ex.Message;
                }
                return ret;
            }
        }

        /// <summary>
        /// None is the default status of a new PackageItem.
        /// </summary>
        public enum PackageItemStatusEnum
        {
            None,
            Installed,
            OutVersion
        }
    }
}
