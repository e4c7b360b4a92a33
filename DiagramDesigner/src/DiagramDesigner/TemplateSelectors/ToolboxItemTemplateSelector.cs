/*
 * Picks a template by the ToolboxGridType of an item's parent toolbox settings and uses its
 * ToString name as the key into AvailableTemplates. Build and Match both fill a missing Parent by
 * looking it up by InternalName and store the result on the item, so later calls reuse it once
 * found.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Metadata;
using System;
using System.Collections.Generic;
using ToolboxDesigner.Core;

namespace DiagramDesigner.TemplateSelectors
{
    public class ToolboxItemTemplateSelector : IDataTemplate
    {
        [Content]
        public Dictionary<string, IDataTemplate> AvailableTemplates { get; } = new();

        public Control Build(object? param)
        {
            if (param is ToolboxItemSettings itemSettings)
            {
                // The resolved Parent is written back to the item, so whichever of Match or Build
                // runs first does the lookup.
                if (itemSettings.Parent == null)
                    itemSettings.Parent = App.MainModel.Toolbox.GetToolboxSettings(itemSettings.InternalName);
                
                if (itemSettings.Parent != null)
                {
                    string template = itemSettings.Parent.ToolboxGridType.ToString();
                    // Indexing directly throws KeyNotFoundException when no template has the enum
                    // name as its key, while Match checks this with ContainsKey.
                    return AvailableTemplates[template].Build(param);
                }
            }
            throw new ArgumentNullException(nameof(param));
        }

        public bool Match(object? data)
        {
            if (data is ToolboxItemSettings itemSettings)
            {
                if (itemSettings.Parent == null)
                    itemSettings.Parent = App.MainModel.Toolbox.GetToolboxSettings(itemSettings.InternalName);
                
                if (itemSettings.Parent != null)
                {
                    string template = itemSettings.Parent.ToolboxGridType.ToString();
                    return AvailableTemplates.ContainsKey(template);
                }
            }
            return false;
        }
    }
}
