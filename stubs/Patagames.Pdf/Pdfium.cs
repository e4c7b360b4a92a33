// Stand-in for the Patagames.Pdf SDK: the PDFium entry points the stand-in classes hand on to.
// The library is the libpdfium that PDFtoImage brings (bblanchon.PDFium natives).
using System.Runtime.InteropServices;

namespace Patagames.Pdf
{
    internal static class Pdfium
    {
        private const string Lib = "pdfium";

        /// <summary>
        /// PDFium is not thread-safe; every call into it goes under this lock.
        /// </summary>
        internal static readonly object Sync = new object();

        [DllImport(Lib)] internal static extern void FPDF_InitLibrary();
        [DllImport(Lib)] internal static extern IntPtr FPDF_LoadMemDocument(IntPtr data, int size, [MarshalAs(UnmanagedType.LPStr)] string password);
        [DllImport(Lib)] internal static extern void FPDF_CloseDocument(IntPtr document);
        [DllImport(Lib)] internal static extern uint FPDF_GetLastError();
        [DllImport(Lib)] internal static extern int FPDF_GetPageCount(IntPtr document);
        [DllImport(Lib)] internal static extern IntPtr FPDF_LoadPage(IntPtr document, int index);
        [DllImport(Lib)] internal static extern void FPDF_ClosePage(IntPtr page);
        [DllImport(Lib)] internal static extern float FPDF_GetPageWidthF(IntPtr page);
        [DllImport(Lib)] internal static extern float FPDF_GetPageHeightF(IntPtr page);
        [DllImport(Lib)] internal static extern int FPDFPage_GetRotation(IntPtr page);
        [DllImport(Lib)] internal static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int startX, int startY, int sizeX, int sizeY, int rotate, int flags);
        [DllImport(Lib)] internal static extern int FPDFPage_CountObjects(IntPtr page);
        [DllImport(Lib)] internal static extern IntPtr FPDFPage_GetObject(IntPtr page, int index);
        [DllImport(Lib)] internal static extern int FPDFPage_RemoveObject(IntPtr page, IntPtr pageObject);
        [DllImport(Lib)] internal static extern int FPDFPage_GenerateContent(IntPtr page);
        [DllImport(Lib)] internal static extern void FPDFPageObj_Destroy(IntPtr pageObject);
        [DllImport(Lib)] internal static extern int FPDFPageObj_GetType(IntPtr pageObject);
        [DllImport(Lib)] internal static extern int FPDFPageObj_GetMatrix(IntPtr pageObject, out FS_MATRIX matrix);
        [DllImport(Lib)] internal static extern IntPtr FPDFBitmap_Create(int width, int height, int alpha);
        [DllImport(Lib)] internal static extern void FPDFBitmap_Destroy(IntPtr bitmap);
        [DllImport(Lib)] internal static extern int FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color);
        [DllImport(Lib)] internal static extern IntPtr FPDFBitmap_GetBuffer(IntPtr bitmap);
        [DllImport(Lib)] internal static extern int FPDFBitmap_GetStride(IntPtr bitmap);
        [DllImport(Lib)] internal static extern int FPDF_SaveAsCopy(IntPtr document, ref FileWrite fileWrite, int flags);

        /// <summary>
        /// FPDF_FILEWRITE: a version and the block writer PDFium calls while saving.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct FileWrite
        {
            public int Version;
            public IntPtr WriteBlock;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int WriteBlockHandler(IntPtr self, IntPtr data, nuint size);
    }
}
