// Stand-in for the Unity engine: immediate-mode GUI (IMGUI). Nothing is drawn: each OnGUI pass records
// what it drew and which buttons it offered, with screen rects (GUI coordinates, y from the top), and a
// button answers true when the host's click of the frame falls in it.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct GuiDraw { public Rect rect; public string texture; }
	public struct GuiButton { public Rect rect; public string text; public string style; }

	public class GUIStyle
	{
		public string name;
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public static class GUI
	{
		public static GUISkin skin;

		internal static List<GuiDraw> draws = new List<GuiDraw>();
		internal static List<GuiButton> buttons = new List<GuiButton>();
		static Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		static Vector2? click;

		// Called by the frame loop before the OnGUI calls of a frame; click is in GUI coordinates or null.
		internal static void BeginPass(Vector2? clickPoint)
		{
			draws.Clear();
			buttons.Clear();
			groups.Clear();
			offset = Vector2.zero;
			click = clickPoint;
		}

		internal static void EndPass() { click = null; }

		internal static void ResetState() { BeginPass(null); skin = null; }

		static Rect ToScreen(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() { offset = groups.Pop(); }

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null) draws.Add(new GuiDraw { rect = ToScreen(position), texture = image.name });
		}

		public static bool Button(Rect position, string text) { return Button(position, text, "button"); }

		// The first button holding the click takes it.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect r = ToScreen(position);
			buttons.Add(new GuiButton { rect = r, text = text, style = style.name });
			if (click == null || !r.Contains(click.Value)) return false;
			click = null;
			return true;
		}
	}
}
