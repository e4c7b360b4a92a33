namespace DiagramDesigner.Functionality
{
    internal static class PathFinder
    {
    }
}
