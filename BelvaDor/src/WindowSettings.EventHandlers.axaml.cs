/*
 * Implements the settings window's event handlers: proxy settings for the main, mail and Telegram
 * channels, licence activation, Orkestr connection fields, checks of external service keys, the
 * log folder picker, and the update check. Handlers read the window's controls and write shared
 * static state, such as ProgramProxy.Setting, the ClassRegister licence status and
 * Program.cSetting, which the service classes they then call are read against. Activation follows
 * a fixed order: activate online or offline, show an error if still unregistered, then call
 * UpdateRegister to redraw the licence controls from ClassRegister. Each verify handler runs
 * SaveSetting first, then checks the required field, then calls the service and reports through
 * ShowMessage or an error box. Proxy radio and checkbox handlers only enable or disable the
 * matching manual and authentication panels.
 */
using Avalonia.Controls;
using Avalonia.Input.Platform;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using MainHelpers;
using MsBox.Avalonia.Enums;
using Rest;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Web;

namespace BelvaDor;

public partial class WindowSettings : Window
{
    /// <summary>
    /// Control references that the handlers below read and write; UpdateRegister also overwrites
    /// text_SerialKey, clearing it for floating licences.
    /// </summary>
    internal TextBox text_SerialKey;

    internal TextBlock label_Expiring;

    internal Button but_Activate;

    internal Button linkOfflineActivate;

    internal Button link_removeactivation;

    internal TextBox text_orkestr_server;

    internal TextBox text_orkestr_robotid;

    internal TextBox text_orkestr_certificatefile;

    /// <summary>
    /// Each proxy channel has a radio group, a manual panel, a type combo, and an auth checkbox
    /// that enables its credential group; mail and Telegram also have a default radio that the main
    /// channel lacks.
    /// </summary>
    internal RadioButton radio_proxy_main_systemproxy;

    internal RadioButton radio_proxy_main_noproxy;

    internal RadioButton radio_proxy_main_manualproxy;

    internal Border panel_proxy_main_manualproxy;

    internal TextBox text_proxy_main_address;

    internal TextBox text_proxy_main_port;

    internal ComboBox combo_proxy_main_type;

    internal CheckBox check_proxy_main_auth;

    internal Border group_proxy_main_auth;

    internal TextBox text_proxy_main_username;

    internal TextBox text_proxy_main_password;

    internal RadioButton radio_proxy_mail_default;

    internal RadioButton radio_proxy_mail_systemproxy;

    internal RadioButton radio_proxy_mail_noproxy;

    internal RadioButton radio_proxy_mail_manualproxy;

    internal Border panel_proxy_mail_manualproxy;

    internal TextBox text_proxy_mail_address;

    internal TextBox text_proxy_mail_port;

    internal ComboBox combo_proxy_mail_type;

    internal CheckBox check_proxy_mail_auth;

    internal Border group_proxy_mail_auth;

    internal TextBox text_proxy_mail_username;

    internal TextBox text_proxy_mail_password;

    internal RadioButton radio_proxy_telegram_default;

    internal RadioButton radio_proxy_telegram_systemproxy;

    internal RadioButton radio_proxy_telegram_noproxy;

    internal RadioButton radio_proxy_telegram_manualproxy;

    internal Border panel_proxy_telegram_manualproxy;

    internal TextBox text_proxy_telegram_address;

    internal TextBox text_proxy_telegram_port;

    internal ComboBox combo_proxy_telegram_type;

    internal CheckBox check_proxy_telegram_auth;

    internal Border group_proxy_telegram_auth;

    internal TextBox text_proxy_telegram_username;

    internal TextBox text_proxy_telegram_password;

    internal TextBox text_AdditionalPathLog;

    internal TextBox text_YandexFolderId;

    internal TextBox text_YandexApiKey;

    internal TextBox text_AntiCaptchaKey;

    internal TextBox text_OpenAIToken;

    internal TextBox text_OCRSpaceKey;

