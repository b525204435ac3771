// Stand-in for the Unity player: the start. Commands come from standard input, one a line.
// Unless ARCADE_SERVER names a server, the game-server stand-in runs in this process on a free loopback port.
using System;
using System.Text;
using GameServer;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Server server = null;
        if (string.IsNullOrEmpty(Engine.ServerBaseAddress))
        {
            server = Server.Start();
            Engine.ServerBaseAddress = server.BaseAddress;
        }
        PlayerConsole player = new PlayerConsole();
        player.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!player.Execute(line, Console.Out)) break;
        server?.Stop();
        return 0;
    }
}
