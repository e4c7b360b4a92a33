/*
 * Records and replays a click on on-screen text that OCR finds inside a UI element or a process
 * window. For recording, Capture starts the element picker. OnScreenCapture then screenshots the
 * picked element and awaits an OCR settings dialog, and GenerateToolsSuccess turns the dialog's
 * choices into a Click block for OnToolsSuccess. At run time Processed locates the area by
 * selector or by process window. It then screenshots and recognizes that area again and again
 * until the target text is found or the wait time runs out, and finally hovers or clicks at the
 * text.
 */
using System;
using System.Drawing;
using ToolDialogs;
using MyShapes;
using MainHelpers;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using ProcessAgent.Properties;
using ProcessAgent.AutomationHelpers;
using System.Diagnostics;
using System.Threading;
using OCRModules;
using SkiaSharp;

namespace ProcessAgent.ClassTools
{
	public class ClassClickOCRTextControl : ClassBase, IClassEmpty
    {
		public override void Dispose()
        {
            base.Dispose();
		}

        // Произвести захват элемента
		public override void Capture()
		{
			base.Capture();
			// The desktop stands as the current element until the user picks one; OnScreenCapture
			// then replaces it.
			CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
			App.ShowTextOverlay.Show(Resources.HighlightCtrl);
			// The highlighter hands the picked element to OnScreenCapture, or calls OnToolsCancel
			// when the pick is abandoned.
			cHighlightElement.Start(OnScreenCapture,
				OnToolsCancel, ControlHighlightElement.HighlightType.Basic, FindElementEnum.None);
		}

		// Выбран элемент на рабочем столе
		private async void OnScreenCapture(AutomationElement element)
		{
			CurrentSelectedElement = element;
			Rectangle elementRect = CurrentSelectedElement.BoundingRectangle;
			// The screenshot covers only the picked element's bounding rectangle. It is disposed
			// when the using block ends, which is after the awaited dialog has returned.
			using (var ClipImage = App.helpers.CaptureScreen(elementRect))
			{
				cThumbImage.Capture((MyPoint)ClassSystem.Center(elementRect));

                WindowResult result = await ToolDialogs.Program.ShowWindowOCRClickText(
                    this, ClipImage, elementRect);

                if (result.dr == DialogResult.OK)
                {
                    // Only the OCR fields are filled here; GenerateToolsSuccess copies them into a
                    // fresh block and adds ID, name, selector and action.
                    BaseUIBlock blockdata = new BaseUIBlock();
                    blockdata.OCRTextLanguages = result.Languages;
                    blockdata.OCRTextModule = result.Module;
                    blockdata.OCRTextFindText = result.FindText;
                    blockdata.OCRTextFindPercent = result.FindTextPercent;
                    blockdata.OCRTextOccurence = result.Occurence;
                    blockdata.OCRTextPointX = result.OffsetX;
                    blockdata.OCRTextPointY = result.OffsetY;
                    blockdata.OCRTextScale = result.OCRScale;

                    // Success
                    GenerateToolsSuccess(blockdata);
                }
                else
                {
                    // Cancel
                    OnToolsCancel();
                }
            }
		}

		#region ==================================================== ИНТЕРФЕЙНЫЕ ФУНКЦИИ =========

        // Успешный вызов
        private void GenerateToolsSuccess(BaseUIBlock blockdata)
		{
			BaseUIBlock block = new BaseUIBlock();
			block.ID = BlockID;
			block.InternalName = CurrentInternalName;
			// The selector comes from the element stored in OnScreenCapture, so this must run
			// after that assignment.
			block.Selector = CurrentSelectedElement.Selector;
            // Properties
			block.Action = Actions.Click.ToString();

            block.OCRTextLanguages = blockdata.OCRTextLanguages;
            block.OCRTextModule = blockdata.OCRTextModule;
            // The search text is stored wrapped in double quotes, e.g. OK becomes "OK"; Processed
            // passes OCRTextFindText to FindText as stored.
            block.OCRTextFindText = "\"" + blockdata.OCRTextFindText + "\"";
            block.OCRTextFindPercent = blockdata.OCRTextFindPercent;
            block.OCRTextOccurence = blockdata.OCRTextOccurence;
            block.OCRTextPointX = blockdata.OCRTextPointX;
            block.OCRTextPointY = blockdata.OCRTextPointY;
            block.OCRTextScale = blockdata.OCRTextScale;
			OnToolsSuccess(block);
		}
		#endregion

		#region ==================================================== ФУНКЦИИ БИЗНЕС ЛОГИКИ =======

