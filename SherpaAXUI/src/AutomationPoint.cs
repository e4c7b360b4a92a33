/*
 * Immutable pair of double coordinates with value equality, read by AutomationElement.Bounds.
 */
namespace SherpaAXUI;

public readonly record struct AutomationPoint(double X, double Y);
