// The start: `dotnet run --project example [-- --seed N] [--prefs FILE]`, then commands on standard input, one a line.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int seed = 1;
		string prefs = "blindninja.prefs";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--seed")
				seed = int.Parse(args[i + 1]);
			else if (args[i] == "--prefs")
				prefs = args[i + 1];
		}
		Host host = new Host(prefs, seed);
		Console.WriteLine(host.Status());
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			string shown = host.Execute(line);
			if (shown.Length > 0)
				Console.Write(shown);
			Console.WriteLine(host.Status());
		}
	}
}
