namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Block that looks for the image ImageName inside the image file FileName and answers where it
    /// is in that picture.
    /// </summary>
    public class ClassFindImageFiles : ClassClickImageScreen
    {
        internal override void Processed(BaseUIBlock block)
        {
            block.Result = ClassFindImageScreen.FindImage(block, () => App.helpers.LoadImage(block.FileName), System.Drawing.Point.Empty);
        }
    }
}
