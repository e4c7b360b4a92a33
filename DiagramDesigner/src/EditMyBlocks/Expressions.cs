using System;
using System.Collections.Generic;
using System.ComponentModel;
using Avalonia.Controls;

namespace EditMyBlocks
{
    public static class Expressions
    {
        /// <summary>
        /// The name of the property a property grid's name menu was opened on (the menu item's
        /// data context is the property's descriptor).
        /// </summary>
        public static string GetPropertyName(Control control) =>
            (control?.DataContext as PropertyDescriptor)?.Name ?? "";

        /// <summary>
        /// Swaps two items of the list.
        /// </summary>
        public static void Swap<T>(this IList<T> list, int index1, int index2)
        {
            (list[index1], list[index2]) = (list[index2], list[index1]);
        }

        /// <summary>
        /// Types the text at the caret (replacing the selection).
        /// </summary>
        public static void InsertText(this AvaloniaEdit.TextEditor editor, string text)
        {
            editor.TextArea.Selection.ReplaceSelectionWithText(text ?? "");
        }

        // A block's code keeps its generated parts in named zones:
        //   #region PropertiesZone
        //   ...
        //   #endregion PropertiesZone

        private static string Begin(string zone) => "#region " + zone;
        private static string End(string zone) => "#endregion " + zone;

        /// <summary>
        /// The text of a zone of the code ("" when the code has no such zone).
        /// </summary>
        public static string GetZone(string code, string zone)
        {
            code ??= "";
            int start = code.IndexOf(Begin(zone), StringComparison.Ordinal);
            if (start < 0) return "";
            start = code.IndexOf('\n', start);
            if (start < 0) return "";
            start++;
            int end = code.IndexOf(End(zone), start, StringComparison.Ordinal);
            if (end < 0) return "";
            return code.Substring(start, end - start).TrimEnd('\r', '\n', ' ', '\t');
        }

        /// <summary>
        /// The code with the zone's text replaced (the zone is added at the end when missing).
        /// </summary>
        public static string SetZone(string code, string zone, string value)
        {
            code ??= "";
            value = (value ?? "").TrimEnd('\r', '\n');
            int begin = code.IndexOf(Begin(zone), StringComparison.Ordinal);
            int end = begin < 0 ? -1 : code.IndexOf(End(zone), begin, StringComparison.Ordinal);
            var block = Begin(zone) + Environment.NewLine + (value.Length > 0 ? value + Environment.NewLine : "") + End(zone);
            if (begin < 0 || end < 0)
                return code.TrimEnd('\r', '\n') + (code.Length > 0 ? Environment.NewLine : "") + block + Environment.NewLine;
            return code.Substring(0, begin) + block + code.Substring(end + End(zone).Length);
        }
    }
}
