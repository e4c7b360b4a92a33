using System.Collections.Concurrent;
using NamedPipeWrapper;
using Xunit;

namespace Program.Tests.Pipes;

public class NamedPipeWrapperTests
{
    private static string NewPipeName() => "test" + Guid.NewGuid().ToString("N").Substring(0, 12);

    private static T Take<T>(BlockingCollection<T> from) =>
        from.TryTake(out var item, 5000) ? item : throw new TimeoutException("nothing arrived");

    [Fact]
    public void RoundTrip_ConnectBothWaysDisconnectReconnect()
    {
        var name = NewPipeName();
        var atServer = new BlockingCollection<string>();
        var atClient = new BlockingCollection<string>();
        var serverEvents = new BlockingCollection<string>();
        var clientDisconnects = new BlockingCollection<string>();

        NamedPipeServer<string> NewServer()
        {
            var server = new NamedPipeServer<string>(name);
            server.ClientConnected += c => serverEvents.Add("connected");
            server.ClientDisconnected += c => serverEvents.Add("disconnected");
            server.ClientMessage += (c, m) => { atServer.Add(m); c.PushMessage("re:" + m); };
            server.Start();
            return server;
        }

        var server = NewServer();
        var client = new NamedPipeClient<string>(name, ".");
        client.ServerMessage += (c, m) => atClient.Add(m);
        client.Disconnected += c => clientDisconnects.Add("disconnected");
        client.Start();

        Assert.True(client.WaitForConnection(5000));
        Assert.Equal("connected", Take(serverEvents));
        Assert.True(client.IsConnected);
        Assert.True(server.IsConnected);

        // The length prefix counts UTF-8 bytes, so non-ASCII text arrives whole.
        client.PushMessage("привет|||1");
        Assert.Equal("привет|||1", Take(atServer));
        Assert.Equal("re:привет|||1", Take(atClient));
        server.PushMessage("to all");
        Assert.Equal("to all", Take(atClient));

        // The server goes away: the client sees it and, with AutoReconnect, comes back to a new
        // server of the same name.
        server.Stop();
        Assert.Equal("disconnected", Take(serverEvents));
        Assert.Equal("disconnected", Take(clientDisconnects));
        Assert.False(client.IsConnected);
        var server2 = NewServer();
        Assert.True(client.WaitForConnection(5000));
        Assert.Equal("connected", Take(serverEvents));
        client.PushMessage("again");
        Assert.Equal("again", Take(atServer));
        Assert.Equal("re:again", Take(atClient));

        // The client leaves: the server sees it and the client stays away.
        client.Stop();
        Assert.Equal("disconnected", Take(serverEvents));
        Assert.Equal("disconnected", Take(clientDisconnects));
        Assert.False(client.IsConnected);
        server2.Stop();
    }

    [Fact]
    public void Server_TalksToSeveralClientsAtOnce()
    {
        // Each client gets a pipe of its own, so a client that stays connected does not keep
        // the next one out, and answers go only to the client that asked.
        var name = NewPipeName();
        var server = new NamedPipeServer<string>(name);
        server.ClientMessage += (c, m) => c.PushMessage(m + " from " + c.Name);
        server.Start();

        var clients = new List<NamedPipeClient<string>>();
        var answers = new List<BlockingCollection<string>>();
        for (int i = 0; i < 2; i++)
        {
            var client = new NamedPipeClient<string>(name, ".");
            var answer = new BlockingCollection<string>();
            client.ServerMessage += (c, m) => answer.Add(m);
            client.Start();
            Assert.True(client.WaitForConnection(5000));
            clients.Add(client);
            answers.Add(answer);
        }

        clients[0].PushMessage("a");
        clients[1].PushMessage("b");
        Assert.StartsWith("a from Client ", Take(answers[0]));
        Assert.StartsWith("b from Client ", Take(answers[1]));
        Assert.Empty(answers[0]);

        foreach (var client in clients) client.Stop();
        server.Stop();
    }

    [Fact]
    public void Client_WithoutServer_TimesOutAndStops()
    {
        var client = new NamedPipeClient<string>(NewPipeName(), ".");
        Exception error = null;
        client.Error += e => error = e;
        client.Start();
        Assert.False(client.WaitForConnection(300));
        Assert.False(client.IsConnected);
        client.PushMessage("dropped");
        client.Stop();
        Thread.Sleep(200);
        Assert.Null(error);
    }
}
