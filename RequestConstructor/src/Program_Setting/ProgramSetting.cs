/*
 * Holds the settings of one HTTP request, with defaults of 30 for Timeout and 10 for redirections.
 */
using System.Collections.Generic;

namespace Program_Setting
{
    public class ProgramSetting
    {
        public int Timeout { get; set; } = 30;
        public int MaxAutomaticRedirections { get; set; } = 10;
        public string Resp { get; set; } = "";
        public string SelQue { get; set; } = "";
        public string contType { get; set; } = "";
        public string tbxURL_Text { get; set; } = "";
        public bool? SSL_Verification { get; set; } = false;
        public bool? PreAuthenticate { get; set; } = false;
        public string preUser { get; set; } = "";
        public string prePass { get; set; } = "";

        /// <summary>
        /// A field, not a property. BlockWriter removes Content-Type and Accept from this
        /// dictionary.
        /// </summary>
        public Dictionary<string, string>? Heads;
         
        /// <summary>
        /// BlockWriter accepts either a raw string body or a Dictionary&lt;string, string&gt; of
        /// parameters here.
        /// </summary>
        public object? parms { get; set; } 
        public string? proxyAddr { get; set; }
        public string? proxyUser { get; set; }
        public string? proxyPass { get; set; }
        public string? proxyType { get; set; }
        public int indQueBody;
    }
}
