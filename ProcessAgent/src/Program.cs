using ProcessAgent;

class EntryPoint
{
    static void Main(string[] args)
    {
        App.Start();
        while (App.IsWork)
        {
            Thread.Sleep(1000);
        }
        App.Stop();
    }
}
