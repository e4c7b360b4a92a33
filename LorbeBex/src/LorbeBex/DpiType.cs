/*
 * Three DPI kinds, implicitly numbered 0, 1 and 2 in declared order.
 */
namespace LorbeBex
{
    public enum DpiType
    {
        Effective,
        Angular,
        Raw
    }
}
