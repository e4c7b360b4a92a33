/*
 * Ten block types numbered 0 to 9, with BT_AutoAnalysis last at 9.
 */
namespace GarroNo
{
	public enum BlockTypeEnum
	{
		BT_Text,
		BT_RasterPicture,
		BT_Table,
		BT_Barcode,
		BT_Checkmark,
		BT_CheckmarkGroup,
		BT_VectorPicture,
		BT_Separator,
		BT_SeparatorGroup,
		BT_AutoAnalysis
	}
}
