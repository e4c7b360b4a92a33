/*
 * Represents one page element as a thin proxy: a few fields are filled from JSON, and every live
 * read or action is forwarded to static ChromeDriver calls keyed by this element's sourceIndex.
 * Navigation and selector lookups return new proxies and give each the owning document, or this
 * element itself when it is a document. Attribute reads are cached per instance, and setAttribute
 * writes the cache before sending the change to the driver. The bounding rectangle is parsed from
 * a comma-separated string returned by the driver.
 */
using SherpaAXUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using OCRModules;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Microsoft.CSharp.RuntimeBinder;
using PowerShellHost;


#pragma warning disable CS8618, CS0168, CS8602, CS8604, CS1998, CS0219, CS0649, CS0169


namespace ProcessAgent.AutomationHelpers
{
	public partial class ChromeDriver
	{
	}

	public class ChromeHTMLElement : IChromeHTMLDOMNode, IChromeHTMLElement
	{
		[JsonProperty("tagName")]
		internal string _tagName { get; set; } = "";
		[JsonProperty("className")]
		string _className { get; set; } = "";
		[JsonProperty("sourceIndex")]
		string _sourceIndex { get; set; } = "";
		[JsonProperty("currentIndex")]
		int _currentIndex { get; set; }
		[JsonProperty("id")]
		string _id { get; set; } = "";
		[JsonProperty("name")]
		string _name { get; set; } = "";
		[JsonProperty("href")]
		string _href { get; set; } = "";
		[JsonProperty("cssselector")]
		string _cssselector { get; set; } = "";

		//IChromeHTMLElement implementation:
		[JsonIgnore]
		public ChromeHTMLElement? parentNode
		{
			get => GET_parentNode();
		}
		/// <summary>
		/// Every navigation getter follows this pattern: ask the driver for the related element,
		/// then give it this element's document. If this element has no document, it passes itself
		/// only when it implements IChromeHTMLDocument, and passes null otherwise.
		/// </summary>
		private ChromeHTMLElement GET_parentNode()
		{
			var retval = ChromeDriver.GET_parentNode(sourceIndex);
			if (retval != null)
			{
				retval._document = document != null ? document : this as IChromeHTMLDocument;
			}
			return retval;
		}
		[JsonIgnore]
		public ChromeHTMLElement[]? childNodes
		{
			get => GET_childNodes();
		}
		private ChromeHTMLElement[]? GET_childNodes()
		{
			// The if guards only the foreach, so a null result is returned unchanged and each
			// element of a non-null array is given the document.
			var retval = ChromeDriver.Get_childNodes(sourceIndex);
			if(retval != null)
			foreach(var cnode in retval)
			{
				cnode._document = document != null ? document : this as IChromeHTMLDocument;
			}
			return retval;
		}
		[JsonIgnore]
		public ChromeHTMLElement? firstChild
		{
			get => GET_firstChild();
		}
		private ChromeHTMLElement? GET_firstChild()
		{
			ChromeHTMLElement? retval = ChromeDriver.GET_firstChild(sourceIndex);
			if (retval != null)
			{
				retval._document = document != null ? document : this as IChromeHTMLDocument;
			}
			return retval;
		}
		[JsonIgnore]
		public ChromeHTMLElement? lastChild
		{
			get => GET_lastChild();
		}
		private ChromeHTMLElement? GET_lastChild()
		{
			ChromeHTMLElement? retval = ChromeDriver.GET_lastChild(sourceIndex);
			if (retval != null)
			{
				retval._document = document != null ? document : this as IChromeHTMLDocument;
			}
			return retval;
		}
		[JsonIgnore]
		public ChromeHTMLElement? nextSibling
		{
			get => GET_nextSibling();
		}
		private ChromeHTMLElement? GET_nextSibling()
		{
			ChromeHTMLElement? retval = ChromeDriver.GET_nextSibling(sourceIndex);
			if (retval != null)
			{
				retval._document = document != null ? document : this as IChromeHTMLDocument;
			}
			return retval;
		}
		[JsonIgnore]
		public ChromeHTMLElement? previousSibling
		{
			get => GET_previousSibling();
		}
		private ChromeHTMLElement? GET_previousSibling()
		{
			ChromeHTMLElement? retval = ChromeDriver.GET_previousSibling(sourceIndex);
			if (retval != null)
			{
				retval._document = document != null ? document : this as IChromeHTMLDocument;
			}
			return retval;
		}
		[JsonIgnore]
		public string? tagName
		{
			get => _tagName;
		}
		[JsonIgnore]
		public string? className
		{
			get => _className;
		}
		[JsonIgnore]
		public string sourceIndex
		{
			get => _sourceIndex;
		}
		[JsonIgnore]
		public int currentIndex
		{
			get => _currentIndex;
		}
		[JsonIgnore]
		public ChromeHTMLElement? parentElement
		{
			// Resolves through the same driver call as parentNode, so both properties return the
			// same kind of proxy.
			get => GET_parentNode();
		}
		[JsonIgnore]
		public string? id
		{
			get => _id;
		}
		[JsonIgnore]
		public string? innerText
		{
			get => GET_innerText();
			// Writes go straight to the driver and nothing is stored locally, so the next read
			// asks the driver again.
			set => Set_innerText(value);
		}
		private string? GET_innerText()
		{
			return ChromeDriver.GET_innerText(sourceIndex);
		}
		private void Set_innerText(string? value)
		{
			ChromeDriver.SET_innerText(sourceIndex, value);
		}
		[JsonIgnore]
		public string? outerText
		{
			get => GET_outerText();
		}
		private string? GET_outerText()
		{
			return ChromeDriver.GET_outerText(sourceIndex);
		}
		[JsonIgnore]
		public string? innerHTML
		{
			get => GET_innerHTML();
		}
		private string? GET_innerHTML()
		{
			return ChromeDriver.GET_innerHTML(sourceIndex);
		}
		[JsonIgnore]
		public string? outerHTML
		{
			get => GET_outerHTML();
		}
		private string? GET_outerHTML()
		{
			return ChromeDriver.GET_outerHTML(sourceIndex);
		}
		[JsonIgnore]
		public string? name
		{
			get => _name;
		}
		[JsonIgnore]
		public string? href
		{
			get => _href;
		}
		[JsonIgnore]
		public string? cssselector
		{
			get => _cssselector;
		}

