/*
 * Extension methods on Window that show modal message boxes owned by the given window, all with
 * the same title and centred on screen. They differ only in buttons and icon, and the two question
 * variants return the clicked ButtonResult for the caller to branch on.
 */
using Avalonia.Controls;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using System.Threading.Tasks;

namespace PatternGenerator;

public static class MessageBox
{
    /// <summary>
    /// The returned task completes only after the user dismisses the dialog.
    /// </summary>
    public static async Task MessageError(this Window window, string message)
    {
        await MessageBoxManager
            .GetMessageBoxStandard("Pattern Generator", message, ButtonEnum.Ok, Icon.Error, windowStartupLocation: WindowStartupLocation.CenterScreen)
            .ShowWindowDialogAsync(window);
    }

    public static async Task MessageInformation(this Window window, string message)
    {
        await MessageBoxManager
            .GetMessageBoxStandard("Pattern Generator", message, ButtonEnum.Ok, Icon.Info, windowStartupLocation: WindowStartupLocation.CenterScreen)
            .ShowWindowDialogAsync(window);
    }

    public static async Task<ButtonResult> MessageQuestion(this Window window, string message)
    {
        return await MessageBoxManager
            .GetMessageBoxStandard("Pattern Generator", message, ButtonEnum.YesNo, Icon.Question, windowStartupLocation: WindowStartupLocation.CenterScreen)
            .ShowWindowDialogAsync(window);
    }

    /// <summary>
    /// MainWindow_Closing treats Cancel as keeping the window open, while Yes and No both lead to
    /// closing.
    /// </summary>
    public static async Task<ButtonResult> MessageQuestionCancel(this Window window, string message)
    {
        return await MessageBoxManager
            .GetMessageBoxStandard("Pattern Generator", message, ButtonEnum.YesNoCancel, Icon.Question, windowStartupLocation: WindowStartupLocation.CenterScreen)
            .ShowWindowDialogAsync(window);
    }
}
