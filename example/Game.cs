using System;
using System.Globalization;
using UnityEngine;

// The host: starts the game and runs host commands, as `dotnet run --project example` does and the
// tests do. Output goes to Console.Out.
public static class Game
{
	// A fresh world: PlayerPrefs read from prefsPath (null keeps PlayerPrefs.FilePath), ads offline or
	// not, prefabs and scenes registered, the first scene loaded.
	public static void Boot(string prefsPath, bool offline)
	{
		if (prefsPath != null) PlayerPrefs.FilePath = prefsPath;
		Host.Reset();
		GoogleMobileAds.Api.AdSettings.Reset();
		GoogleMobileAds.Api.AdSettings.Offline = offline;
		Prefabs.Build();
		Scenes.Register();
		Host.LoadFirstScene("SceneLoad");
	}

	// One host command line (a `#` starts a comment). False after `quit`.
	public static bool Run(string commandLine)
	{
		int hash = commandLine.IndexOf('#');
		if (hash >= 0) commandLine = commandLine.Substring(0, hash);
		string[] a = commandLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		try {
			switch (a[0]) {
			case "frames":	Commands.Frames(Int(a, 1, 1));								break;
			case "tap":		Commands.Tap(Arg(a, 1));										break;
			case "slider":	Commands.Slider(Arg(a, 1), Float(a, 2, 0f));					break;
			case "press":	Commands.Press(Arg(a, 1), Int(a, 2, 10));						break;
			case "drag":	Commands.Drag(Float(a, 1, 0f), Float(a, 2, 0f), Int(a, 3, 10));	break;
			case "pinch":	Commands.Pinch(Float(a, 1, 0f), Int(a, 2, 10));				break;
			case "click":	Commands.Click(Float(a, 1, 0f), Float(a, 2, 0f));				break;
			case "goal":	Commands.Goal();												break;
			case "screen":	Commands.Screen();												break;
			case "quit":	return false;
			default:		Console.WriteLine("unknown command: " + a[0]);					break;
			}
		} catch (FormatException) {
			Console.WriteLine("bad arguments: " + commandLine.Trim());
		}
		return true;
	}

	static string Arg(string[] a, int i)
	{
		if (a.Length <= i) throw new FormatException();
		return a[i];
	}

	static int Int(string[] a, int i, int fallback)
	{
		return a.Length <= i ? fallback : int.Parse(a[i], CultureInfo.InvariantCulture);
	}

	static float Float(string[] a, int i, float fallback)
	{
		return a.Length <= i ? fallback : float.Parse(a[i], CultureInfo.InvariantCulture);
	}
}
