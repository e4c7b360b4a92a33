// Stands in for the R7-Office desktop editor (DesktopEditors), which can't be had on this machine.
// ZenmeNixHost's ClassR7 starts it with the document's path, as it starts the editor. It opens the
// document (an xlsx or docx package: it reads its parts), or creates an empty file when there is
// none, says so on its output, and then stays open, as an editor window does, until it is ended.
using System.IO.Compression;

namespace R7Office
{
    class Program
    {
        static int Main(string[] args)
        {
            // Options such as --ascdesktop-support-debug-info are the editor's own; the file is
            // the argument that is not an option.
            string file = args.FirstOrDefault(a => !a.StartsWith("--"));
            if (string.IsNullOrEmpty(file))
            {
                Console.WriteLine("DesktopEditors: no document given");
                return 1;
            }

            try
            {
                if (!File.Exists(file))
                {
                    File.Create(file).Dispose();
                    Console.WriteLine($"DesktopEditors: created {file}");
                }
                else
                {
                    using var package = ZipFile.OpenRead(file);
                    Console.WriteLine($"DesktopEditors: opened {file} ({package.Entries.Count} parts)");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"DesktopEditors: can't open {file}: {ex.Message}");
                return 1;
            }

            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
