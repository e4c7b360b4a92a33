/*
 * Four checkmark shapes numbered 0 to 3, with CMT_Circle last at 3.
 */
namespace GarroNo
{
	public enum CheckmarkTypeEnum
	{
		CMT_Square,
		CMT_Empty,
		CMT_Custom,
		CMT_Circle
	}
}
