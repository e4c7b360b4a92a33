using System.Collections.Concurrent;
using System.Text;
using Helpers;
using NamedPipeWrapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Browser;

/// <summary>
/// The extension in chromium, reached through 017's host by a pipe client that speaks as the
/// agent's ChromeDriver does: "requestId ESC packet" out, "returnId ESC packet" back with the
/// answer base64-encoded in data, the scripts handed over when the extension asks (GetScripts).
/// </summary>
[Collection("browser")]
public class ExtensionTests
{
    private sealed class DriverPipe : IDisposable
    {
        private readonly NamedPipeClient<string> client;
        private readonly ConcurrentDictionary<string, BlockingCollection<JObject>> waits = new();
        private readonly string background, content;
        private int next = 1000;

        public DriverPipe()
        {
            var folder = Path.Combine(TestBrowser.RepoRoot(), "019_ProcessAgent", "src", "ResourceJS");
            background = File.ReadAllText(Path.Combine(folder, "background.js"));
            content = File.ReadAllText(Path.Combine(folder, "content.js"));
            client = new NamedPipeClient<string>($"ProcessAgentHost{SystemInformation.GetUserSessionId()}", ".");
            client.ServerMessage += OnMessage;
            client.Start();
            Assert.True(client.WaitForConnection(30000), "the extension's host did not come up");
            Call("OnProductVersionChanged", "");
        }

        private void OnMessage(NamedPipeConnection<string, string> connection, string message)
        {
            var parts = message.Split((char)27);
            var packet = JObject.Parse(parts[1]);
            if (waits.TryGetValue(parts[0], out var wait)) wait.Add(packet);
            else if ((string)packet["functionCall"] == "GetScripts")
                Push(new JObject { ["requestId"] = (next++).ToString(), ["returnId"] = packet["requestId"], ["functionCall"] = "",
                    ["data"] = "", ["background"] = background, ["content"] = content });
        }

        private void Push(JObject packet) =>
            client.PushMessage((string)packet["requestId"] + (char)27 + packet.ToString(Formatting.None));

        public string Call(string functionCall, object data)
        {
            var id = (next++).ToString();
            var wait = waits[id] = new BlockingCollection<JObject>();
            Push(new JObject { ["requestId"] = id, ["returnId"] = "", ["functionCall"] = functionCall,
                ["data"] = data is string s ? s : JsonConvert.SerializeObject(data), ["background"] = "", ["content"] = "" });
            Assert.True(wait.TryTake(out var answer, 20000), $"no answer to {functionCall}");
            return Encoding.UTF8.GetString(Convert.FromBase64String((string)answer["data"] ?? ""));
        }

        public T Call<T>(string functionCall, object data) => JsonConvert.DeserializeObject<T>(Call(functionCall, data));

        public void WaitLoaded(string title)
        {
            for (int i = 0; i < 100; i++)
            {
                var tab = Call<JObject>("GET_currentTabStatus", new { });
                if ((string)tab["status"] == "complete" && (string)tab["title"] == title) return;
                Thread.Sleep(100);
            }
            Assert.Fail($"{title} did not load");
        }

        public void Dispose() => client.Stop();
    }

    private static string Block(string css, int index = 0) => $"<cssselector><index>{index}</index><css>{css}</css></cssselector>";

