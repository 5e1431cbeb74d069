using System;
using System.IO;

/// <summary>
/// Starts the game and reads commands from standard input, one a line, until quit or the end of input.
/// Options: --server URL (the game server), --data DIR (where PlayerPrefs are kept).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string server = "http://127.0.0.1:8095";
        string data = Path.Combine(Environment.CurrentDirectory, ".playerprefs");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--server")
            {
                server = args[i + 1];
            }
            else if (args[i] == "--data")
            {
                data = args[i + 1];
            }
        }
        GamePlayer.Start(server, data);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!GamePlayer.Execute(line))
            {
                break;
            }
        }
    }
}
