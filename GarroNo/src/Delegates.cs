// Native method signatures of the engine's COM-style interfaces, one delegate per signature;
// each name spells its return type and parameters (Ptr = pointer, charPtr = string, bytes = SAFEARRAY).
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo.Delegates
{
    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr(global::System.IntPtr arg0);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_AltoVersionEnum(global::System.IntPtr arg0, global::GarroNo.AltoVersionEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_AltoVersionEnumPtr(global::System.IntPtr arg0, global::GarroNo.AltoVersionEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_AveragingMethodEnum(global::System.IntPtr arg0, global::GarroNo.AveragingMethodEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_AveragingMethodEnumPtr(global::System.IntPtr arg0, global::GarroNo.AveragingMethodEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BackgroundColorModeEnum(global::System.IntPtr arg0, global::GarroNo.BackgroundColorModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BackgroundColorModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.BackgroundColorModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BarcodeSupplementTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.BarcodeSupplementTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BarcodeTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.BarcodeTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BaseLanguageLetterSetEnum_charPtr(global::System.IntPtr arg0, global::GarroNo.BaseLanguageLetterSetEnum arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BaseLanguageLetterSetEnum_charPtrPtr(global::System.IntPtr arg0, global::GarroNo.BaseLanguageLetterSetEnum arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] ref string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BitmapBitsFormatEnum_int_int_int_int_int_long_IntPtr_IntPtr(global::System.IntPtr arg0, global::GarroNo.BitmapBitsFormatEnum arg1, int arg2, int arg3, int arg4, int arg5, int arg6, long arg7, global::System.IntPtr arg8, global::System.IntPtr arg9);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BitmapBitsFormatEnum_int_int_int_int_int_long_charPtr_IntPtr(global::System.IntPtr arg0, global::GarroNo.BitmapBitsFormatEnum arg1, int arg2, int arg3, int arg4, int arg5, int arg6, long arg7, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg8, global::System.IntPtr arg9);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BlockLayerTypeEnum(global::System.IntPtr arg0, global::GarroNo.BlockLayerTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BlockLayerTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.BlockLayerTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BlockRoleEnum(global::System.IntPtr arg0, global::GarroNo.BlockRoleEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BlockRoleEnumPtr(global::System.IntPtr arg0, global::GarroNo.BlockRoleEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BlockTypeEnum(global::System.IntPtr arg0, global::GarroNo.BlockTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BlockTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.BlockTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BlockTypeEnum_IntPtr_int_IntPtr(global::System.IntPtr arg0, global::GarroNo.BlockTypeEnum arg1, global::System.IntPtr arg2, int arg3, global::System.IntPtr arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BusinessCardFieldComponentTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.BusinessCardFieldComponentTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BusinessCardFieldComponentTypeEnum_IntPtr(global::System.IntPtr arg0, global::GarroNo.BusinessCardFieldComponentTypeEnum arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BusinessCardFieldTypeEnum(global::System.IntPtr arg0, global::GarroNo.BusinessCardFieldTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BusinessCardFieldTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.BusinessCardFieldTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BusinessCardFieldTypeEnum_intPtr(global::System.IntPtr arg0, global::GarroNo.BusinessCardFieldTypeEnum arg1, int* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_BusinessCardFieldTypeEnum_int_IntPtr(global::System.IntPtr arg0, global::GarroNo.BusinessCardFieldTypeEnum arg1, int arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_CaseRecognitionModeEnum(global::System.IntPtr arg0, global::GarroNo.CaseRecognitionModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_CaseRecognitionModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.CaseRecognitionModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_CheckingTextModeEnum_IntPtr_shortPtr(global::System.IntPtr arg0, global::GarroNo.CheckingTextModeEnum arg1, global::System.IntPtr arg2, short* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_CheckmarkCheckStateEnum(global::System.IntPtr arg0, global::GarroNo.CheckmarkCheckStateEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_CheckmarkCheckStateEnumPtr(global::System.IntPtr arg0, global::GarroNo.CheckmarkCheckStateEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_CheckmarkTypeEnum(global::System.IntPtr arg0, global::GarroNo.CheckmarkTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_CheckmarkTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.CheckmarkTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ClassifierTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ClassifierTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_CodePageEnum(global::System.IntPtr arg0, global::GarroNo.CodePageEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_CodePageEnumPtr(global::System.IntPtr arg0, global::GarroNo.CodePageEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_DictionaryTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.DictionaryTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_DictionaryTypeEnum_IntPtr(global::System.IntPtr arg0, global::GarroNo.DictionaryTypeEnum arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_DitheringMethodEnum(global::System.IntPtr arg0, global::GarroNo.DitheringMethodEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_DocumentChangeTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.DocumentChangeTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_FieldMarkingTypeEnum(global::System.IntPtr arg0, global::GarroNo.FieldMarkingTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_FieldMarkingTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.FieldMarkingTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_FontEmbeddingModeEnum(global::System.IntPtr arg0, global::GarroNo.FontEmbeddingModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_FontEmbeddingModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.FontEmbeddingModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_FontFormattingModeEnum(global::System.IntPtr arg0, global::GarroNo.FontFormattingModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_FontFormattingModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.FontFormattingModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_FontTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.FontTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_GapMeasurementUnitEnum(global::System.IntPtr arg0, global::GarroNo.GapMeasurementUnitEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_GapMeasurementUnitEnumPtr(global::System.IntPtr arg0, global::GarroNo.GapMeasurementUnitEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_GarroNoModuleEnum(global::System.IntPtr arg0, global::GarroNo.GarroNoModuleEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_HTMLDocumentSplittingModeEnum(global::System.IntPtr arg0, global::GarroNo.HTMLDocumentSplittingModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_HTMLDocumentSplittingModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.HTMLDocumentSplittingModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_HTMLFormatModeEnum(global::System.IntPtr arg0, global::GarroNo.HTMLFormatModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_HTMLFormatModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.HTMLFormatModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_HTMLSynthesisModeEnum(global::System.IntPtr arg0, global::GarroNo.HTMLSynthesisModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_HTMLSynthesisModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.HTMLSynthesisModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_HyperlinkSchemeEnum(global::System.IntPtr arg0, global::GarroNo.HyperlinkSchemeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_HyperlinkSchemeEnumPtr(global::System.IntPtr arg0, global::GarroNo.HyperlinkSchemeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ImageColorTypeEnum(global::System.IntPtr arg0, global::GarroNo.ImageColorTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ImageColorTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ImageColorTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ImageFileFormatEnumPtr(global::System.IntPtr arg0, global::GarroNo.ImageFileFormatEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ImageTypeEnum_GarroNo_ImageTypeEnum_intPtr_intPtr(global::System.IntPtr arg0, global::GarroNo.ImageTypeEnum arg1, global::GarroNo.ImageTypeEnum arg2, int* arg3, int* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_LanguageCategoryEnumPtr(global::System.IntPtr arg0, global::GarroNo.LanguageCategoryEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_LanguageIdEnum(global::System.IntPtr arg0, global::GarroNo.LanguageIdEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_LanguageIdEnumPtr(global::System.IntPtr arg0, global::GarroNo.LanguageIdEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_LanguageIdEnum_IntPtr(global::System.IntPtr arg0, global::GarroNo.LanguageIdEnum arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_LanguageIdEnum_intPtr(global::System.IntPtr arg0, global::GarroNo.LanguageIdEnum arg1, int* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_LicenseCounterTypeEnum_GarroNo_VolumeRefreshingPeriodEnumPtr(global::System.IntPtr arg0, global::GarroNo.LicenseCounterTypeEnum arg1, global::GarroNo.VolumeRefreshingPeriodEnum* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_LicenseCounterTypeEnum_intPtr(global::System.IntPtr arg0, global::GarroNo.LicenseCounterTypeEnum arg1, int* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_LicenseCounterTypeEnum_intPtr_intPtr_intPtr(global::System.IntPtr arg0, global::GarroNo.LicenseCounterTypeEnum arg1, int* arg2, int* arg3, int* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MessagesLanguageEnum(global::System.IntPtr arg0, global::GarroNo.MessagesLanguageEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MessagesLanguageEnumPtr(global::System.IntPtr arg0, global::GarroNo.MessagesLanguageEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ModificationTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ModificationTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MonospaceDetectionModeEnum(global::System.IntPtr arg0, global::GarroNo.MonospaceDetectionModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MonospaceDetectionModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.MonospaceDetectionModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MrzFieldTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.MrzFieldTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MrzFieldTypeEnum_IntPtr(global::System.IntPtr arg0, global::GarroNo.MrzFieldTypeEnum arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MrzFormatEnum(global::System.IntPtr arg0, global::GarroNo.MrzFormatEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MrzFormatEnumPtr(global::System.IntPtr arg0, global::GarroNo.MrzFormatEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MultiProcessingModeEnum(global::System.IntPtr arg0, global::GarroNo.MultiProcessingModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_MultiProcessingModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.MultiProcessingModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_NoiseModelEnum_short(global::System.IntPtr arg0, global::GarroNo.NoiseModelEnum arg1, short arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_NumberingStyleEnum(global::System.IntPtr arg0, global::GarroNo.NumberingStyleEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_NumberingStyleEnumPtr(global::System.IntPtr arg0, global::GarroNo.NumberingStyleEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_OfficeConverterTypeEnum(global::System.IntPtr arg0, global::GarroNo.OfficeConverterTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_OfficeConverterTypeEnum_int(global::System.IntPtr arg0, global::GarroNo.OfficeConverterTypeEnum arg1, int arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_OfficeConverterTypeEnum_intPtr(global::System.IntPtr arg0, global::GarroNo.OfficeConverterTypeEnum arg1, int* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_OrientationDetectionModeEnum(global::System.IntPtr arg0, global::GarroNo.OrientationDetectionModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_OrientationDetectionModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.OrientationDetectionModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFAComplianceModeEnum(global::System.IntPtr arg0, global::GarroNo.PDFAComplianceModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFAComplianceModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.PDFAComplianceModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFAttachmentBindingEnumPtr(global::System.IntPtr arg0, global::GarroNo.PDFAttachmentBindingEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFEncryptionAlgorithmEnum(global::System.IntPtr arg0, global::GarroNo.PDFEncryptionAlgorithmEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFEncryptionAlgorithmEnumPtr(global::System.IntPtr arg0, global::GarroNo.PDFEncryptionAlgorithmEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFExportModeEnum(global::System.IntPtr arg0, global::GarroNo.PDFExportModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFExportModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.PDFExportModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFExportScenarioEnum(global::System.IntPtr arg0, global::GarroNo.PDFExportScenarioEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFExportScenarioEnumPtr(global::System.IntPtr arg0, global::GarroNo.PDFExportScenarioEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFKeyLengthEnum(global::System.IntPtr arg0, global::GarroNo.PDFKeyLengthEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFKeyLengthEnumPtr(global::System.IntPtr arg0, global::GarroNo.PDFKeyLengthEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFMRCModeEnum(global::System.IntPtr arg0, global::GarroNo.PDFMRCModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFMRCModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.PDFMRCModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFResolutionTypeEnum(global::System.IntPtr arg0, global::GarroNo.PDFResolutionTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFResolutionTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.PDFResolutionTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFVersionEnum(global::System.IntPtr arg0, global::GarroNo.PDFVersionEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PDFVersionEnumPtr(global::System.IntPtr arg0, global::GarroNo.PDFVersionEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PageFlushingPolicyEnum(global::System.IntPtr arg0, global::GarroNo.PageFlushingPolicyEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PageFlushingPolicyEnumPtr(global::System.IntPtr arg0, global::GarroNo.PageFlushingPolicyEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PageOrientationEnum(global::System.IntPtr arg0, global::GarroNo.PageOrientationEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PageOrientationEnumPtr(global::System.IntPtr arg0, global::GarroNo.PageOrientationEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PageSplitTypeEnum(global::System.IntPtr arg0, global::GarroNo.PageSplitTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PageSplitTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.PageSplitTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PaperSizeDetectionModeEnum(global::System.IntPtr arg0, global::GarroNo.PaperSizeDetectionModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PaperSizeDetectionModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.PaperSizeDetectionModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PaperSizeModeEnum(global::System.IntPtr arg0, global::GarroNo.PaperSizeModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PaperSizeModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.PaperSizeModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ParagraphAlignmentEnum(global::System.IntPtr arg0, global::GarroNo.ParagraphAlignmentEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ParagraphAlignmentEnumPtr(global::System.IntPtr arg0, global::GarroNo.ParagraphAlignmentEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ParagraphExtractionModeEnum(global::System.IntPtr arg0, global::GarroNo.ParagraphExtractionModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ParagraphExtractionModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ParagraphExtractionModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ParagraphRoleEnumPtr(global::System.IntPtr arg0, global::GarroNo.ParagraphRoleEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ParagraphTabAlignmentEnumPtr(global::System.IntPtr arg0, global::GarroNo.ParagraphTabAlignmentEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ParagraphTabAlignmentEnum_GarroNo_TabLeaderTypeEnum_int_IntPtr(global::System.IntPtr arg0, global::GarroNo.ParagraphTabAlignmentEnum arg1, global::GarroNo.TabLeaderTypeEnum arg2, int arg3, global::System.IntPtr arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PhotoProcessingModeEnum(global::System.IntPtr arg0, global::GarroNo.PhotoProcessingModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PhotoProcessingModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.PhotoProcessingModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PictureColorityModeEnum(global::System.IntPtr arg0, global::GarroNo.PictureColorityModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_PictureColorityModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.PictureColorityModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_RTFPageSynthesisModeEnum(global::System.IntPtr arg0, global::GarroNo.RTFPageSynthesisModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_RTFPageSynthesisModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.RTFPageSynthesisModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ReadingTypeEnum(global::System.IntPtr arg0, global::GarroNo.ReadingTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ReadingTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ReadingTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_RecognitionModeEnum(global::System.IntPtr arg0, global::GarroNo.RecognitionModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_RecognitionModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.RecognitionModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_RotationTypeEnum(global::System.IntPtr arg0, global::GarroNo.RotationTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_RotationTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.RotationTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_RotationTypeEnum_short_short(global::System.IntPtr arg0, global::GarroNo.RotationTypeEnum arg1, short arg2, short arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanBrightnessControlEnum(global::System.IntPtr arg0, global::GarroNo.ScanBrightnessControlEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanBrightnessControlEnumPtr(global::System.IntPtr arg0, global::GarroNo.ScanBrightnessControlEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanColorModeEnum(global::System.IntPtr arg0, global::GarroNo.ScanColorModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanColorModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ScanColorModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanColorModeEnum_intPtr(global::System.IntPtr arg0, global::GarroNo.ScanColorModeEnum arg1, int* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanCompressionTypeEnum(global::System.IntPtr arg0, global::GarroNo.ScanCompressionTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanCompressionTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ScanCompressionTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanPaperFeedModeEnum(global::System.IntPtr arg0, global::GarroNo.ScanPaperFeedModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanPaperFeedModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ScanPaperFeedModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanPaperSizeEnum(global::System.IntPtr arg0, global::GarroNo.ScanPaperSizeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanPaperSizeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ScanPaperSizeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanPauseModeEnum(global::System.IntPtr arg0, global::GarroNo.ScanPauseModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanPauseModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ScanPauseModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanRotationAngleEnum(global::System.IntPtr arg0, global::GarroNo.ScanRotationAngleEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanRotationAngleEnumPtr(global::System.IntPtr arg0, global::GarroNo.ScanRotationAngleEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanSourceApiTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.ScanSourceApiTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanSourceStatusEnumPtr(global::System.IntPtr arg0, global::GarroNo.ScanSourceStatusEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanSourceUITypeEnum_GarroNo_ScanSourceApiTypeEnum_IntPtr(global::System.IntPtr arg0, global::GarroNo.ScanSourceUITypeEnum arg1, global::GarroNo.ScanSourceApiTypeEnum arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanSourceUITypeEnum_charPtr_IntPtr(global::System.IntPtr arg0, global::GarroNo.ScanSourceUITypeEnum arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ScanSourceUITypeEnum_charPtr_IntPtr_IntPtr(global::System.IntPtr arg0, global::GarroNo.ScanSourceUITypeEnum arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, global::System.IntPtr arg3, global::System.IntPtr arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_SeparatorTypeEnum(global::System.IntPtr arg0, global::GarroNo.SeparatorTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_SeparatorTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.SeparatorTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_SkewCorrectionModeEnum(global::System.IntPtr arg0, global::GarroNo.SkewCorrectionModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_SkewCorrectionModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.SkewCorrectionModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_SourceContentReuseModeEnum(global::System.IntPtr arg0, global::GarroNo.SourceContentReuseModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_SourceContentReuseModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.SourceContentReuseModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TXTExportFormatEnum(global::System.IntPtr arg0, global::GarroNo.TXTExportFormatEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TXTExportFormatEnumPtr(global::System.IntPtr arg0, global::GarroNo.TXTExportFormatEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TabLeaderTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.TabLeaderTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextAndBackgroundColorModeEnum(global::System.IntPtr arg0, global::GarroNo.TextAndBackgroundColorModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextAndBackgroundColorModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.TextAndBackgroundColorModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextCategoryEnum(global::System.IntPtr arg0, global::GarroNo.TextCategoryEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextCategoryEnumPtr(global::System.IntPtr arg0, global::GarroNo.TextCategoryEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextEncodingTypeEnum(global::System.IntPtr arg0, global::GarroNo.TextEncodingTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextEncodingTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.TextEncodingTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextLanguageLetterSetEnum_charPtr(global::System.IntPtr arg0, global::GarroNo.TextLanguageLetterSetEnum arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextLanguageLetterSetEnum_charPtrPtr(global::System.IntPtr arg0, global::GarroNo.TextLanguageLetterSetEnum arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] ref string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextLayoutRetentionModeEnum(global::System.IntPtr arg0, global::GarroNo.TextLayoutRetentionModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TextLayoutRetentionModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.TextLayoutRetentionModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum(global::System.IntPtr arg0, global::GarroNo.ThreeStatePropertyValueEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr(global::System.IntPtr arg0, global::GarroNo.ThreeStatePropertyValueEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TimeZoneTypeEnum(global::System.IntPtr arg0, global::GarroNo.TimeZoneTypeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TimeZoneTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.TimeZoneTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TrainingModeEnum(global::System.IntPtr arg0, global::GarroNo.TrainingModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_TrainingModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.TrainingModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_WordModelTypeEnumPtr(global::System.IntPtr arg0, global::GarroNo.WordModelTypeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_WriteDateEnum(global::System.IntPtr arg0, global::GarroNo.WriteDateEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_WriteDateEnumPtr(global::System.IntPtr arg0, global::GarroNo.WriteDateEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_WritingStyleEnum(global::System.IntPtr arg0, global::GarroNo.WritingStyleEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_WritingStyleEnumPtr(global::System.IntPtr arg0, global::GarroNo.WritingStyleEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XLFileFormatEnum(global::System.IntPtr arg0, global::GarroNo.XLFileFormatEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XLFileFormatEnumPtr(global::System.IntPtr arg0, global::GarroNo.XLFileFormatEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XLSXLayoutRetentionModeEnum(global::System.IntPtr arg0, global::GarroNo.XLSXLayoutRetentionModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XLSXLayoutRetentionModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.XLSXLayoutRetentionModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XLSXPaperSizeEnum(global::System.IntPtr arg0, global::GarroNo.XLSXPaperSizeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XLSXPaperSizeEnumPtr(global::System.IntPtr arg0, global::GarroNo.XLSXPaperSizeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XMLCharAttributesEnum(global::System.IntPtr arg0, global::GarroNo.XMLCharAttributesEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XMLCharAttributesEnumPtr(global::System.IntPtr arg0, global::GarroNo.XMLCharAttributesEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XPSExportModeEnum(global::System.IntPtr arg0, global::GarroNo.XPSExportModeEnum arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_GarroNo_XPSExportModeEnumPtr(global::System.IntPtr arg0, global::GarroNo.XPSExportModeEnum* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_Guid_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.LPStruct)] global::System.Guid arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr(global::System.IntPtr arg0, global::System.IntPtr arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_GarroNo_ObjectsColorEnum_GarroNo_ObjectsTypeEnum(global::System.IntPtr arg0, global::System.IntPtr arg1, global::GarroNo.ObjectsColorEnum arg2, global::GarroNo.ObjectsTypeEnum arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_GarroNo_PageProcessingStageEnum(global::System.IntPtr arg0, global::System.IntPtr arg1, global::GarroNo.PageProcessingStageEnum arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr_GarroNo_PageSplitDirectionEnumPtr_intPtr_intPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2, global::GarroNo.PageSplitDirectionEnum* arg3, int* arg4, int* arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr_GarroNo_QueuePushingModeEnum(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2, global::GarroNo.QueuePushingModeEnum arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr_IntPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2, global::System.IntPtr arg3, global::System.IntPtr arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2, global::System.IntPtr arg3, global::System.IntPtr arg4, global::System.IntPtr arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr_charPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2, global::System.IntPtr arg3, global::System.IntPtr arg4, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr_IntPtr_shortPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2, global::System.IntPtr arg3, short* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr_int(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2, int arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_IntPtr_shortPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, global::System.IntPtr arg2, short* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_charPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_charPtr_int(global::System.IntPtr arg0, global::System.IntPtr arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, int arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_charPtr_shortPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, short* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_int(global::System.IntPtr arg0, global::System.IntPtr arg1, int arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_intPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, int* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_int_GarroNo_PageProcessingStageEnum(global::System.IntPtr arg0, global::System.IntPtr arg1, int arg2, global::GarroNo.PageProcessingStageEnum arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_int_IntPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, int arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_int_IntPtr_shortPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, int arg2, global::System.IntPtr arg3, short* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_int_charPtr_shortPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, int arg2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg3, short* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_int_int(global::System.IntPtr arg0, global::System.IntPtr arg1, int arg2, int arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_int_int_intPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, int arg2, int arg3, int* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_int_shortPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, int arg2, short* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_short(global::System.IntPtr arg0, global::System.IntPtr arg1, short arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_IntPtr_shortPtr(global::System.IntPtr arg0, global::System.IntPtr arg1, short* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_bytes(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.SafeArrayMarshaler))] byte[] arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_bytesPtr_int_intPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.SafeArrayMarshaler))] ref byte[] arg1, int arg2, int* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtrPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] ref string arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_GarroNo_FontTypeEnum(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::GarroNo.FontTypeEnum arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_GarroNo_GarroNoVersionEnum(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::GarroNo.GarroNoVersionEnum arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_GarroNo_LanguageIdEnum_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::GarroNo.LanguageIdEnum arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_GarroNo_MrzExportFormatEnum(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::GarroNo.MrzExportFormatEnum arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_GarroNo_TextEncodingTypeEnum_GarroNo_CodePageEnum(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::GarroNo.TextEncodingTypeEnum arg2, global::GarroNo.CodePageEnum arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_GarroNo_TimeoutHandlingModeEnumPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::GarroNo.TimeoutHandlingModeEnum* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_IntPtr_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::System.IntPtr arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_IntPtr_IntPtr_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::System.IntPtr arg2, global::System.IntPtr arg3, global::System.IntPtr arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_IntPtr_charPtr_int_GarroNo_TextTypeEnum(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::System.IntPtr arg2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg3, int arg4, global::GarroNo.TextTypeEnum arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_IntPtr_intPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::System.IntPtr arg2, int* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_IntPtr_shortPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, global::System.IntPtr arg2, short* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_charPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_charPtrPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] ref string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_charPtr_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_charPtr_IntPtr_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, global::System.IntPtr arg3, global::System.IntPtr arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_charPtr_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, global::System.IntPtr arg3, global::System.IntPtr arg4, global::System.IntPtr arg5, global::System.IntPtr arg6, global::System.IntPtr arg7, global::System.IntPtr arg8);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_charPtr_charPtr_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg3, global::System.IntPtr arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_charPtr_charPtr_charPtr_charPtr_short_IntPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg3, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg4, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg5, short arg6, global::System.IntPtr arg7);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_charPtr_shortPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, short* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_int(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, int arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_intPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, int* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_intPtr_intPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, int* arg2, int* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_int_charPtr_shortPtr(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, int arg2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg3, short* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_int_int(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, int arg2, int arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_charPtr_short(global::System.IntPtr arg0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg1, short arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_double(global::System.IntPtr arg0, double arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_doublePtr(global::System.IntPtr arg0, double* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int(global::System.IntPtr arg0, int arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_intPtr(global::System.IntPtr arg0, int* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_intPtr_charPtrPtr(global::System.IntPtr arg0, int* arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] ref string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_intPtr_intPtr_intPtr_shortPtr(global::System.IntPtr arg0, int* arg1, int* arg2, int* arg3, short* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_GarroNo_LanguageIdEnumPtr(global::System.IntPtr arg0, int arg1, global::GarroNo.LanguageIdEnum* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_GarroNo_OfficeConverterTypeEnum(global::System.IntPtr arg0, int arg1, global::GarroNo.OfficeConverterTypeEnum arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_GarroNo_OfficeConverterTypeEnumPtr(global::System.IntPtr arg0, int arg1, global::GarroNo.OfficeConverterTypeEnum* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_GarroNo_PageProcessingStageEnum(global::System.IntPtr arg0, int arg1, global::GarroNo.PageProcessingStageEnum arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_GarroNo_TableSeparatorTypeEnum(global::System.IntPtr arg0, int arg1, global::GarroNo.TableSeparatorTypeEnum arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_GarroNo_TableSeparatorTypeEnumPtr(global::System.IntPtr arg0, int arg1, global::GarroNo.TableSeparatorTypeEnum* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_GarroNo_TableSeparatorTypeEnum_int(global::System.IntPtr arg0, int arg1, global::GarroNo.TableSeparatorTypeEnum arg2, int arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_IntPtr(global::System.IntPtr arg0, int arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_IntPtr_IntPtr(global::System.IntPtr arg0, int arg1, global::System.IntPtr arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_IntPtr_IntPtr_IntPtr(global::System.IntPtr arg0, int arg1, global::System.IntPtr arg2, global::System.IntPtr arg3, global::System.IntPtr arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_charPtr(global::System.IntPtr arg0, int arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_charPtrPtr(global::System.IntPtr arg0, int arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] ref string arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_charPtr_IntPtr(global::System.IntPtr arg0, int arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_charPtr_shortPtr(global::System.IntPtr arg0, int arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, short* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_double(global::System.IntPtr arg0, int arg1, double arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int(global::System.IntPtr arg0, int arg1, int arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_intPtr(global::System.IntPtr arg0, int arg1, int* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_intPtr_intPtr(global::System.IntPtr arg0, int arg1, int* arg2, int* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_IntPtr(global::System.IntPtr arg0, int arg1, int arg2, global::System.IntPtr arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_IntPtr_int_int(global::System.IntPtr arg0, int arg1, int arg2, global::System.IntPtr arg3, int arg4, int arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_charPtr(global::System.IntPtr arg0, int arg1, int arg2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_charPtrPtr(global::System.IntPtr arg0, int arg1, int arg2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] ref string arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_intPtr(global::System.IntPtr arg0, int arg1, int arg2, int* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_intPtr_intPtr(global::System.IntPtr arg0, int arg1, int arg2, int* arg3, int* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_int_int(global::System.IntPtr arg0, int arg1, int arg2, int arg3, int arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_int_intPtr(global::System.IntPtr arg0, int arg1, int arg2, int arg3, int* arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_int_int_IntPtr(global::System.IntPtr arg0, int arg1, int arg2, int arg3, int arg4, global::System.IntPtr arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_int_int_int_intPtr_intPtr(global::System.IntPtr arg0, int arg1, int arg2, int arg3, int arg4, int arg5, int* arg6, int* arg7);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_int_int_shortPtr(global::System.IntPtr arg0, int arg1, int arg2, int arg3, int arg4, short* arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_long(global::System.IntPtr arg0, int arg1, int arg2, long arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_int_shortPtr(global::System.IntPtr arg0, int arg1, int arg2, short* arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_int_shortPtr(global::System.IntPtr arg0, int arg1, short* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_long(global::System.IntPtr arg0, long arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_longPtr(global::System.IntPtr arg0, long* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_long_IntPtr(global::System.IntPtr arg0, long arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_long_IntPtr_IntPtr_IntPtr_charPtr(global::System.IntPtr arg0, long arg1, global::System.IntPtr arg2, global::System.IntPtr arg3, global::System.IntPtr arg4, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_long_IntPtr_IntPtr_charPtr_IntPtr(global::System.IntPtr arg0, long arg1, global::System.IntPtr arg2, global::System.IntPtr arg3, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg4, global::System.IntPtr arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_long_charPtr_charPtr_IntPtr(global::System.IntPtr arg0, long arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg3, global::System.IntPtr arg4);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_long_charPtr_int_int_IntPtr(global::System.IntPtr arg0, long arg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] string arg2, int arg3, int arg4, global::System.IntPtr arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_long_int_int_IntPtr_IntPtr(global::System.IntPtr arg0, long arg1, int arg2, int arg3, global::System.IntPtr arg4, global::System.IntPtr arg5);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_short(global::System.IntPtr arg0, short arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_shortPtr(global::System.IntPtr arg0, short* arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_short_IntPtr(global::System.IntPtr arg0, short arg1, global::System.IntPtr arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_short_shortPtr(global::System.IntPtr arg0, short arg1, short* arg2);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_short_shortPtr_charPtrPtr(global::System.IntPtr arg0, short arg1, short* arg2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(global::GarroNo.StringMarshaler))] ref string arg3);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate int Func_int_IntPtr_voidPtrPtr(global::System.IntPtr arg0, void** arg1);

    [SuppressUnmanagedCodeSecurity, UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public unsafe delegate uint Func_uint_IntPtr(global::System.IntPtr arg0);
}