        // Выполнение блока
		internal override void Processed(BaseUIBlock block)
        {
			try
			{
				FindElementEnum findEnum = FindElementEnum.None;

				// A null AutoScroll keeps scrolling enabled; only an explicit false adds
				// IgnoreScroll.
				if (block.AutoScroll != null)
				{
					if (block.AutoScroll == false)
						findEnum |= FindElementEnum.IgnoreScroll;
				}

                // Задержка при ошибке, перед следующей повторной попыткой
                int waitTime = 1;
                // The OCR retry window in seconds is 1 by default and is replaced only by a
                // positive WaitTime, so zero or negative values keep 1.
                if (block.WaitTime.HasValue)
                {
                    if (block.WaitTime.Value > 0)
                        waitTime = block.WaitTime.Value;
                }
                if (waitTime < 0)
                    waitTime = 1;
                // The stopwatch starts before the element search, so time spent waiting for the
                // element also counts against waitTime.
                var sw = Stopwatch.StartNew();

                AutomationElement element = null;
                Rectangle controlRect = Rectangle.Empty;
                // With a selector, the OCR area is the found element's rectangle. Without one it
                // is the process window rectangle from GetProcessWindowRect, which receives the
                // block by ref.
                if (block.Selector.IsNotEmpty())
                {
                    // Есть селектор
                    // 1. Задержка больше 0 - инициализация окна, ожидание доступности
                    if (!App.helpers.WaitFindElement(block, findEnum, out element))
                        return;

                    // A null element after a successful wait still ends the block with
                    // ELEMENTNOTFOUND, naming the selector part from GetStringBadBlock.
                    if (element == null)
                    {
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                        return;
                    }

                    controlRect = element.BoundingRectangle;
                    // Focus failures are swallowed, so an element that cannot take focus is still
                    // scanned and clicked.
                    try
                    {
                        // Устанавливаем фокус на элемент
                        element.Focus();
                    }
                    catch { }
                }
                else
                {
                    // Нет селектора
                    controlRect = GetProcessWindowRect(ref block);
                }
                var rect = Rectangle.Empty;
                // Each pass takes a fresh screenshot and creates a fresh OCR engine, both disposed
                // at the end of the pass. The loop is left only by break on a match or by return
                // after the timeout.
                while (true)
                {
                    // Захватываем изображение
                    using (var imageCaptureOCR = App.helpers.CaptureScreen(controlRect))
                    {
                        // Распознаем текст
                        // Получаем интерфейс OCR
                        using (var OCR = ClassOCRBase.GetOCR((block.OCRTextModule),
                            block.OCRTextSplitMethod, block.OCRTextInsertSymbol, block.OCRTextCountSymbols,
                            block.OCRTextScale, null))
                        {
                            OCR.Initialize();
                            OCR.SetLanguages(block.OCRTextLanguages);

                            // The text is searched only when ParseTsv succeeds; a failed parse
                            // falls through to the timeout check like a miss. Occurrence and match
                            // percent default to 0 when unset.
                            if (OCR.ParseTsv(imageCaptureOCR))
                            {
                                // находим блок по тексту
                                rect = OCR.Result.FindText(
                                        block.OCRTextFindText, block.OCRTextOccurence.GetValueOrDefault(),
                                        block.OCRTextFindPercent.GetValueOrDefault());

                                if (!rect.IsEmpty)
                                {
                                    // Успешно найден
                                    break;
                                }
                            }

                            // Проверяем таймер
                            if (sw.Elapsed.TotalSeconds > waitTime)
                            {
                                // Время ожидания исчерпано.
                                block.Result = PSResult.Error(
                                    "ERRORCONST_NOTFOUNDTEXT: " + OCR.Result?.ErrorValue);

                                // The last OCR result text and the screenshot go to the process
                                // log, so a miss can be examined later.
                                App.cLog.WriteProcessLog((OCR.Result)?.ToString(), BlockID, "ocr");
                                App.cLog.WriteProcessLog(imageCaptureOCR, BlockID, "bmp");
                                return;
                            }

                            // Ждем секунду
                            Thread.Sleep(1000);
                        }
                    }
                }


                if (!rect.IsEmpty)
				{
					// ТЕКСТ УСПЕШНО НАЙДЕН В БЛОКЕ С КООРДИНАТАМИ rect

                    // Данные клика
                    int pointX = controlRect.X + rect.X + _int(block.OCRTextPointX);
                    int pointY = controlRect.Y + rect.Y + _int(block.OCRTextPointY);

                    // Точка клика
                    Point clickPoint = new Point(pointX, pointY);

                    // Перемещаем курсор в точку ввода
                    App.helpers.SimulateMove(clickPoint, block);

                    // Action "Over" only hovers: the cursor is placed at the point and held for
                    // OverTime seconds when that is positive. Any other action clicks.
                    if (block.Action == "Over")
                    {
                        // Перемещаем курсор мыши
                        App.helpers.CursorPosition = clickPoint;
                        if (block.OverTime != null)
                        {
                            int sec = (int)block.OverTime;
                            if (sec > 0)
                                Thread.Sleep(sec * 1000);
                        }
                    }
                    else
                    {
                        // Клик по элементу
                        App.helpers.SimulateClick(clickPoint, block);
                    }

                    // Успех
                    block.Result = PSResult.Success();
				}
				else
				{
					// Текст не найден
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDTEXT");
                }
			}
			catch (Exception ex)
			{
				// Any exception, including one from capture or the OCR engine, becomes an
				// INTERNALBLOCKERROR result carrying the exception message.
				block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
			}
        }

        /// <summary>
        /// Turns a missing offset into 0.
        /// </summary>
        private int _int(int? val)
        {
            if (!val.HasValue)
                return 0;
            return val.Value;
        }

		public void CaptureCVCancel()
		{
			
		}

		public void CaptureCVSuccess(string captureCVData, MyPoint offsetCaptureCV, SKBitmap imageCaptureCV)
		{
			
		}
		#endregion

	}
    
}
