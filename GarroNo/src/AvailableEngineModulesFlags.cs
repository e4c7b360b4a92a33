/*
 * Single-bit engine module flags that combine with OR into one mask, so one value can name several
 * modules at once.
 */
using System;

namespace GarroNo
{
	[Flags]
	public enum AvailableEngineModulesFlags
	{
		AEM_ProcessAsPlainText = 0x1,
		AEM_Process = 0x2,
		AEM_Analyze = 0x4,
		AEM_Recognize = 0x8,
		AEM_Synthesize = 0x10,
		/// <summary>
		/// No member uses 0x20 or 0x40, so the values jump from 0x10 straight to 0x80.
		/// </summary>
		AEM_CyrillicHandprint = 0x80,
		AEM_OMR = 0x100,
		AEM_ExtendedCharacterInfo = 0x200,
		AEM_OpenPDF = 0x400,
		AEM_UserPatterns = 0x800,
		AEM_BalancedMode = 0x1000,
		AEM_FastMode = 0x2000,
		AEM_CameraOCR = 0x4000,
		AEM_ColorFiltering = 0x8000,
		AEM_BCR = 0x10000,
		AEM_Classification = 0x20000,
		AEM_MRZCapture = 0x40000,
		AEM_OpenOfficeFormats = 0x80000,
		AEM_Comparator = 0x100000
	}
}
