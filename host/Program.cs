using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// `dotnet run --project host`: starts the game and reads one command a line from standard input.
    /// The game's log goes to standard error, or to the file named by the GAME_LOG setting.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            var logFile = Environment.GetEnvironmentVariable("GAME_LOG");
            if (!string.IsNullOrEmpty(logFile)) Debug.Output = new StreamWriter(logFile, true) { AutoFlush = true };
            var player = new Player();
            player.Boot();
            Console.WriteLine("ready");
            string line;
            while (!player.Quitted && (line = Console.ReadLine()) != null)
            {
                var output = player.Command(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            if (!player.Quitted) player.Command("quit");
            return 0;
        }
    }
}
