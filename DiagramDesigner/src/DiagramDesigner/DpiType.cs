/*
 * Enumerates three kinds of DPI value: effective, angular and raw.
 */
namespace DiagramDesigner
{
    public enum DpiType
    {
        Effective,
        Angular,
        Raw
    }
}
