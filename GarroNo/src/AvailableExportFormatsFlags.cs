/*
 * Single-bit export format flags combined with OR; no member has the value 0x10 or 0x400.
 */
using System;

namespace GarroNo
{
	[Flags]
	public enum AvailableExportFormatsFlags
	{
		AEF_RTF = 0x1,
		AEF_HTML = 0x2,
		AEF_XLS = 0x4,
		AEF_PDF = 0x8,
		AEF_Text = 0x20,
		AEF_PDFImageOnly = 0x40,
		AEF_XML = 0x80,
		AEF_PPT = 0x100,
		AEF_PDFA = 0x200,
		AEF_PDFMRC = 0x800,
		AEF_ALTO = 0x1000,
		AEF_EPUB = 0x2000,
		AEF_FB2 = 0x4000,
		AEF_ODT = 0x8000,
		AEF_XPS = 0x10000
	}
}
