namespace ProcessAgent
{
    /// <summary>What a click block does with the element; blocks carry the name as their Action.</summary>
    public enum Actions
    {
        Click,
        DoubleClick,
        RightClick,
        Over,
        Wheel,
        Vertical,
        Horizontal,
        Expand,
        Collapse,
    }
}
