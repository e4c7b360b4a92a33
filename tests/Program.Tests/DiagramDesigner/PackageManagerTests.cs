using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.Windows;
using EditMyBlocks;
using MainHelpers;
using Xunit;
using static DiagramDesigner.ClassOrkestrData;
using static Program.Tests.DiagramDesigner.ProjectTests;
using static Program.Tests.DiagramDesigner.RunTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// The package manager (ribbon "Package manager"): local packages (My Blocks) and the remote
/// packages of the orchestrator (its stand-in on a port of this machine).
/// </summary>
[Collection("Designer")]
public class PackageManagerTests
{
    private static ManagerPackageWindow OpenManager()
    {
        Designer.Open();
        Ui.Click(RibbonButton("butManagerPackage"));
        ManagerPackageWindow manager = null;
        RunUntil(() => (manager = Designer.Window.OwnedWindows.OfType<ManagerPackageWindow>().FirstOrDefault()) != null);
        Assert.NotNull(manager);
        return manager;
    }

    private static T Owned<T>(Window owner) where T : Window
    {
        T window = null;
        PanelTests.Pump(() => (window = owner.OwnedWindows.OfType<T>().FirstOrDefault()) != null);
        Assert.NotNull(window);
        window.Activate();
        return window;
    }

    /// <summary>Answers the question the window asks (its message box) with the button of that text.</summary>
    private static void Answer(Window owner, string button)
    {
        Window box = null;
        PanelTests.Pump(() => (box = owner.OwnedWindows.FirstOrDefault(w => w.GetVisualDescendants().OfType<Button>().Any(b => $"{b.Content}" == button))) != null);
        Assert.NotNull(box);
        Ui.Click(box.GetVisualDescendants().OfType<Button>().First(b => $"{b.Content}" == button));
    }

    private static List<T> Rows<T>(Window window, string grid) =>
        Ui.Named<DataGrid>(window, grid).ItemsSource?.Cast<T>().ToList() ?? new List<T>();

    [AvaloniaFact]
    public void Added_My_Blocks_package_is_listed_and_removed()
    {
        var manager = OpenManager();
        var before = Directory.GetFiles(Paths.PathMyBlocks, "*.xaml");
        PanelTests.Pump(() => Rows<ClassCategory>(manager, "data_localpackages").Count == before.Length);

        Ui.Click(Ui.Named<Button>(manager, "tool_localpackages_add"));
        ClassCategory added = null;
        PanelTests.Pump(() => (added = Rows<ClassCategory>(manager, "data_localpackages").FirstOrDefault(c => !before.Contains(c.FileName))) != null);
        Assert.NotNull(added);
        Assert.Equal("My Blocks", added.Caption);
        Assert.True(File.Exists(added.FileName));

        Ui.Named<DataGrid>(manager, "data_localpackages").SelectedItem = added;
        Ui.Click(Ui.Named<Button>(manager, "tool_localpackages_remove"));
        Answer(manager, "Yes");
        PanelTests.Pump(() => Rows<ClassCategory>(manager, "data_localpackages").All(c => c.FileName != added.FileName));
        Assert.False(File.Exists(added.FileName));
        Assert.DoesNotContain(Rows<ClassCategory>(manager, "data_localpackages"), c => c.FileName == added.FileName);
        manager.Close();
    }

    [AvaloniaFact]
    public void Refresh_from_the_My_Blocks_folder_itself_keeps_its_packages()
    {
        var file = Path.Combine(Paths.PathMyBlocks, "MyBlocksTest" + Guid.NewGuid().ToString("N")[..8] + ".xaml");
        using (var template = typeof(App).Assembly.GetManifestResourceStream("DiagramDesigner.Resources.MyBlocksTemplate.xaml")!)
            File.WriteAllText(file, new StreamReader(template).ReadToEnd().Replace("[[NAME]]", "Kept").Replace("[[GUID]]", Guid.NewGuid().ToString("N")));
        var text = File.ReadAllText(file);
        Picker.Install();
        var manager = OpenManager();
        Picker.Answer = _ => Paths.PathMyBlocks;
        try
        {
            // the button sits in the refresh button's flyout
            var refreshFolder = (Button)((Flyout)Ui.Named<SplitButton>(manager, "tool_localpackages_refresh").Flyout!).Content!;
            refreshFolder.RaiseEvent(new Avalonia.Interactivity.RoutedEventArgs(Button.ClickEvent));
            PanelTests.Pump(() => manager.IsChangedLocalPackages);
            Assert.True(File.Exists(file));
            Assert.Equal(text, File.ReadAllText(file));
        }
        finally
        {
            Picker.Answer = null;
            manager.Close();
            File.Delete(file);
        }
    }

