// Command line of the server stand-in: dotnet run --project stubs/Server -- PORT [BUNDLE_FOLDER]
// Serves on 127.0.0.1:PORT until Ctrl+C or the process is told to end.
using System;
using System.Threading;

static class ServerProgram
{
    static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: Server PORT [BUNDLE_FOLDER]");
            return 2;
        }
        GameServer server = new GameServer();
        server.Start(port, args.Length > 1 ? args[1] : null);
        Console.WriteLine("listening on http://127.0.0.1:" + server.Port + "/");
        ManualResetEventSlim done = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
        done.Wait();
        server.Stop();
        return 0;
    }
}
