// The native engine's calls that the binding declares and does not bind (no vtable layout is known
// here): each says the engine is not installed. Wrapper constructors and release follow the
// pattern of the bound classes.
using static GarroNo.GarroNoHelpers;

namespace GarroNo
{
    internal unsafe partial class IAltoExportParamsInternal
    {
        internal IAltoExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.AltoExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.FontFormattingModeEnum GetFontFormattingMode() => throw NotInstalled();
        public override void PutFontFormattingMode(global::GarroNo.FontFormattingModeEnum Value) => throw NotInstalled();
        public override bool GetWriteNondeskewedCoordinates() => throw NotInstalled();
        public override void PutWriteNondeskewedCoordinates(bool Value) => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
        public override global::GarroNo.AltoVersionEnum GetAltoVersion() => throw NotInstalled();
        public override void PutAltoVersion(global::GarroNo.AltoVersionEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class IAsyncProcessingCallbackInternal
    {
        internal IAsyncProcessingCallbackInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void OnError(string FileName, int PageIndex, string ErrorMessage, ref bool Cancel) => throw NotInstalled();
        public override void OnProgress(ref bool Cancel) => throw NotInstalled();
    }

    internal unsafe partial class IAuthorInfoInternal
    {
        internal IAuthorInfoInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetFirstName() => throw NotInstalled();
        public override void PutFirstName(string Value) => throw NotInstalled();
        public override string GetMiddleName() => throw NotInstalled();
        public override void PutMiddleName(string Value) => throw NotInstalled();
        public override string GetLastName() => throw NotInstalled();
        public override void PutLastName(string Value) => throw NotInstalled();
        public override string GetNickName() => throw NotInstalled();
        public override void PutNickName(string Value) => throw NotInstalled();
        public override bool IsValid() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.IAuthorInfo From) => throw NotInstalled();
    }

    internal unsafe partial class IAuthorsListInternal
    {
        internal IAuthorsListInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IAuthorInfo GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IAuthorInfo Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.IAuthorInfo AddNew() => throw NotInstalled();
    }

