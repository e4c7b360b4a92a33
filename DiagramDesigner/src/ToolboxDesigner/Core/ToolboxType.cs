namespace ToolboxDesigner.Core
{
    /// <summary>
    /// How a toolbox group lays out its blocks: the key of the ToolboxView template used.
    /// </summary>
    public enum ToolboxType
    {
        Grid = 0,
        List = 1,
    }

    /// <summary>
    /// The side of its block a connector sits on (the block XML stores the name).
    /// </summary>
    public enum ConnectorOrientation
    {
        Top = 0,
        Bottom = 1,
        Right = 2,
        Left = 3,
        None = 4,
    }
}
