namespace GarroNo
{
	using System;

	/// <summary>
	///	Type of codepage.
	/// </summary>
	public enum CodePageEnum
	{
		/// <summary>
		/// Code page is not set;
		/// </summary>
		CP_Null = 0,	

		/// <summary>
		/// A to z and some symbols for western-european languages
		/// </summary>
		CP_Latin = 1252,

		/// <summary>
		///  A to z and cyrillic symbols
		/// </summary>
		CP_Cyrillic = 1251,

		/// <summary>
		///  A to z and some symbols for eastern-european languages
		/// </summary>
		CP_EasternEuropean = 1250,

		/// <summary>
		///  A to z and some symbols for baltic region languages
		/// </summary>
		CP_Baltic = 1257,

		/// <summary>
		///  A to z and some additional symbols for Turkish
		/// </summary>
		CP_Turkish = 1254,


		/// <summary>
		///  (OEM United States)
		/// </summary>
		CP_US_MSDOS = 437,

		/// <summary>
		///  (OEM Multilingual Latin I)
		/// </summary>
		CP_LatinI_MSDOS = 850,

		/// <summary>
		///  (OEM Russian)
		/// </summary>
		CP_RussianMSDOS = 866,

		/// <summary>
		///  (OEM Baltic)
		/// </summary>
		CP_BalticMSDOS = 775,

		/// <summary>
		///  (OEM Turkish)
		/// </summary>
		CP_TurkishIBM = 857,

		/// <summary>
		///  (OEM Multilingual Latin 2)
		/// </summary>
		CP_SlavicMSDOS = 852,


		/// <summary>
		///  A to z and some symbols for greek language
		/// </summary>
		CP_Greek = 1253,

		/// <summary>
		///  (OEM Greek formerly 437G)
		/// </summary>
		CP_Greek737 = 737,

		/// <summary>
		///  (OEM Modern Greek)
		/// </summary>
		CP_Greek869 = 869,


		/// <summary>
		///  (ISO 8859-1 Latin 1; Western European (ISO))
		/// </summary>
		CP_LatinISO = 28591,

		/// <summary>
		///  (ISO 8859-2 Central Europe; Eastern European (ISO))
		/// </summary>
		CP_EasternEuropeanISO = 28592,

		/// <summary>
		///  (ISO 8859-3 Latin 3)
		/// </summary>
		CP_TurkishISO = 28593,

		/// <summary>
		///  (ISO 8859-4 Baltic)
		/// </summary>
		CP_BalticISO = 28594,

		/// <summary>
		///  (ISO 8859-5 Cyrillic)
		/// </summary>
		CP_CyrillicISO = 28595,

		/// <summary>
		///  (ISO 8859-7 Greek)
		/// </summary>
		CP_GreekISO = 28597,


		/// <summary>
		/// <para>CP_KOI8 (KOI8-R; Cyrillic (KOI8-R))</para>
		/// </summary>
		CP_KOI8 = 20866,


		/// <summary>
		///  (Tatar)
		/// </summary>
		CP_Tatar = 5000,

		/// <summary>
		///  (OEM Tatar)
		/// </summary>
		CP_TatarMSDOS = 5001,


		/// <summary>
		///  (Mac Roman; Western European (Mac))
		/// </summary>
		CP_RomanMacintosh = 10000,

		/// <summary>
		///  (Mac Greek; Greek (Mac))
		/// </summary>
		CP_GreekMacintosh = 10006,

		/// <summary>
		///  (Mac Cyrillic; Cyrillic (Mac))
		/// </summary>
		CP_CyrillicMacintosh = 10007,

		/// <summary>
		///  (Mac Ukraine; Ukrainian (Mac))
		/// </summary>
		CP_UkrainianMacintosh = 10017,

		/// <summary>
		///  (Mac Latin 2; Central European (Mac))
		/// </summary>
		CP_Latin2Macintosh = 10029,