    [AvaloniaFact]
    public async Task Remote_package_gets_a_published_version_made_current_installed_and_uninstalled()
    {
        var data = Directory.CreateTempSubdirectory("orchestrator").FullName;
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        await using var server = new OrchestratorServer.Orchestrator(port, data);
        await server.StartAsync();
        var myBlocks = Path.Combine(Paths.PathMyBlocks, "MyBlocksTest" + Guid.NewGuid().ToString("N")[..8] + ".xaml");
        using (var template = typeof(App).Assembly.GetManifestResourceStream("DiagramDesigner.Resources.MyBlocksTemplate.xaml")!)
            File.WriteAllText(myBlocks, new StreamReader(template).ReadToEnd().Replace("[[NAME]]", "Shared").Replace("[[GUID]]", Guid.NewGuid().ToString("N")));
        // the user's orchestrator settings are put back afterwards
        var settings = global::DiagramDesigner.Models.Globals.Variables;
        if (!settings.OrkestrSetting.Sections.ContainsSection("Main")) settings.OrkestrSetting.Sections.AddSection("Main");
        var saved = settings.OrkestrSetting["Main"].ToDictionary(k => k.KeyName, k => k.Value);
        ManagerPackageWindow manager = null;
        try
        {
            manager = OpenManager();
            Ui.Click(Ui.Named<Button>(manager, "mainmenu_edit_setting"));
            var setting = Owned<OrkestrSettingWindow>(manager);
            Ui.Type(Ui.Named<TextBox>(setting, "text_OrkestServer"), $"http://127.0.0.1:{port}");
            Ui.Type(Ui.Named<TextBox>(setting, "text_OrkestLogin"), "designer");
            Ui.Type(Ui.Named<TextBox>(setting, "text_OrkestPassword"), "secret");
            var validity = Ui.Named<CheckBox>(setting, "check_OrkestrValidityPeriodEnable");
            if (validity.IsChecked == true) Ui.Click(validity);
            Ui.Click(Ui.Named<Button>(setting, "but_ok"));
            Ui.Click(manager.GetVisualDescendants().OfType<TabItem>().ElementAt(1));

            // a new package on the orchestrator
            Ui.Click(Ui.Named<Button>(manager, "tool_packages_addpackage"));
            var input = Owned<InputBoxTwoFieldsWindow>(manager);
            Ui.Type(Ui.Named<TextBox>(input, "text_value1"), "Shared blocks");
            Ui.Type(Ui.Named<TextBox>(input, "text_value2"), "for all");
            Ui.Click(Ui.Named<Button>(input, "but_ok"));
            PackageItem package = null;
            PanelTests.Pump(() => (package = Rows<PackageItem>(manager, "data_packages").FirstOrDefault(p => p.Name == "Shared blocks")) != null);
            Assert.NotNull(package);

            // the local My Blocks package published as its version
            Ui.Click(Ui.Named<Button>(manager, "tool_packages_publish"));
            var publish = Owned<PublishPackageVersionWindow>(manager);
            Ui.Named<ListBox>(publish, "list_packages").SelectedItem = publish.LocalPackages.Single(p => p.FileName == myBlocks);
            Ui.Type(Ui.Named<TextBox>(publish, "text_description"), "first");
            Ui.Click(Ui.Named<Button>(publish, "but_ok"));
            PackageVersionItem version = null;
            PanelTests.Pump(() => (version = Rows<PackageVersionItem>(manager, "data_versions").FirstOrDefault()) != null);
            Assert.NotNull(version);
            Assert.Equal("first", version.Description);

            // made current, then installed: the package file lands among the installed packages
            Ui.Named<DataGrid>(manager, "data_versions").SelectedItem = version;
            Ui.Click(Ui.Named<Button>(manager, "tool_versions_setcurrent"));
            Answer(manager, "Yes");
            PanelTests.Pump(() => Rows<PackageItem>(manager, "data_packages").Any(p => p.Name == "Shared blocks" && p.CurrentVersion != null));
            Ui.Named<DataGrid>(manager, "data_packages").SelectedItem = Rows<PackageItem>(manager, "data_packages").Single(p => p.Name == "Shared blocks");
            Ui.Click(Ui.Named<Button>(manager, "tool_packages_install"));
            Answer(manager, "Yes");
            var installed = Path.Combine(Paths.PathPackages, "Shared blocks.xaml");
            PanelTests.Pump(() => Rows<PackageItem>(manager, "data_packages").Any(p => p.Name == "Shared blocks" && p.TextStatus == "V"));
            Assert.Equal(File.ReadAllText(myBlocks), File.ReadAllText(installed));
            Assert.True(File.Exists(Path.ChangeExtension(installed, ".json")));

            Ui.Named<DataGrid>(manager, "data_packages").SelectedItem = Rows<PackageItem>(manager, "data_packages").Single(p => p.Name == "Shared blocks");
            // the publish button, right-aligned in the same bar, covers the right of this one: a click on its left
            var uninstall = Ui.Named<Button>(manager, "tool_packages_uninstall");
            var at = uninstall.TranslatePoint(new Point(8, uninstall.Bounds.Height / 2), manager)!.Value;
            manager.MouseDown(at, Avalonia.Input.MouseButton.Left);
            manager.MouseUp(at, Avalonia.Input.MouseButton.Left);
            Answer(manager, "Yes");
            PanelTests.Pump(() => !File.Exists(installed));
            Assert.False(File.Exists(installed));
            Assert.False(File.Exists(Path.ChangeExtension(installed, ".json")));
        }
        finally
        {
            manager?.Close();
            var main = settings.OrkestrSetting["Main"];
            foreach (var key in main.Select(k => k.KeyName).ToList())
                if (!saved.ContainsKey(key)) main.RemoveKey(key);
            foreach (var (key, value) in saved) main[key] = value;
            settings.SaveOrkestrSetting();
            File.Delete(myBlocks);
            File.Delete(Path.ChangeExtension(myBlocks, ".ini"));
            Directory.Delete(data, true);
        }
    }
}
