using System.Globalization;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.Infrastructure;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>The settings window and the about box, from the ribbon's tools.</summary>
[Collection("Designer")]
public class SettingsTests
{
    [AvaloniaFact]
    public void Port_typed_in_the_settings_window_is_kept_in_the_settings_file()
    {
        var window = Designer.Open();
        var old = Settings.Instance.RunRemotePortRobot;
        var port = old == 18950 ? 18951 : 18950;
        try
        {
            Ui.Click(Ribbon("butSetting"));
            SettingWindow dialog = null;
            RunUntil(() => (dialog = window.OwnedWindows.OfType<SettingWindow>().FirstOrDefault()) != null);
            Assert.NotNull(dialog);
            var box = Ui.Named<TextBox>(dialog, "textSettingRunRemotePortRobot");
            Assert.Equal(old.ToString(), box.Text);
            Ui.Type(box, port.ToString());
            Ui.Click(Ui.Named<Button>(dialog, "butClose"));
            RunUntil(() => !dialog.IsVisible);

            Assert.False(dialog.IsVisible);
            Assert.Equal(port, Settings.Instance.RunRemotePortRobot);
            Assert.Contains($"\"RunRemotePortRobot\": {port}", File.ReadAllText(MainHelpers.Paths.FileDesignerSetting));
        }
        finally
        {
            Settings.Instance.RunRemotePortRobot = old;
            Settings.Instance.Save();
        }
    }

    [AvaloniaFact]
    public void Language_chosen_on_the_ribbon_is_kept_for_the_next_start()
    {
        var window = Designer.Open();
        var old = Settings.Instance.Language;
        try
        {
            var ribbon = Ui.Named<TabControl>(window, "ribbon");
            Ui.Click(ribbon.GetVisualDescendants().OfType<TabItem>().ElementAt(1));
            var combo = Ui.Named<ComboBox>(window, "comboLanguage");
            Assert.Equal(new[] { "en-US", "pt-PT", "ru-RU" }, combo.Items.Cast<CultureInfo>().Select(c => c.Name));
            var language = old == "pt-PT" ? "ru-RU" : "pt-PT";
            combo.SelectedItem = combo.Items.Cast<CultureInfo>().First(c => c.Name == language);
            Designer.Run();

            // the restart is offered; without it the choice waits in the settings for the next start
            Window box = null;
            RunUntil(() => (box = window.OwnedWindows.FirstOrDefault(w => w.GetVisualDescendants().OfType<Button>().Any(b => b.Content as string == "No"))) != null);
            Ui.Click(box!.GetVisualDescendants().OfType<Button>().First(b => b.Content as string == "No"));
            RunUntil(() => Settings.Instance.Language == language);
            Assert.Equal(language, Settings.Instance.Language);
            Assert.Contains($"\"Language\": \"{language}\"", File.ReadAllText(MainHelpers.Paths.FileDesignerSetting));
        }
        finally
        {
            Settings.Instance.Language = old;
            Settings.Instance.Save();
        }
    }

    [AvaloniaFact]
    public void About_shows_the_version()
    {
        var window = Designer.Open();
        Ui.Click(Ribbon("butHelpAbout"));
        AboutBox about = null;
        RunUntil(() => (about = window.OwnedWindows.OfType<AboutBox>().FirstOrDefault()) != null);
        Assert.NotNull(about);
        Assert.EndsWith("v" + App.GetFullVersion(), Ui.Named<TextBlock>(about, "labelProductName").Text);
        about.Close();
    }
}
