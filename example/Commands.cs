/*
 * Lets a script drive the running game as a player would and prints what follows; most public
 * methods here carry out one host command. Each method finds its scene objects at call time by
 * tag, name or path. It then feeds input through Input.SetTouches, Host.ClickAt or SendMessage,
 * advances the world with Host.Frame, and writes a short report to Console. The touch methods
 * clear the touches after their last frame, so no finger stays down into the next command, and
 * frame loops stop once Host.QuitRequested is set. Screen and Walk build the full readout, and the
 * formatting helpers keep its paths and numbers locale-independent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host commands (design.md "Host commands").
public static class Commands
{
	/// <summary>
	/// Found again on every use, so objects that a scene load replaces are picked up; a missing
	/// object gives null through Get.
	/// </summary>
	static CS_ValueHolder ValueHolder { get { return Get<CS_ValueHolder>(GameObject.FindWithTag("ValueHolder")); } }
	static CS_GameManager GameManager { get { return Get<CS_GameManager>(GameObject.Find("GameManager")); } }

	static T Get<T>(GameObject go) where T : Component
	{
		return go != null ? go.GetComponent<T>() : null;
	}

	public static void Frames(int n)
	{
		// Zero or negative n runs no frame, and a quit stops the loop early.
		for (int i = 0; i < n && !Host.QuitRequested; i++) Host.Frame();
	}

	// ---- uGUI ----

	public static void Tap(string name)
	{
		// Matches the button's value as text as well as its path, so either the value's digits or
		// a path suffix picks the button.
		HostButton b = Pick(UnityEngine.Object.FindObjectsOfType<HostButton>(), name, x => x.value.ToString());
		if (b == null) { Console.WriteLine("no active button " + name); return; }
		Console.WriteLine("tap " + Shown(b.transform) + " [" + b.value + "]");
		b.receiver.gameObject.SendMessage("MessageReceiverFromButton", b.value);
	}

	public static void Slider(string name, float value)
	{
		// The value function returns null, so sliders match by path only.
		HostSlider s = Pick(UnityEngine.Object.FindObjectsOfType<HostSlider>(), name, x => null);
		if (s == null) { Console.WriteLine("no active slider " + name); return; }
		Slider sl = s.GetComponent<Slider>();
		// Set before the message, because SliderValueChanged carries only the id and the new value
		// has to be on the slider already.
		sl.value = value;
		Console.WriteLine("slider " + Shown(s.transform) + " = " + F(sl.value));
		s.receiver.gameObject.SendMessage("SliderValueChanged", s.id);
	}

	// The topmost (last in the hierarchy) active control whose path ends with name, or whose value is name.
	static T Pick<T>(T[] all, string name, Func<T, string> value) where T : Component
	{
		// Each match overwrites found, so the last match in the array wins; no match returns null.
		T found = null;
		foreach (T c in all) {
			string path = PathOf(c.transform);
			// The "/" before name keeps matches to whole segments: "bt_close" matches
			// ".../menu/bt_close" but "close" does not.
			if (value(c) == name || path == name || path.EndsWith("/" + name)) found = c;
		}
		return found;
	}

	// ---- touches ----

	static Touch T(int id, Vector2 pos, Vector2 delta, TouchPhase phase)
	{
		return new Touch { fingerId = id, position = pos, deltaPosition = delta, phase = phase };
	}

	// A finger held on a control-pane button: start, reset, H, V, FF (the current machine's) or a
	// button's name (bt_start_0). Aimed through the sub camera at the button every frame.
	public static void Press(string name, int frames)
	{
		CS_GameManager gm = GameManager;
		if (gm == null) { Console.WriteLine("no control pane here"); return; }
		// A short name gets the current machine's suffix: "start" with gameType 1 becomes
		// "bt_start_1".
		if (!name.StartsWith("bt_")) name = "bt_" + name + "_" + ValueHolder.gameType;
		GameObject bt = GameObject.Find(name);
		if (bt == null) { Console.WriteLine("no pane button " + name); return; }
		Camera cam = gm.gSubCamera.GetComponent<Camera>();
		Vector2 p = Vector2.zero;
		// Runs frames + 1 frames: with 10, one Began, nine Stationary, then Ended; with 0 only
		// Began is sent before the touches are cleared.
		for (int i = 0; i <= frames && !Host.QuitRequested; i++) {
			// Recomputed each frame because the sub camera can move while the finger is down.
			p = cam.WorldToScreenPoint(bt.transform.position);
			Input.SetTouches(T(0, p, Vector2.zero, i == 0 ? TouchPhase.Began : i < frames ? TouchPhase.Stationary : TouchPhase.Ended));
			Host.Frame();
		}
		Input.SetTouches();
		// Only the last point is tested, against the sub camera's pixel rect.
		bool seen = cam.pixelRect.Contains(p);
		Console.WriteLine("press " + name + " at (" + F(p.x) + ", " + F(p.y) + ")" + (seen ? "" : " - off the pane camera's view") + ", state " + gm.gameState);
	}

	// The middle of the camera area (the screen above the control pane), y from the bottom.
	static Vector2 CameraArea()
	{
		CS_ValueHolder vh = ValueHolder;
		// paneTop lies 200 units, scaled by Hi_h, above bottomLine. The y midpoint is flipped
		// against Screen.height: with offsetY 0, paneTop 1000 and height 1200, y is 700.
		float paneTop = vh.bottomLine - 200f * vh.Hi_h;
		return new Vector2((vh.offsetX + vh.rightLine) / 2f, UnityEngine.Screen.height - (vh.offsetY + paneTop) / 2f);
	}

	// Fingers: Began, then Moved by their share of the motion each frame, then Ended.
	static void Gesture(Vector2[] start, Vector2[] motion, int frames)
	{
		int n = start.Length;
		// Cloned so the caller's start array is not moved.
		Vector2[] pos = (Vector2[])start.Clone();
		// Runs frames + 2 frames. With motion (100, 0) and 10 frames there are ten Moved frames of
		// 10 px each, then Ended at the final spot with zero delta.
		for (int f = 0; f <= frames + 1 && !Host.QuitRequested; f++) {
			Touch[] t = new Touch[n];
			for (int i = 0; i < n; i++) {
				Vector2 d = Vector2.zero;
				TouchPhase ph = f == 0 ? TouchPhase.Began : f <= frames ? TouchPhase.Moved : TouchPhase.Ended;
				if (ph == TouchPhase.Moved) { d = motion[i] / frames; pos[i] += d; }
				// A finger's id is its index, so it keeps the same id across frames.
				t[i] = T(i, pos[i], d, ph);
			}
			Input.SetTouches(t);
			Host.Frame();
		}
		Input.SetTouches();
	}

	public static void Drag(float dx, float dy, int frames)
	{
		if (ValueHolder == null) return;
		// At least one frame, so motion / frames in Gesture never divides by zero.
		Gesture(new[] { CameraArea() }, new[] { new Vector2(dx, dy) }, Math.Max(1, frames));
		PrintCamera();
	}

	// Two fingers side by side spreading apart by d pixels (negative: pinching together, from far
	// enough apart that they end 80 px apart and never cross).
	public static void Pinch(float d, int frames)
	{
		if (ValueHolder == null) return;
		// half is each finger's distance from the centre. With d 100 the fingers go from 160 px
		// apart to 260. With d -200, half is 140 and they close from 280 to 80. With d -50 the 80
		// floor holds and they go from 160 to 110.
		Vector2 c = CameraArea(), half = new Vector2(Math.Max(80f, 40f - d / 2f), 0f), move = new Vector2(d / 2f, 0f);
		// Mirrored motion: the left finger moves by -move, the right by move.
		Gesture(new[] { c - half, c + half }, new[] { -move, move }, Math.Max(1, frames));
		PrintCamera();
	}

	static void PrintCamera()
	{
		CS_GameManager gm = GameManager;
		if (gm == null) return;
		// Reads yaw from the horizontal root, pitch from the vertical root, and the main camera's
		// local z and field of view.
		Console.WriteLine("camera yaw " + F(gm.camera_root_h.transform.localEulerAngles.y) + " pitch " + F(gm.camera_root_v.transform.localEulerAngles.x)
			+ " z " + F(gm.gCamera.transform.localPosition.z) + " fov " + F(gm.gCamera.GetComponent<Camera>().fieldOfView));
	}

	// ---- IMGUI ----

	public static void Click(float x, float y)
	{
		Host.ClickAt(x, y);
		Host.Frame();
	}

	// ---- the host's physics: a prize of the current board carried into the goal ----

	public static void Goal()
	{
		CS_PrizeManager pm = Get<CS_PrizeManager>(GameObject.FindWithTag("PrizeManager"));
		GameObject goal = GameObject.Find("goal");
		if (pm == null || goal == null || ValueHolder == null) { Console.WriteLine("no goal here"); return; }
		// A gameType of 0 uses prizeArray_0; any other value uses prizeArray_1.
		List<GameObject> board = ValueHolder.gameType == 0 ? pm.prizeArray_0 : pm.prizeArray_1;
		CS_Prize prize = null;
		BoxCollider box = null;
		// Picks the first board object, in list order, that has an enabled BoxCollider in its
		// children; null entries are skipped and the object may lack a CS_Prize.
		foreach (GameObject go in board) {
			if (go == null) continue;
			foreach (BoxCollider c in go.GetComponentsInChildren<BoxCollider>()) {
				if (c.enabled) { prize = go.GetComponent<CS_Prize>(); box = c; break; }
			}
			if (box != null) break;
		}
		if (prize == null) { Console.WriteLine("goal: no prize with a collider on the board"); return; }

		BoxCollider g = goal.GetComponent<BoxCollider>();
		// Shifts the whole prize so that the chosen collider's world centre lands on the goal
		// collider's. With the goal at (47.5, -20, -17) and the collider at (10, 5, 0), the prize
		// moves by (37.5, -25, -17).
		prize.transform.position += goal.transform.TransformPoint(g.center) - box.transform.TransformPoint(box.center);
		string what = "prize " + prize.pPrizeID + " (size " + prize.pSize + ")";
		// Waits up to 600 frames for pGoaled, stopping as soon as it is set or on quit.
		for (int i = 0; i < 600 && !prize.pGoaled && !Host.QuitRequested; i++) Host.Frame();
		Console.WriteLine(prize.pGoaled ? "goal: " + what + " went in" : "goal: " + what + " is in the goal but nothing took it (time stopped?)");
	}

	// ---- what a player sees ----

	public static void Screen()
	{
		StringBuilder o = new StringBuilder();
		CS_ValueHolder vh = ValueHolder;
		CS_GameManager gm = GameManager;
		o.Append("scene ").Append(SceneManager.GetActiveScene().name);
		if (vh != null) o.Append(" | coins ").Append(vh.coins).Append(" | gameType ").Append(vh.gameType);
		if (gm != null) o.Append(" | state ").Append(gm.gameState);
		CS_PrizeManager pm = Get<CS_PrizeManager>(GameObject.FindWithTag("PrizeManager"));
		if (gm != null && pm != null) o.Append(" | board ").Append((vh.gameType == 0 ? pm.prizeArray_0 : pm.prizeArray_1).Count).Append(" prizes");
		o.Append(" | timeScale ").Append(F(Time.timeScale));
		var banner = GoogleMobileAds.Api.BannerView.Current;
		// Reported in this priority: none, shown, destroyed, then not shown.
		o.Append(" | banner ").Append(banner == null ? "none" : banner.Shown ? "shown" : banner.Destroyed ? "destroyed" : "not shown");
		o.AppendLine();

		GameObject crane = GameObject.Find("Crane_root");
		if (crane != null) {
			Vector3 c = crane.transform.position;
			o.Append("crane ").Append(crane.GetComponent<CS_Crane>().mode_function).Append(" at (").Append(F(c.x)).Append(", ")
				.Append(F(c.y)).Append(", ").Append(F(c.z)).Append(')').AppendLine();
		}

		if (vh != null) {
			StringBuilder open = new StringBuilder();
			// Scans public fields named open_*: a true bool prints its name without the prefix,
			// and a nonzero int prints name=value. With open_shop true and open_stage 3 the line
			// reads "open: shop stage=3".
			foreach (FieldInfo f in typeof(CS_ValueHolder).GetFields()) {
				if (!f.Name.StartsWith("open_")) continue;
				object v = f.GetValue(vh);
				if (v is bool b && b) open.Append(' ').Append(f.Name.Substring(5));
				else if (v is int n && n != 0) open.Append(' ').Append(f.Name.Substring(5)).Append('=').Append(n);
			}
			if (open.Length > 0) o.Append("open:").Append(open).AppendLine();
		}

		GameObject sm = GameObject.FindWithTag("SoundMachine");
		if (sm != null) {
			string[] channel = { "BGM", "jingle", "SE" };
			AudioSource[] src = sm.GetComponentsInChildren<AudioSource>();
			o.Append("sound volume ").Append(F(AudioListener.volume)).Append(AudioListener.pause ? " paused" : "");
			for (int i = 0; i < src.Length; i++) {
				// Labels follow child order, so only the first three sources are named BGM, jingle
				// and SE.
				o.Append(" | ").Append(i < 3 ? channel[i] : "src" + i).Append(' ');
				// A clip shows only while its source plays; one-shots appear separately via
				// lastOneShot.
				o.Append(src[i].isPlaying && src[i].clip != null ? src[i].clip.name + (src[i].loop ? " (loop)" : "") : "-");
				if (src[i].lastOneShot != null) o.Append(" (last one-shot ").Append(src[i].lastOneShot.name).Append(')');
			}
			o.AppendLine();
		}

		// uGUI and legacy GUI elements that are showing, in hierarchy order.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			// Walks start only from roots because Walk descends by itself, so each object is
			// listed once.
			if (t.parent == null) Walk(t, o);
		}

		foreach (GuiDraw d in Host.GuiDraws) o.Append("gui draw ").Append(R(d.rect)).Append(' ').Append(d.texture).AppendLine();
		foreach (GuiButton b in Host.GuiButtons) {
			o.Append("gui button ").Append(R(b.rect)).Append(" center (").Append(F(b.rect.x + b.rect.width / 2f)).Append(", ")
				.Append(F(b.rect.y + b.rect.height / 2f)).Append(')');
			if (!string.IsNullOrEmpty(b.text)) o.Append(" \"").Append(b.text).Append('"');
			if (b.style != "button") o.Append(" style ").Append(b.style);
			o.AppendLine();
		}
		Console.Write(o.ToString());
	}

	static void Walk(Transform t, StringBuilder o)
	{
		// An inactive object stops the descent, hiding its whole subtree.
		if (!t.gameObject.activeInHierarchy) return;
		string path = null;
		foreach (Component c in t.gameObject.GetComponents<Component>()) {
			string line = null;
			// Newlines are escaped so each element stays on one output line; buttons and sliders
			// are listed without an enabled check.
			if (c is Text tx && tx.enabled) line = "text " + tx.text.Replace("\n", "\\n");
			else if (c is Image im && im.enabled) line = "image " + (im.sprite != null ? im.sprite.name : "-");
			else if (c is HostButton hb) line = "button [" + hb.value + "]";
			else if (c is HostSlider hs) line = "slider [" + hs.id + "] " + F(hs.GetComponent<Slider>().value);
			else if (c is GUITexture gt && gt.enabled) line = "guitexture " + (gt.texture != null ? gt.texture.name : "-");
			if (line == null) continue;
			// The path is built once per object, and only when something is printed.
			path = path ?? Shown(t);
			int sp = line.IndexOf(' ');
			// Splits the line at its first space to insert the path: "text Hello" on menu/EJT
			// becomes "ui text menu/EJT: Hello".
			o.Append("ui ").Append(line, 0, sp).Append(' ').Append(path).Append(':').Append(line, sp, line.Length - sp).AppendLine();
		}
		foreach (Transform child in t) Walk(child, o);
	}

	// ---- formatting ----

	public static string PathOf(Transform t)
	{
		// Joins names root-first with "/".
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// As printed: without the canvas every UI path starts with.
	static string Shown(Transform t)
	{
		// Replace drops every occurrence, not only a leading one.
		return PathOf(t).Replace("Pf_Canvas(Clone)/", "");
	}

	static string F(float v)
	{
		// Two decimals in invariant culture, so 1.23456 prints "1.23" with a dot under any locale.
		return Math.Round(v, 2).ToString(CultureInfo.InvariantCulture);
	}

	static string R(Rect r)
	{
		return "(" + F(r.x) + ", " + F(r.y) + ", " + F(r.width) + ", " + F(r.height) + ")";
	}
}