    [Fact]
    public void Extension_AnswersChromeDriverCallsOnPages()
    {
        using var site = new TestSite();
        using var browser = new TestBrowser(site.Root + "/form");
        using var driver = new DriverPipe();
        driver.WaitLoaded("Form page");

        var document = driver.Call<JObject>("GetDocument", "");
        Assert.Equal(site.Root + "/form", (string)document["url"]);
        Assert.Equal("complete", driver.Call("GET_readyState", new { }));

        // The document's child is the HTML element; below it, BODY's children in order.
        var html = driver.Call<JArray>("Get_childNodes", new { sourceindex = "" }).Single();
        Assert.Equal("HTML", (string)html["tagName"]);
        var body = driver.Call<JObject>("GET_lastChild", new { sourceindex = (string)html["sourceIndex"] });
        Assert.Equal("H1", (string)driver.Call<JObject>("GET_firstChild", new { sourceindex = (string)body["sourceIndex"] })["tagName"]);

        // A selector block finds the element; the element's own selector finds it again.
        var input = driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = Block("input"), IsMultiple = "False" }).Single();
        Assert.Equal("q", (string)input["name"]);
        var again = driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = (string)input["cssselector"], IsMultiple = "False" }).Single();
        Assert.Equal((string)input["sourceIndex"], (string)again["sourceIndex"]);
        var inputs = driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = Block("input"), IsMultiple = "True" });
        Assert.Equal(2, inputs.Count);
        var byText = driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = "<cssselector><css>button</css><text>S*d</text></cssselector>" });
        Assert.Equal("send", (string)byText.Single()["id"]);

        // Typing, choosing an option, ticking and clicking send the form.
        var q = (string)input["sourceIndex"];
        driver.Call("SET_simulateTyping", new { sourceindex = q, text = "Ann", selectall = "True" });
        driver.Call("SET_simulateTyping", new { sourceindex = q, text = " Lee", selectall = "False" });
        Assert.Equal("Ann Lee", driver.Call("GET_getAttribute", new { sourceindex = q, attributename = "value" }));
        var select = (string)driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = Block("select") }).Single()["sourceIndex"];
        Assert.Equal("Red|||Green|||Blue", driver.Call("GET_SelectValues", new { sourceindex = select }));
        Assert.Equal("True", driver.Call("SET_setOption", new { sourceindex = select, text = "Blue" }));
        Assert.Equal("False", driver.Call("SET_setOption", new { sourceindex = select, text = "Black" }));
        var gift = (string)driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = Block("input", 1) }).Single()["sourceIndex"];
        driver.Call("SET_setAttribute", new { sourceindex = gift, name = "checked", value = "true" });
        var send = (string)byText.Single()["sourceIndex"];
        var rect = driver.Call("GET_BoundingClientRect", new { sourceindex = send, Scale = "1" }).Split(',').Select(double.Parse).ToArray();
        Assert.True(rect[2] > rect[0] && rect[3] > rect[1]);
        driver.Call("SET_simulateClick", new { sourceindex = send });
        driver.WaitLoaded("Result");
        var result = driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = Block("#out") }).Single();
        Assert.Equal("q=Ann Lee;color=b;gift=yes", driver.Call("GET_innerText", new { sourceindex = (string)result["sourceIndex"] }));

        // History, scripts and cookies.
        driver.Call("SET_currentTabGoBack", new { url = "" });
        driver.WaitLoaded("Form page");
        Assert.Equal("3", driver.Call("SET_execScript", new { code = Convert.ToBase64String(Encoding.UTF8.GetBytes("1 + 2")) }));
        Assert.Equal("Order", driver.Call("SET_execScript", new { code = Convert.ToBase64String(Encoding.UTF8.GetBytes("document.getElementById('head').innerText")) }));
        var cookies = driver.Call<JArray>("Get_cookies", new { tabindex = "0", url = site.Root + "/form" });
        Assert.Equal("1", (string)cookies.Single(c => (string)c["name"] == "visit")["value"]);
        driver.Call("Set_cookies", new { url = site.Root + "/", listcookies = JsonConvert.SerializeObject(new[] { new { name = "token", value = "abc", path = "/", session = "true" } }) });
        driver.Call("Remove_cookies", new { url = site.Root + "/", listnames = "visit" });
        var names = driver.Call<JArray>("Get_cookies", new { tabindex = "0", url = site.Root + "/" }).Select(c => (string)c["name"]).ToArray();
        Assert.Equal(new[] { "token" }, names);
    }

    [Fact]
    public void Extension_TabsTablesImagesAndAnchors()
    {
        using var site = new TestSite();
        using var browser = new TestBrowser(site.Root + "/table");
        using var driver = new DriverPipe();
        driver.WaitLoaded("Table page");
        var first = driver.Call<JObject>("GET_currentTab", new { });

        // A table cell by row and column, counted from 1.
        var table = (string)driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = Block("#prices") }).Single()["sourceIndex"];
        var cell = driver.Call<JObject>("Get_fromTableRowCol", new { sourceindex = table, tablerow = 3, tablecol = 2 });
        Assert.Equal("20", driver.Call("GET_innerText", new { sourceindex = (string)cell["sourceIndex"] }));

        // The image as data and as its address.
        var logo = (string)driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = Block("#logo") }).Single()["sourceIndex"];
        Assert.Equal(site.Root + "/logo.png", driver.Call("GET_saveImage", new { sourceindex = logo, type = "1" }));
        var data = driver.Call("GET_saveImage", new { sourceindex = logo, type = "0" });
        Assert.StartsWith("data:image/png;base64,", data);

        // The anchor selector leads from the anchor (the first link) to the element (the second).
        var links = driver.Call<JArray>("Get_fromcssselector", new { sourceindex = "", cssselector = Block("a"), IsMultiple = "True" });
        var anchored = driver.Call("Get_anchorcssselector", new { sourceindex = (string)links[1]["sourceIndex"], maincssselector = (string)links[0]["cssselector"] });
        var fromAnchor = driver.Call<JArray>("Get_fromcssselector", new { sourceindex = (string)links[0]["sourceIndex"], cssselector = anchored }).Single();
        Assert.Equal((string)links[1]["sourceIndex"], (string)fromAnchor["sourceIndex"]);

        // A second tab: the current one moves with it, the list has both, SET_Tab goes back.
        driver.Call("SET_execScript", new { code = Convert.ToBase64String(Encoding.UTF8.GetBytes("window.open('/form')")) });
        var list = new JObject();
        for (int i = 0; i < 50 && ((string)list["tabs"] ?? "").Split("|||").Length < 2; i++, Thread.Sleep(100))
            list = driver.Call<JObject>("GET_listTabs", new { });
        var ids = ((string)list["tabs"]).Split("|||");
        Assert.Equal(2, ids.Length);
        var second = ids.Single(id => id != (string)first["tabs"]);
        driver.Call("SET_Tab", new { tabindex = second });
        driver.WaitLoaded("Form page");
        Assert.Contains("/form|||Form page", driver.Call("GET_allUrlTitleTab", new { }));
        driver.Call("SET_removeTab", new { tabindex = second });
        driver.Call("SET_Tab", new { tabindex = (string)first["tabs"] });
        Assert.Equal(site.Root + "/table|||Table page", driver.Call("GET_currentUrlTitleTab", new { }));
        driver.Call("SET_currentTabUrl", new { url = Convert.ToBase64String(Encoding.UTF8.GetBytes(site.Root + "/result?q=x")) });
        driver.WaitLoaded("Result");
    }
}
