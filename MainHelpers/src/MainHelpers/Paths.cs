using System;
using System.Globalization;
using System.IO;

namespace MainHelpers
{
    /// <summary>
    /// The product's folders on this machine. The data of the user lies under PathRoot
    /// (ApplicationData/sherpa-rpa-data); the programs, their libraries and the files installed with
    /// them (templates, frameworks, settings defaults) lie side by side with this library (bin/).
    /// ReInitialize(name) moves the working folders of one program or background instance (work
    /// data, temp data, log) under PathRoot/name. The Is*Test switches are on only while their
    /// marker file lies in PathRoot (e.g. "lorrotix.test", as ZenmeNixHost reads "zenmenix.test").
    /// </summary>
    public static class Paths
    {
        #region switches
        public static bool IsLorrotixTest { get; private set; }
        public static bool IsLorrotix { get; private set; }
        public static bool IsSelectorTest { get; private set; }
        public static bool IsCVTest { get; private set; }
        public static bool IsChromeTest { get; private set; }
        public static bool IsTesseractTest { get; private set; }

        /// <summary>The culture of the user interface, e.g. "ru-RU".</summary>
        public static string Language => CultureInfo.CurrentUICulture.Name;

        public static bool IsRussian => Language.StartsWith("ru", StringComparison.OrdinalIgnoreCase);
        #endregion

        #region folders of the user
        public static string PathRoot { get; private set; }
        public static string PathLog { get; private set; }
        public static string PathWorkData { get; private set; }
        public static string PathTempData { get; private set; }
        public static string PathRobotLog { get; private set; }
        public static string PathMyBlocks { get; private set; }
        public static string PathMyRobots { get; private set; }
        public static string PathMyRobotsDocuments { get; private set; }
        public static string PathProjects { get; private set; }
        public static string PathLibrary { get; private set; }
        public static string PathTemplates { get; private set; }
        public static string PathPackages { get; private set; }
        public static string PathSettingDesigner { get; private set; }
        public static string PathSettingRobot { get; private set; }
        public static string PathPatternGenerator { get; private set; }
        public static string PathExternalImages { get; private set; }
        public static string PathVerProcCache { get; private set; }
        public static string FileRobotSetting { get; private set; }
        public static string FileDesignerSetting { get; private set; }
        public static string FileCaptureCV { get; private set; }
        public static string FileOldMyBlocks { get; private set; }
        #endregion

        #region installed programs (beside this library)
        public static string PathDesigner { get; private set; }
        public static string PathRobot { get; private set; }
        public static string PathFrameworks { get; private set; }
        public static string FileRobot { get; private set; }
        public static string FileDesigner { get; private set; }
        public static string FileWaitCV { get; private set; }
        public static string FileSherpaCV { get; private set; }
        public static string FileTableDetectorCV { get; private set; }
        public static string FileSpyAgentLocator { get; private set; }
        public static string FilePatternGenerator { get; private set; }
        public static string FileRequestConstructor { get; private set; }
        public static string FileSherpaRegex { get; private set; }
        public static string FileValvaRio { get; private set; }
        public static string FileAssistant { get; private set; }
        public static string FileLibOCRhelpers { get; private set; }
        #endregion

        static Paths()
        {
            ReInitialize("");
        }

        /// <summary>
        /// Lays out every folder; a non-empty <paramref name="name"/> gives this program (or
        /// background instance) its own work data, temp data and log under PathRoot/name.
        /// The folders are created when missing.
        /// </summary>
        public static void ReInitialize(string name)
        {
            PathRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "sherpa-rpa-data");
            string pathInstance = string.IsNullOrEmpty(name) ? PathRoot : Path.Combine(PathRoot, name);

