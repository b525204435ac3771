// Stand-in for the game's server, run on its own: dotnet run --project stubs/GameServer -- [port [config file]]
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 0, null, args.Length > 1 ? args[1] : null);
            server.Log = Console.Out;
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            Console.WriteLine("Game server listening on " + server.BaseAddress + " (Ctrl+C stops it)");
            stop.WaitOne();
            server.Stop();
        }
    }
}
