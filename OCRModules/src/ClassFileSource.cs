/*
 * Holds the source being read, either one PDF or a list of image files, with a 1-based current
 * page and an optional list of selected pages. SetNameSource chooses the file kind from the paths
 * and parses a page spec, and AddPageIndex and ResetPageIndex then move through the pages.
 * GetFileImage renders the current PDF page to a temporary PNG with Pdfium or returns the image
 * path, and GetThumbnails builds previews. GetBlocks and the form-field methods read words and
 * AcroForm fields with PdfPig, scaling PDF points to a pixel size given by the caller.
 * GetFileImage and GetThumbnails serialize on one shared lock.
 */
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.AcroForms.Fields;
using System.Drawing;
using Patagames.Pdf.Net;
using Patagames.Pdf.Enums;
using Patagames.Pdf;


namespace OCRModules;

public class ClassFileSource
{
    /// <summary>
    /// Plain string copy of one AcroForm field, as returned by GetFormFields; PageIndex is the
    /// field's page number written as text.
    /// </summary>
    public class FormField
    {
        public string? AlternateName { get; set; }
        public string? Name { get; set; }
        public string? PageIndex { get; set; }
        public string? Value { get; set; }
    }

    /// <summary>
    /// Worked out on every read: the PDF path if that file exists, otherwise the image at the
    /// current page, or "" if there is none.
    /// </summary>
    public string CurrentFileName => GetFileName();
    public int CurrentPageIndex => _pageIndex;
    public int PagesCount { get; set; }
    public bool IsEmpty => (_pdfFileName.IsEmpty() && _imageFileNames.Count == 0);
    /// <summary>
    /// Only tests that a PDF name was set, while CurrentFileName also needs the file to exist on
    /// disk.
    /// </summary>
    public bool IsPdf => _pdfFileName.IsNotEmpty();
    public bool LastAutoRotatedPage { get; set; } = false;
    public bool LastAutoAlignmentPage { get; set; } = false;
    string _pdfFileName = "";
    List<string> _imageFileNames { get; set; } = [];
    /// <summary>
    /// 1-based; the image methods clamp it into 1..PagesCount and write the clamped value back.
    /// </summary>
    int _pageIndex = 1;
    /// <summary>
    /// Pages chosen by a spec naming several pages; empty means step through every page in order.
    /// SetPageIndex never leaves exactly one entry here.
    /// </summary>
    public List<int> ListPageIndexies { get; set; } = [];
    /// <summary>
    /// Thumbnail width in pixels; each height follows from the page's aspect ratio.
    /// </summary>
    int ThumbnailWidth = 320;

