/*
 * Picks an Avalonia data template for a ToolboxItemSettings item by turning it into a string key
 * and looking that key up in AvailableTemplates. Build and Match compute the key the same way, so
 * when Match returns true, Build finds a template for the same item. The two container names take
 * precedence over ImageType.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Metadata;
using DiagramDesigner.Models;
using System;
using System.Collections.Generic;
using ToolboxDesigner.Core;

namespace DiagramDesigner.TemplateSelectors
{
    public class BlockTemplateSelector : IDataTemplate
    {
        /// <summary>
        /// With the Content attribute, child templates declared in markup go straight into this
        /// dictionary, and their keys must equal the strings produced below.
        /// </summary>
        [Content]
        public Dictionary<string, IDataTemplate> AvailableTemplates { get; } = new();

        public Control Build(object? param)
        {
            if (param is ToolboxItemSettings itemSettings)
            {
                string template = "NoImageTemplate";

                // CollapseContainer and TryCatchContainer share the CollapseStyleBlock key
                // whatever their ImageType, so a TryCatchContainer with LeftImage still gets
                // CollapseStyleBlock.
                if (itemSettings.InternalName == "CollapseContainer")
                    template = "CollapseStyleBlock";
                else if (itemSettings.InternalName == "TryCatchContainer")
                    template = "CollapseStyleBlock";
                else
                {
                    // Any ImageType outside the listed values falls back to NoImageBlock, the same
                    // as NoImage.
                    template = itemSettings.ImageType switch
                    {
                        ImageBlockType.LeftImage => "LeftImageBlock",
                        ImageBlockType.TopImage => "TopImageBlock",
                        ImageBlockType.OnlyImage => "OnlyImageBlock",
                        ImageBlockType.TopImageDock => "TopImageDockBlock",
                        ImageBlockType.TopImageDockSmall => "TopImageDockSmallBlock",
                        ImageBlockType.NoImage => "NoImageBlock",
                        _ => "NoImageBlock"
                    };
                }

                if (AvailableTemplates.ContainsKey(template))
                    return AvailableTemplates[template].Build(param);
            }
            // Reached both when param is not a ToolboxItemSettings and when no template is
            // registered under the computed key.
            throw new ArgumentNullException(nameof(param));
        }

        public bool Match(object? data)
        {
            if (data is ToolboxItemSettings itemSettings)
            {
                string template = "NoImageTemplate";

                if (itemSettings.InternalName == "CollapseContainer")
                    template = "CollapseStyleBlock";
                else if (itemSettings.InternalName == "TryCatchContainer")
                    template = "CollapseStyleBlock";
                else
                {
                    template = itemSettings.ImageType switch
                    {
                        ImageBlockType.LeftImage => "LeftImageBlock",
                        ImageBlockType.TopImage => "TopImageBlock",
                        ImageBlockType.OnlyImage => "OnlyImageBlock",
                        ImageBlockType.TopImageDock => "TopImageDockBlock",
                        ImageBlockType.TopImageDockSmall => "TopImageDockSmallBlock",
                        ImageBlockType.NoImage => "NoImageBlock",
                        _ => "NoImageBlock"
                    };
                }

                // The key rules above mirror those in Build, so any change has to be made in both
                // places.
                return AvailableTemplates.ContainsKey(template);
            }
            return false;
        }
    }
}
