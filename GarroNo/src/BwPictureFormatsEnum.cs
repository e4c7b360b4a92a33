/*
 * Black-and-white picture format flags, each one bit, that combine with OR.
 */
using System;

namespace GarroNo
{
	[Flags]
	public enum BwPictureFormatsEnum
	{
		BWPF_CCITT4 = 0x1,
		BWPF_JBIG2 = 0x2,
		BWPF_JBIG2Lossless = 0x4,
		BWPF_Auto = 0x8
	}
}
