/*
 * Derives working paths from a given main folder and creates the shared images folder under the
 * root path when it is missing. Static helpers return file or folder names that did not exist at
 * the moment they were checked, built either from random names or from timestamps. ComboItem pairs
 * an arbitrary id with display text.
 */
using Helpers;
using System;
using System.IO;

namespace Helpers
{
    public class ClassPath
    {
        public String PathMain;
        public String PathImages;
        public String FileProcessAgent;


        public ClassPath(String path)
        {
            PathMain = path;
            // Images sit under the global root, not under the given path, so every instance points
            // at the same images folder.
            PathImages = Path.Combine(MainHelpers.Paths.PathRoot, "images");

            FileProcessAgent = Path.Combine(PathMain, "process-agent");

            if (!Directory.Exists(PathImages))
            {
                Directory.CreateDirectory(PathImages);
            }

            MainHelpers.Paths.CopyPathAsNotEmpty();
        }


        #region statics


        /// <summary>
        /// Loops until a random name is not taken. The name is not reserved, so another writer can
        /// still claim it before use.
        /// </summary>
        public static string GetTempFile(string extension)
        {
            string file_name = "";
            do
            {
                file_name = Path.ChangeExtension(Path.GetRandomFileName(), extension);
                file_name = Path.Combine(MainHelpers.Paths.PathWorkData, file_name);
            } while (File.Exists(file_name));
            return file_name;
        }

        /// <summary>
        /// Same loop as the overload above, but in the caller's folder. The pathtemp folder is not
        /// created here.
        /// </summary>
        public static string GetTempFile(string pathtemp, string extension)
        {
            string file_name = "";
            do
            {
                file_name = Path.ChangeExtension(Path.GetRandomFileName(), extension);
                file_name = Path.Combine(pathtemp, file_name);
            } while (File.Exists(file_name));
            return file_name;
        }

        /// <summary>
        /// A name built from seconds, with " 1", " 2" and so on added on collision, for example
        /// "2024_01_02_03_04_05 1.csv".
        /// </summary>
        public static string GetResultFile(string pathdata, string extension)
        {
            int count = 1;
            String file_name = Path.Combine(pathdata, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + extension);
            while (File.Exists(file_name))
            {
                // The clock is read again on every pass. A suffixed name can therefore carry a
                // later second than the first try, and the unsuffixed name for that later second
                // is never checked.
                file_name = Path.Combine(pathdata, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + " " + count.ToString() + extension);
                count++;
            }
            return file_name;
        }

        public static string GetTempPath()
        {
            string folder_name = "";
            do
            {
                // Two random names joined with their extensions removed. The directory is not
                // created.
                folder_name = Path.Combine(MainHelpers.Paths.PathWorkData, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            } while (Directory.Exists(folder_name));
            return folder_name;
        }



        #endregion
    }

    /// <summary>
    /// A plain id and text pair with public fields. The default constructor leaves both null.
    /// </summary>
    public class ComboItem
    {
        public Object Id;
        public String Value;

        public ComboItem()
        {
        }

        public ComboItem(Object id, String value)
        {
            Id = id;
            Value = value;
        }

        /// <summary>
        /// Returns only the text, so the item shows as Value wherever it is converted to a string.
        /// Id never appears in it.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }
    }
}
