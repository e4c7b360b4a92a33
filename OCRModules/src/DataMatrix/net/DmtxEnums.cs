namespace DataMatrix.net
{
	/// <summary>
	/// Value indicating if the data stream currently contains valid data.
	/// </summary>
	internal enum DmtxChannelStatus
	{
		DmtxChannelValid,
		DmtxChannelUnsupportedChar,
		DmtxChannelCannotUnlatch
	}
    /// <summary>
    /// Decoding direction, used for start and stop pixel pattern locations
    /// </summary>
    internal enum DmtxDirection
    {
        /// <summary>
        /// Single directions are separate bits, so the combined values below are their bitwise OR
        /// and can be tested with a mask.
        /// </summary>
        DmtxDirNone = 0x00,
        DmtxDirUp = (1 << 0),
        DmtxDirLeft = (1 << 1),
        DmtxDirDown = (1 << 2),
        DmtxDirRight = (1 << 3),
        DmtxDirHorizontal = (DmtxDirLeft | DmtxDirRight),
        DmtxDirVertical = (DmtxDirDown | DmtxDirUp),
        DmtxDirRightUp = (DmtxDirRight | DmtxDirUp),
        DmtxDirLeftDown = (DmtxDirLeft | DmtxDirDown)
    }
    /// <summary>
    /// Edge flags: used internally when decoding
    /// </summary>
    internal enum DmtxEdge
    {
        /// <summary>
        /// One bit per edge, so several edges can be combined in a single value.
        /// </summary>
        DmtxEdgeTop = (0x01 << 0),
        DmtxEdgeBottom = (0x01 << 1),
        DmtxEdgeLeft = (0x01 << 2),
        DmtxEdgeRight = (0x01 << 3)
    }
}