            PathLog = Path.Combine(pathInstance, "log");
            PathWorkData = Path.Combine(pathInstance, "workdata");
            PathTempData = Path.Combine(pathInstance, "tempdata");
            PathRobotLog = Path.Combine(PathRoot, "log");
            PathMyBlocks = Path.Combine(PathRoot, "myblocks");
            PathMyRobots = Path.Combine(PathRoot, "myrobots");
            PathMyRobotsDocuments = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), "myrobots");
            PathProjects = Path.Combine(PathRoot, "projects");
            PathLibrary = Path.Combine(PathRoot, "library");
            PathTemplates = Path.Combine(PathRoot, "templates");
            PathPackages = Path.Combine(PathRoot, "packages");
            PathSettingDesigner = Path.Combine(PathRoot, "setting", "designer");
            PathSettingRobot = Path.Combine(PathRoot, "setting", "robot");
            PathPatternGenerator = Path.Combine(PathRoot, "patterngenerator");
            PathExternalImages = Path.Combine(PathRoot, "images");
            PathVerProcCache = Path.Combine(PathRoot, "verproccache");
            FileRobotSetting = Path.Combine(PathSettingRobot, "setting.ini");
            FileDesignerSetting = Path.Combine(PathSettingDesigner, "setting.json");
            FileCaptureCV = Path.Combine(PathWorkData, "capturecv.json");
            FileOldMyBlocks = Path.Combine(PathRoot, "MyBlocks.xaml");

            string pathBin = Path.GetDirectoryName(typeof(Paths).Assembly.Location);
            if (string.IsNullOrEmpty(pathBin))
                pathBin = AppContext.BaseDirectory;
            PathDesigner = pathBin;
            PathRobot = pathBin;
            PathFrameworks = Path.Combine(pathBin, "frameworks");
            FileRobot = Program(pathBin, "process-agent");
            FileDesigner = Program(pathBin, "diagram-designer");
            FileWaitCV = Program(pathBin, "WaitCV");
            FileSherpaCV = Program(pathBin, "SherpaCV");
            FileTableDetectorCV = Program(pathBin, "TableDetector");
            FileSpyAgentLocator = Program(pathBin, "spy-agent-locator");
            FilePatternGenerator = Program(pathBin, "pattern-generator");
            FileRequestConstructor = Program(pathBin, "request-constructor");
            FileSherpaRegex = Program(pathBin, "sherpa-regex");
            FileValvaRio = Program(pathBin, "valvario");
            FileAssistant = Program(pathBin, "assistant");
            FileLibOCRhelpers = Path.Combine(pathBin, OperatingSystem.IsWindows() ? "OCRhelpers.dll" : OperatingSystem.IsMacOS() ? "libOCRhelpers.dylib" : "libOCRhelpers.so");

            foreach (var dir in new[] { PathRoot, PathLog, PathWorkData, PathTempData, PathSettingDesigner, PathSettingRobot, PathMyBlocks, PathPackages })
            {
                try { Directory.CreateDirectory(dir); } catch { }
            }

            IsLorrotixTest = File.Exists(Path.Combine(PathRoot, "lorrotix.test"));
            IsLorrotix = File.Exists(Path.Combine(PathRoot, "lorrotix.log"));
            IsSelectorTest = File.Exists(Path.Combine(PathRoot, "selector.test"));
            IsCVTest = File.Exists(Path.Combine(PathRoot, "cv.test"));
            IsChromeTest = File.Exists(Path.Combine(PathRoot, "chrome.test"));
            IsTesseractTest = File.Exists(Path.Combine(PathRoot, "tesseract.test"));
        }

        private static string Program(string path, string name)
        {
            return Path.Combine(path, OperatingSystem.IsWindows() ? name + ".exe" : name);
        }

        /// <summary>
        /// Deletes what an earlier run left in this program's work and temp data.
        /// </summary>
        public static void ClearDirectory()
        {
            foreach (var dir in new[] { PathWorkData, PathTempData })
            {
                try
                {
                    var di = new DirectoryInfo(dir);
                    if (!di.Exists) { di.Create(); continue; }
                    foreach (var f in di.GetFiles()) { try { f.Delete(); } catch { } }
                    foreach (var d in di.GetDirectories()) { try { d.Delete(true); } catch { } }
                }
                catch { }
            }
        }

        /// <summary>
        /// A file name not taken yet in the work data, with <paramref name="extension"/> (".png").
        /// </summary>
        public static string GetTempFile(string extension)
        {
            Directory.CreateDirectory(PathWorkData);
            string fileName;
            do
            {
                fileName = Path.Combine(PathWorkData, Path.ChangeExtension(Path.GetRandomFileName(), extension));
            } while (File.Exists(fileName));
            return fileName;
        }

        /// <summary>
        /// <paramref name="fileName"/> in a new folder of its own in the temp data, so the name
        /// itself is kept (e.g. "Diagram 1.dgm").
        /// </summary>
        public static string GetTempPath(string fileName)
        {
            string dir;
            do
            {
                dir = Path.Combine(PathTempData, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            } while (Directory.Exists(dir));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, fileName);
        }

        /// <summary>
        /// Gives the robot its templates: copies the installed ones when the user has none yet.
        /// </summary>
        public static void CopyPathAsNotEmpty()
        {
            CopyPathAsNotEmpty(PathTemplates, Path.Combine(PathRobot, "templates"));
        }

        /// <summary>
        /// Copies the folder <paramref name="source"/> (installed files) into
        /// <paramref name="destination"/> (the user's) when the destination is missing or empty,
        /// so it is not empty afterwards; a destination with anything in it is left alone.
        /// </summary>
        public static void CopyPathAsNotEmpty(string destination, string source)
        {
            if (!Directory.Exists(source))
                return;
            if (Directory.Exists(destination) && Directory.EnumerateFileSystemEntries(destination).Any())
                return;
            CopyDirectory(source, destination);
        }

        /// <summary>
        /// Copies each subfolder of <paramref name="source"/> that <paramref name="destination"/>
        /// does not have yet.
        /// </summary>
        public static void CopySubPathAsNotExists(string destination, string source)
        {
            if (!Directory.Exists(source))
                return;
            foreach (var dir in Directory.GetDirectories(source))
            {
                string target = Path.Combine(destination, Path.GetFileName(dir));
                if (!Directory.Exists(target))
                    CopyDirectory(dir, target);
            }
        }

        /// <summary>
        /// Moves <paramref name="fileName"/> into the folder <paramref name="path"/> unless a file
        /// of that name is there already.
        /// </summary>
        public static void MoveFileAsNotExists(string fileName, string path)
        {
            if (!File.Exists(fileName))
                return;
            Directory.CreateDirectory(path);
            string target = Path.Combine(path, Path.GetFileName(fileName));
            if (!File.Exists(target))
                File.Move(fileName, target);
        }

        private static void CopyDirectory(string source, string destination)
        {
            Directory.CreateDirectory(destination);
            foreach (var file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), false);
            foreach (var dir in Directory.GetDirectories(source))
                CopyDirectory(dir, Path.Combine(destination, Path.GetFileName(dir)));
        }
    }
}
