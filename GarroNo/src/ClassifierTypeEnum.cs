/*
 * Classifier kinds as single-bit flags that combine with OR.
 */
using System;

namespace GarroNo
{
	[Flags]
	public enum ClassifierTypeEnum
	{
		CT_Image = 0x1,
		CT_Text = 0x2,
		CT_Combined = 0x4
	}
}
