// Starts the orchestrator's stand-in: OrchestratorServer [port] [data folder]. It serves on
// 127.0.0.1 (port 5791 unless given) from the data folder (./orchestrator-data unless given)
// and prints each request until stopped.
using OrchestratorServer;

int port = args.Length > 0 ? int.Parse(args[0]) : 5791;
string data = args.Length > 1 ? args[1] : Path.Combine(Environment.CurrentDirectory, "orchestrator-data");

await using var server = new Orchestrator(port, data) { Trace = Console.WriteLine };
await server.StartAsync();
Console.WriteLine($"Orchestrator stand-in on http://127.0.0.1:{port}, data in {Path.GetFullPath(data)}");
await server.WaitForShutdownAsync();
