// The start: `dotnet run --project example [--server URL] [--data DIR]`, then one command a line.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        // Stays null when no --server flag is given; Start receives it as it is.
        string server = null;
        string data = Path.Combine(Path.GetTempPath(), "CardGameExample");
        // The i + 1 bound means a flag is read only when a value follows it, so a trailing flag on
        // its own is ignored. Unrecognised words are skipped one at a time.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--server")
            {
                server = args[++i];
            }
            else if (args[i] == "--data")
            {
                data = args[++i];
            }
        }

        TextWriter stdout = Console.Out;
        // The session is disposed when the loop ends, either by a quit command or at end of input.
        using (ExampleSession session = ExampleSession.Start(data, server))
        {
            // Output gathered during start-up is printed before the help text.
            stdout.Write(session.TakeOutput());
            stdout.WriteLine(ExampleSession.Help);
            string line;
            // Quit is checked before the next read, so a quitting command ends the loop without
            // waiting for another line. Blank lines are skipped and not echoed.
            while (!session.Quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    stdout.WriteLine("> " + line.Trim());
                    stdout.Write(session.Execute(line));
                }
            }
        }
    }
}
