/*
 * Rectangle of doubles; Empty is all zeros, and IsEmpty flags zero or negative sizes.
 */
namespace SherpaAXUI;

public readonly record struct AutomationRect(double X, double Y, double Width, double Height)
{
    public static AutomationRect Empty { get; } = default;

    public bool IsEmpty => Width <= 0 || Height <= 0;
}
