/*
 * Clicks a web page element whose visible text matches UITextValue. It rewrites the block into a
 * CSS selector for the detected browser and hands it to a ClassClickUI, which searches and clicks
 * using the same block.
 */
using MainHelpers;
using System;
using System.Diagnostics;
using ProcessAgent.AutomationHelpers;

namespace ProcessAgent.ClassTools
{
	#region =========== ИНСТРУМЕНТ ДЛЯ КЛИКА ПО ТЕКСТУ В ИНТЕРНЕТЕ ===========
	/// <summary>
	/// Инструмент по клику в Интеренте по тексту CSS Text
	/// </summary>
	public class ClassClickOnTextInternet : ClassBase
    {
        #region ============ МЕТОДЫ ================

        // Выполнение блока
		internal override void Processed(BaseUIBlock block)
        {
			try
			{
				// Узнаем браузер
				InternalTypeEnum blockInternalType = App.helpers.IdentInternet(block);

				// When no specific browser is identified, Chrome is assumed.
				if (blockInternalType == InternalTypeEnum.Any)
					blockInternalType = InternalTypeEnum.Chrome;

				// TextOccurence is 1-based while the CSS index is 0-based: unset, zero or negative
				// values become index 0, and 3 becomes "2".
				int Occurence = block.TextOccurence.GetValueOrDefault();
                if (Occurence <= 0) Occurence = 1;
                Occurence -= 1;

				string uitextvalue = block.UITextValue;

                // Any existing selector is replaced; the new one matches any tag ("*") with the
                // given text at that index.
                block.Selector = new BlockSelector();
                block.Selector.Process = new BlockProcess();
                block.Selector.AddCSSElement(new BlockCSSElement
                {
                    CSS = "*",
                    Text = uitextvalue,
                    Index = Occurence.ToString()
                });

                // Only these four browser types set a process name; any other leaves Name unset.
                if (blockInternalType == InternalTypeEnum.Chrome)
                {
                    block.Selector.Process.Name = "Google Chrome";
                }
                if (blockInternalType == InternalTypeEnum.Opera)
                {
                    block.Selector.Process.Name = "Opera";
                }
                if (blockInternalType == InternalTypeEnum.Yandex)
                {
                    block.Selector.Process.Name = "Yandex";
                }
                if (blockInternalType == InternalTypeEnum.Firefox)
                {
                    block.Selector.Process.Name = "Firefox";
                }

                // A new ClassClickUI initialized from the current command performs the actual
                // search and action.
                ClassClickUI clickUI = new ClassClickUI();
                clickUI.Initialize(App.cData.ThisCommand);
                clickUI.Invoke(block);
            }
			catch (Exception ex)
			{
				block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
			}
        }
        #endregion

    }
    #endregion
}
