/*
 * Barcode orientations as single bits; BO_Autodetect, 0xF, is all four directions ORed together.
 */
namespace GarroNo
{
	public enum BarcodeOrientationEnum
	{
		BO_Unknown = 0,
		BO_LeftToRight = 0x1,
		BO_DownToTop = 0x2,
		BO_RightToLeft = 0x4,
		BO_TopToDown = 0x8,
		BO_Autodetect = 0xF
	}
}
