/*
 * A two-state result where Error is 0, so an unassigned default value reads as Error.
 */
namespace LorbeBex
{
    public enum StatusEnum
    {
        Error = 0,

        OK = 1
    }

}
