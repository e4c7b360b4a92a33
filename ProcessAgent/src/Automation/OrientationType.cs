/*
 * Layout orientations, with zero meaning none, then horizontal and vertical values.
 */
using System.Diagnostics.CodeAnalysis;

namespace ProcessAgent.Automation
{
    public enum OrientationType
    {
        OrientationType_None = 0,

        OrientationType_Horizontal = 1,

        OrientationType_Vertical = 2
    }
}
