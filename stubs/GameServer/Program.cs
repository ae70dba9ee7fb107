// Runs the game-server stand-in on 127.0.0.1 until stopped: GarlaRo.GameServer [port].
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			using (Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 5080))
			{
				Console.WriteLine("game server stand-in on " + server.url);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
