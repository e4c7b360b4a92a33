using System;
using System.Text.RegularExpressions;

namespace MainHelpers
{
    /// <summary>
    /// Matching a text against a wildcard pattern: * stands for any run of characters (none
    /// too), ? for one character; the whole text has to match.
    /// </summary>
    public static class ClassWildcard
    {
        public static bool IsMatch(string text, string pattern, bool ignoreCase)
        {
            if (text == null || pattern == null)
                return false;
            string regex = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(text, regex, RegexOptions.Singleline | (ignoreCase ? RegexOptions.IgnoreCase | RegexOptions.CultureInvariant : RegexOptions.None));
        }

        /// <summary>
        /// Whether <paramref name="pattern"/>, a regular expression, finds a match in
        /// <paramref name="text"/>; a pattern that is not a valid expression matches nothing.
        /// </summary>
        public static bool IsMatchRegex(string text, string pattern)
        {
            if (text == null || pattern == null)
                return false;
            try
            {
                return Regex.IsMatch(text, pattern);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
