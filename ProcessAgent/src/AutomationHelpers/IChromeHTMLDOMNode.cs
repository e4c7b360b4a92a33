/*
 * DOM-style navigation over ChromeHTMLElement nodes: parent, child and sibling links, lookup by
 * CSS selector (returning an array) or by table row and column, running script code with a wait
 * time, scrolling the page by an offset and reading the ready state.
 */
namespace ProcessAgent.AutomationHelpers
{
    public interface IChromeHTMLDOMNode
    {
        ChromeHTMLElement parentNode { get; }

        ChromeHTMLElement[] childNodes { get; }

        ChromeHTMLElement firstChild { get; }

        ChromeHTMLElement lastChild { get; }

        ChromeHTMLElement nextSibling { get; }

        ChromeHTMLElement previousSibling { get; }

        ChromeHTMLElement[] Get_FromCssSelector(string cssselector);

        ChromeHTMLElement Get_FromTableRowCol(int tableRow, int tableCol);

        string execScript(string code, int timeWait);

        void scrollPage(int offsetX, int offsetY);

        string GetReadyState();
    }
}
