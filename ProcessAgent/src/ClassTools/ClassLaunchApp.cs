/*
 * Starts an external program from a stored path and command line and returns its process ID.
 * Capture cancels at once, so this tool records no element. CaptureSelector is a separate entry
 * point that starts window highlighting and stores the picked element and its selector, or clears
 * both on cancel. GenerateToolsSuccess wraps the path in double quotes and copies the launch
 * settings into a new block without a selector. Processed starts the process, waits until it is
 * idle if asked, and returns a ProcessID built from its PID.
 */
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using System.Diagnostics;

namespace ProcessAgent.ClassTools
{
    public class ClassLaunchApp : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Захватыывает селектор элемента
        /// </summary>
        public override void Capture()
        {
            base.Capture();
            OnToolsCancel();
        }

        /// <summary>
        /// Shows the select-window hint and highlights whole windows with IncludeFullPath, unlike
        /// Capture, which records nothing.
        /// </summary>
        internal void CaptureSelector()
        {
            App.ShowTextOverlay.Show(Properties.Resources.SelectWindow);
            cHighlightElement.Start(OnCaptureSelectorEnd, OnCaptureSelectorCancel, ControlHighlightElement.HighlightType.BasicWindow,
                AutomationHelpers.FindElementEnum.IncludeFullPath);
        }

        private void OnCaptureSelectorClose()
        {
        }

        private void OnCaptureSelectorCancel()
        {
            CurrentSelectedElement = null;
            CurrentBlockSelector = null;
            OnCaptureSelectorClose();
        }

        private void OnCaptureSelectorEnd( AutomationElement element)
        {
            CurrentSelectedElement = element;
            CurrentBlockSelector = element.Selector;
            OnCaptureSelectorClose();
        }

        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            BaseUIBlock block = new BaseUIBlock();
            block.ID = BlockID;
            block.InternalName = CurrentInternalName;
            block.Selector = null;

            // The quotes keep a path with spaces together as one file name.
            block.AppPath = "\"" + blockdata.AppPath + "\""; // запускаемая программа
            block.AppCommandLine = blockdata.AppCommandLine; // параметры командной строки
            block.AppWaitStart = blockdata.AppWaitStart; // ожидать полной загрузки;
            block.AppWaitStartTime = blockdata.AppWaitStartTime; // ожидать полной загрузки


            OnToolsSuccess(block);
        }

        /// <summary>
        /// Функция обработки блока
        /// </summary>
        /// <param name="block"></param>
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // результат с ProcessID =0
                block.Result = MainHelpers.PSResult.Success(MainHelpers.ProcessID.New());

                // Only an explicit true in AppWaitStart turns on waiting; a null AppWaitStartTime
                // becomes 0 seconds.
                bool IsWaitStart = block.AppWaitStart != null && block.AppWaitStart.Value == true ? true : false;
                int IsWaitStartTime = block.AppWaitStartTime ?? 0;

                // копируем значение в локальную переменную чтобы при каждом обращении к нему не лезть в struct
                string curAppPath = block.AppPath;

                // In waiting mode UseShellExecute is set to false explicitly; the other branch
                // leaves ProcessStartInfo at its defaults.
                if (IsWaitStart)
                {
                    // ожидать завершения запуска
                    var Process = System.Diagnostics.Process.Start(new ProcessStartInfo(curAppPath, block.AppCommandLine)
                    {
                        UseShellExecute = false
                    });

                    if (IsWaitStart)
                    {
                        try
                        {
                            // A positive AppWaitStartTime is seconds converted to milliseconds, so
                            // 10 waits up to 10000 ms; 0 waits with no time limit.
                            if (IsWaitStartTime > 0)
                                Process.WaitForInputIdle(IsWaitStartTime * 1000);
                            else
                                Process.WaitForInputIdle();
                        }
                        catch
                        {
                            // If WaitForInputIdle throws, for example for a process with no
                            // graphical interface, the thread sleeps half the wait time, rounded
                            // down by integer division: 7 seconds gives 3 * 1000 = 3000 ms, and 0
                            // or 1 gives no pause.
                            System.Threading.Thread.Sleep((IsWaitStartTime / 2) * 1000);
                        }
                    }
                    int PID = Process.Id;
                    block.Result = MainHelpers.PSResult.Success(MainHelpers.ProcessID.CreatePID(PID));
                }
                else
                {

                    // запустить приложение и получить его PID
                    var Process = System.Diagnostics.Process.Start(new ProcessStartInfo(curAppPath, block.AppCommandLine));
                    // Without waiting, the PID is read straight after the process starts.
                    block.Result = MainHelpers.PSResult.Success(MainHelpers.ProcessID.CreatePID(Process.Id));
                }
            }
            catch (System.Exception ex)
            {
                // Any launch failure, such as a missing file, replaces the initial empty ProcessID
                // result with an internal block error.
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
