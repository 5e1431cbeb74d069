// Stands in for the game's server: runs GameServer.Server until killed.
// Usage: dotnet run --project stubs/GameServer -- PORT SETTINGS_JSON_FILE SETTINGS_VERSION
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

var server = new GameServer.Server();
server.Start(int.Parse(args[0]), File.ReadAllText(args[1]), long.Parse(args[2]));
Console.WriteLine($"Game server listening on http://127.0.0.1:{args[0]}/");

var stop = new ManualResetEventSlim();
Action<PosixSignalContext> onSignal = (context) =>
{
    context.Cancel = true;
    stop.Set();
};
using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
{
    stop.Wait();
}
server.Stop();
Console.WriteLine("Game server stopped");
