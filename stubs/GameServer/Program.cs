// Runs the game-server stand-in on the loopback port given as the first argument until Enter is pressed.
using System;

namespace GameServer {
    public static class Program {
        public static void Main(string[] args) {
            using (var server = new Server(args.Length > 0 ? int.Parse(args[0]) : Server.FreePort())) {
                Console.WriteLine("game-server stand-in on " + server.address);
                Console.ReadLine();
            }
        }
    }
}