		/// <summary>
		///  (Mac Icelandic; Icelandic (Mac))
		/// </summary>
		CP_IcelandicMacintosh = 10079,

		/// <summary>
		///  (Mac Turkish; Turkish (Mac))
		/// </summary>
		CP_TurkishMacintosh = 10081,

		/// <summary>
		///  (Mac Croatian; Croatian (Mac))
		/// </summary>
		CP_CroatianMacintosh = 10082,


		/// <summary>
		///  (Windows 3.1; Armenian (Windows))
		/// </summary>
		CP_Armenian = 5002,

		/// <summary>
		///  (OEM Armenian)
		/// </summary>
		CP_ArmenianMSDOS = 5003,

		/// <summary>
		///  (Mac Armenian; Armenian (Mac))
		/// </summary>
		CP_ArmenianMacintosh = 5004,


		/// <summary>
		///  (Windows 3.1; Hebrew (Windows))
		/// </summary>
		CP_Hebrew = 1255,

		/// <summary>
		///  (OEM Hebrew)
		/// </summary>
		CP_HebrewMSDOS = 862,

		/// <summary>
		///  (Mac Hebrew; Hebrew (Mac))
		/// </summary>
		CP_HebrewMacintosh = 10005,

		/// <summary>
		///  (ISO 8859-8 Visual Hebrew; Hebrew (ISO-Visual))
		/// </summary>
		CP_HebrewISO = 28598,

		/// <summary>
		///  (ISO 8859-9 Turkish; Turkish (ISO))
		/// </summary>
		CP_Latin5ISO = 28599,


		/// <summary>
		///  (OEM Cyrillic(primarily Russian))
		/// </summary>
		CP_CyrillicMSDOS = 855,


		/// <summary>
		///  (Windows 3.1; Cyrillic (Bashkir))
		/// </summary>
		CP_Bashkir = 5006,


		/// <summary>
		///  (GB2312; Simplified Chinese (PRC, Singapore))
		/// </summary>
		CP_ChineseSimplGB = 936,

		/// <summary>
		///  (Mac Chinese Simplified; Chinese Simplified (Mac))
		/// </summary>
		CP_ChineseSimplMac = 10008,

		/// <summary>
		///  (Big5; Traditional Chinese (Taiwan; Hong Kong SAR, PRC))
		/// </summary>
		CP_ChineseTradBig = 950,

		/// <summary>
		///  (Mac Chinese Traditional; Chinese Traditional (Mac))
		/// </summary>
		CP_ChineseTradMac = 10002,


		/// <summary>
		///  (Mac Japan; Japanese (Mac))
		/// </summary>
		CP_JapanMac = 10001,

		/// <summary>
		///  (Shift-JIS; Japanese (Shift-JIS))
		/// </summary>
		CP_JapanSJIS = 932,


		/// <summary>
		///  (Wansung; Korean)
		/// </summary>
		CP_Korean = 949,

		/// <summary>
		///  Korean (Johab)
		/// </summary>
		CP_KoreanJohab = 1361,

		/// <summary>
		///  (Mac Korean; Korean (Mac))
		/// </summary>
		CP_KoreanMac = 10003,


		/// <summary>
		///  (Own code page for mathematical symbols, 
		/// arrows etc. Contains no alphas, so is incomplete.)
		/// </summary>
		CP_Mathematical = 5007,

		/// <summary>
		///  (Own code page for full-width symbols
		/// for east-asian languages. Contains no alphas.)
		/// </summary>
		CP_Digits = 5008,


		/// <summary>
		///  (Windows 3.1; Thai)
		/// </summary>
		CP_Thai = 874,

		/// <summary>
		///  (Mac Thai; Thai (Mac))
		/// </summary>
		CP_ThaiMacintosh = 10021,


		/// <summary>
		///  (Windows 3.1; Vietnamese)
		/// </summary>
		CP_Vietnamese = 1258,
	}

}
