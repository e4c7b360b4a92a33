/*
 * Extension predicates that test how a chain of selector elements starts or ends, and whether a
 * BlockSelector carries any elements. The string tests ignore case by upper- or lower-casing both
 * sides. They return false for a null array and turn any exception into false, including the one
 * Last throws on an empty array and the one a null search text causes. The emptiness checks treat
 * a null selector as empty, and the Not variants negate them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProcessAgent
{
    public static class ClassExtensions
    {
        /// <summary>
        /// Looks only at the last element: its CSS is split with ClassSystem.SplitCssSelector, and
        /// the final segment is tested as a prefix. For example, if that segment is "SPAN.ITEM",
        /// css "span" matches but "item" does not.
        /// </summary>
        public static bool EndElementCSS(this BlockCSSElement[] elements, string css)
        {
            if (elements == null)
            {
                return false;
            }
            try
            {
                css = css.ToUpper();
                // A null CSS becomes an empty string, and the text is upper-cased before the
                // split, whereas StartWithCSS upper-cases after splitting.
                var cohesion = ClassSystem.SplitCssSelector((elements.Last().CSS ?? "").ToUpper()).Last();
                if (cohesion.StartsWith(css))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Matches only when the last element's selector begins with XPATH in any case. It then
        /// tests the final XPath segment for containment rather than as a prefix.
        /// </summary>
        public static bool EndElementXPATH(this BlockCSSElement[] elements, string css)
        {
            if (elements == null)
            {
                return false;
            }
            try
            {
                css = css.ToUpper();
                string cohesion = (elements.Last().CSS ?? "").ToUpper();
                if (!cohesion.StartsWith("XPATH"))
                {
                    return false;
                }
                {
                    var parts = ClassSystem.SplitXpathSelector(cohesion);
                    if (parts.Last().Contains(css))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Scans every UI element and returns true on the first whose class name contains the text,
        /// ignoring case; a null class name counts as empty.
        /// </summary>
        public static bool ContainsClassName(this BlockUIElement[] elements, string className)
        {
            if (elements == null)
            {
                return false;
            }
            try
            {
                className = className.ToLower();
                foreach(var n in elements)
                {
                    if ((n.ClassName ?? "").ToLower().Contains(className))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Tests each element in turn and returns true on the first whose last CSS segment starts
        /// with the text.
        /// </summary>
        public static bool StartWithCSS(this BlockCSSElement[] elements, string css)
        {
            if (elements == null)
            {
                return false;
            }
            try
            {
                css = css.ToUpper();
                foreach (var n in elements)
                {
                    var cohesion = ClassSystem.SplitCssSelector(n.CSS ?? "").Last().ToUpper();
                    if (cohesion.StartsWith(css))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Empty means a null selector, a null UIElement array or a zero-length one; IsEmptyCSS and
        /// IsExistsCSS apply the same three checks to CSSElement.
        /// </summary>
        public static bool IsEmptyUI(this BlockSelector selector)
        {
            if (selector == null)
            {
                return true;
            }
            if (selector.UIElement == null)
            {
                return true;
            }
            if (selector.UIElement.Length == 0)
            {
                return true;
            }
            return false;
        }

        public static bool IsEmptyCSS(this BlockSelector selector)
        {
            if (selector == null)
            {
                return true;
            }
            if (selector.CSSElement == null)
            {
                return true;
            }
            if (selector.CSSElement.Length == 0)
            {
                return true;
            }
            return false;
        }

        public static bool IsNotEmptyUI(this BlockSelector selector)
        {
            return !selector.IsEmptyUI();
        }

        public static bool IsNotEmptyCSS(this BlockSelector selector)
        {
            return !selector.IsEmptyCSS();
        }

        /// <summary>
        /// A non-null Cursor counts as not empty before Elements is read.
        /// </summary>
        public static bool IsEmpty(this BlockSelector selector)
        {
            if (selector == null)
            {
                return true;
            }
            // Cursor может быть заполнен, а элементов не быть. Такое возможно при работе на Dictionary (виртуальном пространстве в памяти)
            if (selector.Cursor != null)
            {
                // Dictionary
                return false;
            }

            if (selector.Elements.Length == 0)
            {
                return true;
            }
            return false;
        }

        public static bool IsNotEmpty(this BlockSelector selector)
        {
            return !selector.IsEmpty();
        }

        public static bool IsExistsCSS(this BlockSelector selector)
        {
            if (selector == null)
            {
                return false;
            }
            if (selector.CSSElement == null)
            {
                return false;
            }
            if (selector.CSSElement.Length == 0)
            {
                return false;
            }
            return true;
        }
    }
}
