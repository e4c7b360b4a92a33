/*
 * Single-bit barcode module flags that combine with OR into one mask.
 */
using System;

namespace GarroNo
{
	[Flags]
	public enum AvailableBarcodeModulesFlags
	{
		ABM_1D = 0x1,
		ABM_PDF417 = 0x2,
		ABM_Aztec = 0x4,
		ABM_QRCode = 0x8,
		ABM_MaxiCode = 0x10,
		ABM_DataMatrix = 0x20,
		ABM_Autolocation = 0x40
	}
}
