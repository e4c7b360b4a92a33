/*
 * Wraps MsBox.Avalonia standard dialogs in four kinds: error and information with an OK button, a
 * Yes/No question and a Yes/No/Cancel question. Each kind comes twice, as an extension on a chosen
 * owner window and as a static overload owned by App.ThisMainWindow. Every dialog opens modally,
 * centered on the screen, and takes the localized DiagramDesigner resource string as its title
 * when none is given. The question variants return the ButtonResult the user picked, so callers
 * branch on it after awaiting.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using Languages.Properties;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using System.Threading.Tasks;

namespace DiagramDesigner;

public static class MessageBox
{
    #region Extensions
    /// <summary>
    /// A null title, the default, falls back to Resources.DiagramDesigner, while an empty string is
    /// kept as given. ShowWindowDialogAsync makes the box modal to the given window, and the task
    /// completes when the box closes.
    /// </summary>
    public static async Task MessageError(this Window window, string message, string title = null) =>
        await MessageBoxManager.GetMessageBoxStandard(title ?? Resources.DiagramDesigner, message, MsBox.Avalonia.Enums.ButtonEnum.Ok, MsBox.Avalonia.Enums.Icon.Error, windowStartupLocation: WindowStartupLocation.CenterScreen).ShowWindowDialogAsync(window);
    public static async Task MessageInformation(this Window window, string message, string title = null) =>
        await MessageBoxManager.GetMessageBoxStandard(title ?? Resources.DiagramDesigner, message, MsBox.Avalonia.Enums.ButtonEnum.Ok, MsBox.Avalonia.Enums.Icon.Info, windowStartupLocation: WindowStartupLocation.CenterScreen).ShowWindowDialogAsync(window);
    /// <summary>
    /// The caller receives the ButtonResult of the chosen button and typically compares it with
    /// ButtonResult.Yes.
    /// </summary>
    public static async Task<ButtonResult> MessageQuestion(this Window window, string message, string title = null) =>
         await MessageBoxManager.GetMessageBoxStandard(title ?? Resources.DiagramDesigner, message, MsBox.Avalonia.Enums.ButtonEnum.YesNo, MsBox.Avalonia.Enums.Icon.Question, windowStartupLocation: WindowStartupLocation.CenterScreen).ShowWindowDialogAsync(window);
    public static async Task<ButtonResult> MessageQuestionCancel(this Window window, string message, string title = null) =>
         await MessageBoxManager.GetMessageBoxStandard(title ?? Resources.DiagramDesigner, message, MsBox.Avalonia.Enums.ButtonEnum.YesNoCancel, MsBox.Avalonia.Enums.Icon.Question, windowStartupLocation: WindowStartupLocation.CenterScreen).ShowWindowDialogAsync(window);

    /// <summary>
    /// These overloads take no owner and use whatever App.ThisMainWindow holds at the moment of the
    /// call.
    /// </summary>
    public static async Task MessageError(string message, string title = null) =>
        await MessageBoxManager.GetMessageBoxStandard(title ?? Resources.DiagramDesigner, message, MsBox.Avalonia.Enums.ButtonEnum.Ok, MsBox.Avalonia.Enums.Icon.Error, windowStartupLocation: WindowStartupLocation.CenterScreen).ShowWindowDialogAsync(App.ThisMainWindow);
    public static async Task MessageInformation(string message, string title = null) =>
        await MessageBoxManager.GetMessageBoxStandard(title ?? Resources.DiagramDesigner, message, MsBox.Avalonia.Enums.ButtonEnum.Ok, MsBox.Avalonia.Enums.Icon.Info, windowStartupLocation: WindowStartupLocation.CenterScreen).ShowWindowDialogAsync(App.ThisMainWindow);
    public static async Task<ButtonResult> MessageQuestion(string message, string title = null) =>
         await MessageBoxManager.GetMessageBoxStandard(title ?? Resources.DiagramDesigner, message, MsBox.Avalonia.Enums.ButtonEnum.YesNo, MsBox.Avalonia.Enums.Icon.Question, windowStartupLocation: WindowStartupLocation.CenterScreen).ShowWindowDialogAsync(App.ThisMainWindow);
    public static async Task<ButtonResult> MessageQuestionCancel(string message, string title = null) =>
         await MessageBoxManager.GetMessageBoxStandard(title ?? Resources.DiagramDesigner, message, MsBox.Avalonia.Enums.ButtonEnum.YesNoCancel, MsBox.Avalonia.Enums.Icon.Question, windowStartupLocation: WindowStartupLocation.CenterScreen).ShowWindowDialogAsync(App.ThisMainWindow);
    #endregion
}
