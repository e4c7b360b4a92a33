/*
 * Read-only view of a page document: title, url, referrer, ready state, charset, domain, protocol
 * and cookie as strings, plus its four screen edges as integers.
 */
namespace ProcessAgent.AutomationHelpers
{
    public interface IChromeHTMLDocument
    {
        string title { get; }

        string url { get; }

        string referrer { get; }

        string readyState { get; }

        string charset { get; }

        string domain { get; }

        string protocol { get; }

        string Cookie { get; }

        int screenLeft { get; }

        int screenRight { get; }

        int screenTop { get; }

        int screenBottom { get; }
    }
}