		//IChromeHTMLDOMNode implementation:
		[JsonIgnore]
		internal IChromeHTMLDocument? _document { get; set; }
		[JsonIgnore]
		public IChromeHTMLDocument? document
		{
			get => _document;
		}
		public string? getAttribute(string name)
		{
			// A cached value is returned without a driver call. A null from the driver returns ""
			// and is not cached, so the next call for that name queries again.
			if (Attributes.ContainsKey(name)) return Attributes[name];
			var retval = ChromeDriver.GET_getAttribute(sourceIndex, name);
			if (retval == null) return "";
			Attributes[name]=retval;
			return retval;
		}
		public Rectangle getBoundingClientRect()
		{
			Rectangle recResult = Rectangle.Empty;
			try
			{
				var retval = ChromeDriver.GET_BoundingClientRect(sourceIndex);
				if (retval == null) return recResult;
				// The four parts are used as left, top, right and bottom, and width and height are
				// derived by subtraction. For example, "10.7,20.2,110.9,70.5" gives X=10 and Y=20,
				// because the casts truncate. Width is 110-10=100 and Height is 70-20=50.
				var resultdoubles = retval.Split(',');
				recResult.X = (int)ClassSystem.ToDouble(resultdoubles[0]);
				recResult.Y = (int)ClassSystem.ToDouble(resultdoubles[1]);
				recResult.Width = (int)ClassSystem.ToDouble(resultdoubles[2]) - recResult.X;
				recResult.Height = (int)ClassSystem.ToDouble(resultdoubles[3]) - recResult.Y;
			}
			catch { };//default Empty on error?
			return recResult;
		}
		public void setAttribute(string name, string value)
		{
			// The cache takes the new value before the driver call, so later getAttribute calls
			// for this name return it without asking the driver.
			Attributes[name] = value;
			ChromeDriver.SET_setAttribute(sourceIndex, name, value);
		}

		public void ScrollIntoView()
		{
			ChromeDriver.SET_ScrollIntoView(sourceIndex);
		}
		//general ChromeHTMLElement Methods:
		public override string? ToString()
		{
			// tagName defaults to "", so the base text appears only when the JSON sets it to null.
			return tagName ?? base.ToString();
		}
		public ChromeHTMLElement?[]? Get_FromCssSelector(string cssselector)
		{
			var retval = ChromeDriver.Get_fromcssselector(sourceIndex, cssselector);
			if (retval != null)
			{
				foreach (var el in retval)
				{
					el._document = document ?? this as IChromeHTMLDocument;
				}
			}
			return retval;
		}
		public string GetCssSelector()
		{
			var retval = ChromeDriver.GET_cssselector(sourceIndex);
			// A null or empty result keeps the stored selector, while a non-empty one replaces it.
			if (string.IsNullOrEmpty(retval)) return _cssselector;
			_cssselector = retval;
			return retval;
		}
		public ChromeHTMLElement? Get_FromTableRowCol(int tableRow, int tableCol)
		{
			// Unlike the other lookups, the returned element is not given a document here.
			return ChromeDriver.Get_fromTableRowCol(sourceIndex, tableRow, tableCol);
		}
		public string execScript(string code, int timeWait)
		{
			// Runs on the page as a whole, and sourceIndex is not passed.
			return ChromeDriver.SET_execScript(code, timeWait);
		}
		public void scrollPage(int offsetX, int offsetY)
		{
			ChromeDriver.SET_scrollPage(offsetX, offsetY);
		}
		public string GetReadyState()
		{
			var retval = ChromeDriver.GET_readyState();
			return retval??"";
		}
		public string GetRelativeCssSelector(string checkcssselector)
		{
			// Passes the stored selector field rather than sourceIndex.
			return ChromeDriver.Get_relativecssselector(cssselector, checkcssselector);
		}
		public string GetAnchorCssSelector(string maincssselector)
		{
			return ChromeDriver.Get_anchorcssselector(sourceIndex, maincssselector);
		}
		public string SaveImage(int type)
		{
			var retval=ChromeDriver.GET_saveImage(sourceIndex, type);
			return retval ?? "";
		}
		public void SimulateClick()
		{
			ChromeDriver.SET_simulateClick(sourceIndex);
		}
		public void SimulateTyping(string text, bool selectall)
		{
			ChromeDriver.SET_simulateTyping(sourceIndex,text, selectall);
		}
		/// <summary>
		/// A per-instance cache of attribute values, filled only by getAttribute and setAttribute.
		/// </summary>
		System.Collections.Generic.Dictionary<string,string> Attributes = new System.Collections.Generic.Dictionary<string, string>();
	}
}
