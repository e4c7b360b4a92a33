// Stand-in for the Patagames.Pdf SDK: a PDFium bitmap that pages render into, given to the caller
// as a SkiaSharp bitmap.
using System.Runtime.InteropServices;
using SkiaSharp;

namespace Patagames.Pdf.Net
{
    public class PdfBitmap : IDisposable
    {
        internal IntPtr Handle { get; private set; }
        public int Width { get; }
        public int Height { get; }

        public PdfBitmap(int width, int height, bool useAlphaChannel)
        {
            Width = width;
            Height = height;
            lock (Pdfium.Sync)
                Handle = Pdfium.FPDFBitmap_Create(width, height, useAlphaChannel ? 1 : 0);
            if (Handle == IntPtr.Zero)
                throw new OutOfMemoryException($"A {width} x {height} bitmap could not be made");
        }

        public void FillRect(int left, int top, int width, int height, FS_COLOR color)
        {
            lock (Pdfium.Sync)
                Pdfium.FPDFBitmap_FillRect(Handle, left, top, width, height, color.ToArgb());
        }

        /// <summary>
        /// A copy of the pixels (PDFium keeps them as BGRA, not premultiplied); the caller disposes it.
        /// </summary>
        public SKBitmap Image
        {
            get
            {
                var image = new SKBitmap(new SKImageInfo(Width, Height, SKColorType.Bgra8888, SKAlphaType.Unpremul));
                lock (Pdfium.Sync)
                {
                    var buffer = Pdfium.FPDFBitmap_GetBuffer(Handle);
                    int stride = Pdfium.FPDFBitmap_GetStride(Handle);
                    var row = new byte[Width * 4];
                    var pixels = image.GetPixels();
                    for (int y = 0; y < Height; y++)
                    {
                        Marshal.Copy(buffer + y * stride, row, 0, row.Length);
                        Marshal.Copy(row, 0, pixels + y * image.RowBytes, row.Length);
                    }
                }
                return image;
            }
        }

        public void Dispose()
        {
            if (Handle == IntPtr.Zero)
                return;
            lock (Pdfium.Sync)
                Pdfium.FPDFBitmap_Destroy(Handle);
            Handle = IntPtr.Zero;
        }
    }
}
