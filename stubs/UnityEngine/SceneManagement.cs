// Stand-in for the Unity engine: UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode).
// The scenes themselves are built by the host's registered builders (Host.RegisterScene).
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static string active = "", pending;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => new Scene { name = active };
		// Takes effect at the end of the frame (single mode only: the scripts load no additive scenes).
		public static void LoadScene(string sceneName) => pending = sceneName;
		public static void LoadScene(string sceneName, LoadSceneMode mode) => pending = sceneName;

		internal static void RaiseLoaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
		internal static void ResetState()
		{
			active = "";
			pending = null;
			sceneLoaded = null;
		}
	}
}
