/*
 * Declares the settings window's controls as internal fields so code in the window's other partial
 * files can reach them. By name they cover registration, orchestrator connection, execution and
 * logging, remote debugging, external service keys, browser options and the dialog buttons. Each
 * field defaults to null until it is assigned.
 */
using Avalonia.Controls;

namespace BelvaDor;

public partial class WindowSettings : Window
{
    // The controls WindowSettings.InitializeComponent looks up that the other parts do not declare.
    internal TabControl maintab;

    /// <summary>
    /// Only the registration tab is referenced here. Its other controls are not declared in this
    /// part.
    /// </summary>
    internal TabItem tab_register;

    /// <summary>
    /// Named as a link but typed as a Button, so it is handled through Click like the other
    /// buttons.
    /// </summary>
    internal Button link_SerialKeyCopy;

    internal TabItem tab_orchestrator;

    /// <summary>
    /// Timeouts and day counts are TextBox controls, so their values arrive as strings and must be
    /// parsed wherever they are read.
    /// </summary>
    internal TextBox text_OrkestrTimeout;

    internal TextBox text_WaitFirstTimeout;

    internal TextBlock label_orkestr_status;

    internal Button but_orkestr_connect;

    internal Button but_CertificateFile;

    internal TextBox text_orkestr_certificatepassword;

    internal TextBox text_LogoutUnattendedNotJob;

    internal TextBox text_AddLogScreenshotTime;

    internal CheckBox check_OrkestErrorSendScrshotAttended;

    internal CheckBox check_OrkestErrorSendScrshotUnattended;

    internal CheckBox check_InsteadLogOffDisconnect;

    internal Button link_proxy_test;

    /// <summary>
    /// Nested TabControl that splits the execution settings into sub-pages. It is separate from
    /// maintab.
    /// </summary>
    internal TabControl tabControl_Execution;

    internal CheckBox check_InterceptErrorsNormal;

    internal CheckBox check_DoNotStopDebugUntilStopBut;

    internal TextBox text_AutoDeleteLogsDays;

    internal Button but_AdditionalPathLog;

    internal CheckBox check_AdditionalPathLogAddSub;

    internal CheckBox check_LogUseDateStartFileRobot;

    internal TextBox text_DebugRemoteServer;

    internal TextBox text_DebugRemotePortAssistant;

    internal TextBox text_DebugRemotePortRobot;

    internal CheckBox check_ModeDebugRemote;

    /// <summary>
    /// Second nested TabControl, holding the per-service keys, timeouts, verify buttons and limit
    /// links declared below.
    /// </summary>
    internal TabControl tabControl_Services;

    internal TextBox text_YandexTimeout;

    internal Button but_YandexVerify;

    internal Button link_checklimits1;

    internal Button link_AntiCaptcha;

    internal Button but_AntiCaptchaVerify;

    internal Button link_checklimits2;

    internal Button but_OpenAIVerify;

    internal Button link_checklimits3;

    internal TextBox text_OCRSpaceTimeout;

    internal Button but_OCRSpaceVerify;

    internal TextBox text_AIServerToken;

    internal Button but_AIServer_CheckConnection;

    internal TextBox text_SberGigaChatClientSecret;

    internal TextBox text_SberGigaChatScope;

    internal Button but_SberGigaChatVerify;

    internal Button link_checklimits4;

    internal TextBox text_DaDataKey;

    internal Button link_DaData;

    internal TextBox text_ClaudeKey;

    internal Button link_checklimits5;

    internal TextBox text_GroqChatKey;

    internal Button link_checklimits6;

    internal Button but_OpenRouterVerify;

    internal Button link_checklimits7;

    internal CheckBox check_ScrollCenterInternet;

    internal TextBox text_BrowserConnectionTimeout;

    internal TextBlock labelProductName;

    internal TextBlock labelCopyright;

    /// <summary>
    /// Buttons that close the dialog, either keeping or discarding the edits.
    /// </summary>
    internal Button but_ok;

    internal Button but_cancel;
}
