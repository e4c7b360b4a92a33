using System;
using System.IO;
using SkiaSharp;
using MyShapes;

namespace MainHelpers
{
    /// <summary>
    /// Loading, saving and cutting SKBitmaps.
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// Decodes the picture file; the file is read at once and not held open.
        /// </summary>
        public static SKBitmap Load(string fileName)
        {
            return Load(File.ReadAllBytes(fileName));
        }

        public static SKBitmap Load(byte[] data)
        {
            var bmp = SKBitmap.Decode(data);
            if (bmp == null)
                throw new InvalidDataException("Not a picture that can be decoded");
            return bmp;
        }

        /// <summary>
        /// Saves in the format the file's extension names: .jpg/.jpeg as JPEG, .webp as WebP,
        /// anything else as PNG. <paramref name="quality"/> is 0..100 (JPEG and WebP).
        /// </summary>
        public static void Save(this SKBitmap bmp, string fileName, int quality = 100)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            var format = ext == ".jpg" || ext == ".jpeg" ? SKEncodedImageFormat.Jpeg
                : ext == ".webp" ? SKEncodedImageFormat.Webp
                : SKEncodedImageFormat.Png;
            Save(bmp, fileName, format, quality);
        }

        public static void Save(this SKBitmap bmp, string fileName, SKEncodedImageFormat format, int quality)
        {
            using var data = bmp.Encode(format, quality);
            if (data == null)
                throw new InvalidOperationException($"The picture can't be encoded as {format}");
            using var stream = File.Create(fileName);
            data.SaveTo(stream);
        }

        public static void SaveJpeg(this SKBitmap bmp, string fileName, int quality)
        {
            Save(bmp, fileName, SKEncodedImageFormat.Jpeg, quality);
        }

        public static SKBitmap Clone(this SKBitmap bmp)
        {
            return bmp.Copy();
        }

        /// <summary>
        /// A copy of the part <paramref name="rect"/> of the picture (cut to the picture's bounds).
        /// </summary>
        public static SKBitmap Clone(this SKBitmap bmp, MyRect rect)
        {
            var r = SKRectI.Intersect(new SKRectI((int)rect.X, (int)rect.Y, (int)(rect.X + rect.Width), (int)(rect.Y + rect.Height)),
                new SKRectI(0, 0, bmp.Width, bmp.Height));
            var result = new SKBitmap(new SKImageInfo(Math.Max(r.Width, 0), Math.Max(r.Height, 0), bmp.ColorType, bmp.AlphaType));
            if (r.Width > 0 && r.Height > 0)
                bmp.ExtractSubset(result, r);
            return result.Width > 0 && result.Height > 0 ? result.Copy() : result;
        }

        public static SKBitmap Crop(this SKBitmap bmp, MyRect rect)
        {
            return Clone(bmp, rect);
        }

        /// <summary>
        /// SKBitmaps hold no resolution: kept so that the callers' code stands; it changes nothing.
        /// </summary>
        public static void SetResolution(this SKBitmap bmp, float dpiX, float dpiY)
        {
        }
    }
}
