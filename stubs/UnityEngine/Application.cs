// Stand-in for the Unity engine: Application, Screen, SleepTimeout, Debug (logging), LayerMask.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		// Saves the prefs like a quitting player does and tells the host to end its loop.
		public static void Quit()
		{
			PlayerPrefs.Save();
			Host.QuitRequested = true;
		}
		public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static partial class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}
}
