/*
 * Drives the game end to end through TestWorld: each test builds a world, optionally seeded from a
 * temporary prefs file written by SavedPrefs, moves it to the title or into machine 0 or 1, feeds
 * scripted input through Run or single Host.Frame calls, and then asserts on objects found by
 * path, script fields, PlayerPrefs, the prefs file on disk and the captured Output. Worlds are
 * disposed by using blocks, so a loop over machine types builds a fresh world on each pass. The
 * frame loops here stop at a cap and then assert the end state, so a stuck game fails instead of
 * hanging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs J1-J8 (jobs.md): start, title menu, enter a machine, play, reset, win, switch machine, camera.
public class JobTestsPlay
{
	/// <summary>
	/// A path prefix below the canvas for GameObject.Find; it ends in a slash so child names can be
	/// appended directly.
	/// </summary>
	const string TitleUI = "Pf_Canvas(Clone)/Pf_GUI_Title(Clone)/";

	// A prefs file holding earlier progress ("type<TAB>key<TAB>value" lines), for a TestWorld to start from.
	static string SavedPrefs(params string[] lines)
	{
		// A GUID in the name gives each call its own file, so tests never read one another's
		// progress.
		string path = Path.Combine(Path.GetTempPath(), "crane-test-" + Guid.NewGuid().ToString("N") + ".txt");
		// Each argument becomes one line and the file ends in a newline, the layout
		// PlayerPrefs.Load reads; a line without exactly three tab-separated fields would be
		// skipped.
		File.WriteAllText(path, string.Join("\n", lines) + "\n");
		return path;
	}

	/// <summary>
	/// The second AudioSource under the object tagged SoundMachine, in GetComponentsInChildren
	/// order; indexing throws if there are fewer than two.
	/// </summary>
	static AudioSource Jingle => GameObject.FindWithTag("SoundMachine").GetComponentsInChildren<AudioSource>()[1];

	// Runs frames until the game is back in idle, keeping each crane mode it passes through.
	static List<string> CraneModesUntilIdle(TestWorld w)
	{
		CS_Crane crane = GameObject.Find("Crane_root").GetComponent<CS_Crane>();
		// The first entry is the mode at call time, and only changes are appended, so a mode held
		// for many frames appears once.
		var modes = new List<string> { crane.mode_function };
		for (int i = 0; i < 5000 && w.GameManager.gameState != 10; i++) {
			Host.Frame();
			if (modes[^1] != crane.mode_function) modes.Add(crane.mode_function);
		}
		Assert.Equal(10, w.GameManager.gameState);
		return modes;
	}

	[Fact]
	public void J1_Start_ReadsTheSaveCountsTheRunAndShowsTheTitle()
	{
		// Earlier progress of 7 coins, volume 0.25 and four runs, so starting must read all three
		// and count a fifth run.
		using var w = new TestWorld(prefsPath: SavedPrefs("i\tcoins\t7", "f\tsoundVolume\t0.25", "i\trunCount\t4")).ToTitle();
		Assert.NotNull(GameObject.FindWithTag("Canvas"));
		Assert.NotNull(w.Menu);
		Assert.Equal(7, w.ValueHolder.coins);
		Assert.Equal(0.25f, AudioListener.volume);
		Assert.Equal(5, w.ValueHolder.runCount);
		// The trailing newline makes the match exact (a value of 50 would fail) and shows that the
		// new count reached the file, not only memory.
		Assert.Contains("i\trunCount\t5\n", File.ReadAllText(w.PrefsPath));
		Assert.NotNull(GameObject.Find(TitleUI + "logo"));
		Assert.NotNull(GameObject.Find(TitleUI + "touchTheScreen"));
		Assert.Null(GameObject.Find(TitleUI + "rootMenu"));
		Assert.Equal("BGM_title", Jingle.lastOneShot?.name);
	}

	[Fact]
	public void J2_TitleMenu_OpensClosesAndFollowsTheLanguage()
	{
		// Language 0 expects the e asset folder and English text, language 1 the j folder and
		// Japanese text; each gets its own world.
		foreach (var (language, dir, title) in new[] { (0, "e", "Select a Play Mode."), (1, "j", "モードを選んでください。") }) {
			using var w = new TestWorld(prefsPath: SavedPrefs("i\tlanguage\t" + language)).ToTitle();
			foreach (string back in new[] { "55695", "99675" }) {
				w.Run("tap 12356");
				Assert.NotNull(GameObject.Find(TitleUI + "rootMenu"));
				Assert.Null(GameObject.Find(TitleUI + "logo"));
				w.Run("tap " + back);
				Assert.Null(GameObject.Find(TitleUI + "rootMenu"));
				Assert.NotNull(GameObject.Find(TitleUI + "touchTheScreen"));
			}
			// Assert.Same can hold because Resources caches one asset per path and type, so it
			// passes only if the game loaded the sprite by this same path.
			Assert.Same(Resources.Load<Sprite>("GUI/title/" + dir + "/logoBase"), GameObject.Find(TitleUI + "logo/EJI_base").GetComponent<Image>().sprite);
			w.Run("tap 12356");
			Assert.Same(Resources.Load<Sprite>("GUI/title/" + dir + "/btt_practice"), GameObject.Find(TitleUI + "rootMenu/base/EJI_practice").GetComponent<Image>().sprite);
			Assert.Equal(title, GameObject.Find(TitleUI + "rootMenu/base/EJT_title").GetComponent<Text>().text);
		}
	}

	[Fact]
	public void J3_EnterMachine_GeneratesOrReloadsTheBoardAndShowsAnInterstitialAfterTheFirstRun()
	{
		// First run: challenge, back to the title through the menu, then practice; each board is new.
		using (var w = new TestWorld().ToMachine(1)) {
			Assert.Equal(1, w.ValueHolder.gameType);
			Assert.InRange(w.PrizeManager.prizeArray_1.Count, 6, 13);
			w.Run("tap 5486", "tap 59844").ToMachine(0);
			Assert.Equal(0, w.ValueHolder.gameType);
			Assert.InRange(w.PrizeManager.prizeArray_0.Count, 6, 13);
			// The regex collects scene names from Output in order; every change to the title or to
			// play passes through SceneLoad first.
			string[] scenes = { "SceneLoad", "SceneTitle", "SceneLoad", "ScenePlay", "SceneLoad", "SceneTitle", "SceneLoad", "ScenePlay" };
			Assert.Equal(scenes, Regex.Matches(w.Output, "シーン名は(\\w+)").Select(m => m.Groups[1].Value));
			Assert.DoesNotContain("インタスティシャル開いた", w.Output);
		}
		// A second run whose board of that machine was played and saved: two prizes, ids 101 and 202.
		for (int type = 0; type < 2; type++) {
			// String keys share this prefix; each value lists one entry per prize joined by
			// underscores, so this board holds two prizes.
			string k = "s\tprizes" + type + "_";
			string saved = SavedPrefs("i\trunCount\t1", "i\tplaycount_" + type + "\t3", k + "type\t0_0", k + "hashIndex\t101_202", k + "scale\t1_1.2",
				k + "posX\t" + (type == 0 ? "20_25" : "-20_-25"), k + "posY\t10_10", k + "posZ\t0_5", k + "rotX\t0_0", k + "rotY\t0_0", k + "rotZ\t0_0", k + "rotW\t1_1");
			using var w = new TestWorld(prefsPath: saved).ToMachine(type);
			List<GameObject> board = type == 0 ? w.PrizeManager.prizeArray_0 : w.PrizeManager.prizeArray_1;
			Assert.Equal(new[] { 101, 202 }, board.Select(p => p.GetComponent<CS_Prize>().pPrizeID));
			Assert.All(board, p => Assert.NotEmpty(p.GetComponentsInChildren<BoxCollider>()));	// real, not dummies
			Assert.Contains("インタスティシャル開いた", w.Output);
		}
	}

	[Fact]
	public void J4_PlayOneRound_ChargesSavesAndTakesTheCraneThroughEveryPhase()
	{
		for (int type = 0; type < 2; type++) {
			using var w = new TestWorld().ToMachine(type);
			CS_Crane crane = GameObject.Find("Crane_root").GetComponent<CS_Crane>();
			PlayerPrefs.DeleteKey("prizes" + type + "_hashIndex");	// saved at idle already: see that start saves it again
			w.Run("press start");
			Assert.Equal(11, w.GameManager.gameState);
			// Assuming a fresh world holds 30 coins, a start costs nothing on machine 0 and one
			// coin on machine 1, and the new total is already in PlayerPrefs.
			Assert.Equal(30 - type, w.ValueHolder.coins);
			Assert.Equal(30 - type, PlayerPrefs.GetInt("coins"));
			Assert.Equal(1, PlayerPrefs.GetInt("playcount_" + type));
			Assert.NotEmpty(PlayerPrefs.GetString("prizes" + type + "_hashIndex"));
			w.Run("frames 150");
			Assert.Equal("ready", crane.mode_function);
			Vector3 start = crane.transform.position;
			w.Run("press H 60");
			// Holding H for 60 frames leaves state 40 with the crane stopped on x.
			Assert.Equal((40, "stopX"), (w.GameManager.gameState, crane.mode_function));
			Assert.True(type == 0 ? crane.transform.position.x < start.x : crane.transform.position.x > start.x);	// goX
			w.Run("press V 60");
			Assert.True(crane.transform.position.z > start.z);	// goZ
			// The list starts at the mode reached after the V hold and must end at idol when state
			// 10 is reached.
			Assert.Equal(new[] { "down", "catch", "up", "return", "open", "idol" }, CraneModesUntilIdle(w));
		}
	}

	[Fact]
	public void J5_ResetBoard_ChargesMakesANewBoardAndSettles()
	{
		for (int type = 0; type < 2; type++) {
			using var w = new TestWorld().ToMachine(type);
			// ToList copies the board so the old prize objects can still be checked after the
			// reset replaces them.
			List<GameObject> old = (type == 0 ? w.PrizeManager.prizeArray_0 : w.PrizeManager.prizeArray_1).ToList();
			w.Run("press reset");
			// A reset costs 1 coin on machine 0 and 10 on machine 1.
			Assert.Equal(30 - (type == 0 ? 1 : 10), w.ValueHolder.coins);
			Assert.Equal(w.ValueHolder.coins, PlayerPrefs.GetInt("coins"));
			var states = new List<int> { w.GameManager.gameState };
			for (int i = 0; i < 3000 && w.GameManager.gameState != 10; i++) {
				Host.Frame();
				if (states[^1] != w.GameManager.gameState) states.Add(w.GameManager.gameState);
			}
			// The state passes 0 to 8 and skips 9 on its way back to idle.
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10 }, states);
			// o == null uses Unity's overloaded equality, which is true for a destroyed object
			// even though the reference itself is still set.
			Assert.All(old, o => Assert.True(o == null));
			Assert.InRange((type == 0 ? w.PrizeManager.prizeArray_0 : w.PrizeManager.prizeArray_1).Count, 6, 13);
		}
	}

	[Fact]
	public void J6_WinPrize_RecordsItInTheCatalogSavesAndShowsTheFirstWinDetails()
	{
		// A saved practice board: prize 202 (row 5, base size 110) at the largest scale 1.4, then prize 101.
		const string k = "s\tprizes0_";
		string saved = SavedPrefs("i\tplaycount_0\t3", k + "type\t0_0", k + "hashIndex\t202_101", k + "scale\t1.4_1", k + "posX\t20_25",
			k + "posY\t10_10", k + "posZ\t0_5", k + "rotX\t0_0", k + "rotY\t0_0", k + "rotZ\t0_0", k + "rotW\t1_1");
		using var w = new TestWorld(prefsPath: saved).ToMachine(0);
		CS_ValueHolder vh = w.ValueHolder;
		GameObject first = w.PrizeManager.prizeArray_0[0];
		// After the goal and one frame the first prize, 202, is gone and the saved board keeps
		// only 101.
		w.Run("goal", "frames 1");
		Assert.True(first == null);
		Assert.Equal("101", PlayerPrefs.GetString("prizes0_hashIndex"));
		Prize row = vh.prizeTable[5];
		// 154 is the base size 110 times the scale 1.4; on a first win both the largest and
		// smallest recorded sizes take that value.
		Assert.Equal((202, 1, 154, 154), (row.id, row.own, row.size_max, row.size_min));
		Assert.Equal((2, 0), (row.crown_max, row.crown_min));
		// latestPrizeID holds the table row, 5, not the prize id 202.
		Assert.Equal(5, vh.latestPrizeID);
		string file = File.ReadAllText(w.PrefsPath);
		Assert.Contains("i\tprize202_own\t1\n", file);
		Assert.Contains("i\tprize202_crown_max\t2\n", file);
		Assert.Contains("i\tlatestPrizeID\t5\n", file);
		Assert.True(vh.open_details);
		Assert.Contains(Host.GuiDraws, d => d.texture == "mes_newprize");
	}

	[Fact]
	public void J7_SwitchMachine_SlidesTheCameraAndSetsUpTheOtherBoard()
	{
		using var w = new TestWorld().ToMachine(0);
		CS_GameManager gm = w.GameManager;
		int practice = w.PrizeManager.prizeArray_0.Count;
		w.Run("tap 77854", "frames 60");
		Assert.Equal(200, gm.gameState);
		// Sixty frames into the switch the state is 200 and the camera is still within 29 of zero
		// on x, short of its final -30.
		Assert.InRange(gm.camera_root_h.transform.position.x, -29f, 29f);
		CraneModesUntilIdle(w);
		Assert.Equal(1, w.ValueHolder.gameType);
		Assert.Equal(-30f, gm.camera_root_h.transform.position.x);
		Assert.Equal(-47.5f, gm.goal.transform.position.x);
		Assert.InRange(w.PrizeManager.prizeArray_1.Count, 6, 13);
		Assert.Equal(practice, w.PrizeManager.prizeArray_0.Count);	// the practice board, now shown as dummies
		Assert.All(w.PrizeManager.prizeArray_0, p => Assert.Empty(p.GetComponentsInChildren<BoxCollider>()));
	}

	[Fact]
	public void J8_MoveCamera_DragAndPinchAfterTheTutorialCutIn()
	{
		using var w = new TestWorld().ToMachine(0);
		CS_GameManager gm = w.GameManager;
		CS_ValueHolder vh = w.ValueHolder;
		const string cut = "Pf_Canvas(Clone)/Pf_GUI_Display(Clone)/cutIn_camera";
		// A short round; once it ends in idle, one more frame lets the camera cut-in open.
		w.Run("press start", "frames 150", "press H 10", "press V 10");
		CraneModesUntilIdle(w);
		w.Run("frames 1");
		Assert.Equal(1, vh.open_cutIn_camera);
		Assert.Equal("Let's move\nthe camera.", GameObject.Find(cut + "/EJT_title").GetComponent<Text>().text);
		w.Run("tap 66259", "frames 1");
		Assert.Equal(0, vh.open_cutIn_camera);
		Assert.Null(GameObject.Find(cut));

		Camera cam = gm.gCamera.GetComponent<Camera>();
		float yaw = gm.camera_root_h.transform.localEulerAngles.y, pitch = gm.camera_root_v.transform.localEulerAngles.x;
		float z = gm.gCamera.transform.localPosition.z, fov = cam.fieldOfView;
		// A drag turns both yaw and pitch and records the first camera move, in memory and in
		// PlayerPrefs.
		w.Run("drag 200 -100");
		Assert.NotEqual(yaw, gm.camera_root_h.transform.localEulerAngles.y);
		Assert.NotEqual(pitch, gm.camera_root_v.transform.localEulerAngles.x);
		Assert.Equal((true, 1), (vh.ever_camera_move, PlayerPrefs.GetInt("ever_camera_move")));
		// A pinch moves the camera forward along its local z and narrows the field of view, and
		// records the first zoom.
		w.Run("pinch 300");
		Assert.True(gm.gCamera.transform.localPosition.z > z);
		Assert.True(cam.fieldOfView < fov);
		Assert.Equal((true, 1), (vh.ever_camera_zoom, PlayerPrefs.GetInt("ever_camera_zoom")));
	}
}
