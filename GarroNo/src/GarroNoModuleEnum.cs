/*
 * Engine module identifiers, numbered 0 to 11 in declared order.
 */
namespace GarroNo
{
	public enum GarroNoModuleEnum
	{
		CREM_ImageSupport,
		CREM_Export,
		CREM_Recognizer,
		CREM_RecognizerHP,
		CREM_PDF,
		CREM_GarroNoProcessor,
		CREM_ChineseTraditionalPatterns,
		CREM_ChineseSimplifiedPatterns,
		CREM_JapanesePatterns,
		CREM_KoreanPatterns,
		CREM_EuropeanPatterns,
		CREM_LayoutAnalyzer,
		/// <summary>
		/// CREM_Image and CREM_OCR are aliases sharing the values of CREM_ImageSupport (0) and
		/// CREM_Recognizer (2).
		/// </summary>
		CREM_Image = CREM_ImageSupport,
		CREM_OCR = CREM_Recognizer
	}
}
