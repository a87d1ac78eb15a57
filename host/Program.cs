using System;
using System.IO;

namespace Host
{
	/// <summary>Starts the game at scene Logo, as the device would, then runs the commands read from
	/// standard input or from the file given as argument, one a line.</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Runner runner = new Runner(Console.Out);
			runner.Start("Logo");
			string line;
			while (!runner.Quit && (line = input.ReadLine()) != null)
			{
				try { runner.Execute(line); }
				catch (Exception e) { Console.WriteLine("error: " + e.GetBaseException().Message); }
			}
			return 0;
		}
	}
}
