using System.Threading;
using ZenmeNixHost;

class Program
{
    static void Main(string[] args)
    {
        App.Start();
        // App.Start leaves no server when another ZenmeNixHost runs or the start failed: then
        // this one ends.
        while (App.ThisServer != null)
        {
            Thread.Sleep(1000);
        }
        App.Stop();
    }
}
