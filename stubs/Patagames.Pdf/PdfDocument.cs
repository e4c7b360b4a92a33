// Stand-in for the Patagames.Pdf SDK: a document loaded from memory, its pages, and saving it.
using System.Runtime.InteropServices;
using Patagames.Pdf.Enums;

namespace Patagames.Pdf.Net
{
    public class PdfDocument : IDisposable
    {
        internal IntPtr Handle { get; private set; }
        // PDFium reads the file from this memory for the document's whole life.
        private IntPtr _data;

        public PdfPageCollection Pages { get; }

        private PdfDocument(IntPtr handle, IntPtr data)
        {
            Handle = handle;
            _data = data;
            Pages = new PdfPageCollection(this);
        }

        public static PdfDocument Load(byte[] data, string password = null)
        {
            if (!PdfCommon.IsInitialize)
                throw new InvalidOperationException("PdfCommon.Initialize() was not called");
            var mem = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, mem, data.Length);
            IntPtr doc;
            uint error;
            lock (Pdfium.Sync)
            {
                doc = Pdfium.FPDF_LoadMemDocument(mem, data.Length, password);
                error = doc == IntPtr.Zero ? Pdfium.FPDF_GetLastError() : 0;
            }
            if (doc == IntPtr.Zero)
            {
                Marshal.FreeHGlobal(mem);
                throw new InvalidDataException($"The PDF document could not be loaded (PDFium error {error})");
            }
            return new PdfDocument(doc, mem);
        }

        public static PdfDocument Load(string path, string password = null)
        {
            return Load(File.ReadAllBytes(path), password);
        }

        /// <summary>
        /// Writes the whole document (with the pages' regenerated content) to a new file.
        /// </summary>
        public void Save(string fileName, SaveFlags flags)
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Pdfium.WriteBlockHandler writer = (self, data, size) =>
                {
                    var buffer = new byte[(int)size];
                    Marshal.Copy(data, buffer, 0, buffer.Length);
                    stream.Write(buffer, 0, buffer.Length);
                    return 1;
                };
                var fileWrite = new Pdfium.FileWrite { Version = 1, WriteBlock = Marshal.GetFunctionPointerForDelegate(writer) };
                int ok;
                lock (Pdfium.Sync)
                    ok = Pdfium.FPDF_SaveAsCopy(Handle, ref fileWrite, (int)flags);
                GC.KeepAlive(writer);
                if (ok == 0)
                    throw new IOException("The PDF document could not be saved: " + fileName);
            }
        }

        public void Dispose()
        {
            if (Handle == IntPtr.Zero)
                return;
            Pages.Close();
            lock (Pdfium.Sync)
                Pdfium.FPDF_CloseDocument(Handle);
            Handle = IntPtr.Zero;
            Marshal.FreeHGlobal(_data);
            _data = IntPtr.Zero;
        }
    }

    public class PdfPageCollection
    {
        private readonly PdfDocument _document;
        private readonly Dictionary<int, PdfPage> _pages = new Dictionary<int, PdfPage>();

        internal PdfPageCollection(PdfDocument document)
        {
            _document = document;
        }

        public int Count
        {
            get
            {
                lock (Pdfium.Sync)
                    return Pdfium.FPDF_GetPageCount(_document.Handle);
            }
        }

        /// <summary>
        /// A page is loaded on first use and stays open until the document is disposed, so edits
        /// made through it are what Save writes.
        /// </summary>
        public PdfPage this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                if (!_pages.TryGetValue(index, out var page))
                {
                    IntPtr handle;
                    lock (Pdfium.Sync)
                        handle = Pdfium.FPDF_LoadPage(_document.Handle, index);
                    if (handle == IntPtr.Zero)
                        throw new InvalidDataException($"Page {index} could not be loaded");
                    page = new PdfPage(handle);
                    _pages[index] = page;
                }
                return page;
            }
        }

        internal void Close()
        {
            foreach (var page in _pages.Values)
                page.Close();
            _pages.Clear();
        }
    }
}
