// Stand-in for the game's servers (the maker's platform, the version check and the prayer times): runs
// PlatformServer as its own process.
using System;
using System.Threading;

namespace ServerStandIn;

/// <summary>
/// Entry point of <c>dotnet run --project stubs/Server</c>.
/// </summary>
public static class Program
{
    /// <summary>
    /// Starts the server (optional <c>--data FILE</c> seed), prints its address and each request, and runs until
    /// Enter, end of input or Ctrl+C.
    /// </summary>
    public static void Main(string[] args)
    {
        string dataFile = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                dataFile = args[i + 1];
            }
        }

        ManualResetEvent done = new ManualResetEvent(false);
        using (PlatformServer server = new PlatformServer(dataFile))
        {
            server.Verbose = true;
            server.Start();
            Console.WriteLine("Server stand-in listening on " + server.Url);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                done.Set();
            };
            Thread input = new Thread(() =>
            {
                Console.In.ReadLine();
                done.Set();
            });
            input.IsBackground = true;
            input.Start();
            done.WaitOne();
        }
    }
}
