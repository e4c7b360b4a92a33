using LorbeBex;

class Program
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
