using Avalonia.Controls;
using Avalonia.Headless.XUnit;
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
