using System;
using System.Drawing;
using MainHelpers;
using OCRModules;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using static MainHelpers.Paths;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Step that picks an item of a drop-down list found by computer vision: it clicks the combo
    /// box (Selector), reads the opened list above and below it by OCR and clicks the first item
    /// that matches SelectText (wildcards allowed).
    /// </summary>
    public class ClassComboBoxControlCV : ClassBase
    {
        /// <summary>How far above and below the combo box its opened list is looked for.</summary>
        private const int ListReach = 400;

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnComboBoxControlCV, OnToolsCancel, Helpers.ControlHighlightElement.HighlightType.Basic, FindElementEnum.None);
        }

        private void OnComboBoxControlCV(AutomationElement element)
        {
            CurrentSelectedElement = element;
            var block = new BaseUIBlock();
            block.ID = BlockID;
            block.InternalName = CurrentInternalName;
            block.InternalType = CurrentInternalType;
            block.Selector = CurrentSelectedElement.Selector;
            IsPanelGenerateNameType(ref block);
            OnToolsSuccess(block);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                block.Result = PSResult.Success();
                if (block.Selector.IsCV() == false)
                {
                    block.Result = PSResult.InternalError("Selector is not Computer Vision");
                    return;
                }

                if (App.IsDebugMode)
                    App.StopGlobalHook();

                AutomationElement combo;
                if (!App.helpers.WaitFindElement(block, FindElementEnum.IsForeground, out combo))
                    return;
                if (combo == null)
                {
                    block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                    return;
                }

                Rectangle comboRect = combo.BoundingRectangle;
                App.helpers.SimulateClick(combo.GetClickablePoint(ClickOffsetEnum.Center), "Left");
                System.Threading.Thread.Sleep(1000);

                // The list opens below the box, or above it near the bottom of the screen.
                Rectangle screen = global::Helpers.SystemInformation.VirtualScreen;
                int top = Math.Max(screen.Top, comboRect.Top - ListReach);
                int bottom = Math.Min(screen.Bottom, comboRect.Bottom + ListReach);
                Rectangle listRect = new Rectangle(comboRect.X, top, comboRect.Width, bottom - top);

                string ocrModule = App.helpers.ValidateOCRModule(block.ReplaceModule, "Tesseract");
                float scale = block.ReplaceScale ?? 1;
                if (scale <= 0)
                    scale = 1;
                string languages = App.helpers.ValidateOCRLanguages(block.ReplaceLanguages, "eng,rus");
                using ClassOCRBase ocr = ClassOCRBase.GetOCR(ocrModule, null, null, null, scale);
                ocr.Timeout = 30;
                ocr.Initialize();
                ocr.SetLanguages(languages);

                string tempfile = GetTempFile(".bmp");
                using (SkiaSharp.SKBitmap bitmap = App.helpers.CaptureScreen(listRect))
                    ImageExtensions.Save(bitmap, tempfile, 100);
                int retry = 3;
                while (ocr.ParseTsv(tempfile) == false)
                {
                    if (--retry <= 0)
                    {
                        block.Result = PSResult.InternalError("Text recognition error by the current module");
                        return;
                    }
                }

                ocr.Result.TrimItems();
                ocr.Result.SortItems(false, false, 2);
                foreach (var item in ocr.Result.Items)
                {
                    var rect = new Rectangle(listRect.X + (int)item.Rect.X, listRect.Y + (int)item.Rect.Y, (int)item.Rect.Width, (int)item.Rect.Height);
                    // the text shown in the closed box is not an item of the list
                    if (comboRect.Contains(ClassSystem.Center(rect)))
                        continue;
                    if (MainHelpers.ClassWildcard.IsMatch(item.Text, block.SelectText, true))
                    {
                        App.helpers.SimulateClick(ClassSystem.Center(rect), "Left");
                        return;
                    }
                }
                block.Result = PSResult.Error("The specified text was not found");
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
