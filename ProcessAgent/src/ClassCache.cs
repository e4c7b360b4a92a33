/*
 * Caches automation lookups for the process. Each CacheDictionary keeps a reference to its owning
 * ClassCache, so one EnableCache switch controls all three. Clear empties them and resets the two
 * zoom values.
 */
using System.Collections.Generic;
using ProcessAgent.AutomationHelpers;

namespace ProcessAgent
{
    public class ClassCache
    {
        public CacheDictionary<int, Automation.ChromeNativeElement> ChromeDocuments;
        public CacheDictionary<nint, AutomationHelpers.ChromeHTMLDocument> ChromeDoms;
        public CacheDictionary<string, Automation.AutomationElement> ChromeInternetElements;

        public double? IEDocumentZoom;
        public double? IEElementZoom;

        /// <summary>
        /// While false, every lookup reports a miss and every write is dropped. Entries already
        /// stored are kept, so turning it back on exposes them again unless Clear was called.
        /// </summary>
        public bool EnableCache { get; set; } = true;

        public ClassCache()
        {
            ChromeDocuments = new CacheDictionary<int, Automation.ChromeNativeElement>(this);
            ChromeDoms = new CacheDictionary<nint, ChromeHTMLDocument>(this);
            ChromeInternetElements = new CacheDictionary<string, Automation.AutomationElement>(this);

        }

        internal void Clear()
        {
            ChromeDocuments.Clear();
            ChromeDoms.Clear();
            ChromeInternetElements.Clear();
            IEDocumentZoom = null;
            IEElementZoom = null;
        }
    }

    /// <summary>
    /// A miss, or a disabled cache, returns default(T2) instead of throwing: null for reference
    /// types, 0 for numbers.
    /// </summary>
    public class CacheDictionary<T1, T2>
    {
        private ClassCache Parent;

        private Dictionary<T1, T2> thisDict = new Dictionary<T1, T2>();

        public CacheDictionary(ClassCache parent)
        {
            Parent = parent;
        }

        public void Clear()
        {
            thisDict.Clear();
        }

        public bool ContainsKey(T1 key)
        {
            if (!Parent.EnableCache) return false;
            return thisDict.ContainsKey(key);
        }
        public T2 this[T1 key]
        {
            get
            {
                if (!ContainsKey(key)) return default(T2);
                return thisDict[key];
            }
            set
            {
                if (!Parent.EnableCache) return;
                thisDict[key] = value;
            }
        }
    }
}