    object GetImageLock = new();
    /// <summary>
    /// Initializes the Pdfium library only when it is not initialized yet; any exception is
    /// swallowed, so construction does not throw from here.
    /// </summary>
    public ClassFileSource()
    {
        try
        {
            if (!PdfCommon.IsInitialize)
            {
                PdfCommon.Initialize("YOUR-PDFIUM-LICENSE-KEY");
            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// Builds a new instance with the same files, page position, page list and flags; its
    /// constructor runs the Pdfium check again.
    /// </summary>
    public ClassFileSource Copy()
    {
        return new ClassFileSource()
        {
            _pdfFileName = _pdfFileName,
            _imageFileNames = _imageFileNames.Copy(),
            _pageIndex = CurrentPageIndex,
            ListPageIndexies = ListPageIndexies.Copy(),
            PagesCount = PagesCount,
            LastAutoRotatedPage = LastAutoRotatedPage,
            LastAutoAlignmentPage = LastAutoAlignmentPage,
        };
    }
    /// <summary>
    /// For a PDF the page is appended, e.g. "report.pdf (3)"; for images only the current image's
    /// file name is returned.
    /// </summary>
    public string GetNameSource()
    {
        if (IsEmpty)
        {
            return "";
        }
        if (IsPdf)
        {
            return System.IO.Path.GetFileName(CurrentFileName) + $" ({CurrentPageIndex})";
        }
        else
        {
            return System.IO.Path.GetFileName(CurrentFileName);
        }
    }
    /// <summary>
    /// Only the current file name, so every page of one PDF gives the same value.
    /// </summary>
    public string GetStringHash()
    {
        return CurrentFileName ?? "";
    }

    public void SetNameSource(string fileName, int pageIndex)
    {
        SetNameSource(fileName, pageIndex.ToString());
    }

    public void SetNameSource(string fileName, string pageIndexStr)
    {
        SetNameSource([fileName], pageIndexStr);
    }

    /// <summary>
    /// Replaces both the files and the page selection; the previous page state is discarded.
    /// </summary>
    public void SetNameSource(List<string> fileNames, string pageIndexStr)
    {
        SetFileName(fileNames);
        SetPageIndex(pageIndexStr);
    }
    /// <summary>
    /// Two sources are equal when they resolve to the same current file and page; page lists,
    /// counts and flags are not compared.
    /// </summary>
    public override bool Equals(object? obj)
    {
        var other = obj as ClassFileSource;
        if (other is null)
        {
            return false;
        }
        if (CurrentFileName != other.CurrentFileName)
        {
            return false;
        }
        if (CurrentPageIndex != other.CurrentPageIndex)
        {
            return false;
        }
        return true;
    }
    
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return CurrentFileName + " : " + CurrentPageIndex;
    }
    /// <summary>
    /// Returns a path to an image of the current page: a new temp PNG for a PDF, or the stored
    /// image path itself; returns "" when nothing is set or when anything fails.
    /// </summary>
    public string GetFileImage(bool isAnnotation)
    {
        if (IsEmpty)
        {
            return "";
        }
        lock (GetImageLock)
        {
            if (IsPdf)
            {
                try
                {
                    var imgName = ClassPath.GetTempFile();
                    using (var doc = PdfDocument.Load(File.ReadAllBytes(_pdfFileName)))
                    {
                        // Refreshes PagesCount from the document, so later AddPageIndex calls see
                        // the real page count.
                        PagesCount = doc.Pages.Count;
                        int p_i = CurrentPageIndex - 1;
                        if (p_i < 0)
                        {
                            p_i = 0;
                            _pageIndex = 1;
                        }
                        if (p_i >= PagesCount)
                        {
                            p_i = PagesCount - 1;
                            _pageIndex = PagesCount;
                        }
                        var page = doc.Pages[p_i];
                        // PDF units are 1/72 inch, so this scales to 300 dpi; an A4 page of 595 x
                        // 842 points gives about 2479 x 3508 pixels.
                        double dx = page.Width / 72 * 300;
                        double dy = page.Height / 72 * 300;
                        // Shrinks both sides together by 1.5 until neither exceeds 8000 pixels,
                        // keeping the aspect; e.g. a 10000-pixel side becomes about 6667.
                        while (dx > 8000 || dy > 8000) { dx /= 1.5; dy /= 1.5; }
                        using (var bitmap = new PdfBitmap((int)dx, (int)dy, true))
                        {
                            // Paints the whole bitmap white before the page content is drawn over
                            // it.
                            bitmap.FillRect(0, 0, (int)dx, (int)dy, FS_COLOR.White);
                            var flags = RenderFlags.FPDF_NO_CATCH | RenderFlags.FPDF_LCD_TEXT;
                            // Annotations are drawn only when the caller asks for them.
                            if (isAnnotation)
                            {
                                flags = flags | RenderFlags.FPDF_ANNOT;
                            }
                            // Rotation relative to the page's original rotation, in quarter turns
                            // wrapped into 0..3; e.g. rotation 1 with original 3 gives -2, which
                            // becomes 2.
                            var pageRotate = (int)page.Rotation - (int)page.OriginalRotation;
                            if (pageRotate < 0)
                            {
                                pageRotate = 4 + pageRotate;
                            }
                            page.Render(bitmap, 0, 0, (int)dx, (int)dy, (PageRotate)pageRotate, flags);
                            using (var sk = bitmap.Image)
                            {
                                MainHelpers.ImageExtensions.Save(sk, imgName, SkiaSharp.SKEncodedImageFormat.Png, 100);
                            }
                            return imgName;
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    // PagesCount here comes from SetFileName, which sets it to the number of
                    // images.
                    int p_i = CurrentPageIndex - 1;
                    if (p_i < 0)
                    {
                        p_i = 0;
                        _pageIndex = 1;
                    }
                    if (p_i >= PagesCount)
                    {
                        p_i = PagesCount - 1;
                        _pageIndex = PagesCount;
                    }
                    return _imageFileNames[p_i];
                }
                catch
                {
                }
            }
        }
        return "";
    }
    /// <summary>
    /// One thumbnail per page of the whole PDF or per image, ignoring the selected page list; null
    /// when nothing is set, and after a failure only the thumbnails made so far. The caller owns
    /// the returned bitmaps.
    /// </summary>
    public List<SkiaSharp.SKBitmap>? GetThumbnails()
    {
        var l = new List<SkiaSharp.SKBitmap>();
        try
        {
            if (IsEmpty)
            {
                return null;
            }
            lock (GetImageLock)
            {
                MyShapes.MySize sizeb = new MyShapes.MySize();
                if (IsPdf)
                {
                    using (var doc = PdfDocument.Load(File.ReadAllBytes(_pdfFileName)))
                    {
                        int cc_ = doc.Pages.Count;
                        for (int p_i = 0; p_i < cc_; p_i++)
                        {
                            var page = doc.Pages[p_i];
                            sizeb.Width = ThumbnailWidth;
                            // Height keeps the page's aspect; e.g. a 612 x 792 point page gives
                            // 792 * 320 / 612 = 414 pixels.
                            sizeb.Height = (int)((page.Height * ThumbnailWidth) / page.Width);
                            var bitmapb = new SkiaSharp.SKBitmap((int)sizeb.Width, (int)sizeb.Height, false);
                            using (var b = new SkiaSharp.SKCanvas(bitmapb))
                            {
                                b.Clear(SkiaSharp.SKColors.White);
                                using var bitmap = new Patagames.Pdf.Net.PdfBitmap((int)sizeb.Width, (int)sizeb.Height, true);
                                var flags = RenderFlags.FPDF_NO_CATCH | RenderFlags.FPDF_LCD_TEXT;
                                var pageRotate = (int)page.Rotation - (int)page.OriginalRotation;
                                if (pageRotate < 0)
                                {
                                    pageRotate = 4 + pageRotate;
                                }
                                page.Render(bitmap, 0, 0, (int)sizeb.Width, (int)sizeb.Height, (PageRotate)pageRotate, flags);
                                using (var sk = bitmap.Image)
                                using (var skImage = SkiaSharp.SKImage.FromBitmap(sk))
                                {
                                    // Draws the Pdfium render onto the white-cleared Skia bitmap,
                                    // which is kept after the document and Pdfium bitmap are
                                    // disposed.
                                    b.DrawImage(skImage, 0, 0);
                                }
                            }
                            l.Add(bitmapb);
                        }
                        return l;
                    }
                }
                else
                {
                    foreach (string file in _imageFileNames)
                    {
                        using (var img = MainHelpers.ImageExtensions.Load(file))
                        {
                            sizeb.Width = ThumbnailWidth;
                            sizeb.Height = (int)((img.Height * ThumbnailWidth) / img.Width);
                            // Resized with high filter quality to the same 320-pixel width.
                            var bitmapb = img.Resize(new SkiaSharp.SKImageInfo((int)sizeb.Width, (int)sizeb.Height), SkiaSharp.SKFilterQuality.High);
                            l.Add(bitmapb);
                        }

                    }
                    return l;
                }
            }
        }
        catch
        {
            return l;
        }
        return l;
    }
    /// <summary>
    /// Reads the current PDF page's words as OCR items, their boxes scaled from points to an image
    /// of the given size. Images give a new OCRResult with no items, and an unreadable PDF gives
    /// null.
    /// </summary>
    internal OCRResult? GetBlocks(MyShapes.MySize size, bool ignoreWatermark)
    {
        try
        {
            if (!IsPdf)
            {
                return new OCRResult();
            }
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(File.ReadAllBytes(this.CurrentFileName)))
            {
                PagesCount = doc.NumberOfPages;
                int page_index = this.CurrentPageIndex;
                // Clamps a local copy into 1..PagesCount; unlike GetFileImage it does not write
                // the clamped value back to the current page.
                if (page_index < 1)
                {
                    page_index = 1;
                }
                if (page_index >= PagesCount)
                {
                    page_index = PagesCount;
                }
                var page = doc.GetPage(page_index);
                var pwidth = page.Width;
                var pheight = page.Height;
                // Points-to-pixels factors; e.g. width 2480 on a 595-point page gives about 4.17.
                var dx = size.Width / pwidth;
                var dy = size.Height / pheight;

                var isLeftB2Right = false;
                var isTopB2Bottom = false;
                // A crop box with reversed bounds means the page is mirrored, so item boxes are
                // flipped across the image below.
                if (page.CropBox.Bounds.Left > page.CropBox.Bounds.Right)
                {
                    isLeftB2Right = true;
                }
                if (page.CropBox.Bounds.Top > page.CropBox.Bounds.Bottom)
                {
                    isTopB2Bottom = true;
                }
                var to = new OCRResult
                {
                    Status = OCRStatus.Success,
                };
                foreach (var w in page.GetWords())
                {
                    if (ignoreWatermark)
                    {
                        // Words whose rotation the watermark check accepts are left out.
                        if (ClassWatermarkProcessing.CheckWatermark(w.BoundingBox.Rotation))
                        {
                            continue;
                        }
                    }
                    // A word that fails to convert is dropped and the rest are still returned.
                    try
                    {
                        // Coordinates are taken relative to the page height, then scaled and cut
                        // to whole pixels.
                        var bbox = w.GetBoundingBox(pheight);
                        var rectf = new OCRResult.ResultItem()
                        {
                            Rect = new MyShapes.MyRect((float)(int)(bbox.Left * dx), (float)(int)(bbox.Top * dy), (float)(int)(bbox.Width * dx), (float)(int)(bbox.Height * dy)),
                            Text = w.Text,
                        };
                        if (isLeftB2Right)
                        {
                            rectf.RectInvertWidth(size);
                        }
                        if (isTopB2Bottom)
                        {
                            rectf.RectInvertHeight(size);
                        }
                        to.Items.Add(rectf);
                    }
                    catch
                    {
                    }
                }
                return to;
            }
        }
        catch
        {
            return null;
        }
    }
    /// <summary>
    /// Moves to the next page and returns false at the end. Without a list it steps by one up to
    /// PagesCount; with a list it moves to the entry after the current page, and when the current
    /// page is not in the list IndexOf gives -1, so it jumps to the first entry.
    /// </summary>
    public bool AddPageIndex()
    {
        if (ListPageIndexies.Count == 0)
        {
            if ((_pageIndex + 1) > PagesCount)
            {
                return false;
            }
            _pageIndex++;
            return true;
        }
        else
        {
            var ii = ListPageIndexies.IndexOf(_pageIndex);
            ii++;
            if (ii >= ListPageIndexies.Count)
            {
                return false;
            }
            _pageIndex = ListPageIndexies[ii];
            return true;
        }
    }
    /// <summary>
    /// Goes back to page 1, or to the first selected page when there is a list.
    /// </summary>
    public void ResetPageIndex()
    {
        _pageIndex = 1;
        if (ListPageIndexies.Count == 0)
        {
            return;
        }
        _pageIndex = ListPageIndexies.First();
    }
    public void SetPageIndex(int pageIndex)
    {
        this.SetPageIndex(pageIndex.ToString());
    }
    /// <summary>
    /// Parses specs such as "1-3; 5" into 1, 2, 3, 5. One page leaves the list empty, so
    /// AddPageIndex steps on through the document from it; several pages start at the first entry
    /// and stay in the list. If parsing throws, the entries added before that are kept.
    /// </summary>
    public void SetPageIndex(string pageIndexStr)
    {
        _pageIndex = 1;
        ListPageIndexies.Clear();
        try
        {
            var ss = pageIndexStr.Split([',', ';'], StringSplitOptions.RemoveEmptyEntries);
            foreach (var s in ss)
            {
                var item = s.Trim();
                if (item.Contains("-"))
                {
                    var items = item.Split('-');
                    int ii = ClassSystem.ToInt32(items[0]);
                    int ii2 = ClassSystem.ToInt32(items[1]);
                    // A reversed range such as "5-3" adds nothing, and in "1-2-3" only the first
                    // two numbers are used.
                    for (int i = ii; i <= ii2; i++)
                    {
                        ListPageIndexies.Add(i);
                    }
                }
                else
                {
                    ListPageIndexies.Add(ClassSystem.ToInt32(item));
                }
            }
        }
        catch
        {
        }
        // Nothing parsed: page 1 with no list.
        if (ListPageIndexies.Count == 0)
        {
            return;
        }
        if (ListPageIndexies.Count == 1)
        {
            _pageIndex = ListPageIndexies.First();
            ListPageIndexies.Clear();
        }
        else
        {
            _pageIndex = ListPageIndexies.First();
        }
    }
    /// <summary>
    /// One path with a .pdf extension, in any case, becomes the PDF; any other single path, or any
    /// list of two or more, becomes the image list and sets PagesCount to its size. For a PDF,
    /// PagesCount keeps its old value until a render or GetBlocks reads the document.
    /// </summary>
    void SetFileName(List<string>? fileNames)
    {
        _pdfFileName = "";
        _imageFileNames.Clear();
        if (fileNames is null || fileNames.Count == 0)
        {
            return;
        }
        if (fileNames.Count == 1)
        {
            var fileName = fileNames[0];
            if (System.IO.Path.GetExtension(fileName).ToLower() == ".pdf")
            {
                _pdfFileName = fileName;
            }
            else
            {
                _imageFileNames.Add(fileName);
                PagesCount = 1;
            }
        }
        else
        {
            _imageFileNames.AddRange(fileNames);
            PagesCount = _imageFileNames.Count;
        }
    }
    /// <summary>
    /// An existing PDF comes first; otherwise the image at the current page, or "" when the index
    /// is out of range.
    /// </summary>
    string GetFileName()
    {
        if (File.Exists(_pdfFileName))
        {
            return _pdfFileName;
        }
        else
        {
            try
            {
                return _imageFileNames[(_pageIndex - 1)];
            }
            catch
            {
                return "";
            }
        }
    }
    /// <summary>
    /// Fills a FormField attribute from the PDF form field its Description names ("name|||page"),
    /// when that field lies on the current page: its value, and its box in pixels of an image of
    /// the given size.
    /// </summary>
    internal void GetFormField(JsonPattern.Attribute attribute, MyShapes.MySize size)
    {
        try
        {
            if (!IsPdf)
                return;
            // Only parts[0], the field name, is used; the field's page must match the current page
            // instead.
            var parts = attribute.Description.Split("|||");
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(File.ReadAllBytes(_pdfFileName)))
            {
                if (!doc.TryGetForm(out var form))
                    return;
                foreach (var field in form.Fields)
                {
                    // The first field matching both name and page wins.
                    if (field.Information.PartialName != parts[0] || field.PageNumber != CurrentPageIndex)
                        continue;
                    attribute._Value = GetFormFieldValue(field);
                    if (field.Bounds.HasValue)
                    {
                        var page = doc.GetPage(CurrentPageIndex);
                        var b = field.Bounds.Value;
                        // PDF bounds use a bottom-left origin, so Top is taken from the page
                        // height to get a top-left y; e.g. on a 792-point page a top of 700
                        // becomes 92 before scaling.
                        double dx = size.Width / page.Width, dy = size.Height / page.Height;
                        attribute._CurrentPolygon = new Polygon(new Rectangle((int)(b.Left * dx), (int)((page.Height - b.Top) * dy), (int)(b.Width * dx), (int)(b.Height * dy)));
                    }
                    // The value is read straight from the form rather than recognized, so it gets
                    // full confidence.
                    attribute._Confidence = 100;
                    attribute._Success = true;
                    return;
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Every field of the PDF's form with its name, alternate name, page and value; none for
    /// images or a PDF without a form.
    /// </summary>
    internal FormField[] GetFormFields()
    {
        var fields = new List<FormField>();
        try
        {
            if (IsPdf)
            {
                using (var doc = UglyToad.PdfPig.PdfDocument.Open(File.ReadAllBytes(_pdfFileName)))
                {
                    if (doc.TryGetForm(out var form))
                    {
                        foreach (var field in form.Fields)
                        {
                            fields.Add(new FormField
                            {
                                Name = field.Information.PartialName,
                                AlternateName = field.Information.AlternateName,
                                PageIndex = $"{field.PageNumber}",
                                Value = GetFormFieldValue(field),
                            });
                        }
                    }
                }
            }
        }
        catch
        {
        }
        return fields.ToArray();
    }

    /// <summary>
    /// The text of a text field, the chosen options of a list, the state of a check box, or the
    /// chosen button of a group.
    /// </summary>
    private static string GetFormFieldValue(AcroFieldBase field)
    {
        switch (field)
        {
            case AcroTextField text:
                return text.Value ?? "";
            case AcroCheckboxField checkbox:
                return checkbox.CurrentValue?.Data ?? "";
            case AcroRadioButtonField radio:
                return radio.CurrentValue?.Data ?? "";
            case AcroComboBoxField combo:
                return string.Join(", ", combo.SelectedOptions ?? []);
            case AcroListBoxField list:
                return string.Join(", ", list.SelectedOptions ?? []);
            case AcroNonTerminalField group:
                // For a parent field, the first child value that is not empty and not "Off", the
                // name PDF check boxes use for their unchecked state.
                return group.Children.Select(GetFormFieldValue).FirstOrDefault(v => v.Length > 0 && v != "Off") ?? "";
            default:
                return "";
        }
    }
}
