using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the jobs rest on (end of jobs.md), each reached in a running game through the method that holds it.
public class RuleTests
{
	[Fact]
	public void PrizeGoaledSetsCrownsAndTheDetailsMessage()
	{
		using var w = new TestWorld();
		w.ToMachine(0);
		// What the details screen draws after the size label: won size (ones digit first), its crown, own count,
		// price, largest, smallest, the row's crowns, the message.
		string Won(int row, int size)
		{
			w.GameManager.PrizeGoaled(0, row, size);
			w.Run("frames 1");
			var drawn = Host.GuiDraws.Select(d => d.texture.Replace("num_32x48_", "")).SkipWhile(t => t != "detail_dsp_size").Skip(1);
			return string.Join(" ", drawn);
		}
		// Row 1 has size 100: gold from 130 (x1.3), silver from 115, small gold up to 75, small silver up to 85.
		Assert.Equal("0 0 1 1 1 0 0 1 0 0 1 mes_newprize", Won(1, 100));							// first win: 11
		Assert.Equal("0 3 1 crown_g 2 1 0 3 1 0 0 1 crown_g mes_sizemax", Won(1, 130));				// new largest: 12, gold
		Assert.Equal("5 1 1 crown_s 3 1 0 3 1 0 0 1 crown_g mes_gotprize", Won(1, 115));			// 10: silver keeps the gold
		Assert.Equal("5 7 crown_g 4 1 0 3 1 5 7 crown_g crown_g mes_sizemin", Won(1, 75));			// new smallest: 13
		Assert.Equal("5 8 crown_s 5 1 0 3 1 5 7 crown_g crown_g mes_gotprize", Won(1, 85));
		Assert.Equal("4 0 1 crown_s 1 1 4 0 1 4 0 1 crown_s mes_newprize", Won(4, 104));			// row 4 (90): silver at 104
		Prize p = w.ValueHolder.prizeTable[1];
		Assert.Equal((5, 130, 75, 2, 2), (p.own, p.size_max, p.size_min, p.crown_max, p.crown_min));
		Assert.Equal((2, 4), (w.ValueHolder.ownKindNum, w.ValueHolder.latestPrizeID));
		Assert.Equal(2, PlayerPrefs.GetInt("prize102_crown_min"));
	}

	[Fact]
	public void CheckBonusComparesDayKeys()
	{
		using var w = new TestWorld();
		w.ToMachine(1);
		CS_ValueHolder vh = w.ValueHolder;
		int today = DateTime.Now.Year % 100 * 1000 + DateTime.Now.DayOfYear;
		(int, int, int) Check() { w.GameManager.CheckBonus(); return (vh.lastDay_bonusCoin, vh.lastDay_bonusPrize, vh.open_cutIn_bonus); }
		Assert.Equal((today, today, 0), Check());							// keys 0: today stored, nothing opened
		vh.lastDay_bonusCoin = today - 1;
		Assert.Equal((today - 1, today, 0), Check());						// 30 coins is not below the cap: no daily
		vh.coins = 29;
		Assert.Equal((today, today, 1), Check());							// daily
		vh.open_cutIn_bonus = 0; vh.lastDay_bonusPrize = today - 1;
		Assert.Equal((today, today, 2), Check());							// challenge board reset
		vh.open_cutIn_bonus = 0; vh.lastDay_bonusCoin = vh.lastDay_bonusPrize = today - 1;
		Assert.Equal((today, today, 3), Check());							// both
		Assert.Equal((today, today), (PlayerPrefs.GetInt("lastDay_bonusCoin"), PlayerPrefs.GetInt("lastDay_bonusPrize")));
	}

	[Fact]
	public void DailyCoinsTopUpToTheCap()
	{
		using var w = new TestWorld();
		w.ToMachine(0);
		CS_ValueHolder vh = w.ValueHolder;
		// bonus_daily 10, bonus_daily_max 30.
		foreach (var (coins, after) in new[] { (5, 15), (25, 30), (30, 30), (35, 35) }) {
			vh.coins = coins;
			vh.open_cutIn_bonus = 1;
			w.GameManager.ClosingBonusWindow();
			Assert.Equal((after, 0), (vh.coins, vh.open_cutIn_bonus));
		}
	}

