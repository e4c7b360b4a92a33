/*
 * Single-bit visual component flags that combine with OR into one mask.
 */
using System;

namespace GarroNo
{
	[Flags]
	public enum AvailableVisualComponentsFlags
	{
		AVC_ImageViewer = 0x1,
		AVC_DocumentViewer = 0x2,
		AVC_TextEditor = 0x4,
		AVC_TextValidator = 0x8,
		AVC_Scanning = 0x10,
		AVC_Training = 0x20
	}
}
