/*
 * Four background color mode choices, numbered 0 to 3 in declared order.
 */
namespace GarroNo
{
	public enum BackgroundColorModeEnum
	{
		BCM_DontSave,
		BCM_BlackWhite,
		BCM_ColorForInverted,
		BCM_Color
	}
}
