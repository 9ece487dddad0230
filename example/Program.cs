// The start: opens the game in the hub (or the scene named as the first argument) and plays it from commands on standard input, one a line
// (look, tap NAME, touch, hold SECONDS, swipe DIRECTION, key NAME, wait SECONDS, quit).
using System;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Runner.Boot(args.Length > 0 ? args[0] : "CharacterSelect");
			Console.WriteLine(Runner.Look());
			string line;
			while (!Runner.Quit && (line = Console.ReadLine()) != null)
			{
				string output = Runner.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			Runner.Shutdown();
			return 0;
		}
	}
}
