/*
 * Single-bit text type flags from 0x1 to 0x800 with no gaps, combined with OR into one mask.
 */
using System;

namespace GarroNo
{
	[Flags]
	public enum AvailableTextTypesFlags
	{
		ATT_Normal = 0x1,
		ATT_Typewriter = 0x2,
		ATT_Matrix = 0x4,
		ATT_Index = 0x8,
		ATT_Handprinted = 0x10,
		ATT_OCR_A = 0x20,
		ATT_OCR_B = 0x40,
		ATT_MICR_E13B = 0x80,
		ATT_Gothic = 0x100,
		ATT_MICR_CMC7 = 0x200,
		ATT_Advanced = 0x400,
		ATT_Receipt = 0x800
	}
}
