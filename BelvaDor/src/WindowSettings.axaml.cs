/*
 * Loads program-wide settings into the settings window's controls, then writes the edited values
 * back and restarts remote debugging when the user confirms. On load the window stops the remote
 * debug client, fills the controls from Program.cSetting and ProgramProxy.Setting, refreshes the
 * registration view and subscribes to orchestrator status changes. Each status event is posted to
 * the UI thread, where UpdateOrkest reads Program.cOrkest.CurrentStatus and sets the connect
 * button and status label. OK runs SaveSetting, which clamps numeric fields, stores every value,
 * saves the robot settings file and then the proxy settings. Cancel only closes the window.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Helpers;
using Material.Icons;
using Material.Icons.Avalonia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetCoreServer;
using SkiaSharp;
using System;
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;
using System.Web;

namespace BelvaDor;

public partial class WindowSettings : Window
{
    /// <summary>
    /// Builds the window and, outside design mode, wires loading and closing; the status handler is
    /// attached later in Window_Loaded, not here.
    /// </summary>
    public WindowSettings()
    {
        InitializeComponent();
        // The designer runs this constructor without the running program, so it returns before
        // touching the Program objects that the handlers use.
        if (Avalonia.Controls.Design.IsDesignMode)
            return;

        Loaded += Window_Loaded;
        // Closing removes the same handler Window_Loaded adds, so a closed window is not updated
        // by later status changes.
        Closed += (s, e) => Program.cOrkest.Status -= COrkest_Status;
    }

    /// <summary>
    /// Fills the form in a fixed order: title and product labels, settings, registration state,
    /// then status subscription and the first status refresh. Any exception from these steps is
    /// caught, and the window stays open with whatever was filled before it.
    /// </summary>
    private void Window_Loaded(object? sender, RoutedEventArgs e)
    {
        try
        {
            Title = Properties.Resources.Settings + " - " + $"BelvaDor" + " v." + Program.GetVersion();
            // The remote debug client is stopped while settings are edited; the OK path calls
            // Program.CreateRemoteDebug after saving.
            Program.cDebugRemoteClient.Stop(false);
            maintab.SelectedItem = tab_register;
            labelProductName.Text = $"BelvaDor" + $" v{Program.GetVersion()}";
            // Only the exact culture name "ru-RU" selects the first link text; any other culture,
            // including other Russian variants, gets the second.
            if (Program.ThisCultureInfo.Name == "ru-RU")
            { link_site.Content = "https://ru.product.example"; }
            else { link_site.Content = "https://www.product.example"; }
            // The activation-removal link starts hidden every time the window loads.
            link_removeactivation.IsVisible = false;
            LoadSetting();
            UpdateRegister();
            // Subscription happens after LoadSetting and before the first UpdateOrkest, so a
            // status change raised in between still reaches the form. Closing the window
            // unsubscribes it.
            Program.cOrkest.Status += COrkest_Status;
            UpdateOrkest();
#pragma warning disable CS0168 // Переменная объявлена, но ни разу не использована
        }
        catch (Exception ex)
#pragma warning restore CS0168 // Переменная объявлена, но ни разу не использована
        {
        }
    }

    /// <summary>
    /// The event argument is ignored; the handler re-reads CurrentStatus when the posted work runs,
    /// so several quick events all show the latest status.
    /// </summary>
    private void COrkest_Status(object? sender, ClassOrkest.StatusOrkest e)
    {
        // The event can be raised off the UI thread, so the refresh is queued on
        // Dispatcher.UIThread at Background priority instead of touching controls directly.
        Dispatcher.UIThread.Post(() =>
        {
            UpdateOrkest();
        }, DispatcherPriority.Background);
    }

    /// <summary>
    /// Maps the current orchestrator status to button state, button text, label text and label
    /// colour, then refreshes registration. A status matching none of the five branches leaves the
    /// controls as they were.
    /// </summary>
    private void UpdateOrkest()
    {
        if (Program.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.None)
        {
            but_orkestr_connect.IsEnabled = true;
            but_orkestr_connect.Content = Properties.Resources.torkestr_connect_connect;
            label_orkestr_status.Text = Properties.Resources.torkestr_status_notconnected;
            label_orkestr_status.Foreground = Avalonia.Media.Brushes.DimGray;
        }
        else if (Program.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.Connecting)
        {
            // While connecting, the button is disabled and its text is left unchanged, so it still
            // shows whatever the previous status set.
            but_orkestr_connect.IsEnabled = false;
            label_orkestr_status.Text = Properties.Resources.torkestr_status_connecting;
            label_orkestr_status.Foreground = Avalonia.Media.Brushes.DimGray;
        }
        else if (Program.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.Connect)
        {
            // Once connected, the same button offers disconnect; every other enabled state offers
            // connect.
            but_orkestr_connect.IsEnabled = true;
            but_orkestr_connect.Content = Properties.Resources.torkestr_connect_disconnect;
            label_orkestr_status.Text = Properties.Resources.torkestr_status_connected;
            label_orkestr_status.Foreground = Avalonia.Media.Brushes.Green;
        }
        else if (Program.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.Error)
        {
            // Error and WrongRobotID differ only in the label text; both turn the label red and
            // re-enable connect.
            but_orkestr_connect.IsEnabled = true;
            but_orkestr_connect.Content = Properties.Resources.torkestr_connect_connect;
            label_orkestr_status.Text = Properties.Resources.torkestr_status_connectionfailed;
            label_orkestr_status.Foreground = Avalonia.Media.Brushes.Red;
        }
        else if (Program.cOrkest.CurrentStatus == ClassOrkest.StatusOrkest.WrongRobotID)
        {
            but_orkestr_connect.IsEnabled = true;
            but_orkestr_connect.Content = Properties.Resources.torkestr_connect_connect;
            label_orkestr_status.Text = Properties.Resources.torkestr_status_wrongrobotid;
            label_orkestr_status.Foreground = Avalonia.Media.Brushes.Red;
        }
        // регистрация
        UpdateRegister();
    }
    #region Установки

    /// <summary>
    /// Copies each stored setting into its control, using the second argument as the default when
    /// the key is missing. Numbers are shown as text, so SaveSetting has to parse them back.
    /// </summary>
    private void LoadSetting()
    {
        text_orkestr_server.Text = Program.cSetting.GetString64("OrkestrServer");
        text_orkestr_robotid.Text = Program.cSetting.GetString64("OrkestrRobotId");
        check_OrkestErrorSendScrshotAttended.IsChecked = Program.cSetting.GetBoolean("OrkestErrorSendScrshotAttended");
        // Unlike the attended flag above it, this flag defaults to checked.
        check_OrkestErrorSendScrshotUnattended.IsChecked = Program.cSetting.GetBoolean("OrkestErrorSendScrshotUnattended", true);
        check_InterceptErrorsNormal.IsChecked = Program.cSetting.GetBoolean("InterceptErrorsNormal");
        // Defaults shown here: 7 days for log cleanup, 90 for the unattended logout value, 120 for
        // the timeouts of the following section.
        text_AutoDeleteLogsDays.Text = Program.cSetting.GetInt32("AutoDeleteLogsDays", 7).ToString();
        text_LogoutUnattendedNotJob.Text = Program.cSetting.GetInt32("LogoutUnattendedNotJob", 90).ToString();
        // Yandex Cloud
        text_YandexFolderId.Text = Program.cSetting.GetString64("YandexFolderId");
        text_YandexApiKey.Text = Program.cSetting.GetString64("YandexApiKey");
        text_YandexTimeout.Text = Program.cSetting.GetInt32("YandexTimeout", 120).ToString();
        // AntiCaptcha
        text_AntiCaptchaKey.Text = Program.cSetting.GetString64("AntiCaptchaKey");
        // настройка главной вкладки
        text_AddLogScreenshotTime.Text = Program.cSetting.GetInt32("AddLogScreenshotTime", 10).ToString();
        text_OrkestrTimeout.Text = Program.cSetting.GetInt32("OrkestrTimeout", 300).ToString();
        check_ScrollCenterInternet.IsChecked = Program.cSetting.GetBoolean("ScrollCenterInternet");
        check_InsteadLogOffDisconnect.IsChecked = Program.cSetting.GetBoolean("InsteadLogOffDisconnect");
        check_DoNotStopDebugUntilStopBut.IsChecked = Program.cSetting.GetBoolean("DoNotStopDebugUntilStopBut", true);
        text_AdditionalPathLog.Text = Program.cSetting.GetString64("AdditionalPathLog");
        check_AdditionalPathLogAddSub.IsChecked = Program.cSetting.GetBoolean("AdditionalPathLogAddSub", true);
        check_LogUseDateStartFileRobot.IsChecked = Program.cSetting.GetBoolean("LogUseDateStartFileRobot");
        text_OpenAIToken.Text = Program.cSetting.GetString64("OpenAIToken");
        // OCRSpace
        text_OCRSpaceKey.Text = Program.cSetting.GetString64("OCRSpaceKey");
        text_OCRSpaceTimeout.Text = Program.cSetting.GetInt32("OCRSpaceTimeout", 120).ToString();
        // таймаут после запуска браузеров
        text_BrowserConnectionTimeout.Text = Program.cSetting.GetInt32("BrowserConnectionTimeout", 3).ToString();
        // AIServer
        text_AIServerIP.Text = Program.cSetting.GetString64("AIServerIP");
        text_AIServerToken.Text = Program.cSetting.GetString64("AIServerToken");
        // сервер удаленной отладки
        text_DebugRemoteServer.Text = Program.cSetting.GetString("DebugRemoteServer", "127.0.0.1");
        // The debug ports are read with GetString but saved with SetInt32 after parsing.
        text_DebugRemotePortAssistant.Text = Program.cSetting.GetString("DebugRemotePortAssistant", "18930");
        text_DebugRemotePortRobot.Text = Program.cSetting.GetString("DebugRemotePortRobot", "18931");
        check_ModeDebugRemote.IsChecked = Program.cSetting.GetBoolean("ModeDebugRemote");
        // SberGigaChat
        text_SberGigaChatClientId.Text = Program.cSetting.GetString64("SberGigaChatClientId");
        text_SberGigaChatClientSecret.Text = Program.cSetting.GetString64("SberGigaChatClientSecret");
        text_SberGigaChatScope.Text = Program.cSetting.GetString64("SberGigaChatScope");
        // Anthropic
        text_ClaudeKey.Text = Program.cSetting.GetString64("ClaudeKey");
        // Groq
        text_GroqChatKey.Text = Program.cSetting.GetString64("GroqChatKey");
        // OpenRouter
        text_OpenRouterToken.Text = Program.cSetting.GetString64("OpenRouterToken");
        // таймаут первого запуска
        text_WaitFirstTimeout.Text = Program.cSetting.GetString("WaitFirstTimeout", "3");
        // сертификат
        text_orkestr_certificatefile.Text = Program.cSetting.GetString64("CertificateFile");
        // The certificate password is read through Decrypt and written back through Crypt in
        // SaveSetting, unlike the neighbouring values.
        text_orkestr_certificatepassword.Text = Program.cSetting.Decrypt("CertificatePassword");
        // Proxy controls are filled last, from ProgramProxy.Setting rather than Program.cSetting.
        LoadProxy();
    }

    /// <summary>
    /// Saving comes before CreateRemoteDebug, so the settings store already holds the edited debug
    /// server, ports and mode when debugging is restarted.
    /// </summary>
    private void but_ok_Click(object sender, RoutedEventArgs args)
    {
        SaveSetting();
        Program.CreateRemoteDebug();
        Close();
    }

    /// <summary>
    /// Cancel discards edits; nothing is written and CreateRemoteDebug is not called.
    /// </summary>
    private void but_cancel_Click(object sender, RoutedEventArgs args)
    {
        Close();
    }

    /// <summary>
    /// Writes every control back to Program.cSetting, saves the robot settings file and then saves
    /// proxy settings. int.TryParse sets its result to 0 when the text is not a number, and each
    /// field then applies its own clamp.
    /// </summary>
    private void SaveSetting()
    {
        Program.cSetting.SetString64("OrkestrServer", text_orkestr_server.Text);
        Program.cSetting.SetString64("OrkestrRobotId", text_orkestr_robotid.Text);
        Program.cSetting.SetBoolean("OrkestErrorSendScrshotAttended", check_OrkestErrorSendScrshotAttended.IsChecked);
        Program.cSetting.SetBoolean("OrkestErrorSendScrshotUnattended", check_OrkestErrorSendScrshotUnattended.IsChecked);
        Program.cSetting.SetBoolean("InterceptErrorsNormal", check_InterceptErrorsNormal.IsChecked);
        int i1;
        // No clamp here: "abc" becomes 0 and "-5" is stored as -5.
        int.TryParse(text_AutoDeleteLogsDays.Text, out i1);
        Program.cSetting.SetInt32("AutoDeleteLogsDays", i1);
        int i20;
        int.TryParse(text_LogoutUnattendedNotJob.Text, out i20);
        // Zero and negatives both fall back to 90, so "abc" gives 0 and then 90.
        if (i20 <= 0) { i20 = 90; }
        Program.cSetting.SetInt32("LogoutUnattendedNotJob", i20);
        Program.cSetting.SetString64("YandexFolderId", text_YandexFolderId.Text);
        Program.cSetting.SetString64("YandexApiKey", text_YandexApiKey.Text);
        int i2;
        int.TryParse(text_YandexTimeout.Text, out i2);
        // Only negatives are replaced; "0" or non-numeric text is stored as 0.
        if (i2 < 0) { i2 = 120; }
        Program.cSetting.SetInt32("YandexTimeout", i2);
        Program.cSetting.SetString64("AntiCaptchaKey", text_AntiCaptchaKey.Text);
        int i3;
        int.TryParse(text_AddLogScreenshotTime.Text, out i3);
        if (i3 < 0) { i3 = 10; }
        Program.cSetting.SetInt32("AddLogScreenshotTime", i3);
        int i4;
        int.TryParse(text_OrkestrTimeout.Text, out i4);
        // A negative orchestrator timeout is replaced by 10, while 0 or unparsable text is stored
        // as 0.
        if (i4 < 0) { i4 = 10; }
        Program.cSetting.SetInt32("OrkestrTimeout", i4);
        Program.cSetting.SetBoolean("ScrollCenterInternet", check_ScrollCenterInternet.IsChecked);
        Program.cSetting.SetBoolean("InsteadLogOffDisconnect", check_InsteadLogOffDisconnect.IsChecked);
        Program.cSetting.SetBoolean("DoNotStopDebugUntilStopBut", check_DoNotStopDebugUntilStopBut.IsChecked);
        Program.cSetting.SetString64("AdditionalPathLog", text_AdditionalPathLog.Text);
        Program.cSetting.SetBoolean("AdditionalPathLogAddSub", check_AdditionalPathLogAddSub.IsChecked);
        Program.cSetting.SetBoolean("LogUseDateStartFileRobot", check_LogUseDateStartFileRobot.IsChecked);
        Program.cSetting.SetString64("OpenAIToken", text_OpenAIToken.Text);
        // OCRSpace
        Program.cSetting.SetString64("OCRSpaceKey", text_OCRSpaceKey.Text);
        int i7;
        int.TryParse(text_OCRSpaceTimeout.Text, out i7);
        if (i7 < 0) { i7 = 120; }
        Program.cSetting.SetInt32("OCRSpaceTimeout", i7);
        int i9;
        int.TryParse(text_BrowserConnectionTimeout.Text, out i9);
        if (i9 < 0) { i9 = 3; }
        Program.cSetting.SetInt32("BrowserConnectionTimeout", i9);
        Program.cSetting.SetString64("AIServerIP", text_AIServerIP.Text);
        Program.cSetting.SetString64("AIServerToken", text_AIServerToken.Text);
        // сервер удаленной отладки
        Program.cSetting.SetString("DebugRemoteServer", text_DebugRemoteServer.Text);
        int i10;
        int.TryParse(text_DebugRemotePortAssistant.Text, out i10);
        // Ports follow the same rule: "-1" becomes 18930, while "abc" is stored as 0.
        if (i10 < 0) { i10 = 18930; }
        Program.cSetting.SetInt32("DebugRemotePortAssistant", i10);
        int i11;
        int.TryParse(text_DebugRemotePortRobot.Text, out i11);
        if (i11 < 0) { i11 = 18931; }
        Program.cSetting.SetInt32("DebugRemotePortRobot", i11);
        Program.cSetting.SetBoolean("ModeDebugRemote", check_ModeDebugRemote.IsChecked);
        // SberGigaChat
        Program.cSetting.SetString64("SberGigaChatClientId", text_SberGigaChatClientId.Text);
        Program.cSetting.SetString64("SberGigaChatClientSecret", text_SberGigaChatClientSecret.Text);
        Program.cSetting.SetString64("SberGigaChatScope", text_SberGigaChatScope.Text);
        // Anthropic
        Program.cSetting.SetString64("ClaudeKey", text_ClaudeKey.Text);
        // Groq
        Program.cSetting.SetString64("GroqChatKey", text_GroqChatKey.Text);
        // OpenRouter
        Program.cSetting.SetString64("OpenRouterToken", text_OpenRouterToken.Text);
        // таймаут первого запуска
        int i12;
        int.TryParse(text_WaitFirstTimeout.Text, out i12);
        // Zero and negatives both fall back to 3, so an empty field is saved as 3.
        if (i12 <= 0) { i12= 3; }
        Program.cSetting.SetInt32("WaitFirstTimeout", i12);
        // сертификат
        Program.cSetting.SetString64("CertificateFile", text_orkestr_certificatefile.Text);
        // Crypt stores the password through the same path that Decrypt reads in LoadSetting.
        Program.cSetting.Crypt("CertificatePassword", text_orkestr_certificatepassword.Text);
        // сохраняем в файл
        Program.cSetting.SaveRobotSetting();
        // прокси
        SaveProxy();
    }
    #endregion
    #region Прокси

    /// <summary>
    /// Sets the proxy controls for the main, mail and Telegram sections from
    /// ProgramProxy.Setting.Proxy. The main section has no Default choice, while mail and Telegram
    /// do.
    /// </summary>
    private void LoadProxy()
    {
        // по умолчанию
        radio_proxy_main_noproxy.IsChecked = true;
        radio_proxy_main_systemproxy.IsChecked = true;
        radio_proxy_main_manualproxy.IsChecked = true;
        check_proxy_main_auth.IsChecked = true;
        // When Proxy is null, Initialize is called before any of its Main, Mail or Telegram
        // members are read below.
        if (ProgramProxy.Setting.Proxy == null)
        {
            ProgramProxy.Setting.Initialize();
        }
        radio_proxy_main_noproxy.IsChecked = ProgramProxy.Setting.Proxy.Main.NoProxy;
        radio_proxy_main_systemproxy.IsChecked = ProgramProxy.Setting.Proxy.Main.SystemProxy;
        radio_proxy_main_manualproxy.IsChecked = ProgramProxy.Setting.Proxy.Main.ManualProxy;
        check_proxy_main_auth.IsChecked = ProgramProxy.Setting.Proxy.Main.Authentication;
        text_proxy_main_address.Text = ProgramProxy.Setting.Proxy.Main.Address;
        // Ports are shown as text, and Type is used directly as the combo box index, so its value
        // has to match the order of the combo items.
        text_proxy_main_port.Text = ProgramProxy.Setting.Proxy.Main.Port.ToString();
        combo_proxy_main_type.SelectedIndex = ProgramProxy.Setting.Proxy.Main.Type;
        text_proxy_main_username.Text = ProgramProxy.Setting.Proxy.Main.Username;
        text_proxy_main_password.Text = ProgramProxy.Setting.Proxy.Main.Password;
        // Mail and Telegram each have four choices, with Default in addition to no proxy, system
        // proxy and manual proxy.
        radio_proxy_mail_default.IsChecked = ProgramProxy.Setting.Proxy.Mail.Default;
        radio_proxy_mail_noproxy.IsChecked = ProgramProxy.Setting.Proxy.Mail.NoProxy;
        radio_proxy_mail_systemproxy.IsChecked = ProgramProxy.Setting.Proxy.Mail.SystemProxy;
        radio_proxy_mail_manualproxy.IsChecked = ProgramProxy.Setting.Proxy.Mail.ManualProxy;
        check_proxy_mail_auth.IsChecked = ProgramProxy.Setting.Proxy.Mail.Authentication;
        text_proxy_mail_address.Text = ProgramProxy.Setting.Proxy.Mail.Address;
        text_proxy_mail_port.Text = ProgramProxy.Setting.Proxy.Mail.Port.ToString();
        combo_proxy_mail_type.SelectedIndex = ProgramProxy.Setting.Proxy.Mail.Type;
        text_proxy_mail_username.Text = ProgramProxy.Setting.Proxy.Mail.Username;
        text_proxy_mail_password.Text = ProgramProxy.Setting.Proxy.Mail.Password;
        radio_proxy_telegram_default.IsChecked = ProgramProxy.Setting.Proxy.Telegram.Default;
        radio_proxy_telegram_noproxy.IsChecked = ProgramProxy.Setting.Proxy.Telegram.NoProxy;
        radio_proxy_telegram_systemproxy.IsChecked = ProgramProxy.Setting.Proxy.Telegram.SystemProxy;
        radio_proxy_telegram_manualproxy.IsChecked = ProgramProxy.Setting.Proxy.Telegram.ManualProxy;
        check_proxy_telegram_auth.IsChecked = ProgramProxy.Setting.Proxy.Telegram.Authentication;
        text_proxy_telegram_address.Text = ProgramProxy.Setting.Proxy.Telegram.Address;
        text_proxy_telegram_port.Text = ProgramProxy.Setting.Proxy.Telegram.Port.ToString();
        combo_proxy_telegram_type.SelectedIndex = ProgramProxy.Setting.Proxy.Telegram.Type;
        text_proxy_telegram_username.Text = ProgramProxy.Setting.Proxy.Telegram.Username;
        text_proxy_telegram_password.Text = ProgramProxy.Setting.Proxy.Telegram.Password;
    }
    #endregion
}