	[Fact]
	public void InterstitialShowsAtMostOncePer20Minutes()
	{
		using var w = new TestWorld();
		w.ToTitle();
		CS_Platformer pf = GameObject.FindWithTag("Platformer").GetComponent<CS_Platformer>();
		// The stamp of the last interstitial is private and only ShowInterstitial sets it (to now): set it back by
		// reflection, in GetNowTime(false)'s form, to reach "20 minutes ago" without waiting.
		FieldInfo stamp = typeof(CS_Platformer).GetField("adTimeStamp", BindingFlags.NonPublic | BindingFlags.Instance);
		int Shows(int minutesAgo, int frames)
		{
			while (DateTime.Now.Second >= 58) Thread.Sleep(100);		// no minute turns between the stamp and the check
			DateTime t = DateTime.Now.AddMinutes(-minutesAgo);
			if (minutesAgo > 0) stamp.SetValue(pf, t.Year % 100 * 10000000 + t.DayOfYear * 10000 + t.Hour * 100 + t.Minute);
			pf.ShowInterstitial();
			w.Run("frames " + frames);									// a shown one closes after 2 s and the next loads
			return Regex.Matches(w.Output, "インタスティシャル開いた").Count;
		}
		Assert.Equal(1, Shows(0, 200));					// the first loaded one
		Assert.Equal(1, Shows(0, 10));					// again at once: no
		Assert.Equal(1, Shows(20, 10));					// exactly 20 minutes: no
		Assert.Equal(2, Shows(21, 200));				// more than 20: yes
		w.ValueHolder.adState = 1;
		stamp.SetValue(pf, 0);
		Assert.Equal(2, Shows(0, 10));					// ads removed: never
	}

	[Fact]
	public void RewardCountdownRunsFromTheLastReward()
	{
		using var w = new TestWorld();
		w.ToMachine(0);
		CS_ValueHolder vh = w.ValueHolder;
		Text label = GameObject.FindWithTag("Canvas").GetComponent<CS_Canvas>().pGUI_Display.transform.Find("cutIn_money/bt_reward/EJT").GetComponent<Text>();
		void RewardedAgo(int seconds)
		{
			while (DateTime.Now.Millisecond > 500) Thread.Sleep(10);	// no second turns before the panel opens
			DateTime t = DateTime.Now.AddSeconds(-seconds);
			vh.lastTime_adRewarded = t.DayOfYear * 1000000 + t.Hour * 10000 + t.Minute * 100 + t.Second;
			vh.coins = 0;
			w.Run("press reset");										// too few coins: the money panel
		}
		RewardedAgo(300);
		Assert.Equal("Wait 900\nSeconds", label.text);
		w.Run("frames 90");
		Assert.Equal("Wait 899\nSeconds", label.text);
		w.Run("tap 36629", "frames 1");
		RewardedAgo(1199);
		Assert.Equal("Wait 1\nSecond", label.text);
		w.Run("frames 70");
		Assert.Equal("Watch\nAd", label.text);
	}

	[Fact]
	public void CoinDigitsShowOnesFirstAndHideLeadingPlaces()
	{
		using var w = new TestWorld();
		w.ToMachine(0);
		Transform menu = w.Menu.transform;
		string Shown(int coins)
		{
			w.ValueHolder.coins = coins;
			w.Menu.RefreshCoins();
			return string.Concat(Enumerable.Range(0, 8).Select(i => menu.Find("dispCoin/keta_" + i))
				.Select(k => k.gameObject.activeInHierarchy ? k.GetComponent<Image>().sprite.name.Replace("num_24x40_", "") : "-"));
		}
		Assert.Equal("503-----", Shown(305));
		Assert.Equal("0-------", Shown(0));
		Assert.Equal("87654321", Shown(12345678));
	}

	[Fact]
	public void BoardsComeBackFromTheirSave()
	{
		using var w = new TestWorld();
		w.ToMachine(0).Run("tap 77854");			// to the challenge machine: its board made, the practice one as dummies
		w.Until(() => w.ValueHolder.gameType == 1 && w.GameManager.gameState == 10);
		CS_PrizeManager pm = w.PrizeManager;
		List<(int, float, Vector3, Quaternion)> Board(List<GameObject> b) =>
			b.Select(g => (g.GetComponent<CS_Prize>().pPrizeID, g.GetComponent<CS_Prize>().pScale, g.transform.position, g.transform.rotation)).ToList();
		var board0 = Board(pm.prizeArray_0);
		var board1 = Board(pm.prizeArray_1);
		Assert.NotEmpty(board0);
		Assert.NotEmpty(board1);
		pm.SavePrizes(0);
		pm.SavePrizes(1);
		pm.LoadPrizes(0, false);
		pm.LoadPrizes(1, true);
		Assert.Equal(board0, Board(pm.prizeArray_0));
		Assert.Equal(board1, Board(pm.prizeArray_1));
		// A saved id no longer in the table is passed over; the rest of the board comes back.
		string[] ids = PlayerPrefs.GetString("prizes1_hashIndex").Split('_');
		ids[0] = "999";
		PlayerPrefs.SetString("prizes1_hashIndex", string.Join("_", ids));
		pm.LoadPrizes(1, true);
		Assert.Equal(board1.Skip(1), Board(pm.prizeArray_1));
	}

	[Fact]
	public void CatalogPagesHoldUpToSixOfOneKind()
	{
		using var w = new TestWorld();
		// Before the first frame, where the catalog's Start reads the table: eight rows of kind 0, then four of kind 2.
		for (int i = 4; i < 8; i++) w.ValueHolder.prizeTable[i].kind = 0;
		w.ToTitle();
		string Page(int prize)
		{
			w.Catalog.ShowCatalog(prize);
			return string.Join(",", w.PrizeManager.prizeArray_catalog.Select(g => g.GetComponent<CS_Prize>().pPrizeIndex));
		}
		Assert.Equal("0,1,2,3,4,5", Page(3));
		Assert.Equal("6,7", Page(6));
		Assert.Equal("8,9,10,11", Page(11));
		Assert.Equal("0,1,2,3,4,5", Page(0));
	}

