// Stand-in for the Unity engine: Resources. Assets are the files of the "Resources" folder beside the
// running assembly, found by path without extension (the extension gives the type), and the prefabs the
// host registered under their path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static Dictionary<string, List<string>> files;   // path without extension -> files

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			if (Host.prefabs.TryGetValue(path, out GameObject prefab))
				return type.IsAssignableFrom(typeof(GameObject)) ? prefab : null;
			if (cache.TryGetValue((path, type), out Object cached) && cached) return cached;
			files ??= ScanFolder();
			if (!files.TryGetValue(path, out List<string> candidates)) return null;
			foreach (string file in candidates)
			{
				Object asset = Make(Path.GetExtension(file).ToLowerInvariant(), type);
				if (asset == null) continue;
				asset.name = Path.GetFileNameWithoutExtension(file);
				cache[(path, type)] = asset;
				return asset;
			}
			return null;
		}

		static Object Make(string extension, Type type)
		{
			switch (extension)
			{
				case ".png" when type == typeof(Sprite): return new Sprite();
				case ".png" when type.IsAssignableFrom(typeof(Texture2D)): return new Texture2D();
				case ".wav" when type.IsAssignableFrom(typeof(AudioClip)): return new AudioClip();
				case ".mat" when type.IsAssignableFrom(typeof(Material)): return new Material();
				default: return null;
			}
		}

		static Dictionary<string, List<string>> ScanFolder()
		{
			var map = new Dictionary<string, List<string>>();
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return map;
			foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
				string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
				if (!map.TryGetValue(key, out List<string> list)) map[key] = list = new List<string>();
				list.Add(file);
			}
			return map;
		}

		// The asset leaves the cache; a later Load gives a fresh one. null does nothing.
		public static void UnloadAsset(Object asset)
		{
			if (ReferenceEquals(asset, null)) return;
			foreach (var pair in new List<KeyValuePair<(string, Type), Object>>(cache))
				if (ReferenceEquals(pair.Value, asset)) cache.Remove(pair.Key);
		}

		// Nothing to free: unused assets are left to the garbage collector.
		public static void UnloadUnusedAssets() { }

		internal static void ResetState()
		{
			cache.Clear();
			files = null;
		}
	}
}
