// The game started as the Player starts it (stubs/Player), on a fresh PlayerPrefs folder and, when asked,
// with the game-server stand-in on a free loopback port. One game at a time: the game has static state.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    public PlayerConsole Player { get; private set; }
    public Server Server { get; }
    public string Prefs { get; }
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly bool ownServer;

    /// <summary>
    /// prefs names a folder to reuse, else a fresh temp one; with no server passed, one is started
    /// unless withServer is false.
    /// </summary>
    public Game(bool withServer = true, string prefs = null, Server server = null)
    {
        Prefs = prefs ?? Directory.CreateTempSubdirectory("arcade-prefs").FullName;
        Server = server ?? (withServer ? Server.Start(0, Path.Combine(Prefs, "server-state.json")) : null);
        // A server passed in belongs to the caller; Dispose stops only a server this game started.
        ownServer = server == null;
        // Redirected before Start so the startup log, such as the splash line, lands in Log;
        // Dispose restores the previous writer.
        Console.SetOut(log);
        Start();
    }

    /// <summary>What the game and the engine logged so far.</summary>
    public string Log => log.ToString();

    /// <summary>Runs Player commands; answers what they printed.</summary>
    public string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands) Player.Execute(command, output);
        return output.ToString();
    }

    /// <summary>Signs in (random numbers seeded with 1) and, unless told not to, clicks through the newcomer guide.</summary>
    public Game Enter(bool guide = true)
    {
        // Seeded before sign-in so the room's random draws repeat; GameRoomTests count on what
        // seed 1 gives.
        UnityEngine.Random.InitState(1);
        Do("click MainPanel/tran_Bg/Bg/btn_Login", "wait 5");
        if (guide)
            for (int i = 1; i <= 5; i++) Do($"click NewcomerGuidePanel/Bg/tran_Guide_{i}/GuideImg/btn_Guide_{i}");
        return this;
    }

    /// <summary>Quits and starts the game again on the same PlayerPrefs folder and server.</summary>
    public void Restart()
    {
        Start();
    }

    void Start()
    {
        Engine.Reset();
        // Nulling SystemManager's static non-public fields keeps nothing from the previous run in
        // them, so a restart reads the PlayerPrefs folder again.
        foreach (FieldInfo field in typeof(SystemManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            field.SetValue(null, null);
        Engine.DataPath = Assets();
        Engine.PersistentDataPath = Prefs;
        // Without a server the address is null, and every web request fails with "Cannot connect
        // to destination host".
        Engine.ServerBaseAddress = Server?.BaseAddress;
        Player = new PlayerConsole();
        Player.Start();
    }

    /// <summary>The repository's asset folder, wherever the tests were built.</summary>
    static string Assets([CallerFilePath] string here = "") =>
        Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "001_Assets", "src", "Assets"));

    void Stop()
    {
        Engine.Reset();
    }

    public void Dispose()
    {
        Stop();
        Console.SetOut(console);
        if (ownServer) Server?.Stop();
    }
}
