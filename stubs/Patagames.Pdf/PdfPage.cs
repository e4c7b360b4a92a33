// Stand-in for the Patagames.Pdf SDK: a page, its size and rotation, rendering into a bitmap, its
// objects and the regeneration of its content stream after edits.
using Patagames.Pdf.Enums;

namespace Patagames.Pdf.Net
{
    public class PdfPage
    {
        internal IntPtr Handle { get; private set; }

        internal PdfPage(IntPtr handle)
        {
            Handle = handle;
            lock (Pdfium.Sync)
                OriginalRotation = (PageRotate)Pdfium.FPDFPage_GetRotation(handle);
            Rotation = OriginalRotation;
            PageObjects = new PdfPageObjectsCollection(this);
        }

        /// <summary>
        /// Width in points (1/72 inch), with the page's rotation applied.
        /// </summary>
        public float Width
        {
            get
            {
                lock (Pdfium.Sync)
                    return Pdfium.FPDF_GetPageWidthF(Handle);
            }
        }

        public float Height
        {
            get
            {
                lock (Pdfium.Sync)
                    return Pdfium.FPDF_GetPageHeightF(Handle);
            }
        }

        /// <summary>
        /// The rotation the page had in the file.
        /// </summary>
        public PageRotate OriginalRotation { get; }

        /// <summary>
        /// The rotation the page is to have; starts as the original one.
        /// </summary>
        public PageRotate Rotation { get; set; }

        public PdfPageObjectsCollection PageObjects { get; }

        /// <summary>
        /// Draws the page into the bitmap's rectangle (x, y, width, height), turned by rotate quarter
        /// turns beyond the page's own rotation.
        /// </summary>
        public void Render(PdfBitmap bitmap, int x, int y, int width, int height, PageRotate rotate, RenderFlags flags)
        {
            lock (Pdfium.Sync)
                Pdfium.FPDF_RenderPageBitmap(bitmap.Handle, Handle, x, y, width, height, (int)rotate, (int)flags);
        }

        /// <summary>
        /// Writes the page's objects back into its content stream.
        /// </summary>
        public bool GenerateContent()
        {
            lock (Pdfium.Sync)
                return Pdfium.FPDFPage_GenerateContent(Handle) != 0;
        }

        internal void Close()
        {
            if (Handle == IntPtr.Zero)
                return;
            lock (Pdfium.Sync)
                Pdfium.FPDF_ClosePage(Handle);
            Handle = IntPtr.Zero;
        }
    }

    public class PdfPageObjectsCollection
    {
        private readonly PdfPage _page;

        internal PdfPageObjectsCollection(PdfPage page)
        {
            _page = page;
        }

        public int Count
        {
            get
            {
                lock (Pdfium.Sync)
                    return Pdfium.FPDFPage_CountObjects(_page.Handle);
            }
        }

        public PdfPageObject this[int index]
        {
            get
            {
                IntPtr handle;
                int type;
                lock (Pdfium.Sync)
                {
                    handle = Pdfium.FPDFPage_GetObject(_page.Handle, index);
                    type = handle == IntPtr.Zero ? 0 : Pdfium.FPDFPageObj_GetType(handle);
                }
                if (handle == IntPtr.Zero)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return type == PdfPageObject.TextType ? new PdfTextObject(handle) : new PdfPageObject(handle);
            }
        }

        /// <summary>
        /// Takes the object off the page and frees it; the objects after it move down one place.
        /// </summary>
        public void RemoveAt(int index)
        {
            lock (Pdfium.Sync)
            {
                var handle = Pdfium.FPDFPage_GetObject(_page.Handle, index);
                if (handle == IntPtr.Zero || Pdfium.FPDFPage_RemoveObject(_page.Handle, handle) == 0)
                    throw new ArgumentOutOfRangeException(nameof(index));
                Pdfium.FPDFPageObj_Destroy(handle);
            }
        }
    }

    public class PdfPageObject
    {
        internal const int TextType = 1;

        internal IntPtr Handle { get; }

        internal PdfPageObject(IntPtr handle)
        {
            Handle = handle;
        }

        public FS_MATRIX Matrix
        {
            get
            {
                lock (Pdfium.Sync)
                {
                    Pdfium.FPDFPageObj_GetMatrix(Handle, out var matrix);
                    return matrix;
                }
            }
        }
    }

    public class PdfTextObject : PdfPageObject
    {
        internal PdfTextObject(IntPtr handle) : base(handle)
        {
        }
    }
}
