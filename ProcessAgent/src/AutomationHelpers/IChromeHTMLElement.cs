/*
 * Members an HTML element exposes: tag, class, id, name and href, text and markup, attributes,
 * parent element and owning document. It also offers actions that click, type, scroll into view or
 * save an image. Several members yield CSS selectors, either the element's own or one relative to
 * or anchored on another selector passed in. The bounding rectangle comes back as a System.Drawing
 * Rectangle.
 */
using System.Drawing;
using System.Runtime.InteropServices.JavaScript;

namespace ProcessAgent.AutomationHelpers
{
    public interface IChromeHTMLElement
    {
        string tagName { get; }

        string className { get; }

        string sourceIndex { get; }

        int currentIndex { get; }

        ChromeHTMLElement parentElement { get; }

        string id { get; }

        /// <summary>
        /// innerText is the only property here with a setter.
        /// </summary>
        string innerText { get; set; }

        IChromeHTMLDocument document { get; }

        string outerText { get; }

        string innerHTML { get; }

        string outerHTML { get; }

        string name { get; }

        string href { get; }

        Rectangle getBoundingClientRect();

        string cssselector { get; }

        string getAttribute(string name);

        void setAttribute(string name, string text);

        string GetRelativeCssSelector(string checkcssselector);

        string GetAnchorCssSelector(string maincssselector);

        string SaveImage(int type);

        void SimulateClick();

        void ScrollIntoView();

        string GetCssSelector();

        void SimulateTyping(string text, bool selectall);
    }
}
