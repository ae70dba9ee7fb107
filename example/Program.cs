// Starts the game and reads typed lines from standard input, printing the screen after each.
using System;

public static class Program
{
	public static int Main()
	{
		GameHost.StartServer();
		if (GameHost.server != null)
		{
			GameHost.server.OnRequest += line => Console.WriteLine("[server] " + (line.Length > 300 ? line.Substring(0, 300) + "…" : line));
		}
		GameHost.Start();
		Console.Write(GameHost.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				if (!GameHost.Execute(line))
				{
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
			Console.Write(GameHost.Screen());
		}
		return 0;
	}
}
