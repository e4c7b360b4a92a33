using ProcessAgent.Automation;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Block that looks for the image ImageName inside the element its selector finds and answers
    /// where it is on the screen, without clicking.
    /// </summary>
    public class ClassFindImageControl : ClassClickImageControl
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                AutomationElement element = App.helpers.FindElement(block);
                if (element == null)
                {
                    block.Result = MainHelpers.PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector?.GetStringBadBlock());
                    return;
                }
                var rect = element.BoundingRectangle;
                block.Result = ClassFindImageScreen.FindImage(block, () => App.helpers.CaptureScreen(rect), rect.Location);
            }
            catch (System.Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
