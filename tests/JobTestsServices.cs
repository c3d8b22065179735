using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The service jobs J9-J16 (jobs.md): money panel, bonuses, menu, shop, collection, ads, sound, restart.
public class JobTestsServices
{
	// A uGUI object under the canvas, active or not, by its path as `screen` prints it.
	static GameObject Ui(string path) => GameObject.FindWithTag("Canvas").transform.Find(path).gameObject;
	static string Txt(string path) => Ui(path).GetComponent<Text>().text;

	// An IMGUI click at the centre of the i-th button the last OnGUI pass offered.
	static void Click(TestWorld w, int i)
	{
		w.Run("frames 1");
		Vector2 c = Host.GuiButtons[i].rect.center;
		w.Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", c.x, c.y));
	}

	[Fact]
	public void J9_NotEnoughCoins_MoneyPanel()
	{
		using var w = new TestWorld();
		CS_ValueHolder vh = w.ToMachine(1).ValueHolder;
		GameObject panel = Ui("Pf_GUI_Display(Clone)/cutIn_money");
		vh.coins = 0;
		vh.lastTime_adRewarded = vh.GetNowTime(true);	// an ad was just watched: the 20-minute wait runs
		w.Run("press start", "frames 2");
		Assert.True(panel.activeInHierarchy);
		Assert.Equal(10, w.GameManager.gameState);
		Assert.Matches(@"^Wait 1[12]\d\d\nSeconds$", Txt("Pf_GUI_Display(Clone)/cutIn_money/bt_reward/EJT"));
		w.Run("tap 97758");
		Assert.True(panel.activeInHierarchy);	// no ad during the wait
		w.Run("tap 36629");
		Assert.False(panel.activeInHierarchy || vh.open_cutIn_money);

		w.Run("press reset", "frames 2", "tap 74584");
		Assert.True(vh.open_catalog && !panel.activeInHierarchy);
		Click(w, 0);	// the catalog's close button
		w.Run("press start", "frames 2", "tap 44169");
		Assert.True(vh.open_shopping && Ui("Pf_GUI_Menu(Clone)/shop").activeInHierarchy);
		w.Run("tap 43329", "frames 1", "press start", "frames 2", "tap 12452");
		Assert.False(panel.activeInHierarchy);
		w.Until(() => vh.gameType == 0);	// the challenge machine's practice button switches machine
	}

	[Fact]
	public void J10_DailyBonusAndBoardEmptiedCelebration()
	{
		using var w = new TestWorld();
		CS_ValueHolder vh = w.ToMachine(1).ValueHolder;
		CS_PrizeManager pm = w.PrizeManager;
		GameObject window = Ui("Pf_GUI_Display(Clone)/cutIn_bonus");
		vh.coins = 0;
		vh.lastDay_bonusCoin = DateTime.Now.Year % 100 * 1000 + DateTime.Now.DayOfYear - 1;	// last bonus yesterday
		w.Run("frames 70");
		Assert.Equal(1, vh.open_cutIn_bonus);
		Assert.True(window.activeInHierarchy);
		w.Run("tap 58854", "frames 1");
		Assert.Equal(vh.bonus_daily, vh.coins);
		Assert.False(window.activeInHierarchy);

		// Issue 8: each board, played and emptied, celebrates with its own coins.
		w.Run("drag 200 0");	// the camera moved once: no camera tip once a play is counted
		foreach (int type in new[] { 1, 0 }) {
			Func<int> count = () => (type == 0 ? pm.prizeArray_0 : pm.prizeArray_1).Count;	// a reset makes a new list
			if (type == 0) vh.playcount_0 = 1; else vh.playcount_1 = 1;
			for (int i = 0; i < 20 && count() > 0; i++) { w.Run("goal"); Click(w, 0); }	// each win's details closed
			w.Run("frames 70");
			Assert.Equal(4, vh.open_cutIn_bonus);
			Assert.Equal("You got them all!", Txt("Pf_GUI_Display(Clone)/cutIn_bonus/EJT_title"));
			int coins = vh.coins;
			w.Run("tap 58854");
			Assert.Equal(coins + (type == 0 ? vh.bonus_gotall_0 : vh.bonus_gotall_1), vh.coins);
			w.Until(() => w.GameManager.gameState == 10 && count() > 0);	// a new board
			if (type == 1) {
				w.Run("frames 2", "tap 77854");
				w.Until(() => vh.gameType == 0 && w.GameManager.gameState == 10);
			}
		}
	}

