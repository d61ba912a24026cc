// Starts the game (or the scene named on the command line) and runs the commands read from standard input, one a line.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		var host = new Host();
		host.Start(args.Length > 0 ? args[0] : null);
		Console.WriteLine("data set " + DataContainer<Data.Root>.GetPostfix() + ": " + DataContainer<Data.Root>.Data.packs.Length + " packs");
		string line;
		while (!host.HasQuit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Console.Write(host.Run(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e is ArgumentException ? e.Message : e.ToString()));
			}
		}
		host.Quit();
	}
}
