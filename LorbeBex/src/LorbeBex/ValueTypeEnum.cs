/*
 * Tags a value's primitive kind with explicit, stable codes 0 through 4.
 */
namespace LorbeBex
{
    public enum ValueTypeEnum
    {
        Byte = 0,

        Int16 = 1,

        Int32 = 2,

        Float = 3,

        Char = 4,
    };
}
