/*
 * Builds unique file and folder paths by drawing random or timestamped names until no file or
 * folder of that name exists. Temp names use random base names, either in the work data folder or
 * in a given folder. Result files use a timestamp name with a counter added on a clash. Only the
 * name is checked, so nothing is created on disk.
 */
using System.IO;
using System;
using MainHelpers;

namespace OCRModules
{
    public class ClassPath
    {
        public static string GetTempFile()
        {
            string s = "";
            do
            {
                // The "[temp]" prefix goes in front of the random name, and the extension is
                // forced to .png before the existence check.
                s = "[temp]" + Path.ChangeExtension(Path.GetRandomFileName(), ".png");
                s = Path.Combine(Paths.PathWorkData, s);
            }
            while (File.Exists(s));

            return s;
        }

        public static string GetTempFile(string pathtemp)
        {
            string s = "";
            do
            {
                s = Path.ChangeExtension(Path.GetRandomFileName(), ".png");
                s = Path.Combine(pathtemp, s);
            }
            while (File.Exists(s));

            return s;
        }

        public static string GetTempFile(string pathtemp, string extension)
        {
            string s = "";
            do
            {
                s = Path.ChangeExtension(Path.GetRandomFileName(), extension);
                s = Path.Combine(pathtemp, s);
            }
            while (File.Exists(s));

            return s;
        }

        public static string GetResultFile(string pathdata, string extension)
        {
            int digit = 1;
            // The name is the current second as year_month_day_hour_minute_second. On a clash, a
            // space and a counter of 1, 2, ... is appended, and the clock is read again each time.
            string fd = Path.Combine(pathdata, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + extension);
            while (File.Exists(fd))
            {
                fd = Path.Combine(pathdata, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + " " + digit.ToString() + extension);
                digit++;
            }

            return fd;
        }

        public static string GetTempPath()
        {
            string sd = "";
            do
            {
                // Two random names, with their extensions stripped, are joined into one folder
                // name, which is checked against existing directories rather than files.
                sd = Path.Combine(Paths.PathWorkData,
                    Path.GetFileNameWithoutExtension(Path.GetRandomFileName())
                    + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            }
            while (Directory.Exists(sd));

            return sd;
        }
    }
}
