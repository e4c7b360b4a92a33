/*
 * Packs a project into a single deflate-compressed zip saved beside the project file, with the
 * project file's extension swapped for the compiled one. The constructor captures the project
 * file, folder tree, references and version. Compiled first refreshes and copies non-diagram links
 * into their folders, then walks the tree adding entries and noting the main diagram. It then adds
 * the optional extras and the project file itself, and finally writes two generated entries: a
 * start descriptor and the reference list. CompiledFull only sets a flag that widens what gets
 * packed; the flag stays set for later calls.
 */
using DiagramDesigner.ViewModels;
using Ionic.Zip;
using Ionic.Zlib;
using System.IO;
using System.Text;
using static MainHelpers.Paths;
using static DiagramDesigner.App;

namespace DiagramDesigner.Infrastructure;

class RobotFile
{
	public FileInfo FileProject { get; set; } = null;
	public FileInfo FileRobot { get; set; } = null;
    private DirectoryInfo MainDirectory;
    private DirectoryInfo ImagesDirectory;
    private DirectoryInfo LibraryDirectory;
    public ProjectFolderItem ProjectFolder;
    public ReferencesFolder References;
    bool IsCompiledFull = false;
    /// <summary>
    /// Display name of the caller's chosen start diagram, or empty; applied after the folder walk
    /// so it beats any file flagged Main.
    /// </summary>
    readonly string MainDiagramNameOverride = "";
    /// <summary>
    /// Format template for the start descriptor: {0} is the start diagram name, {1} the version.
    /// </summary>
    string appXml = @"<app start=""{0}"" version=""{1}""/>";
    public string Version = "";
    public string MainDiagramName = "";
    public RobotFile(ProjectViewModel project, ProjectFileItem mainDiagramOverride = null)
    {
        FileProject = project.ProjectFile;
        ProjectFolder = project.Instance;
        References = project.References;

        // Same folder and base name as the project, extension replaced: Demo.xyz becomes
        // Demo.<CompiledProjectExtension>.
        FileRobot = new FileInfo(Path.Combine(FileProject.DirectoryName, Path.ChangeExtension(FileProject.Name, "." + Models.Globals.Variables.CompiledProjectExtension)));
        MainDirectory = new DirectoryInfo(FileProject.DirectoryName);
        ImagesDirectory = new DirectoryInfo(Path.Combine(FileProject.DirectoryName, "Images"));
        LibraryDirectory = new DirectoryInfo(Path.Combine(FileProject.DirectoryName, "Library"));

        Version = Settings.Instance.ProjectVersion;
        MainDiagramNameOverride = mainDiagramOverride?.DisplayName ?? "";
    }

    public void CompiledFull()
    {
        IsCompiledFull = true;
        Compiled();
    }
    public void Compiled()
    {
        var zip = new ZipFile(Encoding.UTF8)
        {
            CompressionMethod = CompressionMethod.Deflate,
            CompressionLevel = CompressionLevel.BestCompression,
        };
        // A null reference set is replaced by an empty one so the full-mode loop and
        // GetCompiledList below can run.
        if (References == null) { References = new(); }

        // Links must be processed before packing so the copies they produce already sit inside
        // their folders when AddFolder reads them.
        ProcessedLinks(ProjectFolder);
        AddFolder(ProjectFolder, "", ref zip);
        if (MainDiagramNameOverride.IsNotEmpty()) { MainDiagramName = MainDiagramNameOverride; }

        if (IsCompiledFull && ImagesDirectory.Exists)
        {
            // Folder and file add failures, such as a duplicate entry name, are swallowed so one
            // bad image does not stop the build.
            try { zip.AddDirectoryByName("Images"); } catch { }
            foreach (var item in ImagesDirectory.GetFiles("*.png"))
            {
                try { zip.AddFile(item.FullName, "Images"); } catch { }
            }
        }

        if (IsCompiledFull && LibraryDirectory.Exists)
        {
            try { zip.AddDirectoryByName("Library"); } catch { }
            foreach (var item in LibraryDirectory.GetFiles("*.lib"))
            {
                try { zip.AddFile(item.FullName, "Library"); } catch { }
            }
        }

        if (IsCompiledFull)
        {
            foreach (var item in References.Items)
            {
                if(item.IsExternal)
                {
                    // External references go to the archive root; this call has no try, so a
                    // failure here propagates out of Compiled.
                    zip.AddFile(item.ItemValue, "");
                }
            }
        }

        try { zip.AddFile(FileProject.FullName, ""); } catch { }

        // No file flagged Main and no override means the robot has no start point, so the build
        // aborts before saving.
        if(MainDiagramName.IsEmpty())
        {
            throw new Exception(Languages.Properties.Resources.NotSetMainDiagram);
        }

        // The name is XML-escaped for the attribute, e.g. "A&B" becomes "A&amp;B".
        appXml = string.Format(appXml, System.Security.SecurityElement.Escape(MainDiagramName), Version);
        zip.AddEntry("__app.process", appXml, Encoding.UTF8);
        zip.AddEntry("__references.dat", References.GetCompiledList(), Encoding.UTF8);

        zip.Save(FileRobot.FullName);
        zip.Dispose();
    }

