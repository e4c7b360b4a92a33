/*
 * Detects the operating system by running the sw_vers command once, when an instance is
 * constructed, and parsing its ProductName and ProductVersion lines into OSName and OSVersion. The
 * Is… properties only test OSName for a case-insensitive substring. So all of them stay false when
 * the command is absent or fails, because OSName keeps its empty default. StartExplorer hands a
 * path to the "open" command. Failures in either step are written to App.cLog and not rethrown.
 */
using System;
using System.Diagnostics;

namespace DiagramDesigner
{
    public class ClassOSManagement
    {
        /// <summary>
        /// True when OSName contains "astra" in any letter case. The sibling properties below
        /// follow the same substring rule with their own marker, so more than one of them can be
        /// true for a single name.
        /// </summary>
        public bool IsAstra
        {
            get
            {
                return (OSName.IndexOf("astra", StringComparison.InvariantCultureIgnoreCase) != -1);
            }
        }
        public bool IsRedOS
        {
            get
            {
                return (OSName.IndexOf("red", StringComparison.InvariantCultureIgnoreCase) != -1);
            }
        }
        public bool IsAltLinux
        {
            get
            {
                return (OSName.IndexOf("alt", StringComparison.InvariantCultureIgnoreCase) != -1);
            }
        }
        public bool IsOsnova
        {
            get
            {
                return (OSName.IndexOf("osnova", StringComparison.InvariantCultureIgnoreCase) != -1);
            }
        }
        public bool IsMac
        {
            get
            {
                return (OSName.IndexOf("macos", StringComparison.InvariantCultureIgnoreCase) != -1);
            }
        }
        public string OSName { get; set; } = "";
        public string OSVersion { get; set; } = "";

        public ClassOSManagement()
        {

            this.Initialize();

        }

        private void Initialize()
        {
            try
            {
                // UseShellExecute must be false for RedirectStandardOutput to take effect, so the
                // output can be read below.
                ProcessStartInfo start = new ProcessStartInfo();
                start.FileName = "sw_vers";
                start.RedirectStandardOutput = true;
                start.UseShellExecute = false;
                start.CreateNoWindow = true;

                string strout = "";
                using (var proc = Process.Start(start))
                {
                    if (proc != null)
                    {
                        // Reading all output before WaitForExit keeps the child from blocking on a
                        // full output pipe.
                        var output = proc.StandardOutput.ReadToEnd();
                        proc.WaitForExit();
                        strout = (output?.Trim() ?? "");
                    }
                }

                // Each line has the form "Key: value", and the value is the part after the first
                // colon with quotes and spaces trimmed, e.g. "ProductVersion:\t14.2" gives "14.2".
                // A matching line with no colon throws on the [1] index, which is caught and
                // logged, and the remaining lines are not parsed.
                foreach (var item in strout.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                {
                    string it = item.Trim();

                    if (it.StartsWith("ProductName", StringComparison.InvariantCultureIgnoreCase))
                    {
                        OSName = it.Split(new[] { ':' }, StringSplitOptions.None)[1].Trim('"').Trim();
                    }

                    if (it.StartsWith("ProductVersion", StringComparison.InvariantCultureIgnoreCase))
                    {
                        OSVersion = it.Split(new[] { ':' }, StringSplitOptions.None)[1].Trim('"').Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                App.cLog.Write(ex);

            }
        }

        public void StartExplorer(string path)
        {
            try
            {
                // The path is wrapped in double quotes so that a path with spaces stays one
                // argument.
                Process.Start(new ProcessStartInfo() { FileName = "open", Arguments = $"\"{path}\"", UseShellExecute = true });
            }catch(Exception ex)
            {
                App.cLog.Write(ex);
            }

        }

    }
}
