/*
 * Saves settings whenever the window closes; when the user closes it with an unsaved pattern, it
 * cancels the close, asks Yes/No/Cancel, and closes again unless cancelled.
 */
using MsBox.Avalonia.Enums;
using MsBox.Avalonia;
using System;
using System.ComponentModel;
using Avalonia.Controls;

namespace PatternGenerator;

public partial class MainWindow : Window, INotifyPropertyChanged
{
    private async void MainWindow_Closing(object? sender, WindowClosingEventArgs e)
    {
        SaveSetting();
        if (e.CloseReason == WindowCloseReason.WindowClosing && Program.cPattern.IsChanged)
        {
            // Cancel before awaiting, since the close proceeds once the handler yields.
            e.Cancel = true;

            switch (await this.MessageQuestionCancel(Properties.Resources.PatternNotSaved))
            {
                case ButtonResult.Cancel:
                    return;

                case ButtonResult.Yes:
                    await SavePattern();
                    break;
            }

            // Unhooked so the Close() call does not prompt again.
            Closing -= MainWindow_Closing;
            Close();
        }
    }
}