    /// <summary>
    /// Recurses through the whole tree; diagram links are left alone. Each other link may refresh
    /// its URL first, then its source path and a target of the same file name inside the link's
    /// owning folder go to ClassSystem.CheckAndCopyFile.
    /// </summary>
    void ProcessedLinks(ProjectFolderItem thisFolder)
    {
        foreach(var item in thisFolder.Links)
        {
            if(item.IsDiagram == false)
            {
                if (item.IsUrlLink)
                {
                    if (item.UrlLinkUpdatePublish) { item.UpdateUrlLink(); }
                }

                var diagramPath = Path.Combine(item.Folder.ThisPath.FullName, item.ThisPath.Name);
                ClassSystem.CheckAndCopyFile(item.ThisPath.FullName, diagramPath);
            }
        }

        foreach(var item in thisFolder.Folders)
        {
            ProcessedLinks(item);
        }
    }

    /// <summary>
    /// Adds this folder's files, then its links, then recurses into subfolders. Entry paths grow by
    /// "\" plus the relative name, so root "" with subfolder Sub gives "\Sub", and a nested Deep
    /// gives "\Sub\Deep". In a non-full build, non-diagram items are skipped. When several items
    /// are flagged Main, the last one visited sets MainDiagramName. Exceptions are only logged when
    /// IsLorrotixTest is set.
    /// </summary>
    void AddFolder(ProjectFolderItem thisFolder, string parentFolder, ref ZipFile zip)
    {
        foreach (var item in thisFolder.Files)
        {
            var paths = IsLorrotixTest;
            try
            {
                // Items outside the project are skipped before the Main check, so they can never
                // become the start diagram.
                if (item.IsNotInProject) { continue; }
                if (item.Main) { MainDiagramName = item.DisplayName; }
                if (IsCompiledFull == false && item.IsDiagram == false) { continue; }
                try
                {
                    zip.AddFile(item.ThisPath.FullName, parentFolder);
                }
                catch (Exception ex) { if (paths) { cLog.Log(ex); } }
            }
            catch(Exception ex)
            {
                if (paths) { cLog.Log(ex); }
            }
        }
        foreach (var item in thisFolder.Links)
        {
            try
            {
                // A link's Main flag comes from the file it points to.
                if (item.FileItem.Main) { MainDiagramName = item.FileItem.DisplayName; }
                if (IsCompiledFull == false && item.IsDiagram == false) { continue; }
                try
                {
                    zip.AddFile(item.ThisPath.FullName, parentFolder);
                }
                catch (Exception ex) { if (IsLorrotixTest) { cLog.Log(ex); } }
            }
            catch(Exception ex)
            {
                if (IsLorrotixTest) { cLog.Log(ex); }
            }
        }
        foreach (var item in thisFolder.Folders)
        {
            var shortPath = Path.GetRelativePath(thisFolder.ThisPath.FullName, item.ThisPath.FullName);

            zip.AddDirectoryByName(parentFolder + "\\" + shortPath);
            AddFolder(item, parentFolder + "\\" + shortPath, ref zip);
        }
    }
}
