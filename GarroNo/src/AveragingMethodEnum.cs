/*
 * Two averaging method choices, AM_Macro as 0 and AM_Micro as 1.
 */
namespace GarroNo
{
	public enum AveragingMethodEnum
	{
		AM_Macro,
		AM_Micro
	}
}