    internal unsafe partial class IAutoAnalysisBlockInternal
    {
        internal IAutoAnalysisBlockInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class IBarcodeBlockInternal
    {
        internal IBarcodeBlockInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ImageProcessingParams GetImageProcessingParams() => throw NotInstalled();
        public override void PutImageProcessingParams(global::GarroNo.ImageProcessingParams Value) => throw NotInstalled();
        public override global::GarroNo.BarcodeParams GetBarcodeParams() => throw NotInstalled();
        public override void PutBarcodeParams(global::GarroNo.BarcodeParams Value) => throw NotInstalled();
        public override global::GarroNo.BarcodeTypeEnum GetBarcodeType() => throw NotInstalled();
        public override global::GarroNo.IBarcodeText GetBarcodeText() => throw NotInstalled();
        public override void PutBarcodeText(global::GarroNo.IBarcodeText Value) => throw NotInstalled();
        public override global::GarroNo.BarcodeSupplementTypeEnum GetSupplementType() => throw NotInstalled();
        public override string GetSupplementValue() => throw NotInstalled();
        public override string GetText() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.IBarcodeBlock From) => throw NotInstalled();
        public override global::GarroNo.IText GetEditableText() => throw NotInstalled();
        public override int GetQrCodeSequenceIndex() => throw NotInstalled();
        public override int GetQrCodeSequenceCount() => throw NotInstalled();
        public override int GetQrCodeSequenceId() => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class IBarcodeParamsInternal
    {
        internal IBarcodeParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int getType() => throw NotInstalled();
        public override void PutType(int Value) => throw NotInstalled();
        public override int GetOrientation() => throw NotInstalled();
        public override void PutOrientation(int Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.BarcodeParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override bool GetHasChecksum() => throw NotInstalled();
        public override void PutHasChecksum(bool Value) => throw NotInstalled();
        public override bool GetIsCode39WithoutAsterisk() => throw NotInstalled();
        public override void PutIsCode39WithoutAsterisk(bool Value) => throw NotInstalled();
        public override global::GarroNo.CodePageEnum GetCodePage() => throw NotInstalled();
        public override void PutCodePage(global::GarroNo.CodePageEnum Value) => throw NotInstalled();
        public override int GetSupplementType() => throw NotInstalled();
        public override void PutSupplementType(int Value) => throw NotInstalled();
        public override bool GetContainsBinaryData() => throw NotInstalled();
        public override void PutContainsBinaryData(bool Value) => throw NotInstalled();
        public override double GetMinRatioToTextHeight() => throw NotInstalled();
        public override void PutMinRatioToTextHeight(double Value) => throw NotInstalled();
        public override bool GetEnableAdvancedExtractionMode() => throw NotInstalled();
        public override void PutEnableAdvancedExtractionMode(bool Value) => throw NotInstalled();
        public override bool GetEnableBarcodesCheck() => throw NotInstalled();
        public override void PutEnableBarcodesCheck(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IBarcodeSymbolInternal
    {
        internal IBarcodeSymbolInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetCharacter() => throw NotInstalled();
        public override int GetLeft() => throw NotInstalled();
        public override int GetTop() => throw NotInstalled();
        public override int GetRight() => throw NotInstalled();
        public override int GetBottom() => throw NotInstalled();
        public override int GetCharConfidence() => throw NotInstalled();
        public override bool GetIsBinaryData() => throw NotInstalled();
        public override bool GetIsStartStopSymbol() => throw NotInstalled();
        public override bool GetIsBinaryZero() => throw NotInstalled();
    }

    internal unsafe partial class IBarcodeTextInternal
    {
        internal IBarcodeTextInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IBarcodeSymbol GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IBarcodeSymbol Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class IBaseLanguageInternal
    {
        internal IBaseLanguageInternal(void* native, bool skipVTables = false, bool callFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetIsNaturalLanguage() => throw NotInstalled();
        public override void PutIsNaturalLanguage(bool Value) => throw NotInstalled();
        public override bool GetAllowWordsFromDictionaryOnly() => throw NotInstalled();
        public override void PutAllowWordsFromDictionaryOnly(bool Value) => throw NotInstalled();
        public override string GetInternalName() => throw NotInstalled();
        public override void PutInternalName(string Value) => throw NotInstalled();
        public override string get_LetterSet(global::GarroNo.BaseLanguageLetterSetEnum Type) => throw NotInstalled();
        public override void set_LetterSet(global::GarroNo.BaseLanguageLetterSetEnum Type, string Value) => throw NotInstalled();
        public override global::GarroNo.LanguageIdEnum GetLanguageId() => throw NotInstalled();
        public override void PutLanguageId(global::GarroNo.LanguageIdEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.IBaseLanguage From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.IDictionaryDescriptions GetDictionaryDescriptions() => throw NotInstalled();
    }

    internal unsafe partial class IBaseLanguagesInternal
    {
        internal IBaseLanguagesInternal(void* native, bool skipVTables = false, bool callFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IBaseLanguage GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IBaseLanguage Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.IBaseLanguage AddNew() => throw NotInstalled();
    }

    internal unsafe partial class IBatchProcessorInternal
    {
        internal IBatchProcessorInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.CRPage GetNextProcessedPage() => throw NotInstalled();
        public override void ProcessPageAsync(global::GarroNo.CRPage Page, global::GarroNo.PageProcessingParams Params, global::GarroNo.QueuePushingModeEnum Mode) => throw NotInstalled();
        public override void Start(global::GarroNo.IImageSource ImageSource, global::GarroNo.IAsyncProcessingCallback ProcessingCallback, global::GarroNo.PrepareImageMode OpeningParams, global::GarroNo.PageProcessingParams ProcessingParams, global::GarroNo.PageSplittingParams PageSplittingParams) => throw NotInstalled();
        public override global::GarroNo.PageFlushingPolicyEnum GetPageFlushingPolicy() => throw NotInstalled();
        public override void PutPageFlushingPolicy(global::GarroNo.PageFlushingPolicyEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class IBlockInternal
    {
        internal IBlockInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class IBusinessCardFieldComponentInternal
    {
        internal IBusinessCardFieldComponentInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetValue() => throw NotInstalled();
        public override global::GarroNo.BusinessCardFieldComponentTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.ICharParams GetCharParams(int Position) => throw NotInstalled();
        public override string GetNormalizedValue() => throw NotInstalled();
    }

    internal unsafe partial class IBusinessCardFieldInternal
    {
        internal IBusinessCardFieldInternal(void* native, bool skipVTables = false, bool onWrapperCreationHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetValue() => throw NotInstalled();
        public override global::GarroNo.BusinessCardFieldTypeEnum getType() => throw NotInstalled();
        public override int GetComponentsCount() => throw NotInstalled();
        public override global::GarroNo.IBusinessCardFieldComponent get_Component(int Index) => throw NotInstalled();
        public override global::GarroNo.IBusinessCardFieldComponent FindComponent(global::GarroNo.BusinessCardFieldComponentTypeEnum Type) => throw NotInstalled();
        public override global::GarroNo.ICharParams GetCharParams(int Position) => throw NotInstalled();
        public override int GetConfidence() => throw NotInstalled();
        public override string GetNormalizedValue() => throw NotInstalled();
    }

    internal unsafe partial class IBusinessCardInternal
    {
        internal IBusinessCardInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetFieldsCount() => throw NotInstalled();
        public override int get_FieldsCountByType(global::GarroNo.BusinessCardFieldTypeEnum Type) => throw NotInstalled();
        public override global::GarroNo.IBusinessCardField get_Field(int Index) => throw NotInstalled();
        public override global::GarroNo.IBusinessCardField get_FieldByType(global::GarroNo.BusinessCardFieldTypeEnum Type, int Index) => throw NotInstalled();
        public override void ExportToVCard(string fileName) => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
    }

    internal unsafe partial class IBusinessCardsInternal
    {
        internal IBusinessCardsInternal(void* native, bool skipVTables = false, bool onWrapperCreationHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IBusinessCard GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IBusinessCard Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class IBusinessCardSynthesisParamsInternal
    {
        internal IBusinessCardSynthesisParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetLanguages() => throw NotInstalled();
        public override void PutLanguages(string Value) => throw NotInstalled();
    }

    internal unsafe partial class ICategoriesInternal
    {
        internal ICategoriesInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ICategory GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.ICategory AddNew(string Label) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override int Find(string Description) => throw NotInstalled();
        public override global::GarroNo.ICategory Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class ICategoryInternal
    {
        internal ICategoryInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override string GetLabel() => throw NotInstalled();
        public override void PutLabel(string Value) => throw NotInstalled();
        public override global::GarroNo.IClassificationObjects GetObjects() => throw NotInstalled();
    }

    internal unsafe partial class IChangeInternal
    {
        internal IChangeInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.DocumentChangeTypeEnum GetChangeType() => throw NotInstalled();
        public override global::GarroNo.ModificationTypeEnum GetModificationType() => throw NotInstalled();
        public override global::GarroNo.IChangeLocation GetReferenceLocation() => throw NotInstalled();
        public override global::GarroNo.IChangeLocation GetUserLocation() => throw NotInstalled();
        public override global::GarroNo.ITextChange GetAsTextChange() => throw NotInstalled();
        public override global::GarroNo.IPictureChange GetAsPictureChange() => throw NotInstalled();
    }

    internal unsafe partial class IChangeLocationInternal
    {
        internal IChangeLocationInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IChangePosition GetStartPosition() => throw NotInstalled();
        public override global::GarroNo.IChangePosition GetEndPosition() => throw NotInstalled();
        public override global::GarroNo.IRegion get_RegionForPage(int PageIndex) => throw NotInstalled();
    }

    internal unsafe partial class IChangePositionInternal
    {
        internal IChangePositionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetPageIndex() => throw NotInstalled();
        public override int GetBlockNumber() => throw NotInstalled();
        public override int GetParagraphIndex() => throw NotInstalled();
        public override int GetSymbolIndex() => throw NotInstalled();
    }

    internal unsafe partial class IChangesInternal
    {
        internal IChangesInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IChange GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IChange Item(int Index) => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
    }

    internal unsafe partial class ICharacterRecognitionVariantInternal
    {
        internal ICharacterRecognitionVariantInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetCharacter() => throw NotInstalled();
        public override int GetCharConfidence() => throw NotInstalled();
        public override int GetSerifProbability() => throw NotInstalled();
        public override bool GetIsSubscript() => throw NotInstalled();
        public override bool GetIsSuperscript() => throw NotInstalled();
        public override int GetOldCharConfidence() => throw NotInstalled();
    }

    internal unsafe partial class ICharacterRecognitionVariantsInternal
    {
        internal ICharacterRecognitionVariantsInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ICharacterRecognitionVariant GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.ICharacterRecognitionVariant Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class ICharParamsInternal
    {
        internal ICharParamsInternal(void* native, bool skipVTables = false, bool isHooked = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetIsBold() => throw NotInstalled();
        public override void PutIsBold(bool Value) => throw NotInstalled();
        public override bool GetIsItalic() => throw NotInstalled();
        public override void PutIsItalic(bool Value) => throw NotInstalled();
        public override bool GetIsUnderlined() => throw NotInstalled();
        public override void PutIsUnderlined(bool Value) => throw NotInstalled();
        public override bool GetIsStrikeout() => throw NotInstalled();
        public override void PutIsStrikeout(bool Value) => throw NotInstalled();
        public override bool GetIsSubscript() => throw NotInstalled();
        public override void PutIsSubscript(bool Value) => throw NotInstalled();
        public override bool GetIsSuperscript() => throw NotInstalled();
        public override void PutIsSuperscript(bool Value) => throw NotInstalled();
        public override bool GetIsSmallCaps() => throw NotInstalled();
        public override void PutIsSmallCaps(bool Value) => throw NotInstalled();
        public override bool GetIsSuspicious() => throw NotInstalled();
        public override void PutIsSuspicious(bool Value) => throw NotInstalled();
        public override bool GetIsProofed() => throw NotInstalled();
        public override void PutIsProofed(bool Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ICharParams From) => throw NotInstalled();
        public override global::GarroNo.LanguageIdEnum GetLanguageId() => throw NotInstalled();
        public override void PutLanguageId(global::GarroNo.LanguageIdEnum Value) => throw NotInstalled();
        public override string GetLanguageName() => throw NotInstalled();
        public override void PutLanguageName(string Value) => throw NotInstalled();
        public override int GetFontSize() => throw NotInstalled();
        public override void PutFontSize(int Value) => throw NotInstalled();
        public override string GetFontName() => throw NotInstalled();
        public override global::GarroNo.FontTypeEnum GetFontType() => throw NotInstalled();
        public override void SetFont(string FontName, global::GarroNo.FontTypeEnum FontType) => throw NotInstalled();
        public override int GetHorizontalScale() => throw NotInstalled();
        public override void PutHorizontalScale(int Value) => throw NotInstalled();
        public override int GetSpacing() => throw NotInstalled();
        public override void PutSpacing(int Value) => throw NotInstalled();
        public override int GetBaseLine() => throw NotInstalled();
        public override void PutBaseLine(int Value) => throw NotInstalled();
        public override int GetColor() => throw NotInstalled();
        public override void PutColor(int Value) => throw NotInstalled();
        public override int GetLeft() => throw NotInstalled();
        public override int GetTop() => throw NotInstalled();
        public override int GetRight() => throw NotInstalled();
        public override int GetBottom() => throw NotInstalled();
        public override void SetRect(int Left, int Top, int Right, int Bottom) => throw NotInstalled();
        public override global::GarroNo.ICharacterRecognitionVariants GetCharacterRecognitionVariants() => throw NotInstalled();
        public override global::GarroNo.IWordRecognitionVariants GetWordRecognitionVariants() => throw NotInstalled();
        public override int GetCharacterRecognitionVariantIndex() => throw NotInstalled();
        public override global::GarroNo.ICharacterRecognitionVariant GetSelectedCharacterRecognitionVariant() => throw NotInstalled();
        public override global::GarroNo.IRegion GetCharacterRegion() => throw NotInstalled();
        public override void PutCharacterRegion(global::GarroNo.IRegion Result) => throw NotInstalled();
        public override global::GarroNo.IFontStyle GetFontStyle() => throw NotInstalled();
        public override void PutFontStyle(global::GarroNo.IFontStyle Value) => throw NotInstalled();
        public override bool GetIsFromSourceContent() => throw NotInstalled();
        public override bool GetIsWordLeftmost() => throw NotInstalled();
        public override void PutIsWordLeftmost(bool Value) => throw NotInstalled();
        public override bool GetIsWordFirst() => throw NotInstalled();
        public override void PutIsWordFirst(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class ICheckmarkBlockInternal
    {
        internal ICheckmarkBlockInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.CheckmarkCheckStateEnum GetCheckmarkState() => throw NotInstalled();
        public override void PutCheckmarkState(global::GarroNo.CheckmarkCheckStateEnum Value) => throw NotInstalled();
        public override bool GetIsSuspicious() => throw NotInstalled();
        public override void PutIsSuspicious(bool Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ICheckmarkBlock From) => throw NotInstalled();
        public override global::GarroNo.CheckmarkTypeEnum GetCheckmarkType() => throw NotInstalled();
        public override void PutCheckmarkType(global::GarroNo.CheckmarkTypeEnum Value) => throw NotInstalled();
        public override bool GetIsCorrectionEnabled() => throw NotInstalled();
        public override void PutIsCorrectionEnabled(bool Value) => throw NotInstalled();
        public override global::GarroNo.ImageProcessingParams GetImageProcessingParams() => throw NotInstalled();
        public override void PutImageProcessingParams(global::GarroNo.ImageProcessingParams Value) => throw NotInstalled();
        public override int GetBlackThreshold() => throw NotInstalled();
        public override void PutBlackThreshold(int Value) => throw NotInstalled();
        public override int GetSuspiciousDistance() => throw NotInstalled();
        public override void PutSuspiciousDistance(int Value) => throw NotInstalled();
        public override int GetAmountOfBlack() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkTrainingData GetTrainingData() => throw NotInstalled();
        public override void PutTrainingData(global::GarroNo.ICheckmarkTrainingData Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class ICheckmarkGroupInternal
    {
        internal ICheckmarkGroupInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ICheckmarkBlock GetElement(int Index) => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock AddNew(int Position, global::GarroNo.IRegion BlockRegion) => throw NotInstalled();
        public override int GetMaximumCheckedInGroup() => throw NotInstalled();
        public override void PutMaximumCheckedInGroup(int Value) => throw NotInstalled();
        public override int GetMinimumCheckedInGroup() => throw NotInstalled();
        public override void PutMinimumCheckedInGroup(int Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class ICheckmarkTrainingDataInternal
    {
        internal ICheckmarkTrainingDataInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ICheckmarkTrainingData From) => throw NotInstalled();
    }

    internal unsafe partial class IClassificationEngineInternal
    {
        internal IClassificationEngineInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ITrainingData CreateTrainingData() => throw NotInstalled();
        public override global::GarroNo.IClassificationObject CreateObjectFromPage(global::GarroNo.CRPage Page) => throw NotInstalled();
        public override global::GarroNo.IClassificationObject CreateObjectFromDocument(global::GarroNo.CRDocument Document) => throw NotInstalled();
        public override global::GarroNo.ITrainer CreateTrainer() => throw NotInstalled();
        public override global::GarroNo.IModel CreateModelFromFile(string FilePath) => throw NotInstalled();
        public override global::GarroNo.IClassificationObject CreateObjectFromText(string Text, global::GarroNo.LanguageIdEnum MainLanguage) => throw NotInstalled();
    }

    internal unsafe partial class IClassificationObjectInternal
    {
        internal IClassificationObjectInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Description) => throw NotInstalled();
        public override int GetSuitableClassifiers() => throw NotInstalled();
    }

    internal unsafe partial class IClassificationObjectsInternal
    {
        internal IClassificationObjectsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IClassificationObject GetElement(int Index) => throw NotInstalled();
        public override void Add(global::GarroNo.IClassificationObject Value) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override int Find(string Description) => throw NotInstalled();
        public override global::GarroNo.IClassificationObject Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class IClassificationResultInternal
    {
        internal IClassificationResultInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override string GetCategoryLabel() => throw NotInstalled();
        public override double GetProbability() => throw NotInstalled();
    }

    internal unsafe partial class IClassificationResultsInternal
    {
        internal IClassificationResultsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IClassificationResult GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IClassificationResult Item(int Index) => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
    }

    internal unsafe partial class IColorObjectsProhibitingParamsInternal
    {
        internal IColorObjectsProhibitingParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IIntsCollection GetColorHues() => throw NotInstalled();
        public override void PutColorHues(global::GarroNo.IIntsCollection Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override void PutBackgroundColor(int Value) => throw NotInstalled();
        public override bool GetRestoreColorObjectsAfterProcessing() => throw NotInstalled();
        public override void PutRestoreColorObjectsAfterProcessing(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IComparatorInternal
    {
        internal IComparatorInternal(void* native, bool skipVTables = false, bool hook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.ComparisonParams GetComparisonParams() => throw NotInstalled();
        public override global::GarroNo.IComparisonResult CompareDocuments(global::GarroNo.CRDocument RefDocument, global::GarroNo.CRDocument UserDocument, global::GarroNo.IIntsCollection RefPageIndices, global::GarroNo.IIntsCollection UserPageIndices) => throw NotInstalled();
        public override global::GarroNo.IComparisonResult ComparePages(global::GarroNo.CRPage RefPage, global::GarroNo.CRPage UserPage) => throw NotInstalled();
    }

    internal unsafe partial class IComparisonParamsInternal
    {
        internal IComparisonParamsInternal(void* native, bool skipVTables = false, bool hook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetCompareTablesSeparatelyFromText() => throw NotInstalled();
        public override void PutCompareTablesSeparatelyFromText(bool Value) => throw NotInstalled();
        public override bool GetCorrectOcrErrors() => throw NotInstalled();
        public override void PutCorrectOcrErrors(bool Value) => throw NotInstalled();
        public override bool GetDetectWhiteSpaceChanges() => throw NotInstalled();
        public override void PutDetectWhiteSpaceChanges(bool Value) => throw NotInstalled();
        public override bool GetDetectOneLetterNonDigitChanges() => throw NotInstalled();
        public override void PutDetectOneLetterNonDigitChanges(bool Value) => throw NotInstalled();
        public override bool GetDetectPunctuatorChanges() => throw NotInstalled();
        public override void PutDetectPunctuatorChanges(bool Value) => throw NotInstalled();
        public override bool GetDetectRunningTitleChanges() => throw NotInstalled();
        public override void PutDetectRunningTitleChanges(bool Value) => throw NotInstalled();
        public override bool GetUseDoubleLanguageAgreementMode() => throw NotInstalled();
        public override void PutUseDoubleLanguageAgreementMode(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IComparisonResultInternal
    {
        internal IComparisonResultInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void Export(string FileName, global::GarroNo.ComparatorExportFormatEnum Format, object ExportParams) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IChanges GetChanges() => throw NotInstalled();
        public override global::GarroNo.IChanges GetChangesForUserPage(int PageIndex) => throw NotInstalled();
        public override global::GarroNo.IChanges GetChangesForReferencePage(int PageIndex) => throw NotInstalled();
    }

    internal unsafe partial class IConfusionMatrixInternal
    {
        internal IConfusionMatrixInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IStringsCollection GetAxisLabels() => throw NotInstalled();
        public override int GetSize() => throw NotInstalled();
        public override int GetElement(int RowNumber, int ColumnNumber) => throw NotInstalled();
    }

    internal unsafe partial class ICoordinatesConverterInternal
    {
        internal ICoordinatesConverterInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override void ConvertCoordinates(global::GarroNo.ImageTypeEnum FromPage, global::GarroNo.ImageTypeEnum ToPage, ref int X, ref int Y) => throw NotInstalled();
    }

    internal unsafe partial class ICRDocumentEventsInternal
    {
        internal ICRDocumentEventsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void OnProgress(global::GarroNo.CRDocument Sender, int Percentage, ref bool Cancel) => throw NotInstalled();
        public override void OnWarning(global::GarroNo.CRDocument Sender, int PageIndex, string Warning, ref bool Cancel) => throw NotInstalled();
        public override void OnPageProcessed(global::GarroNo.CRDocument Sender, int Index, global::GarroNo.PageProcessingStageEnum Stage) => throw NotInstalled();
    }

    internal unsafe partial class ICRDocumentInternal
    {
        internal ICRDocumentInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void Export(string FileName, global::GarroNo.FileExportFormatEnum Format, object ExportParams) => throw NotInstalled();
        public override void ExportPages(string ExportFileName, global::GarroNo.FileExportFormatEnum Format, object ExportParams, global::GarroNo.IIntsCollection PageIndices, out global::GarroNo.IStringsCollection AdditionalFiles, out global::GarroNo.IStringsCollection AdditionalDirectories) => throw NotInstalled();
        public override void ExportToMemory(global::GarroNo.IFileWriter FileWriter, global::GarroNo.FileExportFormatEnum Format, object ExportParams) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void Process(global::GarroNo.DocumentProcessingParams DocumentProcessingParams) => throw NotInstalled();
        public override void ProcessPages(global::GarroNo.IIntsCollection PageIndices, global::GarroNo.DocumentProcessingParams DocumentProcessingParams) => throw NotInstalled();
        public override void Preprocess(global::GarroNo.PagePreprocessingParams PreprocessingParams, global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams, global::GarroNo.PageSplittingParams SplittingParams) => throw NotInstalled();
        public override void PreprocessPages(global::GarroNo.IIntsCollection PageIndices, global::GarroNo.PagePreprocessingParams PreprocessingParams, global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams, global::GarroNo.PageSplittingParams SplittingParams) => throw NotInstalled();
        public override void Analyze(global::GarroNo.PageAnalysisParams AnalysisParams, global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams) => throw NotInstalled();
        public override void AnalyzePages(global::GarroNo.IIntsCollection PageIndices, global::GarroNo.PageAnalysisParams AnalysisParams, global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams) => throw NotInstalled();
        public override void Recognize(global::GarroNo.SynthesisParamsForPage SynthesisParamsForPage, global::GarroNo.ObjectsExtractionParams ExtractionParams) => throw NotInstalled();
        public override void RecognizePages(global::GarroNo.IIntsCollection PageIndices, global::GarroNo.SynthesisParamsForPage SynthesisParamsForPage, global::GarroNo.ObjectsExtractionParams ExtractionParams) => throw NotInstalled();
        public override void Synthesize(global::GarroNo.SynthesisParamsForDocument SynthesisParamsForDocument) => throw NotInstalled();
        public override void SynthesizePages(global::GarroNo.IIntsCollection PageIndices, global::GarroNo.SynthesisParamsForDocument SynthesisParamsForDocument) => throw NotInstalled();
        public override void AddImageFile(string ImageFileName, global::GarroNo.PrepareImageMode PrepareMode, global::GarroNo.IIntsCollection PageIndices) => throw NotInstalled();
        public override void AddImageFileWithPassword(string ImageFileName, string Password, global::GarroNo.PrepareImageMode PrepareMode, global::GarroNo.IIntsCollection PageIndices) => throw NotInstalled();
        public override void AddImageFileWithPasswordCallback(string ImageFileName, global::GarroNo.IImagePasswordCallback Callback, global::GarroNo.PrepareImageMode PrepareMode, global::GarroNo.IIntsCollection PageIndices) => throw NotInstalled();
        public override void AddImageDocument(global::GarroNo.ImageDocument ImageDocument) => throw NotInstalled();
        public override void AddImageFileFromMemory(long HGlobal, global::GarroNo.IImagePasswordCallback Callback, global::GarroNo.PrepareImageMode PrepareMode, global::GarroNo.IIntsCollection PageIndices, string FileName) => throw NotInstalled();
        public override global::GarroNo.CRPages GetPages() => throw NotInstalled();
        public override string GetTempDir() => throw NotInstalled();
        public override void PutTempDir(string TempDirPath) => throw NotInstalled();
        public override global::GarroNo.IDocumentContentInfo GetDocumentContentInfo() => throw NotInstalled();
        public override void PutDocumentContentInfo(global::GarroNo.IDocumentContentInfo Value) => throw NotInstalled();
        public override global::GarroNo.PageFlushingPolicyEnum GetPageFlushingPolicy() => throw NotInstalled();
        public override void PutPageFlushingPolicy(global::GarroNo.PageFlushingPolicyEnum Value) => throw NotInstalled();
        public override global::GarroNo.IPlainText GetPlainText() => throw NotInstalled();
        public override void Close() => throw NotInstalled();
        public override void SaveToFolder(string Path) => throw NotInstalled();
        public override void LoadFromFolder(string Path) => throw NotInstalled();
        public override void AddPage(global::GarroNo.CRPage Page) => throw NotInstalled();
        public override global::GarroNo.IBusinessCards GetBusinessCards() => throw NotInstalled();
        public override bool GetDocumentStructureOutOfDate() => throw NotInstalled();
        public override string GetBasicLanguage() => throw NotInstalled();
        public override global::GarroNo.IDetectedLanguages GetDetectedLanguages() => throw NotInstalled();
        public override global::GarroNo.ISplitRegions SplitPages(global::GarroNo.IIntsCollection PageIndices, global::GarroNo.PageSplittingParams PageSplittingParams, global::GarroNo.ObjectsExtractionParams ExtractionParams) => throw NotInstalled();
        public override bool GetSourceHasTextualContent() => throw NotInstalled();
        public override global::GarroNo.IPDFAttachments GetPDFAttachments() => throw NotInstalled();
        public override global::GarroNo.IStringsCollection GetPDFFontNames() => throw NotInstalled();
        public override void AddImageFileFromStream(global::GarroNo.IReadStream Stream, global::GarroNo.IImagePasswordCallback Callback, global::GarroNo.PrepareImageMode PrepareMode, global::GarroNo.IIntsCollection PageIndices, string FileName) => throw NotInstalled();
        public override void ConvertFromOldVersion(string Path, global::GarroNo.GarroNoVersionEnum CreVersion) => throw NotInstalled();
        public override bool GetSourceHasDigitalSignature() => throw NotInstalled();
        public override bool CheckTextLayer(global::GarroNo.CheckingTextModeEnum CheckingMode, global::GarroNo.IIntsCollection PageIndices) => throw NotInstalled();
        public override long GetAllocatedSize() => throw NotInstalled();
        public override void AddImageFileFromAttachment(global::GarroNo.IPDFAttachment Attachment, global::GarroNo.IImagePasswordCallback Callback, global::GarroNo.PrepareImageMode PrepareMode, global::GarroNo.IIntsCollection PageIndices) => throw NotInstalled();
    }

    internal unsafe partial class ICRPageEventsInternal
    {
        internal ICRPageEventsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void OnPageProcessed(global::GarroNo.CRPage Sender, global::GarroNo.PageProcessingStageEnum Stage) => throw NotInstalled();
        public override void OnRegionProcessed(global::GarroNo.CRPage Sender, int RecognitionPassNumber, global::GarroNo.IRegion Region, ref bool Cancel) => throw NotInstalled();
        public override void OnWarning(global::GarroNo.CRPage Sender, string Warning, ref bool Cancel) => throw NotInstalled();
        public override void OnProgress(global::GarroNo.CRPage Sender, int Percentage, ref bool Cancel) => throw NotInstalled();
    }

    internal unsafe partial class ICRPageInternal
    {
        internal ICRPageInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void Export(string FileName, global::GarroNo.FileExportFormatEnum ExportFormat, object ExportParams) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.ImageDocument GetImageDocument() => throw NotInstalled();
        public override global::GarroNo.ILayout GetLayout() => throw NotInstalled();
        public override void PutLayout(global::GarroNo.ILayout Layout) => throw NotInstalled();
        public override bool GetPageStructureOutOfDate() => throw NotInstalled();
        public override global::GarroNo.CRDocument GetDocument() => throw NotInstalled();
        public override global::GarroNo.IPlainText GetPlainText() => throw NotInstalled();
        public override string GetSourceImagePath() => throw NotInstalled();
        public override void PreprocessAnalyzeRecognize(global::GarroNo.PageProcessingParams PageProcessingParams) => throw NotInstalled();
        public override void Preprocess(global::GarroNo.PagePreprocessingParams PreprocessingParams, global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams) => throw NotInstalled();
        public override void CorrectGeometricalDistortions(global::GarroNo.ObjectsExtractionParams ExtractionParams) => throw NotInstalled();
        public override global::GarroNo.ITextOrientation DetectOrientation(global::GarroNo.OrientationDetectionParams OrientationParams, global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams) => throw NotInstalled();
        public override int DetectResolution(global::GarroNo.ObjectsExtractionParams ExtractionParams, int MinResolution, int MaxResolution) => throw NotInstalled();
        public override void FindPageSplitPosition(global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.ITextOrientation TextOrientation, ref global::GarroNo.PageSplitDirectionEnum SplitDirection, ref int StartSplitPosition, ref int EndSplitPosition) => throw NotInstalled();
        public override void Analyze(global::GarroNo.PageAnalysisParams AnalysisParams, global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams) => throw NotInstalled();
        public override void ExtractBarcodes(global::GarroNo.BarcodeParams BarcodeParams, global::GarroNo.ObjectsExtractionParams ExtractionParams) => throw NotInstalled();
        public override void AnalyzeRegion(global::GarroNo.IRegion Region, global::GarroNo.PageAnalysisParams AnalysisParams, global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams) => throw NotInstalled();
        public override void AnalyzeTable(int BlockIndex, global::GarroNo.PageAnalysisParams AnalysisParams, global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams) => throw NotInstalled();
        public override void Recognize(global::GarroNo.SynthesisParamsForPage SynthesisParamsForPage, global::GarroNo.ObjectsExtractionParams ExtractionParams) => throw NotInstalled();
        public override void RecognizeBlocks(global::GarroNo.IIntsCollection BlockIndices, global::GarroNo.SynthesisParamsForPage SynthesisParamsForPage, global::GarroNo.ObjectsExtractionParams ExtractionParams) => throw NotInstalled();
        public override void Synthesize(global::GarroNo.SynthesisParamsForDocument SynthesisParamsForDocument) => throw NotInstalled();
        public override bool Flush(bool IsSaveRequired) => throw NotInstalled();
        public override bool GetUndoSupport() => throw NotInstalled();
        public override void PutUndoSupport(bool Value) => throw NotInstalled();
        public override void Undo() => throw NotInstalled();
        public override void Redo() => throw NotInstalled();
        public override bool GetCanUndo() => throw NotInstalled();
        public override bool GetCanRedo() => throw NotInstalled();
        public override global::GarroNo.IBusinessCard SynthesizeBusinessCard(global::GarroNo.IRegion Region) => throw NotInstalled();
        public override global::GarroNo.IBusinessCards GetBusinessCards() => throw NotInstalled();
        public override string GetBasicLanguage() => throw NotInstalled();
        public override global::GarroNo.IDetectedLanguages GetDetectedLanguages() => throw NotInstalled();
        public override void LearnCheckmarks(global::GarroNo.ObjectsExtractionParams ExtractionParams) => throw NotInstalled();
        public override bool IsEmpty(global::GarroNo.ObjectsExtractionParams ExtractionParams, global::GarroNo.RecognizerParams RecognizerParams, global::GarroNo.EmptyPageDetectionParams EmptyPageDetectionParams) => throw NotInstalled();
        public override void AddWordToCacheDictionary(global::GarroNo.RecognizerParams @params, string Word, int Weight) => throw NotInstalled();
        public override void AddWordsToCacheDictionary(global::GarroNo.RecognizerParams @params, global::GarroNo.IStringsCollection Words, global::GarroNo.IIntsCollection Weights) => throw NotInstalled();
        public override void CleanCacheDictionary(global::GarroNo.RecognizerParams @params) => throw NotInstalled();
        public override global::GarroNo.IMrzData ExtractMrz(global::GarroNo.MrzProcessingParams MrzProcessingParams) => throw NotInstalled();
        public override global::GarroNo.IBusinessCard SynthesizeBusinessCardEx(global::GarroNo.IRegion Region, global::GarroNo.BusinessCardSynthesisParams Params) => throw NotInstalled();
        public override int GetSourceFilePageIndex() => throw NotInstalled();
        public override bool GetSourceHasDigitalSignature() => throw NotInstalled();
        public override void Update() => throw NotInstalled();
    }

    internal unsafe partial class ICRPagesEventsInternal
    {
        internal ICRPagesEventsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void PageRemoved(global::GarroNo.CRPages Sender, global::GarroNo.CRPage Page, int Index) => throw NotInstalled();
        public override void PageAdded(global::GarroNo.CRPages Sender, int Index) => throw NotInstalled();
        public override void PagesRenumbered(global::GarroNo.CRPages Sender) => throw NotInstalled();
    }

    internal unsafe partial class ICRPagesInternal
    {
        internal ICRPagesInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.CRPage GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.CRPage Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void Renumber(global::GarroNo.IIntsCollection NewOrder) => throw NotInstalled();
        public override void Swap(int FirstIndex, int SecondIndex) => throw NotInstalled();
        public override int IndexOf(global::GarroNo.CRPage Page) => throw NotInstalled();
    }

    internal unsafe partial class ICRRectangleInternal
    {
        internal ICRRectangleInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override int GetLeft() => throw NotInstalled();
        public override void PutLeft(int Value) => throw NotInstalled();
        public override int GetTop() => throw NotInstalled();
        public override void PutTop(int Value) => throw NotInstalled();
        public override int GetWidth() => throw NotInstalled();
        public override void PutWidth(int Value) => throw NotInstalled();
        public override int GetHeight() => throw NotInstalled();
        public override void PutHeight(int Value) => throw NotInstalled();
        public override void SetRectangle(int Left, int Top, int Width, int Height) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ICRRectangle From) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetRight() => throw NotInstalled();
        public override int GetBottom() => throw NotInstalled();
        public override void SetRectangleFromLTRB(int Left, int Top, int Right, int Bottom) => throw NotInstalled();
    }

    internal unsafe partial class ICustomFontSetInternal
    {
        internal ICustomFontSetInternal(void* native, bool skipVTables = false, bool hook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetFolder() => throw NotInstalled();
        public override void PutFolder(string Value) => throw NotInstalled();
        public override int GetFontNamesFilter() => throw NotInstalled();
        public override void PutFontNamesFilter(int Value) => throw NotInstalled();
        public override string GetFontNamesCustomFilter() => throw NotInstalled();
        public override void PutFontNamesCustomFilter(string Value) => throw NotInstalled();
    }

    internal unsafe partial class IDetectedLanguageInternal
    {
        internal IDetectedLanguageInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetInternalName() => throw NotInstalled();
        public override int GetWordsCount() => throw NotInstalled();
    }

    internal unsafe partial class IDetectedLanguagesInternal
    {
        internal IDetectedLanguagesInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IDetectedLanguage GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IDetectedLanguage Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class IDictionaryDescriptionInternal
    {
        internal IDictionaryDescriptionInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.DictionaryTypeEnum getType() => throw NotInstalled();
        public override int GetWeight() => throw NotInstalled();
        public override void PutWeight(int NewValue) => throw NotInstalled();
        public override global::GarroNo.StandardDictionaryDescription GetAsStandardDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.UserDictionaryDescription GetAsUserDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.RegExpDictionaryDescription GetAsRegExpDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.IExternalDictionaryDescription GetAsExternalDictionaryDescription() => throw NotInstalled();
    }

    internal unsafe partial class IDictionaryDescriptionsInternal
    {
        internal IDictionaryDescriptionsInternal(void* native, bool skipVTables = false, bool callFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IDictionaryDescription GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IDictionaryDescription Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.IDictionaryDescription AddNew(global::GarroNo.DictionaryTypeEnum Type) => throw NotInstalled();
    }

    internal unsafe partial class IDictionaryInternal
    {
        internal IDictionaryInternal(void* native, bool skipVTables = false, bool callFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override void AddWord(string Word, int Weight) => throw NotInstalled();
        public override void AddWords(global::GarroNo.IStringsCollection Words, global::GarroNo.IIntsCollection Weights) => throw NotInstalled();
        public override void DeleteWord(string Word) => throw NotInstalled();
        public override void DeleteWords(global::GarroNo.IStringsCollection Words) => throw NotInstalled();
        public override void DeleteAllWords() => throw NotInstalled();
        public override int GetWordsCount() => throw NotInstalled();
        public override global::GarroNo.IEnumDictionaryWords EnumWords() => throw NotInstalled();
        public override void Edit() => throw NotInstalled();
    }

    internal unsafe partial class IDocumentContentInfoInternal
    {
        internal IDocumentContentInfoInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IDocumentInformationDictionary GetDocumentInformationDictionary() => throw NotInstalled();
        public override void PutDocumentInformationDictionary(global::GarroNo.IDocumentInformationDictionary Value) => throw NotInstalled();
        public override string GetAuthor() => throw NotInstalled();
        public override void PutAuthor(string Value) => throw NotInstalled();
        public override string GetKeywords() => throw NotInstalled();
        public override void PutKeywords(string Value) => throw NotInstalled();
        public override string GetSubject() => throw NotInstalled();
        public override void PutSubject(string Value) => throw NotInstalled();
        public override string GetTitle() => throw NotInstalled();
        public override void PutTitle(string Value) => throw NotInstalled();
        public override string GetCreator() => throw NotInstalled();
        public override void PutCreator(string Value) => throw NotInstalled();
        public override string GetProducer() => throw NotInstalled();
        public override void PutProducer(string Value) => throw NotInstalled();
        public override global::GarroNo.IAuthorsList GetAuthorsList() => throw NotInstalled();
        public override string GetCreationDate() => throw NotInstalled();
        public override void PutCreationDate(string Value) => throw NotInstalled();
        public override string GetModificationDate() => throw NotInstalled();
        public override void PutModificationDate(string Value) => throw NotInstalled();
    }

    internal unsafe partial class IDocumentContentInfoWritingParamsInternal
    {
        internal IDocumentContentInfoWritingParamsInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetWriteAuthor() => throw NotInstalled();
        public override void PutWriteAuthor(bool Value) => throw NotInstalled();
        public override bool GetWriteCreator() => throw NotInstalled();
        public override void PutWriteCreator(bool Value) => throw NotInstalled();
        public override bool GetWriteKeywords() => throw NotInstalled();
        public override void PutWriteKeywords(bool Value) => throw NotInstalled();
        public override bool GetWriteProducer() => throw NotInstalled();
        public override void PutWriteProducer(bool Value) => throw NotInstalled();
        public override bool GetWriteSubject() => throw NotInstalled();
        public override void PutWriteSubject(bool Value) => throw NotInstalled();
        public override bool GetWriteTitle() => throw NotInstalled();
        public override void PutWriteTitle(bool Value) => throw NotInstalled();
        public override void PutWriteCreationDate(global::GarroNo.WriteDateEnum Value) => throw NotInstalled();
        public override global::GarroNo.WriteDateEnum GetWriteCreationDate() => throw NotInstalled();
        public override void PutWriteModificationDate(global::GarroNo.WriteDateEnum Value) => throw NotInstalled();
        public override global::GarroNo.WriteDateEnum GetWriteModificationDate() => throw NotInstalled();
    }

    internal unsafe partial class IDocumentInformationDictionaryInternal
    {
        internal IDocumentInformationDictionaryInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override string get_Value(string Name) => throw NotInstalled();
        public override void set_Value(string Name, string Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IDocumentInformationDictionaryItem Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.IDocumentInformationDictionaryItem AddNew() => throw NotInstalled();
    }

    internal unsafe partial class IDocumentInformationDictionaryItemInternal
    {
        internal IDocumentInformationDictionaryItemInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetValue() => throw NotInstalled();
        public override void PutValue(string Value) => throw NotInstalled();
    }

    internal unsafe partial class IDocumentProcessingParamsInternal
    {
        internal IDocumentProcessingParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void PutPageProcessingParams(global::GarroNo.PageProcessingParams Value) => throw NotInstalled();
        public override global::GarroNo.PageProcessingParams GetPageProcessingParams() => throw NotInstalled();
        public override void PutPerformSynthesis(bool Value) => throw NotInstalled();
        public override bool GetPerformSynthesis() => throw NotInstalled();
        public override void PutSynthesisParamsForDocument(global::GarroNo.SynthesisParamsForDocument Value) => throw NotInstalled();
        public override global::GarroNo.SynthesisParamsForDocument GetSynthesisParamsForDocument() => throw NotInstalled();
        public override void PutSplittingParams(global::GarroNo.PageSplittingParams Value) => throw NotInstalled();
        public override global::GarroNo.PageSplittingParams GetSplittingParams() => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.DocumentProcessingParams From) => throw NotInstalled();
    }

    internal unsafe partial class IDocumentStructureDetectionParamsInternal
    {
        internal IDocumentStructureDetectionParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.DocumentStructureDetectionParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override bool GetDetectRunningTitles() => throw NotInstalled();
        public override void PutDetectRunningTitles(bool Value) => throw NotInstalled();
        public override bool GetDetectFootnotes() => throw NotInstalled();
        public override void PutDetectFootnotes(bool Value) => throw NotInstalled();
        public override bool GetDetectCaptions() => throw NotInstalled();
        public override void PutDetectCaptions(bool Value) => throw NotInstalled();
        public override bool GetDetectColumns() => throw NotInstalled();
        public override void PutDetectColumns(bool Value) => throw NotInstalled();
        public override bool GetDetectTableOfContents() => throw NotInstalled();
        public override void PutDetectTableOfContents(bool Value) => throw NotInstalled();
        public override bool GetDetectOverflowingParagraphs() => throw NotInstalled();
        public override void PutDetectOverflowingParagraphs(bool Value) => throw NotInstalled();
        public override bool GetDetectLists() => throw NotInstalled();
        public override void PutDetectLists(bool Value) => throw NotInstalled();
        public override bool GetDetectHeadlines() => throw NotInstalled();
        public override void PutDetectHeadlines(bool Value) => throw NotInstalled();
        public override bool GetClassifySeparators() => throw NotInstalled();
        public override void PutClassifySeparators(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IEBookExportParamsInternal
    {
        internal IEBookExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.EBookExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.FontFormattingModeEnum GetFontFormattingMode() => throw NotInstalled();
        public override void PutFontFormattingMode(global::GarroNo.FontFormattingModeEnum Value) => throw NotInstalled();
        public override bool GetTreatFirstPageAsCover() => throw NotInstalled();
        public override void PutTreatFirstPageAsCover(bool Value) => throw NotInstalled();
        public override global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams() => throw NotInstalled();
        public override global::GarroNo.PictureExportParams GetPictureExportParams() => throw NotInstalled();
        public override bool GetWritePictures() => throw NotInstalled();
        public override void PutWritePictures(bool Value) => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
    }

    internal unsafe partial class IEmptyPageDetectionParamsInternal
    {
        internal IEmptyPageDetectionParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetMaxBlackPercentage() => throw NotInstalled();
        public override void PutMaxBlackPercentage(int Value) => throw NotInstalled();
        public override int GetMaxAlphabetLetters() => throw NotInstalled();
        public override void PutMaxAlphabetLetters(int Value) => throw NotInstalled();
        public override int GetMaxTextObjects() => throw NotInstalled();
        public override void PutMaxTextObjects(int Value) => throw NotInstalled();
        public override int GetLeftMargin() => throw NotInstalled();
        public override void PutLeftMargin(int Value) => throw NotInstalled();
        public override int GetTopMargin() => throw NotInstalled();
        public override void PutTopMargin(int Value) => throw NotInstalled();
        public override int GetRightMargin() => throw NotInstalled();
        public override void PutRightMargin(int Value) => throw NotInstalled();
        public override int GetBottomMargin() => throw NotInstalled();
        public override void PutBottomMargin(int Value) => throw NotInstalled();
        public override bool GetNeedCheckBarcodes() => throw NotInstalled();
        public override void PutNeedCheckBarcodes(bool Value) => throw NotInstalled();
        public override bool GetUseMargins() => throw NotInstalled();
        public override void PutUseMargins(bool Value) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.EmptyPageDetectionParams From) => throw NotInstalled();
    }

    internal unsafe partial class IEngineInternal
    {
        internal IEngineInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IMultipageImageWriter CreateMultipageImageWriter(string FileName, global::GarroNo.ImageFileFormatEnum FileFormat, object ExtendedParams) => throw NotInstalled();
        public override global::GarroNo.IExportFileWriter CreateExportFileWriter(string FileName, global::GarroNo.FileExportFormatEnum ExportFormat, object Params) => throw NotInstalled();
        public override void RecognizeImageFile(string ImageFileName, global::GarroNo.IPrepareImageMode PrepareMode, global::GarroNo.IDocumentProcessingParams DocumentProcessingParams, global::GarroNo.FileExportFormatEnum ExportFormat, object ExportParams, global::GarroNo.IImagePasswordCallback PasswordCallback, string OutputFileName) => throw NotInstalled();
        public override global::GarroNo.MessagesLanguageEnum GetMessagesLanguage() => throw NotInstalled();
        public override void PutMessagesLanguage(global::GarroNo.MessagesLanguageEnum Value) => throw NotInstalled();
        public override long GetParentWindow() => throw NotInstalled();
        public override void PutParentWindow(long Value) => throw NotInstalled();
        public override string GetApplicationTitle() => throw NotInstalled();
        public override void PutApplicationTitle(string Value) => throw NotInstalled();
        public override string GetPath() => throw NotInstalled();
        public override global::GarroNo.IMultiProcessingParams GetMultiProcessingParams() => throw NotInstalled();
        public override global::GarroNo.IPredefinedLanguages GetPredefinedLanguages() => throw NotInstalled();
        public override int GetRecognitionSpeedLimit() => throw NotInstalled();
        public override void PutRecognitionSpeedLimit(int Value) => throw NotInstalled();
        public override int GetTotalObjectsCount() => throw NotInstalled();
        public override string GetVersion() => throw NotInstalled();
        public override global::GarroNo.IPredefinedLanguages GetAvailablePredefinedLanguages() => throw NotInstalled();
        public override bool GetAutoCleanRecognizerSession() => throw NotInstalled();
        public override void PutAutoCleanRecognizerSession(bool Value) => throw NotInstalled();
        public override void CleanRecognizerSession() => throw NotInstalled();
        public override void InjectTextLayer(string SourcePdfFile, string TargetPdfFile, global::GarroNo.IImagePasswordCallback PasswordCallback, global::GarroNo.PrepareImageMode PrepareMode, global::GarroNo.DocumentProcessingParams DocumentProcessingParams, global::GarroNo.IIntsCollection PageIndices, global::GarroNo.IProcessingEvents ProcessingEvents, global::GarroNo.TextLayerInjectionParams TextLayerInjectionParams) => throw NotInstalled();
        public override global::GarroNo.ILicense GetCurrentLicense() => throw NotInstalled();
        public override global::GarroNo.ILicenses GetAvailableLicenses(string CustomerProjectId, string Reserved) => throw NotInstalled();
        public override void SetCurrentLicense(global::GarroNo.ILicense TargetLicense, bool IsSharedCPUCoresMode) => throw NotInstalled();
        public override void SetLicensingConnectionRecoveryCallback(global::GarroNo.ILicensingConnectionRecoveryCallback Callback) => throw NotInstalled();
        public override bool RestartLicensing() => throw NotInstalled();
        public override global::GarroNo.DocumentProcessingParams CreateDocumentProcessingParams() => throw NotInstalled();
        public override global::GarroNo.PageProcessingParams CreatePageProcessingParams() => throw NotInstalled();
        public override global::GarroNo.PagePreprocessingParams CreatePagePreprocessingParams() => throw NotInstalled();
        public override global::GarroNo.PageAnalysisParams CreatePageAnalysisParams() => throw NotInstalled();
        public override global::GarroNo.TableAnalysisParams CreateTableAnalysisParams() => throw NotInstalled();
        public override global::GarroNo.RecognizerParams CreateRecognizerParams() => throw NotInstalled();
        public override global::GarroNo.BarcodeParams CreateBarcodeParams() => throw NotInstalled();
        public override global::GarroNo.ImageProcessingParams CreateImageProcessingParams() => throw NotInstalled();
        public override global::GarroNo.SynthesisParamsForPage CreateSynthesisParamsForPage() => throw NotInstalled();
        public override global::GarroNo.SynthesisParamsForDocument CreateSynthesisParamsForDocument() => throw NotInstalled();
        public override global::GarroNo.ObjectsExtractionParams CreateObjectsExtractionParams() => throw NotInstalled();
        public override global::GarroNo.OrientationDetectionParams CreateOrientationDetectionParams() => throw NotInstalled();
        public override global::GarroNo.PrepareImageMode CreatePrepareImageMode() => throw NotInstalled();
        public override global::GarroNo.JpegExtendedParams CreateJpegExtendedParams() => throw NotInstalled();
        public override global::GarroNo.TiffExtendedParams CreateTiffExtendedParams() => throw NotInstalled();
        public override global::GarroNo.PDFExportParams CreatePDFExportParams() => throw NotInstalled();
        public override global::GarroNo.RTFExportParams CreateRTFExportParams() => throw NotInstalled();
        public override global::GarroNo.TextExportParams CreateTextExportParams() => throw NotInstalled();
        public override global::GarroNo.XLExportParams CreateXLExportParams() => throw NotInstalled();
        public override global::GarroNo.HTMLExportParams CreateHTMLExportParams() => throw NotInstalled();
        public override global::GarroNo.XMLExportParams CreateXMLExportParams() => throw NotInstalled();
        public override global::GarroNo.PPTExportParams CreatePPTExportParams() => throw NotInstalled();
        public override global::GarroNo.AltoExportParams CreateAltoExportParams() => throw NotInstalled();
        public override global::GarroNo.EBookExportParams CreateEBookExportParams() => throw NotInstalled();
        public override global::GarroNo.XPSExportParams CreateXPSExportParams() => throw NotInstalled();
        public override global::GarroNo.IRegion CreateRegion() => throw NotInstalled();
        public override global::GarroNo.IImageModification CreateImageModification() => throw NotInstalled();
        public override global::GarroNo.ICRRectangle CreateRectangle(int Left, int Top, int Right, int Bottom) => throw NotInstalled();
        public override global::GarroNo.IPoint CreatePoint(int X, int Y) => throw NotInstalled();
        public override global::GarroNo.ICharParams CreateCharParams() => throw NotInstalled();
        public override global::GarroNo.ParagraphParams CreateParagraphParams() => throw NotInstalled();
        public override global::GarroNo.IStringsCollection CreateStringsCollection() => throw NotInstalled();
        public override global::GarroNo.IIntsCollection CreateIntsCollection() => throw NotInstalled();
        public override global::GarroNo.IRegionsCollection CreateRegionsCollection() => throw NotInstalled();
        public override global::GarroNo.IScanManager CreateScanManager(bool WriteScanLog) => throw NotInstalled();
        public override global::GarroNo.ILanguageDatabase CreateLanguageDatabase() => throw NotInstalled();
        public override global::GarroNo.IBatchProcessor CreateBatchProcessor() => throw NotInstalled();
        public override global::GarroNo.CRDocument CreateCRDocument() => throw NotInstalled();
        public override global::GarroNo.CRDocument CreateCRDocumentFromImage(string ImageFileName, global::GarroNo.PrepareImageMode PrepareMode) => throw NotInstalled();
        public override global::GarroNo.IDocumentInformationDictionary CreateDocumentInformationDictionary() => throw NotInstalled();
        public override global::GarroNo.ITrainingImage CreateTrainingImage() => throw NotInstalled();
        public override global::GarroNo.ITrainingImagesCollection CreateTrainingImagesCollection() => throw NotInstalled();
        public override global::GarroNo.ITextOrientation CreateTextOrientation() => throw NotInstalled();
        public override global::GarroNo.IHyperlink CreateHyperlink() => throw NotInstalled();
        public override void CreateEmptyUserPattern(string FileName) => throw NotInstalled();
        public override global::GarroNo.PageSplittingParams CreatePageSplittingParams() => throw NotInstalled();
        public override global::GarroNo.EmptyPageDetectionParams CreateEmptyPageDetectionParams() => throw NotInstalled();
        public override global::GarroNo.PngExtendedParams CreatePngExtendedParams() => throw NotInstalled();
        public override void SetParallelProcessingCallback(global::GarroNo.IParallelProcessingCallback Callback) => throw NotInstalled();
        public override global::GarroNo.TextLayerInjectionParams CreateTextLayerInjectionParams() => throw NotInstalled();
        public override global::GarroNo.ImageDocument LoadImageDoc(string FolderName) => throw NotInstalled();
        public override void PrepareBitmap(long BitmapHandle, string DestinationFolderName, int XResolution, int YResolution, global::GarroNo.PrepareImageMode PrepareMode) => throw NotInstalled();
        public override global::GarroNo.ImageDocument OpenBitmap(long BitmapHandle, int XResolution, int YResolution, global::GarroNo.PrepareImageMode PrepareMode) => throw NotInstalled();
        public override void PrepareBitmapBits(global::GarroNo.BitmapBitsFormatEnum Format, int Width, int Height, int ByteWidth, int XResolution, int YResolution, long RawDataPtr, string DestinationFolderName, global::GarroNo.PrepareImageMode PrepareMode) => throw NotInstalled();
        public override global::GarroNo.ImageDocument OpenBitmapBits(global::GarroNo.BitmapBitsFormatEnum Format, int Width, int Height, int ByteWidth, int XResolution, int YResolution, long RawDataPtr, global::GarroNo.PrepareImageMode PrepareMode) => throw NotInstalled();
        public override void PrepareDib(long DibHglobal, string DestinationFolderName, int XResolution, int YResolution, global::GarroNo.PrepareImageMode PrepareMode) => throw NotInstalled();
        public override global::GarroNo.ImageDocument OpenDib(long DibHglobal, int XResolution, int YResolution, global::GarroNo.PrepareImageMode PrepareMode) => throw NotInstalled();
        public override global::GarroNo.ImageDocument LoadImageDocFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.ImageDocument LoadImageDocFromFile(string FileName) => throw NotInstalled();
        public override global::GarroNo.ImageDocument OpenImageFileFromMemory(long HGlobal, global::GarroNo.IImagePasswordCallback Callback, global::GarroNo.PrepareImageMode PrepareMode, string FileName) => throw NotInstalled();
        public override void StartLogging(string LogFileName, bool WriteMethodCalls) => throw NotInstalled();
        public override void StopLogging() => throw NotInstalled();
        public override void ResetTimers() => throw NotInstalled();
        public override void DumpTimers(string FilePath) => throw NotInstalled();
        public override int ConvertLanguageIdToLCID(global::GarroNo.LanguageIdEnum LanguageId) => throw NotInstalled();
        public override global::GarroNo.LanguageIdEnum ConvertLCIDToLanguageId(int Win32Locale) => throw NotInstalled();
        public override int GetNumberOfPagesInImageFile(string ImageFilePath, global::GarroNo.IImagePasswordCallback PasswordCallback) => throw NotInstalled();
        public override void EditUserPattern(string FileName) => throw NotInstalled();
        public override void TrainUserPattern(string FileName, global::GarroNo.ITrainingImagesCollection TrainingImages, string CharacterOrLigature, int Flags, global::GarroNo.TextTypeEnum TextType) => throw NotInstalled();
        public override void MergePatterns(global::GarroNo.IStringsCollection SourceFilesNames, string DestinationFileName) => throw NotInstalled();
        public override void LoadModule(global::GarroNo.GarroNoModuleEnum LoadFlags) => throw NotInstalled();
        public override void LoadProfile(string FileName) => throw NotInstalled();
        public override void LoadPredefinedProfile(string ProfileName) => throw NotInstalled();
        public override bool IsPdfWithTextualContent(string FileName, global::GarroNo.IImagePasswordCallback Callback) => throw NotInstalled();
        public override bool IsPdfWithTextualContentFromStream(global::GarroNo.IReadStream Stream, global::GarroNo.IImagePasswordCallback Callback) => throw NotInstalled();
        public override global::GarroNo.IClassificationEngine CreateClassificationEngine() => throw NotInstalled();
        public override global::GarroNo.MrzProcessingParams CreateMrzProcessingParams() => throw NotInstalled();
        public override global::GarroNo.SortingBlocksParams CreateSortingBlocksParams() => throw NotInstalled();
        public override global::GarroNo.IComparator CreateComparator() => throw NotInstalled();
        public override global::GarroNo.MrzXmlExportParams CreateMrzXmlExportParams() => throw NotInstalled();
        public override global::GarroNo.MrzJsonExportParams CreateMrzJsonExportParams() => throw NotInstalled();
        public override global::GarroNo.IPageMargins CreatePageMargins() => throw NotInstalled();
        public override global::GarroNo.ILayout CreateLayoutFromStream(global::GarroNo.IReadStream ReadStream) => throw NotInstalled();
        public override global::GarroNo.BusinessCardSynthesisParams CreateBusinessCardSynthesisParams() => throw NotInstalled();
        public override bool ReleaseOnlineLicense(int OperationTimeout) => throw NotInstalled();
        public override bool IsPdfPortfolio(string FileName, global::GarroNo.IImagePasswordCallback Callback) => throw NotInstalled();
        public override bool IsPdfPortfolioFromStream(global::GarroNo.IReadStream Stream, global::GarroNo.IImagePasswordCallback Callback) => throw NotInstalled();
        public override global::GarroNo.PnmExtendedParams CreatePnmExtendedParams() => throw NotInstalled();
    }

    internal unsafe partial class IEngineLoaderInternal
    {
        internal IEngineLoaderInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override int GetNullObject(ref object Result) => throw NotInstalled();
        public override global::GarroNo.IEngine InitializeEngine(string CustomerProjectId, string LicensePath, string LicensePassword, string GarroNoDataFolder, string GarroNoTempFolder, bool IsSharedCPUCoresMode) => throw NotInstalled();
        public override void ExplicitlyUnload() => throw NotInstalled();
    }

    internal unsafe partial class IEnumDictionaryWordsInternal
    {
        internal IEnumDictionaryWordsInternal(void* native, bool skipVTables = false, bool callFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void Reset() => throw NotInstalled();
        public override string Next(ref int Confidence) => throw NotInstalled();
    }

    internal unsafe partial class IEnumerableInternal
    {
        internal IEnumerableInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEnumerator GetEnumerator() => throw NotInstalled();
    }

    internal unsafe partial class IEnumeratorInternal
    {
        internal IEnumeratorInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override object GetCurrent() => throw NotInstalled();
        public override bool MoveNext() => throw NotInstalled();
        public override void Reset() => throw NotInstalled();
    }

    internal unsafe partial class IExportFileWriterInternal
    {
        internal IExportFileWriterInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void AddPages(global::GarroNo.CRPages Pages, global::GarroNo.IIntsCollection Indices) => throw NotInstalled();
        public override void AddPage(global::GarroNo.CRPage Page) => throw NotInstalled();
        public override void Close() => throw NotInstalled();
    }

    internal unsafe partial class IExternalDictionaryCallbackInternal
    {
        internal IExternalDictionaryCallbackInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void ExternalDictionaryResult(string Word, int Confidence, int RequestIndex) => throw NotInstalled();
    }

    internal unsafe partial class IExternalDictionaryDescriptionInternal
    {
        internal IExternalDictionaryDescriptionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void SetDictionary(global::GarroNo.IExternalDictionary Dictionary) => throw NotInstalled();
        public override bool GetCheckPrefixes() => throw NotInstalled();
        public override void PutCheckPrefixes(bool NewValue) => throw NotInstalled();
        public override bool GetFullFuzzySupport() => throw NotInstalled();
        public override void PutFullFuzzySupport(bool NewValue) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.DictionaryTypeEnum getType() => throw NotInstalled();
        public override int GetWeight() => throw NotInstalled();
        public override void PutWeight(int NewValue) => throw NotInstalled();
        public override global::GarroNo.StandardDictionaryDescription GetAsStandardDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.UserDictionaryDescription GetAsUserDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.RegExpDictionaryDescription GetAsRegExpDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.IExternalDictionaryDescription GetAsExternalDictionaryDescription() => throw NotInstalled();
    }

    internal unsafe partial class IExternalDictionaryInternal
    {
        internal IExternalDictionaryInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void CheckWords(global::GarroNo.IFuzzyStrings Request, global::GarroNo.IExternalDictionaryCallback Callback) => throw NotInstalled();
        public override bool CheckPrefix(global::GarroNo.IFuzzyString Prefix) => throw NotInstalled();
    }

    internal unsafe partial class IFileAdapterInternal
    {
        internal IFileAdapterInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override string GetFileName() => throw NotInstalled();
        public override string GetPassword() => throw NotInstalled();
        public override global::GarroNo.IIntsCollection GetPagesToProcess() => throw NotInstalled();
    }

    internal unsafe partial class IFileWriterInternal
    {
        internal IFileWriterInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void Write(byte[] Data) => throw NotInstalled();
        public override void Open(string FileName, ref int BufferSize) => throw NotInstalled();
        public override void Close() => throw NotInstalled();
    }

    internal unsafe partial class IFontFormattingDetectionParamsInternal
    {
        internal IFontFormattingDetectionParamsInternal(void* native, bool skipVTables = false, bool hook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.FontFormattingDetectionParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override bool GetDetectSerifs() => throw NotInstalled();
        public override void PutDetectSerifs(bool Value) => throw NotInstalled();
        public override bool GetDetectBold() => throw NotInstalled();
        public override void PutDetectBold(bool Value) => throw NotInstalled();
        public override bool GetDetectItalic() => throw NotInstalled();
        public override void PutDetectItalic(bool Value) => throw NotInstalled();
        public override bool GetDetectUnderlineStrikeout() => throw NotInstalled();
        public override void PutDetectUnderlineStrikeout(bool Value) => throw NotInstalled();
        public override bool GetDetectSubscriptsSuperscripts() => throw NotInstalled();
        public override void PutDetectSubscriptsSuperscripts(bool Value) => throw NotInstalled();
        public override bool GetDetectScaling() => throw NotInstalled();
        public override void PutDetectScaling(bool Value) => throw NotInstalled();
        public override bool GetDetectSpacing() => throw NotInstalled();
        public override void PutDetectSpacing(bool Value) => throw NotInstalled();
        public override bool GetDetectSmallCaps() => throw NotInstalled();
        public override void PutDetectSmallCaps(bool Value) => throw NotInstalled();
        public override bool GetDetectDropCaps() => throw NotInstalled();
        public override void PutDetectDropCaps(bool Value) => throw NotInstalled();
        public override bool GetDetectFontSize() => throw NotInstalled();
        public override void PutDetectFontSize(bool Value) => throw NotInstalled();
        public override bool GetDetectFontFamily() => throw NotInstalled();
        public override void PutDetectFontFamily(bool Value) => throw NotInstalled();
        public override global::GarroNo.MonospaceDetectionModeEnum GetMonospaceDetectionMode() => throw NotInstalled();
        public override void PutMonospaceDetectionMode(global::GarroNo.MonospaceDetectionModeEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class IFontSetInternal
    {
        internal IFontSetInternal(void* native, bool skipVTables = false, bool hook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.SystemFontSet GetSystemFontSet() => throw NotInstalled();
        public override global::GarroNo.CustomFontSet GetCustomFontSet() => throw NotInstalled();
        public override bool GetEnablePdfStandardFonts() => throw NotInstalled();
        public override void PutEnablePdfStandardFonts(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IFontStyleInternal
    {
        internal IFontStyleInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetIsBaseFont() => throw NotInstalled();
        public override int GetOverriddenStyleParams() => throw NotInstalled();
        public override bool GetIsBold() => throw NotInstalled();
        public override void PutIsBold(bool Value) => throw NotInstalled();
        public override bool GetIsItalic() => throw NotInstalled();
        public override void PutIsItalic(bool Value) => throw NotInstalled();
        public override bool GetIsUnderlined() => throw NotInstalled();
        public override void PutIsUnderlined(bool Value) => throw NotInstalled();
        public override bool GetIsStrikeout() => throw NotInstalled();
        public override void PutIsStrikeout(bool Value) => throw NotInstalled();
        public override bool GetIsSmallCaps() => throw NotInstalled();
        public override void PutIsSmallCaps(bool Value) => throw NotInstalled();
        public override int GetHorizontalScale() => throw NotInstalled();
        public override void PutHorizontalScale(int Value) => throw NotInstalled();
        public override int GetSpacing() => throw NotInstalled();
        public override void PutSpacing(int Value) => throw NotInstalled();
        public override int GetFontSize() => throw NotInstalled();
        public override void PutFontSize(int Value) => throw NotInstalled();
        public override string GetFontName() => throw NotInstalled();
        public override global::GarroNo.FontTypeEnum GetFontType() => throw NotInstalled();
        public override void SetFont(string FontName, global::GarroNo.FontTypeEnum FontType) => throw NotInstalled();
        public override int GetBaseLine() => throw NotInstalled();
        public override void PutBaseLine(int Value) => throw NotInstalled();
        public override int GetColor() => throw NotInstalled();
        public override void PutColor(int Value) => throw NotInstalled();
    }

    internal unsafe partial class IFuzzyStringInternal
    {
        internal IFuzzyStringInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override int GetLength() => throw NotInstalled();
        public override string get_CharacterVariants(int Position) => throw NotInstalled();
    }

    internal unsafe partial class IFuzzyStringsInternal
    {
        internal IFuzzyStringsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IFuzzyString GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IFuzzyString Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class IHandleInternal
    {
        internal IHandleInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override nint GetHandle() => throw NotInstalled();
        public override long GetHandleAsInt64() => throw NotInstalled();
        public override nint Detach() => throw NotInstalled();
        public override void CloseHandle() => throw NotInstalled();
    }

    internal unsafe partial class IHostProcessControlInternal
    {
        internal IHostProcessControlInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void SetPriorityClass(int PriorityClass) => throw NotInstalled();
        public override void SetClientProcessId(int Id) => throw NotInstalled();
        public override int GetProcessId() => throw NotInstalled();
    }

    internal unsafe partial class IHTMLExportParamsInternal
    {
        internal IHTMLExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetKeepLines() => throw NotInstalled();
        public override void PutKeepLines(bool Value) => throw NotInstalled();
        public override bool GetWritePictures() => throw NotInstalled();
        public override void PutWritePictures(bool Value) => throw NotInstalled();
        public override bool GetKeepTextAndBackgroundColor() => throw NotInstalled();
        public override void PutKeepTextAndBackgroundColor(bool Value) => throw NotInstalled();
        public override global::GarroNo.HTMLSynthesisModeEnum GetHTMLSynthesisMode() => throw NotInstalled();
        public override void PutHTMLSynthesisMode(global::GarroNo.HTMLSynthesisModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.HTMLFormatModeEnum GetHTMLFormatMode() => throw NotInstalled();
        public override void PutHTMLFormatMode(global::GarroNo.HTMLFormatModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.TextEncodingTypeEnum GetEncodingType() => throw NotInstalled();
        public override void PutEncodingType(global::GarroNo.TextEncodingTypeEnum Value) => throw NotInstalled();
        public override global::GarroNo.CodePageEnum GetCodePage() => throw NotInstalled();
        public override void PutCodePage(global::GarroNo.CodePageEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.HTMLExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
        public override bool GetWriteRunningTitles() => throw NotInstalled();
        public override void PutWriteRunningTitles(bool Value) => throw NotInstalled();
        public override global::GarroNo.HTMLDocumentSplittingModeEnum GetSplitDocumentToFiles() => throw NotInstalled();
        public override void PutSplitDocumentToFiles(global::GarroNo.HTMLDocumentSplittingModeEnum Value) => throw NotInstalled();
        public override bool GetSeparatePages() => throw NotInstalled();
        public override void PutSeparatePages(bool Value) => throw NotInstalled();
        public override bool GetUseDocumentStructure() => throw NotInstalled();
        public override void PutUseDocumentStructure(bool Value) => throw NotInstalled();
        public override global::GarroNo.PictureExportParams GetPictureExportParams() => throw NotInstalled();
        public override global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams() => throw NotInstalled();
        public override bool GetUseCss() => throw NotInstalled();
        public override void PutUseCss(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IHyperlinkInternal
    {
        internal IHyperlinkInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetTarget() => throw NotInstalled();
        public override void PutTarget(string Value) => throw NotInstalled();
        public override global::GarroNo.HyperlinkSchemeEnum GetScheme() => throw NotInstalled();
        public override void PutScheme(global::GarroNo.HyperlinkSchemeEnum Value) => throw NotInstalled();
        public override global::GarroNo.HyperlinkSchemeEnum ParseTarget() => throw NotInstalled();
    }

    internal unsafe partial class IImageDocumentEventsInternal
    {
        internal IImageDocumentEventsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void TransformationMade(global::GarroNo.RotationTypeEnum Rotation, bool WasMirrored, bool WasInverted) => throw NotInstalled();
    }

    internal unsafe partial class IImageDocumentInternal
    {
        internal IImageDocumentInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        internal uint AddRef() => AddRefNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetIsInMemory() => throw NotInstalled();
        public override bool GetIsModified() => throw NotInstalled();
        public override global::GarroNo.ImageColorTypeEnum GetImageColorType() => throw NotInstalled();
        public override bool GetImageWasInverted() => throw NotInstalled();
        public override global::GarroNo.RotationTypeEnum GetImageRotation() => throw NotInstalled();
        public override bool GetImageWasMirrored() => throw NotInstalled();
        public override bool GetIsSkewCorrected() => throw NotInstalled();
        public override double GetSkewAngle() => throw NotInstalled();
        public override string GetPath() => throw NotInstalled();
        public override int GetId() => throw NotInstalled();
        public override global::GarroNo.IImage GetBlackWhiteImage() => throw NotInstalled();
        public override global::GarroNo.IImage GetGrayImage() => throw NotInstalled();
        public override global::GarroNo.IImage GetColorImage() => throw NotInstalled();
        public override global::GarroNo.IImage GetPreviewImage() => throw NotInstalled();
        public override bool GetHasTextualContent() => throw NotInstalled();
        public override bool GetIsPhoto() => throw NotInstalled();
        public override global::GarroNo.ICoordinatesConverter GetCoordinatesConverter() => throw NotInstalled();
        public override void ChangeResolution(int NewResolution) => throw NotInstalled();
        public override void Transform(global::GarroNo.RotationTypeEnum Rotation, bool Mirror, bool Invert) => throw NotInstalled();
        public override void Modify(global::GarroNo.IImageModification Modification) => throw NotInstalled();
        public override void SaveModified() => throw NotInstalled();
        public override void SaveImageRegionTo(string FolderName, global::GarroNo.IRegion Rects, global::GarroNo.PrepareImageMode PrepareMode) => throw NotInstalled();
        public override void GetTextBackgroundColor(int Left, int Top, int Right, int Bottom, int Flags, ref int TextColor, ref int BackgroundColor) => throw NotInstalled();
        public override void CorrectSkew(int CorrectSkewFlags) => throw NotInstalled();
        public override void SaveTo(string FolderName) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void SaveToFile(string FileName) => throw NotInstalled();
        public override void RemoveColorObjects(global::GarroNo.IRegion Region, global::GarroNo.ObjectsColorEnum Color, global::GarroNo.ObjectsTypeEnum Mode) => throw NotInstalled();
        public override void RemoveMotionBlur(global::GarroNo.IRegion Region) => throw NotInstalled();
        public override void SmoothImage(global::GarroNo.IRegion Region, int AreaSize) => throw NotInstalled();
        public override void EqualizeBrightness(bool HasWhiteBackground) => throw NotInstalled();
        public override void DitherImage(global::GarroNo.DitheringMethodEnum Method) => throw NotInstalled();
        public override void RemoveNoise(global::GarroNo.NoiseModelEnum NoiseModel, bool HasLargeCharacters) => throw NotInstalled();
        public override void EnhanceLocalContrast() => throw NotInstalled();
        public override int GetSourceImageXResolution() => throw NotInstalled();
        public override int GetSourceImageYResolution() => throw NotInstalled();
        public override global::GarroNo.ImageFileFormatEnum GetSourceImageFileFormat() => throw NotInstalled();
        public override string GetSourceImageScannerInfo() => throw NotInstalled();
        public override int GetSourceImageScanThreshold() => throw NotInstalled();
        public override global::GarroNo.IImage RemoveColorObjectsEx(global::GarroNo.IIntsCollection ColorHues, int BackgroundColor) => throw NotInstalled();
        public override void ApplySigmaFilter(int Radius, double Threshold) => throw NotInstalled();
        public override void RemoveGarbage(global::GarroNo.IRegion Region, int GarbageSize) => throw NotInstalled();
        public override global::GarroNo.IRegionsCollection FindBlackSquares() => throw NotInstalled();
        public override void SmoothTexture() => throw NotInstalled();
        public override void CropImage() => throw NotInstalled();
    }

    internal unsafe partial class IImageInternal
    {
        internal IImageInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void WriteToFile(string FileName, global::GarroNo.ImageFileFormatEnum Format, global::GarroNo.IImageModification Modification, object ExtendedParams) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetWidth() => throw NotInstalled();
        public override int GetHeight() => throw NotInstalled();
        public override int GetXResolution() => throw NotInstalled();
        public override int GetYResolution() => throw NotInstalled();
        public override global::GarroNo.ImageColorTypeEnum GetImageColorType() => throw NotInstalled();
        public override global::GarroNo.IHandle GetBitmap(global::GarroNo.IImageModification Modification) => throw NotInstalled();
        public override int EstimateBitmapSize(global::GarroNo.IImageModification Modification) => throw NotInstalled();
    }

    internal unsafe partial class IImageModificationInternal
    {
        internal IImageModificationInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override double GetStretchRatio() => throw NotInstalled();
        public override void PutStretchRatio(double Value) => throw NotInstalled();
        public override void AddClipRegion(global::GarroNo.IRegion Region) => throw NotInstalled();
        public override void AddInvertRegion(global::GarroNo.IRegion Region) => throw NotInstalled();
        public override void AddPaintRegion(global::GarroNo.IRegion Region, int Color) => throw NotInstalled();
        public override void AddReplaceBlackPixelsRegion(global::GarroNo.IRegion Region, int Color, int StrokesExpansion) => throw NotInstalled();
        public override void AddReplaceWhitePixelsRegion(global::GarroNo.IRegion Region, int Color, int StrokesExpansion) => throw NotInstalled();
        public override void AddRemoveGarbageRegion(global::GarroNo.IRegion Region, int Attributes, int GarbageSize) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.IImageModification From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override void ClearClipRegions() => throw NotInstalled();
        public override void ClearInvertRegions() => throw NotInstalled();
        public override void ClearPaintRegions() => throw NotInstalled();
        public override void ClearReplaceBlackPixelsRegions() => throw NotInstalled();
        public override void ClearReplaceWhitePixelsRegions() => throw NotInstalled();
        public override void ClearRemoveGarbageRegions() => throw NotInstalled();
    }

    internal unsafe partial class IImagePasswordCallbackInternal
    {
        internal IImagePasswordCallbackInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override string GetPassword(bool OwnerNeeded, ref bool IsResultValid) => throw NotInstalled();
    }

    internal unsafe partial class IImageProcessingParamsInternal
    {
        internal IImageProcessingParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetMirrorImage() => throw NotInstalled();
        public override void PutMirrorImage(bool Value) => throw NotInstalled();
        public override bool GetInvertImage() => throw NotInstalled();
        public override void PutInvertImage(bool Value) => throw NotInstalled();
        public override global::GarroNo.RotationTypeEnum GetRotationType() => throw NotInstalled();
        public override void PutRotationType(global::GarroNo.RotationTypeEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ImageProcessingParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
    }

    internal unsafe partial class IImageSourceInternal
    {
        internal IImageSourceInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IFileAdapter GetNextImageFile() => throw NotInstalled();
        public override bool IsEmpty() => throw NotInstalled();
        public override global::GarroNo.ImageDocument GetNextImageDocument() => throw NotInstalled();
    }

    internal unsafe partial class IIntsCollectionInternal
    {
        internal IIntsCollectionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        internal uint AddRef() => AddRefNative(__Instance);

        public override int GetElement(int Index) => throw NotInstalled();
        public override void PutElement(int Index, int Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override int Item(int Index) => throw NotInstalled();
        public override void InsertAt(int Value, int Index) => throw NotInstalled();
        public override void Add(int Value) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.IIntsCollection From) => throw NotInstalled();
    }

    internal unsafe partial class IJpegExtendedParamsInternal
    {
        internal IJpegExtendedParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.JpegExtendedParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override int GetQuality() => throw NotInstalled();
        public override void PutQuality(int Value) => throw NotInstalled();
    }

    internal unsafe partial class ILanguageDatabaseInternal
    {
        internal ILanguageDatabaseInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void LoadFrom(string FolderPath) => throw NotInstalled();
        public override global::GarroNo.ITextLanguage CreateTextLanguage() => throw NotInstalled();
        public override global::GarroNo.ITextLanguage CreateCompoundTextLanguage(string LanguageName) => throw NotInstalled();
        public override global::GarroNo.IDictionary OpenDictionaryExtension(global::GarroNo.LanguageIdEnum LanguageId) => throw NotInstalled();
        public override string GetDictionaryExtensionsPath() => throw NotInstalled();
        public override void PutDictionaryExtensionsPath(string Value) => throw NotInstalled();
        public override global::GarroNo.IDictionary CreateNewDictionary(string FileName, global::GarroNo.LanguageIdEnum LanguageId) => throw NotInstalled();
        public override global::GarroNo.IDictionary OpenExistingDictionary(string FileName, global::GarroNo.LanguageIdEnum LanguageId) => throw NotInstalled();
    }

    internal unsafe partial class ILayoutBlocksInternal
    {
        internal ILayoutBlocksInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IBlock GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IBlock Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.IBlock AddNew(global::GarroNo.BlockTypeEnum BlockType, global::GarroNo.IRegion BlockRegion, int Position) => throw NotInstalled();
        public override int IndexOf(global::GarroNo.IBlock Block) => throw NotInstalled();
    }

    internal unsafe partial class ILayoutInternal
    {
        internal ILayoutInternal(void* native, bool skipVTables = false, bool isFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.ILayoutBlocks GetBlocks() => throw NotInstalled();
        public override global::GarroNo.ILayoutBlocks GetBlackSeparators() => throw NotInstalled();
        public override global::GarroNo.ILayoutBlocks GetVisualBlocks() => throw NotInstalled();
        public override global::GarroNo.IRegion GetPageRegion() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ILayout From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override string GetTextAsString() => throw NotInstalled();
        public override void Clean() => throw NotInstalled();
        public override int GetWidth() => throw NotInstalled();
        public override int GetHeight() => throw NotInstalled();
        public override global::GarroNo.ILayoutBlocks get_SortedBlocks(global::GarroNo.SortingBlocksParams SortingBlocksParams) => throw NotInstalled();
        public override void SaveToStream(global::GarroNo.IWriteStream WriteStream) => throw NotInstalled();
        public override global::GarroNo.ILayoutBlocks GetTextBlocksWithHandwrittenZones() => throw NotInstalled();
    }

    internal unsafe partial class ILicenseInternal
    {
        internal ILicenseInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetAvailableTextTypes() => throw NotInstalled();
        public override int GetAvailableBarcodeModules() => throw NotInstalled();
        public override int GetAvailableEngineModules() => throw NotInstalled();
        public override int GetAvailableExportFormats() => throw NotInstalled();
        public override int GetAvailableVisualComponents() => throw NotInstalled();
        public override int GetAvailableLanguageSets() => throw NotInstalled();
        public override global::GarroNo.VolumeRefreshingPeriodEnum get_VolumeRefreshingPeriod(global::GarroNo.LicenseCounterTypeEnum CounterType) => throw NotInstalled();
        public override int get_Volume(global::GarroNo.LicenseCounterTypeEnum CounterType) => throw NotInstalled();
        public override int get_VolumeRemaining(global::GarroNo.LicenseCounterTypeEnum CounterType) => throw NotInstalled();
        public override bool ExpirationDate(ref int Year, ref int Month, ref int Day) => throw NotInstalled();
        public override string GetSerialNumber() => throw NotInstalled();
        public override int GetAllowedCoresCount() => throw NotInstalled();
        public override int GetMinimumCoresCountPerInstance() => throw NotInstalled();
        public override string GetCustomerProjectId() => throw NotInstalled();
        public override void VolumeRefreshingDate(global::GarroNo.LicenseCounterTypeEnum CounterType, ref int Year, ref int Month, ref int Day) => throw NotInstalled();
    }

    internal unsafe partial class ILicensesInternal
    {
        internal ILicensesInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ILicense GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.ILicense Item(int Index) => throw NotInstalled();
        public override global::GarroNo.ILicense Find(string SerialNumber) => throw NotInstalled();
    }

    internal unsafe partial class ILicensingConnectionRecoveryCallbackInternal
    {
        internal ILicensingConnectionRecoveryCallbackInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override bool OnDisconnect() => throw NotInstalled();
    }

    internal unsafe partial class IListInternal
    {
        internal IListInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IListLevel GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IListLevel Item(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.IListLevel AddNew() => throw NotInstalled();
    }

    internal unsafe partial class IListLevelInternal
    {
        internal IListLevelInternal(void* native, bool skipVTables = false, bool isHooked = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetLevelIndex() => throw NotInstalled();
        public override global::GarroNo.NumberingStyleEnum GetNumberingStyle() => throw NotInstalled();
        public override void PutNumberingStyle(global::GarroNo.NumberingStyleEnum Value) => throw NotInstalled();
        public override int GetStartNumber() => throw NotInstalled();
        public override void PutStartNumber(int Value) => throw NotInstalled();
        public override string GetBulletSymbol() => throw NotInstalled();
        public override void PutBulletSymbol(string Value) => throw NotInstalled();
        public override int GetRestartNumberingOnUpperListLevelOccurrence() => throw NotInstalled();
        public override void PutRestartNumberingOnUpperListLevelOccurrence(int Value) => throw NotInstalled();
        public override string GetTemplateText() => throw NotInstalled();
        public override void PutTemplateText(string Value) => throw NotInstalled();
    }

    internal unsafe partial class IListParamsInternal
    {
        internal IListParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void AddToList(global::GarroNo.ListParams ListParams) => throw NotInstalled();
        public override void RemoveFromList() => throw NotInstalled();
        public override global::GarroNo.IList GetList() => throw NotInstalled();
        public override int GetListLevel() => throw NotInstalled();
        public override void PutListLevel(int Value) => throw NotInstalled();
        public override int GetOrdinalNumber() => throw NotInstalled();
    }

    internal unsafe partial class IModelInternal
    {
        internal IModelInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IClassificationResults Classify(global::GarroNo.IClassificationObject Object) => throw NotInstalled();
        public override global::GarroNo.IStringsCollection GetCategoryLabels() => throw NotInstalled();
        public override global::GarroNo.IStringsCollection GetLanguages() => throw NotInstalled();
        public override global::GarroNo.ClassifierTypeEnum GetClassifierType() => throw NotInstalled();
        public override void SaveToFile(string FilePath) => throw NotInstalled();
    }

    internal unsafe partial class IMrzDataInternal
    {
        internal IMrzDataInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void ExportToFileEx(string FileName, global::GarroNo.MrzExportFormatEnum Format, object ExportParams) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetFieldsCount() => throw NotInstalled();
        public override int GetLinesCount() => throw NotInstalled();
        public override string GetChecksum() => throw NotInstalled();
        public override void PutChecksum(string Value) => throw NotInstalled();
        public override bool GetIsChecksumVerified() => throw NotInstalled();
        public override bool GetHasChecksum() => throw NotInstalled();
        public override global::GarroNo.MrzFormatEnum GetFormat() => throw NotInstalled();
        public override global::GarroNo.IMrzField GetField(int Index) => throw NotInstalled();
        public override global::GarroNo.IMrzField GetFieldByType(global::GarroNo.MrzFieldTypeEnum Type) => throw NotInstalled();
        public override global::GarroNo.IMrzLine GetLine(int Index) => throw NotInstalled();
        public override void ExportToFile(string FileName, global::GarroNo.MrzExportFormatEnum Format) => throw NotInstalled();
    }

    internal unsafe partial class IMrzFieldInternal
    {
        internal IMrzFieldInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetText() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override global::GarroNo.MrzFieldTypeEnum getType() => throw NotInstalled();
        public override string GetChecksum() => throw NotInstalled();
        public override void PutChecksum(string Value) => throw NotInstalled();
        public override bool GetIsChecksumVerified() => throw NotInstalled();
        public override bool GetHasChecksum() => throw NotInstalled();
        public override global::GarroNo.ICharParams GetCharParams(int Position) => throw NotInstalled();
        public override void Insert(int Pos, string Text, global::GarroNo.ICharParams CharParams) => throw NotInstalled();
        public override void Remove(int FromPos, int ToPos) => throw NotInstalled();
    }

    internal unsafe partial class IMrzJsonExportParamsInternal
    {
        internal IMrzJsonExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetWriteNondeskewedCoordinates() => throw NotInstalled();
        public override void PutWriteNondeskewedCoordinates(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IMrzLineInternal
    {
        internal IMrzLineInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetText() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
    }

    internal unsafe partial class IMrzProcessingParamsInternal
    {
        internal IMrzProcessingParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.MrzFormatEnum GetFormat() => throw NotInstalled();
        public override void PutFormat(global::GarroNo.MrzFormatEnum Value) => throw NotInstalled();
        public override int GetMinMrzLineLength() => throw NotInstalled();
        public override void PutMinMrzLineLength(int Value) => throw NotInstalled();
    }

    internal unsafe partial class IMrzXmlExportParamsInternal
    {
        internal IMrzXmlExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetWriteNondeskewedCoordinates() => throw NotInstalled();
        public override void PutWriteNondeskewedCoordinates(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IMultipageImageWriterInternal
    {
        internal IMultipageImageWriterInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void AddPage(global::GarroNo.IImage ImagePage) => throw NotInstalled();
    }

    internal unsafe partial class IMultiProcessingParamsInternal
    {
        internal IMultiProcessingParamsInternal(void* native, bool skipVTables = false, bool hook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.MultiProcessingModeEnum GetMultiProcessingMode() => throw NotInstalled();
        public override void PutMultiProcessingMode(global::GarroNo.MultiProcessingModeEnum Value) => throw NotInstalled();
        public override int GetRecognitionProcessesCount() => throw NotInstalled();
        public override void PutRecognitionProcessesCount(int Value) => throw NotInstalled();
        public override long GetSharedCPUCoresMask() => throw NotInstalled();
        public override void PutSharedCPUCoresMask(long Value) => throw NotInstalled();
        public override bool GetUseOnlyPhysicalCPUCores() => throw NotInstalled();
        public override void PutUseOnlyPhysicalCPUCores(bool Value) => throw NotInstalled();
        public override bool GetProcessPdfInOneThread() => throw NotInstalled();
        public override void PutProcessPdfInOneThread(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IObjectsExtractionParamsInternal
    {
        internal IObjectsExtractionParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetProhibitColorImage() => throw NotInstalled();
        public override void PutProhibitColorImage(bool Value) => throw NotInstalled();
        public override bool GetFastObjectsExtraction() => throw NotInstalled();
        public override void PutFastObjectsExtraction(bool Value) => throw NotInstalled();
        public override bool GetRemoveTexture() => throw NotInstalled();
        public override void PutRemoveTexture(bool Value) => throw NotInstalled();
        public override bool GetRemoveGarbage() => throw NotInstalled();
        public override void PutRemoveGarbage(bool Value) => throw NotInstalled();
        public override bool GetDetectPorousText() => throw NotInstalled();
        public override void PutDetectPorousText(bool Value) => throw NotInstalled();
        public override bool GetDetectMatrixPrinter() => throw NotInstalled();
        public override void PutDetectMatrixPrinter(bool Value) => throw NotInstalled();
        public override global::GarroNo.SourceContentReuseModeEnum GetSourceContentReuseMode() => throw NotInstalled();
        public override void PutSourceContentReuseMode(global::GarroNo.SourceContentReuseModeEnum Value) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ObjectsExtractionParams From) => throw NotInstalled();
        public override bool GetProhibitDottedSeparators() => throw NotInstalled();
        public override void PutProhibitDottedSeparators(bool Value) => throw NotInstalled();
        public override bool GetEnableAggressiveTextExtraction() => throw NotInstalled();
        public override void PutEnableAggressiveTextExtraction(bool Value) => throw NotInstalled();
        public override bool GetDetectTextOnPictures() => throw NotInstalled();
        public override void PutDetectTextOnPictures(bool Value) => throw NotInstalled();
        public override bool GetDetectInvertedZones() => throw NotInstalled();
        public override void PutDetectInvertedZones(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IOfficeConversionSettingsInternal
    {
        internal IOfficeConversionSettingsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IOfficeConverters GetOfficeConverters() => throw NotInstalled();
        public override void PutUseMsOfficeCustomUser(bool Value) => throw NotInstalled();
        public override bool GetUseMsOfficeCustomUser() => throw NotInstalled();
        public override void PutMsOfficeUserName(string Value) => throw NotInstalled();
        public override string GetMsOfficeUserName() => throw NotInstalled();
        public override void PutMsOfficePassword(string Value) => throw NotInstalled();
        public override string GetMsOfficePassword() => throw NotInstalled();
        public override void PutTimeout(int Value) => throw NotInstalled();
        public override int GetTimeout() => throw NotInstalled();
    }

    internal unsafe partial class IOfficeConvertersInternal
    {
        internal IOfficeConvertersInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.OfficeConverterTypeEnum GetElement(int Index) => throw NotInstalled();
        public override void PutElement(int Index, global::GarroNo.OfficeConverterTypeEnum Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.OfficeConverterTypeEnum Item(int Index) => throw NotInstalled();
        public override void InsertAt(global::GarroNo.OfficeConverterTypeEnum Value, int Index) => throw NotInstalled();
        public override void Add(global::GarroNo.OfficeConverterTypeEnum Value) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override int Find(global::GarroNo.OfficeConverterTypeEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class IOrientationDetectionParamsInternal
    {
        internal IOrientationDetectionParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.OrientationDetectionModeEnum GetOrientationDetectionMode() => throw NotInstalled();
        public override void PutOrientationDetectionMode(global::GarroNo.OrientationDetectionModeEnum Value) => throw NotInstalled();
        public override bool GetProhibitClockwiseRotation() => throw NotInstalled();
        public override void PutProhibitClockwiseRotation(bool Value) => throw NotInstalled();
        public override bool GetProhibitCounterclockwiseRotation() => throw NotInstalled();
        public override void PutProhibitCounterclockwiseRotation(bool Value) => throw NotInstalled();
        public override bool GetProhibitUpsidedownRotation() => throw NotInstalled();
        public override void PutProhibitUpsidedownRotation(bool Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.OrientationDetectionParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
    }

    internal unsafe partial class IPageAnalysisParamsInternal
    {
        internal IPageAnalysisParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetDetectBarcodes() => throw NotInstalled();
        public override void PutDetectBarcodes(bool Value) => throw NotInstalled();
        public override global::GarroNo.BarcodeParams GetBarcodeParams() => throw NotInstalled();
        public override void PutBarcodeParams(global::GarroNo.BarcodeParams Value) => throw NotInstalled();
        public override bool GetDetectText() => throw NotInstalled();
        public override void PutDetectText(bool Value) => throw NotInstalled();
        public override bool GetDetectTables() => throw NotInstalled();
        public override void PutDetectTables(bool Value) => throw NotInstalled();
        public override global::GarroNo.TableAnalysisParams GetTableAnalysisParams() => throw NotInstalled();
        public override void PutTableAnalysisParams(global::GarroNo.TableAnalysisParams Value) => throw NotInstalled();
        public override bool GetDetectPictures() => throw NotInstalled();
        public override void PutDetectPictures(bool Value) => throw NotInstalled();
        public override bool GetDetectSeparators() => throw NotInstalled();
        public override void PutDetectSeparators(bool Value) => throw NotInstalled();
        public override bool GetDetectVectorGraphics() => throw NotInstalled();
        public override void PutDetectVectorGraphics(bool Value) => throw NotInstalled();
        public override bool GetNoShadowsMode() => throw NotInstalled();
        public override void PutNoShadowsMode(bool Value) => throw NotInstalled();
        public override bool GetProhibitModelAnalysis() => throw NotInstalled();
        public override void PutProhibitModelAnalysis(bool Value) => throw NotInstalled();
        public override bool GetProhibitDoublePageMode() => throw NotInstalled();
        public override void PutProhibitDoublePageMode(bool Value) => throw NotInstalled();
        public override bool GetProhibitCJKColumns() => throw NotInstalled();
        public override void PutProhibitCJKColumns(bool Value) => throw NotInstalled();
        public override bool GetCollectPdfExportData() => throw NotInstalled();
        public override void PutCollectPdfExportData(bool Value) => throw NotInstalled();
        public override bool GetDetectMultipleBusinessCards() => throw NotInstalled();
        public override void PutDetectMultipleBusinessCards(bool Value) => throw NotInstalled();
        public override bool GetEnableTextExtractionMode() => throw NotInstalled();
        public override void PutEnableTextExtractionMode(bool Value) => throw NotInstalled();
        public override bool GetAggressiveTableDetection() => throw NotInstalled();
        public override void PutAggressiveTableDetection(bool Value) => throw NotInstalled();
        public override bool GetDetectVerticalEuropeanText() => throw NotInstalled();
        public override void PutDetectVerticalEuropeanText(bool Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.PageAnalysisParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.PaperSizeDetectionModeEnum GetPaperSizeDetectionMode() => throw NotInstalled();
        public override void PutPaperSizeDetectionMode(global::GarroNo.PaperSizeDetectionModeEnum Value) => throw NotInstalled();
        public override bool GetEnableExhaustiveAnalysisMode() => throw NotInstalled();
        public override void PutEnableExhaustiveAnalysisMode(bool Value) => throw NotInstalled();
        public override bool GetDetectHandwrittenText() => throw NotInstalled();
        public override void PutDetectHandwrittenText(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IPageMarginsInternal
    {
        internal IPageMarginsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetLeft() => throw NotInstalled();
        public override void PutLeft(int Value) => throw NotInstalled();
        public override int GetRight() => throw NotInstalled();
        public override void PutRight(int Value) => throw NotInstalled();
        public override int GetTop() => throw NotInstalled();
        public override void PutTop(int Value) => throw NotInstalled();
        public override int GetBottom() => throw NotInstalled();
        public override void PutBottom(int Value) => throw NotInstalled();
    }

    internal unsafe partial class IPagePreprocessingParamsInternal
    {
        internal IPagePreprocessingParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.OrientationDetectionParams GetOrientationDetectionParams() => throw NotInstalled();
        public override void PutOrientationDetectionParams(global::GarroNo.OrientationDetectionParams Value) => throw NotInstalled();
        public override bool GetCorrectOrientation() => throw NotInstalled();
        public override void PutCorrectOrientation(bool Value) => throw NotInstalled();
        public override bool GetCorrectInvertedImage() => throw NotInstalled();
        public override void PutCorrectInvertedImage(bool Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetCorrectGeometry() => throw NotInstalled();
        public override void PutCorrectGeometry(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetCorrectResolution() => throw NotInstalled();
        public override void PutCorrectResolution(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.PagePreprocessingParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetCorrectSkew() => throw NotInstalled();
        public override void PutCorrectSkew(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override int GetCorrectSkewMode() => throw NotInstalled();
        public override void PutCorrectSkewMode(int Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetCorrectShadowsAndHighlights() => throw NotInstalled();
        public override void PutCorrectShadowsAndHighlights(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetApplySigmaFilter() => throw NotInstalled();
        public override void PutApplySigmaFilter(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetCropImage() => throw NotInstalled();
        public override void PutCropImage(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class IPageProcessingParamsInternal
    {
        internal IPageProcessingParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.ObjectsExtractionParams GetObjectsExtractionParams() => throw NotInstalled();
        public override void PutObjectsExtractionParams(global::GarroNo.ObjectsExtractionParams Value) => throw NotInstalled();
        public override global::GarroNo.RecognizerParams GetRecognizerParams() => throw NotInstalled();
        public override void PutRecognizerParams(global::GarroNo.RecognizerParams Value) => throw NotInstalled();
        public override bool GetPerformPreprocessing() => throw NotInstalled();
        public override void PutPerformPreprocessing(bool Value) => throw NotInstalled();
        public override global::GarroNo.PagePreprocessingParams GetPagePreprocessingParams() => throw NotInstalled();
        public override void PutPagePreprocessingParams(global::GarroNo.PagePreprocessingParams Value) => throw NotInstalled();
        public override bool GetPerformAnalysis() => throw NotInstalled();
        public override void PutPerformAnalysis(bool Value) => throw NotInstalled();
        public override global::GarroNo.PageAnalysisParams GetPageAnalysisParams() => throw NotInstalled();
        public override void PutPageAnalysisParams(global::GarroNo.PageAnalysisParams Value) => throw NotInstalled();
        public override bool GetPerformRecognition() => throw NotInstalled();
        public override void PutPerformRecognition(bool Value) => throw NotInstalled();
        public override global::GarroNo.SynthesisParamsForPage GetSynthesisParamsForPage() => throw NotInstalled();
        public override void PutSynthesisParamsForPage(global::GarroNo.SynthesisParamsForPage Value) => throw NotInstalled();
        public override bool GetProhibitColorObjectsAtProcessing() => throw NotInstalled();
        public override void PutProhibitColorObjectsAtProcessing(bool Value) => throw NotInstalled();
        public override global::GarroNo.IColorObjectsProhibitingParams GetColorObjectsProhibitingParams() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.PageProcessingParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
    }

    internal unsafe partial class IPageSplittingParamsInternal
    {
        internal IPageSplittingParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void PutSplitType(global::GarroNo.PageSplitTypeEnum Value) => throw NotInstalled();
        public override global::GarroNo.PageSplitTypeEnum GetSplitType() => throw NotInstalled();
    }

    internal unsafe partial class IPaperSizeParamsInternal
    {
        internal IPaperSizeParamsInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetPaperHeight() => throw NotInstalled();
        public override void PutPaperHeight(int Value) => throw NotInstalled();
        public override int GetPaperWidth() => throw NotInstalled();
        public override void PutPaperWidth(int Value) => throw NotInstalled();
        public override global::GarroNo.PaperSizeModeEnum GetPaperSizeMode() => throw NotInstalled();
        public override void PutPaperSizeMode(global::GarroNo.PaperSizeModeEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class IParagraphInternal
    {
        internal IParagraphInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.ParagraphParams GetExtendedParams() => throw NotInstalled();
        public override void PutExtendedParams(global::GarroNo.ParagraphParams Value) => throw NotInstalled();
        public override global::GarroNo.IParagraphLines GetLines() => throw NotInstalled();
        public override global::GarroNo.IWords GetWords() => throw NotInstalled();
        public override int GetLeft() => throw NotInstalled();
        public override int GetTop() => throw NotInstalled();
        public override int GetRight() => throw NotInstalled();
        public override int GetBottom() => throw NotInstalled();
        public override string GetText() => throw NotInstalled();
        public override int GetLength() => throw NotInstalled();
        public override void GetCharParams(int Position, global::GarroNo.ICharParams Result) => throw NotInstalled();
        public override void SetCharParams(int Position, int Count, global::GarroNo.ICharParams Params, int CharFlagMask, int StyleFlagMask) => throw NotInstalled();
        public override int NextGroup(int Position, int CharFlagMask, int StyleFlagMask) => throw NotInstalled();
        public override void Insert(int Position, string String, global::GarroNo.ICharParams Params) => throw NotInstalled();
        public override global::GarroNo.ICharParams GetDropCapCharParams(int Pos) => throw NotInstalled();
        public override int GetDropCapCharsCount() => throw NotInstalled();
        public override void PutDropCapCharsCount(int Value) => throw NotInstalled();
        public override void Remove(int FromPos, int ToPos) => throw NotInstalled();
        public override string Range(int FromPos, int ToPos) => throw NotInstalled();
        public override global::GarroNo.ITabPositions GetTabPositions() => throw NotInstalled();
        public override global::GarroNo.IHyperlink get_Hyperlink(int Position) => throw NotInstalled();
        public override void SetHyperlink(int Position, int Count, global::GarroNo.IHyperlink Value) => throw NotInstalled();
        public override void GetHyperlinkRange(int Position, ref int StartPos, ref int Count) => throw NotInstalled();
        public override string get_Bookmark(int Index) => throw NotInstalled();
        public override int GetBookmarkCount() => throw NotInstalled();
        public override void SetBookmark(int Position, int Count, string Bookmark) => throw NotInstalled();
        public override void DeleteBookmark(string Bookmark) => throw NotInstalled();
        public override void GetBookmarkRange(string Bookmark, ref int StartPos, ref int Count) => throw NotInstalled();
        public override global::GarroNo.IWordRecognitionVariants GetWordRecognitionVariants(int Position) => throw NotInstalled();
        public override void InsertParagraphBreak(int Position, global::GarroNo.ICharParams CharParams) => throw NotInstalled();
        public override void InsertText(int Pos, global::GarroNo.IText Text) => throw NotInstalled();
        public override global::GarroNo.IParagraphStyle GetParagraphStyle() => throw NotInstalled();
        public override void PutParagraphStyle(global::GarroNo.IParagraphStyle Value) => throw NotInstalled();
        public override global::GarroNo.ListParams GetListParams() => throw NotInstalled();
        public override int get_ColumnNumber(int Position) => throw NotInstalled();
        public override void InsertTab(int Position, global::GarroNo.ITabPosition Tabulation, global::GarroNo.ICharParams CharParams) => throw NotInstalled();
        public override string get_UserBookmark(int Index) => throw NotInstalled();
        public override int GetUserBookmarkCount() => throw NotInstalled();
    }

    internal unsafe partial class IParagraphLineInternal
    {
        internal IParagraphLineInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetLeft() => throw NotInstalled();
        public override int GetTop() => throw NotInstalled();
        public override int GetRight() => throw NotInstalled();
        public override int GetBottom() => throw NotInstalled();
        public override int GetBaseLine() => throw NotInstalled();
        public override int GetFirstCharIndex() => throw NotInstalled();
        public override int GetCharactersCount() => throw NotInstalled();
    }

    internal unsafe partial class IParagraphLinesInternal
    {
        internal IParagraphLinesInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IParagraphLine GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IParagraphLine Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class IParagraphParamsInternal
    {
        internal IParagraphParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetIsRightToLeft() => throw NotInstalled();
        public override void PutIsRightToLeft(bool Value) => throw NotInstalled();
        public override global::GarroNo.ParagraphAlignmentEnum GetParagraphAlignment() => throw NotInstalled();
        public override void PutParagraphAlignment(global::GarroNo.ParagraphAlignmentEnum Value) => throw NotInstalled();
        public override int GetLeftIndent() => throw NotInstalled();
        public override void PutLeftIndent(int Value) => throw NotInstalled();
        public override int GetRightIndent() => throw NotInstalled();
        public override void PutRightIndent(int Value) => throw NotInstalled();
        public override int GetSpaceBefore() => throw NotInstalled();
        public override void PutSpaceBefore(int Value) => throw NotInstalled();
        public override int GetSpaceAfter() => throw NotInstalled();
        public override void PutSpaceAfter(int Value) => throw NotInstalled();
        public override int GetFirstLineIndent() => throw NotInstalled();
        public override void PutFirstLineIndent(int Value) => throw NotInstalled();
        public override int GetLineSpacing() => throw NotInstalled();
        public override void PutLineSpacing(int Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override void PutBackgroundColor(int Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ParagraphParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
    }

    internal unsafe partial class IParagraphsInternal
    {
        internal IParagraphsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IParagraph GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IParagraph Item(int Index) => throw NotInstalled();
        public override int IndexOf(global::GarroNo.IParagraph Paragraph) => throw NotInstalled();
    }

    internal unsafe partial class IParagraphStyleInternal
    {
        internal IParagraphStyleInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IFontStyle GetBaseFont() => throw NotInstalled();
        public override global::GarroNo.ParagraphRoleEnum GetParagraphRole() => throw NotInstalled();
        public override int GetHeadingLevel() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
    }

    internal unsafe partial class IParallelProcessingCallbackInternal
    {
        internal IParallelProcessingCallbackInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void OnWaitIntervalExceeded(string Warning, ref global::GarroNo.TimeoutHandlingModeEnum Mode) => throw NotInstalled();
    }

    internal unsafe partial class IPDFAttachmentInternal
    {
        internal IPDFAttachmentInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override string GetFileName() => throw NotInstalled();
        public override global::GarroNo.PDFAttachmentBindingEnum GetBinding() => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override global::GarroNo.ImageFileFormatEnum GetFileFormat() => throw NotInstalled();
    }

    internal unsafe partial class IPDFAttachmentsInternal
    {
        internal IPDFAttachmentsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IPDFAttachment GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IPDFAttachment Item(int Index) => throw NotInstalled();
        public override global::GarroNo.IPDFAttachment AddFromMemory(long HGlobal, string FileName, string Description) => throw NotInstalled();
        public override global::GarroNo.IPDFAttachment AddFromFile(string Path, string FileName, string Description) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
    }

    internal unsafe partial class IPDFEncryptionInfoInternal
    {
        internal IPDFEncryptionInfoInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetIsEncryptionRequested() => throw NotInstalled();
        public override void PutIsEncryptionRequested(bool Value) => throw NotInstalled();
        public override global::GarroNo.PDFKeyLengthEnum GetKeyLength() => throw NotInstalled();
        public override void PutKeyLength(global::GarroNo.PDFKeyLengthEnum Value) => throw NotInstalled();
        public override string GetUserPassword() => throw NotInstalled();
        public override void PutUserPassword(string Value) => throw NotInstalled();
        public override string GetOwnerPassword() => throw NotInstalled();
        public override void PutOwnerPassword(string Value) => throw NotInstalled();
        public override bool GetPermissionPrint() => throw NotInstalled();
        public override void PutPermissionPrint(bool Value) => throw NotInstalled();
        public override bool GetPermissionModifyContent() => throw NotInstalled();
        public override void PutPermissionModifyContent(bool Value) => throw NotInstalled();
        public override bool GetPermissionExtractTextAndGraphics() => throw NotInstalled();
        public override void PutPermissionExtractTextAndGraphics(bool Value) => throw NotInstalled();
        public override bool GetPermissionAddAnnotations() => throw NotInstalled();
        public override void PutPermissionAddAnnotations(bool Value) => throw NotInstalled();
        public override bool GetPermissionFillFormFields() => throw NotInstalled();
        public override void PutPermissionFillFormFields(bool Value) => throw NotInstalled();
        public override bool GetPermissionExtractTextAndGraphicsExt() => throw NotInstalled();
        public override void PutPermissionExtractTextAndGraphicsExt(bool Value) => throw NotInstalled();
        public override bool GetPermissionAssembleDoc() => throw NotInstalled();
        public override void PutPermissionAssembleDoc(bool Value) => throw NotInstalled();
        public override bool GetPermissionPrintExt() => throw NotInstalled();
        public override void PutPermissionPrintExt(bool Value) => throw NotInstalled();
        public override global::GarroNo.PDFEncryptionAlgorithmEnum GetEncryptionAlgorithm() => throw NotInstalled();
        public override void PutEncryptionAlgorithm(global::GarroNo.PDFEncryptionAlgorithmEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class IPDFExportFeaturesInternal
    {
        internal IPDFExportFeaturesInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.PDFEncryptionInfo GetEncryptionInfo() => throw NotInstalled();
        public override global::GarroNo.FontEmbeddingModeEnum GetFontEmbeddingMode() => throw NotInstalled();
        public override void PutFontEmbeddingMode(global::GarroNo.FontEmbeddingModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.PDFVersionEnum GetPDFVersion() => throw NotInstalled();
        public override void PutPDFVersion(global::GarroNo.PDFVersionEnum Value) => throw NotInstalled();
        public override bool GetReplaceUncertainWordsWithImage() => throw NotInstalled();
        public override void PutReplaceUncertainWordsWithImage(bool Value) => throw NotInstalled();
        public override bool GetWriteRunningTitles() => throw NotInstalled();
        public override void PutWriteRunningTitles(bool Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetWriteTaggedPDF() => throw NotInstalled();
        public override void PutWriteTaggedPDF(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override global::GarroNo.PaperSizeParams GetPaperSizeParams() => throw NotInstalled();
        public override bool GetWriteLinks() => throw NotInstalled();
        public override void PutWriteLinks(bool Value) => throw NotInstalled();
        public override global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams() => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetWriteXmpMetadata() => throw NotInstalled();
        public override void PutWriteXmpMetadata(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override bool GetEnableLinearization() => throw NotInstalled();
        public override void PutEnableLinearization(bool Value) => throw NotInstalled();
        public override bool GetWriteSourceOutline() => throw NotInstalled();
        public override void PutWriteSourceOutline(bool Value) => throw NotInstalled();
        public override global::GarroNo.TextAndBackgroundColorModeEnum GetTextAndBackgroundColorMode() => throw NotInstalled();
        public override void PutTextAndBackgroundColorMode(global::GarroNo.TextAndBackgroundColorModeEnum Value) => throw NotInstalled();
        public override bool GetWriteSourceAttachments() => throw NotInstalled();
        public override void PutWriteSourceAttachments(bool Value) => throw NotInstalled();
        public override global::GarroNo.TimeZoneTypeEnum GetReferenceTimeZone() => throw NotInstalled();
        public override void PutReferenceTimeZone(global::GarroNo.TimeZoneTypeEnum Value) => throw NotInstalled();
        public override bool GetEnableZugferdCompliance() => throw NotInstalled();
        public override void PutEnableZugferdCompliance(bool Value) => throw NotInstalled();
        public override bool GetEnablePDFUACompliance() => throw NotInstalled();
        public override void PutEnablePDFUACompliance(bool Value) => throw NotInstalled();
        public override global::GarroNo.PageOrientationEnum GetPageOrientation() => throw NotInstalled();
        public override void PutPageOrientation(global::GarroNo.PageOrientationEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class IPDFExportParamsInternal
    {
        internal IPDFExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.PDFExportScenarioEnum GetScenario() => throw NotInstalled();
        public override void PutScenario(global::GarroNo.PDFExportScenarioEnum Value) => throw NotInstalled();
        public override global::GarroNo.PictureColorityModeEnum GetColority() => throw NotInstalled();
        public override void PutColority(global::GarroNo.PictureColorityModeEnum Value) => throw NotInstalled();
        public override int GetResolution() => throw NotInstalled();
        public override void PutResolution(int Value) => throw NotInstalled();
        public override global::GarroNo.PDFResolutionTypeEnum GetResolutionType() => throw NotInstalled();
        public override void PutResolutionType(global::GarroNo.PDFResolutionTypeEnum Value) => throw NotInstalled();
        public override global::GarroNo.PDFMRCModeEnum GetMRCMode() => throw NotInstalled();
        public override void PutMRCMode(global::GarroNo.PDFMRCModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.PDFExportModeEnum GetTextExportMode() => throw NotInstalled();
        public override void PutTextExportMode(global::GarroNo.PDFExportModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.PDFAComplianceModeEnum GetPDFAComplianceMode() => throw NotInstalled();
        public override void PutPDFAComplianceMode(global::GarroNo.PDFAComplianceModeEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.PDFExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.PDFExportFeatures GetPDFFeatures() => throw NotInstalled();
        public override global::GarroNo.PDFPictureCompressionParams GetPictureCompressionParams() => throw NotInstalled();
        public override bool GetCorrectColorDepth() => throw NotInstalled();
        public override void PutCorrectColorDepth(bool Value) => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
        public override global::GarroNo.IPDFPictures GetPDFPictures() => throw NotInstalled();
        public override void PutPDFPictures(global::GarroNo.IPDFPictures Value) => throw NotInstalled();
    }

    internal unsafe partial class IPDFMRCParamsInternal
    {
        internal IPDFMRCParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetKeepBackground() => throw NotInstalled();
        public override void PutKeepBackground(bool Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override void PutBackgroundColor(int Value) => throw NotInstalled();
        public override int GetBackgroundDownSampling() => throw NotInstalled();
        public override void PutBackgroundDownSampling(int Value) => throw NotInstalled();
        public override bool GetMonochromeText() => throw NotInstalled();
        public override void PutMonochromeText(bool Value) => throw NotInstalled();
        public override int GetTextColor() => throw NotInstalled();
        public override void PutTextColor(int Value) => throw NotInstalled();
        public override int GetColorMaskDownSampling() => throw NotInstalled();
        public override void PutColorMaskDownSampling(int Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetProcessPicturesAsBackground() => throw NotInstalled();
        public override void PutProcessPicturesAsBackground(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override bool GetUseBwImageAsTextMask() => throw NotInstalled();
        public override void PutUseBwImageAsTextMask(bool Value) => throw NotInstalled();
        public override bool GetAssignPdfLayersToMrcPlanes() => throw NotInstalled();
        public override void PutAssignPdfLayersToMrcPlanes(bool Value) => throw NotInstalled();
        public override bool GetUseMultipleMasks() => throw NotInstalled();
        public override void PutUseMultipleMasks(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IPDFPictureCompressionParamsInternal
    {
        internal IPDFPictureCompressionParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.PDFMRCParams GetMRCParams() => throw NotInstalled();
        public override int GetJpegQuality() => throw NotInstalled();
        public override void PutJpegQuality(int Value) => throw NotInstalled();
        public override int GetColorPictureFormats() => throw NotInstalled();
        public override void PutColorPictureFormats(int Value) => throw NotInstalled();
        public override int GetGrayPictureFormats() => throw NotInstalled();
        public override void PutGrayPictureFormats(int Value) => throw NotInstalled();
        public override int GetBwPictureFormats() => throw NotInstalled();
        public override void PutBwPictureFormats(int Value) => throw NotInstalled();
        public override bool GetEnableSharpenFilter() => throw NotInstalled();
        public override void PutEnableSharpenFilter(bool Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetEnableInterpolationMode() => throw NotInstalled();
        public override void PutEnableInterpolationMode(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override global::GarroNo.PictureResolutionParams GetBwPictureResolutionParams() => throw NotInstalled();
        public override global::GarroNo.PictureResolutionParams GetGrayPictureResolutionParams() => throw NotInstalled();
        public override global::GarroNo.PictureResolutionParams GetColorPictureResolutionParams() => throw NotInstalled();
    }

    internal unsafe partial class IPDFPictureInternal
    {
        internal IPDFPictureInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.ImageDocument GetImage() => throw NotInstalled();
        public override void PutImage(global::GarroNo.ImageDocument Value) => throw NotInstalled();
        public override void SetLocation(global::GarroNo.IPoint Offset, int PageIndex) => throw NotInstalled();
        public override global::GarroNo.IPoint GetLocation(int PageIndex) => throw NotInstalled();
        public override void RemoveFromPage(int PageIndex) => throw NotInstalled();
    }

    internal unsafe partial class IPDFPicturesInternal
    {
        internal IPDFPicturesInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IPDFPicture GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IPDFPicture Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.IPDFPicture AddNew() => throw NotInstalled();
    }

    internal unsafe partial class IPictureChangeInternal
    {
        internal IPictureChangeInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
    }

    internal unsafe partial class IPictureExportParamsInternal
    {
        internal IPictureExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetJpegQuality() => throw NotInstalled();
        public override void PutJpegQuality(int Value) => throw NotInstalled();
        public override int GetColorPictureFormats() => throw NotInstalled();
        public override void PutColorPictureFormats(int Value) => throw NotInstalled();
        public override int GetGrayPictureFormats() => throw NotInstalled();
        public override void PutGrayPictureFormats(int Value) => throw NotInstalled();
        public override int GetResolution() => throw NotInstalled();
        public override void PutResolution(int Value) => throw NotInstalled();
        public override global::GarroNo.PictureColorityModeEnum GetColority() => throw NotInstalled();
        public override void PutColority(global::GarroNo.PictureColorityModeEnum Value) => throw NotInstalled();
        public override bool GetCorrectColorDepth() => throw NotInstalled();
        public override void PutCorrectColorDepth(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IPictureResolutionParamsInternal
    {
        internal IPictureResolutionParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.PDFResolutionTypeEnum getType() => throw NotInstalled();
        public override void PutType(global::GarroNo.PDFResolutionTypeEnum Value) => throw NotInstalled();
        public override int GetValue() => throw NotInstalled();
        public override void PutValue(int Value) => throw NotInstalled();
    }

    internal unsafe partial class IPlainTextInternal
    {
        internal IPlainTextInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetText() => throw NotInstalled();
        public override int GetSymbolsCount() => throw NotInstalled();
        public override int get_PageNumber(int Index) => throw NotInstalled();
        public override int get_Left(int Index) => throw NotInstalled();
        public override int get_Top(int Index) => throw NotInstalled();
        public override int get_Right(int Index) => throw NotInstalled();
        public override int get_Bottom(int Index) => throw NotInstalled();
        public override int get_CharConfidence(int Index) => throw NotInstalled();
        public override bool get_IsSuspicious(int Index) => throw NotInstalled();
        public override void SaveToTextFile(string Path, global::GarroNo.TextEncodingTypeEnum EncodingType, global::GarroNo.CodePageEnum CodePageEnum) => throw NotInstalled();
        public override void SaveToAsciiXMLFile(string Path) => throw NotInstalled();
    }

    internal unsafe partial class IPngExtendedParamsInternal
    {
        internal IPngExtendedParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetTransparentColor() => throw NotInstalled();
        public override void PutTransparentColor(int Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.PngExtendedParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
    }

    internal unsafe partial class IPnmExtendedParamsInternal
    {
        internal IPnmExtendedParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetUsePlainFormat() => throw NotInstalled();
        public override void PutUsePlainFormat(bool Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.PnmExtendedParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
    }

    internal unsafe partial class IPointInternal
    {
        internal IPointInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override int GetX() => throw NotInstalled();
        public override void PutX(int Value) => throw NotInstalled();
        public override int GetY() => throw NotInstalled();
        public override void PutY(int Value) => throw NotInstalled();
        public override void SetPoint(int X, int Y) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.IPoint From) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
    }

    internal unsafe partial class IPPTExportParamsInternal
    {
        internal IPPTExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.PPTExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override bool GetKeepLines() => throw NotInstalled();
        public override void PutKeepLines(bool Value) => throw NotInstalled();
        public override bool GetWritePictures() => throw NotInstalled();
        public override void PutWritePictures(bool Value) => throw NotInstalled();
        public override bool GetWrapTextInBlock() => throw NotInstalled();
        public override void PutWrapTextInBlock(bool Value) => throw NotInstalled();
        public override bool GetWriteRunningTitles() => throw NotInstalled();
        public override void PutWriteRunningTitles(bool Value) => throw NotInstalled();
        public override bool GetKeepTextColor() => throw NotInstalled();
        public override void PutKeepTextColor(bool Value) => throw NotInstalled();
        public override global::GarroNo.BackgroundColorModeEnum GetBackgroundColorMode() => throw NotInstalled();
        public override void PutBackgroundColorMode(global::GarroNo.BackgroundColorModeEnum Value) => throw NotInstalled();
        public override int GetPaperWidth() => throw NotInstalled();
        public override void PutPaperWidth(int Value) => throw NotInstalled();
        public override int GetPaperHeight() => throw NotInstalled();
        public override void PutPaperHeight(int Value) => throw NotInstalled();
        public override global::GarroNo.PictureExportParams GetPictureExportParams() => throw NotInstalled();
        public override global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams() => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
    }

    internal unsafe partial class IPredefinedLanguageInternal
    {
        internal IPredefinedLanguageInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.ITextLanguage GetTextLanguage() => throw NotInstalled();
        public override string GetInternalName() => throw NotInstalled();
        public override string GetExternalName() => throw NotInstalled();
        public override global::GarroNo.LanguageCategoryEnum GetLanguageCategory() => throw NotInstalled();
    }

    internal unsafe partial class IPredefinedLanguagesInternal
    {
        internal IPredefinedLanguagesInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IPredefinedLanguage GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IPredefinedLanguage Item(int Index) => throw NotInstalled();
        public override global::GarroNo.IPredefinedLanguage Find(string InternalName) => throw NotInstalled();
    }

    internal unsafe partial class IPrepareImageModeInternal
    {
        internal IPrepareImageModeInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetCorrectSkew() => throw NotInstalled();
        public override void PutCorrectSkew(bool Value) => throw NotInstalled();
        public override int GetCorrectSkewMode() => throw NotInstalled();
        public override void PutCorrectSkewMode(int Value) => throw NotInstalled();
        public override bool GetInvertImage() => throw NotInstalled();
        public override void PutInvertImage(bool Value) => throw NotInstalled();
        public override bool GetMirrorImage() => throw NotInstalled();
        public override void PutMirrorImage(bool Value) => throw NotInstalled();
        public override global::GarroNo.RotationTypeEnum GetRotation() => throw NotInstalled();
        public override void PutRotation(global::GarroNo.RotationTypeEnum Value) => throw NotInstalled();
        public override bool GetDiscardColorImage() => throw NotInstalled();
        public override void PutDiscardColorImage(bool Value) => throw NotInstalled();
        public override bool GetAutoOverwriteResolution() => throw NotInstalled();
        public override void PutAutoOverwriteResolution(bool Value) => throw NotInstalled();
        public override bool GetOverwriteResolution() => throw NotInstalled();
        public override void PutOverwriteResolution(bool Value) => throw NotInstalled();
        public override int GetXResolutionToOverwrite() => throw NotInstalled();
        public override void PutXResolutionToOverwrite(int Value) => throw NotInstalled();
        public override int GetYResolutionToOverwrite() => throw NotInstalled();
        public override void PutYResolutionToOverwrite(int Value) => throw NotInstalled();
        public override bool GetCreatePreview() => throw NotInstalled();
        public override void PutCreatePreview(bool Value) => throw NotInstalled();
        public override int GetPreviewWidth() => throw NotInstalled();
        public override void PutPreviewWidth(int Value) => throw NotInstalled();
        public override int GetPreviewHeight() => throw NotInstalled();
        public override void PutPreviewHeight(int Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetCompressImage() => throw NotInstalled();
        public override void PutCompressImage(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override bool GetUseFastBinarization() => throw NotInstalled();
        public override void PutUseFastBinarization(bool Value) => throw NotInstalled();
        public override global::GarroNo.PhotoProcessingModeEnum GetPhotoProcessingMode() => throw NotInstalled();
        public override void PutPhotoProcessingMode(global::GarroNo.PhotoProcessingModeEnum Value) => throw NotInstalled();
        public override bool GetEnhanceLocalContrast() => throw NotInstalled();
        public override void PutEnhanceLocalContrast(bool Value) => throw NotInstalled();
        public override bool GetKeepOriginalCoordinatesInfo() => throw NotInstalled();
        public override void PutKeepOriginalCoordinatesInfo(bool Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.PrepareImageMode From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override int GetBackgroundFillingColor() => throw NotInstalled();
        public override void PutBackgroundFillingColor(int Value) => throw NotInstalled();
        public override bool GetRasterizeFreeText() => throw NotInstalled();
        public override void PutRasterizeFreeText(bool Value) => throw NotInstalled();
        public override global::GarroNo.OfficeConversionSettings GetOfficeConversionSettings() => throw NotInstalled();
        public override int GetBinarizationThreshold() => throw NotInstalled();
        public override void PutBinarizationThreshold(int Value) => throw NotInstalled();
        public override bool GetAutoStretchImage() => throw NotInstalled();
        public override void PutAutoStretchImage(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IProcessingEventsInternal
    {
        internal IProcessingEventsInternal(void* native, bool skipVTables = false, bool hook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void OnProgress(int Percentage, ref bool Cancel) => throw NotInstalled();
        public override void OnWarning(int PageIndex, string Warning, ref bool Cancel) => throw NotInstalled();
        public override void OnPageProcessed(int Index, global::GarroNo.PageProcessingStageEnum Stage) => throw NotInstalled();
    }

    internal unsafe partial class IRasterPictureBlockInternal
    {
        internal IRasterPictureBlockInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ImageColorTypeEnum GetColorType() => throw NotInstalled();
        public override void PutColorType(global::GarroNo.ImageColorTypeEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.IRasterPictureBlock From) => throw NotInstalled();
        public override void SetBlockLayerType(global::GarroNo.BlockLayerTypeEnum Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class IReadStreamInternal
    {
        internal IReadStreamInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override int Read(out byte[] Data, int Count) => throw NotInstalled();
        public override void Close() => throw NotInstalled();
    }

    internal unsafe partial class IRecognizerParamsInternal
    {
        internal IRecognizerParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetOneWordPerLine() => throw NotInstalled();
        public override void PutOneWordPerLine(bool Value) => throw NotInstalled();
        public override bool GetOneLinePerBlock() => throw NotInstalled();
        public override void PutOneLinePerBlock(bool Value) => throw NotInstalled();
        public override bool GetProhibitSuperscript() => throw NotInstalled();
        public override void PutProhibitSuperscript(bool Value) => throw NotInstalled();
        public override bool GetProhibitSubscript() => throw NotInstalled();
        public override void PutProhibitSubscript(bool Value) => throw NotInstalled();
        public override bool GetProhibitItalic() => throw NotInstalled();
        public override void PutProhibitItalic(bool Value) => throw NotInstalled();
        public override bool GetProhibitHyphenation() => throw NotInstalled();
        public override void PutProhibitHyphenation(bool Value) => throw NotInstalled();
        public override bool GetFastMode() => throw NotInstalled();
        public override void PutFastMode(bool Value) => throw NotInstalled();
        public override bool GetUseBuiltInPatterns() => throw NotInstalled();
        public override void PutUseBuiltInPatterns(bool Value) => throw NotInstalled();
        public override bool GetProhibitInterblockHyphenation() => throw NotInstalled();
        public override void PutProhibitInterblockHyphenation(bool Value) => throw NotInstalled();
        public override global::GarroNo.ITextLanguage GetTextLanguage() => throw NotInstalled();
        public override void PutTextLanguage(global::GarroNo.ITextLanguage Value) => throw NotInstalled();
        public override global::GarroNo.CaseRecognitionModeEnum GetCaseRecognitionMode() => throw NotInstalled();
        public override void PutCaseRecognitionMode(global::GarroNo.CaseRecognitionModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.FieldMarkingTypeEnum GetFieldMarkingType() => throw NotInstalled();
        public override void PutFieldMarkingType(global::GarroNo.FieldMarkingTypeEnum Value) => throw NotInstalled();
        public override int GetCellsCount() => throw NotInstalled();
        public override void PutCellsCount(int Value) => throw NotInstalled();
        public override global::GarroNo.WritingStyleEnum GetWritingStyle() => throw NotInstalled();
        public override void PutWritingStyle(global::GarroNo.WritingStyleEnum Value) => throw NotInstalled();
        public override string GetUserPatternsFile() => throw NotInstalled();
        public override void PutUserPatternsFile(string Value) => throw NotInstalled();
        public override bool GetHighlightSuspiciousCharacters() => throw NotInstalled();
        public override void PutHighlightSuspiciousCharacters(bool Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.RecognizerParams From) => throw NotInstalled();
        public override void SetPredefinedTextLanguage(string Name) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override bool GetTrainUserPatterns() => throw NotInstalled();
        public override void PutTrainUserPatterns(bool Value) => throw NotInstalled();
        public override bool GetSaveCharacterRecognitionVariants() => throw NotInstalled();
        public override void PutSaveCharacterRecognitionVariants(bool Value) => throw NotInstalled();
        public override bool GetSaveWordRecognitionVariants() => throw NotInstalled();
        public override void PutSaveWordRecognitionVariants(bool Value) => throw NotInstalled();
        public override bool GetBalancedMode() => throw NotInstalled();
        public override void PutBalancedMode(bool Value) => throw NotInstalled();
        public override bool GetExactConfidenceCalculation() => throw NotInstalled();
        public override void PutExactConfidenceCalculation(bool Value) => throw NotInstalled();
        public override bool GetSaveCharacterRegions() => throw NotInstalled();
        public override void PutSaveCharacterRegions(bool Value) => throw NotInstalled();
        public override int GetTextTypes() => throw NotInstalled();
        public override void PutTextTypes(int Value) => throw NotInstalled();
        public override bool GetLowResolutionMode() => throw NotInstalled();
        public override void PutLowResolutionMode(bool Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetLanguageDetectionMode() => throw NotInstalled();
        public override void PutLanguageDetectionMode(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override bool GetDetectTextTypesIndependently() => throw NotInstalled();
        public override void PutDetectTextTypesIndependently(bool Value) => throw NotInstalled();
        public override global::GarroNo.RecognitionModeEnum GetMode() => throw NotInstalled();
        public override void PutMode(global::GarroNo.RecognitionModeEnum Value) => throw NotInstalled();
        public override bool GetProhibitSmallCaps() => throw NotInstalled();
        public override void PutProhibitSmallCaps(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IRegExpDictionaryDescriptionInternal
    {
        internal IRegExpDictionaryDescriptionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void SetText(string NewValue) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.DictionaryTypeEnum getType() => throw NotInstalled();
        public override int GetWeight() => throw NotInstalled();
        public override void PutWeight(int NewValue) => throw NotInstalled();
        public override global::GarroNo.StandardDictionaryDescription GetAsStandardDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.UserDictionaryDescription GetAsUserDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.RegExpDictionaryDescription GetAsRegExpDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.IExternalDictionaryDescription GetAsExternalDictionaryDescription() => throw NotInstalled();
    }

    internal unsafe partial class IRegionInternal
    {
        internal IRegionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void AddRect(int Left, int Top, int Right, int Bottom) => throw NotInstalled();
        public override void MakeEmpty() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override int get_Left(int Index) => throw NotInstalled();
        public override int get_Top(int Index) => throw NotInstalled();
        public override int get_Right(int Index) => throw NotInstalled();
        public override int get_Bottom(int Index) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.IRegion From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override bool GetIsEmpty() => throw NotInstalled();
        public override bool IsEqual(global::GarroNo.IRegion Region) => throw NotInstalled();
        public override bool IsRegionInRegion(global::GarroNo.IRegion Region) => throw NotInstalled();
        public override bool IsRectInRegion(int Left, int Top, int Right, int Bottom) => throw NotInstalled();
        public override bool IsPointInRegion(int X, int Y) => throw NotInstalled();
        public override bool HasIntersectionWithRegion(global::GarroNo.IRegion Region) => throw NotInstalled();
        public override bool HasIntersectionWithRect(int Left, int Top, int Right, int Bottom) => throw NotInstalled();
        public override global::GarroNo.ICRRectangle GetBoundingRectangle() => throw NotInstalled();
        public override void AddRegion(global::GarroNo.IRegion Region) => throw NotInstalled();
        public override void CutRect(int Left, int Top, int Right, int Bottom) => throw NotInstalled();
    }

    internal unsafe partial class IRegionsCollectionInternal
    {
        internal IRegionsCollectionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IRegion GetElement(int Index) => throw NotInstalled();
        public override void PutElement(int Index, global::GarroNo.IRegion Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IRegion Item(int Index) => throw NotInstalled();
        public override void InsertAt(global::GarroNo.IRegion Value, int Index) => throw NotInstalled();
        public override void Add(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
    }

    internal unsafe partial class IRTFExportParamsInternal
    {
        internal IRTFExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetKeepLines() => throw NotInstalled();
        public override void PutKeepLines(bool Value) => throw NotInstalled();
        public override bool GetWritePictures() => throw NotInstalled();
        public override void PutWritePictures(bool Value) => throw NotInstalled();
        public override bool GetRemoveSoftHyphens() => throw NotInstalled();
        public override void PutRemoveSoftHyphens(bool Value) => throw NotInstalled();
        public override bool GetHighlightErrorsWithTextColor() => throw NotInstalled();
        public override void PutHighlightErrorsWithTextColor(bool Value) => throw NotInstalled();
        public override bool GetHighlightErrorsWithBackgroundColor() => throw NotInstalled();
        public override void PutHighlightErrorsWithBackgroundColor(bool Value) => throw NotInstalled();
        public override global::GarroNo.RTFPageSynthesisModeEnum GetPageSynthesisMode() => throw NotInstalled();
        public override void PutPageSynthesisMode(global::GarroNo.RTFPageSynthesisModeEnum Value) => throw NotInstalled();
        public override int GetErrorTextColor() => throw NotInstalled();
        public override void PutErrorTextColor(int Value) => throw NotInstalled();
        public override int GetErrorBackgroundColor() => throw NotInstalled();
        public override void PutErrorBackgroundColor(int Value) => throw NotInstalled();
        public override global::GarroNo.PaperSizeParams GetPaperSizeParams() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.RTFExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
        public override global::GarroNo.PageOrientationEnum GetPageOrientation() => throw NotInstalled();
        public override void PutPageOrientation(global::GarroNo.PageOrientationEnum Value) => throw NotInstalled();
        public override bool GetKeepTextColor() => throw NotInstalled();
        public override void PutKeepTextColor(bool Value) => throw NotInstalled();
        public override global::GarroNo.BackgroundColorModeEnum GetBackgroundColorMode() => throw NotInstalled();
        public override void PutBackgroundColorMode(global::GarroNo.BackgroundColorModeEnum Value) => throw NotInstalled();
        public override bool GetWriteRunningTitles() => throw NotInstalled();
        public override void PutWriteRunningTitles(bool Value) => throw NotInstalled();
        public override bool GetFilterSeparators() => throw NotInstalled();
        public override void PutFilterSeparators(bool Value) => throw NotInstalled();
        public override bool GetUseDocumentStructure() => throw NotInstalled();
        public override void PutUseDocumentStructure(bool Value) => throw NotInstalled();
        public override global::GarroNo.PictureExportParams GetPictureExportParams() => throw NotInstalled();
        public override global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams() => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetKeepPageBreaks() => throw NotInstalled();
        public override void PutKeepPageBreaks(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override bool GetIncreasePaperSizeToFitContent() => throw NotInstalled();
        public override void PutIncreasePaperSizeToFitContent(bool Value) => throw NotInstalled();
        public override global::GarroNo.IPageMargins GetPageMargins() => throw NotInstalled();
        public override void PutPageMargins(global::GarroNo.IPageMargins Value) => throw NotInstalled();
        public override bool GetUseCustomPageMargins() => throw NotInstalled();
        public override void PutUseCustomPageMargins(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IScanCallbackInternal
    {
        internal IScanCallbackInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void OnImageScanned(string SourceName, string path, ref bool Cancel) => throw NotInstalled();
        public override void OnError(string SourceName, string Message) => throw NotInstalled();
        public override void OnScanComplete() => throw NotInstalled();
    }

    internal unsafe partial class IScanManagerInternal
    {
        internal IScanManagerInternal(void* native, bool skipVTables = false, bool isFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IScanSources GetScanSources() => throw NotInstalled();
        public override global::GarroNo.IScanSources FindScanSources(global::GarroNo.ScanSourceUITypeEnum UiType, global::GarroNo.ScanSourceApiTypeEnum ApiType) => throw NotInstalled();
        public override void PumpMessages() => throw NotInstalled();
    }

    internal unsafe partial class IScanSourceCapabilitiesInternal
    {
        internal IScanSourceCapabilitiesInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IIntsCollection GetResolutions() => throw NotInstalled();
        public override int GetColorModes() => throw NotInstalled();
        public override int GetBrightnessControls() => throw NotInstalled();
        public override global::GarroNo.IIntsCollection GetPaperSizes() => throw NotInstalled();
        public override int GetPaperFeedModes() => throw NotInstalled();
        public override bool GetHasDuplexMode() => throw NotInstalled();
        public override int GetMaxPaperWidth() => throw NotInstalled();
        public override int GetMaxPaperHeight() => throw NotInstalled();
        public override bool GetRotationEnabled() => throw NotInstalled();
        public override int GetRotationAngles() => throw NotInstalled();
        public override int get_Compressions(global::GarroNo.ScanColorModeEnum ColorMode) => throw NotInstalled();
        public override bool GetDiscardBlankPagesSupported() => throw NotInstalled();
        public override bool GetCorrectSkewSupported() => throw NotInstalled();
    }

    internal unsafe partial class IScanSourceInternal
    {
        internal IScanSourceInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override global::GarroNo.ScanSourceApiTypeEnum GetApiType() => throw NotInstalled();
        public override global::GarroNo.ScanSourceStatusEnum GetStatus() => throw NotInstalled();
        public override global::GarroNo.IScanSourceCapabilities GetCapabilities() => throw NotInstalled();
        public override global::GarroNo.ScanSourceSettings GetScanSettings() => throw NotInstalled();
        public override int GetAvailableUserInterfaceTypes() => throw NotInstalled();
        public override global::GarroNo.IStringsCollection Scan(global::GarroNo.ScanSourceUITypeEnum UserInterfaceType, string Folder, global::GarroNo.IScanCallback callback) => throw NotInstalled();
        public override void BeginScan(global::GarroNo.ScanSourceUITypeEnum UserInterfaceType, string Folder, global::GarroNo.IScanCallback Callback) => throw NotInstalled();
        public override void ResetSettings() => throw NotInstalled();
        public override void CancelScan() => throw NotInstalled();
    }

    internal unsafe partial class IScanSourceSettingsInternal
    {
        internal IScanSourceSettingsInternal(void* native, bool skipVTables = false, bool isFromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.ScanRotationAngleEnum GetRotationAngle() => throw NotInstalled();
        public override void PutRotationAngle(global::GarroNo.ScanRotationAngleEnum Value) => throw NotInstalled();
        public override int GetResolution() => throw NotInstalled();
        public override void PutResolution(int Value) => throw NotInstalled();
        public override global::GarroNo.ScanPaperSizeEnum GetPaperSize() => throw NotInstalled();
        public override void PutPaperSize(global::GarroNo.ScanPaperSizeEnum Value) => throw NotInstalled();
        public override int GetPaperLeft() => throw NotInstalled();
        public override void PutPaperLeft(int Value) => throw NotInstalled();
        public override int GetPaperTop() => throw NotInstalled();
        public override void PutPaperTop(int Value) => throw NotInstalled();
        public override int GetPaperRight() => throw NotInstalled();
        public override void PutPaperRight(int Value) => throw NotInstalled();
        public override int GetPaperBottom() => throw NotInstalled();
        public override void PutPaperBottom(int Value) => throw NotInstalled();
        public override global::GarroNo.ScanBrightnessControlEnum GetBrightnessControl() => throw NotInstalled();
        public override void PutBrightnessControl(global::GarroNo.ScanBrightnessControlEnum Value) => throw NotInstalled();
        public override int GetBrightness() => throw NotInstalled();
        public override void PutBrightness(int Value) => throw NotInstalled();
        public override global::GarroNo.ScanColorModeEnum GetColorMode() => throw NotInstalled();
        public override void PutColorMode(global::GarroNo.ScanColorModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.ScanPaperFeedModeEnum GetPaperFeedMode() => throw NotInstalled();
        public override void PutPaperFeedMode(global::GarroNo.ScanPaperFeedModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.ScanPauseModeEnum GetPauseBetweenPagesMode() => throw NotInstalled();
        public override void PutPauseBetweenPagesMode(global::GarroNo.ScanPauseModeEnum Value) => throw NotInstalled();
        public override int GetDelay() => throw NotInstalled();
        public override void PutDelay(int Value) => throw NotInstalled();
        public override bool GetDuplexMode() => throw NotInstalled();
        public override void PutDuplexMode(bool Value) => throw NotInstalled();
        public override global::GarroNo.ScanCompressionTypeEnum GetCompressionType() => throw NotInstalled();
        public override void PutCompressionType(global::GarroNo.ScanCompressionTypeEnum Value) => throw NotInstalled();
        public override bool GetMultipleImagesEnabled() => throw NotInstalled();
        public override void PutMultipleImagesEnabled(bool Value) => throw NotInstalled();
        public override bool GetDiscardBlankPages() => throw NotInstalled();
        public override void PutDiscardBlankPages(bool Value) => throw NotInstalled();
        public override bool GetCorrectSkew() => throw NotInstalled();
        public override void PutCorrectSkew(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IScanSourcesInternal
    {
        internal IScanSourcesInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IScanSource GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IScanSource Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class ISeparatorBlockInternal
    {
        internal ISeparatorBlockInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.SeparatorTypeEnum GetSeparatorType() => throw NotInstalled();
        public override void PutSeparatorType(global::GarroNo.SeparatorTypeEnum Value) => throw NotInstalled();
        public override int GetStartPointX() => throw NotInstalled();
        public override void PutStartPointX(int Value) => throw NotInstalled();
        public override int GetStartPointY() => throw NotInstalled();
        public override void PutStartPointY(int Value) => throw NotInstalled();
        public override int GetEndPointX() => throw NotInstalled();
        public override void PutEndPointX(int Value) => throw NotInstalled();
        public override int GetEndPointY() => throw NotInstalled();
        public override void PutEndPointY(int Value) => throw NotInstalled();
        public override int GetPreciseWidth() => throw NotInstalled();
        public override void PutPreciseWidth(int Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ISeparatorBlock From) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class ISeparatorGroupInternal
    {
        internal ISeparatorGroupInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ISeparatorBlock GetElement(int Index) => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock AddNew(int Position, global::GarroNo.IRegion BlockRegion) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class ISortingBlocksParamsInternal
    {
        internal ISortingBlocksParamsInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override int GetGap() => throw NotInstalled();
        public override void PutGap(int Value) => throw NotInstalled();
        public override global::GarroNo.GapMeasurementUnitEnum GetGapMeasurementUnit() => throw NotInstalled();
        public override void PutGapMeasurementUnit(global::GarroNo.GapMeasurementUnitEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.SortingBlocksParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
    }

    internal unsafe partial class ISplitRegionInternal
    {
        internal ISplitRegionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IRegion GetSourceRegion() => throw NotInstalled();
        public override int GetSourcePageIndex() => throw NotInstalled();
        public override int GetCurrentPageIndex() => throw NotInstalled();
    }

    internal unsafe partial class ISplitRegionsInternal
    {
        internal ISplitRegionsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ISplitRegion GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.ISplitRegion Item(int Index) => throw NotInstalled();
        public override int GetSourcePageIndex(int Index) => throw NotInstalled();
    }

    internal unsafe partial class IStandardDictionaryDescriptionInternal
    {
        internal IStandardDictionaryDescriptionInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.LanguageIdEnum GetLanguageId() => throw NotInstalled();
        public override void PutLanguageId(global::GarroNo.LanguageIdEnum NewValue) => throw NotInstalled();
        public override bool GetCanUseTrigrams() => throw NotInstalled();
        public override void PutCanUseTrigrams(bool NewValue) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.DictionaryTypeEnum getType() => throw NotInstalled();
        public override int GetWeight() => throw NotInstalled();
        public override void PutWeight(int NewValue) => throw NotInstalled();
        public override global::GarroNo.StandardDictionaryDescription GetAsStandardDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.UserDictionaryDescription GetAsUserDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.RegExpDictionaryDescription GetAsRegExpDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.IExternalDictionaryDescription GetAsExternalDictionaryDescription() => throw NotInstalled();
    }

    internal unsafe partial class IStringsCollectionInternal
    {
        internal IStringsCollectionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override string GetElement(int Index) => throw NotInstalled();
        public override void PutElement(int Index, string Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override string Item(int Index) => throw NotInstalled();
        public override void InsertAt(string Value, int Index) => throw NotInstalled();
        public override void Add(string Value) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.IStringsCollection From) => throw NotInstalled();
    }

    internal unsafe partial class ISynthesisParamsForDocumentInternal
    {
        internal ISynthesisParamsForDocumentInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetDetectFontFormatting() => throw NotInstalled();
        public override void PutDetectFontFormatting(bool Value) => throw NotInstalled();
        public override global::GarroNo.FontFormattingDetectionParams GetFontFormattingDetectionParams() => throw NotInstalled();
        public override void PutFontFormattingDetectionParams(global::GarroNo.FontFormattingDetectionParams Value) => throw NotInstalled();
        public override bool GetDetectDocumentStructure() => throw NotInstalled();
        public override void PutDetectDocumentStructure(bool Value) => throw NotInstalled();
        public override global::GarroNo.DocumentStructureDetectionParams GetDocumentStructureDetectionParams() => throw NotInstalled();
        public override void PutDocumentStructureDetectionParams(global::GarroNo.DocumentStructureDetectionParams Value) => throw NotInstalled();
        public override int GetPagePoolSize() => throw NotInstalled();
        public override void PutPagePoolSize(int Value) => throw NotInstalled();
        public override bool GetLowMemoryMode() => throw NotInstalled();
        public override void PutLowMemoryMode(bool Value) => throw NotInstalled();
        public override global::GarroNo.FontSet GetFontSet() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.SynthesisParamsForDocument From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
    }

    internal unsafe partial class ISynthesisParamsForPageInternal
    {
        internal ISynthesisParamsForPageInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.SynthesisParamsForPage From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetDetectTextColor() => throw NotInstalled();
        public override void PutDetectTextColor(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetDetectBackgroundColor() => throw NotInstalled();
        public override void PutDetectBackgroundColor(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetAllowGrayBackgroundColor() => throw NotInstalled();
        public override void PutAllowGrayBackgroundColor(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetAllowGrayTextColor() => throw NotInstalled();
        public override void PutAllowGrayTextColor(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override global::GarroNo.ThreeStatePropertyValueEnum GetCorrectDynamicRange() => throw NotInstalled();
        public override void PutCorrectDynamicRange(global::GarroNo.ThreeStatePropertyValueEnum Value) => throw NotInstalled();
        public override bool GetDetectHyperlinks() => throw NotInstalled();
        public override void PutDetectHyperlinks(bool Value) => throw NotInstalled();
        public override bool GetDetectDocumentLinks() => throw NotInstalled();
        public override void PutDetectDocumentLinks(bool Value) => throw NotInstalled();
        public override global::GarroNo.ParagraphExtractionModeEnum GetParagraphExtractionMode() => throw NotInstalled();
        public override void PutParagraphExtractionMode(global::GarroNo.ParagraphExtractionModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.FontFormattingDetectionParams GetFontFormattingDetectionParams() => throw NotInstalled();
        public override void PutFontFormattingDetectionParams(global::GarroNo.FontFormattingDetectionParams Value) => throw NotInstalled();
        public override bool GetDetectFontFormattingAtPageLevel() => throw NotInstalled();
        public override void PutDetectFontFormattingAtPageLevel(bool Value) => throw NotInstalled();
        public override bool GetSynthesizeBusinessCards() => throw NotInstalled();
        public override void PutSynthesizeBusinessCards(bool Value) => throw NotInstalled();
        public override bool GetSaveCharacterCoordinatesForAllVariants() => throw NotInstalled();
        public override void PutSaveCharacterCoordinatesForAllVariants(bool Value) => throw NotInstalled();
        public override global::GarroNo.BusinessCardSynthesisParams GetBusinessCardSynthesisParams() => throw NotInstalled();
        public override void PutBusinessCardSynthesisParams(global::GarroNo.BusinessCardSynthesisParams Value) => throw NotInstalled();
    }

    internal unsafe partial class ISystemFontSetInternal
    {
        internal ISystemFontSetInternal(void* native, bool skipVTables = false, bool hook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetFontNamesFilter() => throw NotInstalled();
        public override void PutFontNamesFilter(int Value) => throw NotInstalled();
        public override string GetFontNamesCustomFilter() => throw NotInstalled();
        public override void PutFontNamesCustomFilter(string Value) => throw NotInstalled();
    }

    internal unsafe partial class ITableAnalysisParamsInternal
    {
        internal ITableAnalysisParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetSingleLinePerCell() => throw NotInstalled();
        public override void PutSingleLinePerCell(bool Value) => throw NotInstalled();
        public override bool GetSplitOnlyBySeparators() => throw NotInstalled();
        public override void PutSplitOnlyBySeparators(bool Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.TableAnalysisParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override bool GetDetectCellsOrientation() => throw NotInstalled();
        public override void PutDetectCellsOrientation(bool Value) => throw NotInstalled();
        public override bool GetDetectCellsInversion() => throw NotInstalled();
        public override void PutDetectCellsInversion(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class ITableBlockInternal
    {
        internal ITableBlockInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void InitializeGrid(global::GarroNo.IIntsCollection HorzSeparators, global::GarroNo.IIntsCollection VertSeparators) => throw NotInstalled();
        public override global::GarroNo.ITableCells GetCells() => throw NotInstalled();
        public override global::GarroNo.ITableSeparators GetVSeparators() => throw NotInstalled();
        public override global::GarroNo.ITableSeparators GetHSeparators() => throw NotInstalled();
        public override void FindBaseCellFromPoint(int X, int Y, ref int BaseX, ref int BaseY) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class ITableCellInternal
    {
        internal ITableCellInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetLeft() => throw NotInstalled();
        public override int GetTop() => throw NotInstalled();
        public override int GetRight() => throw NotInstalled();
        public override int GetBottom() => throw NotInstalled();
        public override global::GarroNo.IBlock GetBlock() => throw NotInstalled();
        public override void ChangeBlockType(global::GarroNo.BlockTypeEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class ITableCellsInternal
    {
        internal ITableCellsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ITableCell GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.ITableCell Item(int Index) => throw NotInstalled();
        public override void Merge(int Left, int Top, int Right, int Bottom) => throw NotInstalled();
        public override void Split(int Left, int Top, int Right, int Bottom) => throw NotInstalled();
        public override int IndexOf(int X, int Y) => throw NotInstalled();
    }

    internal unsafe partial class ITableSeparatorInternal
    {
        internal ITableSeparatorInternal(void* native, bool skipVTables = false, bool onWrapperCreationHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetPosition() => throw NotInstalled();
        public override void PutPosition(int Value) => throw NotInstalled();
        public override global::GarroNo.TableSeparatorTypeEnum get_Type(int Index) => throw NotInstalled();
        public override void set_Type(int Index, global::GarroNo.TableSeparatorTypeEnum type) => throw NotInstalled();
        public override void SetType(int Coord, global::GarroNo.TableSeparatorTypeEnum NewType, int Count) => throw NotInstalled();
    }

    internal unsafe partial class ITableSeparatorsInternal
    {
        internal ITableSeparatorsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ITableSeparator GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.ITableSeparator Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.ITableSeparator AddNew(int Position) => throw NotInstalled();
        public override int IndexOf(global::GarroNo.ITableSeparator Separator) => throw NotInstalled();
    }

    internal unsafe partial class ITabPositionInternal
    {
        internal ITabPositionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetPosition() => throw NotInstalled();
        public override global::GarroNo.ParagraphTabAlignmentEnum GetAlignment() => throw NotInstalled();
        public override global::GarroNo.TabLeaderTypeEnum GetTabLeaderType() => throw NotInstalled();
    }

    internal unsafe partial class ITabPositionsInternal
    {
        internal ITabPositionsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ITabPosition GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.ITabPosition Item(int Index) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
        public override global::GarroNo.ITabPosition AddNew(global::GarroNo.ParagraphTabAlignmentEnum TabAlignment, global::GarroNo.TabLeaderTypeEnum LeaderType, int Position) => throw NotInstalled();
    }

    internal unsafe partial class ITextBlockAnalysisParamsInternal
    {
        internal ITextBlockAnalysisParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetAutodetectInversion() => throw NotInstalled();
        public override void PutAutodetectInversion(bool Value) => throw NotInstalled();
        public override global::GarroNo.SkewCorrectionModeEnum GetSkewCorrectionMode() => throw NotInstalled();
        public override void PutSkewCorrectionMode(global::GarroNo.SkewCorrectionModeEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class ITextBlockInternal
    {
        internal ITextBlockInternal(void* native, bool skipVTables = false, bool onWrapperCreationHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.RecognizerParams GetRecognizerParams() => throw NotInstalled();
        public override void PutRecognizerParams(global::GarroNo.RecognizerParams Value) => throw NotInstalled();
        public override global::GarroNo.IText GetText() => throw NotInstalled();
        public override global::GarroNo.TextBlockAnalysisParams GetAnalysisParams() => throw NotInstalled();
        public override void PutAnalysisParams(global::GarroNo.TextBlockAnalysisParams Value) => throw NotInstalled();
        public override global::GarroNo.ITextOrientation GetTextOrientation() => throw NotInstalled();
        public override void PutTextOrientation(global::GarroNo.ITextOrientation Value) => throw NotInstalled();
        public override global::GarroNo.ImageProcessingParams GetImageProcessingParams() => throw NotInstalled();
        public override void PutImageProcessingParams(global::GarroNo.ImageProcessingParams Value) => throw NotInstalled();
        public override global::GarroNo.BlockRoleEnum GetBlockRole() => throw NotInstalled();
        public override void PutBlockRole(global::GarroNo.BlockRoleEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ITextBlock From) => throw NotInstalled();
        public override global::GarroNo.BusinessCardFieldTypeEnum GetBusinessCardFieldType() => throw NotInstalled();
        public override void PutBusinessCardFieldType(global::GarroNo.BusinessCardFieldTypeEnum Value) => throw NotInstalled();
        public override bool HasHandwrittenText() => throw NotInstalled();
        public override global::GarroNo.IRegionsCollection GetHandwrittenTextRegions() => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class ITextChangeInternal
    {
        internal ITextChangeInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetEditLength() => throw NotInstalled();
        public override string GetReferenceText() => throw NotInstalled();
        public override string GetUserText() => throw NotInstalled();
    }

    internal unsafe partial class ITextExportParamsInternal
    {
        internal ITextExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetInsertEmptyLineBetweenParagraphs() => throw NotInstalled();
        public override void PutInsertEmptyLineBetweenParagraphs(bool Value) => throw NotInstalled();
        public override bool GetExportParagraphsAsOneLine() => throw NotInstalled();
        public override void PutExportParagraphsAsOneLine(bool Value) => throw NotInstalled();
        public override bool GetUsePageBreaks() => throw NotInstalled();
        public override void PutUsePageBreaks(bool Value) => throw NotInstalled();
        public override bool GetAppendToEnd() => throw NotInstalled();
        public override void PutAppendToEnd(bool Value) => throw NotInstalled();
        public override global::GarroNo.TXTExportFormatEnum GetExportFormat() => throw NotInstalled();
        public override void PutExportFormat(global::GarroNo.TXTExportFormatEnum Value) => throw NotInstalled();
        public override global::GarroNo.TextEncodingTypeEnum GetEncodingType() => throw NotInstalled();
        public override void PutEncodingType(global::GarroNo.TextEncodingTypeEnum Value) => throw NotInstalled();
        public override global::GarroNo.CodePageEnum GetCodePage() => throw NotInstalled();
        public override void PutCodePage(global::GarroNo.CodePageEnum Value) => throw NotInstalled();
        public override string GetTabSeparator() => throw NotInstalled();
        public override void PutTabSeparator(string Value) => throw NotInstalled();
        public override bool GetWriteRunningTitles() => throw NotInstalled();
        public override void PutWriteRunningTitles(bool Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.TextExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override bool GetRetainLayout() => throw NotInstalled();
        public override void PutRetainLayout(bool Value) => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
        public override bool GetWriteBomCharacter() => throw NotInstalled();
        public override void PutWriteBomCharacter(bool Value) => throw NotInstalled();
        public override global::GarroNo.TextLayoutRetentionModeEnum GetLayoutRetentionMode() => throw NotInstalled();
        public override void PutLayoutRetentionMode(global::GarroNo.TextLayoutRetentionModeEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class ITextInternal
    {
        internal ITextInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IParagraphs GetParagraphs() => throw NotInstalled();
        public override bool GetIsInverted() => throw NotInstalled();
        public override void PutIsInverted(bool Value) => throw NotInstalled();
        public override global::GarroNo.ITextOrientation GetTextOrientation() => throw NotInstalled();
        public override void PutTextOrientation(global::GarroNo.ITextOrientation Value) => throw NotInstalled();
        public override void AppendEmptyParagraph() => throw NotInstalled();
        public override void Remove(int FromParagraph, int FromPos, int ToParagraph, int ToPos) => throw NotInstalled();
        public override global::GarroNo.IText GetRange(int FromParagraph, int FromPos, int ToParagraph, int ToPos) => throw NotInstalled();
        public override void RemoveAll() => throw NotInstalled();
    }

    internal unsafe partial class ITextLanguageInternal
    {
        internal ITextLanguageInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetInternalName() => throw NotInstalled();
        public override void PutInternalName(string Value) => throw NotInstalled();
        public override string get_LetterSet(global::GarroNo.TextLanguageLetterSetEnum Type) => throw NotInstalled();
        public override void set_LetterSet(global::GarroNo.TextLanguageLetterSetEnum Type, string Value) => throw NotInstalled();
        public override global::GarroNo.IBaseLanguages GetBaseLanguages() => throw NotInstalled();
        public override global::GarroNo.IDictionaryDescriptions GetProhibitingDictionaries() => throw NotInstalled();
        public override global::GarroNo.TextCategoryEnum GetImpliedTextCategory() => throw NotInstalled();
        public override void PutImpliedTextCategory(global::GarroNo.TextCategoryEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ITextLanguage From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override string GetRecognitionSet() => throw NotInstalled();
    }

    internal unsafe partial class ITextLayerInjectionParamsInternal
    {
        internal ITextLayerInjectionParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetWriteCorrectedImage() => throw NotInstalled();
        public override void PutWriteCorrectedImage(bool Value) => throw NotInstalled();
        public override bool GetWriteTaggedPDF() => throw NotInstalled();
        public override void PutWriteTaggedPDF(bool Value) => throw NotInstalled();
        public override bool GetPerformRecognition() => throw NotInstalled();
        public override void PutPerformRecognition(bool Value) => throw NotInstalled();
        public override global::GarroNo.PDFAComplianceModeEnum GetPDFAComplianceMode() => throw NotInstalled();
        public override void PutPDFAComplianceMode(global::GarroNo.PDFAComplianceModeEnum Value) => throw NotInstalled();
        public override bool GetAllowChangePDFAView() => throw NotInstalled();
        public override void PutAllowChangePDFAView(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class ITextOrientationInternal
    {
        internal ITextOrientationInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.RotationTypeEnum GetRotationType() => throw NotInstalled();
        public override void PutRotationType(global::GarroNo.RotationTypeEnum Value) => throw NotInstalled();
        public override bool IsEqualTo(global::GarroNo.ITextOrientation Orientation) => throw NotInstalled();
        public override global::GarroNo.ReadingTypeEnum GetReadingType() => throw NotInstalled();
        public override void PutReadingType(global::GarroNo.ReadingTypeEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.ITextOrientation From) => throw NotInstalled();
    }

    internal unsafe partial class ITiffExtendedParamsInternal
    {
        internal ITiffExtendedParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetWriteSingleStrip() => throw NotInstalled();
        public override void PutWriteSingleStrip(bool Value) => throw NotInstalled();
        public override int GetJpegQuality() => throw NotInstalled();
        public override void PutJpegQuality(int Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.TiffExtendedParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
    }

    internal unsafe partial class ITrainerInternal
    {
        internal ITrainerInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ITrainingResults TrainModel(global::GarroNo.ITrainingData Objects) => throw NotInstalled();
        public override global::GarroNo.TrainingParams GetTrainingParams() => throw NotInstalled();
        public override global::GarroNo.ValidationParams GetValidationParams() => throw NotInstalled();
    }

    internal unsafe partial class ITrainingDataInternal
    {
        internal ITrainingDataInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ICategories GetCategories() => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
    }

    internal unsafe partial class ITrainingImageInternal
    {
        internal ITrainingImageInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void PutSmallCharsHeight(int Value) => throw NotInstalled();
        public override int GetSmallCharsHeight() => throw NotInstalled();
        public override void PutBaseLine(int Value) => throw NotInstalled();
        public override int GetBaseLine() => throw NotInstalled();
        public override void SetBitmapBits(int Height, int Width, long RawDataPointer) => throw NotInstalled();
        public override void SetImageData(global::GarroNo.ImageDocument ImageDocument, global::GarroNo.IRegion CutRegion) => throw NotInstalled();
    }

    internal unsafe partial class ITrainingImagesCollectionInternal
    {
        internal ITrainingImagesCollectionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ITrainingImage GetElement(int Index) => throw NotInstalled();
        public override void PutElement(int Index, global::GarroNo.ITrainingImage Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.ITrainingImage Item(int Index) => throw NotInstalled();
        public override void InsertAt(global::GarroNo.ITrainingImage Value, int Index) => throw NotInstalled();
        public override void Add(global::GarroNo.ITrainingImage Value) => throw NotInstalled();
        public override void DeleteAt(int Index) => throw NotInstalled();
        public override void DeleteAll() => throw NotInstalled();
    }

    internal unsafe partial class ITrainingParamsInternal
    {
        internal ITrainingParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override int GetClassifierType() => throw NotInstalled();
        public override void PutClassifierType(int Value) => throw NotInstalled();
        public override global::GarroNo.TrainingModeEnum GetTrainingMode() => throw NotInstalled();
        public override void PutTrainingMode(global::GarroNo.TrainingModeEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class ITrainingResultInternal
    {
        internal ITrainingResultInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IModel GetModel() => throw NotInstalled();
        public override global::GarroNo.IValidationResult GetValidationResult() => throw NotInstalled();
    }

    internal unsafe partial class ITrainingResultsInternal
    {
        internal ITrainingResultsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.ITrainingResult GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.ITrainingResult Item(int Index) => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
    }

    internal unsafe partial class IUserDictionaryDescriptionInternal
    {
        internal IUserDictionaryDescriptionInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override string GetFileName() => throw NotInstalled();
        public override void PutFileName(string NewValue) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.DictionaryTypeEnum getType() => throw NotInstalled();
        public override int GetWeight() => throw NotInstalled();
        public override void PutWeight(int NewValue) => throw NotInstalled();
        public override global::GarroNo.StandardDictionaryDescription GetAsStandardDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.UserDictionaryDescription GetAsUserDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.RegExpDictionaryDescription GetAsRegExpDictionaryDescription() => throw NotInstalled();
        public override global::GarroNo.IExternalDictionaryDescription GetAsExternalDictionaryDescription() => throw NotInstalled();
    }

    internal unsafe partial class IValidationParamsInternal
    {
        internal IValidationParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override bool GetShouldPerformValidation() => throw NotInstalled();
        public override void PutShouldPerformValidation(bool Value) => throw NotInstalled();
        public override int GetFoldsCount() => throw NotInstalled();
        public override void PutFoldsCount(int Value) => throw NotInstalled();
        public override int GetRepeatCount() => throw NotInstalled();
        public override void PutRepeatCount(int Value) => throw NotInstalled();
        public override global::GarroNo.AveragingMethodEnum GetAveragingMethod() => throw NotInstalled();
        public override void PutAveragingMethod(global::GarroNo.AveragingMethodEnum Value) => throw NotInstalled();
    }

    internal unsafe partial class IValidationResultInternal
    {
        internal IValidationResultInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override double GetAccuracy() => throw NotInstalled();
        public override double GetStandardDeviation() => throw NotInstalled();
        public override double GetPrecision() => throw NotInstalled();
        public override double GetRecall() => throw NotInstalled();
        public override double GetFMeasure() => throw NotInstalled();
        public override global::GarroNo.IConfusionMatrix GetConfusionMatrix() => throw NotInstalled();
    }

    internal unsafe partial class IVectorPictureBlockInternal
    {
        internal IVectorPictureBlockInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void SetBlockLayerType(global::GarroNo.BlockLayerTypeEnum Value) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.BlockTypeEnum getType() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
        public override void PutRegion(global::GarroNo.IRegion Value) => throw NotInstalled();
        public override int GetBackgroundColor() => throw NotInstalled();
        public override string GetName() => throw NotInstalled();
        public override void PutName(string Value) => throw NotInstalled();
        public override string GetDescription() => throw NotInstalled();
        public override void PutDescription(string Value) => throw NotInstalled();
        public override global::GarroNo.BlockLayerTypeEnum GetBlockLayerType() => throw NotInstalled();
        public override void Move(int DeltaX, int DeltaY) => throw NotInstalled();
        public override global::GarroNo.ITextBlock GetAsTextBlock() => throw NotInstalled();
        public override global::GarroNo.IBarcodeBlock GetAsBarcodeBlock() => throw NotInstalled();
        public override global::GarroNo.IRasterPictureBlock GetAsRasterPictureBlock() => throw NotInstalled();
        public override global::GarroNo.ITableBlock GetAsTableBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkBlock GetAsCheckmarkBlock() => throw NotInstalled();
        public override global::GarroNo.ICheckmarkGroup GetAsCheckmarkGroup() => throw NotInstalled();
        public override global::GarroNo.ISeparatorBlock GetAsSeparatorBlock() => throw NotInstalled();
        public override global::GarroNo.ISeparatorGroup GetAsSeparatorGroup() => throw NotInstalled();
        public override global::GarroNo.IVectorPictureBlock GetAsVectorPictureBlock() => throw NotInstalled();
        public override global::GarroNo.IAutoAnalysisBlock GetAsAutoAnalysisBlock() => throw NotInstalled();
    }

    internal unsafe partial class IWordInternal
    {
        internal IWordInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override global::GarroNo.IWordRecognitionVariants GetRecognitionVariants() => throw NotInstalled();
        public override string GetText() => throw NotInstalled();
        public override int GetFirstSymbolPosition() => throw NotInstalled();
        public override global::GarroNo.WordModelTypeEnum GetModelType() => throw NotInstalled();
        public override bool GetIsWordFromDictionary() => throw NotInstalled();
        public override global::GarroNo.IRegion GetRegion() => throw NotInstalled();
    }

    internal unsafe partial class IWordRecognitionVariantInternal
    {
        internal IWordRecognitionVariantInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override string GetText() => throw NotInstalled();
        public override void GetCharParams(int Position, global::GarroNo.ICharParams Result) => throw NotInstalled();
        public override global::GarroNo.WordModelTypeEnum GetModelType() => throw NotInstalled();
        public override int GetWordConfidence() => throw NotInstalled();
        public override double GetMeanStrokeWidth() => throw NotInstalled();
        public override bool GetIsWordFromDictionary() => throw NotInstalled();
    }

    internal unsafe partial class IWordRecognitionVariantsInternal
    {
        internal IWordRecognitionVariantsInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IWordRecognitionVariant GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IWordRecognitionVariant Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class IWordsInternal
    {
        internal IWordsInternal(void* native, bool skipVTables = false, bool calledFromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IWord GetElement(int Index) => throw NotInstalled();
        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override int GetCount() => throw NotInstalled();
        public override global::GarroNo.IWord Item(int Index) => throw NotInstalled();
    }

    internal unsafe partial class IWriteStreamInternal
    {
        internal IWriteStreamInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native, skipVTables)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override void Write(byte[] Data) => throw NotInstalled();
    }

    internal unsafe partial class IXLExportParamsInternal
    {
        internal IXLExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override bool GetConvertStringsToNumbers() => throw NotInstalled();
        public override void PutConvertStringsToNumbers(bool Value) => throw NotInstalled();
        public override bool GetTablesOnly() => throw NotInstalled();
        public override void PutTablesOnly(bool Value) => throw NotInstalled();
        public override bool GetRemoveFormatting() => throw NotInstalled();
        public override void PutRemoveFormatting(bool Value) => throw NotInstalled();
        public override global::GarroNo.XLFileFormatEnum GetXLFileFormat() => throw NotInstalled();
        public override void PutXLFileFormat(global::GarroNo.XLFileFormatEnum Value) => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.XLExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
        public override bool GetWriteRunningTitles() => throw NotInstalled();
        public override void PutWriteRunningTitles(bool Value) => throw NotInstalled();
        public override bool GetKeepTextColor() => throw NotInstalled();
        public override void PutKeepTextColor(bool Value) => throw NotInstalled();
        public override global::GarroNo.BackgroundColorModeEnum GetBackgroundColorMode() => throw NotInstalled();
        public override void PutBackgroundColorMode(global::GarroNo.BackgroundColorModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.XLSXPaperSizeEnum GetPaperSize() => throw NotInstalled();
        public override void PutPaperSize(global::GarroNo.XLSXPaperSizeEnum Value) => throw NotInstalled();
        public override global::GarroNo.PageOrientationEnum GetPageOrientation() => throw NotInstalled();
        public override void PutPageOrientation(global::GarroNo.PageOrientationEnum Value) => throw NotInstalled();
        public override bool GetOnePagePerWorksheet() => throw NotInstalled();
        public override void PutOnePagePerWorksheet(bool Value) => throw NotInstalled();
        public override global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams() => throw NotInstalled();
        public override global::GarroNo.XLSXLayoutRetentionModeEnum GetLayoutRetentionMode() => throw NotInstalled();
        public override void PutLayoutRetentionMode(global::GarroNo.XLSXLayoutRetentionModeEnum Value) => throw NotInstalled();
        public override bool GetCreateRtlSheets() => throw NotInstalled();
        public override void PutCreateRtlSheets(bool Value) => throw NotInstalled();
        public override global::GarroNo.PictureExportParams GetPictureExportParams() => throw NotInstalled();
        public override bool GetWritePictures() => throw NotInstalled();
        public override void PutWritePictures(bool Value) => throw NotInstalled();
    }

    internal unsafe partial class IXMLExportParamsInternal
    {
        internal IXMLExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.XMLExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.XMLCharAttributesEnum GetWriteCharAttributes() => throw NotInstalled();
        public override void PutWriteCharAttributes(global::GarroNo.XMLCharAttributesEnum Value) => throw NotInstalled();
        public override bool GetWriteNondeskewedCoordinates() => throw NotInstalled();
        public override void PutWriteNondeskewedCoordinates(bool Value) => throw NotInstalled();
        public override bool GetWriteCharFormatting() => throw NotInstalled();
        public override void PutWriteCharFormatting(bool Value) => throw NotInstalled();
        public override bool GetWriteWordRecognitionVariants() => throw NotInstalled();
        public override void PutWriteWordRecognitionVariants(bool Value) => throw NotInstalled();
        public override bool GetWriteCharacterRecognitionVariants() => throw NotInstalled();
        public override void PutWriteCharacterRecognitionVariants(bool Value) => throw NotInstalled();
        public override bool GetWriteParagraphStyles() => throw NotInstalled();
        public override void PutWriteParagraphStyles(bool Value) => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
    }

    internal unsafe partial class IXPSExportParamsInternal
    {
        internal IXPSExportParamsInternal(void* native, bool skipVTables = false, bool fromHook = false) : base(native)
        {
        }

        internal uint Release() => ReleaseNative(__Instance);

        public override global::GarroNo.IEngine GetApplication() => throw NotInstalled();
        public override void CopyFrom(global::GarroNo.XPSExportParams From) => throw NotInstalled();
        public override void SaveToFile(string Path) => throw NotInstalled();
        public override void LoadFromFile(string Path) => throw NotInstalled();
        public override global::GarroNo.IHandle SaveToMemory() => throw NotInstalled();
        public override void LoadFromMemory(long HGlobal) => throw NotInstalled();
        public override global::GarroNo.XPSExportModeEnum GetTextExportMode() => throw NotInstalled();
        public override void PutTextExportMode(global::GarroNo.XPSExportModeEnum Value) => throw NotInstalled();
        public override global::GarroNo.PictureExportParams GetPictureExportParams() => throw NotInstalled();
        public override global::GarroNo.PaperSizeParams GetPaperSizeParams() => throw NotInstalled();
        public override global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams() => throw NotInstalled();
        public override void SaveToXML(string Path) => throw NotInstalled();
        public override void LoadFromXML(string Path) => throw NotInstalled();
    }

    public abstract unsafe partial class IAltoExportParams
    {
        protected IAltoExportParams()
        {
        }

        private protected IAltoExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IAsyncProcessingCallback
    {
        private protected IAsyncProcessingCallback(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[5];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnErrorDelegateInstance = _OnErrorDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnProgressDelegateInstance = _OnProgressDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(5 * sizeof(void*));
                for (int i = 0; i < 5; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IAuthorInfo
    {
        protected IAuthorInfo()
        {
        }

        private protected IAuthorInfo(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IAuthorsList
    {
        protected IAuthorsList()
        {
        }

        private protected IAuthorsList(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IAutoAnalysisBlock
    {
        protected IAutoAnalysisBlock()
        {
        }

        private protected IAutoAnalysisBlock(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IBarcodeBlock
    {
        protected IBarcodeBlock()
        {
        }

        private protected IBarcodeBlock(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IBarcodeParams
    {
        protected IBarcodeParams()
        {
        }

        private protected IBarcodeParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IBarcodeSymbol
    {
        protected IBarcodeSymbol()
        {
        }

        private protected IBarcodeSymbol(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IBarcodeText
    {
        protected IBarcodeText()
        {
        }

        private protected IBarcodeText(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IBaseLanguage
    {
        protected IBaseLanguage()
        {
        }

        private protected IBaseLanguage(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IBaseLanguages
    {
        protected IBaseLanguages()
        {
        }

        private protected IBaseLanguages(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IBatchProcessor
    {
        protected IBatchProcessor()
        {
        }

        private protected IBatchProcessor(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IBlock
    {
        protected IBlock()
        {
        }

        private protected IBlock(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IBusinessCard
    {
        protected IBusinessCard()
        {
        }

        private protected IBusinessCard(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IBusinessCardField
    {
        protected IBusinessCardField()
        {
        }

        private protected IBusinessCardField(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IBusinessCardFieldComponent
    {
        protected IBusinessCardFieldComponent()
        {
        }

        private protected IBusinessCardFieldComponent(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IBusinessCards
    {
        protected IBusinessCards()
        {
        }

        private protected IBusinessCards(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IBusinessCardSynthesisParams
    {
        protected IBusinessCardSynthesisParams()
        {
        }

        private protected IBusinessCardSynthesisParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ICategories
    {
        protected ICategories()
        {
        }

        private protected ICategories(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ICategory
    {
        protected ICategory()
        {
        }

        private protected ICategory(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IChange
    {
        protected IChange()
        {
        }

        private protected IChange(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IChangeLocation
    {
        protected IChangeLocation()
        {
        }

        private protected IChangeLocation(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IChangePosition
    {
        protected IChangePosition()
        {
        }

        private protected IChangePosition(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IChanges
    {
        protected IChanges()
        {
        }

        private protected IChanges(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ICharacterRecognitionVariant
    {
        protected ICharacterRecognitionVariant()
        {
        }

        private protected ICharacterRecognitionVariant(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ICharacterRecognitionVariants
    {
        protected ICharacterRecognitionVariants()
        {
        }

        private protected ICharacterRecognitionVariants(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ICharParams
    {
        private protected ICharParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ICheckmarkBlock
    {
        protected ICheckmarkBlock()
        {
        }

        private protected ICheckmarkBlock(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ICheckmarkGroup
    {
        protected ICheckmarkGroup()
        {
        }

        private protected ICheckmarkGroup(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ICheckmarkTrainingData
    {
        protected ICheckmarkTrainingData()
        {
        }

        private protected ICheckmarkTrainingData(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IClassificationEngine
    {
        protected IClassificationEngine()
        {
        }

        private protected IClassificationEngine(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IClassificationObject
    {
        protected IClassificationObject()
        {
        }

        private protected IClassificationObject(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IClassificationObjects
    {
        protected IClassificationObjects()
        {
        }

        private protected IClassificationObjects(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IClassificationResult
    {
        protected IClassificationResult()
        {
        }

        private protected IClassificationResult(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IClassificationResults
    {
        protected IClassificationResults()
        {
        }

        private protected IClassificationResults(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IColorObjectsProhibitingParams
    {
        protected IColorObjectsProhibitingParams()
        {
        }

        private protected IColorObjectsProhibitingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IComparator
    {
        protected IComparator()
        {
        }

        private protected IComparator(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IComparisonParams
    {
        protected IComparisonParams()
        {
        }

        private protected IComparisonParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IComparisonResult
    {
        protected IComparisonResult()
        {
        }

        private protected IComparisonResult(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IConfusionMatrix
    {
        protected IConfusionMatrix()
        {
        }

        private protected IConfusionMatrix(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ICoordinatesConverter
    {
        protected ICoordinatesConverter()
        {
        }

        private protected ICoordinatesConverter(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ICRDocument
    {
        protected ICRDocument()
        {
        }

        private protected ICRDocument(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ICRDocumentEvents
    {
        private protected ICRDocumentEvents(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[6];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnProgressDelegateInstance = _OnProgressDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnWarningDelegateInstance = _OnWarningDelegateHook);
                _Thunks[5] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnPageProcessedDelegateInstance = _OnPageProcessedDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(6 * sizeof(void*));
                for (int i = 0; i < 6; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class ICRPage
    {
        protected ICRPage()
        {
        }

        private protected ICRPage(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ICRPageEvents
    {
        private protected ICRPageEvents(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[7];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnPageProcessedDelegateInstance = _OnPageProcessedDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnRegionProcessedDelegateInstance = _OnRegionProcessedDelegateHook);
                _Thunks[5] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnWarningDelegateInstance = _OnWarningDelegateHook);
                _Thunks[6] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnProgressDelegateInstance = _OnProgressDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(7 * sizeof(void*));
                for (int i = 0; i < 7; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class ICRPages
    {
        protected ICRPages()
        {
        }

        private protected ICRPages(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ICRPagesEvents
    {
        private protected ICRPagesEvents(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[6];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_PageRemovedDelegateInstance = _PageRemovedDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_PageAddedDelegateInstance = _PageAddedDelegateHook);
                _Thunks[5] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_PagesRenumberedDelegateInstance = _PagesRenumberedDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(6 * sizeof(void*));
                for (int i = 0; i < 6; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class ICRRectangle
    {
        protected ICRRectangle()
        {
        }

        private protected ICRRectangle(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ICustomFontSet
    {
        protected ICustomFontSet()
        {
        }

        private protected ICustomFontSet(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IDetectedLanguage
    {
        protected IDetectedLanguage()
        {
        }

        private protected IDetectedLanguage(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IDetectedLanguages
    {
        protected IDetectedLanguages()
        {
        }

        private protected IDetectedLanguages(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IDictionary
    {
        protected IDictionary()
        {
        }

        private protected IDictionary(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IDictionaryDescription
    {
        protected IDictionaryDescription()
        {
        }

        private protected IDictionaryDescription(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IDictionaryDescriptions
    {
        protected IDictionaryDescriptions()
        {
        }

        private protected IDictionaryDescriptions(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IDocumentContentInfo
    {
        protected IDocumentContentInfo()
        {
        }

        private protected IDocumentContentInfo(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IDocumentContentInfoWritingParams
    {
        protected IDocumentContentInfoWritingParams()
        {
        }

        private protected IDocumentContentInfoWritingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IDocumentInformationDictionary
    {
        protected IDocumentInformationDictionary()
        {
        }

        private protected IDocumentInformationDictionary(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IDocumentInformationDictionaryItem
    {
        protected IDocumentInformationDictionaryItem()
        {
        }

        private protected IDocumentInformationDictionaryItem(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IDocumentProcessingParams
    {
        protected IDocumentProcessingParams()
        {
        }

        private protected IDocumentProcessingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IDocumentStructureDetectionParams
    {
        protected IDocumentStructureDetectionParams()
        {
        }

        private protected IDocumentStructureDetectionParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IEBookExportParams
    {
        protected IEBookExportParams()
        {
        }

        private protected IEBookExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IEmptyPageDetectionParams
    {
        protected IEmptyPageDetectionParams()
        {
        }

        private protected IEmptyPageDetectionParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IEngine
    {
        protected IEngine()
        {
        }

        private protected IEngine(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IEngineLoader
    {
        protected IEngineLoader()
        {
        }

        private protected IEngineLoader(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IEnumDictionaryWords
    {
        protected IEnumDictionaryWords()
        {
        }

        private protected IEnumDictionaryWords(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IEnumerable
    {
        protected IEnumerable()
        {
        }

        private protected IEnumerable(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IEnumerator
    {
        protected IEnumerator()
        {
        }

        private protected IEnumerator(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IExportFileWriter
    {
        protected IExportFileWriter()
        {
        }

        private protected IExportFileWriter(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IExternalDictionary
    {
        private protected IExternalDictionary(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[5];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_CheckWordsDelegateInstance = _CheckWordsDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_CheckPrefixDelegateInstance = _CheckPrefixDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(5 * sizeof(void*));
                for (int i = 0; i < 5; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IExternalDictionaryCallback
    {
        private protected IExternalDictionaryCallback(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[4];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ExternalDictionaryResultDelegateInstance = _ExternalDictionaryResultDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(4 * sizeof(void*));
                for (int i = 0; i < 4; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IExternalDictionaryDescription
    {
        protected IExternalDictionaryDescription()
        {
        }

        private protected IExternalDictionaryDescription(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IFileAdapter
    {
        private protected IFileAdapter(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[6];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_GetFileNameDelegateInstance = _GetFileNameDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_GetPasswordDelegateInstance = _GetPasswordDelegateHook);
                _Thunks[5] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_GetPagesToProcessDelegateInstance = _GetPagesToProcessDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(6 * sizeof(void*));
                for (int i = 0; i < 6; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IFileWriter
    {
        private protected IFileWriter(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[5];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_WriteDelegateInstance = _WriteDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_CloseDelegateInstance = _CloseDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(5 * sizeof(void*));
                for (int i = 0; i < 5; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IFontFormattingDetectionParams
    {
        protected IFontFormattingDetectionParams()
        {
        }

        private protected IFontFormattingDetectionParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IFontSet
    {
        protected IFontSet()
        {
        }

        private protected IFontSet(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IFontStyle
    {
        protected IFontStyle()
        {
        }

        private protected IFontStyle(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IFuzzyString
    {
        protected IFuzzyString()
        {
        }

        private protected IFuzzyString(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IFuzzyStrings
    {
        protected IFuzzyStrings()
        {
        }

        private protected IFuzzyStrings(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IHandle
    {
        protected IHandle()
        {
        }

        private protected IHandle(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IHostProcessControl
    {
        protected IHostProcessControl()
        {
        }

        private protected IHostProcessControl(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IHTMLExportParams
    {
        protected IHTMLExportParams()
        {
        }

        private protected IHTMLExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IHyperlink
    {
        protected IHyperlink()
        {
        }

        private protected IHyperlink(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IImage
    {
        protected IImage()
        {
        }

        private protected IImage(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IImageDocument
    {
        protected IImageDocument()
        {
        }

        private protected IImageDocument(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IImageDocumentEvents
    {
        private protected IImageDocumentEvents(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[4];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_TransformationMadeDelegateInstance = _TransformationMadeDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(4 * sizeof(void*));
                for (int i = 0; i < 4; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IImageModification
    {
        protected IImageModification()
        {
        }

        private protected IImageModification(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IImagePasswordCallback
    {
        private protected IImagePasswordCallback(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[4];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_GetPasswordDelegateInstance = _GetPasswordDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(4 * sizeof(void*));
                for (int i = 0; i < 4; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IImageProcessingParams
    {
        protected IImageProcessingParams()
        {
        }

        private protected IImageProcessingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IImageSource
    {
        private protected IImageSource(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[6];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_GetNextImageFileDelegateInstance = _GetNextImageFileDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_IsEmptyDelegateInstance = _IsEmptyDelegateHook);
                _Thunks[5] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_GetNextImageDocumentDelegateInstance = _GetNextImageDocumentDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(6 * sizeof(void*));
                for (int i = 0; i < 6; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IIntsCollection
    {
        protected IIntsCollection()
        {
        }

        private protected IIntsCollection(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IJpegExtendedParams
    {
        protected IJpegExtendedParams()
        {
        }

        private protected IJpegExtendedParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ILanguageDatabase
    {
        protected ILanguageDatabase()
        {
        }

        private protected ILanguageDatabase(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ILayout
    {
        protected ILayout()
        {
        }

        private protected ILayout(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ILayoutBlocks
    {
        protected ILayoutBlocks()
        {
        }

        private protected ILayoutBlocks(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ILicense
    {
        protected ILicense()
        {
        }

        private protected ILicense(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ILicenses
    {
        protected ILicenses()
        {
        }

        private protected ILicenses(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ILicensingConnectionRecoveryCallback
    {
        private protected ILicensingConnectionRecoveryCallback(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[4];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnDisconnectDelegateInstance = _OnDisconnectDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(4 * sizeof(void*));
                for (int i = 0; i < 4; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IList
    {
        protected IList()
        {
        }

        private protected IList(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IListLevel
    {
        private protected IListLevel(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IListParams
    {
        protected IListParams()
        {
        }

        private protected IListParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ImageDocument
    {
        private protected ImageDocument(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ImageProcessingParams
    {
        private protected ImageProcessingParams(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IModel
    {
        protected IModel()
        {
        }

        private protected IModel(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IMrzData
    {
        protected IMrzData()
        {
        }

        private protected IMrzData(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IMrzField
    {
        protected IMrzField()
        {
        }

        private protected IMrzField(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IMrzJsonExportParams
    {
        protected IMrzJsonExportParams()
        {
        }

        private protected IMrzJsonExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IMrzLine
    {
        protected IMrzLine()
        {
        }

        private protected IMrzLine(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IMrzProcessingParams
    {
        protected IMrzProcessingParams()
        {
        }

        private protected IMrzProcessingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IMrzXmlExportParams
    {
        protected IMrzXmlExportParams()
        {
        }

        private protected IMrzXmlExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IMultipageImageWriter
    {
        protected IMultipageImageWriter()
        {
        }

        private protected IMultipageImageWriter(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IMultiProcessingParams
    {
        protected IMultiProcessingParams()
        {
        }

        private protected IMultiProcessingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IObjectsExtractionParams
    {
        protected IObjectsExtractionParams()
        {
        }

        private protected IObjectsExtractionParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IOfficeConversionSettings
    {
        protected IOfficeConversionSettings()
        {
        }

        private protected IOfficeConversionSettings(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IOfficeConverters
    {
        protected IOfficeConverters()
        {
        }

        private protected IOfficeConverters(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IOrientationDetectionParams
    {
        protected IOrientationDetectionParams()
        {
        }

        private protected IOrientationDetectionParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPageAnalysisParams
    {
        protected IPageAnalysisParams()
        {
        }

        private protected IPageAnalysisParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPageMargins
    {
        protected IPageMargins()
        {
        }

        private protected IPageMargins(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPagePreprocessingParams
    {
        protected IPagePreprocessingParams()
        {
        }

        private protected IPagePreprocessingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPageProcessingParams
    {
        protected IPageProcessingParams()
        {
        }

        private protected IPageProcessingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPageSplittingParams
    {
        protected IPageSplittingParams()
        {
        }

        private protected IPageSplittingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPaperSizeParams
    {
        protected IPaperSizeParams()
        {
        }

        private protected IPaperSizeParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IParagraph
    {
        protected IParagraph()
        {
        }

        private protected IParagraph(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IParagraphLine
    {
        protected IParagraphLine()
        {
        }

        private protected IParagraphLine(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IParagraphLines
    {
        protected IParagraphLines()
        {
        }

        private protected IParagraphLines(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IParagraphParams
    {
        protected IParagraphParams()
        {
        }

        private protected IParagraphParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IParagraphs
    {
        protected IParagraphs()
        {
        }

        private protected IParagraphs(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IParagraphStyle
    {
        protected IParagraphStyle()
        {
        }

        private protected IParagraphStyle(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IParallelProcessingCallback
    {
        private protected IParallelProcessingCallback(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[3];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(3 * sizeof(void*));
                for (int i = 0; i < 3; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IPDFAttachment
    {
        protected IPDFAttachment()
        {
        }

        private protected IPDFAttachment(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPDFAttachments
    {
        protected IPDFAttachments()
        {
        }

        private protected IPDFAttachments(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IPDFEncryptionInfo
    {
        protected IPDFEncryptionInfo()
        {
        }

        private protected IPDFEncryptionInfo(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPDFExportFeatures
    {
        protected IPDFExportFeatures()
        {
        }

        private protected IPDFExportFeatures(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPDFExportParams
    {
        protected IPDFExportParams()
        {
        }

        private protected IPDFExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPDFMRCParams
    {
        protected IPDFMRCParams()
        {
        }

        private protected IPDFMRCParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPDFPicture
    {
        protected IPDFPicture()
        {
        }

        private protected IPDFPicture(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPDFPictureCompressionParams
    {
        protected IPDFPictureCompressionParams()
        {
        }

        private protected IPDFPictureCompressionParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPDFPictures
    {
        protected IPDFPictures()
        {
        }

        private protected IPDFPictures(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IPictureChange
    {
        protected IPictureChange()
        {
        }

        private protected IPictureChange(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPictureExportParams
    {
        protected IPictureExportParams()
        {
        }

        private protected IPictureExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPictureResolutionParams
    {
        protected IPictureResolutionParams()
        {
        }

        private protected IPictureResolutionParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPlainText
    {
        protected IPlainText()
        {
        }

        private protected IPlainText(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPngExtendedParams
    {
        protected IPngExtendedParams()
        {
        }

        private protected IPngExtendedParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPnmExtendedParams
    {
        protected IPnmExtendedParams()
        {
        }

        private protected IPnmExtendedParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPoint
    {
        protected IPoint()
        {
        }

        private protected IPoint(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPPTExportParams
    {
        protected IPPTExportParams()
        {
        }

        private protected IPPTExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPredefinedLanguage
    {
        protected IPredefinedLanguage()
        {
        }

        private protected IPredefinedLanguage(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IPredefinedLanguages
    {
        protected IPredefinedLanguages()
        {
        }

        private protected IPredefinedLanguages(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IPrepareImageMode
    {
        protected IPrepareImageMode()
        {
        }

        private protected IPrepareImageMode(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IProcessingEvents
    {
        protected IProcessingEvents()
        {
        }

        private protected IProcessingEvents(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IRasterPictureBlock
    {
        protected IRasterPictureBlock()
        {
        }

        private protected IRasterPictureBlock(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IReadStream
    {
        private protected IReadStream(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[5];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReadDelegateInstance = _ReadDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_CloseDelegateInstance = _CloseDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(5 * sizeof(void*));
                for (int i = 0; i < 5; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IRecognizerParams
    {
        protected IRecognizerParams()
        {
        }

        private protected IRecognizerParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IRegExpDictionaryDescription
    {
        protected IRegExpDictionaryDescription()
        {
        }

        private protected IRegExpDictionaryDescription(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IRegion
    {
        protected IRegion()
        {
        }

        private protected IRegion(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IRegionsCollection
    {
        protected IRegionsCollection()
        {
        }

        private protected IRegionsCollection(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IRTFExportParams
    {
        protected IRTFExportParams()
        {
        }

        private protected IRTFExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IScanCallback
    {
        private protected IScanCallback(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }


        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[6];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnImageScannedDelegateInstance = _OnImageScannedDelegateHook);
                _Thunks[4] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnErrorDelegateInstance = _OnErrorDelegateHook);
                _Thunks[5] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_OnScanCompleteDelegateInstance = _OnScanCompleteDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(6 * sizeof(void*));
                for (int i = 0; i < 6; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IScanManager
    {
        protected IScanManager()
        {
        }

        private protected IScanManager(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IScanSource
    {
        protected IScanSource()
        {
        }

        private protected IScanSource(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IScanSourceCapabilities
    {
        protected IScanSourceCapabilities()
        {
        }

        private protected IScanSourceCapabilities(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IScanSources
    {
        protected IScanSources()
        {
        }

        private protected IScanSources(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IScanSourceSettings
    {
        protected IScanSourceSettings()
        {
        }

        private protected IScanSourceSettings(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ISeparatorBlock
    {
        protected ISeparatorBlock()
        {
        }

        private protected ISeparatorBlock(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ISeparatorGroup
    {
        protected ISeparatorGroup()
        {
        }

        private protected ISeparatorGroup(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ISortingBlocksParams
    {
        protected ISortingBlocksParams()
        {
        }

        private protected ISortingBlocksParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ISplitRegion
    {
        protected ISplitRegion()
        {
        }

        private protected ISplitRegion(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ISplitRegions
    {
        protected ISplitRegions()
        {
        }

        private protected ISplitRegions(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IStandardDictionaryDescription
    {
        protected IStandardDictionaryDescription()
        {
        }

        private protected IStandardDictionaryDescription(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IStringsCollection
    {
        protected IStringsCollection()
        {
        }

        private protected IStringsCollection(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ISynthesisParamsForDocument
    {
        protected ISynthesisParamsForDocument()
        {
        }

        private protected ISynthesisParamsForDocument(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ISynthesisParamsForPage
    {
        protected ISynthesisParamsForPage()
        {
        }

        private protected ISynthesisParamsForPage(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ISystemFontSet
    {
        protected ISystemFontSet()
        {
        }

        private protected ISystemFontSet(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITableAnalysisParams
    {
        protected ITableAnalysisParams()
        {
        }

        private protected ITableAnalysisParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITableBlock
    {
        protected ITableBlock()
        {
        }

        private protected ITableBlock(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

        private static readonly global::System.Threading.SemaphoreSlim __MarshalSemaphore = new global::System.Threading.SemaphoreSlim(1, 1);

    }

    public abstract unsafe partial class ITableCell
    {
        protected ITableCell()
        {
        }

        private protected ITableCell(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

        private static readonly global::System.Threading.SemaphoreSlim __MarshalSemaphore = new global::System.Threading.SemaphoreSlim(1, 1);

    }

    public abstract unsafe partial class ITableCells
    {
        protected ITableCells()
        {
        }

        private protected ITableCells(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

        private static readonly global::System.Threading.SemaphoreSlim __MarshalSemaphore = new global::System.Threading.SemaphoreSlim(1, 1);

    }

    public abstract unsafe partial class ITableSeparator
    {
        protected ITableSeparator()
        {
        }

        private protected ITableSeparator(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITableSeparators
    {
        protected ITableSeparators()
        {
        }

        private protected ITableSeparators(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

        private static readonly global::System.Threading.SemaphoreSlim __MarshalSemaphore = new global::System.Threading.SemaphoreSlim(1, 1);

    }

    public abstract unsafe partial class ITabPosition
    {
        protected ITabPosition()
        {
        }

        private protected ITabPosition(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITabPositions
    {
        protected ITabPositions()
        {
        }

        private protected ITabPositions(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IText
    {
        protected IText()
        {
        }

        private protected IText(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITextBlock
    {
        protected ITextBlock()
        {
        }

        private protected ITextBlock(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ITextBlockAnalysisParams
    {
        protected ITextBlockAnalysisParams()
        {
        }

        private protected ITextBlockAnalysisParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITextChange
    {
        protected ITextChange()
        {
        }

        private protected ITextChange(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITextExportParams
    {
        protected ITextExportParams()
        {
        }

        private protected ITextExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITextLanguage
    {
        protected ITextLanguage()
        {
        }

        private protected ITextLanguage(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITextLayerInjectionParams
    {
        protected ITextLayerInjectionParams()
        {
        }

        private protected ITextLayerInjectionParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITextOrientation
    {
        protected ITextOrientation()
        {
        }

        private protected ITextOrientation(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITiffExtendedParams
    {
        protected ITiffExtendedParams()
        {
        }

        private protected ITiffExtendedParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITrainer
    {
        protected ITrainer()
        {
        }

        private protected ITrainer(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITrainingData
    {
        protected ITrainingData()
        {
        }

        private protected ITrainingData(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITrainingImage
    {
        protected ITrainingImage()
        {
        }

        private protected ITrainingImage(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITrainingImagesCollection
    {
        protected ITrainingImagesCollection()
        {
        }

        private protected ITrainingImagesCollection(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class ITrainingParams
    {
        protected ITrainingParams()
        {
        }

        private protected ITrainingParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITrainingResult
    {
        protected ITrainingResult()
        {
        }

        private protected ITrainingResult(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class ITrainingResults
    {
        protected ITrainingResults()
        {
        }

        private protected ITrainingResults(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IUserDictionaryDescription
    {
        protected IUserDictionaryDescription()
        {
        }

        private protected IUserDictionaryDescription(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IValidationParams
    {
        protected IValidationParams()
        {
        }

        private protected IValidationParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IValidationResult
    {
        protected IValidationResult()
        {
        }

        private protected IValidationResult(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IVectorPictureBlock
    {
        protected IVectorPictureBlock()
        {
        }

        private protected IVectorPictureBlock(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IWord
    {
        protected IWord()
        {
        }

        private protected IWord(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IWordRecognitionVariant
    {
        protected IWordRecognitionVariant()
        {
        }

        private protected IWordRecognitionVariant(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IWordRecognitionVariants
    {
        protected IWordRecognitionVariants()
        {
        }

        private protected IWordRecognitionVariants(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IWords
    {
        protected IWords()
        {
        }

        private protected IWords(void* native, bool skipVTables = false) : base(native, skipVTables)
        {
        }

    }

    public abstract unsafe partial class IWriteStream
    {

        /// <summary>
        /// Points the native object at a vtable of this class's hooks (IUnknown's slots first, then the
        /// interface's methods in declaration order), so the engine can call the managed implementation.
        /// </summary>
        internal void SetupVTables(bool destructorOnly = false)
        {
            if (__OriginalVTables != null)
                return;
            __OriginalVTables = new void*[] { *(void**)__Instance };
            if (destructorOnly)
                return;
            if (_Thunks == null)
            {
                _Thunks = new void*[4];
                _Thunks[0] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_QueryInterfaceDelegateInstance = _QueryInterfaceDelegateHook);
                _Thunks[1] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_AddRefDelegateInstance = _AddRefDelegateHook);
                _Thunks[2] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_ReleaseDelegateInstance = _ReleaseDelegateHook);
                _Thunks[3] = (void*)global::System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_WriteDelegateInstance = _WriteDelegateHook);
            }
            if (__ManagedVTables == null)
            {
                var vtable = (void**)global::System.Runtime.InteropServices.Marshal.AllocHGlobal(4 * sizeof(void*));
                for (int i = 0; i < 4; i++)
                    vtable[i] = _Thunks[i];
                __ManagedVTables = new void*[] { vtable };
            }
            *(void**)__Instance = __ManagedVTables[0];
        }

    }

    public abstract unsafe partial class IXLExportParams
    {
        protected IXLExportParams()
        {
        }

        private protected IXLExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IXMLExportParams
    {
        protected IXMLExportParams()
        {
        }

        private protected IXMLExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

    public abstract unsafe partial class IXPSExportParams
    {
        protected IXPSExportParams()
        {
        }

        private protected IXPSExportParams(void* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new global::System.IntPtr(native);
        }

        public virtual void Dispose(bool disposing)
        {
            if (__Instance == global::System.IntPtr.Zero)
                return;
            NativeToManagedMap.TryRemove(__Instance, out _);
            __Instance = global::System.IntPtr.Zero;
        }

    }

}
