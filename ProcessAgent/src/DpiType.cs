namespace ProcessAgent
{
    /// <summary>
    /// Stored numerically; keep 0, 1 and 2 fixed.
    /// </summary>
    public enum DpiType
    {
        /// <summary>
        /// Эффективный DPI, как в Windows Параметры
        /// </summary>
        Effective = 0,

        /// <summary>
        /// Эффективный угловой DPI
        /// </summary>
        Angular = 1,

        /// <summary>
        /// Исходное значение от ОС
        /// </summary>
        Raw = 2
    }
}
