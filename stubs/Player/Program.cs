// Stand-in for the Unity player: the start. Commands come from standard input, one a line.
using System;
using System.Text;

public static class Program
{
    public static int Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        PlayerConsole player = new PlayerConsole();
        player.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!player.Execute(line, Console.Out)) break;
        return 0;
    }
}
