using UnityEngine;

/// <summary>
/// One row of the prize table. A struct, so a changed row must be written back by its index.
/// </summary>
[System.Serializable]
public struct Prize
{
	public int		id;			// saved with the board and the catalog rows
	public int		index;		// the row's own position in prizeTable
	public int		kind;		// catalog category; one prefab and one normal map per kind
	public int		style;		// 0 plain, 1 vinyl
	public string	texture;	// under Resources/Texture/
	public string	prefab;		// under Resources/Pf/Prize/
	public int		own;		// how many the player holds
	public int		size;		// base size in mm, scaled by the spawn scale
	public int		size_max;	// largest won
	public int		size_min;	// smallest won (starts above any size)
	public int		crown_max;	// 0 none, 1 silver, 2 gold
	public int		crown_min;
	public int		rarelity;	// draw weight on a new board, 1..5
	public int		price;		// coins paid back when sold
}

/// <summary>
/// Lives for the whole run (tag ValueHolder). Holds the settings, the saved progress, the screen
/// layout, the screen flags and the prize table. Saved values use the field name as their
/// PlayerPrefs key; the table rows use "prize<id>_<field>".
/// </summary>
public class CS_ValueHolder : MonoBehaviour
{
	//----------------------------------------------------------
	//セーブされる値
	//----------------------------------------------------------
	public int		coins;
	public int		language;				// 0 English, 1 Japanese
	public bool		toggleSound;
	public float	soundVolume;
	public float	cameraSpdCoefficient;	// camera slider, 0..1
	public float	timeScaleCoefficient;	// game speed slider, 0..1
	public int		instcount;
	public bool		ever_camera_move;
	public bool		ever_camera_zoom;
	public int		playcount_0;
	public int		playcount_1;
	public int		playcount_noprize;
	public int		lastDay_bonusCoin;		// yy * 1000 + day of year, 0 = never
	public int		lastDay_bonusPrize;
	public int		lastTime_adRewarded;	// GetNowTime(true) of the last reward
	public int		adState;				// 0 ads, 1 removed in an earlier run, 2 removed
	public int		runCount;
	public int		latestPrizeID;			// table index of the latest win (saved with the table)

	// Every name SetPlayerPrefs knows; OffLineStart writes them all.
	private static readonly string[] savedNames = {
		"coins", "language", "toggleSound", "soundVolume", "cameraSpdCoefficient", "timeScaleCoefficient",
		"instcount", "ever_camera_move", "ever_camera_zoom", "playcount_0", "playcount_1", "playcount_noprize",
		"lastDay_bonusCoin", "lastDay_bonusPrize", "lastTime_adRewarded", "adState", "runCount", "prizeTable"
	};

	//----------------------------------------------------------
	//画面の状態 (セーブしない)
	//----------------------------------------------------------
	[HideInInspector] public bool	open_catalog;
	[HideInInspector] public bool	open_details;
	[HideInInspector] public bool	open_menu_pause;
	[HideInInspector] public bool	open_shopping;
	[HideInInspector] public bool	open_cutIn_money;
	[HideInInspector] public bool	open_cutIn_addcoins;
	[HideInInspector] public bool	open_cutIn_noad;
	[HideInInspector] public bool	open_cutIn_reward;
	[HideInInspector] public bool	open_cutIn_network;
	[HideInInspector] public int	open_cutIn_bonus;		// 0 none, 1 daily, 2 board, 3 both, 4 board emptied
	[HideInInspector] public int	open_cutIn_camera;		// 0 none, 1 move, 2 zoom
	[HideInInspector] public int	open_howTo;
	[HideInInspector] public bool	togglePause;
	[HideInInspector] public int	gameType = 0;			// 0 practice, 1 challenge
	[HideInInspector] public string	loadingSceneName = "SceneTitle";
	[HideInInspector] public bool	ohisashiburi;
	[HideInInspector] public bool	debug = false;
	[HideInInspector] public int	counter_interAd = 0;

	//----------------------------------------------------------
	//レイアウト (800x1200 の論理座標を画面に合わせる)
	//----------------------------------------------------------
	[HideInInspector] public float	Hi_w;				// pixels per logical unit
	[HideInInspector] public float	Hi_h;
	[HideInInspector] public float	offsetX;			// margins in pixels
	[HideInInspector] public float	offsetY;
	[HideInInspector] public float	rightLine;			// pixels from the left
	[HideInInspector] public float	bottomLine;			// pixels from the top
	[HideInInspector] public float	logicalBottomLine;	// logical units
	private const float bannerRoom = 100.0f;			// logical units kept for the banner

