using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input.Platform;
using Avalonia.Media.Imaging;
using Avalonia.VisualTree;

namespace DiagramDesigner
{
    public class Clipboard
    {
        /// <summary>
        /// Returns null when there is no desktop main window, no single-view root TopLevel and no
        /// Designer main window, for example before the main window exists.
        /// </summary>
        public static IClipboard Get()
        {

            if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime classic)
            {
                if (classic.MainWindow is not null)
                    return classic.MainWindow.Clipboard;
            }
            if (Application.Current?.ApplicationLifetime is ISingleViewApplicationLifetime singleViewPlatform)
            {
                if (singleViewPlatform.MainView is not null && TopLevel.GetTopLevel(singleViewPlatform.MainView) is TopLevel topLevel)
                    return topLevel.Clipboard;
            }
            // without an application lifetime (the Designer hosted by another application): the
            // clipboard of its main window
            return App.ThisMainWindow?.Clipboard;
        }
        internal static async Task SetTextAsync(string v)
        {
            // Get() may return null, and this code does not check for it before use.
            IClipboard cp = Get();
            // The clipboard is cleared before the new text is set, so earlier content in other
            // formats does not remain beside the text.
            await cp.ClearAsync();
            await cp.SetTextAsync(v);
        }
    }
}
