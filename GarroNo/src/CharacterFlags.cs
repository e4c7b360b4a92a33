/*
 * Character flags as spaced single bits that combine with OR into one mask.
 */
using System;

namespace GarroNo
{
	[Flags]
	public enum CharacterFlags
	{
		CFL_Subscript = 0x1,
		CFL_Superscript = 0x2,
		CFL_Suspicious = 0x100,
		CFL_Proofed = 0x800,
		CFL_LanguageID = 0x10000,
		CFL_LanguageName = 0x20000
	}
}
