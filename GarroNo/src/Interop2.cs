using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GarroNo
{
    /// <summary>
    /// Set of fonts tuned for specific alphabet
    /// </summary>

    /// <summary>
    /// <para>Set of fonts tuned for specific alphabet.</para>
    /// </summary>
    /// <remarks>
    /// <para>fonts_set (C++ struct) is never instantiated directly, reference is returned in </para>
    /// <para>In order to use user_dict_description type one of class inheriting fonts_set should be instantiated</para>
    /// <para>For example there are 5 "Latin" font sets: "Latin_sharp", "Latin_italic_sharp", "Latin_mag", "Latin_italic_mag", ""</para>
    /// </remarks>
    public abstract unsafe class FontSet : GarroNo.IFontSet
    {
        /// <summary>
        /// The base is passed false, so this wrapper is built as not owning the native object it
        /// points at.
        /// </summary>
        internal FontSet(void* native) : base(native, false)
        {
        }

        #region Equality

        /// <summary>
        /// Wrappers are equal when they hold the same native object: two nulls match, a null and a
        /// non-null never do.
        /// </summary>
        public static bool operator ==(FontSet obj1, FontSet obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            // Comparing null-ness here means the dereference below runs only when both sides are
            // non-null.
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(FontSet obj1, FontSet obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Derived wrappers compare through the FontSet operator, so any two subclasses over one
        /// native pointer are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as FontSet;
            return !(o is null) && o == this;
        }

        /// <summary>
        /// Keyed on the native address to agree with Equals; it must not change while the wrapper
        /// is used as a key.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Paramters of page synthesis result.
    /// </summary>

    /// <summary>
    /// <para>Paramters of page synthesis result.</para>
    /// </summary>
    /// <remarks>
    /// <para>Temporary storage struct (C++ interface) for IPageSynthesisResult. </para>
    /// <para>All options that determine the mode of results synthesizing are grouped and stored in this storage.</para>
    /// </remarks>
    public abstract unsafe class SynthesisParamsForDocument : GarroNo.ISynthesisParamsForDocument
    {
        /// <summary>
        /// The base is passed false, so the wrapper does not take ownership of the native
        /// parameters object.
        /// </summary>
        internal SynthesisParamsForDocument(void* native) : base(native, false)
        {
        }

        #region Equality

        /// <summary>
        /// Identity is the native address; two managed wrappers around one native object are equal.
        /// </summary>
        public static bool operator ==(SynthesisParamsForDocument obj1, SynthesisParamsForDocument obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(SynthesisParamsForDocument obj1, SynthesisParamsForDocument obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as SynthesisParamsForDocument;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Set of parameters that affect page synthesis result.
    /// </summary>

    /// <summary>
    /// <para>Set of parameters that affect page synthesis result.</para>
    /// </summary>
    /// <remarks>
    /// <para>Temporary storage struct (C++ interface) for IPageSynthesisResult. </para>
    /// <para>All options that determine the mode of synthesized results are grouped together.</para>
    /// </remarks>
    public abstract unsafe class SynthesisParamsForPage : GarroNo.ISynthesisParamsForPage
    {
        internal SynthesisParamsForPage(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(SynthesisParamsForPage obj1, SynthesisParamsForPage obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(SynthesisParamsForPage obj1, SynthesisParamsForPage obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as SynthesisParamsForPage;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Preprocessing state of the page.
    /// </summary>

    /// <summary>
    /// <para>Preprocessing state of the page.</para>
    /// </summary>
    /// <remarks>
    /// <para>Complete set of options to be used in IPage.Preprocessing method call.</para>
    /// <para>Not a single property can be omitted during instantiation.</para>
    /// <para>Pre-configured frequently used preprocessing sets: </para>
    /// <para>a)PreprocessPage - classic image preprocessing</para>
    /// <para>b)PreprocessPageWithDetectionOfDotMatrixPrinting - any form filling by the mask (serif, sans-serif)</para>
    /// <para>c)PreprocessPageWithJot_Ru - filling a font by the mask</para>
    /// <para>d)PreprocessPageWithTextOnColored - black-on-white, white-on-black, any-colored</para>
    /// <para>e) etc..</para>
    /// </remarks>
    public abstract unsafe class PagePreprocessingParams : GarroNo.IPagePreprocessingParams
    {
        /// <summary>
        /// The base is passed false, so the wrapper does not take ownership of the native
        /// preprocessing object.
        /// </summary>
        internal PagePreprocessingParams(void* native) : base(native, false)
        {
        }

        #region Equality

        /// <summary>
        /// Same native pointer means equal, whichever managed wrapper instance holds it.
        /// </summary>
        public static bool operator ==(PagePreprocessingParams obj1, PagePreprocessingParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PagePreprocessingParams obj1, PagePreprocessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PagePreprocessingParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Processing parameters.
    /// </summary>

    /// <summary>
    /// <para>Processing parameters.</para>
    /// </summary>
    /// <remarks>
    /// <para>Set of parameters for defining image content (for further processing if any) </para>
    /// <para>Pre-configured sets/presets are: </para>
    /// <para>a) TextPageProcessing</para>
    /// <para>b) TableProcessing</para>
    /// <para>c) etc ..</para>
    /// </remarks>
    public abstract unsafe class PageProcessingParams : GarroNo.IPageProcessingParams
    {
        /// <summary>
        /// Non-owning wrapper: false is passed to the base for the native processing parameters.
        /// </summary>
        internal PageProcessingParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(PageProcessingParams obj1, PageProcessingParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PageProcessingParams obj1, PageProcessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PageProcessingParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Set of parameters for text graphic objects extraction.
    /// </summary>

    /// <summary>
    /// <para>Set of parameters for text graphic objects extraction.</para>
    /// </summary>
    /// <remarks>
    /// <para>Representation of fonts-independent objects extraction settings for images processing, </para>
    /// <para>important for text images processing in general.</para>
    /// <para>Should be used by page or object instance.</para>
    /// </remarks>
    public abstract unsafe class ObjectsExtractionParams : GarroNo.IObjectsExtractionParams
    {
        internal ObjectsExtractionParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(ObjectsExtractionParams obj1, ObjectsExtractionParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ObjectsExtractionParams obj1, ObjectsExtractionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as ObjectsExtractionParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Params for Text Block Analysis routine.
    /// </summary>

    /// <summary>
    /// <para>Params for Text Block Analysis routine.</para>
    /// </summary>
    /// <remarks>
    /// <para>Simple version struct fo call IPage.get_TextBlocks with single parameter. </para>
    /// </remarks>
    public abstract unsafe class TextBlockAnalysisParams : GarroNo.ITextBlockAnalysisParams
    {
        internal TextBlockAnalysisParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(TextBlockAnalysisParams obj1, TextBlockAnalysisParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(TextBlockAnalysisParams obj1, TextBlockAnalysisParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as TextBlockAnalysisParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Structured representation of section splitting parameters
    /// </summary>

    /// <summary>
    /// <para>Structured representation of section splitting parameters</para>
    /// </summary>
    public abstract unsafe class PageSplittingParams : GarroNo.IPageSplittingParams
    {
        internal PageSplittingParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(PageSplittingParams obj1, PageSplittingParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(PageSplittingParams obj1, PageSplittingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as PageSplittingParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Document processing presentation struct.
    /// </summary>

    /// <summary>
    /// <para>Document processing presentation struct.</para>
    /// </summary>
    public abstract unsafe class DocumentProcessingParams : GarroNo.IDocumentProcessingParams
    {
        internal DocumentProcessingParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(DocumentProcessingParams obj1, DocumentProcessingParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(DocumentProcessingParams obj1, DocumentProcessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as DocumentProcessingParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Empty page detection parameters.
    /// </summary>
    /// <remarks>
    /// Every char out of this set (valid and invalid) is processed independently.
    /// </remarks>

    /// <summary>
    /// <para>Empty page detection parameters.</para>
    /// </summary>
    /// <remarks>
    /// <para>Every char out of this set (valid and invalid) is processed independently.</para>
    /// </remarks>
    public abstract unsafe class EmptyPageDetectionParams : GarroNo.IEmptyPageDetectionParams
    {
        /// <summary>
        /// Non-owning wrapper: false is passed to the base for the native detection parameters.
        /// </summary>
        internal EmptyPageDetectionParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(EmptyPageDetectionParams obj1, EmptyPageDetectionParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(EmptyPageDetectionParams obj1, EmptyPageDetectionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as EmptyPageDetectionParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Injection data in XML or JSON format
    /// </summary>

    /// <summary>
    /// <para>Injection data in XML or JSON format</para>
    /// </summary>
    public abstract unsafe class TextLayerInjectionParams : GarroNo.ITextLayerInjectionParams
    {
        internal TextLayerInjectionParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(TextLayerInjectionParams obj1, TextLayerInjectionParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(TextLayerInjectionParams obj1, TextLayerInjectionParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as TextLayerInjectionParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Business card synthesis parameters.
    /// </summary>
    /// <remarks>
    /// Parameters for information synthesis from document using predefined schemes. 
    /// </remarks>

    /// <summary>
    /// <para>Business card synthesis parameters.</para>
    /// </summary>
    /// <remarks>
    /// <para>Parameters for information synthesis from document using predefined schemes. </para>
    /// </remarks>
    public abstract unsafe class BusinessCardSynthesisParams : GarroNo.IBusinessCardSynthesisParams
    {
        internal BusinessCardSynthesisParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(BusinessCardSynthesisParams obj1, BusinessCardSynthesisParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(BusinessCardSynthesisParams obj1, BusinessCardSynthesisParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as BusinessCardSynthesisParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Standard Dictionary description.
    /// </summary>

    /// <summary>
    /// <para>Standard Dictionary description.</para>
    /// </summary>
    public abstract unsafe class StandardDictionaryDescription : GarroNo.IStandardDictionaryDescription
    {
        internal StandardDictionaryDescription(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(StandardDictionaryDescription obj1, StandardDictionaryDescription obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(StandardDictionaryDescription obj1, StandardDictionaryDescription obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as StandardDictionaryDescription;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// User Dictionary description.
    /// </summary>

    /// <summary>
    /// <para>User Dictionary description.</para>
    /// </summary>
    /// <remarks>
    /// <para>user_dict_description (C++ interface) is never instantiated directly, reference is returned from </para>
    /// <para>In order to use user_dict_description type needs one of class inheriting user_dict_description shoud be instantiated </para>
    /// <para>Pre-configured lexical description types are:</para>
    /// <para>a) standard_dictionary_description for MS Word dictionaries satisfying the standard warning</para>
    /// <para>b) XML_dictionary_description for GarroNo application specific dictionaries in XML format</para>
    /// </remarks>
    public abstract unsafe class UserDictionaryDescription : GarroNo.IUserDictionaryDescription
    {
        internal UserDictionaryDescription(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(UserDictionaryDescription obj1, UserDictionaryDescription obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(UserDictionaryDescription obj1, UserDictionaryDescription obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as UserDictionaryDescription;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// RegExp expresion Dictionary description.
    /// </summary>

    /// <summary>
    /// <para>RegExp expresion Dictionary description.</para>
    /// </summary>
    public abstract unsafe class RegExpDictionaryDescription : GarroNo.IRegExpDictionaryDescription
    {
        internal RegExpDictionaryDescription(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(RegExpDictionaryDescription obj1, RegExpDictionaryDescription obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(RegExpDictionaryDescription obj1, RegExpDictionaryDescription obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as RegExpDictionaryDescription;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Parameters for line-barcodes.
    /// </summary>

    /// <summary>
    /// <para>Parameters for line-barcodes.</para>
    /// </summary>
    /// <remarks>
    /// <para>Set of possible barcode symbologies (families) to detect on the page</para>
    /// <para>If no types are to be detected, recognize_1d_barcodes must be set false.</para>
    /// </remarks>
    public abstract unsafe class BarcodeParams : GarroNo.IBarcodeParams
    {
        /// <summary>
        /// Non-owning wrapper: false is passed to the base for the native barcode parameters.
        /// </summary>
        internal BarcodeParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(BarcodeParams obj1, BarcodeParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(BarcodeParams obj1, BarcodeParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as BarcodeParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Page layout blocks sorting parameters.
    /// </summary>
    /// <remarks>
    /// Collection of params for blocks sorting functionality. Passed to the page in order to define the final reading order for each block.
    /// 
    /// Page blocks order/sorting configuration is based on arrays scheme - a flexible approach to support any page geometry.
    /// Blocks on a page are rearranged in accordance with ascending order of arrays indices. Please note that block included in more than one array is processed once only.
    /// Pre-defined arrays schemes can be efficiently applied one by one in a required order for best block sorting results.
    /// </remarks>

    /// <summary>
    /// <para>Page layout blocks sorting parameters.</para>
    /// </summary>
    /// <remarks>
    /// <para>Collection of params for blocks sorting functionality. Passed to the page in order to define the final reading order for each block.</para>
    /// <para>Page blocks order/sorting configuration is based on arrays scheme - a flexible approach to support any page geometry.</para>
    /// <para>Blocks on a page are rearranged in accordance with ascending order of arrays indices. Please note that block included in more than one array is processed once only.</para>
    /// <para>Pre-defined arrays schemes can be efficiently applied one by one in a required order for best block sorting results.</para>
    /// </remarks>
    public abstract unsafe class SortingBlocksParams : GarroNo.ISortingBlocksParams
    {
        /// <summary>
        /// Non-owning wrapper: false is passed to the base for the native sorting parameters.
        /// </summary>
        internal SortingBlocksParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(SortingBlocksParams obj1, SortingBlocksParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(SortingBlocksParams obj1, SortingBlocksParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as SortingBlocksParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Parameters for page image acquisition from one or multiple image acquisition sources.
    /// </summary>
    /// <remarks>
    /// One, two or all of scan types can be used for image acquisition.
    /// </remarks>

    /// <summary>
    /// <para>Parameters for page image acquisition from one or multiple image acquisition sources.</para>
    /// </summary>
    /// <remarks>
    /// <para>One, two or all of scan types can be used for image acquisition.</para>
    /// </remarks>
    public abstract unsafe class ScanSourceSettings : GarroNo.IScanSourceSettings
    {
        internal ScanSourceSettings(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(ScanSourceSettings obj1, ScanSourceSettings obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ScanSourceSettings obj1, ScanSourceSettings obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as ScanSourceSettings;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Parameters for MRZ-processor.
    /// </summary>

    /// <summary>
    /// <para>Parameters for MRZ-processor.</para>
    /// </summary>
    public abstract unsafe class MrzProcessingParams : GarroNo.IMrzProcessingParams
    {
        internal MrzProcessingParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(MrzProcessingParams obj1, MrzProcessingParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(MrzProcessingParams obj1, MrzProcessingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as MrzProcessingParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Parameters for exporting of MRZ-result into the XML structure.
    /// </summary>

    /// <summary>
    /// <para>Parameters for exporting of MRZ-result into the XML structure.</para>
    /// </summary>
    public abstract unsafe class MrzXmlExportParams : GarroNo.IMrzXmlExportParams
    {
        internal MrzXmlExportParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(MrzXmlExportParams obj1, MrzXmlExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(MrzXmlExportParams obj1, MrzXmlExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as MrzXmlExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Parameters for exporting of MRZ-result into the JSON structure.
    /// </summary>

    /// <summary>
    /// <para>Parameters for exporting of MRZ-result into the JSON structure.</para>
    /// </summary>
    public abstract unsafe class MrzJsonExportParams : GarroNo.IMrzJsonExportParams
    {
        internal MrzJsonExportParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(MrzJsonExportParams obj1, MrzJsonExportParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(MrzJsonExportParams obj1, MrzJsonExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as MrzJsonExportParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// <para>Collection of instances of IPage interface implementing pages representing a signle GarroNo documet. </para>
    /// </summary>
    /// <remarks>
    /// <para>Collection object provided for easy/intuitive use by: </para>
    /// <para>a) C++ classes IDocument, IDocEngine</para>
    /// <para>b) .Net classes Document, DocEngine</para>
    /// <para>c) objects of IDL script languages (VBScript, JavaSript) </para>
    /// </remarks>

    /// <summary>
    /// <para>Collection of instances of IPage interface implementing pages representing a signle GarroNo documet. </para>
    /// </summary>
    /// <remarks>
    /// <para>Collection object provided for easy/intuitive use by: </para>
    /// <para>a) C++ classes IDocument, IDocEngine</para>
    /// <para>b) .Net classes Document, DocEngine</para>
    /// <para>c) objects of IDL script languages (VBScript, JavaSript) </para>
    /// </remarks>
    public abstract unsafe class CRPages : GarroNo.ICRPages
    {
        /// <summary>
        /// Subclasses supply add and remove for these events; this type only declares them.
        /// </summary>
        public abstract event ICRPagesEvents_PageRemovedEventHandler PageRemoved;

        public abstract event ICRPagesEvents_PageAddedEventHandler PageAdded;

        public abstract event ICRPagesEvents_PagesRenumberedEventHandler PagesRenumbered;

        /// <summary>
        /// The base is passed false, so the page collection wrapper does not own the native
        /// collection.
        /// </summary>
        internal CRPages(void* native) : base(native, false)
        {
        }

        /// <summary>
        /// Equal when both hold the same native collection; two nulls are equal and one null is
        /// not.
        /// </summary>
        public static bool operator ==(CRPages obj1, CRPages obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(CRPages obj1, CRPages obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as CRPages;
            return !(o is null) && o == this;
        }

        /// <summary>
        /// Matches Equals by hashing the native address, so wrappers of one collection share a
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// <para>Complete proxy interface implementing single document page.</para>
    /// </summary>

    /// <summary>
    /// <para>Complete proxy interface implementing single document page.</para>
    /// </summary>
    /// <remarks>
    /// <para>ID engine implementation.</para>
    /// </remarks>
    public abstract unsafe class CRPage : GarroNo.ICRPage
    {
        /// <summary>
        /// Subclasses supply add and remove for the page events; this type only declares them.
        /// </summary>
        public abstract event ICRPageEvents_OnProgressEventHandler OnProgress;

        public abstract event ICRPageEvents_OnWarningEventHandler OnWarning;

        public abstract event ICRPageEvents_OnRegionProcessedEventHandler OnRegionProcessed;

        public abstract event ICRPageEvents_OnPageProcessedEventHandler OnPageProcessed;

        /// <summary>
        /// The base is passed false, so the page wrapper does not own the native page.
        /// </summary>
        internal CRPage(void* native) : base(native, false)
        {
        }

        /// <summary>
        /// Equal when both hold the same native page; two nulls are equal and one null is not.
        /// </summary>
        public static bool operator ==(CRPage obj1, CRPage obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(CRPage obj1, CRPage obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as CRPage;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// <para>Complete proxy interface implementing entire document.</para>
    /// </summary>

    /// <summary>
    /// <para>Complete proxy interface implementing entire document.</para>
    /// </summary>
    /// <remarks>
    /// <para>Document internal implementation. Only one instance of this class can be used per one doc-work-task.</para>
    /// </remarks>
    public abstract unsafe class CRDocument : GarroNo.ICRDocument
    {
        /// <summary>
        /// Subclasses supply add and remove for the document events; this type only declares them.
        /// </summary>
        public abstract event ICRDocumentEvents_OnProgressEventHandler OnProgress;

        public abstract event ICRDocumentEvents_OnWarningEventHandler OnWarning;

        public abstract event ICRDocumentEvents_OnPageProcessedEventHandler OnPageProcessed;

        /// <summary>
        /// The base is passed false, so the document wrapper does not own the native document.
        /// </summary>
        internal CRDocument(void* native) : base(native, false)
        {
        }

        /// <summary>
        /// Equal when both hold the same native document; two nulls are equal and one null is not.
        /// </summary>
        public static bool operator ==(CRDocument obj1, CRDocument obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(CRDocument obj1, CRDocument obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as CRDocument;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// <para>Training parameters for GarroNo objects.</para>
    /// </summary>
    /// <remarks>
    /// <para>Set of training feature values.</para>
    /// <para>All properties must be set to valid values, no assigned properties are allowed in set.</para>
    /// </remarks>

    /// <summary>
    /// <para>Training parameters for GarroNo objects.</para>
    /// </summary>
    /// <remarks>
    /// <para>Set of training feature values.</para>
    /// <para>All properties must be set to valid values, no assigned properties are allowed in set.</para>
    /// </remarks>
    public abstract unsafe class TrainingParams : GarroNo.ITrainingParams
    {
        /// <summary>
        /// Non-owning wrapper: false is passed to the base for the native training parameters.
        /// </summary>
        internal TrainingParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(TrainingParams obj1, TrainingParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(TrainingParams obj1, TrainingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as TrainingParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Parameters used on page images processing.
    /// </summary>

    /// <summary>
    /// <para>Parameters used on page images processing.</para>
    /// </summary>
    public abstract unsafe class ValidationParams : GarroNo.IValidationParams
    {
        /// <summary>
        /// Non-owning wrapper: false is passed to the base for the native validation parameters.
        /// </summary>
        internal ValidationParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(ValidationParams obj1, ValidationParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ValidationParams obj1, ValidationParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as ValidationParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// Main parameters of images comparison output.
    /// </summary>

    /// <summary>
    /// <para>Main parameters of images comparison output.</para>
    /// </summary>
    public abstract unsafe class ComparisonParams : GarroNo.IComparisonParams
    {
        /// <summary>
        /// Non-owning wrapper: false is passed to the base for the native comparison parameters.
        /// </summary>
        internal ComparisonParams(void* native) : base(native, false)
        {
        }

        #region Equality

        public static bool operator ==(ComparisonParams obj1, ComparisonParams obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ComparisonParams obj1, ComparisonParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as ComparisonParams;
            return !(o is null) && o == this;
        }

        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// <para>Class loader for InprocLoader.</para>
    /// </summary>

    /// <summary>
    /// <para>Class loader for InprocLoader.</para>
    /// </summary>
    /// <remarks>
    /// <para>Helps to create a COM visible descriptor for .NET class ActiveDocEngine that is </para>
    /// <para>accessible from unmanaged code without registration.</para>
    /// </remarks>
    public unsafe class InprocLoader
    {
        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Keyed by native address, with weak values so an entry alone does not keep the managed
        /// wrapper alive; lookups must tolerate a collected target.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.InprocLoader>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.InprocLoader>>();

        /// <summary>
        /// Takes the raw address as given; skipVTables is passed to the constructor, which only
        /// stores the pointer.
        /// </summary>
        internal static InprocLoader __CreateInstanceNoHook(System.IntPtr native, bool skipVTables = false)
        {
            return new InprocLoader(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Builds a new wrapper on every call, so two calls with one address give distinct objects
        /// that still compare equal by address.
        /// </summary>
        internal static InprocLoader __CreateInstanceFromHook(System.IntPtr native, bool skipVTables = false)
        {
            return new InprocLoader(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Null native pointer leaves __Instance at IntPtr.Zero, so every wrapper built from null
        /// compares equal to every other and they share one hash code.
        /// </summary>
        private protected InprocLoader(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            // Equality and hashing both read this value, so it must not change while the object
            // sits in a hash-based collection or map.
            __Instance = new System.IntPtr(native);
        }

        #region Equality

        /// <summary>
        /// Two nulls are equal, one null is not; otherwise identity is the native address, not the
        /// managed reference.
        /// </summary>
        public static bool operator ==(InprocLoader obj1, InprocLoader obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            // Uses "is null" rather than "==" so the check does not recurse into this operator.
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(InprocLoader obj1, InprocLoader obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A value of another type, or a derived wrapper failing the cast, gives false rather than
        /// throwing.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as InprocLoader;
            return !(o is null) && o == this;
        }

        /// <summary>
        /// Hash follows the native address so it stays consistent with Equals; wrappers of one
        /// native object land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// <para>Class loader for OutprocLoader.</para>
    /// </summary>

    /// <summary>
    /// <para>Class loader for OutprocLoader.</para>
    /// </summary>
    /// <remarks>
    /// <para>Helps to create a COM visible descriptor for .NET class ActiveDocEngine that is </para>
    /// <para>accessible from unmanaged code without registration.</para>
    /// </remarks>
    public unsafe class OutprocLoader
    {
        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Keyed by native address, with weak values so an entry alone does not keep the managed
        /// wrapper alive; lookups must tolerate a collected target.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.OutprocLoader>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.OutprocLoader>>();

        /// <summary>
        /// Takes the raw address as given; skipVTables is passed to the constructor, which only
        /// stores the pointer.
        /// </summary>
        internal static OutprocLoader __CreateInstanceNoHook(System.IntPtr native, bool skipVTables = false)
        {
            return new OutprocLoader(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Builds a new wrapper on every call, so two calls with one address give distinct objects
        /// that still compare equal by address.
        /// </summary>
        internal static OutprocLoader __CreateInstanceFromHook(System.IntPtr native, bool skipVTables = false)
        {
            return new OutprocLoader(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Null native pointer leaves __Instance at IntPtr.Zero, so every wrapper built from null
        /// compares equal to every other and they share one hash code.
        /// </summary>
        private protected OutprocLoader(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            // Equality and hashing both read this value, so it must not change while the object
            // sits in a hash-based collection or map.
            __Instance = new System.IntPtr(native);
        }

        #region Equality

        /// <summary>
        /// Two nulls are equal, one null is not; otherwise identity is the native address, not the
        /// managed reference.
        /// </summary>
        public static bool operator ==(OutprocLoader obj1, OutprocLoader obj2)
        {
            if (obj1 is null && obj2 is null) return true;
            // Uses "is null" rather than "==" so the check does not recurse into this operator.
            if (obj1 is null != obj2 is null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(OutprocLoader obj1, OutprocLoader obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A value of another type, or a derived wrapper failing the cast, gives false rather than
        /// throwing.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var o = obj as OutprocLoader;
            return !(o is null) && o == this;
        }

        /// <summary>
        /// Hash follows the native address so it stays consistent with Equals; wrappers of one
        /// native object land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion
    }
}
