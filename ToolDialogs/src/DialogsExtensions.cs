/*
 * Text line-ending cleanup and a short pump of the Avalonia UI dispatcher that the blocking dialog
 * loops rely on.
 */
using Avalonia.Threading;
namespace ToolDialogs
{
    public static class DialogsExtensions
    {
        /// <summary>
        /// Every \r becomes \n and runs collapse, so "a\r\n\r\nb" turns into "a" and "b" joined by
        /// one Environment.NewLine; blank lines are lost.
        /// </summary>
        public static string CorrectNewLineRN(this string content)
        {
            content = content.Replace("\r", "\n");
            while (content.Contains("\n\n"))
            {
                content = content.Replace("\n\n", "\n");
            }
            content = content.Replace("\n", Environment.NewLine);
            return content;
        }
        /// <summary>
        /// Runs the dispatcher loop until the one-shot timer cancels the token about 10 ms later.
        /// </summary>
        public static void DoEvents()
        {
            using var cancellationTokenSource = new CancellationTokenSource();
            DispatcherTimer.RunOnce(() => { cancellationTokenSource.Cancel(); }, TimeSpan.FromMilliseconds(10));
            Dispatcher.UIThread.MainLoop(cancellationTokenSource.Token);
        }
    }
}
