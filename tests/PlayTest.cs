/*
 * Base for the xunit play tests, which share one game server started on a free loopback port the
 * first time the class is used. Each test sends console output to its own buffer and clears the
 * game's static state in the constructor, putting the console back on Dispose. Start points
 * PlayerPrefs at a fresh temporary folder, seeds saved progress and starts GamePlayer against the
 * server. Run then plays typed commands and returns only what they printed. Parallel runs are
 * turned off because the console and the game state are shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the player's scenes and typed commands, against an in-process game server.
/// </summary>
public abstract class PlayTest : IDisposable
{
    protected static readonly int Port = FreePort();
    /// <summary>
    /// Initializers run in order, so Port is set before StartServer reads it.
    /// </summary>
    protected static readonly GameServer.Server Server = StartServer();
    protected static string Url => "http://127.0.0.1:" + Port;
    /// <summary>
    /// Picks a port that was free a moment ago, so nothing is expected to answer there.
    /// </summary>
    protected static string NoServer => "http://127.0.0.1:" + FreePort();

    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    /// <summary>
    /// Length of the buffered output that Run has already returned.
    /// </summary>
    private int mark;
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;

    protected PlayTest()
    {
        Console.SetOut(output);
        MainMenuManager.instance = null;
        GameInfo.Settings = null;
        GameInfo.SettingsVersion = 0;
        GameInfo.LevelsCompleted = 0;
        GameInfo.LevelsFailed = 0;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static GameServer.Server StartServer()
    {
        var server = new GameServer.Server();
        server.Start(Port, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "DefaultSettings.json")), 2);
        return server;
    }

    /// <summary>
    /// Starts the game with the saved progress at level, plays the loading scene into the main menu
    /// and returns what was printed.
    /// </summary>
    protected string Start(int level = 1, string server = null, bool saveProgress = true)
    {
        // Setting this drops the cached PlayerPrefs, so they reload from this test's folder.
        Application.persistentDataPath = data;
        if (saveProgress)
        {
            // For level 3 this stores Level 2 and LevelNow 3.
            PlayerPrefs.SetInt("Level", level - 1);
            PlayerPrefs.SetInt("LevelNow", level);
        }
        GamePlayer.Start(server ?? Url, data);
        return Run("wait 0.5");
    }

    protected string Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            GamePlayer.Execute(command);
        }
        string all = output.ToString();
        // If the buffer holds 120 characters and mark is 80, this returns the last 40 and mark
        // becomes 120.
        string printed = all.Substring(mark);
        mark = all.Length;
        return printed;
    }

    protected static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    protected static bool Shown(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

    /// <summary>
    /// The balls not taken yet, lowest first.
    /// </summary>
    protected static int[] Numbers()
    {
        // Green-tagged balls and balls with a disabled collider count as taken.
        return UnityEngine.Object.FindObjectsOfType<GameButton>().Where(b => !b.CompareTag("Green") && b.GetComponent<Collider>().enabled)
            .Select(b => (int)b.currentNumber).OrderBy(n => n).ToArray();
    }

    /// <summary>
    /// Taps the balls in ascending order, waiting while the next one is still hidden below.
    /// </summary>
    protected string TapInOrder()
    {
        string printed = "";
        while (Numbers().Length > 0)
        {
            printed += Run("tap " + Numbers()[0]);
            // When the lowest ball could not be tapped, wait and retry it; if the tap worked, the
            // lowest number has changed and the text won't match.
            if (printed.EndsWith("Nothing to tap: " + Numbers().FirstOrDefault() + "\n"))
            {
                printed += Run("wait 1");
            }
        }
        // The final wait lets the last tap's effects print.
        return printed + Run("wait 1.5");
    }

    protected string FailFingerLevel()
    {
        return Run("click StartButton", "wait 40");
    }
}
