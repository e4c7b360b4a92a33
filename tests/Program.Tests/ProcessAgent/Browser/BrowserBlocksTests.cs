using MainHelpers;
using ProcessAgent;
using ProcessAgent.AutomationHelpers;
using Program.Tests.Agent;
using Xunit;

namespace Program.Tests.Browser;

/// <summary>
/// The agent's browser blocks as a robot runs them (ClassScript.ExecuteBlock with the block's
/// XML): chromium started by LaunchBrowser with the agent's extension, pages served here.
/// </summary>
[Collection("process-agent")]
public class BrowserBlocksTests : IDisposable
{
    private readonly AgentFixture agent;
    private readonly TestSite site = new TestSite();

    public BrowserBlocksTests(AgentFixture agent)
    {
        this.agent = agent;
        // Blocks run inside a robot run, which the Designer's run command starts.
        App.cData.ThisCommand ??= new Command { RunMode = RunModeEnum.CR_RUN };
    }

    public void Dispose()
    {
        Run(new BaseUIBlock { InternalName = "CloseInternet", InternalType = "Chrome", FullClose = true });
        // Only the browser this test process started: other runs on the machine keep theirs.
        foreach (var p in Helpers.SystemInformation.GetProcessesByName("Google Chrome").Where(IsOurs))
            try { p.Kill(true); p.WaitForExit(10000); } catch { }
        ChromeDriver.Reset();
        site.Dispose();
    }

    private static bool IsOurs(System.Diagnostics.Process p)
    {
        try { return File.ReadAllText($"/proc/{p.Id}/stat").Split(") ")[1].Split(' ')[1] == Environment.ProcessId.ToString(); }
        catch { return false; }
    }

    private static PSResult Run(BaseUIBlock block) =>
        PSResult.Deserialize(App.cScript.ExecuteBlock(Serializer.Xml.Serialize(block)));

    private static BlockSelector Css(string css, string index = "0") =>
        new BlockSelector { CSSElement = new[] { new BlockCSSElement { CSS = css, Index = index } } };

    private ProcessID Launch(string page)
    {
        var launched = Run(new BaseUIBlock { InternalName = "LaunchBrowser", InternalType = "Chrome", URL = site.Root + page, AppWaitStart = true, AppWaitStartTime = 20 });
        Assert.False(launched.IsError, launched.ErrorMessage);
        var tab = ProcessID.Deserialize(launched.Result);
        Assert.True(tab.IsInternet);
        return tab;
    }

    private static PSResult Block(string name, ProcessID tab, BlockSelector selector = null, Action<BaseUIBlock> set = null)
    {
        var block = new BaseUIBlock { InternalName = name, InternalType = "Chrome", ProcessID = tab, Selector = selector };
        set?.Invoke(block);
        var result = Run(block);
        Assert.False(result.IsError, $"{name}: {result.ErrorMessage}");
        return result;
    }

    private static string Url(ProcessID tab) => Block("GetUrlTab", tab, new BlockSelector()).Result.Split("|||")[0];

    [Fact]
    public void FormPage_TypeChooseClickNavigate()
    {
        var tab = Launch("/form");
        Assert.Equal("Order", Block("GetUIText", tab, Css("#head"), b => b.UITextType = "Text").Result);

        Block("SetUIText", tab, Css("#q"), b => { b.UITextValue = "Ann Lee"; b.UITextType = "Text"; });
        Block("SelectOption", tab, Css("select"), b => b.UITextValue = "Green");
        Block("ClickUI", tab, Css("#send"), b => { b.Action = "Click"; b.SimulateMessages = true; });
        ChromeDriver.WaitCompleted(10000);
        Assert.Equal(site.Root + "/result?q=Ann+Lee&color=g", Url(tab));
        Assert.Equal("q=Ann Lee;color=g;gift=", Block("GetUIText", tab, Css("#out"), b => b.UITextType = "Text").Result);

        Block("GoBackInternet", tab);
        ChromeDriver.WaitCompleted(10000);
        Assert.Equal(site.Root + "/form", Url(tab));
        Block("GoForwardInternet", tab);
        ChromeDriver.WaitCompleted(10000);
        Block("RefreshPageInternet", tab);
        ChromeDriver.WaitCompleted(10000);
        Assert.Equal(site.Root + "/result?q=Ann+Lee&color=g", Url(tab));
    }

