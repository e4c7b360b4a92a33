using System;

namespace ProcessAgent.AutomationHelpers
{
    /// <summary>
    /// Flags combine bitwise; every value is a distinct power of two, for example IsMultiple |
    /// IsHighlight gives 17.
    /// </summary>
    [Flags]
    public enum FindElementEnum
    {
        None = 0,

        IsMultiple = 1,

        OnlyCount = 2,

        IgnoreScroll = 4,

        IgnoreRectangle = 8,

        IsHighlight = 16,

        OnlyRectangle = 32,

        AlternateSelectors = 64,

        IgnoreAnchor = 128,

        NotCreateNativeElement = 256,

        IncludeFullPath = 512,

        IsHighlightFast = 1024,

        /// <summary>
        /// Признак, что окно должно быть на переднем плане, иначе поиск блокируется
        /// </summary>
        IsForeground = 2048,

        /// <summary>
        /// Проверка видимости элемента
        /// </summary>
        CheckVisible = 4096
    }
}
