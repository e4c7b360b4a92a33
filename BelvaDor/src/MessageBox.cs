/*
 * Extension methods that show a modal message box over the given window, titled with the
 * application name and centered on screen. Error and information boxes have a single OK button;
 * the question box offers Yes and No and returns the button clicked.
 */
using Avalonia.Controls;
using MsBox.Avalonia.Enums;
using MsBox.Avalonia.ViewModels.Commands;
using System;
using System.Threading.Tasks;

namespace BelvaDor {
    public static class MessageBox {
        public static async Task MessageError (this Window window, string message) {
            await MsBox.Avalonia.MessageBoxManager
                .GetMessageBoxStandard ("BelvaDor", message, ButtonEnum.Ok, Icon.Error, windowStartupLocation: WindowStartupLocation.CenterScreen)
                .ShowWindowDialogAsync (window);
        }

        public static async Task MessageInformation (this Window window, string message) {
            await MsBox.Avalonia.MessageBoxManager
                .GetMessageBoxStandard ("BelvaDor", message, ButtonEnum.Ok, Icon.Info, windowStartupLocation: WindowStartupLocation.CenterScreen)
                .ShowWindowDialogAsync (window);
        }

        public static async Task<ButtonResult> MessageQuestion (this Window window, string message) {
            var result  = await MsBox.Avalonia.MessageBoxManager
                .GetMessageBoxStandard ("BelvaDor", message, ButtonEnum.YesNo, Icon.Question, windowStartupLocation: WindowStartupLocation.CenterScreen)
                .ShowWindowDialogAsync(window);
            // Callers compare this result with ButtonResult.Yes or ButtonResult.No.
            return result;
        }
    }
}
