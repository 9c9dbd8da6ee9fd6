// The start: dotnet run --project example -- PREFS_FILE LEVEL, then one command a line on standard input.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 2 || !int.TryParse(args[1], out int level) || level < 0 || level >= Scenes.Count)
		{
			Console.WriteLine("usage: dotnet run --project example -- PREFS_FILE LEVEL (0 main menu, 1 tutorial, 2-" + (Scenes.Count - 1) + " levels)");
			return 2;
		}
		Host.Start(args[0], level);
		Console.WriteLine("commands: frames N, key K, touch X Y, tap NAME, swipe left|right, click NAME, move NAME X Y Z, explode X Y Z, unlockall, show, quit");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Host.Run(line)) break;
		}
		return 0;
	}
}