    internal TextBox text_AIServerIP;

    internal TextBox text_SberGigaChatClientId;

    internal TextBox text_OpenRouterToken;

    /// <summary>
    /// The button's Content is used as the address that link_site_Click opens, so the text shown
    /// and the target cannot differ.
    /// </summary>
    internal Button link_site;

    /// <summary>
    /// Copies all three proxy channels from the controls into ProgramProxy.Setting and then
    /// persists them with one SaveSetting call at the end. Radio flags are stored separately
    /// instead of as a single mode, so exactly one of them being true rests on the radio groups in
    /// the view. An unset IsChecked (null) is stored as false.
    /// </summary>
    private void SaveProxy()
    {
        ProgramProxy.Setting.Proxy.Main.NoProxy = radio_proxy_main_noproxy.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Main.SystemProxy = radio_proxy_main_systemproxy.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Main.ManualProxy = radio_proxy_main_manualproxy.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Main.Authentication = check_proxy_main_auth.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Main.Address = text_proxy_main_address.Text;
        // Negative ports are clamped to 0 below, so an entry of "-5" is stored as 0; positive
        // values pass through unchanged.
        ProgramProxy.Setting.Proxy.Main.Port = ClassSystem.ToInt32(text_proxy_main_port.Text);
        if (ProgramProxy.Setting.Proxy.Main.Port < 0)
        {
            ProgramProxy.Setting.Proxy.Main.Port = 0;
        }
        // The proxy type is stored as the combo's item index, not as its text, so the order of
        // items in the combo must stay in step with whatever reads Type.
        ProgramProxy.Setting.Proxy.Main.Type = combo_proxy_main_type.SelectedIndex;
        ProgramProxy.Setting.Proxy.Main.Username = text_proxy_main_username.Text;
        ProgramProxy.Setting.Proxy.Main.Password = text_proxy_main_password.Text;
        ProgramProxy.Setting.Proxy.Mail.Default = radio_proxy_mail_default.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Mail.NoProxy = radio_proxy_mail_noproxy.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Mail.SystemProxy = radio_proxy_mail_systemproxy.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Mail.ManualProxy = radio_proxy_mail_manualproxy.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Mail.Authentication = check_proxy_mail_auth.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Mail.Address = text_proxy_mail_address.Text;
        ProgramProxy.Setting.Proxy.Mail.Port = ClassSystem.ToInt32(text_proxy_mail_port.Text);
        if (ProgramProxy.Setting.Proxy.Mail.Port < 0)
        {
            ProgramProxy.Setting.Proxy.Mail.Port = 0;
        }
        ProgramProxy.Setting.Proxy.Mail.Type = combo_proxy_mail_type.SelectedIndex;
        ProgramProxy.Setting.Proxy.Mail.Username = text_proxy_mail_username.Text;
        ProgramProxy.Setting.Proxy.Mail.Password = text_proxy_mail_password.Text;
        ProgramProxy.Setting.Proxy.Telegram.Default = radio_proxy_telegram_default.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Telegram.NoProxy = radio_proxy_telegram_noproxy.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Telegram.SystemProxy = radio_proxy_telegram_systemproxy.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Telegram.ManualProxy = radio_proxy_telegram_manualproxy.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Telegram.Authentication = check_proxy_telegram_auth.IsChecked.GetValueOrDefault();
        ProgramProxy.Setting.Proxy.Telegram.Address = text_proxy_telegram_address.Text;
        ProgramProxy.Setting.Proxy.Telegram.Port = ClassSystem.ToInt32(text_proxy_telegram_port.Text);
        if (ProgramProxy.Setting.Proxy.Telegram.Port < 0)
        {
            ProgramProxy.Setting.Proxy.Telegram.Port = 0;
        }
        ProgramProxy.Setting.Proxy.Telegram.Type = combo_proxy_telegram_type.SelectedIndex;
        ProgramProxy.Setting.Proxy.Telegram.Username = text_proxy_telegram_username.Text;
        ProgramProxy.Setting.Proxy.Telegram.Password = text_proxy_telegram_password.Text;
        ProgramProxy.Setting.SaveSetting();
    }

