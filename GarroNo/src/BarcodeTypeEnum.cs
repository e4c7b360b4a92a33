/*
 * Barcode types, each a single bit, plus two masks that combine many of them; the enum has no
 * [Flags] attribute.
 */
namespace GarroNo
{
	public enum BarcodeTypeEnum
	{
		BT_Unknown = 0,
		BT_Code39 = 0x1,
		BT_Interleaved25 = 0x2,
		BT_EAN13 = 0x4,
		BT_Code128 = 0x8,
		BT_EAN8 = 0x10,
		BT_PDF417 = 0x20,
		BT_Codabar = 0x40,
		BT_UPCE = 0x80,
		BT_Industrial25 = 0x100,
		BT_IATA25 = 0x200,
		BT_Matrix25 = 0x400,
		BT_Code93 = 0x800,
		BT_PostNet = 0x1000,
		BT_UCC128 = 0x2000,
		BT_Patch = 0x4000,
		BT_Aztec = 0x8000,
		BT_DataMatrix = 0x10000,
		BT_QRCode = 0x20000,
		BT_UPCA = 0x40000,
		BT_MaxiCode = 0x80000,
		BT_Code32 = 0x100000,
		BT_FullAscii = 0x200000,
		BT_IntelligentMail = 0x400000,
		BT_RoyalMail4State = 0x800000,
		BT_KIX = 0x1000000,
		BT_Australia4State = 0x2000000,
		BT_JapanPost = 0x4000000,
		/// <summary>
		/// 0x3FEFFF sets bits 0 through 21 except 0x1000, so it covers BT_Code39 to BT_FullAscii
		/// without BT_PostNet.
		/// </summary>
		BT_AutodetectWithoutPostal = 0x3FEFFF,
		/// <summary>
		/// 0x7FFFFFF sets bits 0 through 26, covering every single-bit member up to BT_JapanPost.
		/// </summary>
		BT_Autodetect = 0x7FFFFFF
	}
}
