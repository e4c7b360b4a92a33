/*
 * Immutable record pairing an attribute name with its value, compared by value.
 */
namespace SherpaAXUI;

public sealed record AutomationAttribute(string Name, object Value);
