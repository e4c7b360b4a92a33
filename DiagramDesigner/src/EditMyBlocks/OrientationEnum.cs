/*
 * Four sides plus None, numbered 0 to 4 in the order top, bottom, right, left, none, each carrying
 * a Description text.
 */
using System.ComponentModel;

namespace EditMyBlocks
{
    public enum OrientationEnum
    {
        [Description("Top")]
        Top = 0,
    
        [Description("Bottom")]
        Bottom = 1,

        [Description("Right")]
        Right = 2,

        [Description("Left")]
        Left = 3,

        [Description("None")]
        None = 4,
    }
}
