/*
 * Defines the data shapes exchanged with browser extensions as JSON: tab lists, tab details and
 * cookies. Each class keeps its data in private properties tagged with JsonProperty, which
 * Json.NET reads and writes despite their private access. The classes expose these values through
 * read-only public getters tagged JsonIgnore, so the same names are not emitted twice. Every
 * stored value is a string that starts out empty, so a key absent from the JSON leaves an empty
 * string rather than null. CookieRawData can also be filled from a System.Net.Cookie through Fill,
 * which produces the same string form.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProcessAgent.AutomationHelpers;
using System;
using System.Collections.Generic;
using System.Net;

/*
 * 
 * Example call from external application, specific for each browser extension
 *
{
    "requestId": "1739874126499", 
    "functionCall": "ListTabs", 
    "data": "", 
    "codeVersion": "1.2.9.33259", 
    "version": "6.11.30",
    "background": "", 
    "content": ""
}

 *  */

//
// List of classes that communicate with Background service like Chrome, Edge etc...
// Setting to ignore object when serializing
//
namespace ProcessAgent.AutomationHelpers
{
    // ListTabs
    public class ListTabsBlock
    {
        /// <summary>
        /// Read-only views for callers; Json.NET ignores them and uses the private backing
        /// properties below instead.
        /// </summary>
        [JsonIgnore]
        public string tabs { get { return _tabs; } }
        [JsonIgnore]
        public string names { get { return _names; } }
        [JsonProperty("tabs")]
        private string _tabs { get; set; } = "";
        [JsonProperty("names")]
        private string _names { get; set; } = "";
        /// <summary>
        /// Joins both raw strings with " : "; for example, tabs "1,2" and names "a,b" give "1,2 :
        /// a,b".
        /// </summary>
        public override string ToString()
        {
            return tabs + " : " + names;
        }
    }

    // TabData
    public class TabData
    {
        [JsonIgnore]
        public string id { get { return _id; } }
        /// <summary>
        /// True only when the status text equals "complete" exactly. The comparison is
        /// case-sensitive, so "Complete" or an empty status gives false.
        /// </summary>
        [JsonIgnore]
        public bool IsCompleted { get { return status == "complete"; } }
        [JsonIgnore]
        public string windowId { get { return _windowId; } }
        [JsonIgnore]
        public string title { get { return _title; } }
        [JsonIgnore]
        public string url { get { return _url; } }
        [JsonIgnore]
        public string status { get { return _status; } }
        [JsonProperty("id")]
        private string _id { get; set; } = "";
        [JsonProperty("windowId")]
        private string _windowId { get; set; } = "";
        [JsonProperty("title")]
        private string _title { get; set; } = "";
        [JsonProperty("url")]
        private string _url { get; set; } = "";
        [JsonProperty("status")]
        private string _status { get; set; } = "";
        public override string ToString()
        {
            return $"{id} : {title} : {status}";
        }
    }

    // {
    //    "expirationDate": "1739920472",
    //    "hostOnly": false,
    //    "httpOnly": true,
    //    "name": "tk_or",
    //    "path": "/",
    //    "sameSite": "lax",
    //    "secure": true,
    //    "session": false,
    //    "storeId": "0",
    //    "value": "%22%22"
    //  },

    // GetCookies
    public class CookieRawData
    {
        [JsonIgnore]
        public string domain { get { return _domain; } }
        [JsonIgnore]
        public string expirationDate { get { return _expirationDate; } }
        [JsonIgnore]
        public string hostOnly { get { return _hostOnly; } }
        [JsonIgnore]
        public string httpOnly { get { return _httpOnly; } }
        [JsonIgnore]
        public string name { get { return _name; } }
        [JsonIgnore]
        public string path { get { return _path; } }
        [JsonIgnore]
        public string sameSite { get { return _sameSite; } }
        [JsonIgnore]
        public string secure { get { return _secure; } }
        [JsonIgnore]
        public string session { get { return _session; } }
        [JsonIgnore]
        public string storeId { get { return _storeId; } }
        [JsonIgnore]
        public string value { get { return _value; } }

        /// <summary>
        /// Every field is a string even where the sample JSON above shows a boolean, so callers
        /// compare text rather than bool values.
        /// </summary>
        [JsonProperty("domain")]
        private string _domain { get; set; } = "";

        [JsonProperty("expirationDate")]
        private string _expirationDate { get; set; } = "";

        [JsonProperty("hostOnly")]
        private string _hostOnly { get; set; } = "";

        [JsonProperty("httpOnly")]
        private string _httpOnly { get; set; } = "";

        [JsonProperty("name")]
        private string _name { get; set; } = "";

        [JsonProperty("path")]
        private string _path { get; set; } = "";

        [JsonProperty("sameSite")]
        private string _sameSite { get; set; } = "";

        [JsonProperty("secure")]
        private string _secure { get; set; } = "";

        [JsonProperty("session")]
        private string _session { get; set; } = "";

        [JsonProperty("storeId")]
        private string _storeId { get; set; } = "";

        [JsonProperty("value")]
        private string _value { get; set; } = "";
        public override string ToString()
        {
            return $"{domain} : {name} : {value}";
        }

        /// <summary>
        /// Copies a System.Net.Cookie into the JSON-shaped fields. It never sets hostOnly, sameSite
        /// or storeId, so these keep their current values, which are empty strings on a new object.
        /// </summary>
        internal void Fill(Cookie cookie)
        {
            try
            {
                _name = cookie.Name;
                _value = cookie.Value;
                _domain = cookie.Domain;
                _path = cookie.Path;
                // ClassSystem.ToUnixTimestamp turns the expiry into a Unix timestamp, which is
                // stored as its default ToString text.
                _expirationDate = ClassSystem.ToUnixTimestamp(cookie.Expires).ToString();
                // Discard maps to the session flag. Lower-casing turns the .NET "True"/"False"
                // text into "true"/"false", matching the spelling of JSON literals.
                _session = cookie.Discard.ToString().ToLower();
                _secure = cookie.Secure.ToString().ToLower();
                // Any exception ends the copy silently. Fields assigned before the failing step
                // keep their new values, and the later ones keep their previous values.
                _httpOnly = cookie.HttpOnly.ToString().ToLower();
            } catch { }
        }
    }
}
