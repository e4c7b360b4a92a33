/*
 * Three bitmap bit format choices, numbered 0 to 2 in declared order.
 */
namespace GarroNo
{
	public enum BitmapBitsFormatEnum
	{
		BBF_BlackAndWhite,
		BBF_Gray,
		BBF_Color
	}
}
