using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Threading;
using NamedPipeWrapper;
using Program_Setting;
using Request_Constructor.Properties;
using Request_Constructor.Services;
using Request_Constructor.Views;
using Xunit;

namespace Program.Tests.RequestConstructor;

/// <summary>
/// The window keeps its settings in the user's config folder; these tests point that folder at a
/// temporary one, so they run alone.
/// </summary>
[CollectionDefinition(nameof(RequestConstructorCollection), DisableParallelization = true)]
public class RequestConstructorCollection { }

[Collection(nameof(RequestConstructorCollection))]
public class RequestConstructorTests : IDisposable
{
    private readonly string _config = Directory.CreateTempSubdirectory("rc-config").FullName;
    private readonly string _oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

    public RequestConstructorTests() => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _config);

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfig);
        try { Directory.Delete(_config, true); } catch { }
    }

    private static MainWindow Open()
    {
        var window = new MainWindow();
        window.Show();
        // Loaded (which reads the settings) is raised from the dispatcher.
        Dispatcher.UIThread.RunJobs();
        return window;
    }

    private static void Click(Interactive control) =>
        control.RaiseEvent(new RoutedEventArgs(control is MenuItem ? MenuItem.ClickEvent : Button.ClickEvent));

    private static void SelectMethod(MainWindow w, string method) =>
        w.TypeQue.SelectedItem = w.TypeQue.Items.Cast<ComboBoxItem>().First(i => (string)i.Content == method);

    private static async Task<string> Send(MainWindow w)
    {
        Click(w.btnSend);
        for (int i = 0; i < 600 && w.txtResponse.Text == Resources.WFR; i++) await Task.Delay(25);
        return w.txtResponse.Text;
    }

    private static string ErrorShown(MainWindow w) =>
        ((TextBlock)((StackPanel)w.OwnedWindows.Single().Content).Children[0]).Text;

    [AvaloniaTheory]
    [InlineData("Get", 0)]
    [InlineData("Post", 3)]
    [InlineData("Put", 2)]
    [InlineData("Patch", 1)]
    [InlineData("Delete", 0)]
    [InlineData("Head", 0)]
    [InlineData("Options", 0)]
    public async Task Send_EachMethodAndBodyKind_ReachesTheServerAndShowsTheResponse(string method, int bodyKind)
    {
        using var server = new EchoServer();
        var w = Open();
        w.tbxURL.Text = server.Url + "items";
        SelectMethod(w, method);
        MainWindow.DataItemsParam[0].Insert(0, new MainWindow.MyData { Switch = true, Key = "q", Value = "a b" });
        MainWindow.DataItemsParam[1].Insert(0, new MainWindow.MyData { Switch = true, Key = "X-Token", Value = "t1" });
        new[] { w.bdnone, w.bdform_data, w.bdx_www_form_urlencoded, w.bdraw }[bodyKind].IsChecked = true;
        if (bodyKind == 3) w.txtParam2.Text = "{\"n\":5}";
        else MainWindow.DataItemsParam[2].Insert(0, new MainWindow.MyData { Switch = true, Key = "f", Value = "1 & 2" });

        string shown = await Send(w);

        var got = server.Next();
        Assert.Equal(method.ToUpperInvariant(), got.Method);
        Assert.Equal("t1", got.Headers["X-Token"]);
        switch (bodyKind)
        {
            case 0:
                // Without a body the Params rows go into the address.
                Assert.Equal("/items?q=a%20b", got.PathAndQuery);
                Assert.Equal("", got.Body);
                break;
            case 1:
                Assert.StartsWith("multipart/form-data; boundary=", got.ContentType);
                Assert.Contains("name=f", got.Body);
                Assert.Contains("1 & 2", got.Body);
                break;
            case 2:
                Assert.Equal("application/x-www-form-urlencoded", got.ContentType);
                Assert.Equal("f=1+%26+2", got.Body);
                break;
            case 3:
                // The raw body takes its type from the Content-type header row.
                Assert.Equal("application/json", got.ContentType);
                Assert.Equal("{\"n\":5}", got.Body);
                break;
        }
        Assert.StartsWith("HTTP/1.1 200 OK", shown);
        Assert.Contains("X-Echo: yes", shown);
        if (method != "Head") Assert.Contains($"{got.Method} {got.PathAndQuery}", shown);
    }

    [AvaloniaTheory]
    [InlineData("http", "", "http GET http://127.0.0.1:")]
    [InlineData("socks4", "bob", "socks4 user=bob")]
    [InlineData("socks5", "", "socks5")]
    public async Task Send_ThroughAProxy_GoesByTheProxy(string type, string user, string seen)
    {
        using var server = new EchoServer();
        using var proxy = new LocalProxy();
        var w = Open();
        w.tbxURL.Text = server.Url + "via";
        var row = MainWindow.ProxyItemsParam[0];
        row.Switch = true;
        row.Address = "127.0.0.1:" + proxy.Port;
        row.Type = type;
        row.Username = user;

        string shown = await Send(w);

        Assert.True(proxy.Seen.TryTake(out var line, 5000), shown);
        Assert.StartsWith(seen, line);
        Assert.Equal("/via", server.Next().PathAndQuery);
        Assert.StartsWith("HTTP/1.1 200 OK", shown);
    }

    [AvaloniaFact]
    public async Task RowsSwitchedOffInTheTextView_AreNotSent()
    {
        using var server = new EchoServer();
        var w = Open();
        w.tbxURL.Text = server.Url;
        w.TabCont1.SelectedIndex = 1;
        Click(w.btnVisRej);
        Assert.True(w.txtParam1.IsVisible);
        // A line starting with // is a row switched off.
        w.txtParam1.Text = "X-On: 1\n//X-Off: 2";
        Click(w.btnVisRej);
        Assert.True(w.dbGreedParams1.IsVisible);
        Assert.False(MainWindow.DataItemsParam[1].Single(r => r.Key == "X-Off").Switch);

        await Send(w);

        var got = server.Next();
        Assert.Equal("1", got.Headers["X-On"]);
        Assert.Null(got.Headers["X-Off"]);
    }

    [AvaloniaFact]
    public void Base64MenuItems_EncodeAndDecodeTheSelectedCell()
    {
        var w = Open();
        var row = MainWindow.DataItemsParam[0][0];
        row.Key = "k";
        row.Value = "héllo";
        w.dbGreedParams0.SelectedItem = row;
        var items = w.dbGreedParams0.ContextMenu.Items.OfType<MenuItem>().ToList();

        Click(items.Single(i => (string)i.Header == Resources.ToBase64));
        Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("héllo")), row.Value);

        Click(items.Single(i => (string)i.Header == Resources.FromBase64));
        Assert.Equal("héllo", row.Value);
    }

    [AvaloniaFact]
    public void Configuration_SavedClearedAndLoaded_ComesBack()
    {
        var w = Open();
        w.tbxURL.Text = "http://127.0.0.1:1/saved";
        SelectMethod(w, "Put");
        MainWindow.DataItemsParam[0].Insert(0, new MainWindow.MyData { Switch = true, Key = "q", Value = "1" });
        w.txtTimeoute.Text = "7";
        string file = Path.Combine(_config, "saved.jsn");
        Assert.True(w.SaveConfiguration(file));

        Click(w.btnClearAll);
        Assert.Equal("", w.tbxURL.Text);
        Assert.DoesNotContain(MainWindow.DataItemsParam[0], r => r.Key == "q");

        // What the Load button does once the file is picked.
        var loaded = w.LoadConfiguration(file);
        typeof(MainWindow).GetField("pSetting", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(w, loaded);
        w.ApplyLoadedSetting(loaded);

        Assert.Equal("http://127.0.0.1:1/saved", w.tbxURL.Text);
        Assert.Equal("Put", ((ComboBoxItem)w.TypeQue.SelectedItem).Content);
        Assert.Equal("7", w.txtTimeoute.Text);
        Assert.Contains(MainWindow.DataItemsParam[0], r => r.Key == "q" && r.Value == "1" && r.Switch);
    }

    [AvaloniaFact]
    public void Settings_AreKeptBetweenRuns()
    {
        var first = Open();
        first.tbxURL.Text = "http://127.0.0.1:1/kept";
        first.txtTimeoute.Text = "12";
        first.chkSSLVer.IsChecked = true;
        first.Close();

        var second = Open();
        Assert.Equal("http://127.0.0.1:1/kept", second.tbxURL.Text);
        Assert.Equal("12", second.txtTimeoute.Text);
        Assert.True(second.chkSSLVer.IsChecked);
    }

    [AvaloniaFact]
    public void Settings_FileThatIsNotJson_OpensWithTheDefaults()
    {
        var folder = Directory.CreateDirectory(Path.Combine(_config, "Sherpa RPA Data", "Setting"));
        File.WriteAllText(Path.Combine(folder.FullName, "Request_Constructor.json"), "not json");

        var w = Open();

        Assert.Contains(MainWindow.DataItemsParam[1], r => r.Key == "Content-type");
    }

    [AvaloniaFact]
    public void TextView_KeepsSlashesInValues_AndABadLineLeavesTheRows()
    {
        var w = Open();
        w.TabCont1.SelectedIndex = 1;
        Click(w.btnVisRej);
        w.txtParam1.Text = "//X-Url: http://a/b";
        Click(w.btnVisRej);
        Assert.Equal("http://a/b", MainWindow.DataItemsParam[1].Single(r => r.Key == "X-Url").Value);

        Click(w.btnVisRej);
        // A line with more than two colons is refused.
        w.txtParam1.Text = "X-On: 1\nX-Bad: 1:2:3";
        Click(w.btnVisRej);
        Assert.True(w.txtParam1.IsVisible);
        Assert.Contains(MainWindow.DataItemsParam[1], r => r.Key == "X-Url");
    }

    [AvaloniaTheory]
    [InlineData("no content type")]
    [InlineData("two proxies")]
    public async Task Send_IsRefused_WithAnErrorShown(string fault)
    {
        using var server = new EchoServer();
        var w = Open();
        w.tbxURL.Text = server.Url;
        if (fault == "no content type")
        {
            // Post needs a content type: from the Content-type header row or a body kind.
            SelectMethod(w, "Post");
            MainWindow.DataItemsParam[1].Single(r => r.Key == "Content-type").Switch = false;
        }
        else
        {
            MainWindow.ProxyItemsParam[0].Switch = true;
            MainWindow.ProxyItemsParam.Add(new MainWindow.ProxyData { Switch = true, Address = "127.0.0.1:1", Type = "http" });
        }

        await Send(w);

        Assert.Equal(fault == "two proxies" ? Resources.OnlyOne : Resources.setthe, ErrorShown(w));
        Assert.False(server.Requests.TryTake(out _, 300));
    }

    [AvaloniaFact]
    public void AddAsBlock_SendsARestClientBlockOnTheDesignersPipe()
    {
        int hash = 23;
        foreach (char c in Environment.UserName) hash = hash * 31 + c;
        var messages = new BlockingCollection<string>();
        var designer = new NamedPipeServer<string>("DiagramDesigner" + hash);
        designer.ClientMessage += (connection, message) => messages.Add(message);
        designer.Start();
        try
        {
            var w = Open();
            w.tbxURL.Text = "http://127.0.0.1:1/api";
            SelectMethod(w, "Post");
            MainWindow.DataItemsParam[1].Insert(0, new MainWindow.MyData { Switch = true, Key = "X-Token", Value = "t1" });

            Click(w.But2);

            Assert.True(messages.TryTake(out var message, 5000));
            string[] parts = message.Split('|');
            string Decode(string s) => Encoding.UTF8.GetString(Convert.FromBase64String(s));
            Assert.Equal("AddBlocks", Decode(parts[0]));
            var block = XElement.Parse(Decode(parts[1])).Element("block");
            Assert.Equal("RestClient", block.Element("InternalName").Value);
            Assert.Equal("\"http://127.0.0.1:1/api\"", block.Element("Url").Value);
            Assert.Equal("Post", block.Element("TypeRequest").Value);
            Assert.Contains("\"X-Token\" = \"t1\"", block.Element("ListHeaders").Value);
        }
        finally
        {
            designer.Stop();
        }
    }

    [AvaloniaFact]
    public void AddAsBlock_WithoutTheDesigner_ShowsTheError()
    {
        var w = Open();
        w.tbxURL.Text = "http://127.0.0.1:1/api";

        Click(w.But2);

        Assert.Contains("DiagramDesigner", ErrorShown(w));
    }

    private static async Task<string> SendWith(string url, Action<ProgramSetting> set)
    {
        var setting = new ProgramSetting { tbxURL_Text = url, SelQue = "Get" };
        set(setting);
        using var client = new HttpSyncClient(setting);
        return await client.Get();
    }

    [Fact]
    public async Task HttpSyncClient_TimeoutAndRedirects_FollowTheSettings()
    {
        using var server = new EchoServer();
        Assert.StartsWith("Error:", await SendWith(server.Url + "slow", s => s.Timeout = 1));
        Assert.StartsWith("HTTP/1.1 302", await SendWith(server.Url + "redirect", s => s.MaxAutomaticRedirections = 0));
        Assert.StartsWith("HTTP/1.1 200", await SendWith(server.Url + "redirect", s => s.MaxAutomaticRedirections = 1));
    }

    [Fact]
    public async Task HttpSyncClient_PreAuthenticate_AnswersTheLoginChallenge()
    {
        using var server = new EchoServer(basicAuth: true);
        Assert.StartsWith("HTTP/1.1 401", await SendWith(server.Url, s => { s.preUser = "ann"; s.prePass = "secret"; }));
        string shown = await SendWith(server.Url, s => { s.PreAuthenticate = true; s.preUser = "ann"; s.prePass = "secret"; });
        Assert.Contains("user=ann|secret", shown);
    }

    [Fact]
    public async Task HttpSyncClient_SslVerification_RejectsASelfSignedServerOnlyWhenOn()
    {
        using var server = new SelfSignedHttpsServer();
        Assert.EndsWith("secure", await SendWith(server.Url, s => s.SSL_Verification = false));
        Assert.StartsWith("Error:", await SendWith(server.Url, s => s.SSL_Verification = true));
    }
}
