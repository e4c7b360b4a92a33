namespace GarroNo
{
	using System;

	/// <summary>
	///	Flags for skew correction modes.
	/// </summary>
	[Flags]
	public enum CorrectSkewModeEnum
	{
		/// <summary>
		/// Correct skew in areas with black squares or lines in horizontal symmetric relationship.
		/// </summary>
		CSM_CorrectSkewByBlackSquaresHorizontally = 0x0001,

		/// <summary>
		/// Correct skew in areas with black squares or lines in vertical symmetric relationship.
		/// </summary>
		CSM_CorrectSkewByBlackSquaresVertically = 0x0002,

		/// <summary>
		/// Correct skew in areas with black horizontal lines.
		/// </summary>
		CSM_CorrectSkewByHorizontalLines = 0x0004,

		/// <summary>
		/// Correct skew in areas with black vertical lines.
		/// </summary>
		CSM_CorrectSkewByVerticalLines = 0x0008,

		/// <summary>
		/// Correct skew in areas with horizontal text.
		/// </summary>
		CSM_CorrectSkewByHorizontalText = 0x0010,

		/// <summary>
		/// Correct skew in areas with vertical text.
		/// </summary>
		CSM_CorrectSkewByVerticalText = 0x0020,
	}
}
