/*
 * Holds a found block, its diagram and an ID string.
 */
namespace DiagramDesigner.Models
{
    internal class FindBlockItem
    {
        public ViewModels.ProjectFileItem outDiagram;
        public Functionality.DesignerItem outBlock;
        public string ID = "";
    }
}
