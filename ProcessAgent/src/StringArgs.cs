/*
 * Event arguments that carry a single string, shown directly in the debugger through
 * DebuggerDisplay.
 */
using System.Diagnostics;
using System;

namespace ProcessAgent
{
    [DebuggerDisplay("{value}")]
    public class StringArgs : EventArgs
    {
        public string value = "";
        public StringArgs(string _value)
        {
            value = _value;
        }
    }
}
