/*
 * Collects recognized values by key. Add keeps the first value stored for a key, Append trims the
 * value and joins it to any existing one with a space, and ToHashtable copies the pairs out.
 */
using System.Collections;
using System.Collections.Generic;

namespace OCRModules
{
    public class RecognizeResult
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        public int Count
        {
            get
            {
                return result.Count;
            }
        }
        internal Hashtable ToHashtable()
        {
            return new Hashtable(result);
        }
        internal void Add(string key, string value)
        {
            if(result.ContainsKey(key))
                return;
            result.Add(key, value);
        }
        /// <summary>
        /// An existing "12" followed by Append of " 34 " gives "12 34".
        /// </summary>
        internal void Append(string key, string value)
        {
            value = value.Trim();
            if (result.ContainsKey(key))
            {
                string old = result[key];
                old += " " + value;
                result[key] = old.Trim();
                return;
            }
            result.Add(key, value);
        }
    }
}
