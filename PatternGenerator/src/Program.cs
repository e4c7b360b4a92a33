/*
 * Starts the desktop application in a fixed order. It opens the log, loads settings, creates the
 * shared pattern object, initializes the OCR and proxy modules, applies the UI culture, and then
 * runs the Avalonia window lifetime. When that lifetime ends, it saves the settings, disposes the
 * pattern object and logs the exit. Other code reaches the log, settings and pattern through the
 * static fields set here.
 */
using OfficeOpenXml;
using MegaLogger;
using MainHelpers;
using Avalonia;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;
using Error = MainHelpers.Error;

namespace PatternGenerator
{
    class Program
    {
        public static ClassSetting cSetting;
        public static Logger cLog;
        public static ClassPattern cPattern;
        /// <summary>
        /// Null until IsDebugMode is first read; after that it holds the cached answer.
        /// </summary>
        static bool? _IsDebugMode;

        public static bool IsDebugMode
        {
            get
            {
                // Computed once: true when the base directory path contains either spelling of the
                // IDE folder name.
                if (!_IsDebugMode.HasValue)
                    _IsDebugMode = (AppContext.BaseDirectory.Contains("visual-studio") || AppContext.BaseDirectory.Contains("Visual Studio"));
                return _IsDebugMode.Value;
            }
        }
        internal static void Debug()
        {
            if (IsDebugMode)
                System.Diagnostics.Debugger.Launch();
        }

        public static CultureInfo CurrentCulture;

		[STAThread]
        public static void Main(string[] args)
        {
            // The logger is created first because the exception handler and the settings-error
            // path both write to it.
            Program.cLog = Logger.InitializeDates(Paths.PathPatternGenerator, "", 20000000, 7);
            AppDomain.CurrentDomain.UnhandledException += OnAppDomainUnhandledException;
            Program.cLog.WriteProcessLog("Sherpa Pattern Generator Start.");
            cSetting = new ClassSetting();
            Error error = cSetting.LoadSetting();
            // On a settings load error the message is logged and the process exits with code 0
            // before any window opens.
            if (error.YesError)
            {
                Program.cLog.WriteProcessLog(error.Value);
                Environment.Exit(0);
            }
            cPattern = new ClassPattern();
            OCRModules.Program.Initialize();
            ProgramProxy.Setting.Initialize();
			LoadLanguage();
            // Blocks until the desktop lifetime ends, so the lines below run only at shutdown.
            BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
            // Reached only on a normal return; the earlier Environment.Exit path skips saving and
            // disposal.
            cSetting.SaveSetting();
            cPattern.Dispose();
            Program.cLog.WriteProcessLog("Sherpa Pattern Generator Exit.");
        }

        static void OnAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject == null)
            {
                cLog.WriteProcessLog("Exception object == null");
                return;
            }
            // The whole exception object graph is written to the log as JSON.
            string json = JsonConvert.SerializeObject(e.ExceptionObject);
            Program.cLog.WriteProcessLog(json);
        }

        public static AppBuilder BuildAvaloniaApp()
            => AppBuilder.Configure<App>()
                .UsePlatformDetect();

		private static void LoadLanguage()
		{
			// Fallback used when the settings file is missing, unreadable or has no valid JSON.
			string culture = "en-US";
			try
			{
				dynamic settings = JObject.Parse(File.ReadAllText(Paths.FileDesignerSetting));
				// If Language is absent the cast yields null, so the CultureInfo constructor below
				// throws and the thread's existing culture is kept.
				culture = (string)settings.Language;
			}
			catch { }
			try
			{
				CurrentCulture = new CultureInfo(culture);
				Thread.CurrentThread.CurrentCulture = CurrentCulture;
				Thread.CurrentThread.CurrentUICulture = CurrentCulture;
			}
			catch
			{
				// An unknown or null culture name leaves the process on the thread's current
				// culture.
				CurrentCulture = Thread.CurrentThread.CurrentCulture;
			}
		}

        /// <summary>
        /// Copies the culture chosen by LoadLanguage onto another thread; it depends on
        /// LoadLanguage having set CurrentCulture first.
        /// </summary>
        internal static void lang(Thread thread)
        {
            thread.CurrentCulture = CurrentCulture;
            thread.CurrentUICulture = CurrentCulture;
        }
    }
}
