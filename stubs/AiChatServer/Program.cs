// Starts the stand-in AI chat service: AiChatServer [port] [key]; the key may also come from
// AI_STUB_KEY. It serves on 127.0.0.1 until stopped.
using AiChatServer;

int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
string key = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("AI_STUB_KEY");

using var server = new ChatServer(port, key);
server.Start();
Console.WriteLine($"AI chat stand-in on http://127.0.0.1:{port}/v1/chat/completions");
await Task.Delay(Timeout.Infinite);
