/*
 * Parts a business card field can be split into, numbered 0 to 17 in declared order: names first,
 * then phone, address and job parts.
 */
namespace GarroNo
{
	public enum BusinessCardFieldComponentTypeEnum
	{
		BCFCT_FirstName,
		BCFCT_MiddleName,
		BCFCT_LastName,
		BCFCT_ExtraName,
		BCFCT_Title,
		BCFCT_Degree,
		BCFCT_PhonePrefix,
		BCFCT_PhoneCountryCode,
		BCFCT_PhoneCode,
		BCFCT_PhoneBody,
		BCFCT_PhoneExtension,
		BCFCT_ZipCode,
		BCFCT_Country,
		BCFCT_City,
		BCFCT_StreetAddress,
		BCFCT_Region,
		BCFCT_JobPosition,
		BCFCT_JobDepartment
	}
}
