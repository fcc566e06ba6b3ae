// Starts the game-server stand-in (GameServer.cs): dotnet run --project stubs/GameServer [port] [gift-codes file]
// (port default 8080, codes default GiftCodes.json beside the program); then set GAME_SERVER_URL=http://127.0.0.1:<port>.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string codes = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "GiftCodes.json");
            using var server = new GameServerStandIn(port, codes).Start();
            Console.WriteLine("Game server stand-in at " + server.Url + " (set GAME_SERVER_URL to it); Ctrl+C stops it");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