    /// <summary>
    /// Online activation: an empty or whitespace-only key stops with a prompt before ClassRegister
    /// is touched; otherwise the key is activated and the licence controls are refreshed whether it
    /// succeeded or not.
    /// </summary>
    private async void but_Activate_Click(object? sender, RoutedEventArgs args)
    {
        // Trim means a key of "  " becomes empty and is rejected by the length check.
        string key = text_SerialKey.Text.Trim();
        if (key.Length == 0)
        {
            await MessageBox.MessageError(this, Properties.Resources.register_EnterSerial);
            return;
        }
        ClassRegister.Activate(key);
        if (ClassRegister.IsNotRegistered)
        {
            // ShowErrorRegister is async void and is not awaited, so UpdateRegister runs at once
            // while the error dialog is still open.
            ShowErrorRegister();
        }
        UpdateRegister();
    }

    /// <summary>
    /// Maps ClassRegister.RegisterStatus to a localised error message; a status that matches none
    /// of the seven listed values shows nothing.
    /// </summary>
    private async void ShowErrorRegister()
    {
        if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.ERROR_NONE)
        {
            await MessageBox.MessageError(this, Properties.Resources.register_ERROR_NONE);
        }
        else if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.ERROR_ACCESS)
        {
            await MessageBox.MessageError(this, Properties.Resources.register_ERROR_ACCESS);
        }
        else if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.ERROR_FORMAT)
        {
            await MessageBox.MessageError(this, Properties.Resources.register_ERROR_FORMAT);
        }
        else if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.ERROR_NOT_FOUND)
        {
            await MessageBox.MessageError(this, Properties.Resources.register_ERROR_NOT_FOUND);
        }
        else if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.ERROR_OTHER)
        {
            await MessageBox.MessageError(this, Properties.Resources.register_ERROR_OTHER);
        }
        else if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.ERROR_REQUEST)
        {
            await MessageBox.MessageError(this, Properties.Resources.register_ERROR_REQUEST);
        }
        else if (ClassRegister.RegisterStatus == ClassRegister.RegisterStatusEnum.ERROR_REVOKED)
        {
            await MessageBox.MessageError(this, Properties.Resources.register_ERROR_REVOKED);
        }
    }

    /// <summary>
    /// Redraws the licence area from ClassRegister and ClassGlobal.SerialKey: when registered, key
    /// entry and both activation buttons are disabled and removal is shown; when not, the reverse.
    /// It is called after every activation attempt and after removal so the UI matches the new
    /// state.
    /// </summary>
    private void UpdateRegister()
    {
        text_SerialKey.Text = ClassGlobal.SerialKey;
        if (ClassRegister.IsRegistered)
        {
            text_SerialKey.IsEnabled = false;
            but_Activate.IsEnabled = false;
            linkOfflineActivate.IsEnabled = false;
            link_removeactivation.IsVisible = true;
            // For a floating attended licence the key box is cleared and the label lists the
            // licence type plus one extra line per restriction; with the designer forbidden and
            // forced logging, for example, it has three lines.
            if (ClassRegister.AllowAttendedJobs)
            {
                label_Expiring.Text = "Attended Floating License";
                text_SerialKey.Text = "";
                if (!ClassRegister.DesignerAllowed)
                {
                    TextBlock textBlock = label_Expiring;
                    textBlock.Text = textBlock.Text + Environment.NewLine + "Sherpa Designer is forbidden";
                }
                if (!ClassRegister.LocalRobotsAllowed)
                {
                    TextBlock textBlock2 = label_Expiring;
                    textBlock2.Text = textBlock2.Text + Environment.NewLine + "Local Robots is forbidden";
                }
                if (ClassRegister.DenyCodeExecution)
                {
                    TextBlock textBlock3 = label_Expiring;
                    textBlock3.Text = textBlock3.Text + Environment.NewLine + "Disable code execution";
                }
                if (ClassRegister.ForceLog)
                {
                    TextBlock textBlock4 = label_Expiring;
                    textBlock4.Text = textBlock4.Text + Environment.NewLine + $"Forcing log: {ClassRegister.ForceLogLevel}";
                }
            }
            else
            {
                // Other registered licences show the expiry date instead, and both cases are
                // coloured dark green.
                label_Expiring.Text = ClassRegister.Expiring.ToString();
            }
            label_Expiring.Foreground = Avalonia.Media.Brushes.DarkGreen;
        }
        else
        {
            text_SerialKey.IsEnabled = true;
            but_Activate.IsEnabled = true;
            linkOfflineActivate.IsEnabled = true;
            label_Expiring.Text = "";
            link_removeactivation.IsVisible = false;
            // When unregistered, the label stays empty unless the stored expiry year differs from
            // 2000, in which case that date is shown in red.
            if (ClassRegister.Expiring.Year != 2000)
            {
                label_Expiring.Text = ClassRegister.Expiring.ToString();
                label_Expiring.Foreground = Avalonia.Media.Brushes.Red;
            }
        }
    }

    /// <summary>
    /// Writes the server and robot id through SetString64, saves the robot settings, then connects;
    /// the certificate file box is not written here.
    /// </summary>
    private void but_orkestr_connect_Click(object? sender, RoutedEventArgs args)
    {
        Program.cSetting.SetString64("OrkestrServer", text_orkestr_server.Text);
        Program.cSetting.SetString64("OrkestrRobotId", text_orkestr_robotid.Text);
        Program.cSetting.SaveRobotSetting();
        Program.cOrkest.Connect();
    }

    /// <summary>
    /// Same flow as but_Activate_Click, but the activation call is awaited and receives this window
    /// as its owner.
    /// </summary>
    private async void linkOfflineActivate_Click(object? sender, RoutedEventArgs args)
    {
        string key = text_SerialKey.Text.Trim();
        if (key.Length == 0)
        {
            await MessageBox.MessageError(this, Properties.Resources.register_EnterSerial);
            return;
        }
        await ClassRegister.OfflineActivate(this, key);
        if (ClassRegister.IsNotRegistered)
        {
            ShowErrorRegister();
        }
        UpdateRegister();
    }

    private void link_site_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            // Failure to start the shell handler, such as an invalid address, is swallowed with no
            // message.
            Process.Start(new ProcessStartInfo($"{link_site.Content}") { UseShellExecute = true });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Checks the Yandex Vision settings by recognising a bundled sample image. SaveSetting runs
    /// before the empty check, so the values are stored even when the check then stops the handler.
    /// Any exception is logged and shown in an error box.
    /// </summary>
    private async void but_YandexVerify_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            SaveSetting();
            // When Paths.IsLorrotix is set, the empty-field check is skipped and verification runs
            // with whatever is stored.
            if (!Paths.IsLorrotix)
            {
                string folderId = text_YandexFolderId.Text.Trim();
                string apiKey = text_YandexApiKey.Text.Trim();
                bool error = true;
                // error stays true unless both the key and the folder id are non-empty after
                // trimming.
                if (error && ClassSystem.IsNotEmpty(apiKey) && ClassSystem.IsNotEmpty(folderId))
                {
                    error = false;
                }
                if (error)
                {
                    await MessageBox.MessageInformation(this, Properties.Resources.MessageFillFields);
                    return;
                }
            }
            // The bundled image is decoded from resources and written to a new temporary .png,
            // because the recogniser takes a file path.
            string tempfile = ClassPath.GetTempFile(".png");
            using (SKImage tempimg = ClassSystem.FromResource("/Assets/yandexverify.png"))
            {
                ClassSystem.Save(tempimg, tempfile);
                OCRModules.ClassYandexVision retObject = new OCRModules.ClassYandexVision();
                retObject.SetLanguages("Rus");
                string result = retObject.ProcessedYandexVision(tempfile);
                // Success is judged only by the raw response containing "textDetection"; any other
                // response is logged whole and reported as a failed check.
                if (result.Contains("textDetection"))
                {
                    await ShowMessage(string.Format(Properties.Resources.VerifyMessageSuccess, "Yandex Vision"));
                }
                else
                {
                    Program.cLog.WriteProcessLog(result);
                    await ShowMessage(string.Format(Properties.Resources.VerifyMessageError, "Yandex Vision"));
                }
            }
        }
        catch (Exception ex)
        {
            Program.cLog.WriteProcessLog(ex);
            await MessageBox.MessageError(this, ex.Message);
        }
    }

    /// <summary>
    /// Checks the anti-captcha key by asking for the account balance and shows the balance on
    /// success. Unlike the Yandex handler, any exception ends it silently with no log or message.
    /// </summary>
    private async void but_AntiCaptchaVerify_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            SaveSetting();
            // Here the field is not trimmed, so a key of spaces passes this check.
            if (!Paths.IsLorrotix && string.IsNullOrEmpty(text_AntiCaptchaKey.Text))
            {
                await MessageBox.MessageInformation(this, Properties.Resources.MessageFillFields);
                return;
            }
            PSResult ps = AntiGate.ClassHelper.GetBallance();
            if (ps.IsError)
            {
                await MessageBox.MessageError(this, ps.ErrorMessage);
            }
            else
            {
                await ShowMessage(string.Format(Properties.Resources.AntiCaptchaVerifySuccess, ps.Result));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Opens the anti-captcha site in the default browser; launch errors are ignored.
    /// </summary>
    private void link_AntiCaptcha_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            Process.Start(new ProcessStartInfo("https://anti-captcha.com/") { UseShellExecute = true });
        }
        catch
        {
        }
    }

    /// <summary>
    /// The null-conditional skips the copy when the window has no clipboard available.
    /// </summary>
    private void link_SerialKeyCopy_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            this.Clipboard?.SetTextAsync(text_SerialKey.Text);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Lets the user pick one folder for the additional log path and puts its local path in the
    /// text box; nothing is saved here.
    /// </summary>
    private async void but_AdditionalPathLog_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            IReadOnlyList<IStorageFolder> result = await base.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions
            {
                Title = Properties.Resources.SelectFolder,
                AllowMultiple = false
            });
            // A cancelled picker returns an empty list, which leaves the text box unchanged.
            if (result.Count == 0)
            {
                return;
            }
            // Uri.LocalPath decodes percent-escapes, so a folder such as "My Logs" is stored as
            // "My Logs", not "My%20Logs".
            string src = result[0].Path.LocalPath;
            text_AdditionalPathLog.Text = src;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Same pattern as the anti-captcha check: save, require a non-empty token unless
    /// Paths.IsLorrotix is set, call ClassChatGPT.Verify, and show its error or its Result in the
    /// success text.
    /// </summary>
    private async void but_OpenAIVerify_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            SaveSetting();
            if (!Paths.IsLorrotix && string.IsNullOrEmpty(text_OpenAIToken.Text))
            {
                await MessageBox.MessageInformation(this, Properties.Resources.MessageFillFields);
                return;
            }
            PSResult ps = ClassChatGPT.Verify();
            if (ps.IsError)
            {
                await MessageBox.MessageError(this, ps.ErrorMessage);
            }
            else
            {
                await ShowMessage(string.Format(Properties.Resources.ConnectionSucess, ps.Result));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Same pattern for the AI server address, except that the empty-field prompt goes through
    /// ShowMessage instead of an information box.
    /// </summary>
    private async void but_AIServer_CheckConnection_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            SaveSetting();
            if (!Paths.IsLorrotix && string.IsNullOrEmpty(text_AIServerIP.Text))
            {
                await ShowMessage(Properties.Resources.MessageFillFields);
                return;
            }
            PSResult ps = new ClassSherpaAIServer().Verify();
            if (ps.IsError)
            {
                await MessageBox.MessageError(this, ps.ErrorMessage);
            }
            else
            {
                await ShowMessage(string.Format(Properties.Resources.ConnectionSucess, ps.Result));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Removal needs a Yes answer; any other button leaves the licence as is. UpdateRegister then
    /// shows the key entry again.
    /// </summary>
    private async void link_removeactivation_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            if (await MessageBox.MessageQuestion(this, Properties.Resources.RemoveActivation) != ButtonResult.Yes)
            {
                return;
            }
            ClassRegister.RemoveActivation();
            UpdateRegister();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Asks the licence server about the current limits and shows its reply. Any exception,
    /// including a failed decode, shows the plain ServerError text, while a reported HTTP error
    /// shows it formatted with the error message.
    /// </summary>
    private async void link_checklimits1_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            using HttpRequest webc = new HttpRequest();
            webc.AddParam("CInfo", MainHelpers.ClassGlobal.ComputerInfo);
            webc.AddParam("SerialKey", MainHelpers.ClassGlobal.SerialKey);
            // TrimEnd keeps the path to a single slash: a configured server ending in "/" and one
            // without both give ".../processagent/checklimitsprice.php".
            string url = Program.cSetting.GetString("LicenseServer", ClassRegister.DefaultLicenseServer).TrimEnd('/') + "/processagent/checklimitsprice.php";
            HttpResult result = webc.Post(url);
            if (result.IsError)
            {
                await MessageBox.MessageError(this, string.Format(Properties.Resources.ServerError, result.ErrorMessage));
                return;
            }

            // The cookie is looked up by the host name the POST went to.
            string session = webc.Cookies.GetCookie(new Uri(url).Host, "session");
            // The response body is not shown as is; it is passed through XorProcessed with the
            // session cookie value, and the result is displayed.
            string msg = ClassSystem.XorProcessed(result.ToString(), session);
            await ShowMessage(msg);
        }
        catch
        {
            await MessageBox.MessageError(this, Properties.Resources.ServerError);
        }
    }

    /// <summary>
    /// OCR Space counterpart of the Yandex check: a bundled image is written to a temporary .png
    /// and recognised with the English language, and success means the response contains
    /// "LineText".
    /// </summary>
    private async void but_OCRSpaceVerify_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            SaveSetting();
            if (!Paths.IsLorrotix)
            {
                // Only the API key is required here, trimmed, so a key of spaces counts as empty.
                string apiKey = text_OCRSpaceKey.Text.Trim();
                bool error = true;
                if (error && ClassSystem.IsNotEmpty(apiKey))
                {
                    error = false;
                }
                if (error)
                {
                    await MessageBox.MessageInformation(this, Properties.Resources.MessageFillFields);
                    return;
                }
            }
            string tempfile = ClassPath.GetTempFile(".png");
            using (SKImage tempimg = ClassSystem.FromResource("/Assets/spaceverify.png"))
            {
                ClassSystem.Save(tempimg, tempfile);
                OCRModules.ClassOCRSpace retObject = new OCRModules.ClassOCRSpace();
                retObject.SetLanguages("Eng");
                string result = retObject.ProcessedOCRSpace(tempfile);
                if (result.Contains("LineText"))
                {
                    await ShowMessage(string.Format(Properties.Resources.VerifyMessageSuccess, "OCR Space"));
                }
                else
                {
                    Program.cLog.WriteProcessLog(result);
                    await ShowMessage(string.Format(Properties.Resources.VerifyMessageError, "OCR Space"));
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged and shown, as in the Yandex check.
            Program.cLog.WriteProcessLog(ex);
            await MessageBox.MessageError(this, ex.Message);
        }
    }

    /// <summary>
    /// Same save, check and verify pattern for the GigaChat client id; exceptions are swallowed
    /// silently.
    /// </summary>
    private async void but_SberGigaChatVerify_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            SaveSetting();
            if (!Paths.IsLorrotix && string.IsNullOrEmpty(text_SberGigaChatClientId.Text))
            {
                await MessageBox.MessageInformation(this, Properties.Resources.MessageFillFields);
                return;
            }
            PSResult ps = ClassSberGigaChat.Verify();
            if (ps.IsError)
            {
                await MessageBox.MessageError(this, ps.ErrorMessage);
            }
            else
            {
                await ShowMessage(string.Format(Properties.Resources.ConnectionSucess, ps.Result));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Opens the DaData site; launch errors are ignored.
    /// </summary>
    private void link_DaData_Click(object? sender, RoutedEventArgs args)
    {
        try
        {
            Process.Start(new ProcessStartInfo("https://dadata.ru/") { UseShellExecute = true });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Picks one .pfx or .p12 file and puts its path into the certificate box; the wildcard MIME
    /// type keeps the filter from hiding files on platforms that filter by MIME. A cancelled picker
    /// leaves the box unchanged.
    /// </summary>
    private async void but_CertificateFile_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            IReadOnlyList<IStorageFile> result = await base.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                Title = "Open certificate file",
                AllowMultiple = false,
                FileTypeFilter = new FilePickerFileType[1]
                {
                    new FilePickerFileType("Certificate (*.pfx,*.p12)")
                    {
                        Patterns = new string[2]
                        {
                            "*.pfx",
                            "*.p12"
                        },
                        MimeTypes = new string[1]
                        {
                            "*/*"
                        }
                    }
                }
            });
            if (result.Count == 0)
            {
                return;
            }
            // ClassSystem.GetPath turns the picked storage item into the path string placed in the
            // box.
            string file = ClassSystem.GetPath(result[0]);
            text_orkestr_certificatefile.Text = file;
        }
        catch
        {
        }
    }

    /// <summary>
    /// In these radio handlers only the radio that becomes checked changes the panel; the event
    /// raised for the radio being unchecked leaves it as is. System and no-proxy disable the manual
    /// panel, and manual enables it.
    /// </summary>
    private void radio_proxy_main_systemproxy_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_main_systemproxy.IsChecked.GetValueOrDefault())
        {
            panel_proxy_main_manualproxy.IsEnabled = false;
        }
    }

    private void radio_proxy_main_noproxy_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_main_noproxy.IsChecked.GetValueOrDefault())
        {
            panel_proxy_main_manualproxy.IsEnabled = false;
        }
    }

    private void radio_proxy_main_manualproxy_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_main_manualproxy.IsChecked.GetValueOrDefault())
        {
            panel_proxy_main_manualproxy.IsEnabled = true;
        }
    }

    /// <summary>
    /// The auth group follows the checkbox directly, and an unset state counts as unchecked.
    /// </summary>
    private void check_proxy_main_auth_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        group_proxy_main_auth.IsEnabled = check_proxy_main_auth.IsChecked.GetValueOrDefault();
    }

    /// <summary>
    /// For mail, the default option also disables the manual panel.
    /// </summary>
    private void radio_proxy_mail_default_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_mail_default.IsChecked.GetValueOrDefault())
        {
            panel_proxy_mail_manualproxy.IsEnabled = false;
        }
    }

    private void radio_proxy_mail_systemproxy_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_mail_systemproxy.IsChecked.GetValueOrDefault())
        {
            panel_proxy_mail_manualproxy.IsEnabled = false;
        }
    }

    private void radio_proxy_mail_noproxy_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_mail_noproxy.IsChecked.GetValueOrDefault())
        {
            panel_proxy_mail_manualproxy.IsEnabled = false;
        }
    }

    private void radio_proxy_mail_manualproxy_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_mail_manualproxy.IsChecked.GetValueOrDefault())
        {
            panel_proxy_mail_manualproxy.IsEnabled = true;
        }
    }

    private void check_proxy_mail_auth_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        group_proxy_mail_auth.IsEnabled = check_proxy_mail_auth.IsChecked.GetValueOrDefault();
    }

    /// <summary>
    /// Telegram repeats the mail rules: default, system and no-proxy disable the manual panel, and
    /// manual enables it.
    /// </summary>
    private void radio_proxy_telegram_default_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_telegram_default.IsChecked.GetValueOrDefault())
        {
            panel_proxy_telegram_manualproxy.IsEnabled = false;
        }
    }

    private void radio_proxy_telegram_systemproxy_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_telegram_systemproxy.IsChecked.GetValueOrDefault())
        {
            panel_proxy_telegram_manualproxy.IsEnabled = false;
        }
    }

    private void radio_proxy_telegram_noproxy_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_telegram_noproxy.IsChecked.GetValueOrDefault())
        {
            panel_proxy_telegram_manualproxy.IsEnabled = false;
        }
    }

    private void radio_proxy_telegram_manualproxy_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (radio_proxy_telegram_manualproxy.IsChecked.GetValueOrDefault())
        {
            panel_proxy_telegram_manualproxy.IsEnabled = true;
        }
    }

    private void check_proxy_telegram_auth_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        group_proxy_telegram_auth.IsEnabled = check_proxy_telegram_auth.IsChecked.GetValueOrDefault();
    }

    /// <summary>
    /// Same save, check and verify pattern for the OpenRouter token; exceptions are swallowed
    /// silently.
    /// </summary>
    private async void but_OpenRouterVerify_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            SaveSetting();
            if (!Paths.IsLorrotix && string.IsNullOrEmpty(text_OpenRouterToken.Text))
            {
                await MessageBox.MessageInformation(this, Properties.Resources.MessageFillFields);
                return;
            }
            PSResult ps = ClassOpenRouter.Verify();
            if (ps.IsError)
            {
                await MessageBox.MessageError(this, ps.ErrorMessage);
            }
            else
            {
                await ShowMessage(string.Format(Properties.Resources.ConnectionSucess, ps.Result));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Shows message in a modal WindowMessage owned by this window; the returned task completes
    /// when the dialog closes.
    /// </summary>
    private async Task ShowMessage(string message)
    {
        WindowMessage window = new WindowMessage();
        window.Message = message;
        await window.ShowDialog(this);
    }

    /// <summary>
    /// Fetches the update checksum file, from the configured UpdateServer or the default, and
    /// compares its version with the running one. Any failure, whether network, an empty body or a
    /// missing colon, ends in the catch and shows the update error.
    /// </summary>
    private void link_checkupdate_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            using HttpRequest rest = new HttpRequest();
            rest.Timeout = 5000;
            HttpResult result = rest.Get(ServiceSetting.Url("UpdateServer", "https://downloads.example/downloads/linux/SherpaRPA.SHA1SUM"));
            // The version is the part after the first colon on the first non-empty line: a first
            // line of "abc:1.2.3 " gives "1.2.3". Lines are split on the characters of
            // Environment.NewLine, so both CR and LF separate lines on Windows.
            string newver = result.ToString().Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[0].Split(':')[1].Trim();
            string thisver = Program.GetVersion();
            // The comparison is exact string equality, so any difference, including a lower remote
            // version, opens the update window.
            if (thisver == newver)
            {
                // The message box task is discarded, so the handler returns without waiting for
                // the box to close.
                _ = MessageBox.MessageInformation(this, Properties.Resources.CheckUpdateNoUpdate);
            }
            else
            {
                new WindowShowUpdate()
                {
                    CurVer = thisver,
                    NewVer = newver
                }.Show();
            }
        }
        catch
        {
            _ = MessageBox.MessageError(this, Properties.Resources.CheckUpdateError);
        }
    }
}
