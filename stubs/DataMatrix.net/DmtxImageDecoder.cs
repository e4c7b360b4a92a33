// Stand-in for DataMatrix.net's DmtxImageDecoder: finds the Data Matrix symbols in an image and
// returns their texts, handed on to ZXing.Net's Data Matrix reader.
using SkiaSharp;
using ZXing;
using ZXing.Common;

namespace DataMatrix.net
{
    public class DmtxImageDecoder
    {
        /// <summary>
        /// Texts of at most maxResultCount symbols; what is not found within timeOut is not waited for.
        /// </summary>
        public List<string> DecodeImage(SKBitmap image, int maxResultCount, TimeSpan timeOut)
        {
            using (var bgra = image.Copy(SKColorType.Bgra8888))
            {
                var source = new RGBLuminanceSource(bgra.Bytes, bgra.Width, bgra.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
                var reader = new BarcodeReaderGeneric
                {
                    AutoRotate = true,
                    Options = new DecodingOptions
                    {
                        TryHarder = true,
                        TryInverted = true,
                        PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.DATA_MATRIX },
                    },
                };
                var task = Task.Run(() => reader.DecodeMultiple(source));
                var results = new List<string>();
                if (!task.Wait(timeOut) || task.Result == null)
                    return results;
                foreach (var result in task.Result.Take(maxResultCount))
                    results.Add(result.Text);
                return results;
            }
        }
    }
}
