/*
 * Edits the "Main" section of the shared Variables.OrkestrSetting store: loading fills the
 * controls from stored values, OK writes them back, persists them and closes with true, and Cancel
 * closes with false without touching the store. Server and login are kept Base64-encoded and the
 * password goes through ClassSystem.Crypt/Decrypt.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using static DiagramDesigner.Models.Globals;
using Helpers;
using System;

namespace DiagramDesigner
{
    public partial class OrkestrSettingWindow : Window
    {
        public OrkestrSettingWindow()
        {
            InitializeComponent();

            // The design-time previewer skips attaching Loaded, so it never reads the settings
            // store.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            this.Loaded += OrkestrSettingWindow_Loaded;
        }

        void OrkestrSettingWindow_Loaded(object? sender, RoutedEventArgs e)
        {
            // All five reads share one try, so a missing key or bad value stops filling there and
            // later controls keep their defaults.
            try
            {
                text_OrkestServer.Text = ClassSystem.FromBase64(Variables.OrkestrSetting["Main"]["OrkestServer"]);
                text_OrkestLogin.Text = ClassSystem.FromBase64(Variables.OrkestrSetting["Main"]["OrkestLogin"]);
                text_OrkestPassword.Text = ClassSystem.Decrypt(Variables.OrkestrSetting["Main"]["OrkestPassword"]);
                check_OrkestrValidityPeriodEnable.IsChecked = ClassSystem.ToBoolean(Variables.OrkestrSetting["Main"]["OrkestrValidityPeriodEnable"]);
                date_OrkestrValidityPeriod.SelectedDate = ClassSystem.ToDateTime(Variables.OrkestrSetting["Main"]["OrkestrValidityPeriod"], true);
            }
            catch { }
        }

        private void but_ok_Click(object? sender, RoutedEventArgs e)
        {
            SaveSetting();
            // Closes with true even when the save threw, because SaveSetting catches all errors.
            this.Close(true);
        }

        private void but_cancel_Click(object? sender, RoutedEventArgs e)
        {
            this.Close(false);
        }



        private void SaveSetting()
        {
            try
            {
                Variables.OrkestrSetting["Main"]["OrkestServer"] = ClassSystem.ToBase64(text_OrkestServer.Text);
                Variables.OrkestrSetting["Main"]["OrkestLogin"] = ClassSystem.ToBase64(text_OrkestLogin.Text);
                Variables.OrkestrSetting["Main"]["OrkestPassword"] = ClassSystem.Crypt(text_OrkestPassword.Text);
                Variables.OrkestrSetting["Main"]["OrkestrValidityPeriodEnable"] = (check_OrkestrValidityPeriodEnable.IsChecked ?? false).ToString();
                // An empty date is stored as DateTime.MinValue.
                Variables.OrkestrSetting["Main"]["OrkestrValidityPeriod"] = ClassSystem.ToString(date_OrkestrValidityPeriod.SelectedDate?.LocalDateTime ?? DateTime.MinValue);
                // Reached only if all five assignments succeed; if one throws, earlier entries
                // stay changed in memory but are not persisted.
                Variables.SaveOrkestrSetting();
            }
            catch
            {
                return;
            }
        }
    }
}
