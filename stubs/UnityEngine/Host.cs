// Stand-in for the Unity engine: the host side of the engine (what the Unity player does around the
// scripts): the world of objects, the frame loop, scene loads and the host's controls.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, creation order
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static bool deferAwake;      // a scene builder is running
		static readonly List<(double due, int frame, Action action)> scheduled = new List<(double, int, Action)>();
		static Vector2? click;
		static bool inFrame;

		public static bool BuildingPrefabs { get; set; }
		public static bool QuitRequested { get; internal set; }
		public static List<GuiDraw> GuiDraws => GUI.draws;
		public static List<GuiButton> GuiButtons => GUI.buttons;

		public static void Reset()
		{
			foreach (GameObject go in objects) Drop(go);
			foreach (GameObject go in prefabs.Values) Drop(go);
			objects.Clear();
			pendingDestroy.Clear();
			scenes.Clear();
			prefabs.Clear();
			scheduled.Clear();
			deferAwake = BuildingPrefabs = QuitRequested = inFrame = false;
			click = null;
			SceneManager.ResetState();
			Time.ResetState();
			// The screen size is fixed at 720 by 1280 after each reset, whereas Unity reports the
			// real display.
			Screen.width = 720;
			Screen.height = 1280;
			Resources.ResetState();
			PlayerPrefs.Load();
			GUI.ResetState();
			Physics.ResetState();
			Input.ResetState();
			AudioListener.ResetState();
			RenderSettings.ResetState();
		}
		static void Drop(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform) Drop(child.gameObject);
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string resourcesPath, GameObject prefab) => prefabs[resourcesPath] = prefab;
		public static void LoadFirstScene(string name) => LoadScene(name);
		public static void ClickAt(float x, float y) => click = new Vector2(x, y);

		public static void Schedule(float realSeconds, Action action) =>
			scheduled.Add((Time.realtime + realSeconds, inFrame ? Time.frameCount : Time.frameCount - 1, action));

		public static void Frame()
		{
			inFrame = true;
			foreach (var s in scheduled.ToArray())
				if (s.frame < Time.frameCount && Time.realtime >= s.due - 1e-9)
				{
					scheduled.Remove(s);
					s.action();
				}

			foreach (MonoBehaviour mb in Scripts())
				if (mb.onState && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					mb.Message("Start");
				}

			Time.fixedAccumulator += Time.deltaTime;
			while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Pass("FixedUpdate");
				Time.inFixedStep = false;
				Physics.StepTriggers();
			}
			Pass("Update");
			Pass("LateUpdate");
			GUI.BeginPass(click);
			click = null;
			// OnGUI runs once per frame in this stub, whereas Unity calls it at least for layout
			// and repaint, and again for each input event.
			Pass("OnGUI");
			GUI.EndPass();

			while (pendingDestroy.Count > 0)
			{
				Object[] doomed = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in doomed) Object.DestroyImmediate(o);
			}
			string next = SceneManager.pending;
			if (next != null) LoadScene(next);

			Time.Advance();
			inFrame = false;
		}

		static List<MonoBehaviour> Scripts()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void Pass(string method)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.onState && mb.started && !mb.destroyed) mb.Message(method);
		}

		// Single-mode load: roots not kept by DontDestroyOnLoad go, the builder runs, then Awake/OnEnable on
		// the new objects in creation order, then sceneLoaded. Start follows before their first Update.
		static void LoadScene(string name)
		{
			SceneManager.pending = null;
			// An unregistered scene throws in this stub, whereas Unity logs an error that the
			// scene could not be loaded.
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.persistent) go.DestroyNow();
			SceneManager.active = name;
			deferAwake = true;
			try { build(); }
			finally { deferAwake = false; }
			foreach (GameObject go in objects.ToArray()) go.Activate(false);
			SceneManager.RaiseLoaded();
		}
	}
}
