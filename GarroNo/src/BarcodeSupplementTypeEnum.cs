/*
 * Supplement types as single bits; BS_Autodetect, 0x7, ORs all three together.
 */
namespace GarroNo
{
	public enum BarcodeSupplementTypeEnum
	{
		BS_Void = 0x1,
		BS_2Digits = 0x2,
		BS_5Digits = 0x4,
		BS_Autodetect = 0x7
	}
}