	//----------------------------------------------------------
	//カメラと時間 (スライダーから)
	//----------------------------------------------------------
	[HideInInspector] public float	cameraSpd_h;
	[HideInInspector] public float	cameraSpd_v;
	[HideInInspector] public float	cameraSpd_pinchiIn;
	[HideInInspector] public float	cameraSpd_pinchiOut;
	[HideInInspector] public float	cameraRsst_h;
	[HideInInspector] public float	cameraRsst_v;
	[HideInInspector] public float	timeScale = 1.0f;

	//----------------------------------------------------------
	//プライズ
	//----------------------------------------------------------
	[HideInInspector] public Prize[]	prizeTable;
	[HideInInspector] public int		ownKindNum;		// rows owned at least once
	[HideInInspector] public int		vinylNum;		// owned rows of style 1
	public int		defaultKind = 0;				// row used on the practice board when nothing is owned
	public float[]	kindScale = { 1.0f, 0.9f, 1.1f };
	public float[]	styleWeight = { 1.0f, 0.6f };	// vinyl is lighter

	// Spawn scale bands: scale_min < small_border < big_border < scale_max.
	public float	scale_min = 0.7f;
	public float	small_border = 0.9f;
	public float	big_border = 1.1f;
	public float	scale_max = 1.4f;
	// Crowns: won size against base size.
	public float	big_gold = 1.3f;
	public float	big_silver = 1.15f;
	public float	small_gold = 0.75f;
	public float	small_silver = 0.85f;

	public float	scale_title = 1.0f;
	public float	catalogOffsetY = -4.0f;

	public int		bonus_daily = 10;
	public int		bonus_daily_max = 30;
	public int		bonus_gotall_0 = 5;
	public int		bonus_gotall_1 = 20;

	void Awake ()
	{
		DontDestroyOnLoad(transform.gameObject);

		//テーブル
		prizeTable = new Prize[] {
			MakeRow(101, 0, 0, 120, 5),
			MakeRow(102, 0, 0, 100, 5),
			MakeRow(103, 0, 0, 140, 4),
			MakeRow(104, 0, 0, 160, 3),
			MakeRow(201, 1, 0,  90, 5),
			MakeRow(202, 1, 0, 110, 4),
			MakeRow(203, 1, 0, 130, 3),
			MakeRow(204, 1, 0, 150, 2),
			MakeRow(301, 2, 1, 150, 5),
			MakeRow(302, 2, 1, 170, 3),
			MakeRow(303, 2, 1, 190, 2),
			MakeRow(304, 2, 1, 210, 1),
		};

		//セーブデータ読み込み
		coins					= PlayerPrefs.GetInt("coins", 30);
		language				= PlayerPrefs.GetInt("language", 0);
		toggleSound				= PlayerPrefs.GetInt("toggleSound", 1) == 1;
		soundVolume				= PlayerPrefs.GetFloat("soundVolume", 1.0f);
		cameraSpdCoefficient	= PlayerPrefs.GetFloat("cameraSpdCoefficient", 0.5f);
		timeScaleCoefficient	= PlayerPrefs.GetFloat("timeScaleCoefficient", 0.0f);
		instcount				= PlayerPrefs.GetInt("instcount", 4);
		ever_camera_move		= PlayerPrefs.GetInt("ever_camera_move", 0) == 1;
		ever_camera_zoom		= PlayerPrefs.GetInt("ever_camera_zoom", 0) == 1;
		playcount_0				= PlayerPrefs.GetInt("playcount_0", 0);
		playcount_1				= PlayerPrefs.GetInt("playcount_1", 0);
		playcount_noprize		= PlayerPrefs.GetInt("playcount_noprize", 0);
		lastDay_bonusCoin		= PlayerPrefs.GetInt("lastDay_bonusCoin", 0);
		lastDay_bonusPrize		= PlayerPrefs.GetInt("lastDay_bonusPrize", 0);
		lastTime_adRewarded		= PlayerPrefs.GetInt("lastTime_adRewarded", 0);
		adState					= PlayerPrefs.GetInt("adState", 0);
		runCount				= PlayerPrefs.GetInt("runCount", 0);
		latestPrizeID			= PlayerPrefs.GetInt("latestPrizeID", 0);

		ownKindNum = 0;
		vinylNum = 0;
		for (int i = 0; i < prizeTable.Length; i++) {
			string key = "prize" + prizeTable[i].id + "_";
			prizeTable[i].index		= i;
			prizeTable[i].own		= PlayerPrefs.GetInt(key + "own", 0);
			prizeTable[i].size_max	= PlayerPrefs.GetInt(key + "size_max", 0);
			prizeTable[i].size_min	= PlayerPrefs.GetInt(key + "size_min", 9999);
			prizeTable[i].crown_max	= PlayerPrefs.GetInt(key + "crown_max", 0);
			prizeTable[i].crown_min	= PlayerPrefs.GetInt(key + "crown_min", 0);
			if (0 < prizeTable[i].own) {
				ownKindNum++;
				if (prizeTable[i].style == 1) {	vinylNum++;	}
			}
		}

		//起動回数
		runCount++;
		SetPlayerPrefs("runCount");

		// Ads bought in an earlier run are fully off from this start on.
		if (adState == 1) {
			adState = 2;
			SetPlayerPrefs("adState");
		}

		//レイアウト
		Hi_w = Mathf.Min(Screen.width / 800.0f, Screen.height / 1200.0f);
		Hi_h = Hi_w;
		offsetX = (Screen.width - 800.0f * Hi_w) / 2.0f;
		offsetY = (Screen.height - 1200.0f * Hi_h) / 2.0f;
		rightLine = Screen.width - offsetX;
		if (adState == 2)	{	logicalBottomLine = 1200.0f;				}
		else				{	logicalBottomLine = 1200.0f - bannerRoom;	}
		bottomLine = offsetY + logicalBottomLine * Hi_h;

		SetCameraSpeed();
		SetTimeScale();
	}