	[Fact]
	public void GeneratedBoardsFollowTheSizeCountsAndTheDraw()
	{
		using var w = new TestWorld();
		w.ToMachine(1);
		CS_ValueHolder vh = w.ValueHolder;
		CS_PrizeManager pm = w.PrizeManager;
		// Under 50/40 plays: big 1-3, middle 3-6, small 2-4 prizes; every row as rowOk says.
		void Check(List<GameObject> board, Func<int, bool> rowOk)
		{
			var prizes = board.Select(g => g.GetComponent<CS_Prize>()).ToList();
			int big = prizes.Count(p => p.pScale >= vh.big_border), small = prizes.Count(p => p.pScale <= vh.small_border);
			Assert.InRange(big, 1, 3);
			Assert.InRange(prizes.Count - big - small, 3, 6);
			Assert.InRange(small, 2, 4);
			Assert.All(prizes, p => Assert.True(rowOk(p.pPrizeIndex) && p.pScale >= vh.scale_min && p.pScale <= vh.scale_max));
		}
		// Nothing owned: a challenge board draws unowned rows of rarity >= 5 only.
		Check(pm.prizeArray_1, i => vh.prizeTable[i].rarelity >= 5);
		for (int n = 0; n < 30; n++) {
			pm.GeneratePrizes(1);
			Check(pm.prizeArray_1, i => vh.prizeTable[i].rarelity >= 5);
		}
		// Practice with nothing owned: every prize is the defaultKind row.
		vh.gameType = 0;
		vh.defaultKind = 6;
		for (int n = 0; n < 30; n++) {
			pm.GeneratePrizes(0);
			Check(pm.prizeArray_0, i => i == 6);
		}
	}

	[Fact]
	public void CameraStopsAtItsLimits()
	{
		using var w = new TestWorld();
		w.ToMachine(0);
		CS_GameManager gm = w.GameManager;
		double z0 = Math.Round(gm.gCamera.transform.localPosition.z, 2), fov0 = Math.Round(gm.gCamera.GetComponent<UnityEngine.Camera>().fieldOfView, 2);
		(double, double, double, double) After(params string[] moves)
		{
			w.Run(moves).Run("frames 300");				// coasting included
			return (Math.Round(gm.camera_root_h.transform.localEulerAngles.y, 2), Math.Round(gm.camera_root_v.transform.localEulerAngles.x, 2),
				Math.Round(gm.gCamera.transform.localPosition.z, 2), Math.Round(gm.gCamera.GetComponent<UnityEngine.Camera>().fieldOfView, 2));
		}
		// Yaw within ±100° (read 0..360: 100 / 260), pitch within -5..30° (355 / 30), distance 70..155 with fov 30..50.
		Assert.Equal((100, 15, z0, fov0), After("drag 350 0 10"));
		Assert.Equal((260, 15, z0, fov0), After("drag -350 0 10", "frames 100", "drag -350 0 10"));
		Assert.Equal((260, 355, z0, fov0), After("drag 0 380 4"));
		Assert.Equal((260, 30, z0, fov0), After("drag 0 -380 4", "frames 100", "drag 0 -380 4"));
		Assert.Equal((260, 30, -70, 30), After("pinch 300 10", "pinch 300 10", "pinch 300 10"));
		Assert.Equal((260, 30, -155, 50), After(Enumerable.Repeat("pinch -150 2", 10).ToArray()));
	}

	[Fact]
	public void PaidPurchasesGrantCoinsAndRemoveAds()
	{
		using var w = new TestWorld();
		w.ToMachine(0).Run("tap 5486", "tap 66447");		// menu, shop
		Billing.Store.AnswerPaidForTests = true;
		CS_ValueHolder vh = w.ValueHolder;
		bool Open(string name) => w.Menu.transform.Find(name).gameObject.activeInHierarchy;
		int coins = vh.coins;
		foreach (var (item, add) in new[] { ("77482", 20), ("47851", 50), ("93536", 100) }) {
			w.Run("tap " + item);
			Assert.Equal((coins += add, true, false), (vh.coins, Open("cutIn_addcoins"), Open("shop")));
			w.Run("tap 72419");
			Assert.Equal((false, true), (Open("cutIn_addcoins"), Open("shop")));
		}
		Assert.True(BannerView.Current.Shown);
		w.Run("tap 11499");
		Assert.Equal((1, true, true, false), (vh.adState, BannerView.Current.Destroyed, Open("cutIn_noad"), Open("shop")));
		Assert.Contains("i\tadState\t1\n", File.ReadAllText(w.PrefsPath));
		w.Run("tap 65228");
		Assert.Equal((false, true, false), (Open("cutIn_noad"), Open("shop"), Open("shop/item_3")));
	}
}
