namespace DiagramDesigner.Functionality
{
    public class SelectionService
    {
    }
}
