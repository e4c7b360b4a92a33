/*
 * Eleven business card field types numbered 0 to 10, with BCFT_Unknown last.
 */
namespace GarroNo
{
	public enum BusinessCardFieldTypeEnum
	{
		BCFT_Phone,
		BCFT_Fax,
		BCFT_Mobile,
		BCFT_Email,
		BCFT_Web,
		BCFT_Address,
		BCFT_Name,
		BCFT_Company,
		BCFT_Job,
		BCFT_Text,
		BCFT_Unknown
	}
}
