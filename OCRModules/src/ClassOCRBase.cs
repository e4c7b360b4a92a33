/*
 * Provides the shared base for the OCR engines. GetOCR picks a subclass by a substring of the
 * module name, copies any optional text-splitting, scale and crop settings onto it, and calls
 * Initialize; callers then use the virtual ParseText and ParseTsv overloads that the subclasses
 * override. ScaleBitmap shrinks and crops a bitmap to fit each engine's size limits and records
 * the scale, crop start and size it applied in Result. The rotate and crop helpers write PNG
 * copies to fresh temp files. Every generated name starts with "[temp]" and is tracked in
 * listTempFiles, which ClearFiles and Dispose delete.
 */
using System.Drawing;
using MegaLogger;
using SkiaSharp;
using static MainHelpers.ClassMessages;
using RectangleF = System.Drawing.RectangleF;
using Size = System.Drawing.Size;
using MainHelpers;
using Rectangle = System.Drawing.Rectangle;

namespace OCRModules;

public class ClassOCRBase : IDisposable
{
    /// <summary>
    /// Queues a file for later deletion only if its name contains "[temp]" (in any case) and is not
    /// already listed. Null or empty names and ordinary user files are ignored, so a caller's own
    /// image passed here is never queued.
    /// </summary>
    public void AddListTempFiles(string filename)
    {
        if (string.IsNullOrEmpty(filename)) return;
        if (filename.ToLower().Contains("[temp]"))
            if(!listTempFiles.Contains(filename))
                listTempFiles.Add(filename);
    }

    /// <summary>
    /// Folder for temp files. When it is empty, Path.Combine leaves the bare file name, so the
    /// files land in the process's current directory.
    /// </summary>
    public string PathWorkData = "";
    public ClassOCRLanguages cLanguages = new();
    /// <summary>
    /// Starts as English plus Russian from the constructor; SetLanguages replaces it.
    /// </summary>
    public ClassOCRLanguages.Item[] Languages;

    public OCRResult Result = new();
    /// <summary>
    /// These three text options go unchanged to the result parser (ClassOCRSpace passes them to
    /// Result.ParseJsonOCRSpace), which interprets their format.
    /// </summary>
    public string SplitMethod = "0,2";
    public string InsertSymbol = "20";
    public string TesseractKeys = "";
    public int CountSymbols = 2;
    /// <summary>
    /// Multiplier that ScaleBitmap applies. It is lowered in place when an engine limit is
    /// exceeded, so the reduced value stays for later images on the same instance.
    /// </summary>
    public float OCRScale = 1f;
    /// <summary>
    /// Vertical crop window as a percent of image height; 0 to 100 keeps the whole image.
    /// SetImageCropPercent sets it and ScaleBitmap applies it.
    /// </summary>
    public int ImageCropStart = 0;
    public int ImageCropEnd = 100;
    /// <summary>
    /// In seconds; ClassOCRSpace multiplies it by 1000 for its HTTP request.
    /// </summary>
    public int Timeout = 120;
    public bool OnlyDigits = false;
    public List<string> listTempFiles = new();
    public MegaLogger.Logger? Logger;

    public ClassOCRBase()
    {
        Languages = cLanguages.GetItems("eng,rus");
    }

    /// <summary>
    /// The base versions do nothing and return false; each engine subclass overrides them.
    /// </summary>
    public virtual bool Initialize()
    {
        return false;
    }

    public virtual bool ParseText(string fileName)
    {
        return false;
    }

    public virtual bool ParseText(SKBitmap image)
    {
        return false;
    }

    public virtual bool ParseTsv(string fileName)
    {
        return false;
    }

    public virtual bool ParseTsv(SKBitmap image)
    {
        return false;
    }

    /// <summary>
    /// Builds "[temp]" followed by the stems of two random names, then the extension, inside
    /// PathWorkData. It retries until no such file exists and registers the name, but it does not
    /// create the file.
    /// </summary>
    internal string GetTempFile(string extension)
    {
        string filename;
        do
        {
            filename = "[temp]" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName())
                                + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + extension;
            filename = Path.Combine(PathWorkData, filename);
        } while (File.Exists(filename));

