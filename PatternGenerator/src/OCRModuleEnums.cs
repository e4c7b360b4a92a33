namespace OCRModules
{
    /// <summary>
    /// The OCR engines a pattern's Setting.OCRModule may name (stored by name; ClassOCRBase.GetOCR
    /// picks the engine from it).
    /// </summary>
    public enum OCRModuleEnum
    {
        TesseractOCR,
        YandexVision,
        YandexHandwriting,
        OCRSpace,
        ContentReader
    }

    /// <summary>
    /// Setting.OCRGetText: whether the text layer of the source is taken (Yes), not taken (No) or
    /// taken only when the OCR found too little (Auto).
    /// </summary>
    public enum OCRGetTextEnum
    {
        No,
        Yes,
        Auto
    }
}
