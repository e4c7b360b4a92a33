/*
 * Locates the office editor's executable for the current platform when constructed, then creates
 * and opens documents on request. Outcomes go back through the DataRequest passed by reference:
 * failures set IsError and ErrorMessage, while success sets a new GUID in Id and a process id in
 * ProcessId. Creating a document copies an embedded .xlsx or .docx template to the requested path,
 * then opens it like any other file. On Windows the editor's process is found by listing this
 * session's editor processes before and after the launch and taking the new one; on Linux and
 * macOS the launched process's id is used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using ZenmeNix;

namespace ZenmeNixHost
{
    public class ClassR7
    {
        private string PathOffice = "";
        /// <summary>
        /// Null when the folder exists but holds no match, empty when the folder is missing;
        /// File.Exists is false for both, so requests then fail with the not-found message.
        /// </summary>
        private string MainFile = "";

        /// <summary>
        /// Searches the disk and logs through App.Logger, so App.Start must have created the logger
        /// first.
        /// </summary>
        public ClassR7()
        {
            Initialize();
        }

        internal void R7DocumentCreate(ref ZenmeNix.DataRequest request) 
        {
            try
            {
                if (!File.Exists(MainFile))
                {
                    request.IsError = true;
                    request.ErrorMessage = "R7-Office not found in " + PathOffice + ".";
                    return;
                }

                string localFile = request.FileName;
                string resource = "";

                // The extension check ignores case, so a .XLSX path also gets the spreadsheet
                // template; other extensions fail before anything is written.
                if (Path.GetExtension(localFile).ToLower() == ".xlsx")
                {
                    resource = $"{nameof(ZenmeNixHost)}.New document.xlsx"; 
                }
                else if (Path.GetExtension(localFile).ToLower() == ".docx")
                {
                    resource = $"{nameof(ZenmeNixHost)}.New document.docx"; 
                }

                if (resource.Length == 0)
                {
                    request.IsError = true;
                    request.ErrorMessage = "The file format is not supported";
                    return;
                }

                // Resource names are the namespace plus the file name; File.Create replaces any
                // file already at the path with the blank template.
                var assembly = Assembly.GetExecutingAssembly();
                using (Stream stream = assembly.GetManifestResourceStream(resource))
                using (FileStream localFileStream = File.Create(localFile))
                {
                    stream.CopyTo(localFileStream);
                }

                request.FileName = localFile;
                R7DocumentOpen(ref request);
            }
            catch(Exception ex)
            {
                request.IsError = true;
                request.ErrorMessage = ex.Message;
            }
        }

        internal void R7DocumentOpen(ref ZenmeNix.DataRequest request)
        {
            try
            {
                if (!File.Exists(MainFile))
                {
                    request.IsError = true;
                    request.ErrorMessage = "R7-Office not found in " + PathOffice + ".";
                    return;
                }

                ProcessStartInfo info = new ProcessStartInfo
                {
                    FileName = MainFile,
                    WorkingDirectory = Path.GetDirectoryName(MainFile),
                };
                // ArgumentList passes the path as one argument, so spaces in it need no quoting.
                info.ArgumentList.Add(request.FileName);

                if (App.IsLorrotixTest) { info.ArgumentList.Add("--ascdesktop-support-debug-info"); }

                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // Lists this session's editors before launch, so the new one can be told apart
                    // afterwards.
                    int[] editorsBefore = GetAllEditors();
                    var process = Process.Start(info);

                    try
                    {
                        // Waits up to 10 s for the process to await input; the call throws for a
                        // process without a graphical interface, and that is ignored.
                        process.WaitForInputIdle(10000);
                    }
                    catch { }

                    int[] editorsAfter = GetAllEditors();

                    // Polls once per second, for up to ten seconds, until the number of editors in
                    // this session changes.
                    var waitTimer = Stopwatch.StartNew();
                    while (editorsBefore.Length == editorsAfter.Length && waitTimer.ElapsedMilliseconds < 10000)
                    {
                        Thread.Sleep(1000);
                        editorsAfter = GetAllEditors();
                    }

                    // Reading ExitCode needs the launched process to have exited; if it has not,
                    // the exception reaches the outer catch and becomes the error message.
                    if (process.ExitCode == 0)
                    {
                        // A fixed extra 10 s pause, so a successful Windows open takes at least
                        // ten seconds.
                        Thread.Sleep(10000);
                        request.Id = Guid.NewGuid().ToString();
                        // ProcessId is 0 when no new editor appeared within the wait.
                        request.ProcessId = GetId(editorsBefore, editorsAfter);
                    }
                    else
                    {
                        request.IsError = true;
                        request.ErrorMessage = $"An error has occurred: {process.ExitCode}";
                    }
                }

                // Linux and macOS return at once with the launched process's own id, with no
                // editor lookup.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                   var processLinux = Process.Start(info);
                    request.Id = Guid.NewGuid().ToString();
                    request.ProcessId = processLinux.Id;
                }

                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                   var processOsx = Process.Start(info);
                    request.Id = Guid.NewGuid().ToString();
                    request.ProcessId = processOsx.Id;
                }
            }
            catch (Exception ex)
            {
                request.IsError = true;
                request.ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Returns the first id in editors2 that is absent from editors1, or 0 if there is none:
        /// before {10, 20} and after {20, 35, 10} gives 35. Only one new id is reported even if
        /// several appeared.
        /// </summary>
        private int GetId(int[] editors1, int[] editors2)
        {
            foreach(int id in editors2)
            {
                bool find1 = false;

                foreach(int id2 in editors1)
                {
                    if (id2 == id) 
                    { 
                        find1 = true;
                        break;
                    }
                }

                if (!find1) { return id; }
            }

            return 0;
        }

        /// <summary>
        /// Collects the ids of processes with the platform's editor name whose SID equals
        /// App.CurrentSID, so editors from other sessions are left out.
        /// </summary>
        private int[] GetAllEditors()
        {
            List<int> ids = new List<int>();

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var editorsWindows = Process.GetProcessesByName("editors");

                foreach (var editor in editorsWindows)
                {
                    if (Extensions.GetProcSID(editor) == App.CurrentSID)
                    {
                        ids.Add(editor.Id);
                    }
                }
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                var editorsLinux = Process.GetProcessesByName("DesktopEditors");

                foreach (var editor in editorsLinux)
                {
                    if (Extensions.GetProcSID(editor) == App.CurrentSID)
                    {
                        ids.Add(editor.Id);
                    }
                }
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                var editorsOSX = Process.GetProcessesByName("R7-Office");

                foreach (var editor in editorsOSX)
                {
                    if (Extensions.GetProcSID(editor) == App.CurrentSID)
                    {
                        ids.Add(editor.Id);
                    }
                }
            }

            return ids.ToArray();
        }

        /// <summary>
        /// Each platform searches its default folder recursively and keeps the first file with the
        /// editor's name.
        /// </summary>
        private void Initialize()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                PathOffice = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "R7-Office");
                MainFile = Directory.Exists(PathOffice) ? Directory.GetFiles(PathOffice, "DesktopEditors.exe", SearchOption.AllDirectories).FirstOrDefault() : "";
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // The R7_OFFICE_PATH setting (environment) names another folder to find the
                // editor in, e.g. the stand-in's where the editor is not installed.
                PathOffice = Environment.GetEnvironmentVariable("R7_OFFICE_PATH") ?? "/opt/r7-office/desktopeditors"; 
                MainFile = Directory.Exists(PathOffice) ? Directory.GetFiles(PathOffice, "DesktopEditors", SearchOption.AllDirectories).FirstOrDefault() : "";
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                PathOffice = "/Applications/R7-Office.app/Contents/MacOS"; 
                MainFile = Directory.Exists(PathOffice) ? Directory.GetFiles(PathOffice, "R7-Office", SearchOption.AllDirectories).FirstOrDefault() : "";
            }

            App.Logger.Write("PathOffice: " + PathOffice + ", MainFile: " + MainFile);
        }
    }
}
