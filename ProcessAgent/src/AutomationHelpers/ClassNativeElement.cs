using Newtonsoft.Json;
using ProcessAgent.AutomationHelpers;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO.Pipes;
using Helpers;

namespace ProcessAgent.AutomationHelpers
{
    /// <summary>
    /// Static holder of the find options. Every option except IgnoreCssSelector and
    /// ScrollCenterInternet is one bit of FindElementFlag, so assigning FindElementFlag changes all
    /// of those properties at once.
    /// </summary>
    public class ClassNativeElement
    {
        ///<Summary>
        /// Gets a value indicating whether the find operation should return multiple elements.
        ///</Summary>
        ///<Returns>
        /// Returns true if the find operation should return multiple elements; otherwise, returns false.
        ///</Returns>
        public static bool IsMultiple { get { return FindElementFlag.HasFlag(FindElementEnum.IsMultiple); } }
        ///<Summary>
        /// Returns a boolean value indicating whether the find operation should only count the number of matched elements found.
        ///</Summary>
        public static bool OnlyCount { get { return FindElementFlag.HasFlag(FindElementEnum.OnlyCount); } }
        ///<summary>
        /// Gets a boolean value indicating whether to ignore scroll operations during element find.
        ///</summary>
        ///<returns>True if the find operation should ignore scroll; false otherwise.</returns>
        public static bool IgnoreScroll
        {
            get { return FindElementFlag.HasFlag(FindElementEnum.IgnoreScroll); }
            set
            {
                // Only the IgnoreScroll bit is added or cleared; the other bits in FindElementFlag
                // keep their values.
                if (value)
                    FindElementFlag |= FindElementEnum.IgnoreScroll;
                else
                    FindElementFlag &= ~FindElementEnum.IgnoreScroll;
            }
        }
        ///<summary>
        /// Determines whether a certain condition regarding the rectangle is true.
        ///</summary>
        public static bool IgnoreRectangle { get { return FindElementFlag.HasFlag(FindElementEnum.IgnoreRectangle); } }
        ///<summary>
        /// Determine whether the current element which be find is highlighted or not.
        ///</summary>
        public static bool IsHighlight { get { return FindElementFlag.HasFlag(FindElementEnum.IsHighlight); } }
        ///<summary>
        /// Gets a value indicating whether the current element being searched for is in the foreground.
        ///</summary>
        public static bool IsForeground { get { return FindElementFlag.HasFlag(FindElementEnum.IsForeground); } }
        ///<Summary>
        /// Gets a value indicating whether the find element operation should check if the elements are visible or not.
        ///</Summary>
        public static bool CheckVisible { get { return FindElementFlag.HasFlag(FindElementEnum.CheckVisible); } }
        ///<summary>
		/// Gets or sets a value that indicates whether only the rectangle information should be returned when finding an element.
		///</summary>
		public static bool OnlyRectangle { get { return FindElementFlag.HasFlag(FindElementEnum.OnlyRectangle); } set { if (value) FindElementFlag |= FindElementEnum.OnlyRectangle; else FindElementFlag &= ~FindElementEnum.OnlyRectangle; } }
        ///<Summary>
		/// Gets a value indicating whether the find element operation should check with alternate selectors.
		///</Summary>
		public static bool AlternateSelectors { get { return FindElementFlag.HasFlag(FindElementEnum.AlternateSelectors); } }
        ///<summary>
        /// Returns a boolean value indicating whether the anchor operation should be ignored.
        ///</summary>
        ///<returns>True if the anchor code should be ignored; otherwise, false.</returns>
        public static bool IgnoreAnchor { get { return FindElementFlag.HasFlag(FindElementEnum.IgnoreAnchor); } }
        ///<Summary>
        /// Gets or sets a value indicating whether the native element object should not be created.
        ///</Summary>
        ///<Value>
        /// True if the native element object should not be created; otherwise, false.
        ///</Value>
        public static bool NotCreateNativeElement
        {
            get { return FindElementFlag.HasFlag(FindElementEnum.NotCreateNativeElement); }
            set
            {
                // Same pattern as IgnoreScroll: only the NotCreateNativeElement bit changes.
                if (value)
                    FindElementFlag |= FindElementEnum.NotCreateNativeElement;
                else
                    FindElementFlag &= ~FindElementEnum.NotCreateNativeElement;
            }
        }
        ///<summary>
        /// Gets a value indicating whether to include the full path in the result.
        ///</summary>
        public static bool IncludeFullPath { get { return FindElementFlag.HasFlag(FindElementEnum.IncludeFullPath); } }
        ///<summary>
        /// Gets a value indicating whether the highlight operation should be performed quickly or not.
        ///</summary>
        public static bool IsHighlightFast { get { return FindElementFlag.HasFlag(FindElementEnum.IsHighlightFast); } }
        ///<summary>
        /// Gets or sets a value indicating whether the find operation should ignore the CSS selector.
        ///</summary>
        ///<remarks>
        /// This property is used to specify whether the find operation should not consider the CSS selector while searching for an element.
        ///</remarks>
        public static bool IgnoreCssSelector { get; set; } = false;
        ///<summary>
        /// Gets or sets a value indicating whether the scrolling of center internet.
        ///</summary>
        ///<value>
        /// True if the scrolling-of-center internet; otherwise, false.
        ///</value>
        public static bool ScrollCenterInternet { get; set; } = false;
        ///<summary>
        /// Writes the current find options as string values onto the given dynamic mesdata object.
        ///</summary>
        ///<param name="mesdata">The dynamic object that receives the option values.</param>
        internal static void FillJson(dynamic mesdata)
        {
            // Each value is written as bool text, "True" or "False", not as a JSON boolean, so the
            // receiver must compare strings.
            mesdata.IsMultiple = $"{IsMultiple}";
            mesdata.OnlyCount = $"{OnlyCount}";
            mesdata.IgnoreScroll = $"{IgnoreScroll}";
            mesdata.OnlyRectangle = $"{OnlyRectangle}";
            mesdata.IncludeFullPath = $"{IncludeFullPath}";
            // App.IsDebugMode is sent with the find options even though it is not stored in this
            // class.
            mesdata.IsDebugMode = $"{App.IsDebugMode}";
            mesdata.IncludeFullPath = $"{IncludeFullPath}";
            mesdata.IgnoreCssSelector = $"{IgnoreCssSelector}";
            mesdata.ScrollCenterInternet = $"{ScrollCenterInternet}";
        }
        ///<summary>
        /// Static variable representing the type value.
        ///</summary>
        public static InternalTypeEnum FindThisType { get { return _findThisType; } set { _findThisType = value; } }
        ///<summary>
        /// Gets the full find element string.
        ///</summary>
        ///<value>The full find element string.</value>
        ///<remarks>This property returns the concatenated string representation of the IsMultiple, OnlyCount, IgnoreScroll, IgnoreRectangle,
        /// IsHighlight, OnlyRectangle, AlternateSelectors, IgnoreAnchor, NotCreateNativeElement, IncludeFullPath, IsHighlightFast,
        /// IgnoreCssSelector, ScrollCenterInternet, IsForeground and CheckVisible values, each formatted as "Name: value,".</remarks>
        public static string FullFindElement
        {
            get
            {
                // Entries are joined with no space and every entry ends with a comma, e.g.
                // "IsMultiple: False,OnlyCount: True,...CheckVisible: False,".
                StringBuilder builder = new StringBuilder();
                builder.Append($"IsMultiple: {IsMultiple},");
                builder.Append($"OnlyCount: {OnlyCount},");
                builder.Append($"IgnoreScroll: {IgnoreScroll},");
                builder.Append($"IgnoreRectangle: {IgnoreRectangle},");
                builder.Append($"IsHighlight: {IsHighlight},");
                builder.Append($"OnlyRectangle: {OnlyRectangle},");
                builder.Append($"AlternateSelectors: {AlternateSelectors},");
                builder.Append($"IgnoreAnchor: {IgnoreAnchor},");
                builder.Append($"NotCreateNativeElement: {NotCreateNativeElement},");
                builder.Append($"IncludeFullPath: {IncludeFullPath},");
                builder.Append($"IsHighlightFast: {IsHighlightFast},");
                builder.Append($"IgnoreCssSelector: {IgnoreCssSelector},");
                builder.Append($"ScrollCenterInternet: {ScrollCenterInternet},");
                builder.Append($"IsForeground: {IsForeground},");
                builder.Append($"CheckVisible: {CheckVisible},");
                return builder.ToString();
            }
        }
        ///<summary>
        /// Configures the block parameters for BaseUIBlock.SetBlockParams().
        ///</summary>
        ///<remarks>
        /// This method updates the static properties in the ClassNativeElement class
        /// based on the properties of the given BaseUIBlock object. UiPathMode is reset
        /// to false and, if the UiPathMode property is not empty, set to true or false based
        /// on its value. If the Descendant property is not empty, it sets
        /// the EnableDescendant property to false and CountEntryDescendant to 0 if the value
        /// is 0 or less, otherwise it sets EnableDescendant to true and sets the
        /// CountEntryDescendant property to the value of the Descendant property.
        ///</remarks>
        internal static void SetBlockParams(BaseUIBlock block)
        {
            // The mode flag is reset on every call so that a block without a mode value never
            // keeps the previous block's setting.
            UiPathMode = false;
            if (block.Selector != null && block.Selector.Process != null
                && !string.IsNullOrEmpty(block.Selector.Process.UiPathMode))
            {
                UiPathMode = ClassSystem.ToBoolean(block.Selector.Process.UiPathMode);
            }
            // When Descendant is missing or empty, EnableDescendant and CountEntryDescendant keep
            // whatever values they already held.
            if (block.Selector != null && block.Selector.Process != null
                && !string.IsNullOrEmpty(block.Selector.Process.Descendant))
            {
                int i = ClassSystem.ToInt32(block.Selector.Process.Descendant);
                // A count of zero or less turns descendant search off. For example, "3" gives
                // EnableDescendant true and CountEntryDescendant 3, while "0" or "-1" gives false
                // and 0.
                if (i <= 0)
                {
                    EnableDescendant = false;
                    CountEntryDescendant = 0;
                    return;
                }
                EnableDescendant = true;
                CountEntryDescendant = i;
            }
        }
        ///<summary>
        /// Counter used to number outgoing messages.
        ///</summary>
        public static int requestId = 0;
        ///<summary>
        /// The flags that control the find element operation.
        ///</summary>
        public static FindElementEnum FindElementFlag = FindElementEnum.None;
        ///<summary>
        /// Gets or sets a value indicating whether UiPath mode is active.
        ///</summary>
        public static bool UiPathMode { get; set; } = false;
        ///<summary>
        /// Gets or sets a value indicating whether descendant search is enabled.
        ///</summary>
        public static bool EnableDescendant { get; set; } = true;
        ///<summary>
        /// Gets or sets the number of descendant entries to search.
        ///</summary>
        public static int CountEntryDescendant { get; set; } = 4;
        ///<summary>
        /// Gets or sets the global index find mode.
        ///</summary>
        public static int ModeFindGlobalIndex { get; set; } = 0;
        ///<summary>
        /// Indicates whether raw data should be collected.
        ///</summary>
        public static bool CollectDataRaw = false;
        /// <summary>
        /// FindThisType is InternalTypeEnum.Any until it is assigned.
        /// </summary>
        private static InternalTypeEnum _findThisType = InternalTypeEnum.Any;
    }
}
