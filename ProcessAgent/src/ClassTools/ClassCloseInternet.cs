/*
 * Closes browser tabs or whole browsers. The block's InternalType string picks the browser. With
 * FullClose, all of that browser's tabs are closed and its process is killed; otherwise only the
 * tabs of the block's own internet process are closed.
 */
using MainHelpers;
using System;
using ProcessAgent.AutomationHelpers;

namespace ProcessAgent.ClassTools
{
    public class ClassCloseInternet : ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // Names other than these four leave Any, and a full close then does nothing.
                InternalTypeEnum cType = InternalTypeEnum.Any;

                if (block.InternalType == "Chrome")
                    cType = InternalTypeEnum.Chrome;
                if (block.InternalType == "Opera")
                    cType = InternalTypeEnum.Opera;
                if (block.InternalType == "Yandex")
                    cType = InternalTypeEnum.Yandex;
				if (block.InternalType == "Firefox")
					cType = InternalTypeEnum.Firefox;

				// A null FullClose counts as false.
				bool fullClose = false;
				if (block.FullClose != null)
					fullClose = block.FullClose.Value;

				// Закрываем все указанные броузеры на рабочем столе
				if (fullClose && cType == InternalTypeEnum.Chrome)
                {
                    // Tabs are closed through automation first; the process is killed after.
                    App.cWork.UIAutomation.CloseAllInternetTabs(cType);
                    ClassSystem.KillProcess("Google Chrome", true);
                }

                if (fullClose && cType == InternalTypeEnum.Opera)
                {
                    App.cWork.UIAutomation.CloseAllInternetTabs(cType);
                    ClassSystem.KillProcess("Opera", true);
                }

                if (fullClose && cType == InternalTypeEnum.Yandex)
                {
                    App.cWork.UIAutomation.CloseAllInternetTabs(cType);
                    ClassSystem.KillProcess("Yandex", true);
                }

				if (fullClose && cType == InternalTypeEnum.Firefox)
				{
					App.cWork.UIAutomation.CloseAllInternetTabs(cType);
					ClassSystem.KillProcess("Firefox", true);
				}

				// Without a full close, only the tabs in ProcessID.TabInfo are closed, and only
				// when ProcessID is an internet process.
				if (!fullClose && block.ProcessID.IsInternet)
				{
					App.cWork.UIAutomation.CloseInternetTabs(block.ProcessID.TabInfo);
				}
			}
			catch (Exception ex)
            {
                // On success no result is set here; an exception becomes an INTERNALBLOCKERROR
                // result.
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
