/*
 * Three case recognition modes, numbered 0 to 2 in declared order.
 */
namespace GarroNo
{
	public enum CaseRecognitionModeEnum
	{
		CRM_AutoCase,
		CRM_SmallCase,
		CRM_CapitalCase
	}
}
