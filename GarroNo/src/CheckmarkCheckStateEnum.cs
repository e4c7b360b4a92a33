/*
 * Four checkmark states, numbered 0 to 3 in declared order.
 */
namespace GarroNo
{
	public enum CheckmarkCheckStateEnum
	{
		CMCS_NotChecked,
		CMCS_Checked,
		CMCS_Corrected,
		CMCS_NotRecognized
	}
}
