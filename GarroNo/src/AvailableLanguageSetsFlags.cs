/*
 * Single-bit language set flags, one per member from 0x1 up to 0x4000, combined with OR into a
 * mask.
 */
using System;

namespace GarroNo
{
	[Flags]
	public enum AvailableLanguageSetsFlags
	{
		ALS_Standard = 0x1,
		ALS_DataCapture = 0x2,
		ALS_Artificial = 0x4,
		ALS_ContentXIX = 0x8,
		ALS_Programming = 0x10,
		ALS_User = 0x20,
		ALS_Chinese = 0x40,
		ALS_Hebrew = 0x80,
		ALS_Thai = 0x100,
		ALS_Vietnamese = 0x200,
		ALS_Arabic = 0x400,
		ALS_Japanese = 0x800,
		ALS_Korean = 0x1000,
		ALS_Burmese = 0x2000,
		ALS_Farsi = 0x4000
	}
}
