using System.Net;
using System.Net.Sockets;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Input.Platform;
using BelvaDor;
using BelvaDor.Properties;
using MainHelpers;
using Program.Tests.Agent;
using Xunit;
using static Program.Tests.Launcher.Launcher;
using Launch = BelvaDor.Program;

namespace Program.Tests.Launcher;

/// <summary>
/// The launcher's settings window as a user works it, against the stand-ins on 127.0.0.1: each tab
/// saved with OK and read back, the proxies per channel, the licence (refused by its server), the
/// orchestrator link, the service keys, the update.
/// </summary>
[Collection("process-agent")]
public class LauncherSettingsTests
{
    public LauncherSettingsTests(AgentFixture agent)
    {
    }

    private static int FreePort() => Program.Tests.RequestConstructor.EchoServer.FreePort();

    private static async Task<WindowSettings> Open()
    {
        var w = new WindowSettings();
        w.Show();
        Assert.True(await Until(() => w.Title.StartsWith("Settings")));
        return w;
    }

    private static Helpers.ClassSetting Saved()
    {
        var setting = new Helpers.ClassSetting();
        setting.LoadRobotSetting();
        return setting;
    }

    [AvaloniaFact]
    public async Task EachTab_SavedWithOk_IsReadBack_AndRemoteDebugConnectsToTheServerGiven()
    {
        using var launcher = new Launcher();
        var debugServer = new TcpListener(IPAddress.Loopback, 0);
        debugServer.Start();
        var w = await Open();
        w.text_orkestr_server.Text = "http://127.0.0.1:5791";
        w.text_orkestr_robotid.Text = "robot-7";
        w.text_OrkestrTimeout.Text = "400";
        w.text_LogoutUnattendedNotJob.Text = "0";
        w.text_orkestr_certificatepassword.Text = "p@ss";
        w.check_InsteadLogOffDisconnect.IsChecked = true;
        w.text_AutoDeleteLogsDays.Text = "14";
        w.text_AdditionalPathLog.Text = "/tmp/more-logs";
        w.check_LogUseDateStartFileRobot.IsChecked = true;
        w.check_InterceptErrorsNormal.IsChecked = true;
        w.text_DebugRemoteServer.Text = "127.0.0.1";
        w.text_DebugRemotePortAssistant.Text = ((IPEndPoint)debugServer.LocalEndpoint).Port.ToString();
        w.check_ModeDebugRemote.IsChecked = true;
        w.text_OpenAIToken.Text = "sk-1";
        w.text_ClaudeKey.Text = "claude-1";
        w.text_BrowserConnectionTimeout.Text = "7";
        Click(w.but_ok);

        Assert.False(w.IsVisible);
        var accept = debugServer.AcceptTcpClientAsync();
        Assert.True(await Until(() => accept.IsCompleted, 10000), "remote debugging did not connect");
        accept.Result.Dispose();
        debugServer.Stop();

        var saved = Saved();
        Assert.Equal("robot-7", saved.GetString64("OrkestrRobotId"));
        Assert.Equal(90, saved.GetInt32("LogoutUnattendedNotJob", 0));
        Assert.Equal("p@ss", saved.Decrypt("CertificatePassword"));
        Assert.Equal("/tmp/more-logs", saved.GetString64("AdditionalPathLog"));
        Assert.Equal("claude-1", saved.GetString64("ClaudeKey"));

        Launch.cSetting = saved;
        var again = await Open();
        Assert.Equal("http://127.0.0.1:5791", again.text_orkestr_server.Text);
        Assert.Equal("400", again.text_OrkestrTimeout.Text);
        Assert.Equal("p@ss", again.text_orkestr_certificatepassword.Text);
        Assert.True(again.check_InsteadLogOffDisconnect.IsChecked);
        Assert.Equal("14", again.text_AutoDeleteLogsDays.Text);
        Assert.True(again.check_LogUseDateStartFileRobot.IsChecked);
        Assert.True(again.check_InterceptErrorsNormal.IsChecked);
        Assert.True(again.check_ModeDebugRemote.IsChecked);
        Assert.Equal("sk-1", again.text_OpenAIToken.Text);
        Assert.Equal("7", again.text_BrowserConnectionTimeout.Text);
        Click(again.but_cancel);
    }

