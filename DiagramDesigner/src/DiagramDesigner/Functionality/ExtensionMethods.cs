/*
 * Copies toolbox item settings through an XML save-and-parse round trip.
 */
using ToolboxDesigner.Core;

namespace DiagramDesigner.Functionality
{
    public static class ExtensionMethods
    {
        public static ToolboxItemSettings DeepClone(this ToolboxItemSettings main)
        {
            ToolboxItemSettings newToolboxItem = ToolboxItemSettings.ParseXmlProcess(main.SaveXmlProcess());

            // The ref lets CorrectToolbox replace the copy; DeepCloneRaw skips this step and
            // returns the parsed copy directly.
            App.MainModel.Toolbox.paletteService.CorrectToolbox(ref newToolboxItem);

            return newToolboxItem;
        }

        public static ToolboxItemSettings DeepCloneRaw(this ToolboxItemSettings main)
        {
            return ToolboxItemSettings.ParseXmlProcess(main.SaveXmlProcess());
        }
    }
}
