/*
 * Lists the ALTO version choices, numbered from 0 in declared order.
 */
namespace GarroNo
{
	public enum AltoVersionEnum
	{
		AV_Version20,
		AV_Version21,
		AV_Version30,
		AV_Version31,
		AV_Version40,
		AV_Version41,
		AV_Version42
	}
}
