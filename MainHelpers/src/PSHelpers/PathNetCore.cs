using System;
using System.IO;

namespace PSHelpers
{
    /// <summary>
    /// Paths of the project tree: relative paths, moving and renaming folders.
    /// </summary>
    public static class PathNetCore
    {
        /// <summary>The path of <paramref name="path"/> relative to the folder <paramref name="relativeTo"/>.</summary>
        public static string GetRelativePath(string relativeTo, string path)
        {
            return Path.GetRelativePath(relativeTo, path);
        }

        /// <summary>Moves a folder, also to another drive (copied, then deleted).</summary>
        public static void MoveDirectory(string source, string destination)
        {
            try
            {
                Directory.Move(source, destination);
            }
            catch (IOException) when (Directory.Exists(source) && !Directory.Exists(destination))
            {
                Copy(source, destination);
                Directory.Delete(source, true);
            }
        }

        /// <summary>
        /// <paramref name="path"/> with its beginning <paramref name="lastFullName"/> replaced by
        /// <paramref name="newFullName"/> (a folder above it was renamed); other paths as they are.
        /// </summary>
        public static string RenamePath(string path, string lastFullName, string newFullName)
        {
            string last = lastFullName.TrimEnd(Path.DirectorySeparatorChar);
            if (path == last)
                return newFullName.TrimEnd(Path.DirectorySeparatorChar);
            if (path.StartsWith(last + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                return newFullName.TrimEnd(Path.DirectorySeparatorChar) + path.Substring(last.Length);
            return path;
        }

        private static void Copy(string source, string destination)
        {
            Directory.CreateDirectory(destination);
            foreach (var file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)));
            foreach (var dir in Directory.GetDirectories(source))
                Copy(dir, Path.Combine(destination, Path.GetFileName(dir)));
        }
    }
}
