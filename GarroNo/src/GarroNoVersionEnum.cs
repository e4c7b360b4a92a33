/*
 * Holds a single member, CREV_Reserved, whose value is 0.
 */
namespace GarroNo
{
	public enum GarroNoVersionEnum
	{
		CREV_Reserved
	}
}
