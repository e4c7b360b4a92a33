/*
 * Seven block roles, with BR_Unknown as 0 and the rest following in order.
 */
namespace GarroNo
{
	public enum BlockRoleEnum
	{
		BR_Unknown,
		BR_RunningTitle,
		BR_MainText,
		BR_IncutText,
		BR_Caption,
		BR_LineNumbers,
		BR_Artefact
	}
}
