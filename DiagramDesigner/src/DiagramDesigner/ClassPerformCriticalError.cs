/*
 * Recognizes known fatal error texts in a log message and replaces the message with a red LogItem
 * that carries a localized explanation and a clickable help link. Verify returns the replacement
 * when TryVerify matches and the original item otherwise, so callers can pass every log item
 * through it.
 */
using Avalonia.Media;
using DiagramDesigner.Models;
using Languages.Properties;
using System;
using System.Linq;

namespace DiagramDesigner
{
    public class ClassPerformCriticalError
    {


        internal static LogItem Verify(LogItem log)
        {
            try
            {
                LogItem newlog;
                // Any exception, such as a null log, leaves the original item as the result.
                if (TryVerify(log.Text, out newlog))
                    return newlog;
            }
            catch { }
            return log;
        }

        /// <summary>
        /// Returns false with logItem null for empty or null text; the first matching branch wins.
        /// </summary>
        internal static bool TryVerify(string textstatus, out LogItem logItem)
        {
            logItem = null;
            try
            {
                if (textstatus.Length == 0)
                    return false;

                var text = textstatus.ToLower().Trim();
                // These four fragments, in English and Russian, are matched against the
                // lower-cased, trimmed text, and all map to the WrongPowerShellVersion message.
                if (text.Contains("invoke this function because the current") ||
                    text.Contains("удается вызвать указанную функцию, так как текущим узлом") ||
                    text.Contains("command that prompts the user failed because the host program or") || text.Contains("удалось выполнить команду, выдающую приглашение пользователю, так как основная программа"))
                {
                    logItem = new LogItem();
                    logItem.ForegroundColor = Colors.Red;
                    logItem.MessageBlock = Resources.ClickLink;
                    logItem.Text = Resources.WrongPowerShellVersion;
                    // MessageBlockCommand is the "Url|||" prefix followed by the address to open
                    // when the link is clicked.
                    logItem.MessageBlockCommand = "Url|||https://docs.microsoft.com/ru-ru/powershell/scripting/windows-powershell/wmf/setup/install-configure?view=powershell-7.1";
                    return true;
                }

                // The marker constants are matched case-sensitively against the original text, not
                // the lowered copy; App.cErrorConst.Processed then turns the text into what is
                // shown.
                if (textstatus.Contains("ERRORCONST_JAVAACCESSBRIDGEERROR"))
                {
                    textstatus = App.cErrorConst.Processed(textstatus);
                    logItem = new LogItem();
                    logItem.ForegroundColor = Colors.Red;
                    logItem.MessageBlock = Resources.ClickLink;
                    logItem.Text = textstatus;
                    logItem.MessageBlockCommand = "Url|||https://www.oracle.com/ru/java/technologies/javase-jre8-downloads.html";
                    return true;
                }

                // Reached only when the previous marker is absent, because that branch returns
                // first.
                if (textstatus.Contains("ERRORCONST_JAVAACCESSBRIDGEDISABLED"))
                {
                    textstatus = App.cErrorConst.Processed(textstatus);
                    logItem = new LogItem();
                    logItem.ForegroundColor = Colors.Red;
                    logItem.MessageBlock = Resources.ClickLink;
                    logItem.Text = textstatus;
                    logItem.MessageBlockCommand = "Url|||https://docs.oracle.com/javase/7/docs/technotes/guides/access/enable_and_test.html";
                    return true;
                }
            }
            catch { }
            return false;
        }
    }
}
