// Stand-in for the Unity engine: rendering types (Renderer, Material, textures, sprites, lights, canvas,
// legacy GUI elements, particles, gizmos). Nothing is drawn; they keep state only.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Color color = Color.white;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; textures.TryGetValue(name, out t); return t; }
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	// material/materials give this renderer's own instances: a copy of each shared material is made the
	// first time it is asked for, and takes its place.
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];
		bool[] own = new bool[0];

		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = (Material[])value.Clone(); own = new bool[mats.Length]; }
		}
		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) sharedMaterials = new[] { value }; else { mats[0] = value; own[0] = false; } }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
		}
		public Material material
		{
			get { if (mats.Length == 0) return null; Own(0); return mats[0]; }
			set { sharedMaterial = value; }
		}

		void Own(int i)
		{
			if (own[i] || mats[i] == null) return;
			mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
			own[i] = true;
		}

		// A clone points at the same materials but owns none of them.
		internal override void OnCloned()
		{
			mats = (Material[])mats.Clone();
			own = new bool[mats.Length];
		}
	}

	public class Light : Behaviour { }

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
	}

	public static class RenderSettings
	{
		public static Color ambientLight;

		// A new world's lighting.
		internal static void ResetState() => ambientLight = new Color(0.21f, 0.23f, 0.26f, 1f);
	}

	// Legacy GUI elements (screen-space texture and text).
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUISkin : Object { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static partial class Debug
	{
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