    [AvaloniaFact]
    public async Task Proxies_EachChannelKeepsItsOwnChoice()
    {
        using var launcher = new Launcher();
        var w = await Open();
        w.radio_proxy_main_manualproxy.IsChecked = true;
        w.text_proxy_main_address.Text = "10.0.0.5";
        w.text_proxy_main_port.Text = "1080";
        w.combo_proxy_main_type.SelectedIndex = 2;
        w.check_proxy_main_auth.IsChecked = true;
        w.text_proxy_main_username.Text = "bob";
        w.radio_proxy_mail_noproxy.IsChecked = true;
        w.radio_proxy_telegram_default.IsChecked = true;
        Assert.True(w.panel_proxy_main_manualproxy.IsEnabled);
        Assert.False(w.panel_proxy_mail_manualproxy.IsEnabled);
        Click(w.but_ok);

        ProgramProxy.Setting.Initialize();
        var proxy = ProgramProxy.Setting.Proxy;
        Assert.True(proxy.Main.ManualProxy);
        Assert.Equal(("10.0.0.5", 1080, 2, true, "bob"), (proxy.Main.Address, proxy.Main.Port, proxy.Main.Type, proxy.Main.Authentication, proxy.Main.Username));
        Assert.True(proxy.Mail.NoProxy);
        Assert.False(proxy.Mail.Default);
        Assert.True(proxy.Telegram.Default);

        var again = await Open();
        Assert.True(again.radio_proxy_main_manualproxy.IsChecked);
        Assert.Equal(2, again.combo_proxy_main_type.SelectedIndex);
        Assert.True(again.radio_proxy_mail_noproxy.IsChecked);
        Assert.True(again.radio_proxy_telegram_default.IsChecked);
        Click(again.but_cancel);
    }

    [AvaloniaFact]
    public async Task Activation_OnlineAndOffline_IsRefusedByTheLicenceServer()
    {
        int port = FreePort();
        using var server = new global::LicenseServer.LicenseServer($"http://127.0.0.1:{port}/");
        using var launcher = new Launcher($"LicenseServer = http://127.0.0.1:{port}");
        var w = await Open();
        Assert.False(w.link_removeactivation.IsVisible);

        w.text_SerialKey.Text = "ABCD-EFGH-IJKL-MNOP-1234";
        Click(w.link_SerialKeyCopy);
        Assert.True(await Until(() => w.Clipboard.TryGetTextAsync().Result == "ABCD-EFGH-IJKL-MNOP-1234"), "the key was not copied");
        Click(w.but_Activate);
        Assert.Contains(Resources.register_ERROR_NOT_FOUND, await Answer(w));
        Assert.True(ClassRegister.IsNotRegistered);
        Assert.True(w.but_Activate.IsEnabled);
        Assert.False(w.link_removeactivation.IsVisible);

        Click(w.linkOfflineActivate);
        var offline = (WindowOfflineActivate)await Dialog(w);
        Assert.True(await Until(() => offline.textRequestCode.Text?.Length > 0));
        Assert.Equal(ClassRegister.GetRequestCode("ABCD-EFGH-IJKL-MNOP-1234"), offline.textRequestCode.Text);
        offline.textResponseCode.Text = "RESPONSE-0001";
        Click(offline.but_Activate);
        Assert.True(await Until(() => !w.OwnedWindows.Contains(offline)));
        Assert.Contains(Resources.register_ERROR_NOT_FOUND, await Answer(w));
        Assert.True(ClassRegister.IsNotRegistered);
        Click(w.but_cancel);
    }

    [AvaloniaFact]
    public async Task CheckLimits_IsRefusedByTheLicenceServer()
    {
        int port = FreePort();
        using var server = new global::LicenseServer.LicenseServer($"http://127.0.0.1:{port}/");
        using var launcher = new Launcher($"LicenseServer = http://127.0.0.1:{port}");
        var w = await Open();
        Click(w.link_checklimits1);
        Assert.Contains(Resources.ServerError, await Answer(w));
        Click(w.but_cancel);
    }

    [AvaloniaFact]
    public async Task Orchestrator_ConnectsWithTheRobotIdTyped_AndTellsAnUnknownOne()
    {
        using var launcher = new Launcher();
        string data = Directory.CreateTempSubdirectory("orkest").FullName;
        File.WriteAllText(Path.Combine(data, "robots.json"), "[{\"guid\":\"robot-1\"}]");
        int port = FreePort();
        await using var orkest = new OrchestratorServer.Orchestrator(port, data);
        await orkest.StartAsync();
        var w = await Open();

        w.text_orkestr_server.Text = "http://127.0.0.1:" + port;
        w.text_orkestr_robotid.Text = "robot-2";
        Click(w.but_orkestr_connect);
        Assert.True(await Until(() => w.label_orkestr_status.Text == Resources.torkestr_status_wrongrobotid), w.label_orkestr_status.Text);

        w.text_orkestr_robotid.Text = "robot-1";
        Click(w.but_orkestr_connect);
        Assert.True(await Until(() => w.label_orkestr_status.Text == Resources.torkestr_status_connected), w.label_orkestr_status.Text);
        Assert.Equal(Resources.torkestr_connect_disconnect, w.but_orkestr_connect.Content);
        Assert.Contains("\"machine\"", File.ReadAllText(Path.Combine(data, "robots.json")));
        Click(w.but_cancel);
        Directory.Delete(data, true);
    }

