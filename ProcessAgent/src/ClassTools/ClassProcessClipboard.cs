/*
 * Copies text from a UI element to the clipboard or pastes clipboard text into it. At design time
 * the user picks an element, and a non-empty CommandString becomes the block's ClipboardType;
 * otherwise the tool cancels. At run time Processed finds the element. ClipboardCopy or
 * ClipboardPaste then reaches the clipboard through a temporary Avalonia window on the UI thread.
 * They start the Avalonia application first if none exists.
 */
using Avalonia.Controls;
using Avalonia.Input.Platform;
using Avalonia.Threading;

using MainHelpers;

using ProcessAgent.Automation;

using System;
using System.ServiceModel;
using System.Timers;


using Timer = System.Timers.Timer;

namespace ProcessAgent.ClassTools
{
    public class ClassProcessClipboard : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnProcessClipboard, OnToolsCancel, Helpers.ControlHighlightElement.HighlightType.Basic);
        }

        private void OnProcessClipboard(AutomationElement element)
        {
            CurrentSelectedElement = element;
            // Any non-empty CommandString is accepted here; Processed later acts only on "copy" or
            // "paste".
            if (CommandString != null &&
                CommandString.Length > 0)
            {
                BaseUIBlock blockdata = new BaseUIBlock();
                blockdata.ClipboardType = CommandString;
                GenerateToolsSuccess(blockdata);
            }
            else OnToolsCancel();
        }

        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            if (CurrentSelectedElement == null) CurrentSelectedElement = App.cWork.UIAutomation.FromPoint(App.helpers.GetCursor(), AutomationHelpers.FindElementEnum.None);
            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }
            BaseUIBlock newdata = new BaseUIBlock();
            newdata.ID = BlockID;
            newdata.InternalName = CurrentInternalName;
            newdata.InternalType = CurrentInternalType;
            newdata.Selector = CurrentSelectedElement.Selector;
            newdata.ClipboardType = blockdata.ClipboardType;
            IsPanelGenerateNameType(ref newdata);
            OnToolsSuccess(newdata);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // An empty selector returns without setting a result.
                if (block.Selector.IsEmpty()) return;
                // получить сдвиг окна в случае активации процесса
                if (block.ProcessID.IsFilled)
                    GetProcessWindowRect(ref block);
                // поиск элемента интерфейса
                var element = App.helpers.FindElement(block, AutomationHelpers.FindElementEnum.None);
                if (element != null)
                {
                    // The type is compared in lower case, so "Copy" and "COPY" both copy; any
                    // other value does nothing, and the block still gets Success.
                    if (block.ClipboardType.ToLower() == "copy") ClipboardCopy(element, block.UITextType);
                    else if (block.ClipboardType.ToLower() == "paste") ClipboardPaste(element, block.UITextType);
                    block.Result = PSResult.Success();
                }
                else block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
            }
            catch (Exception ex) { block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message); }
        }

        /// <summary>
        /// The agent's Avalonia UI (ToolDialogs) runs in selector mode only; a robot's run starts it
        /// here, its loop on a background thread, for the clipboard it gives.
        /// </summary>
        private static void StartUI()
        {
            // Initialization runs on a background thread, so that thread does not keep the process
            // alive; its errors are only logged.
            if (Avalonia.Application.Current == null)
                new Thread(() => { try { ToolDialogs.Program.AvaloniaInitialize(); } catch (Exception ex) { App.cLog.WriteProcessLog(ex.Message); } }) { IsBackground = true }.Start();
            // Waits up to 10000 ms for Application.Current to appear and throws otherwise.
            if (!SpinWait.SpinUntil(() => Avalonia.Application.Current != null, 10000))
                throw new InvalidOperationException("the clipboard's UI did not start");
        }

        private void ClipboardCopy(AutomationElement element, string type)
        {
            // The text is read from the element, by the given UITextType, before the UI is
            // started.
            var value = element.GetText(type);
            // the clipboard of the agent's Avalonia UI (ToolDialogs), through a window made for it
            StartUI();
            // Wait blocks the caller until the text is set; exceptions here, including a StartUI
            // timeout, reach Processed and become an internal error.
            Dispatcher.UIThread.InvokeAsync(async () => { var window = new Window(); await window.Clipboard.SetTextAsync(value); window.Close(); }).Wait();
        }

        private void ClipboardPaste(AutomationElement element, string type)
        {
            // Any exception here, including a StartUI timeout, is swallowed, so the block still
            // reports success.
            try
            {
                StartUI();
                // Result blocks until the UI thread has read the clipboard and closed the window.
                var value = Dispatcher.UIThread.InvokeAsync(async () => { var window = new Window(); var text = await window.Clipboard.TryGetTextAsync(); window.Close(); return text; }).Result;
                element.SetText(value, type);
            }
            catch { }
        }
    }
}
