/*
 * Width and height pair; IsEmpty is true when either is zero or negative.
 */
namespace SherpaAXUI;

public readonly record struct AutomationSize(double Width, double Height)
{
    public static AutomationSize Empty { get; } = default;

    public bool IsEmpty => Width <= 0 || Height <= 0;
}
