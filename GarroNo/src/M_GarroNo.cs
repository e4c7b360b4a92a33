/*
 * Defines the shared constant vocabulary of the program: enumerations for error codes, languages,
 * export and image formats, PDF settings, layout, recognition and passport-zone options, plus
 * delegate types and event interfaces through which documents, page collections, pages and image
 * documents report progress, warnings and changes. There is no executable logic here. Most members
 * carry explicit numbers, so their integer values do not depend on the order of declaration.
 * Several enumerations are bit masks meant to be combined with the | operator, while the rest
 * select one option. Progress, warning and region handlers share a ref bool Cancel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace GarroNo
{
	/// <summary>
	/// ERROR CODES.
	/// </summary>
	public enum ErrorCodes
	{
		/// <summary>
		/// The hex literal is larger than int.MaxValue, so it is a uint constant, and a plain
		/// constant cast to int would be rejected at compile time; unchecked reinterprets the same
		/// 32 bits as a negative int. Example: 0x80040001 is 2147745793, and subtracting 2^32 gives
		/// -2147221503.
		/// </summary>
		CREN_E_PATTERN_TRAINING_ABORTED = unchecked((int)0x80040001),
		/// <summary>
		/// The codes differ only in their low bits, so each one is exactly one greater than the
		/// previous, here -2147221502.
		/// </summary>
		CREN_E_INVALID_CREATION_DATE_FORMAT = unchecked((int)0x80040002),
		CREN_E_INVALID_MODIFICATION_DATE_FORMAT = unchecked((int)0x80040003),
		CREN_E_PDFA_CONVERSION_FAILED = unchecked((int)0x80040004),
	}

	//**************************************************************************
	//*
	//*
	//* PRIMITIVE ENUMERATIONS
	//*
	//*
	//**************************************************************************


	/// <summary>
	/// Mode to measure gap sizes.
	/// </summary>
	public enum GapMeasurementUnitEnum 
	{
		/// <summary>
		/// GMU_Pixel is zero, so an unset field of this type measures gaps in pixels.
		/// </summary>
		GMU_Pixel = 0,
		GMU_Twip = 1,
		GMU_PercentOfMinimumFontSize = 2,
	};

	/// <summary>
	/// Language categories
	/// </summary>
	public enum LanguageCategoryEnum 
	{
		LC_CoreLanguage = 0,
		LC_AdditionalLanguage = 1,
		LC_ConstructedLanguage = 2,
		LC_FormalLanguage = 3,
		LC_DataType = 4,
	};

	/// <summary>
	/// Supported language identifiers
	/// </summary>
	public enum LanguageIdEnum 
	{
		/// <summary>
		/// LI_Null is the only zero member, so default(LanguageIdEnum) and any uninitialized field
		/// of this type equal it.
		/// </summary>
		LI_Null = 0,
		/// <summary>
		/// Every member has an explicit value and the list is not sorted by value, so reordering
		/// lines leaves stored numbers unchanged; because the values are sparse, Enum.IsDefined is
		/// the way to tell a listed identifier from an arbitrary integer cast to this type.
		/// </summary>
		LI_EnglishUnitedStates = 1033,
		LI_EnglishUnitedKingdom = 2057,
		LI_EnglishAustralian = 3081,
		LI_EnglishCanadian = 4105,
		LI_EnglishNewZealand = 5129,
		LI_EnglishIreland = 6153,
		LI_EnglishSouthAfrica = 7177,
		LI_EnglishJamaica = 8201,
		LI_EnglishCaribbean = 9225,
		LI_EnglishBelize = 10249,
		LI_EnglishTrinidad = 11273,
		LI_Bulgarian = 1026,
		LI_Czech = 1029,
		LI_Danish = 1030,
		LI_GermanStandard = 1031,
		LI_GermanSwiss = 2055,
		LI_GermanAustrian = 3079,
		LI_GermanLuxembourg = 4103,
		LI_GermanLiechtenstein = 5127,
		LI_Greek = 1032,
		LI_SpanishTraditionalSort = 1034,
		LI_SpanishMexican = 2058,
		LI_SpanishModernSort = 3082,
		LI_SpanishGuatemala = 4106,
		LI_SpanishCostaRica = 5130,
		LI_SpanishPanama = 6154,
		LI_SpanishDominicanRepublic = 7178,
		LI_SpanishVenezuela = 8202,
		LI_SpanishColombia = 9226,
		LI_SpanishPeru = 10250,
		LI_SpanishArgentina = 11274,
		LI_SpanishEcuador = 12298,
		LI_SpanishChile = 13322,
		LI_SpanishUruguay = 14346,
		LI_SpanishParaguay = 15370,
		LI_SpanishBolivia = 16394,
		LI_SpanishElSalvador = 17418,
		LI_SpanishHonduras = 18442,
		LI_SpanishNicaragua = 19466,
		LI_SpanishPuertoRico = 20490,
		LI_Finnish = 1035,
		LI_FrenchStandard = 1036,
		LI_FrenchBelgian = 2060,
		LI_FrenchCanadian = 3084,
		LI_FrenchSwiss = 4108,
		LI_FrenchLuxembourg = 5132,
		LI_Hungarian = 1038,
		LI_Icelandic = 1039,
		LI_ItalianStandard = 1040,
		LI_ItalianSwiss = 2064,
		LI_DutchStandard = 1043,
		LI_DutchBelgian = 2067,
		LI_NorwegianBokmal = 1044,
		LI_NorwegianNynorsk = 2068,
		LI_Polish = 1045,
		LI_PortugueseBrazilian = 1046,
		LI_PortugueseStandard = 2070,
		LI_Romanian = 1048,
		LI_Russian = 1049,
		LI_Croatian = 1050,
		LI_SerbianLatin = 2074,
		LI_SerbianCyrillic = 3098,
		LI_Slovak = 1051,
		LI_Swedish = 1053,
		LI_SwedishFinland = 2077,
		LI_Turkish = 1055,
		LI_Slovenian = 1060,
		LI_Afrikaans = 1078,
		LI_Albanian = 1052,
		LI_Basque = 1069,
		LI_Belarusian = 1059,
		LI_Catalan = 1027,
		LI_Estonian = 1061,
		LI_Faeroese = 1080,
		LI_Indonesian = 1057,
		LI_Latvian = 1062,
		LI_Lithuanian = 1063,
		LI_Ukrainian = 1058,
		LI_ArabicSaudiArabia = 1025,
		LI_ArabicIraq = 2049,
		LI_ArabicEgypt = 3073,
		LI_ArabicLibya = 4097,
		LI_ArabicAlgeria = 5121,
		LI_ArabicMorocco = 6145,
		LI_ArabicTunisia = 7169,
		LI_ArabicOman = 8193,
		LI_ArabicYemen = 9217,
		LI_ArabicSyria = 10241,
		LI_ArabicJordan = 11265,
		LI_ArabicLebanon = 12289,
		LI_ArabicKuwait = 13313,
		LI_ArabicUAE = 14337,
		LI_ArabicBahrain = 15361,
		LI_ArabicQatar = 16385,
		LI_Japanese = 1041,
		LI_Korean = 1042,
		LI_KoreanJohab = 2066,
		LI_ChinesePRC = 2052,
		LI_ChineseSingapore = 4100,
		LI_Thai = 1054,
		LI_ChineseTaiwan = 1028,
		LI_ChineseHongKong = 3076,
		LI_Vietnamese = 1066,
		LI_Hebrew = 1037,
		LI_Macedonian = 1071,
		LI_Swahili = 1089,
		LI_Tatar = 1092,
		LI_Irish = 2108,
		LI_Tagalog = 1553,
		LI_User = 1554,
		LI_MalayMalaysian = 1086,
		LI_MalayBruneiDarussalam = 2110,
		LI_Maori = 1153,
		LI_RomanianMoldavia = 2072,
		LI_RhaetoRomanic = 1047,
		LI_Breton = 1536,
		LI_Esperanto = 1537,
		LI_Fijian = 1538,
		LI_Hawaiian = 1141,
		LI_Latin = 1142,
		LI_Provencal = 1541,
		LI_Samoan = 1542,
		LI_Welsh = 1106,
		LI_Chechen = 1544,
		LI_CrimeanTatar = 1546,
		LI_Mongol = 1104,
		LI_Ossetic = 1547,
		LI_Kabardian = 1548,
		LI_Yiddish = 1085,
		LI_ArmenianEastern = 1067,
		/// <summary>
		/// Some members from here on exceed 32767, so narrowing one of them to short wraps around,
		/// for example 32811 becomes 32811 - 65536 = -32725.
		/// </summary>
		LI_ArmenianWestern = 32811,
		LI_ArmenianGrabar = 33835,
		LI_GermanNewSpelling = 32775,
		LI_RussianOldSpelling = 32793,
		LI_AzeriCyrillic = 2092,
		LI_AzeriLatin = 1068,
		LI_BanglaIndia = 1093,
		LI_Burmese = 1109,
		LI_ChineseMacau = 5124,
		LI_EnglishPhilippines = 13321,
		LI_EnglishZimbabwe = 12297,
		LI_Farsi = 1065,
		LI_FrenchMonaco = 6156,
		LI_GaelicScottish = 1084,
		LI_Georgian = 1079,
		LI_Kazakh = 1087,
		LI_Lappish = 1083,
		LI_LithuanianClassic = 2087,
		LI_Maltese = 1082,
		LI_RussianMoldavia = 2073,
		LI_Sorbian = 1070,
		LI_Tswana = 1074,
		LI_UzbekCyrillic = 2115,
		LI_UzbekLatin = 1091,
		LI_Xhosa = 1076,
		LI_Zulu = 1077,
		LI_Abkhaz = 1556,
		LI_Adyghe = 1557,
		LI_Awar = 1558,
		LI_Agul = 1559,
		LI_Altaic = 1545,
		LI_Aymara = 1560,
		LI_Bashkir = 1561,
		LI_Bemba = 1562,
		LI_Blackfoot = 1563,
		LI_Bugotu = 1564,
		LI_Buryat = 1565,
		LI_Chamorro = 1566,
		LI_Chukcha = 1567,
		LI_Chuvash = 1568,
		LI_Corsican = 1569,
		LI_Crow = 1570,
		LI_Dargwa = 1571,
		LI_Dungan = 1572,
		LI_EskimoCyrillic = 1573,
		LI_Even = 1574,
		LI_Evenki = 1575,
		LI_Frisian = 1122,
		LI_Friulian = 1577,
		LI_Gagauz = 1578,
		LI_Galician = 1110,
		LI_Ganda = 1580,
		LI_EskimoLatin = 1581,
		LI_Guarani = 1140,
		LI_Hani = 1583,
		LI_Ido = 1584,
		LI_Ingush = 1585,
		LI_Interlingua = 1586,
		LI_Kalmyk = 1587,
		LI_Karakalpak = 1588,
		LI_KarachayBalkar = 1589,
		LI_Kasub = 1590,
		LI_Kawa = 1591,
		LI_Khakas = 1592,
		LI_Khanty = 1593,
		LI_Kikuyu = 1594,
		LI_Kirgiz = 1595,
		LI_Kongo = 1598,
		LI_Koryak = 1599,
		LI_Kpelle = 1600,
		LI_Kumyk = 1601,
		LI_Kurdish = 1602,
		LI_Lak = 1604,
		LI_Lezgin = 1605,
		LI_Luba = 1606,
		LI_Malagasy = 1607,
		LI_Malinke = 1608,
		LI_Mansi = 1609,
		LI_Mari = 1610,
		LI_Maya = 1611,
		LI_Miao = 1612,
		LI_Minankabaw = 1613,
		LI_Mohawk = 1614,
		LI_Mordvin = 1615,
		LI_Nahuatl = 1616,
		LI_Nenets = 1618,
		LI_Nivkh = 1619,
		LI_Nogay = 1620,
		LI_Nyanja = 1621,
		LI_Occidental = 1622,
		LI_Ojibway = 1623,
		LI_Papiamento = 1145,
		LI_PidginEnglish = 1625,
		LI_Quechua = 1131,
		LI_Romany = 1627,
		LI_Ruanda = 1628,
		LI_Rundi = 1629,
		LI_Selkup = 1630,
		LI_Shona = 1631,
		LI_Sioux = 1632,
		LI_Somali = 1143,
		LI_Sotho = 1634,
		LI_Sunda = 1635,
		LI_Swazi = 1636,
		LI_Tabassaran = 1637,
		LI_Tajik = 1064,
		LI_Tahitian = 1639,
		LI_Tinpo = 1640,
		LI_Tongan = 1641,
		LI_Tun = 1642,
		LI_Turkmen = 1090,
		LI_Tuvin = 1644,
		LI_Udmurt = 1645,
		LI_UighurCyrillic = 1646,
		LI_Visayan = 1648,
		LI_Wolof = 1160,
		LI_Yakut = 1157,
		LI_Zapotec = 1651,
		LI_Hausa = 1128,
		LI_OldEnglish = 32777,
		LI_OldGerman = 33799,
		LI_OldFrench = 32780,
		LI_OldItalian = 32784,
		LI_OldSpanish = 32778,
		LI_EnglishLaw = 35849,
		LI_GermanLaw = 34823,
		LI_GermanNewSpellingLaw = 35847,
		LI_EnglishMedical = 33801,
		LI_GermanMedical = 36871,
		LI_GermanNewSpellingMedical = 37895,
		LI_UighurLatin = 1647,
		LI_LatvianGothic = 1655,
		LI_GreekKathareusa = 32776,
		LI_TurkmenLatin = 1656,
	}

	/// <summary>
	/// Types of license counters
	/// </summary>
	public enum LicenseCounterTypeEnum
	{
		/// <summary>
		/// Pages are even (0, 2) and characters odd (1, 3), with the ContentXIX counters following
		/// the plain pair.
		/// </summary>
		LCT_Pages = 0,
		LCT_Characters = 1,
		LCT_ContentXIXPages = 2,
		LCT_ContentXIXCharacters = 3,
	};

	/// <summary>
	/// Document conversion output formats
	/// </summary>
	public enum FileExportFormatEnum {
		/// <summary>
		/// Values run from 0 through 15 with no gaps, so an int in that range always names a
		/// member; the trailing notes give the format for each value.
		/// </summary>
		FEF_RTF = 0,             // RTF
		FEF_HTMLVersion10Defaults = 1, // HTML
		FEF_HTMLUnicodeDefaults = 2, // HTML, Unicode
		FEF_XLS = 3,             // Excel (BIFF)
		FEF_PDF = 4,             // PDF
		FEF_TextVersion10Defaults = 5, // Plain text
		FEF_TextUnicodeDefaults = 6, // Plain Unicode text
		FEF_XML = 7,             // XML
		FEF_DOCX = 8,            // Word 2007 and higher
		FEF_XLSX = 9,            // Excel 2007 and higher
		FEF_PPTX = 10,           // PowerPoint 2007 and higher
		FEF_ALTO = 11,           // ALTO XML
		FEF_EPUB = 12,           // EPUB e-book
		FEF_FB2 = 13,            // FB2 e-book
		FEF_ODT = 14,            // OpenDocument Text
		FEF_XPS = 15,            // XPS Document
	};

	/// <summary>
	/// Controls the formatting level of HTML output
	/// </summary>
	public enum FontFormattingModeEnum  {
		/// <summary>
		/// FAM_Plain is zero, so an unset field uses the least formatting.
		/// </summary>
		FAM_Plain = 0,
		FAM_Restricted = 1,
		FAM_Full = 2,
	};


	/// <summary>
	/// Font name filters.
	/// </summary>
	[Flags]
	public enum FontNamesFiltersEnum {
		/// <summary>
		/// Each member is a distinct bit, so filters combine with |, for example FNF_Arabic |
		/// FNF_Hebrew = 0x0004 | 0x0080 = 0x0084; FNF_All is its own bit 0x0001 and not the union
		/// of the script bits, so a mask holding every script bit still lacks FNF_All.
		/// </summary>
		FNF_All = 0x0001,
		FNF_Auto = 0x0002,
		FNF_Arabic = 0x0004,
		FNF_Armenian = 0x0008,
		FNF_Chinese = 0x0010,
		FNF_European = 0x0020,
		FNF_Japanese = 0x0040,
		FNF_Hebrew = 0x0080,
		FNF_Korean = 0x0100,
		FNF_Thai = 0x0200,
		FNF_ContentReader = 0x0400,
		FNF_PDF = 0x0800,
		/// <summary>
		/// FNF_None is zero, and since x &amp; 0 is always 0, HasFlag(FNF_None) is true for every
		/// value; compare with == FNF_None to detect an empty mask.
		/// </summary>
		FNF_None = 0
	};


	/// <summary>
	/// List of known Hyperlink schemes
	/// </summary>
	public enum HyperlinkSchemeEnum {
		/// <summary>
		/// HS_Unknown is zero, so an unset value reads as unknown rather than as any real scheme.
		/// </summary>
		HS_Unknown = 0,
		HS_Local = 1,
		HS_Ftp = 2,
		HS_Gopher = 3,
		HS_Http = 4,
		HS_Https = 5,
		HS_File = 6,
		HS_News = 7,
		HS_Mailto = 8
	};

	/// <summary>
	/// Type of a document change
	/// </summary>
	public enum DocumentChangeTypeEnum
	{
		DCT_Picture = 0,
		DCT_Text = 1,
	};


	/// <summary>
	/// Types of messages language
	/// </summary>
	public enum MessagesLanguageEnum
	{
		ML_English = 0,
		ML_Russian = 1
	};

	/// <summary>
	/// Recognition mode
	/// </summary>
	public enum RecognitionModeEnum
	{
		/// <summary>
		/// RM_Normal is zero, so an unset field selects normal rather than fast or accurate
		/// recognition.
		/// </summary>
		RM_Normal = 0,
		RM_Fast = 1,
		RM_Accurate = 2
	};

	/// <summary>
	/// HTML synthesis mode
	/// </summary>
	public enum HTMLSynthesisModeEnum
	{
		HSM_PlainText = 0,
		HSM_FormattedStream = 1,
		HSM_FlexibleLayout = 2,
		HSM_ExactCopy = 3,
	};

	/// <summary>
	/// HDSM_None is zero, so an unset field leaves HTML output unsplit.
	/// </summary>
	public enum HTMLDocumentSplittingModeEnum
	{
		HDSM_None = 0,
		HDSM_Heading1 = 1,
		HDSM_Heading2 = 2,
		HDSM_Smart = 3
	};

	/// <summary>
	/// Types of modification
	/// </summary>
	public enum ModificationTypeEnum
	{
		MT_Inserted = 0,
		MT_Deleted = 1,
		MT_Modified = 2
	};


	/// <summary>
	/// RTF page synthesis mode.
	/// </summary>
	public enum RTFPageSynthesisModeEnum
	{
		/// <summary>
		/// The PSM_ prefix is also used by PaperSizeModeEnum, so qualify these members with their
		/// enum name; PSM_RTFPlainText is zero and is the default.
		/// </summary>
		PSM_RTFPlainText = 0,
		PSM_RTFFormatParagraphs = 1,
		PSM_RTFExactCopy = 2,
		PSM_RTFEditableCopy = 3
	};

	/// <summary>
	/// Colors of objects.
	/// </summary>
	public enum ObjectsColorEnum
	{
		OC_Red = 0,
		OC_Green = 1,
		OC_Blue = 2,
		OC_Yellow = 3
	};

	/// <summary>
	/// Specifies type of objects extraction
	/// </summary>
	public enum ObjectsTypeEnum
	{
		OT_Full = 0,
		OT_Background = 1,
		OT_Stamp = 2
	};

	/// <summary>
	/// Mode to analyze/change image colority type (black-white, gray or color)
	/// </summary>
	public enum PictureColorityModeEnum
	{
		/// <summary>
		/// The PCM_ prefix is shared with PDFAComplianceModeEnum; PCM_KeepColority is zero, so an
		/// unset field keeps the input colority.
		/// </summary>
		PCM_KeepColority = 0,
		PCM_ForceToGray = 1,
		PCM_ForceToBw = 2
	};

	/// <summary>
	/// Image color types
	/// </summary>
	public enum ImageColorTypeEnum
	{
		ICT_BlackWhite = 0,
		ICT_Gray = 1,
		ICT_Color = 2
	};

	/// <summary>
	/// Dithering methods
	/// </summary>
	public enum DitheringMethodEnum
	{
		DM_Bayer = 0,
		DM_FloydSteinberg = 1
	};

	/// <summary>
	/// Noise models
	/// </summary>
	public enum NoiseModelEnum
	{
		NM_WhiteNoise = 0,
		NM_CorrelatedNoise = 1
	};

	/// <summary>
	/// Marking types of form fields
	/// </summary>
	public enum FieldMarkingTypeEnum
	{
		/// <summary>
		/// Values run from 0 to 7 with no gaps, and FMT_SimpleText is the default.
		/// </summary>
		FMT_SimpleText = 0,
		FMT_UnderlinedText = 1,
		FMT_TextInFrame = 2,
		FMT_GrayBoxes = 3,
		FMT_CharBoxSeries = 4,
		FMT_SimpleComb = 5,
		FMT_CombInFrame = 6,
		FMT_PartitionedFrame = 7
	};


	//PDF versions
	public enum PDFVersionEnum
	{
		/// <summary>
		/// No member has the value 0 or 2, so default(PDFVersionEnum) is an unnamed value; from
		/// PVN_Version13 = 3 to PVN_Version17 = 7 the number equals the minor version in the name,
		/// and PDF 2.0 continues the sequence as 8.
		/// </summary>
		PVN_Auto = 1,
		PVN_Version13 = 3,
		PVN_Version14 = 4,
		PVN_Version15 = 5,
		PVN_Version16 = 6,
		PVN_Version17 = 7,
		PVN_Version20 = 8  // PDF 2.0
	};

	//MRC modes
	public enum PDFMRCModeEnum
	{
		/// <summary>
		/// MRC_Auto is zero and therefore the default; MRC_Always and MRC_Disable force the choice
		/// either way.
		/// </summary>
		MRC_Auto = 0,
		MRC_Always = 1,
		MRC_Disable = 2
	};

	public enum PDFResolutionTypeEnum
	{
		PRT_Desired = 0, // Desired Resolution
		PRT_Exact = 1, // Exact Picture Resolution
		PRT_Source = 2  // Source Picture Resolution
	};

	/// <summary>
	/// PDF compliance mode.
	/// </summary>
	public enum PDFAComplianceModeEnum
	{
		/// <summary>
		/// PCM_None is zero, so compliance is off unless set; the rest group by PDF/A part: 1 and 2
		/// for part 1, 3 to 5 for part 2, 6 to 8 for part 3, and part 1 has no u level, which is
		/// why each part does not hold three values.
		/// </summary>
		PCM_None = 0,
		PCM_Pdfa_1a = 1,
		PCM_Pdfa_1b = 2,
		PCM_Pdfa_2a = 3,
		PCM_Pdfa_2u = 4,
		PCM_Pdfa_2b = 5,
		PCM_Pdfa_3a = 6,
		PCM_Pdfa_3u = 7,
		PCM_Pdfa_3b = 8
	};

	/// <summary>
	/// PDF attachement mode
	/// </summary>
	public enum PDFAttachmentBindingEnum
	{
		PAB_Annotation = 0,
		PAB_Document = 1,
		PAB_Portfolio = 2
	};

	//Algorithms encryption

	public enum PDFEncryptionAlgorithmEnum
	{
		/// <summary>
		/// PDFEA_RC4 is zero, so an unset field selects RC4.
		/// </summary>
		PDFEA_RC4 = 0,
		PDFEA_AES128 = 1,
		PDFEA_AES256 = 2
	};

	//Encryption key lengths

	public enum PDFKeyLengthEnum
	{
		/// <summary>
		/// Each value is the key length in bytes, that is the bit count in the name divided by 8,
		/// for example 40 / 8 = 5 and 128 / 8 = 16; values 0 to 4 are unnamed, so
		/// default(PDFKeyLengthEnum) matches no listed length.
		/// </summary>
		PDFKL_40Bit = 5,
		PDFKL_48Bit = 6,
		PDFKL_56Bit = 7,
		PDFKL_64Bit = 8,
		PDFKL_72Bit = 9,
		PDFKL_80Bit = 10,
		PDFKL_88Bit = 11,
		PDFKL_96Bit = 12,
		PDFKL_104Bit =  13,
		PDFKL_112Bit =  14,
		PDFKL_120Bit =  15,
		PDFKL_128Bit =  16,
	};

	/// <summary>
	/// PDFExport mode.
	/// </summary>
	public enum PDFExportModeEnum
	{
		/// <summary>
		/// The PEM_ prefix is also used by ParagraphExtractionModeEnum; PEM_TextWithPictures is
		/// zero and is the default.
		/// </summary>
		PEM_TextWithPictures = 0,
		PEM_TextOnImage = 1,
		PEM_ImageOnText = 2,
		PEM_ImageOnly = 3,
		PEM_TextOnly = 4
	};

	/// <summary>
	/// PDFExport scenario 
	/// </summary>
	public enum PDFExportScenarioEnum
	{
		/// <summary>
		/// PES_MaxQuality is zero, so an unset field favours quality over size or speed.
		/// </summary>
		PES_MaxQuality = 0,
		PES_Balanced = 1,
		PES_MinSize = 2,
		PES_MaxSpeed = 3
	};

	public enum PageFlushingPolicyEnum 
	{
		/// <summary>
		/// No explicit values are given, so the compiler numbers members 0, 1 and 2 in declaration
		/// order; inserting or reordering a member changes the number of every member after it.
		/// </summary>
		PFP_KeepInMemory,
		PFP_FlushToDisk,
		PFP_Auto
	};


	public enum PageOrientationEnum
	{
		POM_Portrait = 0,
		POM_Landscape = 1,
		POM_Auto = 2,
		POM_MostFrequent = 3
	};

	/// <summary>
	/// Processing stages on a page.
	/// </summary>
	public enum PageProcessingStageEnum
	{
		/// <summary>
		/// Values rise from 0 to 6 in the listed order, so any comparison of stages with &lt; or
		/// &gt; depends on this order staying the same.
		/// </summary>
		PPS_Open = 0,
		PPS_Preprocess = 1,
		PPS_Analysis = 2,
		PPS_Recognition = 3,
		PPS_Synthesis = 4,
		PPS_Export = 5,
		PPS_UserUpdate = 6

	};


	/// <summary>
	/// Split direction types.
	/// </summary>
	public enum PageSplitDirectionEnum
	{
		/// <summary>
		/// PSD_NoSplit is 2, not 0, so the default of an unset field is PSD_HorizontalSplit rather
		/// than no split.
		/// </summary>
		PSD_HorizontalSplit = 0,
		PSD_VerticalSplit = 1,
		PSD_NoSplit = 2
	};

	/// <summary>
	/// Page split types.
	/// </summary>
	public enum PageSplitTypeEnum
	{
		/// <summary>
		/// PST_None is zero, so an unset field performs no page split.
		/// </summary>
		PST_None = 0,
		PST_DoublePageSplit = 1,
		PST_BusinessCardSplit = 2
	};


	/// <summary>
	/// Modes to process multi-page tiff or pdf documents
	/// </summary>
	public enum MultiProcessingModeEnum
	{
		/// <summary>
		/// MPM_Sequential is zero and therefore the default; MPM_Auto sits at 1, between the two
		/// forced modes.
		/// </summary>
		MPM_Sequential = 0,
		MPM_Auto = 1,
		MPM_Parallel = 2
	};


	/// <summary>
	/// Paper size modes.
	/// </summary>
	public enum PaperSizeModeEnum
	{
		/// <summary>
		/// PSM_ImageSize is zero and therefore the default paper size mode.
		/// </summary>
		PSM_ImageSize = 0,
		PSM_SynthesisSize = 1,
		PSM_UserDefined = 2,
		PSM_AutoFlexible = 3,
		PSM_AutoFixed = 4
	};


	/// <summary>
	/// Numbering style of a list.
	/// </summary>
	public enum NumberingStyleEnum
	{
		/// <summary>
		/// Values run from 0 to 60 with no gaps, and NS_None is the default of an unset field.
		/// </summary>
		NS_None = 0,
		NS_Decimal = 1,
		NS_UpperRoman = 2,
		NS_LowerRoman = 3,
		NS_UpperLetter = 4,
		NS_LowerLetter = 5,
		NS_Ordinal = 6,
		NS_CardinalText = 7,
		NS_OrdinalText = 8,
		NS_Hex = 9,
		NS_Chicago = 10,
		NS_IdeographDigital = 11,
		NS_JapaneseCounting = 12,
		NS_Aiueo = 13,
		NS_Iroha = 14,
		NS_DecimalFullWidth = 15,
		NS_DecimalHalfWidth = 16,
		NS_JapaneseLegal = 17,
		NS_JapaneseDigitalTenThousand = 18,
		NS_DecimalEnclosedCircle = 19,
		NS_DecimalFullWidth2 = 20,
		NS_AiueoFullWidth = 21,
		NS_IrohaFullWidth = 22,
		NS_DecimalZero = 23,
		NS_Bullet = 24,
		NS_Ganada = 25,
		NS_Chosung = 26,
		NS_DecimalEnclosedFullstop = 27,
		NS_DecimalEnclosedParen = 28,
		NS_DecimalEnclosedCircleChinese = 29,
		NS_IdeographEnclosedCircle = 30,
		NS_IdeographTraditional = 31,
		NS_IdeographZodiac = 32,
		NS_IdeographZodiacTraditional = 33,
		NS_TaiwaneseCounting = 34,
		NS_IdeographLegalTraditional = 35,
		NS_TaiwaneseCountingThousand = 36,
		NS_TaiwaneseDigital = 37,
		NS_ChineseCounting = 38,
		NS_ChineseLegalSimplified = 39,
		NS_ChineseCountingThousand = 40,
		NS_ApplicationDefined = 41,
		NS_KoreanDigital = 42,
		NS_KoreanCounting = 43,
		NS_KoreanLegal = 44,
		NS_KoreanDigital2 = 45,
		NS_Hebrew1 = 46,
		NS_ArabicAlpha = 47,
		NS_Hebrew2 = 48,
		NS_ArabicAbjad = 49,
		NS_HindiVowels = 50,
		NS_HindiConsonants = 51,
		NS_HindiNumbers = 52,
		NS_HindiCounting = 53,
		NS_ThaiLetters = 54,
		NS_ThaiNumbers = 55,
		NS_ThaiCounting = 56,
		NS_VietnameseCounting = 57,
		NS_NumberInDash = 58,
		NS_RussianLower = 59,
		NS_RussianUpper = 60
	};

	/// <summary>
	/// Tab alignment type.
	/// </summary>
	public enum ParagraphTabAlignmentEnum
	{
		PTA_Left = 0,
		PTA_Right = 1,
		PTA_Center = 2
	};

	/// <summary>
	/// Horizontal alignment of text within the page width.
	/// </summary>
	public enum ParagraphAlignmentEnum
	{
		/// <summary>
		/// PA_Left is zero and therefore the default alignment.
		/// </summary>
		PA_Left = 0,
		PA_Center = 1,
		PA_Right = 2,
		PA_Justify = 3,
		PA_JustifyForArabic = 4
	};

	/// <summary>
	/// Paragraph extraction mode.
	/// </summary>
	public enum ParagraphExtractionModeEnum
	{
		/// <summary>
		/// PEM_NormalExtraction is zero and therefore the default.
		/// </summary>
		PEM_NormalExtraction = 0,
		PEM_RoughExtraction = 1,
		PEM_SingleLineParagraphsWithWordSeparationOnly = 2
	};


	/// <summary>
	/// Role of a paragraph.
	/// </summary>
	public enum ParagraphRoleEnum
	{
		/// <summary>
		/// Values run from 0 to 13 with no gaps, and PR_Text is the default role.
		/// </summary>
		PR_Text = 0,
		PR_TableText = 1,
		PR_Heading = 2,
		PR_HeadingNumber = 3,
		PR_TableHeading = 4,
		PR_PictureCaption = 5,
		PR_TableCaption = 6,
		PR_TableOfContents = 7,
		PR_Footnote = 8,
		PR_Endnote = 9,
		PR_RunningTitle = 10,
		PR_Barcode = 11,
		PR_Garbage = 12,
		PR_Other = 13
	};

	public enum DictionaryTypeEnum
	{
		DT_SystemDictionary = 0,
		DT_UserDictionary = 1,
		DT_RegularExpression = 2,
		DT_ExternalDictionary = 3
	};

	/// <summary>
	/// Font embedding mode.
	/// </summary>
	public enum FontEmbeddingModeEnum
	{
		/// <summary>
		/// FEM_Embed is zero, so an unset field embeds fonts; FEM_Auto is 2, not the default.
		/// </summary>
		FEM_Embed = 0,
		FEM_DontEmbed = 1,
		FEM_Auto = 2,
		FEM_EmbedFullWhenNeeded = 3,
		FEM_EmbedSubsetWhenNeeded = 4
	};

	/// <summary>
	/// Type of a font.
	/// </summary>
	public enum FontTypeEnum
	{
		/// <summary>
		/// FT_Unknown is 4, not 0, so default(FontTypeEnum) is FT_Serif rather than unknown.
		/// </summary>
		FT_Serif = 0,
		FT_SansSerif = 1,
		FT_MonoSpace = 2,
		FT_Decorative = 3,
		FT_Unknown = 4
	};

	/// <summary>
	/// Reading order types.
	/// </summary>
	public enum ReadingTypeEnum
	{
		/// <summary>
		/// TRT_Unknown is zero, so an unset field reads as an unknown reading order.
		/// </summary>
		TRT_Unknown = 0,
		TRT_LinesBased = 1,
		TRT_ColumnsBased = 2
	};

	/// <summary>
	/// Rotation types.
	/// </summary>
	public enum RotationTypeEnum
	{
		/// <summary>
		/// RT_UnknownRotation is -1, so default(RotationTypeEnum) is RT_NoRotation; the three real
		/// rotations take the values 1 to 3.
		/// </summary>
		RT_UnknownRotation = -1,
		RT_NoRotation = 0,
		RT_Clockwise = 1,
		RT_Counterclockwise = 2,
		RT_Upsidedown = 3
	};

	/// <summary>
	/// Flags for color region detection.
	/// </summary>
	public enum DetectColorRegionFlags
	{
		/// <summary>
		/// The only member is the bit 1, so it can be tested with value &amp; DCR_Invert; zero has
		/// no name.
		/// </summary>
		DCR_Invert = 0x01 //Allows to invert areas for detection 
	};

	/// <summary>
	/// Flags for garbage region removal.
	/// </summary>
	public enum RemoveGarbageRegionFlags
	{
		/// <summary>
		/// The same single bit 1 as DCR_Invert, but in a separate type, so the two cannot be mixed
		/// without a cast.
		/// </summary>
		RGR_Invert = 0x01 //Allows to invert areas for detection 
	};

	/// <summary>
	/// Backend office type to use in office conversions
	/// </summary>
	public enum OfficeConverterTypeEnum
	{
		/// <summary>
		/// OCT_MsOffice is zero and therefore the default backend.
		/// </summary>
		OCT_MsOffice = 0,
		OCT_LibreOffice = 1,
		OCT_ContentOffice = 2
	};


	//**************************************************************************
	//*
	//*
	//* GLOBAL INTERFACES
	//*
	//*
	//**************************************************************************



	//**************************************************************************
	//*
	//* ICRDocument
	//*
	//**************************************************************************

	/// <summary>
	/// Interface to recognition observer events
	/// </summary>
	public delegate void ICRDocumentEvents_OnProgressEventHandler(
		CRDocument Sender, 
		int Percentage, 
		ref bool Cancel
		);

	/// <summary>
	/// Has no cancel flag, so its handlers can only observe; each call carries a page index and the
	/// stage reached.
	/// </summary>
	public delegate void ICRDocumentEvents_OnPageProcessedEventHandler(
		CRDocument Sender, 
		int Index, 
		PageProcessingStageEnum Stage
		);

	/// <summary>
	/// Cancel is passed by reference, so on a multicast delegate every handler gets the same
	/// variable: a value set by one handler is seen by the next handlers and by the raiser after
	/// the call, and a later handler can set it back to false.
	/// </summary>
	public delegate void ICRDocumentEvents_OnWarningEventHandler(
		CRDocument Sender, 
		int PageIndex, 
		string Warning,
		ref bool Cancel
		);

	/// <summary>
	/// Events fired by Document.
	/// </summary>
	public interface ICRDocumentEvents_Event
	{
		/// <summary>
		/// OnProgress handlers receive a percentage and the same shared ref Cancel as OnWarning.
		/// </summary>
		event ICRDocumentEvents_OnProgressEventHandler OnProgress;
		event ICRDocumentEvents_OnPageProcessedEventHandler OnPageProcessed;
		event ICRDocumentEvents_OnWarningEventHandler OnWarning;
	};

	//**************************************************************************
	//*
	//* ICRPages
	//*
	//**************************************************************************

	/// <summary>
	/// Interface to pages observer events
	/// </summary>
	public delegate void ICRPagesEvents_PageAddedEventHandler (
		CRPages Sender, 
		int Index
		);

	/// <summary>
	/// Carries only the sender and no indices.
	/// </summary>
	public delegate void ICRPagesEvents_PagesRenumberedEventHandler (
		CRPages Sender
		);

	/// <summary>
	/// Passes the removed CRPage object along with an index, so handlers still reach the page
	/// itself.
	/// </summary>
	public delegate void ICRPagesEvents_PageRemovedEventHandler (
		CRPages Sender, 
		CRPage Page,
		int Index
		);


	/// <summary>
	/// Events fired by Pages.
	/// </summary>
	public interface ICRPagesEvents_Event
	{
		event ICRPagesEvents_PageAddedEventHandler PageAdded;
		event ICRPagesEvents_PageRemovedEventHandler PageRemoved;
		event ICRPagesEvents_PagesRenumberedEventHandler PagesRenumbered;
	};

	//**************************************************************************
	//*
	//* ICRPage
	//*
	//**************************************************************************

	/// <summary>
	/// Interface to page observer events
	/// </summary>
	public delegate void ICRPageEvents_OnPageProcessedEventHandler (
		CRPage Sender, 
		PageProcessingStageEnum Stage
		);


	/// <summary>
	/// Besides the sender it passes a recognition pass number, the region and a shared ref Cancel.
	/// </summary>
	public delegate void ICRPageEvents_OnRegionProcessedEventHandler (
		CRPage Sender, 
		int RecognitionPassNumber, 
		IRegion Region,
		ref bool Cancel
		);

	/// <summary>
	/// Interface to page observer events
	/// </summary>
	 public delegate void ICRPageEvents_OnProgressEventHandler (
		CRPage Sender, 
		int Percentage, 
		ref bool Cancel
		);

	/// <summary>
	/// Interface to page observer events
	/// </summary>
	public delegate void ICRPageEvents_OnWarningEventHandler (
		CRPage Sender, 
		string Warning,
		ref bool Cancel
		);

	/// <summary>
	/// Events fired by Page.
	/// </summary>
	public interface ICRPageEvents_Event
	{
		/// <summary>
		/// These page-level events take no page index, since Sender is the page itself;
		/// OnRegionProcessed has no counterpart at document level.
		/// </summary>
		event ICRPageEvents_OnPageProcessedEventHandler OnPageProcessed;
		event ICRPageEvents_OnProgressEventHandler OnProgress;
		event ICRPageEvents_OnRegionProcessedEventHandler OnRegionProcessed;
		event ICRPageEvents_OnWarningEventHandler OnWarning;
	};

	//**************************************************************************
	//*
	//* IImageDocument
	//*
	//**************************************************************************

	/// <summary>
	/// Interface to ImageDocument observer events
	/// </summary>
	 public delegate void IImageDocumentEvents_TransformationMadeEventHandler (
		RotationTypeEnum Rotation,
		bool WasMirrored,
		bool WasInverted
		);

	/// <summary>
	/// Events fired by ImageDocument.
	/// </summary>
	public interface IImageDocumentEvents_Event
	{
		/// <summary>
		/// Its handler has no sender parameter, so one handler attached to several image documents
		/// cannot tell them apart from its arguments; it receives the rotation and two booleans for
		/// mirroring and inversion.
		/// </summary>
		event IImageDocumentEvents_TransformationMadeEventHandler TransformationMade;
	};


	/// <summary>
	/// Types of images
	/// </summary>
	public enum ImageTypeEnum  {
		/// <summary>
		/// IT_Base is zero and therefore the default image type.
		/// </summary>
		IT_Base = 0,
		IT_Modified = 1,
		IT_Preview = 2
	};


	/// <summary>
	/// Paper size detection mode
	/// </summary>
	public enum PaperSizeDetectionModeEnum {
		/// <summary>
		/// PSDM_Auto is zero and therefore the default detection mode.
		/// </summary>
		PSDM_Auto = 0,
		PSDM_Unknown = 1,
		PSDM_CloseToImageSize = 2
	};

	/// <summary>
	/// Modes to detect orientation of scanned images or files
	/// </summary>
	public enum OrientationDetectionModeEnum {
		/// <summary>
		/// ODM_Fast is zero, so an unset field uses the fast mode, not ODM_Normal.
		/// </summary>
		ODM_Fast = 0,
		ODM_Normal = 1,
		ODM_Thorough = 2
	};


	/// <summary>
	/// Type of monospace detection.
	/// </summary>
	public enum MonospaceDetectionModeEnum {
		/// <summary>
		/// MDM_Auto is zero and therefore the default monospace detection.
		/// </summary>
		MDM_Auto = 0,
		MDM_NotMonospace = 1,
		MDM_Monospace = 2,
		MDM_Ignore = 3
	};

	/// <summary>
	/// Image and document file formats.
	/// </summary>
	public enum ImageFileFormatEnum
	{
		/// <summary>
		/// IFF_UnknownFormat is zero; members 1 to 39 each name a container together with a colour
		/// type and compression.
		/// </summary>
		IFF_UnknownFormat = 0,
		IFF_BmpBwUncompressed = 1,
		IFF_BmpGrayUncompressed = 2,
		IFF_BmpColorUncompressed = 3,
		IFF_DcxBwPackbits = 4,
		IFF_DcxGrayPackbits = 5,
		IFF_DcxColorPackbits = 6,
		IFF_JpegGrayJfif = 7,
		IFF_JpegColorJfif = 8,
		IFF_PcxBwPackbits = 9,
		IFF_PcxGrayPackbits = 10,
		IFF_PcxColorPackbits = 11,
		IFF_PngBwPng = 12,
		IFF_PngGrayPng = 13,
		IFF_PngColorPng = 14,
		IFF_TiffBwUncompressed = 15,
		IFF_TiffBwCcittGroup3 = 16,
		IFF_TiffBwCcittGroup3Fax = 17,
		IFF_TiffBwCcittGroup4 = 18,
		IFF_TiffBwPackbits = 19,
		IFF_TiffGrayUncompressed = 20,
		IFF_TiffGrayPackbits = 21,
		IFF_TiffGrayJpegJfif = 22,
		IFF_TiffColorUncompressed = 23,
		IFF_TiffColorPackbits = 24,
		IFF_TiffColorJpegJfif = 25,
		IFF_TiffGrayContentLossless = 26,
		IFF_TiffColorContentLossless = 27,
		IFF_Jpeg2kGray = 28,
		IFF_Jpeg2kColor = 29,
		IFF_PDF = 30,
		IFF_TiffBwLZW = 31,
		IFF_TiffGrayLZW = 32,
		IFF_TiffColorLZW = 33,
		IFF_TiffBwZip = 34,
		IFF_TiffGrayZip = 35,
		IFF_TiffColorZip = 36,
		IFF_GifBwLZW = 37,
		IFF_GifGrayLZW = 38,
		IFF_GifColorLZW = 39,
		/// <summary>
		/// Values 40 to 42 are unnamed, so the sequence jumps from 39 to 43.
		/// </summary>
		IFF_JBIG2 = 43,
		IFF_WdpBw = 44,
		IFF_WdpGray = 45,
		IFF_WdpColor = 46,
		IFF_Wic = 47,
		IFF_Doc = 48,
		IFF_DocX = 49,
		IFF_Rtf = 50,
		IFF_Html = 51,
		IFF_Txt = 52,
		IFF_Odt = 53,
		IFF_Xls = 54,
		IFF_XlsX = 55,
		IFF_Ods = 56,
		IFF_Ppt = 57,
		IFF_PptX = 58,
		IFF_Odp = 59,

		/// <summary>
		/// From 60 on, members name only a container, with no colour type or compression.
		/// </summary>
		IFF_Bmp = 60,
		IFF_Dcx = 61,
		/// <summary>
		/// Value 62 is unnamed, so IFF_Gif follows IFF_Dcx with a gap of two.
		/// </summary>
		IFF_Gif = 63,
		IFF_Jpeg = 64,
		IFF_Jpeg2k = 65,
		IFF_Pcx = 66,
		IFF_Png = 67,
		IFF_Tiff = 68,
		IFF_Pbm = 69,
		IFF_Pgm = 70,
		IFF_Ppm = 71,
	};

	/// <summary>
	/// Scan brightness control flags
	/// </summary>
	[Flags]
	public enum ScanBrightnessControlEnum {
		/// <summary>
		/// Bits combine with |, for example SBC_Content | SBC_Manual = 0x0001 | 0x0004 = 5; no
		/// member is zero, so an empty mask has no name.
		/// </summary>
		SBC_Content  = 0x0001,
		SBC_Scanner  = 0x0002,
		SBC_Manual   = 0x0004
	}; //Bit

	/// <summary>
	/// Formats for gray pictures
	/// </summary>
	[Flags]
	public enum GrayPictureFormatsEnum {
		/// <summary>
		/// GPF_Auto is its own bit 0x0020 and can be combined with the format bits; GPF_Jpeg |
		/// GPF_Png = 0x0011.
		/// </summary>
		GPF_Jpeg  = 0x0001,
		GPF_Zip   = 0x0002,
		GPF_LZW   = 0x0004,
		GPF_J2K   = 0x0008,
		GPF_Png   = 0x0010,
		GPF_Auto  = 0x0020
	}; //Bit

	/// <summary>
	/// Synthesis HTML compatibility mode
	/// </summary>
	public enum HTMLFormatModeEnum {
		/// <summary>
		/// HFM_Format32 is zero and therefore the default compatibility mode.
		/// </summary>
		HFM_Format32 = 0,
		HFM_Format40 = 1,
		HFM_Format50 = 2
	};

	/// <summary>
	/// Photo processing mode
	/// </summary>
	public enum PhotoProcessingModeEnum {
		/// <summary>
		/// PPM_Auto is 2, so an unset field treats pictures as photos rather than choosing
		/// automatically.
		/// </summary>
		PPM_TreatAsPhoto = 0,
		PPM_TreatAsNonPhoto = 1,
		PPM_Auto = 2
	};


	public enum QueuePushingModeEnum 
	{
		/// <summary>
		/// Implicit values: QPM_Begin is 0 and QPM_End is 1, following declaration order.
		/// </summary>
		QPM_Begin,
		QPM_End
	};


	/// <summary>
	/// MRZ format 
	/// </summary>
	public enum MrzFormatEnum {
		/// <summary>
		/// MF_Auto is zero and therefore the default; values run from 0 to 7.
		/// </summary>
		MF_Auto    						    = 0,
		MF_ICAO                             = 1,
		MF_NationalPassportRus              = 2,
		MF_Passport					 		= 3,
		MF_OfficialTravelDocumentTwoLines   = 4,
		MF_OfficialTravelDocumentThreeLines = 5,
		MF_VisaA				            = 6,
		MF_VisaB					        = 7,
	};	


	/// <summary>
	/// Types of MRZ fields
	/// </summary>
	public enum MrzFieldTypeEnum {
		/// <summary>
		/// Values run from 0 to 12 with no gaps, one per MRZ field.
		/// </summary>
		MFT_DocumentType = 0,
		MFT_DocumentSubtype = 1,
		MFT_IssuingCountry = 2,
		MFT_LastName = 3,
		MFT_GivenName = 4,
		MFT_DocumentNumber = 5,
		MFT_Nationality = 6,
		MFT_BirthDate = 7,
		MFT_Sex = 8,
		MFT_ExpiryDate = 9,
		MFT_PersonalNumber = 10,
		MFT_OptionalDataLine1 = 11,
		MFT_OptionalDataLine2 = 12
	};

	/// <summary>
	/// MRZ  export formats
	/// </summary>
	public enum MrzExportFormatEnum {
		/// <summary>
		/// MEF_Xml is zero, so an unset field exports XML.
		/// </summary>
		MEF_Xml = 0,                           
		MEF_Json = 1,                           
	};
}
