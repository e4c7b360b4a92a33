/*
 * Contract for the toolbox palette: it looks up or clones items by internal name, returns all
 * toolboxes, reloads the toolbox list or the user blocks, and raises NeedUpdateToolbox when the
 * toolbox needs refreshing.
 */
using ToolboxDesigner.Core;
using System;
using System.Collections.ObjectModel;

namespace DiagramDesigner.Services
{
    public interface IPaletteService
    {

        ToolboxItemSettings CloneItemByInternalName(string internalName);
        ToolboxItemSettings GetItemByInternalName(string internalName);
        ObservableCollection<ToolboxSettings> GetAllToolBoxes();
        void UpdateToolboxList();
        void UpdateMyBlocks(string fileMyBlocks);
        event EventHandler NeedUpdateToolbox;
        /// <summary>
        /// Takes the settings by ref, so an implementation may replace the caller's reference and
        /// not only change the object.
        /// </summary>
        void CorrectToolbox(ref ToolboxItemSettings toolbox);
        void TranslateToolboxItemSettings(ref ToolboxItemSettings orignItem);
        bool EnableTranslate { get; set; }
        bool IsOriginalDisplayName(string displayName);

    }
}