	// Plain rows: the names follow id and kind; rarer rows sell for more.
	private Prize MakeRow(int theID, int theKind, int theStyle, int theSize, int theRarelity)
	{
		Prize p = new Prize();
		p.id		= theID;
		p.kind		= theKind;
		p.style		= theStyle;
		p.texture	= "Prize/prize_" + theID;
		p.prefab	= "prize_0" + theKind;
		p.size		= theSize;
		p.size_min	= 9999;
		p.rarelity	= theRarelity;
		p.price		= 6 - theRarelity;
		return p;
	}

	//----------------------------------------------------------
	//セーブ
	//----------------------------------------------------------
	public void SetPlayerPrefs(string theName)
	{
		switch (theName) {
		case "coins":					PlayerPrefs.SetInt(theName, coins);						break;
		case "language":				PlayerPrefs.SetInt(theName, language);					break;
		case "toggleSound":				PlayerPrefs.SetInt(theName, toggleSound ? 1 : 0);		break;
		case "soundVolume":				PlayerPrefs.SetFloat(theName, soundVolume);				break;
		case "cameraSpdCoefficient":	PlayerPrefs.SetFloat(theName, cameraSpdCoefficient);	break;
		case "timeScaleCoefficient":	PlayerPrefs.SetFloat(theName, timeScaleCoefficient);	break;
		case "instcount":				PlayerPrefs.SetInt(theName, instcount);					break;
		case "ever_camera_move":		PlayerPrefs.SetInt(theName, ever_camera_move ? 1 : 0);	break;
		case "ever_camera_zoom":		PlayerPrefs.SetInt(theName, ever_camera_zoom ? 1 : 0);	break;
		case "playcount_0":				PlayerPrefs.SetInt(theName, playcount_0);				break;
		case "playcount_1":				PlayerPrefs.SetInt(theName, playcount_1);				break;
		case "playcount_noprize":		PlayerPrefs.SetInt(theName, playcount_noprize);			break;
		case "lastDay_bonusCoin":		PlayerPrefs.SetInt(theName, lastDay_bonusCoin);			break;
		case "lastDay_bonusPrize":		PlayerPrefs.SetInt(theName, lastDay_bonusPrize);		break;
		case "lastTime_adRewarded":		PlayerPrefs.SetInt(theName, lastTime_adRewarded);		break;
		case "adState":					PlayerPrefs.SetInt(theName, adState);					break;
		case "runCount":				PlayerPrefs.SetInt(theName, runCount);					break;
		case "prizeTable":
			foreach (Prize p in prizeTable) {
				string key = "prize" + p.id + "_";
				PlayerPrefs.SetInt(key + "own",			p.own);
				PlayerPrefs.SetInt(key + "size_max",	p.size_max);
				PlayerPrefs.SetInt(key + "size_min",	p.size_min);
				PlayerPrefs.SetInt(key + "crown_max",	p.crown_max);
				PlayerPrefs.SetInt(key + "crown_min",	p.crown_min);
			}
			PlayerPrefs.SetInt("latestPrizeID", latestPrizeID);
			break;
		default:
			print("ValueHolder: unknown save name " + theName);
			break;
		}
	}

	// Leaving the play scene for the title: everything is written and flushed.
	public void OffLineStart()
	{
		foreach (string n in savedNames) {	SetPlayerPrefs(n);	}
		PlayerPrefs.Save();
	}

