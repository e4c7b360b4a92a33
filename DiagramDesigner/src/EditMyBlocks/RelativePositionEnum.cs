namespace EditMyBlocks
{
    /// <summary>
    /// Place of a connector on its block, stored in the block XML as "x,y" fractions
    /// (see ClassConnector.ToRelativePositionEnum).
    /// </summary>
    public enum RelativePositionEnum
    {
        LeftTop = 0,
        CenterTop = 1,
        RightTop = 2,
        LeftMiddle = 3,
        RightMiddle = 4,
        LeftBottom = 5,
        CenterBottom = 6,
        RightBottom = 7,
    }
}
