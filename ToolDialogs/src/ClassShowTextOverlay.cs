using System.Diagnostics;

namespace ToolDialogs
{
    /// <summary>
    /// Shows a hint text over the screen while a capture runs, through the show-text-overlay
    /// program beside this library (started with the text, ended on Close). Without the program
    /// nothing is shown. There is one overlay for the whole process, whichever instance shows it:
    /// a new text replaces the one shown and any Close takes it away.
    /// </summary>
    public class ClassShowTextOverlay
    {
        private static readonly object _sync = new object();
        private static Process _process;

        public static string FileShowTextOverlay => Path.Combine(AppContext.BaseDirectory, "show-text-overlay");

        public void Show(string text)
        {
            lock (_sync)
            {
                Close();
                try
                {
                    if (!File.Exists(FileShowTextOverlay)) return;
                    var info = new ProcessStartInfo(FileShowTextOverlay) { UseShellExecute = false };
                    info.ArgumentList.Add(text ?? "");
                    _process = Process.Start(info);
                }
                catch (Exception ex)
                {
                    App.WriteLog(ex);
                }
            }
        }

        public void Close()
        {
            lock (_sync)
            {
                try
                {
                    if (_process != null && !_process.HasExited) _process.Kill();
                }
                catch { }
                finally
                {
                    _process?.Dispose();
                    _process = null;
                }
            }
        }
    }
}
