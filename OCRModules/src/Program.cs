/*
 * Prepares the OCR module once per process. In test mode it starts a fresh log file, then it
 * initializes the PDF library and the proxy settings and registers a resolver that loads the
 * libOCRhelpers native library from a configured path. AddLog writes timestamped lines to that log
 * and does nothing while no log file is set.
 */
using System;
using System.Security.Cryptography;
using Patagames.Pdf.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;

namespace OCRModules
{
    public static class Program
    {
        static bool IsInitialized = false;
        public static void Initialize()
        {
            if (IsInitialized)
                return;
            if (MainHelpers.Paths.IsLorrotixTest)
            {
                FileLog = Path.Combine(MainHelpers.Paths.PathLog, "OCRModules.log");
                if (File.Exists(FileLog))
                    File.Delete(FileLog);
                AddLog("----------------------");
            }

            PdfCommon.Initialize();
            ProgramProxy.Setting.Initialize();
            NativeLibrary.SetDllImportResolver(
                Assembly.GetExecutingAssembly(),
                ResolveDllName);
            IsInitialized = true;
        }
        private static IntPtr ResolveDllName(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
        {
            if (libraryName.Contains("libOCRhelpers"))
            {
                return NativeLibrary.Load(MainHelpers.Paths.FileLibOCRhelpers, assembly, searchPath);
            }
            else
            {
                // Returning IntPtr.Zero lets the runtime fall back to its default probing for
                // every other library.
                return IntPtr.Zero;
            }
        }
        static string FileLog = "";
        public static void AddLog(params string[] messages)
        {
            try
            {
                if (FileLog.IsEmpty())
                    return;
                // Each entry is a millisecond timestamp followed by the messages joined with " :::
                // ". Write failures are swallowed here.
                File.AppendAllText(FileLog, $"{DateTime.Now:dd.MM.yyyy HH:mm:ss.fff} : {string.Join(" ::: ", messages)}" + Environment.NewLine, System.Text.Encoding.UTF8);
            }
            catch
            {

            }
        }
        public static void AddLog(Exception ex)
        {
            AddLog(ex.Message, ex.StackTrace);
        }

        public static InteropContentReader ContentReader = null;
    }
}