	[Fact]
	public void J11_Menu()
	{
		using var w = new TestWorld();
		CS_ValueHolder vh = w.ToMachine(0).ValueHolder;
		GameObject menu = Ui("Pf_GUI_Menu(Clone)/menu");
		w.Run("tap 5486");
		Assert.True(menu.activeInHierarchy && vh.open_menu_pause);
		Assert.Equal(0f, Time.timeScale);
		w.Run("slider slider_camera 1", "slider slider_timeScale 1", "tap 12365");
		Assert.Equal(900f, vh.cameraSpd_h);
		Assert.False(vh.toggleSound);
		Assert.True(Ui("Pf_GUI_Menu(Clone)/cPanel/snd_off").activeInHierarchy);
		w.Run("tap 54717", "tap 455664", "tap 87221");
		Assert.Contains("OpenURL: http://gamestudio.example/prize/howtoe.html", w.Output);
		Assert.Contains("OpenURL: http://gamestudio.example/apps/android_e.html", w.Output);
		Assert.Equal("メニュー", Txt("Pf_GUI_Menu(Clone)/menu/EJT"));
		Assert.Equal("コインが足りません。", Txt("Pf_GUI_Display(Clone)/cutIn_money/EJT_title"));
		w.Run("tap 33264");
		Assert.False(menu.activeInHierarchy);
		Assert.Equal(2f, Time.timeScale);	// the new game speed
		Assert.Equal((1f, 1f, 1, 0), (PlayerPrefs.GetFloat("cameraSpdCoefficient"), PlayerPrefs.GetFloat("timeScaleCoefficient"),
			PlayerPrefs.GetInt("language"), PlayerPrefs.GetInt("toggleSound")));

		w.Run("tap 5486", "slider slider_sound 0.4", "tap 59844", "frames 5");
		Assert.Contains("シーン名はSceneLoad", w.Output);
		Assert.Equal("SceneTitle", SceneManager.GetActiveScene().name);
		string saved = File.ReadAllText(w.PrefsPath);	// the slider and the board saved, to the file
		Assert.Contains("soundVolume\t0.4\n", saved);
		Assert.Contains("prizes0_hashIndex", saved);
		w.Run("tap 5486", "tap 91439");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void J12_Shop_Unpaid()
	{
		using var w = new TestWorld();
		CS_ValueHolder vh = w.ToTitle().ValueHolder;
		w.Run("tap 5486", "tap 66447");
		Assert.True(vh.open_shopping && Ui("Pf_GUI_Menu(Clone)/shop").activeInHierarchy);
		Assert.False(Ui("Pf_GUI_Menu(Clone)/menu").activeInHierarchy);
		Assert.Equal(0f, Time.timeScale);
		for (int i = 0; i < 4; i++) Assert.Equal("", Txt("Pf_GUI_Menu(Clone)/shop/item_" + i + "/tx_price"));
		w.Run("tap 77482", "tap 47851", "tap 93536", "tap 11499");
		foreach (string id in new[] { "coins_20", "coins_50", "coins_100", "ad_removal" })
			Assert.Contains("IAB: " + id + " was not paid", w.Output);
		Assert.Equal((30, 0), (vh.coins, vh.adState));
		Assert.False(Ui("Pf_GUI_Menu(Clone)/cutIn_addcoins").activeInHierarchy || Ui("Pf_GUI_Menu(Clone)/cutIn_noad").activeInHierarchy);
		w.Run("tap 43329");
		Assert.False(vh.open_shopping || Ui("Pf_GUI_Menu(Clone)/shop").activeInHierarchy);
		Assert.True(Ui("Pf_GUI_Menu(Clone)/menu").activeInHierarchy);	// back to the open menu
	}

	[Fact]
	public void J13_Collection()
	{
		using var w = new TestWorld();
		CS_ValueHolder vh = w.ToTitle().ValueHolder;
		AudioSource se = GameObject.FindWithTag("SoundMachine").GetComponentsInChildren<AudioSource>()[2];
		vh.prizeTable[0].own = 2;
		vh.prizeTable[11].own = 1;
		Color ambient = RenderSettings.ambientLight;
		w.Run("tap 5486", "tap 19595");
		Assert.True(vh.open_catalog);
		Click(w, 0);	// close: the menu is still open, so time stays stopped
		Assert.False(vh.open_catalog);
		Assert.Equal(0f, Time.timeScale);
		w.Run("tap 33264", "tap 12356", "tap 6548");
		Assert.True(vh.open_catalog);
		Assert.NotEqual(ambient, RenderSettings.ambientLight);
		w.Run("frames 1");
		Assert.Equal(4, Host.GuiButtons.Count);	// close, next, previous, details of the owned prize
		Click(w, 1);
		w.Run("frames 30");
		Assert.Equal(3, Host.GuiButtons.Count);	// page 2: nothing owned
		Click(w, 2);
		w.Run("frames 30");
		Click(w, 3);
		Assert.True(vh.open_details && !vh.open_catalog);
		Click(w, 0);
		Assert.Equal("If_error", se.lastOneShot.name);	// no previous before the first prize
		for (int i = 0; i < 11; i++) Click(w, 1);
		Assert.Equal("If_select", se.lastOneShot.name);
		Click(w, 1);
		Assert.Equal("If_error", se.lastOneShot.name);	// nor a next after the last
		Click(w, 3);	// sell prize 12
		Assert.Equal((0, 30 + vh.prizeTable[11].price), (vh.prizeTable[11].own, vh.coins));
		Assert.Contains("prize304_own\t0\n", File.ReadAllText(w.PrefsPath));	// saved to the file at once
		Click(w, 4);
		Assert.True(vh.open_catalog && !vh.open_details);
		Click(w, 0);
		Assert.False(vh.open_catalog || vh.open_details);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(ambient, RenderSettings.ambientLight);
	}

	[Fact]
	public void J14_Ads()
	{
		using (var w = new TestWorld()) {
			CS_ValueHolder vh = w.ToMachine(1).ValueHolder;
			Assert.True(BannerView.Current.Shown);
			vh.coins = 0;
			w.Run("press start", "frames 2");
			Assert.Equal("Watch\nAd", Txt("Pf_GUI_Display(Clone)/cutIn_money/bt_reward/EJT"));
			w.Run("tap 97758", "frames 200");
			Assert.Equal(2, vh.coins);
			Assert.True(Ui("Pf_GUI_Menu(Clone)/cutIn_reward").activeInHierarchy);
			Assert.Equal(vh.timeScale, Time.timeScale);
			Assert.NotEqual(0, PlayerPrefs.GetInt("lastTime_adRewarded"));	// the wait starts now
			w.Run("tap 22974");
			Assert.False(vh.open_cutIn_reward || Ui("Pf_GUI_Menu(Clone)/cutIn_reward").activeInHierarchy);
		}
		using (var w = new TestWorld(offline: true)) {
			CS_ValueHolder vh = w.ToTitle().ValueHolder;
			GameObject notice = Ui("Pf_GUI_Menu(Clone)/cutIn_network");
			Assert.True(notice.activeInHierarchy);
			Assert.False(Ui("Pf_GUI_Title(Clone)/touchTheScreen").activeInHierarchy);	// the notice answers after the title started
			w.Run("tap 33266");
			Assert.False(notice.activeInHierarchy);
			w.Run("frames 7260");	// 121 s of real time: the failed loads are retried (and fail again)
			Assert.True(notice.activeInHierarchy);
			w.Run("tap 55549");
			Assert.True(vh.open_shopping && !notice.activeInHierarchy);
		}
	}

	[Fact]
	public void J15_Sound()
	{
		using var w = new TestWorld();
		AudioSource[] ch = GameObject.FindWithTag("SoundMachine").GetComponentsInChildren<AudioSource>();	// BGM, jingle, SE
		w.ToTitle();
		Assert.Equal("BGM_title", ch[1].lastOneShot.name);
		w.ToMachine(0).Run("press start", "frames 150");
		Assert.Equal("If_start", ch[2].lastOneShot.name);
		Assert.True(ch[0].isPlaying && ch[0].loop);
		Assert.Equal("ready_0", ch[0].clip.name);
		CS_SoundMachine sm = GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>();
		AudioClip ready = ch[0].clip;
		sm.PlaySubBGM(Resources.Load<AudioClip>("snd/BGM/catalog"));
		sm.PlayBGM(ready);	// the main track comes back from under a sub BGM
		Assert.Same(ready, ch[0].clip);
		w.Run("tap 5486", "slider slider_sound 0.3");
		Assert.Equal(0.3f, AudioListener.volume);
		w.Run("tap 12365", "slider slider_sound 0.6");
		Assert.True(AudioListener.pause);
		Assert.Equal(0f, AudioListener.volume);	// muted whatever the slider says
		w.Run("tap 12365");
		Assert.False(AudioListener.pause);
		Assert.Equal(0.6f, AudioListener.volume);
	}

	[Fact]
	public void J16_ProgressSurvivesRestart()
	{
		using var a = new TestWorld();
		CS_ValueHolder vh = a.ToMachine(0).ValueHolder;
		CS_PrizeManager pm = a.PrizeManager;
		string Ids(System.Collections.Generic.List<GameObject> board) => string.Join(",", board.Select(p => p.GetComponent<CS_Prize>().pPrizeID));
		string[] boards = new string[2];
		a.Run("drag 200 0");	// the camera moved once: no camera tip after the plays
		for (int type = 0; type < 2; type++) {	// a round on each machine (a board never played is made anew)
			a.Run("press start", "frames 150", "press H 40", "press V 40");
			a.Until(() => a.GameManager.gameState == 10);
			if (type == 0) { a.Run("goal"); Click(a, 0); }	// a prize in the catalog
			boards[type] = Ids(type == 0 ? pm.prizeArray_0 : pm.prizeArray_1);
			a.Run("frames 2", type == 0 ? "tap 77854" : "frames 1");
			a.Until(() => vh.gameType == 1 && a.GameManager.gameState == 10);
		}
		a.Run("tap 5486", "slider slider_sound 0.5", "tap 87221", "tap 12365", "tap 59844", "frames 5");
		var saved = (vh.coins, vh.language, vh.toggleSound, vh.soundVolume, vh.ever_camera_move, vh.runCount, string.Join(",", vh.prizeTable.Select(p => p.own)));
		Assert.Equal((29, 1, false, 0.5f, true), (saved.coins, saved.language, saved.toggleSound, saved.soundVolume, saved.ever_camera_move));

		using var b = new TestWorld(prefsPath: a.PrefsPath);
		vh = b.ToMachine(0).ValueHolder;
		Assert.Equal(saved, (vh.coins, vh.language, vh.toggleSound, vh.soundVolume, vh.ever_camera_move, vh.runCount - 1, string.Join(",", vh.prizeTable.Select(p => p.own))));
		Assert.Equal(boards[0], Ids(b.PrizeManager.prizeArray_0));
		b.Run("tap 77854");
		b.Until(() => vh.gameType == 1 && b.GameManager.gameState == 10);
		Assert.Equal(boards[1], Ids(b.PrizeManager.prizeArray_1));
	}
}