    [Fact]
    public void TablePage_CountReadCollectSaveAssertClickText()
    {
        var tab = Launch("/table");
        Assert.Equal("3", Block("GetElementsCount", tab, Css("tr")).Result);
        var attributes = (System.Collections.IDictionary)Serializer.Binary.Deserialize(
            Block("GetAttributes", tab, Css("a", "1"), b => b.AttributeName = "href").Result);
        Assert.Equal("/result?q=link", attributes["href"]);

        var table = (System.Data.DataTable)Serializer.Binary.Deserialize(Block("CollectDataInternet", tab, Css("table#prices")).Result);
        Assert.Equal(new[] { "Pear", "20" }, table.Rows[table.Rows.Count - 1].ItemArray.Select(v => v.ToString().Trim()).ToArray());

        var direct = Block("SaveImage", tab, Css("#logo"), b => b.TypeMechanizm = "Direct").Result;
        using (var image = SkiaSharp.SKBitmap.Decode(direct))
            Assert.Equal((2, SkiaSharp.SKColors.Red), (image.Width, image.GetPixel(1, 1)));
        var download = Block("SaveImage", tab, Css("#logo"), b => b.TypeMechanizm = "Download").Result;
        Assert.Equal(TestSite.Png, File.ReadAllBytes(download));

        var assert = new System.Collections.Hashtable { ["Сondition"] = "CheckAttribute", ["Attribute"] = "Text", ["CompareType"] = "Equal", ["CompareValue"] = "Apple", ["CompareReply"] = "True" };
        Block("AssertElement", tab, Css("td"), b => b.BlockData = Serializer.Binary.Serialize(assert));
        assert["CompareValue"] = "Plum";
        Assert.True(Run(new BaseUIBlock { InternalName = "AssertElement", InternalType = "Chrome", ProcessID = tab, Selector = Css("td"), BlockData = Serializer.Binary.Serialize(assert) }).IsError);

        Assert.Equal("2", Block("RunJavaScript", tab, null, b => b.JavaScriptCode = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("document.querySelectorAll('li').length"))).Result);
        Block("ScrollPage", tab, null, b => { b.OffsetX = 0; b.OffsetY = 40; });
        Assert.Equal("40", Block("RunJavaScript", tab, null, b => b.JavaScriptCode = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("String(window.scrollY)"))).Result);

        Block("ClickOnTextInternet", tab, null, b => { b.UITextValue = "to result"; b.Action = "Click"; b.SimulateMessages = true; });
        ChromeDriver.WaitCompleted(10000);
        Assert.Equal(site.Root + "/result?q=link", Url(tab));
    }

    [Fact]
    public void Cookies_GetSetRemove()
    {
        var tab = Launch("/form");
        var cookies = (List<System.Net.Cookie>)Serializer.Binary.Deserialize(Block("GetCookies", tab).Result);
        Assert.Equal("1", cookies.Single(c => c.Name == "visit").Value);

        var token = new List<System.Net.Cookie> { new System.Net.Cookie("token", "abc", "/") };
        Block("SetCookies", tab, null, b => { b.URL = site.Root + "/"; b.BinCookies = Serializer.Binary.Serialize(token); });
        Block("RemoveCookies", tab, null, b => { b.URL = site.Root + "/"; b.BinCookies = Serializer.Binary.Serialize(new List<string> { "visit" }); });
        cookies = (List<System.Net.Cookie>)Serializer.Binary.Deserialize(Block("GetCookies", tab).Result);
        Assert.Equal(new[] { "token=abc" }, cookies.Select(c => $"{c.Name}={c.Value}").ToArray());
    }

    [Fact]
    public void TwoTabs_ConnectListClose()
    {
        var first = Launch("/form");
        Block("RunJavaScript", first, null, b => b.JavaScriptCode = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("window.open('/table'); 1")));
        ChromeDriver.WaitCompleted(10000);

        var connected = Block("ConnectBrowser", null, null, b => b.TabName = "Table*");
        var second = ProcessID.Deserialize(connected.Result);
        Assert.Equal("Table page", TabInfo.Deserialize(second.TabInfo).Name);
        Assert.Equal("Apple", Block("GetUIText", second, Css("td"), b => b.UITextType = "Text").Result);
        var all = Block("GetUrlTab", second, new BlockSelector(), b => b.AllTabs = true).Result.Split('\n');
        Assert.Equal(new[] { site.Root + "/form|||Form page", site.Root + "/table|||Table page" }, all);

        // Closing the block's tab leaves the other; the full close ends the browser.
        Block("CloseInternet", second);
        Assert.Equal(new[] { site.Root + "/form|||Form page" }, Block("GetUrlTab", first, new BlockSelector(), b => b.AllTabs = true).Result.Split('\n'));
        Block("CloseInternet", first, null, b => b.FullClose = true);
        Assert.True(SpinWait.SpinUntil(() => !Helpers.SystemInformation.GetProcessesByName("Google Chrome").Any(IsOurs), 10000));
    }

    [Fact]
    public void LaunchBrowser_WithTheCurrentTabAndNoUrlGivesThatTab()
    {
        var tab = Launch("/form");
        var current = Run(new BaseUIBlock { InternalName = "LaunchBrowser", InternalType = "Chrome", UseCurrentTab = true });
        Assert.False(current.IsError, current.ErrorMessage);
        Assert.Equal(TabInfo.Deserialize(tab.TabInfo).TAB, TabInfo.Deserialize(ProcessID.Deserialize(current.Result).TabInfo).TAB);
    }

    [Fact]
    public void HighlightElement_FindsTheElementAtItsScreenRectangle()
    {
        var tab = Launch("/table");
        Block("HighlightElement", tab, Css("#prices"), b => b.HighlightTime = 100);

        // The rectangle the highlight is drawn at: the page's place on the screen plus the
        // element's place in the page.
        var js = "var r = document.getElementById('prices').getBoundingClientRect(); [r.left, r.top, r.width, r.height].map(Math.round).join(',')";
        var inPage = Block("RunJavaScript", tab, null, b => b.JavaScriptCode = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(js))).Result.Split(',').Select(int.Parse).ToArray();
        var page = ChromeDriver.GetDocument().ScreenRectangle;
        var element = App.helpers.FindElement(new BaseUIBlock { InternalType = "Chrome", ProcessID = tab, Selector = Css("#prices") });
        Assert.Equal(new System.Drawing.Rectangle(page.X + inPage[0], page.Y + inPage[1], inPage[2], inPage[3]), element.BoundingRectangle);
    }

    [Fact]
    public void DragAndDrop_MovesTheMouseBetweenTheElements()
    {
        // The mouse acts on the X display, where chromium then shows its window.
        Assert.SkipWhen(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), "no display");
        var tab = Launch("/drag");
        Block("DragAndDrop", tab, Css("#from"), b => b.Selector2 = Css("#to"));
        Assert.Equal(site.Root + "/drag|||dropped on to", Block("GetUrlTab", tab, new BlockSelector()).Result);
    }

    [Fact]
    public void Robot_OpensThePageAndReadsItThroughItsBlocks()
    {
        // The blocks as a robot's PowerShell hands them to the agent (__Block), the tab that
        // LaunchBrowser gives passed on to the next block.
        static string Xml(BaseUIBlock block)
        {
            var xml = Serializer.Xml.Serialize(block);
            return xml.Substring(xml.IndexOf("<block"));
        }
        var launch = Xml(new BaseUIBlock { InternalName = "LaunchBrowser", InternalType = "Chrome", URL = site.Root + "/form", AppWaitStart = true, AppWaitStartTime = 20 });
        var read = Xml(new BaseUIBlock { InternalName = "GetUIText", InternalType = "Chrome", Selector = Css("#head"), UITextType = "Text" });
        int open = read.IndexOf('>') + 1;
        var code = "function MyBrowser{{{block_id}}} {\n"
            + $" $launch = [xml](__Block '{launch}');\n"
            + $" $text = [xml](__Block ('{read.Substring(0, open)}<ProcessID>' + (__Xml $launch.PSResult.Result) + '</ProcessID>{read.Substring(open)}'));\n"
            + " __Info \"{{{block_id}}}\" \"Log\" $text.PSResult.Result;\n return \"{{{connectorBottom}}}\";\n}";
        var dir = Directory.CreateTempSubdirectory("robots").FullName;
        try
        {
            var robot = TestRobot.Build(dir, "browser", "1.25", TestRobot.Start(), new TestRobot.Block("MyBrowser", "Browser", code), TestRobot.End());
            agent.RunPastTheGate(robot, RunModeEnum.CR_RUN);
            Assert.NotNull(agent.Designer.WaitFor(m => m.StartsWith("<info") && m.Contains("<InternalValue>Order") && agent.OfTheRun(m), 60000));
            Assert.True(agent.WaitRunEnded(10000));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