        AddListTempFiles(filename);
        return filename;
    }

    /// <summary>
    /// Matching is a case-insensitive substring test, and the first hit in this order wins.
    /// "YandexHandwriting" contains both "hand" and "yandex", so it becomes ClassYandexHandwriting
    /// because "hand" is tested first. A name that matches none of the substrings throws.
    /// </summary>
    public static ClassOCRBase GetOCR(string module, string? OCRTextSplitMethod = null, string? OCRTextInsertSymbol = null,
        int? OCRTextCountSymbols = null, float? OCRTextScale = null, string? OCRImageCropPercent = null)
    {
        ClassOCRBase ocr = null;
        
        if (ocr == null && module.ToLower().Contains("hand")) ocr = new ClassYandexHandwriting();
        if (ocr == null && module.ToLower().Contains("yandex")) ocr = new ClassYandexVision();
        if (ocr == null && module.ToLower().Contains("tesseract")) ocr = new ClassTesseract();
        if (ocr == null && module.ToLower().Contains("space")) ocr = new ClassOCRSpace();
        if (ocr == null && module.ToLower().Contains("contentreader")) ocr = new ClassContentReader();

        if (ocr == null)
        {
            throw new Exception(
                $"The \"{module}\" model is not supported. Supported models: Tesseract OCR; Yandex Vision; Microsoft OCR; OCRSpace; Abbyy OCR; FineReader");
        }

        // Only non-null arguments replace the field defaults, so passing null keeps, for example,
        // SplitMethod "0,2".
        if (OCRTextSplitMethod != null)
            ocr.SplitMethod = OCRTextSplitMethod;
        if (OCRTextInsertSymbol != null)
            ocr.InsertSymbol = OCRTextInsertSymbol;
        if (OCRTextCountSymbols != null)
            ocr.CountSymbols = OCRTextCountSymbols.Value;
        if (OCRTextScale != null)
            ocr.OCRScale = OCRTextScale.Value;
        if (OCRImageCropPercent != null)
            ocr.SetImageCropPercent(OCRImageCropPercent);

        // Initialize runs only after all overrides have been copied onto the instance.
        ocr.Initialize();

        return ocr;
    }

    /// <summary>
    /// Accepts "start-end" or a lone "end". For example, "20-80" gives 20..80, "70" gives 0..70,
    /// and "-50" gives 0..50 because empty pieces are dropped; a third piece is ignored. Exceptions
    /// are swallowed and leave the earlier values. The final checks then turn a non-positive start
    /// into 0 and a non-positive end into 100.
    /// </summary>
    private void SetImageCropPercent(string percent)
    {
        try
        {
            if (percent.IsEmpty()) return;
            percent = percent.Trim();
            if (percent.Length == 0) return;

            string[] ss = percent.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            if (ss.Length == 1)
            {
                ImageCropStart = 0;
                ImageCropEnd = ClassSystem.ToInt32(ss[0]);
            }
            else if (ss.Length >= 2)
            {
                ImageCropStart = ClassSystem.ToInt32(ss[0]);
                ImageCropEnd = ClassSystem.ToInt32(ss[1]);
            }
        }
        catch { }
        
        if (ImageCropStart <= 0) ImageCropStart = 0;
        if (ImageCropEnd <= 0) ImageCropEnd = 100;
    }

    internal SKBitmap ScaleBitmap(SKBitmap inbmp)
    {
        try
        {
            int w = (int)(inbmp.Width * OCRScale);
            int h = (int)(inbmp.Height * OCRScale);
                
            // Lowers the scale in steps of 0.2 until the pixel count is at most 20,000,000. For
            // example, 6000×4000 at 1.0 is 24,000,000 pixels; one step to 0.8 gives 4800×3200 =
            // 15,360,000.
            if (this is ClassYandexVision)
            {
                while (w * h > 20000000)
                {
                    OCRScale -= 0.2f;
                    w = (int)(inbmp.Width * OCRScale);
                    h = (int)(inbmp.Height * OCRScale);
                }
            }

            // For Tesseract, each side is kept at 10000 pixels or less, again in steps of 0.2.
            if (this is ClassTesseract)
            {
                while (w > 10000 || h > 10000)
                {
                    OCRScale -= 0.2f;
                    w = (int)(inbmp.Width * OCRScale);
                    h = (int)(inbmp.Height * OCRScale);
                }

                if (this is ClassContentReader)
                {
                    while (w > 2480 || h > 3507)
                    {
                        OCRScale -= 0.2f;
                        w = (int)(inbmp.Width * OCRScale);
                        h = (int)(inbmp.Height * OCRScale);
                    }
                }
            }

            // ImageSize is the scaled size before cropping, not the size of the bitmap that is
            // returned.
            Result.OCRScale = OCRScale;
            Result.ImageCropStart = ImageCropStart;
            Result.ImageSize = new(w, h);

            // At scale 1 the input is cloned, so on the normal path the returned bitmap is always
            // a separate object that the caller owns and can dispose without affecting inbmp.
            var newimage = OCRScale != 1 ? inbmp.Resize(new SKImageInfo(w, h), SKFilterQuality.High) : inbmp.Clone();

            if (ImageCropStart == 0 && ImageCropEnd == 100) return newimage;
            // Crop rows come from the scaled height. For example, height 1000 with crop 20..80
            // gives startY 200 and endY 800, so the kept strip is 600 rows.
            int startY = (int)(newimage.Height * ImageCropStart / 100.0);
            int endY = (int)(newimage.Height * ImageCropEnd / 100.0);

            var newimage2 = newimage.Clone(new Rectangle(0, startY, newimage.Width, endY - startY));
            newimage.Dispose();
            return newimage2;
        }
        catch
        {
            // On any failure the input bitmap itself is returned, so disposing the result also
            // disposes the caller's image.
            return inbmp;
        }
    }
   
    public void SetLanguages(string value)
    {
        // Languages is assigned before the check, so after the exception it still holds the
        // rejected selection.
        Languages = cLanguages.GetItems(value);
        string[] eng = cLanguages.EngineNotAvailable(this, Languages);
        if (eng.Length > 0)
        {
            throw new Exception("The selected OCR engine does not support the following recognition languages: " + String.Join(", ", eng));
        }
    }


    /// <summary>
    /// Names shown to users. GetOCR recognizes a module only by the substrings "hand", "yandex",
    /// "tesseract", "space" or "contentreader".
    /// </summary>
    public static string[] Modules =
    {
        "Tesseract OCR", "Yandex Vision", "YandexHandwriting", "Microsoft OCR", "OCRSpace",
        "ABBYY Cloud OCR", "ABBYY FineReader", "ContentReader"
    };

    /// <summary>
    /// Disposes the shared Program.ContentReader, if one is set, before deleting the tracked temp
    /// files.
    /// </summary>
    public void Dispose()
    {
        Program.ContentReader?.Dispose();
        ClearFiles();
    }

    public void ClearFiles()
    {
        try
        {
            // While Paths.IsTesseractTest is set, nothing is deleted and the list is kept.
            if (Paths.IsTesseractTest) return;
            foreach (var item in listTempFiles)
            {
                try
                {
                    // A failed delete is ignored for that file only, and the list is still cleared
                    // afterwards, including files that could not be deleted.
                    File.Delete(item);
                }
                catch { }
            }

            listTempFiles.Clear();
        }
        catch { }
    }

    /// <summary>
    /// Rotates about the centre on a canvas the same size as the source, so corners that turn
    /// outside the frame are cut off. Any failure returns the original path.
    /// </summary>
    public string RotateBitmap(string oldimage, double angle)
    {
        try
        {
            var filename = GetTempFile(".png");

            using (var oldbmp = ImageExtensions.Load(oldimage))
            {
                using var newbmp = new SKBitmap(oldbmp.Width, oldbmp.Height);
                using (SKCanvas canvas = new SKCanvas(newbmp))
                {
                    canvas.Clear();
                    // Moves the origin to the canvas centre, rotates, then shifts back by half the
                    // source size, so the source centre lands on the canvas centre.
                    canvas.Translate(newbmp.Width / 2, newbmp.Height / 2);
                    canvas.RotateDegrees((float)angle);
                    canvas.Translate(-oldbmp.Width / 2, -oldbmp.Height / 2);
                    canvas.DrawBitmap(oldbmp, new SKPoint(), new SKPaint { IsAntialias = true, FilterQuality = SKFilterQuality.High });
                }
                newbmp.Save(filename, SKEncodedImageFormat.Png, 100);
                // The source is queued for deletion only when it is itself a "[temp]" file.
                AddListTempFiles(oldimage);
                return filename;
            }
        }
        catch
        {
            return oldimage;
        }
    }

    /// <summary>
    /// Only ±90, ±180 and ±270 rotate the image; -90 equals 270 and -270 equals 90. Any other
    /// nonzero angle saves an unrotated PNG copy. An angle of 0 returns the original path.
    /// </summary>
    public string RotateBitmapEasy(string oldimage, int angle)
    {
        string filename = GetTempFile(".png");
        if (angle == 0) return oldimage;
        using var image = ImageExtensions.Load(oldimage);
        if (angle == 90) image.RotateFlip(RotateType.Rotate90FlipNone);
        else if (angle == 180) image.RotateFlip(RotateType.Rotate180FlipNone);
        else if (angle == 270) image.RotateFlip(RotateType.Rotate270FlipNone);
        else if (angle == -90) image.RotateFlip(RotateType.Rotate270FlipNone);
        else if (angle == -180) image.RotateFlip(RotateType.Rotate180FlipNone);
        else if (angle == -270) image.RotateFlip(RotateType.Rotate90FlipNone);
        image.Save(filename, SKEncodedImageFormat.Png,100);

        return filename;
    }

    /// <summary>
    /// Clamps the rectangle into the image. For example, X=-10 with Width=100 becomes X=0 with
    /// Width=110. At the far edge, in a 1000-pixel-wide image, X=900 with Width=100 reaches 1000,
    /// so Width becomes 1000-900-1 = 99.
    /// </summary>
    public string CropBitmap(string oldimage, Rectangle newRect)
    {
        string filename = GetTempFile(".png");
        using var image = ImageExtensions.Load(oldimage);
        if (newRect.X < 0)
        {
            newRect.Width += Math.Abs(newRect.X);
            newRect.X = 0;
        }

        if (newRect.Y < 0)
        {
            newRect.Height += Math.Abs(newRect.Y);
            newRect.Y = 0;
        }

        if (newRect.X + newRect.Width >= image.Width)
        {
            newRect.Width = image.Width - newRect.X - 1;
        }

        if (newRect.Y + newRect.Height >= image.Height)
        {
            newRect.Height = image.Height - newRect.Y - 1;
        }

        using var image2 = image.Clone(newRect);
        image2.Save(filename, SKEncodedImageFormat.Png,100);
        return filename;
    }

    /// <summary>
    /// Rotates onto a canvas enlarged to the rotated bounding box, so nothing is cut off, and
    /// queues the source for deletion if it is a temp file.
    /// </summary>
    public string RotateCorrected(string oldimage, double angle)
    {
        var filename = GetTempFile(".png");
        using var image = ImageExtensions.Load(oldimage);
        double radians = Math.PI * angle / 180;
        // The local named cos holds |sin(angle)| and the one named sin holds |cos(angle)|. For 30°
        // with a 1000×500 image, the width is 0.866×1000 + 0.5×500 ≈ 1116 and the height is
        // 0.866×500 + 0.5×1000 ≈ 933.
        float cos = (float)Math.Abs(Math.Sin(radians));
        float sin = (float)Math.Abs(Math.Cos(radians));
        int originalWidth = image.Width;
        int originalHeight = image.Height;

        int rotatedWidth = (int)(sin * originalWidth + cos * originalHeight);
        int rotatedHeight = (int)(sin * originalHeight + cos * originalWidth);

        using var newbmp = new SKBitmap(rotatedWidth, rotatedHeight, false);
        using (SKCanvas canvas = new SKCanvas(newbmp))
        {
            canvas.Clear();
            canvas.Translate(rotatedWidth / 2, rotatedHeight / 2);
            canvas.RotateDegrees((float)angle);
            canvas.Translate(-originalWidth / 2, -originalHeight / 2);
            canvas.DrawBitmap(image, new SKPoint(), new SKPaint { IsAntialias = true, FilterQuality = SKFilterQuality.High });
        }
        newbmp.Save(filename, SKEncodedImageFormat.Png, 100);
        AddListTempFiles(oldimage);
        return filename;
    }
}
