/*
 * Hosts the application's startup and shutdown and a set of static services and windows that the
 * rest of the designer reaches through App. Initialize reads the command line and takes a named
 * per-user mutex. If another instance already holds the mutex, the arguments go to that instance
 * over a named pipe of the same name and this process usually exits; otherwise this process
 * becomes the owner and later starts the pipe server that receives such requests. After that it
 * starts a helper loader process, the log, culture, theme images and helper windows. The remaining
 * methods restore, minimize or raise the main window, size the designer area, and stop helper
 * processes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using DiagramDesigner.Models;
using DiagramDesigner.Services;
using DiagramDesigner.ViewModels;
using DiagramDesigner.Windows;
using LightInject;
using NamedPipeWrapper;

namespace DiagramDesigner
{
    public class App : Avalonia.Application
    {
        #region Variables
        /// <summary>
        /// Service container built by ConfigureContainer. It stays null until Initialize has loaded
        /// the XAML, and it is never set in design mode.
        /// </summary>
        public static LightInject.IServiceContainer Container;
        public static MegaLogger.Logger cLog { get; set; } = null;         // Класс для работы с журналом
        /// <summary>
        /// Shared by the mutex and by both ends of the pipe, so all instances started with the same
        /// user name meet on one name.
        /// </summary>
        private static string CurrentMutexPipeServerName = "";   // Имя Мьютекса сервера
        /// <summary>
        /// Holds the mutex for the whole life of the owning instance. Null means another instance
        /// owned it at startup, and InitPipeServer then starts no server.
        /// </summary>
        private static Mutex CurrentMutexPipeServer = null;      // Мьютекс сервера именованных каналов
        // Параметры командной строки
        public static bool ArgStart = false;                     // Флаг получения запроса только запустить
        public static string ArgBlocksFile = "";                 // Имя файла блоков, переданных в параметрах запуска
        public static string ArgOpenFile = "";                   // Имя проекта, переданного в параметрах запуска
        /// <summary>
        /// Receives messages from later instances. It is created only when this process owns the
        /// mutex and is stopped in OnExit.
        /// </summary>
        private static NamedPipeServer<string>
            InstancePipeServer = null;                           // Класс для работы со сбщениями от запускаемых экземпляров приложения
        internal static HomeViewModel MainModel { get; set; } = null; // Главная модель дизайнера (только одного первого)

        public static FindReplaceViewModel modelFindReplace { get; internal set; } = null;
        public static FindReplaceWindow windowFindReplace { get; internal set; } = null;

        public static ClassRobotHelpers cRobotHelpers { get; set; } = null;
        static private int SherpaLoaderPID = 0;
        public static DiagramDesigner.Controls.TabControlEx DesignersTabControl { get; internal set; } = null;
        public static ClassThemeManager cThemeManager { get; set; } = null;
        internal static ClassPowerShellControl cPowerShellControl { get; set; } = null;
        internal static ClassErrorConst cErrorConst { get; set; } = null;           // Класс для доступа к ошибкам сервера
        public static MainWindow ThisMainWindow { get; internal set; } = null;
        public static ControlExpressionWindow cExpressionWindow { get; set; } = null;    // Окно для выражений строк
        public static ToolboxDesigner.Windows.OldSelectorWindow SelectorWindow { get; set; } = null; // Текущее окно установки атрибутов
        public static ToolboxDesigner.Windows.ImageWindow ImageWindow { get; set; } = null;     // Текущее окно Иконки отдельного блока
        public static Avalonia.PropertyGrid.Controls.PropertyGrid ItemPropertyGrid { get; set; } = null;
        public static ClassOSManagement cOSManagement { get; set; } = null;

        internal static ClassPSVerified PSVerified { get; set; } = null;
        internal static ClassBlockVerified BlockVerified { get; set; } = null;
        public static Bitmap ImageProperty = null;
        public static Bitmap ImageMethod = null;
        public static Bitmap ImageClass = null;
        /// <summary>
        /// Worked out once and cached in _IsDebugMode. It is true when the base directory path
        /// contains either spelling of the development folder name.
        /// </summary>
        public static bool IsDebugMode
        {
            get
            {
                // Null only on the first read, so the path check runs once per process.
                if (!_IsDebugMode.HasValue)
                    _IsDebugMode = AppContext.BaseDirectory.Contains("visual-studio") || AppContext.BaseDirectory.Contains("Visual Studio");

                return _IsDebugMode.Value;
            }
        }
        /// <summary>
        /// Cache behind IsDebugMode; null means not yet computed.
        /// </summary>
        private static bool? _IsDebugMode = null;
        /// <summary>
        /// Set in Initialize from the process id. ThisSID and UserSID below are hashes of the user
        /// name, not operating-system session ids.
        /// </summary>
        public static int ThisPID = 0;
        public static int ThisSID = 0;
        public static int UserSID = 0;
        /// <summary>
        /// Process names killed by FullKillRobot, but only those running in this process's session.
        /// </summary>
        private static string[] CloseApps = new string[]
        {
            "ZenmeNixHost",
            "SherpaCV",
            "TableDetector",
            "WaitCV",
            "show-text-overlay",
            "spy-agent-locator",
            "process-agent",
            "request-constructor",
            "sherpa-regex",
        };
        #endregion

        #region Constructor
        /// <summary>
        /// Инициализация приложения
        /// </summary>
        public override void Initialize()
        {
            // In the XAML designer preview, all startup side effects are skipped and only the
            // markup is loaded.
            if (!Avalonia.Controls.Design.IsDesignMode)
            {
                try
                {
                    // Разбор командной строки
                    ParseCommandLine(Environment.GetCommandLineArgs());
                    // ParseCommandLine runs first because ProcessedCommandLine below may need its
                    // flags before any other setup.
                    ThisPID = Process.GetCurrentProcess().Id;
                    // Sum of the low bytes of the user name characters. See GetProcSessionId.
                    ThisSID = GetProcSessionId();
                    // Polynomial hash of the user name, used to make the mutex and pipe name
                    // unique per user.
                    UserSID = GetUserSessionId();
                    // Запускаем сервер на именованных каналов
                    CurrentMutexPipeServerName = "DiagramDesigner" + UserSID.ToString();
                    // The out argument of this Mutex constructor is true only when this call
                    // created the mutex. Despite its name, `exists` is therefore false when
                    // another instance already holds it.
                    bool exists;
                    // initiallyOwned is true, so a process that creates the mutex also owns it
                    // straight away.
                    Mutex mtex = new Mutex(true, CurrentMutexPipeServerName, out exists);
                    // Another instance is running. ProcessedCommandLine forwards -start, -blocks
                    // or a file argument to it and exits. With no such argument, or with a .sherpa
                    // file, it returns and this process goes on as a second instance without a
                    // pipe server.
                    if (!exists)
                    {
                        // Мютекс уже создан - отошлем параметры и выйдим
                        ProcessedCommandLine();
                        // Clearing the field makes InitPipeServer skip the server, so only the
                        // first instance listens on the name.
                        CurrentMutexPipeServer = null;
                    }
                    else
                    {
                        // The mutex stays referenced in a static field for the whole run.
                        CurrentMutexPipeServer = mtex;
                    }
                    // Registered before the logger exists. Its handler writes through AddInnerLog,
                    // which needs no other service.
                    AppDomain.CurrentDomain.UnhandledException += OnAppDomainUnhandledException;
                    // Its PID is kept so that StopSherpaLoader can kill this exact process. 0
                    // means the start failed.
                    SherpaLoaderPID = StartSherpaLoader();
                    // The logger must be created before any cLog call below or in the pipe and
                    // window handlers.
                    cLog = MegaLogger.Logger.InitializeDates(MainHelpers.Paths.PathLog, "", 20000000L, 7);
                    cOSManagement = new ClassOSManagement();
                    
                    
                    cLog.Write("Sherpa RPA Designer. Start. v " + GetFullVersion());
                    cLog.Write("OS: " + cOSManagement.OSName + " " + cOSManagement.OSVersion);


                    // set current culture
                    string currentCultureString = Infrastructure.Settings.Instance.Language;
                    // Sets the default culture for threads created later, and then for the current
                    // thread, so UI text and number formats follow the saved language.
                    System.Globalization.CultureInfo.DefaultThreadCurrentCulture =
                        new System.Globalization.CultureInfo(currentCultureString);
                    System.Globalization.CultureInfo.DefaultThreadCurrentUICulture =
                        new System.Globalization.CultureInfo(currentCultureString);
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(currentCultureString);
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(currentCultureString);
                    // Each helper is created only if it is still null, so a value already assigned
                    // is kept.
                    if (cThemeManager == null)
                    {
                        cThemeManager = new ClassThemeManager(Infrastructure.Settings.Instance.IsDarkTheme);
                    }
                    // Icons for properties, methods and classes are read from the theme manager,
                    // so they match the dark or light setting chosen above.
                    ImageProperty = cThemeManager.ImgPropertyUri;
                    ImageMethod = cThemeManager.ImgMethodUri;
                    ImageClass = cThemeManager.ImgClassUri;
                    if (cExpressionWindow == null)
                    {
                        cExpressionWindow = new ControlExpressionWindow();
                    }
                    if (cRobotHelpers == null)
                    {
                        cRobotHelpers = new ClassRobotHelpers();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during startup is written to the inner log file, because cLog
                    // may not exist yet, and the process ends with exit code 1.
                    AddInnerLog(ex);
                    Environment.Exit(1);
                }
            }
            // Runs in design mode as well, so the previewer gets the styles and resources.
            AvaloniaXamlLoader.Load(this);
            // The theme, pipe server and container need the loaded XAML and the non-design setup
            // above.
            if (!Avalonia.Controls.Design.IsDesignMode)
            {
                if (Infrastructure.Settings.Instance.IsDarkTheme)
                    this.RequestedThemeVariant = Avalonia.Styling.ThemeVariant.Dark;
                else
                    this.RequestedThemeVariant = Avalonia.Styling.ThemeVariant.Light;
                // Starts listening only if this process owns the mutex.
                InitPipeServer();
                ConfigureContainer();
            }
        }
        /// <summary>
        /// Adds the low byte of each user name character, with no weighting. For the name "ab" the
        /// result is 97 + 98 = 195. Names that are anagrams of each other give the same value.
        /// </summary>
        private static int GetProcSessionId()
        {
            string concat = Environment.UserName;
            // Characters above 255 are cut to their low byte by the cast.
            int hash = 0;
            foreach (char c in concat)
                hash += (byte)c;
            // Wrap to int32
            return hash;
        }
        /// <summary>
        /// Hash of the user name: start at 23, then multiply by 31 and add each character code. For
        /// "ab": 23*31+97 = 810, then 810*31+98 = 25208. Long names overflow and wrap, because
        /// unchecked arithmetic is the default.
        /// </summary>
        private static int GetUserSessionId()
        {
            string concat = Environment.UserName;
            int hash = 23;
            foreach (char c in concat)
                hash = hash * 31 + c;
            // Wrap to int32
            return hash;
        }
        /// <summary>
        /// Runs last in Initialize, after the XAML and the pipe server, so services resolved from
        /// Container exist only from that point.
        /// </summary>
        private void ConfigureContainer()
        {
            // Create service locator and register services and types
            Container = new LightInject.ServiceContainer();
            // PerContainerLifetime gives one shared PaletteService instance for the life of the
            // container.
            Container.Register<IPaletteService, PaletteService>(new PerContainerLifetime());
        }
        /// <summary>
        /// Any error while starting the server is swallowed, so the application still runs without
        /// receiving messages from other instances.
        /// </summary>
        private void InitPipeServer()
        {
            try
            {
                // Only the mutex owner creates a server with the shared name.
                if (CurrentMutexPipeServer != null)
                {
                    InstancePipeServer = new NamedPipeServer<string>(CurrentMutexPipeServerName);
                    InstancePipeServer.ClientMessage += InstancePipeServer_ClientMessage;
                    InstancePipeServer.Start();
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Called on a pipe thread. The work is posted to the UI thread because it touches the view
        /// model and the windows.
        /// </summary>
        private static void InstancePipeServer_ClientMessage(NamedPipeConnection<string, string> connection, string message)
        {
            try
            {
                Dispatcher.UIThread.InvokeAsync(() => ProcessedClientMessage(connection, message));
            }
            catch { }
        }
        /// <summary>
        /// Message format is base64(command)|base64(param). The base64 alphabet has no '|', so
        /// splitting on it is unambiguous. For example "QWRkQmxvY2tz|eHl6" decodes to the command
        /// "AddBlocks" with the parameter "xyz".
        /// </summary>
        private static void ProcessedClientMessage(NamedPipeConnection<string, string> connection, string message)
        {
            try
            {
                string[] arr = message.Split("|");
                string par1 = ClassSystem.FromBase64(arr[0]);
                // A message without a second part gives an empty parameter rather than an index
                // error.
                string par2 = arr.Length >= 2 ? ClassSystem.FromBase64(arr[1]) : "";
                cLog.Log($"{par1} => {par2}");
                // Unknown commands are ignored. Any exception, including a null MainModel or an
                // unreadable blocks file, is swallowed.
                switch (par1)
                {
                    case "ArgOpenFile":
                        {
                            ToForeground();
                            // the file the second start was given opens here
                            MainModel.OpenFromFileName(par2);
                            break;
                        }
                    case "ArgBlocksFile":
                        {
                            ToForeground();
                            // par2 is the blocks file's path, not the blocks themselves
                            MainModel.AddBlocks(File.ReadAllText(par2));
                            break;
                        }
                    // Here the parameter is the blocks text itself, unlike ArgBlocksFile, where it
                    // is a path.
                    case "AddBlocks":
                        {
                            ToForeground();
                            MainModel.AddBlocks(par2);
                            break;
                        }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Safe to call from any thread: it runs at once on the UI thread and is otherwise queued
        /// to it.
        /// </summary>
        public static void MinimizedMainWindow()
        {
            // On macOS the whole application is hidden through NSApplication instead of minimizing
            // the window. The flag lets TryRestoreApplicationVisibility unhide it later.
            void Minimize()
            {
                try
                {
                    if (OperatingSystem.IsMacOS())
                    {
                        MacApplicationVisibility.SetHidden(true);
                        // Set only after SetHidden succeeds, so a failed hide is not undone later.
                        applicationHiddenForOperation = true;
                        return;
                    }

                    ThisMainWindow.WindowState = Avalonia.Controls.WindowState.Minimized;

                }
                catch (Exception ex)
                {
                    cLog.Error(ex);
                }
            }

            // CheckAccess is true on the UI thread, where the work runs synchronously. Other
            // threads post it with InvokeAsync and do not wait.
            if (Dispatcher.UIThread.CheckAccess())
            {
                Minimize();
                return;
            }

            _ = Dispatcher.UIThread.InvokeAsync(Minimize);
        }

        /// <summary>
        /// Calls the Objective-C runtime directly: it looks up the NSApplication class, gets its
        /// sharedApplication object, then sends hide: or unhide: to it.
        /// </summary>
        private static class MacApplicationVisibility
        {
            private const string ObjectiveCLibrary = "/usr/lib/libobjc.A.dylib";

            /// <summary>
            /// Used only on macOS. The library path exists only there, and the callers check
            /// OperatingSystem.IsMacOS first.
            /// </summary>
            [System.Runtime.InteropServices.DllImport(ObjectiveCLibrary, EntryPoint = "objc_getClass", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern IntPtr GetClass(string name);

            [System.Runtime.InteropServices.DllImport(ObjectiveCLibrary, EntryPoint = "sel_registerName", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern IntPtr GetSelector(string name);

            /// <summary>
            /// objc_msgSend is bound twice with different signatures: once with no argument,
            /// returning an object, and once with one argument, returning nothing.
            /// </summary>
            [System.Runtime.InteropServices.DllImport(ObjectiveCLibrary, EntryPoint = "objc_msgSend", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern IntPtr SendMessage(IntPtr receiver, IntPtr selector);

            [System.Runtime.InteropServices.DllImport(ObjectiveCLibrary, EntryPoint = "objc_msgSend", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern void SendMessage(IntPtr receiver, IntPtr selector, IntPtr sender);

            /// <summary>
            /// Throws InvalidOperationException when the shared application object is null. Callers
            /// catch it and log it.
            /// </summary>
            public static void SetHidden(bool hidden)
            {
                // sharedApplication returns the process-wide NSApplication instance.
                var application = SendMessage(GetClass("NSApplication"), GetSelector("sharedApplication"));
                if (application == IntPtr.Zero)
                {
                    throw new InvalidOperationException("NSApplication is unavailable.");
                }

                // IntPtr.Zero is passed as the sender argument these selectors take.
                SendMessage(application, GetSelector(hidden ? "hide:" : "unhide:"), IntPtr.Zero);
            }
        }

        /// <summary>
        /// True only while the application is hidden by MinimizedMainWindow on macOS. It is reset
        /// once it has been unhidden.
        /// </summary>
        private static bool applicationHiddenForOperation;

        /// <summary>
        /// Returns true only on macOS when the application is visible and a window has been
        /// activated. It returns false off macOS, while the main window is minimized, or after a
        /// logged error; the caller then restores the main window itself.
        /// </summary>
        private static bool TryRestoreApplicationVisibility()
        {
            if (!OperatingSystem.IsMacOS())
            {
                return false;
            }

            try
            {
                // Unhide only what MinimizedMainWindow hid, so a hide made by the user through the
                // OS is left alone.
                if (applicationHiddenForOperation)
                {
                    MacApplicationVisibility.SetHidden(false);
                    applicationHiddenForOperation = false;
                }

                // A minimized main window is left to the caller, which resets WindowState to
                // Normal.
                if (ThisMainWindow?.WindowState == Avalonia.Controls.WindowState.Minimized)
                {
                    return false;
                }

                // An open, visible attribute selector or icon window gets the focus ahead of the
                // main window, so a dialog in use comes back on top.
                if (SelectorWindow is {IsClosed: false } && SelectorWindow.IsVisible)
                {
                    SelectorWindow.Activate();
                }
                else if (ImageWindow is {IsClosed: false } && ImageWindow.IsVisible)
                {
                    ImageWindow.Activate();
                }
                else
                {
                    ThisMainWindow?.Activate();
                }

                return true;
            }
            catch (Exception ex)
            {
                cLog.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// Always queued to the UI thread and not awaited, so the restore happens after the caller
        /// returns.
        /// </summary>
        private static void RevertMainWindowFromMinimized()
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                try
                {
                    // On macOS this usually completes the restore. Elsewhere it returns false and
                    // the window state is reset here.
                    if (TryRestoreApplicationVisibility())
                    {
                        return;
                    }

                    if (ThisMainWindow.WindowState == Avalonia.Controls.WindowState.Minimized)
                    {
                        ThisMainWindow.WindowState = Avalonia.Controls.WindowState.Normal;
                    }

                    ThisMainWindow.Activate();
                }
                catch (Exception ex)
                {
                    cLog.Error(ex);
                }
            });
        }
        /// <summary>
        /// Same steps as RevertMainWindowFromMinimized: unhide or activate on macOS, otherwise
        /// un-minimize and activate. It is queued to the UI thread.
        /// </summary>
        public static void BringToFront()
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                try
                {
                    if (TryRestoreApplicationVisibility())
                    {
                        return;
                    }

                    if (ThisMainWindow.WindowState == Avalonia.Controls.WindowState.Minimized)
                    {
                        ThisMainWindow.WindowState = Avalonia.Controls.WindowState.Normal;
                    }
                    ThisMainWindow.Activate();
                }
                catch (Exception ex)
                {
                    cLog.Error(ex);
                }
            });
        }

        public static void ToForegroundAsNotSet()
        {
            // A window already in front is left as it is, so the control being typed in (the
            // console's box or its completion list at a pause) keeps the focus.
            if (ThisMainWindow?.IsActive != true)
                ToForeground();
        }
        /// <summary>
        /// Stronger than BringToFront: it also flips Topmost, takes focus and then reactivates any
        /// open child windows. It does nothing while ThisMainWindow is null.
        /// </summary>
        public static void ToForeground()
        {
            void Restore()
            {
                try
                {
                    // Null during early startup, before OnFrameworkInitializationCompleted has
                    // created the window.
                    if (ThisMainWindow is not null)
                    {
                        // On macOS the visibility restore may finish the job, and the remaining
                        // steps are skipped.
                        if (TryRestoreApplicationVisibility())
                        {
                            return;
                        }

                        // A hidden window is restored through a queued call, so it runs after the
                        // steps that follow here.
                        if (!ThisMainWindow.IsVisible)
                            RevertMainWindowFromMinimized();

                        if (ThisMainWindow.WindowState == Avalonia.Controls.WindowState.Minimized)
                        {
                            ThisMainWindow.WindowState = Avalonia.Controls.WindowState.Normal;
                        }


                        ThisMainWindow.Activate();
                        // Setting Topmost and then restoring it leaves the flag as it was. The
                        // round trip is used to push the window above other windows.
                        ThisMainWindow.Topmost = !ThisMainWindow.Topmost;
                        ThisMainWindow.Topmost = !ThisMainWindow.Topmost;
                        ThisMainWindow.Focus();
                        // Queued, so that the child windows are activated after the main window
                        // and end up above it.
                        _ = Dispatcher.UIThread.InvokeAsync(ToForegroundChild);
                    }
                }
                catch (Exception ex)
                {
                    cLog.Error(ex);
                }
            }

            // Runs synchronously on the UI thread and is posted without waiting from other
            // threads.
            if (Dispatcher.UIThread.CheckAccess())
            {
                Restore();
                return;
            }

            _ = Dispatcher.UIThread.InvokeAsync(Restore);
        }

        /// <summary>
        /// The selector window is activated first and the image window second, so the image window
        /// ends on top when both are open. Errors are ignored.
        /// </summary>
        private static void ToForegroundChild()
        {
            try
            {
                SelectorWindow?.ActivateIfPossible();
                ImageWindow?.ActivateIfPossible();
            }
            catch { }
        }

        /// <summary>
        /// Обработка исключений не в потоке пользовательского интерфейса
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only the text of the exception object is written to the inner log file; the process
            // is not kept alive by this handler.
            try
            {
                AddInnerLog($"{e.ExceptionObject}");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Разбор параметров командной строки
        /// </summary>
        void ParseCommandLine(string[] args)
        {
            // args[0] is the executable path and is dropped. Options are read left to right until
            // the first argument that is not an option. Example: "-start -blocks b.txt proj" sets
            // ArgStart, sets ArgBlocksFile to the full path of b.txt, and sets ArgOpenFile to proj
            // if that file exists.
            try
            {
                List<string> listArg = new List<string>();
                listArg.AddRange(args);
                // Throws for an empty array. The catch below turns that into "no arguments".
                listArg.RemoveAt(0);
                while (listArg.Count > 0)
                {
                    string currentParameters = listArg[0];
                    string parameters = listArg[0].ToLower();
                    listArg.RemoveAt(0);
                    // Options match without regard to case, but a file argument keeps its original
                    // case.
                    if (parameters == "-start")
                    {
                        ArgStart = true;
                    }
                    else if (parameters == "-blocks" && listArg.Count > 0)
                    {
                        // The value after -blocks is consumed here. A trailing -blocks with no
                        // value falls through to the file branch below.
                        string fileData = listArg[0];
                        listArg.RemoveAt(0);
                        // A full path, as the running instance reads it from its own folder.
                        ArgBlocksFile = Path.GetFullPath(fileData.Trim());
                    }
                    else
                    {
                        // The first argument that is not an option ends parsing whether or not it
                        // names an existing file, so any later arguments are ignored.
                        if (File.Exists(currentParameters))
                        {
                            ArgOpenFile = currentParameters;
                        }
                        break;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Обработка параметров командной строки
        /// </summary>
        void ProcessedCommandLine()
        {
            // Runs only in a second instance. With -start the already running instance is left as
            // it is and this process exits with code 0.
            if (ArgStart)
                Environment.Exit(0);
            // -blocks takes priority over a file argument when both are given.
            if (!string.IsNullOrEmpty(ArgBlocksFile))
            {
                SendCommandDiagramDesigner("ArgBlocksFile", ArgBlocksFile);
                Environment.Exit(0);
            }
            // A .sherpa file is not forwarded. The method returns, and this process keeps running
            // as a separate instance.
            if (!string.IsNullOrEmpty(ArgOpenFile))
            {
                string ext = Path.GetExtension(ArgOpenFile).ToLower();
                if (ext != ".sherpa")
                {
                    SendCommandDiagramDesigner("ArgOpenFile", ArgOpenFile);
                    Environment.Exit(0);
                }
            }
        }
        /// <summary>
        /// Отправка параметров в именованныый канал
        /// </summary>
        /// <param name="command">Параметр</param>
        /// <param name="param">Данные</param>
        void SendCommandDiagramDesigner(string command, string param)
        {
            try
            {
                // Both parts are base64-encoded, so a '|' inside a path cannot break the split
                // done by ProcessedClientMessage.
                string par = ClassSystem.ToBase64(command) + "|" + ClassSystem.ToBase64(param);
                // "." selects the local machine. The pipe name is the mutex name, so the client
                // reaches the first instance started with the same user name.
                NamedPipeClient<string> cPipeClient = new NamedPipeClient<string>(CurrentMutexPipeServerName, ".");
                cPipeClient.Start();
                // Waits up to 1000 ms for the server. After that the message is pushed anyway, and
                // any failure is swallowed.
                cPipeClient.WaitForConnection(1000);
                cPipeClient.PushMessage(par);
                // Pauses two seconds before stopping, so the queued message is sent before the
                // client shuts down and the caller exits.
                Thread.Sleep(2000);
                cPipeClient.Stop();
            }
            catch
            {
            }
        }
        #region Inner Log 
        /// <summary>
        /// Joins the message, the inner exception's message and the stack trace, separated by " :
        /// ", into one log entry.
        /// </summary>
        private static void AddInnerLog(Exception ex)
        {
            string msg = ex.Message;
            if (ex.InnerException != null)
            {
                msg += " : " + ex.InnerException.Message;
            }
            if (ex.StackTrace != null)
            {
                msg += " : " + ex.StackTrace;
            }
            AddInnerLog(msg);
        }
        /// <summary>
        /// Appends a timestamped line to a file in the user's application-data folder and creates
        /// the folder if needed. It does not depend on cLog, so it works before the logger exists.
        /// Write errors are ignored.
        /// </summary>
        private static void AddInnerLog(string text)
        {
            try
            {
                string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "sherpa-rpa-data", "InnerLog.log");
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.AppendAllText(filePath, DateTime.Now.ToString() + ": " + text + Environment.NewLine);
            }
            catch
            { }
        }
        #endregion
        /// <summary>
        /// Событие возникает при инициализации GUI для Avalonia
        /// </summary>
        public override void OnFrameworkInitializationCompleted()
        {
            try
            {
                // Only the classic desktop lifetime gets a main window. Other lifetimes just run
                // the base method.
                if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
                {
                    // Closing the main window ends the application even if child windows are still
                    // open.
                    desktop.ShutdownMode = ShutdownMode.OnMainWindowClose;
                    ThisMainWindow = new MainWindow();
                    desktop.MainWindow = ThisMainWindow;
                    // OnExit stops the servers when the desktop lifetime shuts down.
                    desktop.Exit += OnExit;
                }

                base.OnFrameworkInitializationCompleted();
            }
            catch (Exception ex)
            {
                cLog.Write(ex);
            }
        }
        /// <summary>
        /// Stops the TCP server and its client, then the pipe server. Each step is inside one try,
        /// so an exception stops the remaining steps.
        /// </summary>
        private void OnExit(object sender, ControlledApplicationLifetimeExitEventArgs e)
        {
            try
            {
                cLog.Information("Close App");
                DiagramDesigner.Server.TcpServer.Instance.Stop();
                DiagramDesigner.Server.TcpServer.Instance.CloseClient();
                InstancePipeServer?.Stop();
            }
            catch
            {
            }
        }

        internal static void SetMainWindowColor(CurrentRunMode currentRunMode)
        {
            Dispatcher.UIThread.InvokeAsync(() => SetMainWindowColorSync(currentRunMode), DispatcherPriority.Render);
        }
        private static void SetMainWindowColorSync(CurrentRunMode currentRunMode)
        {
            try
            {
                switch (currentRunMode)
                {
                    case CurrentRunMode.CR_RUN:
                    case CurrentRunMode.CR_RUNDEBUG:
                        break;
                    case CurrentRunMode.CR_RUNSTEPINTO:
                    case CurrentRunMode.CR_RUNSTEPOVER:
                        break;
                    default:
                        break;
                }
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Starts the loader from the designer folder, passing "-language" and the saved language
        /// as separate arguments. It returns the new PID, or 0 if the start fails.
        /// </summary>
        private int StartSherpaLoader()
        {
            try
            {
                string prgName = Path.Combine(MainHelpers.Paths.PathDesigner, "sherpa-loader");

                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = prgName,
                    UseShellExecute = false
                };
                startInfo.ArgumentList.Add("-language");
                startInfo.ArgumentList.Add(Infrastructure.Settings.Instance.Language);
                // UseShellExecute is false, so the file is run directly and not opened through the
                // shell.
                Process process = Process.Start(startInfo);
                int pid = process.Id;
                return pid;
            }
            catch (Exception)
            { }
            return 0;
        }
        /// <summary>
        /// Kills the loader by its PID. Only if that fails does it kill every process with the
        /// loader's name. Either way the PID ends at 0, so the next call returns early.
        /// </summary>
        public static void StopSherpaLoader()
        {
            if (MainHelpers.Paths.IsLorrotixTest)
            {
                cLog.WriteProcessLog("StopSherpaLoader");
            }
            // 0 means no loader was started, or it has already been stopped.
            if (SherpaLoaderPID == 0) return;
            if (SherpaLoaderPID > 0)
            {
                try
                {
                    Process pid = Process.GetProcessById(SherpaLoaderPID);
                    pid.Kill();
                    SherpaLoaderPID = 0;
                }
                catch
                {
                }
            }
            // Reached with a non-zero PID only if the kill above threw, for example because the
            // PID is gone. Processes with that name are then killed, including those in other
            // sessions.
            if (SherpaLoaderPID > 0)
            {
                try
                {
                    Process[] pname = Process.GetProcessesByName("sherpa-loader");
                    foreach (Process pp in pname)
                    {
                        pp.Kill();
                    }
                    SherpaLoaderPID = 0;
                }
                catch { }
            }
            SherpaLoaderPID = 0;
        }

        // don't use Task.Yield, GetMessage call blocks main thread. Peek is important
        // Also adds artificial delay
        internal static void DoEvents(int timeout = 10)
        {
            // Pumps the UI message loop for about timeout milliseconds: the timer cancels the
            // token, and that ends the nested MainLoop. With the default of 10, queued UI work
            // runs for about 10 ms before this returns. It must be called on the UI thread.
            using (var tokenSource = new CancellationTokenSource())
            {
                DispatcherTimer.RunOnce(() => tokenSource.Cancel(),
                    TimeSpan.FromMilliseconds(timeout));

                Dispatcher.UIThread.MainLoop(tokenSource.Token);
            }
        }

        /// <summary>
        /// Reads AssemblyFileVersionAttribute from the entry assembly. It throws if that attribute
        /// is missing, since attr is used without a null check.
        /// </summary>
        internal static string GetFullVersion()
        {
            AssemblyFileVersionAttribute attr = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>();
            return attr.Version ?? "";
        }

        /// <summary>
        /// Screen position of the tab control's top-left corner, plus its size with the fractions
        /// cut off. It throws if DesignersTabControl is still null.
        /// </summary>
        internal static MyRect GetDesignersTabControlRect()
        {
            PixelPoint pt = DesignersTabControl.PointToScreen(new Point(0, 0));
            return new MyRect(pt.X, pt.Y, (int)DesignersTabControl.ActualWidth(), (int)DesignersTabControl.ActualHeight());
        }
        /// <summary>
        /// Any failure, for example a null ThisMainWindow, returns MyRect.Empty instead of
        /// throwing.
        /// </summary>
        internal static MyRect GetMainWindowRect()
        {
            try
            {
                return new MyRect(ThisMainWindow.Position.X, ThisMainWindow.Position.Y, ThisMainWindow.ActualWidth(), ThisMainWindow.ActualHeight());
            }
            catch
            {
                return MyRect.Empty;
            }
        }
        /// <summary>
        /// For each name in CloseApps, it kills matching processes in this session only, then waits
        /// 300 ms. With nine names the method blocks for at least 2.7 seconds.
        /// </summary>
        internal static void FullKillRobot()
        {
            int SID = Process.GetCurrentProcess().SessionId;
            foreach (string currentProcess in CloseApps)
            {
                try
                {
                    Process[] allProcessCollection = Process.GetProcessesByName(currentProcess);
                    // A kill that fails is ignored, so the other processes with the same name are
                    // still killed.
                    for (int i = 0; i < allProcessCollection.Length; i += 1)
                    {
                        if (allProcessCollection[i].SessionId == SID)
                        {
                            try
                            {
                                allProcessCollection[i].Kill();
                            }
                            catch { }
                        }
                    }
                    // The pause follows each name, including names with no matching process.
                    Thread.Sleep(300);
                }
                catch
                {
                }
            }
        }
    }
}
