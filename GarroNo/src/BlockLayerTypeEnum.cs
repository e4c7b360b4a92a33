/*
 * Three block layer kinds, numbered 0 to 2 in declared order.
 */
namespace GarroNo
{
	public enum BlockLayerTypeEnum
	{
		BLT_Background,
		BLT_Foreground,
		BLT_Hidden
	}
}
