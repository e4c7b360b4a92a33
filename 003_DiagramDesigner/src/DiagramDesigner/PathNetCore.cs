using System;
using System.IO;

namespace DiagramDesigner
{
    /// <summary>
    /// Path operations of the project tree (folders renamed or moved on disk).
    /// </summary>
    public static class PathNetCore
    {
        /// <summary>
        /// Moves a folder with its content (also across drives, where Directory.Move can't).
        /// </summary>
        public static void MoveDirectory(string source, string destination)
        {
            if (string.Equals(Path.GetPathRoot(source), Path.GetPathRoot(destination), StringComparison.OrdinalIgnoreCase))
            {
                Directory.Move(source, destination);
                return;
            }
            Directory.CreateDirectory(destination);
            foreach (var file in Directory.GetFiles(source))
                File.Move(file, Path.Combine(destination, Path.GetFileName(file)));
            foreach (var folder in Directory.GetDirectories(source))
                MoveDirectory(folder, Path.Combine(destination, Path.GetFileName(folder)));
            Directory.Delete(source, true);
        }

        /// <summary>
        /// The path after its folder lastFullName became newFullName (the path itself when it is
        /// not inside that folder).
        /// </summary>
        public static string RenamePath(string path, string lastFullName, string newFullName)
        {
            var full = Path.GetFullPath(path);
            var last = Path.GetFullPath(lastFullName).TrimEnd(Path.DirectorySeparatorChar);
            if (string.Equals(full, last, StringComparison.Ordinal))
                return Path.GetFullPath(newFullName);
            if (full.StartsWith(last + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                return Path.Combine(Path.GetFullPath(newFullName), full.Substring(last.Length + 1));
            return path;
        }

        public static string GetRelativePath(string relativeTo, string path) => Path.GetRelativePath(relativeTo, path);
    }

    /// <summary>
    /// The processor's description (vendor, model), read from the system.
    /// </summary>
    public class CpuInfo
    {
        private string description = "";

        public void GetValues()
        {
            if (File.Exists("/proc/cpuinfo"))
            {
                foreach (var line in File.ReadLines("/proc/cpuinfo"))
                {
                    if (line.StartsWith("model name") || line.StartsWith("vendor_id") || line.StartsWith("Hardware"))
                        description += line.Substring(line.IndexOf(':') + 1).Trim() + " ";
                    if (line.Trim().Length == 0 && description.Length > 0) break;
                }
            }
            description = (description.Trim().Length > 0 ? description.Trim() : System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString())
                + " x" + Environment.ProcessorCount;
        }

        public override string ToString() => description;
    }
}
