using System;
using System.IO;
using ServerStandIn;

/// <summary>
/// A player at the example: a fresh run of the game on its own data folder, commands typed in and the
/// printed text read back. A test that needs a working voucher code or currency adds it through its own
/// call on Server before or during the run.
/// </summary>
public sealed class Player : IDisposable
{
    public readonly PlatformServer Server;
    public readonly string DataDir;
    public ExampleSession Session;

    public Player(PlatformServer server = null, string dataDir = null)
    {
        Server = server ?? new PlatformServer();
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "example-tests", Guid.NewGuid().ToString("N"));
        Session = ExampleSession.Start(DataDir, Server);
        Session.TakeOutput();
    }

    /// <summary>Types the commands one after another and returns all they printed.</summary>
    public string Type(params string[] commands)
    {
        string printed = "";
        foreach (string command in commands)
        {
            printed += Session.Execute(command);
        }
        return printed;
    }

    /// <summary>Quits and starts the game again on the same data folder and server.</summary>
    public void Restart()
    {
        Session.Dispose();
        Session = ExampleSession.Start(DataDir, Server);
        Session.TakeOutput();
    }

    public void Dispose()
    {
        Session.Dispose();
        Server.Dispose();
    }
}
