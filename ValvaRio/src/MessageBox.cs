/*
 * Shows modal standard dialogs for errors, information and yes/no or yes/no/cancel questions. Each
 * kind comes in two forms: an extension method that takes the owner window, and a plain method
 * that uses Program.fMain as owner. Question forms return the pressed ButtonResult, and the others
 * complete once the dialog closes. All of them default the title to "ValvaRio".
 */
using Avalonia.Controls;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using System;
using System.Threading.Tasks;

namespace ValvaRio
{
    public static class MessageBox
    {
        /// <summary>
        /// ShowWindowDialogAsync shows the box modal to the given window, so the awaiting caller
        /// resumes only after the user closes it.
        /// </summary>
        public static async Task MessageError(this Window window, string message, string title = "ValvaRio")
        {
            var box = MessageBoxManager.GetMessageBoxStandard(title, message, ButtonEnum.Ok, Icon.Error);
            await box.ShowWindowDialogAsync(window);
            return;
        }

        public static async Task MessageInformation(this Window window, string message, string title = "ValvaRio")
        {
            var box = MessageBoxManager.GetMessageBoxStandard(title, message, ButtonEnum.Ok, Icon.Info);
            await box.ShowWindowDialogAsync(window);
            return;
        }

        /// <summary>
        /// Yes/No only, so the caller checks the result against ButtonResult.Yes or
        /// ButtonResult.No.
        /// </summary>
        public static async Task<ButtonResult> MessageQuestion(this Window window, string message, string title = "ValvaRio")
        {
            var box = MessageBoxManager.GetMessageBoxStandard(title, message, ButtonEnum.YesNo, Icon.Question);
            return await box.ShowWindowDialogAsync(window);
        }

        /// <summary>
        /// Adds Cancel as a third outcome that callers must handle apart from No.
        /// </summary>
        public static async Task<ButtonResult> MessageQuestionCancel(this Window window, string message, string title = "ValvaRio")
        {
            var box = MessageBoxManager.GetMessageBoxStandard(title, message, ButtonEnum.YesNoCancel, Icon.Question);
            return await box.ShowWindowDialogAsync(window);
        }

        /// <summary>
        /// These overloads take Program.fMain as owner; it starts as null in Program, so it has to
        /// be assigned before any of them is called.
        /// </summary>
        public static async Task MessageError(string message, string title = "ValvaRio")
        {
            var box = MessageBoxManager.GetMessageBoxStandard(title, message, ButtonEnum.Ok, Icon.Error);
            await box.ShowWindowDialogAsync(Program.fMain);
            return;
        }

        public static async Task MessageInformation(string message, string title = "ValvaRio")
        {
            var box = MessageBoxManager.GetMessageBoxStandard(title, message, ButtonEnum.Ok, Icon.Info);
            await box.ShowWindowDialogAsync(Program.fMain);
            return;
        }

        public static async Task<ButtonResult> MessageQuestion(string message, string title = "ValvaRio")
        {
            var box = MessageBoxManager.GetMessageBoxStandard(title, message, ButtonEnum.YesNo, Icon.Question);
            return await box.ShowWindowDialogAsync(Program.fMain);
        }

        public static async Task<ButtonResult> MessageQuestionCancel(string message, string title = "ValvaRio")
        {
            var box = MessageBoxManager.GetMessageBoxStandard(title, message, ButtonEnum.YesNoCancel, Icon.Question);
            return await box.ShowWindowDialogAsync(Program.fMain);
        }
    }
}
