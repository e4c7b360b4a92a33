using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using MainHelpers;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Services
{
    /// <summary>
    /// The block palette: the toolbox groups of the Designer's own block library
    /// (Resources/Blocks.xaml), of the installed packages (Paths.PathPackages), of the folders of
    /// local packages named in the settings and of the user's blocks (Paths.PathMyBlocks).
    /// </summary>
    public class PaletteService : IPaletteService
    {
        private const string builtinLibrary = "DiagramDesigner.Resources.Blocks.xaml";
        private static readonly XNamespace xmlns = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner";

        private ObservableCollection<ToolboxSettings> toolboxes;

        public event EventHandler NeedUpdateToolbox;

        public bool EnableTranslate { get; set; }

        /// <summary>
        /// The toolbox groups of one library file (a ResourceDictionary of ToolboxSettings).
        /// </summary>
        internal static IEnumerable<ToolboxSettings> ParseLibrary(string xml, string fileName)
        {
            var root = XElement.Parse(xml);
            foreach (var element in root.DescendantsAndSelf(xmlns + "ToolboxSettings"))
            {
                var toolbox = ToolboxSettings.ParseXml(element);
                if (toolbox == null) continue;
                toolbox.FileName = fileName;
                toolbox.Caption = element.AttributeValue("Caption");
                toolbox.Version = element.AttributeValue("Version");
                foreach (var item in toolbox.ItemsSettings)
                    item.Parent = toolbox;
                yield return toolbox;
            }
        }

        private static IEnumerable<string> LibraryFiles()
        {
            var folders = new List<string> { Paths.PathPackages };
            folders.AddRange((Settings.Instance.DirectoriesLocalPackages ?? "")
                .Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
            folders.Add(Paths.PathMyBlocks);
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var folder in folders)
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) continue;
                foreach (var file in Directory.GetFiles(folder, "*.xaml", SearchOption.AllDirectories))
                {
                    // a file of the same name met earlier (a listed folder before My Blocks) wins
                    if (seen.Add(Path.GetFileName(file))) yield return file;
                }
            }
        }

        private ObservableCollection<ToolboxSettings> Load()
        {
            var result = new ObservableCollection<ToolboxSettings>();
            try
            {
                using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(builtinLibrary);
                if (stream != null)
                {
                    using var reader = new StreamReader(stream, Encoding.UTF8);
                    foreach (var toolbox in ParseLibrary(reader.ReadToEnd(), ""))
                        result.Add(toolbox);
                }
            }
            catch (Exception ex)
            {
                App.cLog?.Error(ex);
            }
            foreach (var file in LibraryFiles())
            {
                try
                {
                    foreach (var toolbox in ParseLibrary(File.ReadAllText(file, Encoding.UTF8), file))
                        result.Add(toolbox);
                }
                catch (Exception ex)
                {
                    App.cLog?.Error(ex);
                }
            }
            // the texts are translated before the main model exists: the constants are read here then
            App.cErrorConst ??= new ClassErrorConst();
            foreach (var toolbox in result)
            {
                toolbox.Name = App.cErrorConst.Processed(toolbox.Name ?? "");
                toolbox.Caption = App.cErrorConst.Processed(toolbox.Caption ?? "");
                foreach (var item in toolbox.ItemsSettings.ToList())
                {
                    var translated = item;
                    TranslateToolboxItemSettings(ref translated);
                }
            }
            return result;
        }

        public ObservableCollection<ToolboxSettings> GetAllToolBoxes()
        {
            toolboxes ??= Load();
            return toolboxes;
        }

        public ToolboxItemSettings GetItemByInternalName(string internalName) =>
            GetAllToolBoxes().SelectMany(t => t.ItemsSettings).FirstOrDefault(i => i.InternalName == internalName);

        public ToolboxItemSettings CloneItemByInternalName(string internalName) =>
            GetItemByInternalName(internalName)?.DeepClone();

        public void UpdateToolboxList()
        {
            toolboxes = null;
            NeedUpdateToolbox?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateMyBlocks(string fileMyBlocks) => UpdateToolboxList();

        /// <summary>
        /// Brings a block placed on a diagram in line with the palette: its group, and its texts
        /// in the current language while translation is on.
        /// </summary>
        public void CorrectToolbox(ref ToolboxItemSettings toolbox)
        {
            if (toolbox == null) return;
            if (toolbox.Parent == null)
            {
                var name = toolbox.InternalName;
                toolbox.Parent = GetAllToolBoxes().FirstOrDefault(t => t.ItemsSettings.Any(i => i.InternalName == name));
            }
            if (EnableTranslate) TranslateToolboxItemSettings(ref toolbox);
        }

        /// <summary>
        /// Replaces the language constants ($Name) of a block's texts by their text in the UI
        /// language (ERRORCONST.csv).
        /// </summary>
        public void TranslateToolboxItemSettings(ref ToolboxItemSettings orignItem)
        {
            var consts = App.cErrorConst;
            if (orignItem == null || consts == null) return;
            orignItem.DisplayName = consts.Processed(orignItem.DisplayName ?? "");
            orignItem.FriendlyName = consts.Processed(orignItem.FriendlyName ?? "");
            orignItem.Description = consts.Processed(orignItem.Description ?? "");
            foreach (var property in orignItem.Properties)
            {
                property.Caption = consts.Processed(property.Caption ?? "");
                property.Tooltip = consts.Processed(property.Tooltip ?? "");
            }
        }

        /// <summary>
        /// True when the name is the palette name of a block (the user has not renamed it).
        /// </summary>
        public bool IsOriginalDisplayName(string displayName) =>
            GetAllToolBoxes().SelectMany(t => t.ItemsSettings).Any(i => i.DisplayName == displayName);
    }
}
