/*
 * Holds a browser document's properties read from JSON, exposes them read-only, and combines its
 * four screen edges into a rectangle. Newtonsoft.Json fills the private underscore properties
 * through their JsonProperty names. The matching public getters are marked JsonIgnore, so each
 * value appears only once in serialized output. Native and Rectangle are not serialized at all;
 * they keep their defaults until code assigns them.
 */
using Automation = ProcessAgent.Automation;
using Newtonsoft.Json;
using System.Drawing;

namespace ProcessAgent.AutomationHelpers
{
    public class ChromeHTMLDocument : ChromeHTMLElement, IChromeHTMLDocument
    {
        /// <summary>
        /// String values default to an empty string, so a key missing from the JSON leaves the
        /// getter returning "" rather than null.
        /// </summary>
        [JsonProperty("title")]
        private string _title { get; set; } = "";
        [JsonIgnore]
        public string? title
        {
            get
            {
                return _title;
            }
        }
        [JsonProperty("url")]
        private string _url { get; set; } = "";
        [JsonIgnore]
        public string? url
        {
            get
            {
                return _url;
            }
        }
        [JsonProperty("referrer")]
        private string _referrer { get; set; } = "";
        [JsonIgnore]
        public string? referrer
        {
            get
            {
                return _referrer;
            }
        }
        [JsonProperty("readyState")]
        private string _readyState { get; set; } = "";
        [JsonIgnore]
        public string? readyState
        {
            get
            {
                return _readyState;
            }
        }
        [JsonProperty("charset")]
        private string _charset { get; set; } = "";
        [JsonIgnore]
        public string? charset
        {
            get
            {
                return _charset;
            }
        }
        [JsonProperty("domain")]
        private string _domain { get; set; } = "";
        [JsonIgnore]
        public string? domain
        {
            get
            {
                return _domain;
            }
        }
        [JsonProperty("protocol")]
        private string _protocol { get; set; } = "";
        [JsonIgnore]
        public string? protocol
        {
            get
            {
                return _protocol;
            }
        }
        [JsonProperty("Cookie")]
        private string _Cookie { get; set; } = "";
        [JsonIgnore]
        public string? Cookie
        {
            get
            {
                return _Cookie;
            }
        }
        /// <summary>
        /// Edges are whole screen coordinates; a key missing from the JSON leaves the edge at 0.
        /// </summary>
        [JsonProperty("screenLeft")]
        private int _screenLeft { get; set; }
        [JsonIgnore]
        public int screenLeft
        {
            get
            {
                return _screenLeft;
            }
        }
        [JsonProperty("screenRight")]
        private int _screenRight { get; set; }
        [JsonIgnore]
        public int screenRight
        {
            get
            {
                return _screenRight;
            }
        }
        [JsonProperty("screenTop")]
        private int _screenTop { get; set; }
        [JsonIgnore]
        public int screenTop
        {
            get
            {
                return _screenTop;
            }
        }
        [JsonProperty("screenBottom")]
        private int _screenBottom { get; set; }
        [JsonIgnore]
        public int screenBottom
        {
            get
            {
                return _screenBottom;
            }
        }
        /// <summary>
        /// Optional automation element tied to this document; it is excluded from JSON and stays
        /// null until assigned.
        /// </summary>
        [JsonIgnore]
        public Automation.IUIAutomationElement? Native { get; set; } = null;
        [JsonIgnore]
        public Rectangle ScreenRectangle
        {
            get
            {
                // Width and height are the edge differences: left 100, right 300, top 50 and
                // bottom 250 give a 200 by 200 rectangle at (100, 50), and a right edge below the
                // left edge gives a negative width.
                return new Rectangle(screenLeft, screenTop, (screenRight - screenLeft), (screenBottom - screenTop));
            }
        }
        /// <summary>
        /// Independent of ScreenRectangle: this value is set directly, starts as Rectangle.Empty
        /// and is never derived from the edges.
        /// </summary>
        [JsonIgnore]
        public Rectangle Rectangle { get; set; } = Rectangle.Empty;
    }
}
