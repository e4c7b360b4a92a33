/*
 * Reads barcodes from an image file or an SKBitmap with ZXing and gathers them in the public
 * Barcodes list, which GetResult and GetForPatternResult then read. Processed is the main entry
 * point. It calls Recognize(string), which clears the list, loads the image and passes it to
 * Recognize(SKBitmap). If ZXing finds nothing, Processed tries a DataMatrix.net decoder on the
 * same file. The ZXing reader is built once and reused, but its format list is rebuilt from
 * TypeBarcode on every recognition, so changes to TypeBarcode or AutoRotate apply from the next
 * call. Recognition failures come back as message strings or PSResult values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;
using SkiaSharp;
using MainHelpers;
namespace OCRModules
{
    public class ClassRecognizeBarcode
    {
        /// <summary>
        /// Comma-separated format names that must match ZXing enum names exactly, such as
        /// "QR_CODE,EAN_13". Only the whole string is trimmed, so no entry may have spaces around
        /// it. An empty value means every supported format.
        /// </summary>
        public string TypeBarcode { get; set; } = "";
        /// <summary>
        /// Decides only whether GetResult returns the whole list or a single item; ZXing always
        /// decodes with DecodeMultiple either way.
        /// </summary>
        public bool FindMultiple { get; set; } = true;
        /// <summary>
        /// Copied into the reader by CreateReader on every Recognize call.
        /// </summary>
        public bool AutoRotate { get; set; } = true;
        /// <summary>
        /// Filled by Recognize(SKBitmap) and, in Processed, by the DataMatrix fallback; each
        /// Recognize call clears it first.
        /// </summary>
        public List<BarcodeItem> Barcodes = new List<BarcodeItem>();
        /// <summary>
        /// Created lazily by CreateReader and kept for later calls.
        /// </summary>
        private BarcodeReader<SKBitmap> ThisReader;
        /// <summary>
        /// The return type is object. With FindMultiple it is a List&lt;BarcodeItem&gt;, otherwise
        /// a single BarcodeItem, so callers must check which one they got. The items come from each
        /// stored item's Copy().
        /// </summary>
        public object GetResult()
        {
            var _Barcodes = new List<BarcodeItem>();
            foreach (var barcode in Barcodes)
            {
                _Barcodes.Add(barcode.Copy());
            }
            if (FindMultiple)
            {
                return _Barcodes;
            }
            /// Wenn nicht mehrere dann ein Element oder nicht erkannt
            if (_Barcodes.Count == 0)
            {
                // Placeholder when nothing was read; every field except Value keeps its default.
                return new BarcodeItem
                {
                    Value = "Not recognized"
                };
            }
            return _Barcodes[0];
        }
        /// Suche nach dem ersten gelesenen Code der kein Pharmacode ist
        public BarcodeItem GetForPatternResult(int minCount)
        {
            // Returned unchanged as an empty item when no barcode qualifies.
            var res = new BarcodeItem();
            foreach (var barcode in Barcodes)
            {
                // A minCount of zero or less turns off the length check. With minCount 5, the
                // value "1234" is skipped and "12345" is taken. The stored item itself is
                // returned, not a copy.
                if (barcode.Type != "PHARMA_CODE" && (minCount <= 0 || barcode.Value.Length >= minCount))
                {
                    res = barcode;
                    break;
                }
            }
            return res;
        }
        /// Erkennt und liest den Barcode
        public PSResult Processed(string fileImage)
        {
            try
            {
                // An empty string means success, even when nothing was found; any other text is an
                // exception message.
                var s = Recognize(fileImage);
                if (s.Length > 0)
                {
                    return PSResult.InternalError(s);
                }
                if (Barcodes.Count == 0)
                {
                    // The fallback runs only when ZXing found nothing, and it adds to the same
                    // list.
                    ProcessedDataMatrix(fileImage);
                }
                if (Barcodes.Count == 0)
                {
                    // The error is reported as this constant key string, not as readable text.
                    return PSResult.Error("ERRORCONST_BARCODENOTFOUND");
                }
                return PSResult.Success();
            }
            catch (Exception ex)
            {
                return PSResult.InternalError(ex.Message);
            }
        }
        private void ProcessedDataMatrix(string fileImage)
        {
            string purOk;
            DataMatrix.net.DmtxImageDecoder decoder;
            // Any failure while loading or decoding is swallowed here, so Processed then reports
            // the barcode as not found.
            try
            {
                // The fallback decodes only when TypeBarcode is empty or has an exact DATA_MATRIX
                // entry.
                purOk = TypeBarcode.Trim();
                if (purOk.Length == 0)
                {
                    purOk = "DATA_MATRIX";
                }
                foreach (var typee in purOk.Split(','))
                {
                    if (typee == "DATA_MATRIX")
                    {
                        using (var img = ImageExtensions.Load(fileImage))
                        {
                            decoder = new DataMatrix.net.DmtxImageDecoder();
                            foreach (var res in decoder.DecodeImage(img, 1, new TimeSpan(0, 0, 10)))
                            {
                                // The decoder yields only text, so the location is left as
                                // Point.Empty.
                                Barcodes.Add(new BarcodeItem { Location = Point.Empty, Type = "DATA_MATRIX", Value = res });
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        public string Recognize(string fileImage)
        {
            try
            {
                // Clearing before the load means a failed load leaves the list empty rather than
                // holding the previous results.
                Barcodes.Clear();
                using (var image = ImageExtensions.Load(fileImage))
                {
                    // The bitmap overload clears the list again and rebuilds the reader options
                    // from TypeBarcode.
                    return Recognize(image);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        public string Recognize(SKBitmap image)
        {
            try
            {
                Barcodes.Clear();
                CreateReader();
                // A null or empty result means nothing was found, and that still returns an empty
                // string.
                var results = ThisReader.DecodeMultiple(image);
                if (results == null || results.Length == 0)
                {
                    return "";
                }
                foreach (var result in results)
                {
                    // PHARMA_CODE results are dropped unless TypeBarcode contains that text as a
                    // substring. With an empty TypeBarcode the reader still looks for PHARMA_CODE,
                    // but its results are discarded here.
                    var res = result.BarcodeFormat.ToString();
                    /// PharmaCode ignorieren
                    if (res != "PHARMA_CODE" || TypeBarcode.Contains(res))
                    {
                        Barcodes.Add(new BarcodeItem
                        {
                            Value = result.Text,
                            Type = result.BarcodeFormat.ToString(),
                            Location = GetPoint(result.ResultPoints)
                        });
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Uses only the first result point, truncated toward zero. For example, (12.7, 40.2)
        /// becomes (12, 40). Without points it returns Point.Empty.
        /// </summary>
        private Point GetPoint(ResultPoint[] resultPoints)
        {
            if (resultPoints == null || resultPoints.Length == 0)
            {
                return Point.Empty;
            }
            return new Point((int)resultPoints[0].X, (int)resultPoints[0].Y);
        }
        private void CreateReader()
        {
            // Built only on the first call, with the SkiaSharp luminance factory and a
            // HybridBinarizer. TryHarder and TryInverted are set only at this point; every other
            // option is reset on each call below.
            ThisReader ??= new BarcodeReader<SKBitmap>(null, CreateLuminanceSource,
                source => new ZXing.Common.HybridBinarizer(source))
            {
                Options = new DecodingOptions() { TryHarder = true, TryInverted  = true }
            };
            // The list is cleared each time so that formats from an earlier TypeBarcode do not
            // pile up.
            ThisReader.Options.PossibleFormats ??= new List<BarcodeFormat>();
            ThisReader.Options.PossibleFormats.Clear();
            ThisReader.AutoRotate = AutoRotate;
            // These fixed options are set again on every call, so any outside change to them is
            // overwritten.
            ThisReader.Options.PureBarcode = false;
            ThisReader.Options.AssumeCode39CheckDigit = true;
            ThisReader.Options.UseCode39ExtendedMode = true;
            ThisReader.Options.UseCode39RelaxedExtendedMode = true;
            var purOk = TypeBarcode.Trim();
            // With no types given, the reader looks for the same formats that the named list below
            // accepts, PHARMA_CODE included, and the loop is skipped.
            if (purOk.Length == 0)
            {
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.AZTEC);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.CODABAR);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.CODE_39);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.CODE_93);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.CODE_128);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.DATA_MATRIX);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.EAN_8);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.EAN_13);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.ITF);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.MAXICODE);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.PDF_417);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.QR_CODE);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.RSS_14);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.RSS_EXPANDED);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.UPC_A);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.UPC_E);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.UPC_EAN_EXTENSION);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.MSI);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.PLESSEY);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.IMB);
                ThisReader.Options.PossibleFormats.Add(BarcodeFormat.PHARMA_CODE);
                return;
            }
            // Each entry is compared exactly and case-sensitively. Unknown names add nothing, a
            // repeated name is added twice, and if no entry matches, the format list stays empty.
            foreach (var type in purOk.Split(','))
            {
                if (type == "AZTEC")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.AZTEC);
                }
                if (type == "CODABAR")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.CODABAR);
                }
                if (type == "CODE_39")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.CODE_39);
                }
                if (type == "CODE_93")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.CODE_93);
                }
                if (type == "CODE_128")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.CODE_128);
                }
                if (type == "DATA_MATRIX")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.DATA_MATRIX);
                }
                if (type == "EAN_8")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.EAN_8);
                }
                if (type == "EAN_13")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.EAN_13);
                }
                if (type == "ITF")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.ITF);
                }
                if (type == "MAXICODE")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.MAXICODE);
                }
                if (type == "PDF_417")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.PDF_417);
                }
                if (type == "QR_CODE")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.QR_CODE);
                }
                if (type == "RSS_14")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.RSS_14);
                }
                if (type == "RSS_EXPANDED")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.RSS_EXPANDED);
                }
                if (type == "UPC_A")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.UPC_A);
                }
                if (type == "UPC_E")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.UPC_E);
                }
                if (type == "UPC_EAN_EXTENSION")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.UPC_EAN_EXTENSION);
                }
                if (type == "MSI")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.MSI);
                }
                if (type == "PLESSEY")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.PLESSEY);
                }
                if (type == "IMB")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.IMB);
                }
                if (type == "PHARMA_CODE")
                {
                    ThisReader.Options.PossibleFormats.Add(BarcodeFormat.PHARMA_CODE);
                }
            }
        }
        /// <summary>
        /// Chooses the ZXing pixel layout from the bitmap's Skia color type; any color type not
        /// listed here is passed on as Unknown.
        /// </summary>
        private LuminanceSource CreateLuminanceSource(SKBitmap bitmap)
        {
            var cfg = RGBLuminanceSource.BitmapFormat.Unknown;
            if (bitmap.ColorType == SKColorType.Rgba8888)
            {
                cfg = RGBLuminanceSource.BitmapFormat.RGBA32;
            }
            else if (bitmap.ColorType == SKColorType.Rgb888x)
            {
                cfg = RGBLuminanceSource.BitmapFormat.BGR32;
            }
            else if (bitmap.ColorType == SKColorType.Bgra8888)
            {
                cfg = RGBLuminanceSource.BitmapFormat.BGRA32;
            }
            else if (bitmap.ColorType == SKColorType.Gray8)
            {
                cfg = RGBLuminanceSource.BitmapFormat.Gray8;
            }
            // The luminance source is built from the bitmap's pixel bytes and its width and
            // height, in the chosen layout.
            return new RGBLuminanceSource(bitmap.Bytes, bitmap.Width, bitmap.Height, cfg);
        }
    }
}
