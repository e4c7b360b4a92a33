// Enumerations of the engine that the binding names without declaring them. Only the values
// that callers use are known; the rest stand in the native engine's headers, which are not here.
namespace GarroNo
{
    public enum ScanColorModeEnum
    {
    }

    public enum ScanCompressionTypeEnum
    {
    }

    public enum ScanPaperFeedModeEnum
    {
    }

    public enum ScanPaperSizeEnum
    {
    }

    public enum ScanPauseModeEnum
    {
    }

    public enum ScanRotationAngleEnum
    {
    }

    public enum ScanSourceApiTypeEnum
    {
    }

    public enum ScanSourceStatusEnum
    {
    }

    public enum ScanSourceUITypeEnum
    {
    }

    public enum SeparatorTypeEnum
    {
    }

    public enum SkewCorrectionModeEnum
    {
    }

    public enum SourceContentReuseModeEnum
    {
    }

    public enum TXTExportFormatEnum
    {
    }

    public enum TabLeaderTypeEnum
    {
    }

    public enum TableSeparatorTypeEnum
    {
    }

    public enum TextAndBackgroundColorModeEnum
    {
    }

    public enum TextCategoryEnum
    {
    }

    public enum TextEncodingTypeEnum
    {
    }

    public enum TextLanguageLetterSetEnum
    {
    }

    public enum TextLayoutRetentionModeEnum
    {
    }

    public enum TextTypeEnum
    {
    }

    public enum ThreeStatePropertyValueEnum
    {
        TSPV_No = 0,
        TSPV_Yes = 1,
    }

    public enum TimeZoneTypeEnum
    {
    }

    public enum TimeoutHandlingModeEnum
    {
    }

    public enum TrainingModeEnum
    {
    }

    public enum VolumeRefreshingPeriodEnum
    {
    }

    public enum WordModelTypeEnum
    {
    }

    public enum WriteDateEnum
    {
    }

    public enum WritingStyleEnum
    {
    }

    public enum XLFileFormatEnum
    {
    }

    public enum XLSXLayoutRetentionModeEnum
    {
    }

    public enum XLSXPaperSizeEnum
    {
    }

    public enum XMLCharAttributesEnum
    {
    }

    public enum XPSExportModeEnum
    {
    }

}
