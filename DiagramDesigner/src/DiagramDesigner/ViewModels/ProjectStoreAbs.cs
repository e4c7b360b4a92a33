/*
 * Serializable shapes of a saved project: ProjectObject holds nested folders, files and links
 * together with references and properties. ProjectObject can strip one leading "..{separator}"
 * from relative paths and count files by extension through the whole tree. PropertiesObject
 * deep-copies itself through a Newtonsoft.Json round trip, packs setting names and types into one
 * base64 key string and parses it back, and reads and writes per-file debug parameter lists as
 * JSON in the designer settings directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DiagramDesigner.ViewModels
{
    class ProjectObject
    {
        /// <summary>
        /// Walks the top-level folders and files, and links are skipped because they hold absolute
        /// paths. Unlike GetCountFiles, this does not replace null lists, so it expects Folders and
        /// Files to be non-null.
        /// </summary>
        internal void CorrectRelativePath()
        {
            foreach (var folder in Folders)
            {
                CorrectRelativePath(folder);
            }
            foreach (var file in Files)
            {
                CorrectRelativePath(file);
            }
        }

        /// <summary>
        /// The extension is compared exactly, leading dot and case included. Example: ".txt" counts
        /// "a.txt" but not "a.TXT". Null lists are replaced with empty ones, which changes this
        /// object, and links are counted by their absolute path.
        /// </summary>
        internal int GetCountFiles(string ext)
        {
            int count = 0;
            if (Files == null) { Files = new List<ProjectFileObject>(); }
            if (Folders == null) { Folders = new List<ProjectFolderObject>(); }
            if (Links == null) { Links = new List<ProjectLinkObject>(); }
            foreach (var file in Files)
            {
                if (System.IO.Path.GetExtension(file.RelativePath) == ext)
                {
                    count++;
                }
            }
            foreach (var link in Links)
            {
                if (System.IO.Path.GetExtension(link.AbsolutePath) == ext)
                {
                    count++;
                }
            }
            foreach (var folder in Folders)
            {
                GetCountFiles(ref count, folder, ext);

            }
            return count;
        }
        /// <summary>
        /// Adds into the shared count through ref while recursing, and fills in null lists at every
        /// level just as the public overload does.
        /// </summary>
        private void GetCountFiles(ref int count, ProjectFolderObject mainFolder, string ext)
        {
            if (mainFolder.Files == null) { mainFolder.Files = new List<ProjectFileObject>(); }
            if (mainFolder.Folders == null) { mainFolder.Folders = new List<ProjectFolderObject>(); }
            if (mainFolder.Links == null) { mainFolder.Links = new List<ProjectLinkObject>(); }
            foreach (var file in mainFolder.Files)
            {
                if (System.IO.Path.GetExtension(file.RelativePath) == ext)
                {
                    count++;
                }
            }
            foreach (var link in mainFolder.Links)
            {
                if (System.IO.Path.GetExtension(link.AbsolutePath) == ext)
                {
                    count++;
                }
            }
            foreach (var folder in mainFolder.Folders)
            {
                GetCountFiles(ref count, folder, ext);
            }
        }
        private void CorrectRelativePath(ProjectFolderObject mainfolder)
        {
            if (mainfolder.RelativePath.IsNotEmpty())
            {
                if (mainfolder.RelativePath.StartsWith($"..{Path.DirectorySeparatorChar}"))
                {
                    // Only one leading segment is removed. Example with '/' as the separator:
                    // "../Sub/a" becomes "Sub/a", and "../../a" becomes "../a". A path written
                    // with the other separator is left unchanged.
                    mainfolder.RelativePath = mainfolder.RelativePath.Substring($"..{Path.DirectorySeparatorChar}".Length);
                }
            }
            foreach (var folder in mainfolder.Folders)
            {
                CorrectRelativePath(folder);
            }
            foreach (var file in mainfolder.Files)
            {
                CorrectRelativePath(file);
            }
        }
        private void CorrectRelativePath(ProjectFileObject file)
        {
            if (file.RelativePath.IsNotEmpty())
            {
                if (file.RelativePath.StartsWith($"..{Path.DirectorySeparatorChar}"))
                {
                    file.RelativePath = file.RelativePath.Substring($"..{Path.DirectorySeparatorChar}".Length);
                }
            }
        }

        /// <summary>
        /// These defaults come from the current settings when the object is created, and
        /// deserialization overwrites them when the JSON contains the values.
        /// </summary>
        public string Version { get; set; } = Infrastructure.Settings.Instance.ProjectVersion;
        public bool IsDarkTheme { get; set; } = DiagramDesigner.Infrastructure.Settings.Instance.IsDarkTheme;
        public string ProductVersion { get; set; } = "";
        public ReferencesObject References { get; set; } = new ReferencesObject();
        public PropertiesObject Properties { get; set; } = new PropertiesObject();
        public List<ProjectFolderObject> Folders { get; set; } = new List<ProjectFolderObject>();
        public List<ProjectFileObject> Files { get; set; } = new List<ProjectFileObject>();
        public List<ProjectLinkObject> Links { get; set; } = new List<ProjectLinkObject>();
    }

    class PropertiesObject
    {
        internal PropertiesObject Copy()
        {
            // Deep copy made by serializing to JSON and back, so only members that Newtonsoft.Json
            // serializes are carried over.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PropertiesObject>(Newtonsoft.Json.JsonConvert.SerializeObject(this));
        }
        /// <summary>
        /// Each setting is written as "Name|||Type~~~" before encoding. Example: settings A:int and
        /// B:string give "A|||int~~~B|||string~~~". Description is not included, and a null
        /// Settings list or a failure returns "".
        /// </summary>
        public string GetSettingsKeys()
        {
            if (Settings == null)
                return "";
            try
            {
                StringBuilder stb = new StringBuilder();
                foreach (var s in Settings)
                {
                    stb.Append($"{s.Name}|||{s.Type}~~~");
                }
                return ClassSystem.ToBase64(stb.ToString());
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// The inverse of GetSettingsKeys. Empty pieces are dropped, so "|||int" yields only "int"
        /// and is skipped for having fewer than two parts. A name or type that contains "|||" or
        /// "~~~" does not come back as written. A decode failure returns an empty list, and a later
        /// failure returns the entries parsed so far.
        /// </summary>
        internal static List<SettingObject> GetSettings(string SettingsKeys64)
        {
            List<SettingObject> result = new List<SettingObject>();
            try
            {
                var split = ClassSystem.FromBase64(SettingsKeys64).Split(new string[] { "~~~" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var sp in split)
                {
                    var sp1 = sp.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);
                    if (sp1.Length >= 2)
                    {
                        result.Add(new SettingObject() { Name = sp1[0], Type = sp1[1] });
                    }
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// The file is debug_{name without extension}.json in the designer settings directory, so
        /// two files with the same base name share it. A missing file, bad JSON or a null result
        /// returns an empty list.
        /// </summary>
        internal List<DebugObject> ReadDebugParams(string fullName)
        {
            try
            {
                string fileName = System.IO.Path.GetFileNameWithoutExtension(fullName);
                fileName = System.IO.Path.Combine(MainHelpers.Paths.PathSettingDesigner, $"debug_{fileName}.json");
                if (System.IO.File.Exists(fileName))
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<DebugObject[]>(System.IO.File.ReadAllText(fileName, System.Text.Encoding.UTF8)).ToList();
                }
            }
            catch
            {
            }
            return new List<DebugObject>();
        }

        /// <summary>
        /// Overwrites the whole file for that base name, and write errors are swallowed.
        /// </summary>
        internal void WriteDebugParams(List<DebugObject> list, string fullName)
        {
            try
            {
                string fileName = System.IO.Path.GetFileNameWithoutExtension(fullName);
                fileName = System.IO.Path.Combine(MainHelpers.Paths.PathSettingDesigner, $"debug_{fileName}.json");
                var data = Newtonsoft.Json.JsonConvert.SerializeObject(list.ToArray());
                System.IO.File.WriteAllText(fileName, data, System.Text.Encoding.UTF8);
            }
            catch
            {
            }
        }

        public string RobotName { get; set; } = "";
        public string RobotVersion { get; set; } = "";
        public string Description { get; set; } = "";
        public List<ParamObject> InParams { get; set; } = new List<ParamObject>();
        public List<ParamObject> OutParams { get; set; } = new List<ParamObject>();
        public List<SettingObject> Settings { get; set; } = new List<SettingObject>();

        public bool AllowedRunWithoutConfirm { get; set; } = false;

    }

    public class ParamObject
    {
        public string Name { get; set; } = "";
        public string Type { get; set; } = "";
        public string Description { get; set; } = "";

    }
    public class DebugObject
    {
        public string Name { get; set; } = "";
        /// <summary>
        /// Parameters default to the "In" direction.
        /// </summary>
        public string Direction { get; set; } = "In";
        public string Type { get; set; } = "";
        public string Value { get; set; } = "";

    }

    class SettingObject
    {
        public string Name { get; set; } = "";
        public string Type { get; set; } = "";
        public string Description { get; set; } = "";
    }

    class ReferencesObject
    {
        public List<string> Items { get; set; } = new List<string>();
    }
    /// <summary>
    /// Nested folder entry whose RelativePath may lose a leading "..{separator}" through
    /// ProjectObject.CorrectRelativePath.
    /// </summary>
    class ProjectFolderObject
    {
        public string RelativePath { get; set; } = "";
        public List<ProjectFolderObject> Folders { get; set; } = new List<ProjectFolderObject>();
        public List<ProjectFileObject> Files { get; set; } = new List<ProjectFileObject>();
        public List<ProjectLinkObject> Links { get; set; } = new List<ProjectLinkObject>();
    }

    class ProjectFileObject
    {
        public string RelativePath { get; set; } = "";
        public bool Main { get; set; } = false;
        public bool Showing { get; set; } = false;
        public bool Pinned { get; set; } = false;

    }
    /// <summary>
    /// Link entry addressed by an absolute path, which neither CorrectRelativePath touches.
    /// </summary>
    class ProjectLinkObject
    {
        public string AbsolutePath { get; set; } = "";
        public string UrlLink { get; set; } = "";
        public bool UrlLinkUpdateOpenProject { get; set; } = false;
        public bool UrlLinkUpdatePublish { get; set; } = false;
        public bool Showing { get; set; } = false;
        public bool Pinned { get; set; } = false;

    }

}
