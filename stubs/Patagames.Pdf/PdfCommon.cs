// Stand-in for the Patagames.Pdf SDK: library start-up. It starts PDFium; the key the caller may
// pass is not looked at (no licence of this SDK is checked or made here).
namespace Patagames.Pdf.Net
{
    public static class PdfCommon
    {
        public static bool IsInitialize { get; private set; }

        public static void Initialize(string licenseKey = null)
        {
            lock (Pdfium.Sync)
            {
                if (IsInitialize)
                    return;
                Pdfium.FPDF_InitLibrary();
                IsInitialize = true;
            }
        }
    }
}
