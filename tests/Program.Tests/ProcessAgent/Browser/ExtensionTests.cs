using ProcessAgent.AutomationHelpers;
using Xunit;

namespace Program.Tests.Browser;

/// <summary>
/// The extension in chromium, reached through NamedPipeWrapper's host by the agent's ChromeDriver: the DOM
/// calls the browser blocks do not make themselves (the element tree, selectors and anchors,
/// table cells, typing).
/// </summary>
[Collection("process-agent")]
public class ExtensionTests
{
    private static string Block(string css, int index = 0) => $"<cssselector><index>{index}</index><css>{css}</css></cssselector>";

    /// <summary>The agent's driver, joined afresh to the browser the test started.</summary>
    public static void Connect()
    {
        lock (ChromeDriver.InitializeLock) ChromeDriver.Reset();
        Assert.True(SpinWait.SpinUntil(() => { ChromeDriver.Initialize(); return ChromeDriver.IsConnected; }, 30000), "the extension did not answer");
        Assert.True(SpinWait.SpinUntil(() => ChromeDriver.GET_currentTabStatus()?.IsCompleted == true, 10000));
    }

    [Fact]
    public void ChromeDriver_WalksTheTreeAndFindsBySelectors()
    {
        using var site = new TestSite();
        using var browser = new TestBrowser(site.Root + "/form");
        try
        {
            Connect();
            ClassNativeElement.FindElementFlag = FindElementEnum.None;
            var document = ChromeDriver.GetDocument();
            Assert.Equal(site.Root + "/form", document.url);

            // The document holds HTML; BODY is HTML's last child; H1 and FORM come first in it.
            var html = document.childNodes.Single();
            Assert.Equal("HTML", html.tagName);
            var h1 = html.lastChild.firstChild;
            Assert.Equal("head", h1.id);
            Assert.Equal("FORM", h1.nextSibling.tagName);
            Assert.Equal("BODY", h1.parentNode.tagName);
            Assert.Equal("H1", h1.nextSibling.previousSibling.tagName);

            // A block finds the element, and the element's own selector finds it again; by text,
            // the innermost element holding it.
            var input = document.Get_FromCssSelector(Block("input")).First();
            Assert.Equal("q", input.name);
            Assert.Equal(input.sourceIndex, document.Get_FromCssSelector(input.GetCssSelector()).Single().sourceIndex);
            Assert.Equal("send", document.Get_FromCssSelector("<cssselector><css>*</css><text>S?nd</text><index>0</index></cssselector>").Single().id);
            ClassNativeElement.FindElementFlag = FindElementEnum.IsMultiple;
            Assert.Equal(2, document.Get_FromCssSelector(Block("input")).Length);
            ClassNativeElement.FindElementFlag = FindElementEnum.None;

            // The anchor's selector leads from the label to the input beside it.
            var label = document.Get_FromCssSelector(Block("label")).Single();
            var anchored = input.GetAnchorCssSelector(label.GetCssSelector());
            Assert.Equal(input.sourceIndex, label.Get_FromCssSelector(anchored).Single().sourceIndex);

            // Typing replaces or adds; the live value is read back.
            input.SimulateTyping("Ann", true);
            input.SimulateTyping(" Lee", false);
            Assert.Equal("Ann Lee", input.getAttribute("value"));
            var select = document.Get_FromCssSelector(Block("select")).Single();
            Assert.Equal("Red|||Green|||Blue", ChromeDriver.GET_SelectValues(select.sourceIndex));
            Assert.Equal("False", ChromeDriver.SET_setOption(select.sourceIndex, "Black"));
        }
        finally
        {
            lock (ChromeDriver.InitializeLock) ChromeDriver.Reset();
        }
    }

    [Fact]
    public void ChromeDriver_TableCellsCountFromOne()
    {
        using var site = new TestSite();
        using var browser = new TestBrowser(site.Root + "/table");
        try
        {
            Connect();
            var table = ChromeDriver.GetDocument().Get_FromCssSelector(Block("#prices")).Single();
            Assert.Equal("20", table.Get_FromTableRowCol(3, 2).innerText);
            Assert.Equal("TR", table.Get_FromTableRowCol(2, 0).tagName);
            Assert.Null(table.Get_FromTableRowCol(9, 1));
        }
        finally
        {
            lock (ChromeDriver.InitializeLock) ChromeDriver.Reset();
        }
    }
}