    [AvaloniaFact]
    public async Task ServiceKeys_EachCheckedAgainstItsService()
    {
        int ai = FreePort(), captcha = FreePort();
        using var chat = new AiChatServer.ChatServer(ai, "sk-good");
        chat.Start();
        using var captchaServer = new global::CaptchaServer.CaptchaServer(captcha, new Dictionary<string, decimal> { ["cap-good"] = 3.25m });
        using var launcher = new Launcher($"OpenAIUrl = http://127.0.0.1:{ai}\nOpenRouterUrl = http://127.0.0.1:{ai}\nSberGigaChatUrl = http://127.0.0.1:{ai}\nAntiCaptchaUrl = http://127.0.0.1:{captcha}");
        var w = await Open();

        async Task<string> Verify(TextBox key, string value, Button check)
        {
            key.Text = value;
            Click(check);
            var text = await Answer(w);
            return text;
        }

        Assert.Contains("Connection successful", await Verify(w.text_OpenAIToken, "sk-good", w.but_OpenAIVerify));
        Assert.Contains("401", await Verify(w.text_OpenAIToken, "sk-bad", w.but_OpenAIVerify));
        Assert.Contains("Connection successful", await Verify(w.text_OpenRouterToken, "sk-good", w.but_OpenRouterVerify));
        w.text_AIServerIP.Text = "127.0.0.1:" + ai;
        Assert.Contains("Connection successful", await Verify(w.text_AIServerToken, "sk-good", w.but_AIServer_CheckConnection));
        w.text_SberGigaChatClientId.Text = "client-1";
        Assert.Contains("Connection successful", await Verify(w.text_SberGigaChatClientSecret, "sk-good", w.but_SberGigaChatVerify));
        Assert.Contains("401", await Verify(w.text_SberGigaChatClientSecret, "sk-bad", w.but_SberGigaChatVerify));
        Assert.Contains("Balance: 3.25", await Verify(w.text_AntiCaptchaKey, "cap-good", w.but_AntiCaptchaVerify));
        Assert.Contains("ERROR_KEY_DOES_NOT_EXIST", await Verify(w.text_AntiCaptchaKey, "cap-bad", w.but_AntiCaptchaVerify));
        Click(w.but_cancel);
    }

    [AvaloniaFact]
    public async Task CheckForUpdates_ANewVersionIsDownloadedAndItsInstallerRun_TheSameOneIsNot()
    {
        string folder = Directory.CreateTempSubdirectory("updates").FullName;
        string installed = Path.Combine(folder, "installed");
        File.WriteAllText(Path.Combine(folder, "DalroNo"), $"#!/bin/sh\necho done > '{installed}'\n");
        int port = FreePort();
        using var server = new global::UpdateServer.UpdateServer(port, folder);
        using var launcher = new Launcher($"UpdateServer = http://127.0.0.1:{port}");
        var w = await Open();

        File.WriteAllText(Path.Combine(folder, "SherpaRPA.SHA1SUM"), $"SherpaRPA: {Launch.GetVersion()}\n");
        Click(w.FindControl<Button>("link_checkupdate"));
        Assert.Contains(Resources.CheckUpdateNoUpdate, await Answer(w));

        WindowShowUpdate update = null;
        using var opened = Window.WindowOpenedEvent.AddClassHandler<WindowShowUpdate>((window, _) => update = window);
        File.WriteAllText(Path.Combine(folder, "SherpaRPA.SHA1SUM"), "SherpaRPA: 99.0.0.1\n");
        Click(w.FindControl<Button>("link_checkupdate"));
        Assert.True(await Until(() => update != null));
        Assert.Equal("99.0.0.1", update.NewVer);
        Click(update.but_start);
        Assert.True(await Until(() => File.Exists(installed), 20000), "the installer did not run");
        Assert.True(File.Exists(Path.Combine(Paths.PathRoot, "install", "DalroNo")));
        update.Close();
        Click(w.but_cancel);
        Directory.Delete(folder, true);
    }
}