	//----------------------------------------------------------
	//コイン
	//----------------------------------------------------------
	public void AddCoins(int theNum)
	{
		coins += theNum;
		SetPlayerPrefs("coins");
		RefreshCoins();
	}

	public void SubCoins(int theNum)
	{
		coins -= theNum;
		SetPlayerPrefs("coins");
		RefreshCoins();
	}

	private void RefreshCoins()
	{
		GameObject go = GameObject.FindWithTag("Menu");
		if (go != null) {	go.GetComponent<CS_GUI_Menu>().RefreshCoins();	}
	}

	//----------------------------------------------------------
	//盤面の調整値
	//----------------------------------------------------------
	// Prizes of a size class (0 big, 1 middle, 2 small) on a new board; theRandCoef is 0..1.
	// Big 1-3, middle 3-6, small 2-4: 6 to 13 in all.
	public int GetSizeNum(int theClass, float theRandCoef)
	{
		int min, range;
		switch (theClass) {
		case 0:		min = 1;	range = 3;	break;
		case 1:		min = 3;	range = 4;	break;
		default:	min = 2;	range = 3;	break;
		}
		// The caller keeps theRandCoef below 1.
		return min + (int)Mathf.Floor(theRandCoef * range);
	}

	// Chance that a practice board is vinyl only (and the same chance that it has none).
	public float GetVinylProbability()
	{
		return 0.1f;
	}

	// Mass factor of a prize's child bodies.
	public float GetWeightCoefficient(float theScale, int theStyle)
	{
		return theScale * theScale * theScale * styleWeight[theStyle];
	}

	// Arm spring while closing on a prize; the challenge machine grips less.
	public float GetInitialSpringValue()
	{
		if (gameType == 0)	{	return 400.0f;	}
		else				{	return 300.0f;	}
	}

	// Arm spring while carrying back.
	public float GetMovingSpringValue()
	{
		if (gameType == 0)	{	return 150.0f;	}
		else				{	return 80.0f;	}
	}

	//----------------------------------------------------------
	//時刻
	//----------------------------------------------------------
	// false: yy * 10000000 + day of year * 10000 + hhmm. true: day of year * 1000000 + hhmmss.
	public int GetNowTime(bool theWithSeconds)
	{
		System.DateTime now = System.DateTime.Now;
		if (theWithSeconds) {
			return now.DayOfYear * 1000000 + now.Hour * 10000 + now.Minute * 100 + now.Second;
		}
		return (now.Year % 100) * 10000000 + now.DayOfYear * 10000 + now.Hour * 100 + now.Minute;
	}

	//----------------------------------------------------------
	//スライダー
	//----------------------------------------------------------
	// Degrees per frame for a drag given as a fraction of the screen; the brakes scale with
	// the speeds so coasting lasts about as long at any setting.
	public void SetCameraSpeed()
	{
		cameraSpd_h			= 300.0f + 600.0f * cameraSpdCoefficient;
		cameraSpd_v			= 40.0f + 80.0f * cameraSpdCoefficient;
		cameraSpd_pinchiIn	= 15.0f + 40.0f * cameraSpdCoefficient;
		cameraSpd_pinchiOut	= 15.0f + 40.0f * cameraSpdCoefficient;
		cameraRsst_h		= cameraSpd_h * 0.01f;
		cameraRsst_v		= cameraSpd_v * 0.05f;
	}

	// 1 at 0, twice as fast at 1. Time.timeScale is set by the callers (the menu may hold it at 0).
	public void SetTimeScale()
	{
		timeScale = 1.0f + timeScaleCoefficient;
	}

	//----------------------------------------------------------
	//課金と広告 (プラットフォーマへ)
	//----------------------------------------------------------
	public void PurchaseProduct(bool theConsumable, int theProductIDNum)
	{
		GetPlatformer().PurchaseProduct(theConsumable, theProductIDNum);
	}

	public void RestorePurchase()
	{
		GetPlatformer().RestoreCompletedTransactions();
	}

	public void ShowInterstitial()
	{
		GetPlatformer().ShowInterstitial();
	}

	// After a rewarded video: 2 coins, the time noted for the wait, and the notice.
	public void RewardBasedVideoRewarded()
	{
		AddCoins(2);
		lastTime_adRewarded = GetNowTime(true);
		SetPlayerPrefs("lastTime_adRewarded");
		GameObject.FindWithTag("Menu").GetComponent<CS_GUI_Menu>().OpenPopUp(4);
	}

	private CS_Platformer GetPlatformer()
	{
		return GameObject.FindWithTag("Platformer").GetComponent<CS_Platformer>();
	}
}
