/*
 * Property catalog categories with fixed values from 0 to 3, each carrying a Description text.
 */
using System.ComponentModel;

namespace EditMyBlocks
{
    public enum CatalogNameEnum
    {
        [Description("Main properties")]
        MainProperties = 0,

        [Description("Custom properties")]
        CustomProperties = 1,

        [Description("Output")]
        Output = 2,

        [Description("Required")]
        Required = 3,
    }
}
