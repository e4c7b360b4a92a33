using MainHelpers;

using System.IO;

namespace ProcessAgent
{
    public class ClassVerProcCache
    {

        /// <summary>
        /// Returns the cached file for the given hash, or an empty string if none exists.
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        internal static string GetVerProcFile(string hash)
        {
            try
            {
                // Returns "" here too, so callers cannot tell an empty hash apart from a cache
                // miss.
                if (ClassSystem.IsEmpty(hash)) return "";

                var cacheFolder = Paths.PathVerProcCache;
                var filename = Path.Combine(cacheFolder, hash + ".robot");
                if (!File.Exists(filename)) return "";


                var fileInfo = new FileInfo(filename);
                // A zero-length file counts as missing, so an empty or interrupted copy is never
                // returned.
                if (fileInfo.Length > 0) return filename;

                return "";
            }
            catch (System.Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return "";
            }
        }


        /// <summary>
        /// Stores a copy of the given file in the cache under the given hash.
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="tempfile"></param>
        internal static void SetVerProcFile(string hash, string tempfile)
        {
            try
            {
                if (ClassSystem.IsEmpty(hash)) return;

                var cacheFolder = Paths.PathVerProcCache;
                var filename = Path.Combine(cacheFolder, hash + ".robot");
                // Deleting first means that, when the copy fails, the old entry is already gone
                // and the hash simply misses; errors are swallowed.
                if (File.Exists(filename)) File.Delete(filename);

                File.Copy(tempfile, filename, true);
            }
            catch
            {
            }
        }
    }



}
