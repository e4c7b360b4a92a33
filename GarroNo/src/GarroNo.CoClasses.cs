// Co-classes of the engine that the binding names without declaring them: each is the
// wrapper over its interface that the *Internal classes derive from (as in Interop2.cs).
namespace GarroNo
{
    public abstract unsafe class AltoExportParams : GarroNo.IAltoExportParams
    {
        internal AltoExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(AltoExportParams obj1, AltoExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(AltoExportParams obj1, AltoExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as AltoExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class CustomFontSet : GarroNo.ICustomFontSet
    {
        internal CustomFontSet(void* native) : base(native, false)
        {
        }

        public static bool operator ==(CustomFontSet obj1, CustomFontSet obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(CustomFontSet obj1, CustomFontSet obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as CustomFontSet;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class DocumentContentInfoWritingParams : GarroNo.IDocumentContentInfoWritingParams
    {
        internal DocumentContentInfoWritingParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(DocumentContentInfoWritingParams obj1, DocumentContentInfoWritingParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(DocumentContentInfoWritingParams obj1, DocumentContentInfoWritingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as DocumentContentInfoWritingParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class DocumentStructureDetectionParams : GarroNo.IDocumentStructureDetectionParams
    {
        internal DocumentStructureDetectionParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(DocumentStructureDetectionParams obj1, DocumentStructureDetectionParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(DocumentStructureDetectionParams obj1, DocumentStructureDetectionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as DocumentStructureDetectionParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class EBookExportParams : GarroNo.IEBookExportParams
    {
        internal EBookExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(EBookExportParams obj1, EBookExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(EBookExportParams obj1, EBookExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as EBookExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class FontFormattingDetectionParams : GarroNo.IFontFormattingDetectionParams
    {
        internal FontFormattingDetectionParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(FontFormattingDetectionParams obj1, FontFormattingDetectionParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(FontFormattingDetectionParams obj1, FontFormattingDetectionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as FontFormattingDetectionParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class HTMLExportParams : GarroNo.IHTMLExportParams
    {
        internal HTMLExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(HTMLExportParams obj1, HTMLExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(HTMLExportParams obj1, HTMLExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as HTMLExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe partial class ImageDocument : GarroNo.IImageDocument
    {
        public abstract event IImageDocumentEvents_TransformationMadeEventHandler TransformationMade;

        internal ImageDocument(void* native) : base(native, false)
        {
        }

        public static bool operator ==(ImageDocument obj1, ImageDocument obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ImageDocument obj1, ImageDocument obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as ImageDocument;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe partial class ImageProcessingParams : GarroNo.IImageProcessingParams
    {
        internal ImageProcessingParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(ImageProcessingParams obj1, ImageProcessingParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ImageProcessingParams obj1, ImageProcessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as ImageProcessingParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class JpegExtendedParams : GarroNo.IJpegExtendedParams
    {
        internal JpegExtendedParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(JpegExtendedParams obj1, JpegExtendedParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(JpegExtendedParams obj1, JpegExtendedParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as JpegExtendedParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class ListParams : GarroNo.IListParams
    {
        internal ListParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(ListParams obj1, ListParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ListParams obj1, ListParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as ListParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class OfficeConversionSettings : GarroNo.IOfficeConversionSettings
    {
        internal OfficeConversionSettings(void* native) : base(native, false)
        {
        }

        public static bool operator ==(OfficeConversionSettings obj1, OfficeConversionSettings obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(OfficeConversionSettings obj1, OfficeConversionSettings obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as OfficeConversionSettings;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class OrientationDetectionParams : GarroNo.IOrientationDetectionParams
    {
        internal OrientationDetectionParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(OrientationDetectionParams obj1, OrientationDetectionParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(OrientationDetectionParams obj1, OrientationDetectionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as OrientationDetectionParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PDFEncryptionInfo : GarroNo.IPDFEncryptionInfo
    {
        internal PDFEncryptionInfo(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PDFEncryptionInfo obj1, PDFEncryptionInfo obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PDFEncryptionInfo obj1, PDFEncryptionInfo obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PDFEncryptionInfo;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PDFExportFeatures : GarroNo.IPDFExportFeatures
    {
        internal PDFExportFeatures(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PDFExportFeatures obj1, PDFExportFeatures obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PDFExportFeatures obj1, PDFExportFeatures obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PDFExportFeatures;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PDFExportParams : GarroNo.IPDFExportParams
    {
        internal PDFExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PDFExportParams obj1, PDFExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PDFExportParams obj1, PDFExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PDFExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PDFMRCParams : GarroNo.IPDFMRCParams
    {
        internal PDFMRCParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PDFMRCParams obj1, PDFMRCParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PDFMRCParams obj1, PDFMRCParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PDFMRCParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PDFPictureCompressionParams : GarroNo.IPDFPictureCompressionParams
    {
        internal PDFPictureCompressionParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PDFPictureCompressionParams obj1, PDFPictureCompressionParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PDFPictureCompressionParams obj1, PDFPictureCompressionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PDFPictureCompressionParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PPTExportParams : GarroNo.IPPTExportParams
    {
        internal PPTExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PPTExportParams obj1, PPTExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PPTExportParams obj1, PPTExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PPTExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PageAnalysisParams : GarroNo.IPageAnalysisParams
    {
        internal PageAnalysisParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PageAnalysisParams obj1, PageAnalysisParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PageAnalysisParams obj1, PageAnalysisParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PageAnalysisParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PaperSizeParams : GarroNo.IPaperSizeParams
    {
        internal PaperSizeParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PaperSizeParams obj1, PaperSizeParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PaperSizeParams obj1, PaperSizeParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PaperSizeParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class ParagraphParams : GarroNo.IParagraphParams
    {
        internal ParagraphParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(ParagraphParams obj1, ParagraphParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ParagraphParams obj1, ParagraphParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as ParagraphParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PictureExportParams : GarroNo.IPictureExportParams
    {
        internal PictureExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PictureExportParams obj1, PictureExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PictureExportParams obj1, PictureExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PictureExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PictureResolutionParams : GarroNo.IPictureResolutionParams
    {
        internal PictureResolutionParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PictureResolutionParams obj1, PictureResolutionParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PictureResolutionParams obj1, PictureResolutionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PictureResolutionParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PngExtendedParams : GarroNo.IPngExtendedParams
    {
        internal PngExtendedParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PngExtendedParams obj1, PngExtendedParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PngExtendedParams obj1, PngExtendedParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PngExtendedParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PnmExtendedParams : GarroNo.IPnmExtendedParams
    {
        internal PnmExtendedParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PnmExtendedParams obj1, PnmExtendedParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PnmExtendedParams obj1, PnmExtendedParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PnmExtendedParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class PrepareImageMode : GarroNo.IPrepareImageMode
    {
        internal PrepareImageMode(void* native) : base(native, false)
        {
        }

        public static bool operator ==(PrepareImageMode obj1, PrepareImageMode obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PrepareImageMode obj1, PrepareImageMode obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PrepareImageMode;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class RTFExportParams : GarroNo.IRTFExportParams
    {
        internal RTFExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(RTFExportParams obj1, RTFExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(RTFExportParams obj1, RTFExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as RTFExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class RecognizerParams : GarroNo.IRecognizerParams
    {
        internal RecognizerParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(RecognizerParams obj1, RecognizerParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(RecognizerParams obj1, RecognizerParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as RecognizerParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class SystemFontSet : GarroNo.ISystemFontSet
    {
        internal SystemFontSet(void* native) : base(native, false)
        {
        }

        public static bool operator ==(SystemFontSet obj1, SystemFontSet obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(SystemFontSet obj1, SystemFontSet obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as SystemFontSet;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class TableAnalysisParams : GarroNo.ITableAnalysisParams
    {
        internal TableAnalysisParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(TableAnalysisParams obj1, TableAnalysisParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(TableAnalysisParams obj1, TableAnalysisParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as TableAnalysisParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class TextExportParams : GarroNo.ITextExportParams
    {
        internal TextExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(TextExportParams obj1, TextExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(TextExportParams obj1, TextExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as TextExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class TiffExtendedParams : GarroNo.ITiffExtendedParams
    {
        internal TiffExtendedParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(TiffExtendedParams obj1, TiffExtendedParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(TiffExtendedParams obj1, TiffExtendedParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as TiffExtendedParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class XLExportParams : GarroNo.IXLExportParams
    {
        internal XLExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(XLExportParams obj1, XLExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(XLExportParams obj1, XLExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as XLExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class XMLExportParams : GarroNo.IXMLExportParams
    {
        internal XMLExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(XMLExportParams obj1, XMLExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(XMLExportParams obj1, XMLExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as XMLExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public abstract unsafe class XPSExportParams : GarroNo.IXPSExportParams
    {
        internal XPSExportParams(void* native) : base(native, false)
        {
        }

        public static bool operator ==(XPSExportParams obj1, XPSExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(XPSExportParams obj1, XPSExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as XPSExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

}
