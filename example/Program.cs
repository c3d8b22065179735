using System;
using UnityEngine;

// `dotnet run --project example [--offline] [--prefs FILE]`: starts the game and reads host commands,
// one per line, from standard input until `quit`, the end of the input, or Application.Quit.
static class Program
{
	static int Main(string[] args)
	{
		bool offline = false;
		string prefs = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--offline") offline = true;
			else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else { Console.Error.WriteLine("usage: example [--offline] [--prefs FILE] < commands"); return 2; }
		}

		Game.Boot(prefs, offline);
		string line;
		while (!Host.QuitRequested && (line = Console.In.ReadLine()) != null) {
			if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#")) Console.WriteLine("> " + line.Trim());
			try {
				if (!Game.Run(line)) break;
			} catch (Exception e) {
				// A script's exception ends its frame, as in the engine; the host goes on.
				Console.WriteLine("EXCEPTION " + e);
			}
		}
		// The player closing: the prefs are written as the engine does when an app quits.
		if (Host.QuitRequested) Console.WriteLine("(the game quit)");
		else PlayerPrefs.Save();
		return 0;
	}
}
