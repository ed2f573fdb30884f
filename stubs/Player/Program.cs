// Stands in for the Unity player: the host that starts the game, runs its frames and feeds it the
// player's input read from standard input.
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (Host host = Host.Start(null, null, 5080, Environment.GetEnvironmentVariable("GAME_SERVER_STATE")
                ?? System.IO.Path.Combine(Directory.GetCurrentDirectory(), "ServerData.json")))
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    string reply = host.Command(line);
                    if (reply != null)
                    {
                        Console.WriteLine(reply);
                    }
                }
                host.Settle();
            }
            return 0;
        }
    }
}
