using SkiaSharp;

namespace Helpers
{
    /// <summary>
    /// A page image loaded from a file, with a tag (the file it came from) carried beside it.
    /// </summary>
    public class SKBitmapTag : IDisposable
    {
        public SKBitmap Image { get; private set; }
        public object Tag { get; set; }

        public SKBitmapTag(string fileName)
        {
            Image = MainHelpers.ImageExtensions.Load(fileName);
            Tag = fileName;
        }

        public int Width => Image.Width;
        public int Height => Image.Height;
        public System.Drawing.Size Size => new System.Drawing.Size(Image.Width, Image.Height);

        public void Dispose()
        {
            Image?.Dispose();
            Image = null;
        }
    }
}
