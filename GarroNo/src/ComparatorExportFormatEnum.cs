namespace GarroNo
{
	/// <summary>
	///	Types of export formats for comparator.
	/// </summary>
	public enum ComparatorExportFormatEnum
	{
		/// <summary>
		///	XML
		/// </summary>
		CEF_Xml,

		/// <summary>
		///	JSON
		/// </summary>
		CEF_Json,

		/// <summary>
		///	Word Track Changes
		/// </summary>
		CEF_WordTrackChanges,
	}
}
