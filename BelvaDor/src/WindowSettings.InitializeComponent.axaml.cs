/*
 * Loads the settings window's markup, then binds each named control to its field by name lookup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Helpers;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace BelvaDor
{
    public partial class WindowSettings : Window
    {
        /// <summary>
        /// Passing false skips loading, so lookups only search markup already loaded.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
           if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            maintab = this.FindControl<TabControl>("maintab");
            tab_register = this.FindControl<TabItem>("tab_register");
            text_SerialKey = this.FindControl<TextBox>("text_SerialKey");
            link_SerialKeyCopy = this.FindControl<Button>("link_SerialKeyCopy");
            label_Expiring = this.FindControl<TextBlock>("label_Expiring");
            but_Activate = this.FindControl<Button>("but_Activate");
            linkOfflineActivate = this.FindControl<Button>("linkOfflineActivate");
            link_removeactivation = this.FindControl<Button>("link_removeactivation");
            tab_orchestrator = this.FindControl<TabItem>("tab_orchestrator");
            text_orkestr_server = this.FindControl<TextBox>("text_orkestr_server");
            text_OrkestrTimeout = this.FindControl<TextBox>("text_OrkestrTimeout");
            text_WaitFirstTimeout = this.FindControl<TextBox>("text_WaitFirstTimeout");
            text_orkestr_robotid = this.FindControl<TextBox>("text_orkestr_robotid");
            label_orkestr_status = this.FindControl<TextBlock>("label_orkestr_status");
            but_orkestr_connect = this.FindControl<Button>("but_orkestr_connect");
            text_orkestr_certificatefile = this.FindControl<TextBox>("text_orkestr_certificatefile");
            but_CertificateFile = this.FindControl<Button>("but_CertificateFile");
            text_orkestr_certificatepassword = this.FindControl<TextBox>("text_orkestr_certificatepassword");
            text_LogoutUnattendedNotJob = this.FindControl<TextBox>("text_LogoutUnattendedNotJob");
            text_AddLogScreenshotTime = this.FindControl<TextBox>("text_AddLogScreenshotTime");
            check_OrkestErrorSendScrshotAttended = this.FindControl<CheckBox>("check_OrkestErrorSendScrshotAttended");
            check_OrkestErrorSendScrshotUnattended = this.FindControl<CheckBox>("check_OrkestErrorSendScrshotUnattended");
            check_InsteadLogOffDisconnect = this.FindControl<CheckBox>("check_InsteadLogOffDisconnect");
            radio_proxy_main_systemproxy = this.FindControl<RadioButton>("radio_proxy_main_systemproxy");
            radio_proxy_main_noproxy = this.FindControl<RadioButton>("radio_proxy_main_noproxy");
            radio_proxy_main_manualproxy = this.FindControl<RadioButton>("radio_proxy_main_manualproxy");
            link_proxy_test = this.FindControl<Button>("link_proxy_test");
            panel_proxy_main_manualproxy = this.FindControl<Border>("panel_proxy_main_manualproxy");
            text_proxy_main_address = this.FindControl<TextBox>("text_proxy_main_address");
            text_proxy_main_port = this.FindControl<TextBox>("text_proxy_main_port");
            combo_proxy_main_type = this.FindControl<ComboBox>("combo_proxy_main_type");
            check_proxy_main_auth = this.FindControl<CheckBox>("check_proxy_main_auth");
            group_proxy_main_auth = this.FindControl<Border>("group_proxy_main_auth");
            text_proxy_main_username = this.FindControl<TextBox>("text_proxy_main_username");
            text_proxy_main_password = this.FindControl<TextBox>("text_proxy_main_password");
            radio_proxy_mail_default = this.FindControl<RadioButton>("radio_proxy_mail_default");
            radio_proxy_mail_systemproxy = this.FindControl<RadioButton>("radio_proxy_mail_systemproxy");
            radio_proxy_mail_noproxy = this.FindControl<RadioButton>("radio_proxy_mail_noproxy");
            radio_proxy_mail_manualproxy = this.FindControl<RadioButton>("radio_proxy_mail_manualproxy");
            panel_proxy_mail_manualproxy = this.FindControl<Border>("panel_proxy_mail_manualproxy");
            text_proxy_mail_address = this.FindControl<TextBox>("text_proxy_mail_address");
            text_proxy_mail_port = this.FindControl<TextBox>("text_proxy_mail_port");
            combo_proxy_mail_type = this.FindControl<ComboBox>("combo_proxy_mail_type");
            check_proxy_mail_auth = this.FindControl<CheckBox>("check_proxy_mail_auth");
            group_proxy_mail_auth = this.FindControl<Border>("group_proxy_mail_auth");
            text_proxy_mail_username = this.FindControl<TextBox>("text_proxy_mail_username");
            text_proxy_mail_password = this.FindControl<TextBox>("text_proxy_mail_password");
            radio_proxy_telegram_default = this.FindControl<RadioButton>("radio_proxy_telegram_default");
            radio_proxy_telegram_systemproxy = this.FindControl<RadioButton>("radio_proxy_telegram_systemproxy");
            radio_proxy_telegram_noproxy = this.FindControl<RadioButton>("radio_proxy_telegram_noproxy");
            radio_proxy_telegram_manualproxy = this.FindControl<RadioButton>("radio_proxy_telegram_manualproxy");
            panel_proxy_telegram_manualproxy = this.FindControl<Border>("panel_proxy_telegram_manualproxy");
            text_proxy_telegram_address = this.FindControl<TextBox>("text_proxy_telegram_address");
            text_proxy_telegram_port = this.FindControl<TextBox>("text_proxy_telegram_port");
            combo_proxy_telegram_type = this.FindControl<ComboBox>("combo_proxy_telegram_type");
            check_proxy_telegram_auth = this.FindControl<CheckBox>("check_proxy_telegram_auth");
            group_proxy_telegram_auth = this.FindControl<Border>("group_proxy_telegram_auth");
            text_proxy_telegram_username = this.FindControl<TextBox>("text_proxy_telegram_username");
            text_proxy_telegram_password = this.FindControl<TextBox>("text_proxy_telegram_password");
            tabControl_Execution = this.FindControl<TabControl>("tabControl_Execution");
            check_InterceptErrorsNormal = this.FindControl<CheckBox>("check_InterceptErrorsNormal");
            check_DoNotStopDebugUntilStopBut = this.FindControl<CheckBox>("check_DoNotStopDebugUntilStopBut");
            text_AutoDeleteLogsDays = this.FindControl<TextBox>("text_AutoDeleteLogsDays");
            text_AdditionalPathLog = this.FindControl<TextBox>("text_AdditionalPathLog");
            but_AdditionalPathLog = this.FindControl<Button>("but_AdditionalPathLog");
            check_AdditionalPathLogAddSub = this.FindControl<CheckBox>("check_AdditionalPathLogAddSub");
            check_LogUseDateStartFileRobot = this.FindControl<CheckBox>("check_LogUseDateStartFileRobot");
            text_DebugRemoteServer = this.FindControl<TextBox>("text_DebugRemoteServer");
            text_DebugRemotePortAssistant = this.FindControl<TextBox>("text_DebugRemotePortAssistant");
            text_DebugRemotePortRobot = this.FindControl<TextBox>("text_DebugRemotePortRobot");
            check_ModeDebugRemote = this.FindControl<CheckBox>("check_ModeDebugRemote");
            tabControl_Services = this.FindControl<TabControl>("tabControl_Services");
            text_YandexFolderId = this.FindControl<TextBox>("text_YandexFolderId");
            text_YandexApiKey = this.FindControl<TextBox>("text_YandexApiKey");
            text_YandexTimeout = this.FindControl<TextBox>("text_YandexTimeout");
            but_YandexVerify = this.FindControl<Button>("but_YandexVerify");
            link_checklimits1 = this.FindControl<Button>("link_checklimits1");
            text_AntiCaptchaKey = this.FindControl<TextBox>("text_AntiCaptchaKey");
            link_AntiCaptcha = this.FindControl<Button>("link_AntiCaptcha");
            but_AntiCaptchaVerify = this.FindControl<Button>("but_AntiCaptchaVerify");
            link_checklimits2 = this.FindControl<Button>("link_checklimits2");
            text_OpenAIToken = this.FindControl<TextBox>("text_OpenAIToken");
            but_OpenAIVerify = this.FindControl<Button>("but_OpenAIVerify");
            link_checklimits3 = this.FindControl<Button>("link_checklimits3");
            text_OCRSpaceKey = this.FindControl<TextBox>("text_OCRSpaceKey");
            text_OCRSpaceTimeout = this.FindControl<TextBox>("text_OCRSpaceTimeout");
            but_OCRSpaceVerify = this.FindControl<Button>("but_OCRSpaceVerify");
            text_AIServerIP = this.FindControl<TextBox>("text_AIServerIP");
            text_AIServerToken = this.FindControl<TextBox>("text_AIServerToken");
            but_AIServer_CheckConnection = this.FindControl<Button>("but_AIServer_CheckConnection");
            text_SberGigaChatClientId = this.FindControl<TextBox>("text_SberGigaChatClientId");
            text_SberGigaChatClientSecret = this.FindControl<TextBox>("text_SberGigaChatClientSecret");
            text_SberGigaChatScope = this.FindControl<TextBox>("text_SberGigaChatScope");
            but_SberGigaChatVerify = this.FindControl<Button>("but_SberGigaChatVerify");
            link_checklimits4 = this.FindControl<Button>("link_checklimits4");
            text_DaDataKey = this.FindControl<TextBox>("text_DaDataKey");
            link_DaData = this.FindControl<Button>("link_DaData");
            text_ClaudeKey = this.FindControl<TextBox>("text_ClaudeKey");
            link_checklimits5 = this.FindControl<Button>("link_checklimits5");
            text_GroqChatKey = this.FindControl<TextBox>("text_GroqChatKey");
            link_checklimits6 = this.FindControl<Button>("link_checklimits6");
            text_OpenRouterToken = this.FindControl<TextBox>("text_OpenRouterToken");
            but_OpenRouterVerify = this.FindControl<Button>("but_OpenRouterVerify");
            link_checklimits7 = this.FindControl<Button>("link_checklimits7");
            check_ScrollCenterInternet = this.FindControl<CheckBox>("check_ScrollCenterInternet");
            text_BrowserConnectionTimeout = this.FindControl<TextBox>("text_BrowserConnectionTimeout");
            labelProductName = this.FindControl<TextBlock>("labelProductName");
            link_site = this.FindControl<Button>("link_site");
            labelCopyright = this.FindControl<TextBlock>("labelCopyright");
            but_ok = this.FindControl<Button>("but_ok");
            but_cancel = this.FindControl<Button>("but_cancel");
        }
    }
}
