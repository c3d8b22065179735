/*
 * Drives a menu overlay that persists across scenes: a coin counter, a control panel, a pause menu
 * with three sliders, a shop, and four pop-up cut-ins. Awake caches child objects and digit
 * sprites, then Start finds the shared components by tag and sets the first layout, texts and
 * slider positions. Buttons report to MessageReceiverFromButton with an integer code, and each
 * code is gated by the open_* flags on the shared value holder, so only the topmost layer
 * responds. The open and close helpers keep those flags, the active child objects and
 * Time.timeScale in step. Slider values are saved when the menu is left, not each time a slider
 * moves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

/// <summary>
/// Shared state lives on CS_ValueHolder. This component keeps only references and the catalog-mask
/// flag, so most of its decisions read flags that other components can also set.
/// </summary>
public class CS_GUI_Menu : MonoBehaviour
{
	/// <summary>
	/// Digit sprites for the coin counter. Awake copies them in order into pNumArray_24x40, so a
	/// digit value indexes its own sprite.
	/// </summary>
	public Sprite	num_24x40_0;
	public Sprite	num_24x40_1;
	public Sprite	num_24x40_2;
	public Sprite	num_24x40_3;
	public Sprite	num_24x40_4;
	public Sprite	num_24x40_5;
	public Sprite	num_24x40_6;
	public Sprite	num_24x40_7;
	public Sprite	num_24x40_8;
	public Sprite	num_24x40_9;

	/// <summary>
	/// Clips passed to the sound machine for UI feedback. If_purchase also serves the coin,
	/// ad-removal and reward pop-ups, and Jingle_pause also serves the network warning.
	/// </summary>
	public AudioClip If_select;
	public AudioClip If_open;
	public AudioClip If_close;
	public AudioClip If_purchase;
	public AudioClip If_addMoney;
	public AudioClip Jingle_pause;

	/// <summary>
	/// Indexed by digit value 0 to 9 and filled in Awake.
	/// </summary>
	private Sprite[]	pNumArray_24x40;
	/// <summary>
	/// Eight digit slots with index 0 as the ones place, so the counter shows at most eight digits.
	/// </summary>
	private GameObject[]	pKetaArray_coins;
	/// <summary>
	/// True while cPanel is reparented under catalogMask. Update uses it to act only when
	/// open_catalog changes, not on every frame.
	/// </summary>
	private bool		catalogMasking;

	/// <summary>
	/// Found by tag in Start. A missing tag is only printed and leaves the field null, and the
	/// methods below use these references without further checks.
	/// </summary>
	private CS_ValueHolder			gValueHolder;
	private CS_Platformer			gPlatformer;
	private CS_SoundMachine			gSoundMachine;
	private CS_OnScreenCatalog		gOnScreenCatalog;
	/// <summary>
	/// Its pGUI_Title and pGUI_Display fields are null-checked before each use. That check is how
	/// this code tells which screen's GUI is present.
	/// </summary>
	private CS_Canvas			gCanvas;
	private GameObject			dispCoin;
	private GameObject			cPanel;
	private GameObject			catalogMask;
	private GameObject			menu;
	private GameObject			cutIn_noad;
	private GameObject			cutIn_addcoins;
	private GameObject			cutIn_reward;
	private GameObject			cutIn_network;
	private GameObject			shop;
	private Slider				slider_sound;
	private Slider				slider_camera;
	private Slider				slider_timeScale;

	/// <summary>
	/// DontDestroyOnLoad keeps this object alive across scene loads, so the children cached here
	/// stay valid with it. Transform.Find returns null for a missing child and the following
	/// .gameObject would then throw, so these names must match the hierarchy exactly.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad (this.transform.gameObject);

		this.dispCoin = this.transform.Find ("dispCoin").gameObject;
		this.cPanel = this.transform.Find ("cPanel").gameObject;
		this.menu = this.transform.Find ("menu").gameObject;
		this.catalogMask = this.transform.Find ("catalogMask").gameObject;
		this.cutIn_noad = this.transform.Find ("cutIn_noad").gameObject;
		this.cutIn_addcoins = this.transform.Find ("cutIn_addcoins").gameObject;
		this.cutIn_reward = this.transform.Find ("cutIn_reward").gameObject;
		this.cutIn_network = this.transform.Find ("cutIn_network").gameObject;
		this.shop = this.transform.Find ("shop").gameObject;

		// The sliders sit under menu. Transform.Find also reaches inactive children, so they can
		// be cached while the menu is hidden.
		GameObject lObject = this.transform.Find ("menu/slider_sound").gameObject;
		this.slider_sound = lObject.GetComponent<Slider> ();

		lObject = this.transform.Find ("menu/slider_camera").gameObject;
		this.slider_camera = lObject.GetComponent<Slider> ();

		lObject = this.transform.Find ("menu/slider_timeScale").gameObject;
		this.slider_timeScale = lObject.GetComponent<Slider> ();

		// The fifth shop item starts hidden. SetEJ still writes its labels, because Find reaches
		// inactive children.
		lObject = this.transform.Find ("shop/item_4").gameObject;
		lObject.SetActive (false);

		/********************/
		/*********数列*******/
		/********************/

		this.pNumArray_24x40 = new Sprite[10];
		// The index equals the digit value, and RefreshCoins depends on this when it uses a digit
		// as the index.
		this.pNumArray_24x40 [0] = this.num_24x40_0;
		this.pNumArray_24x40 [1] = this.num_24x40_1;
		this.pNumArray_24x40 [2] = this.num_24x40_2;
		this.pNumArray_24x40 [3] = this.num_24x40_3;
		this.pNumArray_24x40 [4] = this.num_24x40_4;
		this.pNumArray_24x40 [5] = this.num_24x40_5;
		this.pNumArray_24x40 [6] = this.num_24x40_6;
		this.pNumArray_24x40 [7] = this.num_24x40_7;
		this.pNumArray_24x40 [8] = this.num_24x40_8;
		this.pNumArray_24x40 [9] = this.num_24x40_9;

		this.pKetaArray_coins = new GameObject[8];
		// keta_0 is the ones place and keta_7 is the highest place; RefreshCoins fills them in
		// that order.
		this.pKetaArray_coins [0] = this.transform.Find ("dispCoin/keta_0").gameObject;
		this.pKetaArray_coins [1] = this.transform.Find ("dispCoin/keta_1").gameObject;
		this.pKetaArray_coins [2] = this.transform.Find ("dispCoin/keta_2").gameObject;
		this.pKetaArray_coins [3] = this.transform.Find ("dispCoin/keta_3").gameObject;
		this.pKetaArray_coins [4] = this.transform.Find ("dispCoin/keta_4").gameObject;
		this.pKetaArray_coins [5] = this.transform.Find ("dispCoin/keta_5").gameObject;
		this.pKetaArray_coins [6] = this.transform.Find ("dispCoin/keta_6").gameObject;
		this.pKetaArray_coins [7] = this.transform.Find ("dispCoin/keta_7").gameObject;
	}

	void Start ()
	{
		/********************/
		/*Scripcの単独動作用*/
		/********************/

		GameObject beObtained = GameObject.FindWithTag ("ValueHolder");
		// Each lookup by tag only prints when nothing is found. Code after this block dereferences
		// the fields directly.
		if (beObtained == null) {
			print ("Menu:バリューホルダが見つからないよ！");
		}else {
			this.gValueHolder = beObtained.GetComponent<CS_ValueHolder> ();
		}

		beObtained = GameObject.FindWithTag ("Platformer");
		if (beObtained == null) {
			print ("Menu:プラットフォーマーが見つからないよ！");
		}else {
			this.gPlatformer = beObtained.GetComponent<CS_Platformer> ();
		}

		beObtained = GameObject.FindWithTag ("SoundMachine");
		if (beObtained == null) {
			print ("Menu:サウンドマシーンが見つからないよ！");
		}else {
			this.gSoundMachine = beObtained.GetComponent<CS_SoundMachine> ();
		}

		beObtained = GameObject.FindWithTag ("OnScreenCatalog");
		if (beObtained == null) {
			print ("Menu:オンスクリーンカタログが見つからないよ！");
		}else {
			this.gOnScreenCatalog = beObtained.GetComponent<CS_OnScreenCatalog> ();
		}

		beObtained = GameObject.FindWithTag ("Canvas");
		if (beObtained == null) {
			print ("Menu:カンバスが見つからないよ！");
		}else {
			this.gCanvas = beObtained.GetComponent<CS_Canvas> ();
		}
		/********************/

		if (this.gValueHolder.adState < 2) {
			this.cPanel.transform.localPosition = new Vector3 (this.cPanel.transform.localPosition.x,
				600.0f - this.gValueHolder.logicalBottomLine,
				this.cPanel.transform.localPosition.z);
		}else {
			this.cPanel.transform.localPosition = new Vector3 (this.cPanel.transform.localPosition.x,
				-600.0f,
				this.cPanel.transform.localPosition.z);
		}

		/****************************************************/
		this.SetEJ ();
		this.RefreshCoins ();
		this.SetButtons(false);

		// The cut-ins stay hidden until OpenPopUp, or Update for the reward, turns them on.
		this.cutIn_noad.SetActive (false);
		this.cutIn_addcoins.SetActive (false);
		this.cutIn_reward.SetActive (false);
		this.cutIn_network.SetActive (false);

		// snd_off is active exactly when toggleSound is false; the sound button keeps the same
		// rule.
		this.transform.Find ("cPanel/snd_off").gameObject.SetActive (!this.gValueHolder.toggleSound);

		// Shows the ad-removal shop item only while adState is 0.
		this.SetEntitleButtons ();

		this.catalogMask.SetActive (false);

		// Sliders start at the stored values. Any later change handled by SliderValueChanged is
		// compared against these same numbers, so an unchanged value writes nothing.
		this.slider_sound.value = this.gValueHolder.soundVolume;
		this.slider_camera.value = this.gValueHolder.cameraSpdCoefficient;
		this.slider_timeScale.value = this.gValueHolder.timeScaleCoefficient;
	}

	/// <summary>
	/// Polls two value-holder flags each frame, because other components can set them without
	/// calling into this menu.
	/// </summary>
	void Update ()
	{
		bool lFlag = false;

		if (!lFlag) {
			// On the frame the catalog opens, cPanel moves under catalogMask with
			// worldPositionStays set to true, so it keeps its screen position. When the catalog
			// closes, cPanel moves back under this object and the mask is hidden. catalogMasking
			// keeps each move to a single frame.
			if (this.gValueHolder.open_catalog) {
				if (!this.catalogMasking) {
					this.catalogMask.SetActive (true);
					this.cPanel.transform.SetParent (this.catalogMask.transform, true);
					this.catalogMasking = true;
				}
			} else {
				if (this.catalogMasking) {
					this.cPanel.transform.SetParent (this.transform, true);
					this.catalogMasking = false;
					this.catalogMask.SetActive (false);
				}
			}
		}

		// OpenPopUp's reward case only sets the flag. The reward cut-in appears here instead, and
		// its sound plays once, because activeSelf is true from then on until ClosePopUp hides it.
		if (this.gValueHolder.open_cutIn_reward) {
			if (!this.cutIn_reward.activeSelf) {
				this.cutIn_reward.SetActive (true);
				this.gSoundMachine.PlaySE (this.If_purchase);
			}
		}
	}

	void OnDisable ()
	{
	}

	/// <summary>
	/// Handles every button by code in three passes. The first pass runs only when no layer is
	/// open. The second runs only when nothing but the shop is open. The third always runs, and
	/// each of its cases checks that its own pop-up is showing. No code appears in more than one
	/// pass, so a press reaches at most one case.
	/// </summary>
	public void MessageReceiverFromButton (int theValue)
	{
		bool ignition = false;

		// Any open layer blocks the first pass. The chain's order does not matter, because every
		// branch only sets ignition to true.
		if (this.gValueHolder.open_shopping) {
			ignition = true;
		}
		else if (this.gValueHolder.open_catalog) {
			ignition = true;
		}
		else if (this.gValueHolder.open_details) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_money) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_noad) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_addcoins) {
			ignition = true;
		}
		else if (0 < this.gValueHolder.open_cutIn_bonus) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_reward) {
			ignition = true;
		}
		else if (0 < this.gValueHolder.open_howTo) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_network) {
			ignition = true;
		}
			
		if (!ignition) {
			switch (theValue) {
			case    12365:		//Soundボタンが押された場合
				// The new toggle is saved at once and the sound machine flips its mute. snd_off
				// then mirrors the new value.
				this.gValueHolder.toggleSound = !this.gValueHolder.toggleSound;
				this.gValueHolder.SetPlayerPrefs ("toggleSound");
				gSoundMachine.ToggleMute ();

				this.transform.Find ("cPanel/snd_off").gameObject.SetActive (!this.gValueHolder.toggleSound);
				break;
			case	5486:		//OnScreenMenuButtonが押された場合
				this.ToggleMenu ();
				break;
			case	33264:		//PauseWindowのxボタンが押された場合
				this.ToggleMenu ();
				break;
			case	19595:		//Catalogボタンが押された場合
				// Slider values are saved before the catalog opens at the latest prize.
				this.FixSliderValue ();

				this.gOnScreenCatalog.ShowCatalog (this.gValueHolder.latestPrizeID);
				break;
			case	54717:		//Howbuttonが押された場合
				this.gSoundMachine.PlaySE (this.If_select);
				// instcount is set to 4 and saved before the browser opens.
				this.gValueHolder.instcount = 4;
				this.gValueHolder.SetPlayerPrefs ("instcount");

				this.FixSliderValue ();

				// The browser takes the app to the background, so in the play scene the prizes are
				// saved first through the object tagged PrizeManager.
				if (SceneManager.GetActiveScene ().name == "ScenePlay") {
					GameObject.FindWithTag ("PrizeManager").GetComponent<CS_PrizeManager> ().SavePrizes (this.gValueHolder.gameType);
				}

				// Language 0, which SetEJ shows as English, opens one page, and any other value
				// opens the other.
				if (this.gValueHolder.language == 0) {
					Application.OpenURL ("http://gamestudio.example/prize/howtoe.html");
				}else {
					Application.OpenURL ("http://gamestudio.example/prize/howtoj.html");
				}
				break;
			case	59844:		//PauseWindowのTitleに戻るボタンが押された場合=メニュー高さ半分ノリスペシャル
				// Closes the pause menu and clears togglePause directly instead of through
				// ToggleMenu. So no close sound, BGM restore or OnTogglePause broadcast happens on
				// this path.
				FixSliderValue ();
				/****************************************/
				this.gValueHolder.open_menu_pause = false;
				this.menu.SetActive (false);
				this.gValueHolder.togglePause = this.gValueHolder.open_menu_pause;
				/****************************************/
				if (SceneManager.GetActiveScene ().name == "ScenePlay") {
					// The play scene returns to its stored time scale, and any other scene runs at
					// 1.
					Time.timeScale = this.gValueHolder.timeScale;
				}else {
					Time.timeScale = 1.0f;
				}

				if (SceneManager.GetActiveScene ().name == "ScenePlay") {
					// In the play scene, prizes are saved and OffLineStart is called before the
					// scene change below.
					GameObject.FindWithTag ("PrizeManager").GetComponent<CS_PrizeManager> ().SavePrizes (this.gValueHolder.gameType);

					//シーン遷移になるので多少強引だけどここに書く
					this.gValueHolder.OffLineStart ();
				}

				// On the title scene no load happens, and the title GUI is set back to its
				// touchTheScreen state. Elsewhere loadingSceneName is set before SceneLoad is
				// loaded in single mode. That load replaces the current scene, while this menu
				// survives it through DontDestroyOnLoad.
				if (SceneManager.GetActiveScene ().name == "SceneTitle") {
					//メニュー表示で停止したゲームが動き出すように
					if (gCanvas.pGUI_Title != null) {
						gCanvas.pGUI_Title.SetState ("touchTheScreen");
					}
				}else {
					//ここに来るのは sneplayの時のみ
					gSoundMachine.PlaySE (this.If_select);
					this.gValueHolder.loadingSceneName = "SceneTitle";
					SceneManager.LoadScene ("SceneLoad", LoadSceneMode.Single);
				}
				break;
			case	66447:		//ShopButtonが押された場合
				// Slider values are saved before the shop takes over the screen.
				this.FixSliderValue();

				if (!this.gValueHolder.open_shopping) {
					this.OpenShop ();
				}
				break;
			case	455664:		//otherGamesが押された場合
				this.gSoundMachine.PlaySE (this.If_select);
				this.FixSliderValue ();

				if (SceneManager.GetActiveScene ().name == "ScenePlay") {
					GameObject.FindWithTag ("PrizeManager").GetComponent<CS_PrizeManager> ().SavePrizes (this.gValueHolder.gameType);
				}

				// The page depends on both language and the platform string. A platform other than
				// android, ios or amazon gets a generic page.
				if (this.gValueHolder.language == 0) {
					if (this.gPlatformer.platform == "android") {
						Application.OpenURL ("http://gamestudio.example/apps/android_e.html");
					}
					else if (this.gPlatformer.platform == "ios"){
						Application.OpenURL ("http://gamestudio.example/apps/ios_e.html");
					}
					else if (this.gPlatformer.platform == "amazon"){
						Application.OpenURL ("http://gamestudio.example/apps/amazon_e.html");
					}
					else {
						Application.OpenURL ("http://gamestudio.example/apps/indexe.html");
					}
				} else {
					if (this.gPlatformer.platform == "android") {
						Application.OpenURL ("http://gamestudio.example/apps/android_j.html");
					}
					else if (this.gPlatformer.platform == "ios"){
						Application.OpenURL ("http://gamestudio.example/apps/ios_j.html");
					}
					else if (this.gPlatformer.platform == "amazon"){
						Application.OpenURL ("http://gamestudio.example/apps/amazon_j.html");
					}
					else {
						Application.OpenURL ("http://gamestudio.example/apps/index.html");
					}
				}
				break;
			case    87221:		//Languageが押された場合
				this.gSoundMachine.PlaySE (this.If_select);

				// Switches between 0 and 1, and any other stored value becomes 0. After saving,
				// every text owner known here redraws: this menu, the catalog, whichever title or
				// display GUI exists, and in the play scene the GameManager.
				if(this.gValueHolder.language == 0){
					this.gValueHolder.language = 1;
				}else{
					this.gValueHolder.language = 0;
				}

				this.gValueHolder.SetPlayerPrefs ("language");
				this.SetEJ ();
				this.gOnScreenCatalog.SetEJ ();

				if (gCanvas.pGUI_Title != null) {
					gCanvas.pGUI_Title.SetEJ ();
				}else if (gCanvas.pGUI_Display != null) {
					gCanvas.pGUI_Display.SetEJ ();
				}

				/****************************************/
				//オブジェクトで持っているテキストを書き換えないといけないものをここでコールしている
				if (SceneManager.GetActiveScene ().name == "ScenePlay") {
					GameObject lhGameManager = GameObject.Find ("GameManager");
					if (lhGameManager == null) {
						print ("gGameManagerが見つからない！:Menu");
					}else {
						lhGameManager.GetComponent<CS_GameManager> ().SetEJ ();
					}
				}
				break;
			case	91439:		//QuitGameボタンが押された場合
				// Only the android and amazon platform strings quit; on others the press does
				// nothing. Sliders and prizes are saved first, because Application.Quit ends the
				// app.
				if (this.gPlatformer.platform == "android" || this.gPlatformer.platform == "amazon") {	//アンドロイドでしかやらない
					gSoundMachine.PlaySE (this.If_select);
					//サウンドパネルの値をとっておく
					this.FixSliderValue ();

					//プライズマネージャーの値をとっておく
					if (SceneManager.GetActiveScene ().name == "ScenePlay") {
						GameObject.FindWithTag ("PrizeManager").GetComponent<CS_PrizeManager> ().SavePrizes (this.gValueHolder.gameType);
					}

					Application.Quit ();
				}
				break;
			}
		}
			
		// Second pass: the same gate as the first, but without open_shopping. So shop buttons work
		// while the shop is the only open layer.
		ignition = false;

		if (this.gValueHolder.open_catalog) {
			ignition = true;
		}
		else if (this.gValueHolder.open_details) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_money) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_noad) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_addcoins) {
			ignition = true;
		}
		else if (0 < this.gValueHolder.open_cutIn_bonus) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_reward) {
			ignition = true;
		}
		else if (0 < this.gValueHolder.open_howTo) {
			ignition = true;
		}
		else if (this.gValueHolder.open_cutIn_network) {
			ignition = true;
		}

		if (!ignition) {
			switch (theValue) {
			case	43329:		//shopを閉じるボタンが押された場合
				// Acts only while the shop is open. If the pause menu was open under it, the menu
				// comes back and time stays at 0 as OpenShop left it. Otherwise time resumes at
				// the scene's scale and BGM is restored.
				if (this.gValueHolder.open_shopping) {
					this.gSoundMachine.StopSubBGM ();
					this.gSoundMachine.PlaySE (this.If_close);

					this.gValueHolder.open_shopping = false;

					this.shop.SetActive (false);

					if (this.gValueHolder.open_menu_pause) {
						this.menu.SetActive (true);
					}else {
						if (SceneManager.GetActiveScene ().name == "SceneTitle") {
							Time.timeScale = 1.0f;
						}else {
							Time.timeScale = this.gValueHolder.timeScale;
						}
						this.gSoundMachine.RetrieveBGM ();
					}
				}
				break;
			case	77482:		//shopでコイン購入ボタンが押された場合
				if (this.gValueHolder.open_shopping) {
					this.gSoundMachine.PlaySE (this.If_select);
					// Indexes 0 to 2 are the three coin items in shop order. They use the same
					// true-and-index pairing as the consumable price list in SetIABInformations.
					this.gValueHolder.PurchaseProduct (true, 0);
				}
				break;
			case	47851:		//shopでコイン購入ボタンが押された場合
				if (this.gValueHolder.open_shopping) {
					this.gSoundMachine.PlaySE (this.If_select);
					this.gValueHolder.PurchaseProduct (true, 1);
				}
				break;
			case	93536:		//shopでコイン購入ボタンが押された場合
				if (this.gValueHolder.open_shopping) {
					this.gSoundMachine.PlaySE (this.If_select);
					this.gValueHolder.PurchaseProduct (true, 2);
				}
				break;
			case	11499:		//広告無効購入ボタンが押された場合
				// Ad removal can be bought only while adState is 0, the same condition under which
				// SetEntitleButtons shows its item.
				if (this.gValueHolder.open_shopping && this.gValueHolder.adState == 0) {
					this.gSoundMachine.PlaySE (this.If_select);
					this.gValueHolder.PurchaseProduct (false, 0);
				}
				break;
			case	33365:		//リストアボタンが押された場合
				if (this.gValueHolder.open_shopping) {
					this.gSoundMachine.PlaySE (this.If_select);
					// Restoring needs only the shop to be open and leaves any result to the value
					// holder.
					this.gValueHolder.RestorePurchase ();
				}
				break;
			}
		}


		// The third pass ignores the other layers because a pop-up sits above all of them. Each
		// case closes only its own pop-up, using the type numbers that OpenPopUp uses.
		switch (theValue) {
		case	65228:		//広告消去という表示に対するお知らせ
			if (this.gValueHolder.open_cutIn_noad) {
				this.ClosePopUp (1);
			}
			break;
		case	72419:		//コイン追加という表示に対するお知らせ
			if (this.gValueHolder.open_cutIn_addcoins) {
				this.ClosePopUp (0);
			}
			break;
		case	22974:		//50コインゲットボタンが押された場合
			if (this.gValueHolder.open_cutIn_reward) {
				this.ClosePopUp (4);
			}
			break;
		case	33266:		//ネットワーク遮断時xボタンが押された場合
			if (this.gValueHolder.open_cutIn_network) {
				this.ClosePopUp (5);
			}
			break;
		case	55549:		//ネットワーク遮断時PopUpButtonが押された場合
			if (this.gValueHolder.open_cutIn_network) {
				// ClosePopUp first restores whatever was underneath. OpenShop then hides the pause
				// menu if it was open and shows the shop on top.
				this.ClosePopUp (5);
				this.OpenShop ();
			}
			break;
		}
	}

	/// <summary>
	/// theID selects the slider: 0 for sound, 1 for camera, 2 for time scale. Values go only into
	/// the value holder and are persisted later by FixSliderValue.
	/// </summary>
	public void SliderValueChanged (int theID)
	{
		switch (theID) {
		case	0:
			float lSliderVal = this.slider_sound.value;
			if (lSliderVal != this.gValueHolder.soundVolume) {
				this.gValueHolder.soundVolume = lSliderVal;
				// While sound is toggled off, the listener volume is left alone, so dragging the
				// slider does not unmute.
				if (this.gValueHolder.toggleSound) {
					AudioListener.volume = this.gValueHolder.soundVolume;
				}
			}
			break;
		case	1:
			lSliderVal = this.slider_camera.value;
			if (lSliderVal != this.gValueHolder.cameraSpdCoefficient) {
				this.gValueHolder.cameraSpdCoefficient = lSliderVal;
				// The value holder applies the new coefficient itself through SetCameraSpeed, and
				// likewise SetTimeScale below.
				this.gValueHolder.SetCameraSpeed ();
			}
			break;
		case	2:
			lSliderVal = this.slider_timeScale.value;
			if (lSliderVal != this.gValueHolder.timeScaleCoefficient) {
				this.gValueHolder.timeScaleCoefficient = lSliderVal;
				this.gValueHolder.SetTimeScale ();
			}
			break;
		}
	}

	/// <summary>
	/// Persists all three slider values. It runs before the menu closes and before the shop, the
	/// catalog, a browser page or quitting, because slider moves are not saved as they happen.
	/// </summary>
	private void FixSliderValue ()
	{
		this.gValueHolder.SetPlayerPrefs ("soundVolume");
		this.gValueHolder.SetPlayerPrefs ("cameraSpdCoefficient");
		this.gValueHolder.SetPlayerPrefs ("timeScaleCoefficient");
	}			


	/// <summary>
	/// Opening sets timeScale to 0, plays the pause jingle and hides the title elements. Closing
	/// restores time (1 on the title scene, the stored scale elsewhere), saves the sliders, plays
	/// the close sound, restores BGM and brings back the title elements.
	/// </summary>
	private void ToggleMenu ()
	{
		if (this.gValueHolder.open_menu_pause) {
			this.menu.SetActive (false);
			this.gValueHolder.open_menu_pause = false;

			if (SceneManager.GetActiveScene ().name == "SceneTitle") {
				Time.timeScale = 1.0f;
			}else {
				Time.timeScale = this.gValueHolder.timeScale;
			}

			//サウンドパネルの値をとっておく
			this.FixSliderValue ();

			this.gSoundMachine.PlaySE (this.If_close);
			this.gSoundMachine.RetrieveBGM ();

			//シーンチェックをやって、タイトルならメニューと一緒に消したアイテムを復活させる
			if (this.gCanvas.pGUI_Title != null) {
				this.gCanvas.pGUI_Title.RestoreElements ();
			}
		}
		else {
			this.menu.SetActive (true);
			this.gValueHolder.open_menu_pause = true;
			Time.timeScale = 0.0f;
			this.gSoundMachine.PlaySE (this.Jingle_pause);

			// BGM is paused on open only in the title scene, while RetrieveBGM runs on every
			// close.
			if (SceneManager.GetActiveScene ().name == "SceneTitle") {
				this.gSoundMachine.PauseBGM ();
			}
			if (this.gCanvas.pGUI_Title != null) {
				this.gCanvas.pGUI_Title.HideElements ();
			}
		}

		//ポーズボタンが押された際に、見えているオブジェクトにポーズ通知を送る
		this.gValueHolder.togglePause = this.gValueHolder.open_menu_pause;
		foreach (GameObject lObject in GameObject.FindObjectsOfType (typeof(GameObject))) {
			lObject.SendMessage ("OnTogglePause", this.gValueHolder.togglePause, SendMessageOptions.DontRequireReceiver);
		}
	}
		
	/// <summary>
	/// Writes coins into the eight slots, ones place first. Slot 0 is always shown, so a count of 0
	/// displays as 0, and higher slots show only while digits remain. For example, 305 gives slot 0
	/// = 5, then 30 gives slot 1 = 0, then 3 gives slot 2 = 3, and slots 3 to 7 are hidden. Only
	/// the lowest eight digits can appear.
	/// </summary>
	public void RefreshCoins ()
	{
		int keta = this.gValueHolder.coins;
		for (int i = 0; i < 8; ++i) {
			if (0 < keta || i == 0) {			//0以下ならスプライトを変えて完了にしているので、枚数表示の際の最低桁数１だけ済ましてあげる
				int digit = keta % 10;			//10で割った余りを求めれば現在見ている桁が確定する
				this.pKetaArray_coins [i].GetComponent<Image> ().sprite = this.pNumArray_24x40 [digit];
				this.pKetaArray_coins[i].SetActive(true);
				keta -= digit;					//ゲットした桁のデータをNewVに整数で残す
				keta /= 10;						//ひと桁下がるので桁数に従って小さくする
			}else {
				//表示スプライトはいじらない
				this.pKetaArray_coins[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Stops time and pauses BGM while the shop is up. The pause menu is hidden, but
	/// open_menu_pause stays set, which is how closing the shop knows to bring it back.
	/// </summary>
	public void OpenShop()
	{
		this.gSoundMachine.PlaySE (this.If_open);
		this.gSoundMachine.PauseBGM ();

		this.gValueHolder.open_shopping = true;
		Time.timeScale = 0.0f;

		if (this.gValueHolder.open_menu_pause) {
			this.menu.SetActive (false);
		}

		this.shop.SetActive (true);
	}

	/// <summary>
	/// Sets the pop-up's flag and shows it, except the reward type, which Update shows. Then it
	/// hides the topmost layer underneath: the shop, else the pause menu, else the title elements.
	/// A type with no case sets no flag but still hides that layer.
	/// </summary>
	public void OpenPopUp (int theMessageType)
	{
		print ("メニューです。きてますよ。で引数は" + theMessageType);
		switch (theMessageType) {
		case 0:
			this.gValueHolder.open_cutIn_addcoins = true;

			this.cutIn_addcoins.SetActive (true);
			this.gSoundMachine.PlaySE (this.If_purchase);
			break;
		case 1:
			this.gValueHolder.open_cutIn_noad = true;				//これがないと広告を消してもバ〜して↓の画面見れない

			this.cutIn_noad.SetActive (true);
			this.gSoundMachine.PlaySE (this.If_purchase);
			break;
		case 4:
			print ("メニューです。リワードのポップアップ出しますね");
			this.gValueHolder.open_cutIn_reward = true;
			break;
		case 5:
			print ("メニューです。ネットワークの警告出しますね");
			this.gValueHolder.open_cutIn_network = true;

			this.cutIn_network.SetActive (true);
			this.gSoundMachine.PlaySE (this.Jingle_pause);
			break;
		}
			
		// Checked in this order because the shop can be open over a paused menu, and then only the
		// shop is visible.
		if (this.gValueHolder.open_shopping) {			//ショップ表示中なら
			this.shop.SetActive (false);

		}else if (this.gValueHolder.open_menu_pause) {		//メニュー折衷中なら
			this.menu.SetActive (false);
		}else {
			if (this.gCanvas.pGUI_Title != null) {
				this.gCanvas.pGUI_Title.HideElements ();
			}
		}
	}

	/// <summary>
	/// Mirror of OpenPopUp: clears the flag, hides the pop-up, then re-shows the same layer that
	/// OpenPopUp hid, in the same priority order. The close sound plays for every type.
	/// </summary>
	public void ClosePopUp (int theMessageType)
	{
		this.gSoundMachine.PlaySE (this.If_close);
		switch (theMessageType) {
		case 0:
			this.gValueHolder.open_cutIn_addcoins = false;
			this.cutIn_addcoins.SetActive (false);
			break;
		case 1:
			// Refreshes the ad-removal item before the shop is shown again below, so once adState
			// leaves 0 that item is already gone.
			this.SetEntitleButtons ();
			this.gValueHolder.open_cutIn_noad = false;
			this.cutIn_noad.SetActive (false);
			break;
		case 4:
			this.gValueHolder.open_cutIn_reward = false;
			this.cutIn_reward.SetActive (false);
			break;
		case 5:
			this.gValueHolder.open_cutIn_network = false;
			this.cutIn_network.SetActive (false);
			break;
		}
			
		if (this.gValueHolder.open_shopping) {			//ショップ表示中なら
			this.shop.SetActive (true);

		}else if (this.gValueHolder.open_menu_pause) {		//メニュー表示中なら
			this.menu.SetActive (true);
		}else {
			if (this.gCanvas.pGUI_Title != null) {
				this.gCanvas.pGUI_Title.RestoreElements ();
			}
		}
	}

	/// <summary>
	/// Both helpers touch the menu only while the pause flag is set and never change that flag, so
	/// a hide followed by a restore returns the menu to its earlier state.
	/// </summary>
	public void HideElements ()
	{
		if (this.gValueHolder.open_menu_pause) {
			this.menu.SetActive (false);
		}
	}

	public void RestoreElements ()
	{
		if (this.gValueHolder.open_menu_pause) {
			this.menu.SetActive (true);
		}
	}

	/// <summary>
	/// Shows or hides the coin display and control panel. The menu and shop are deactivated in
	/// either case, without changing their open flags.
	/// </summary>
	public void SetButtons (bool theShow)
	{
		this.dispCoin.SetActive (theShow);
		this.cPanel.SetActive (theShow);

		this.menu.SetActive (false);
		this.shop.SetActive (false);
	}

	/// <summary>
	/// Language 1 selects Japanese labels and any other value English. Each text is written
	/// together with its font size, so switching back and forth leaves no size from the other
	/// language.
	/// </summary>
	private void SetEJ()
	{
		if (this.gValueHolder.language == 1) {
			this.menu.transform.Find ("EJT").GetComponent<Text> ().text = "メニュー";
			this.menu.transform.Find ("bt_collection/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("bt_collection/EJT").GetComponent<Text> ().text = "コレクション";
			this.menu.transform.Find ("bt_howTo/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("bt_howTo/EJT").GetComponent<Text> ().text = "あそびかた";
			this.menu.transform.Find ("slider_sound/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("slider_sound/EJT").GetComponent<Text> ().text = "音量";
			this.menu.transform.Find ("slider_camera/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("slider_camera/EJT").GetComponent<Text> ().text = "カメラ速度";
			this.menu.transform.Find ("bt_title/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("bt_title/EJT").GetComponent<Text> ().text = "タイトルに戻る";
			this.menu.transform.Find ("bt_shop/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("bt_shop/EJT").GetComponent<Text> ().text = "ショップ";
			this.menu.transform.Find ("bt_other/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("bt_other/EJT").GetComponent<Text> ().text = "他のゲーム";
			this.menu.transform.Find ("bt_language/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("bt_language/EJT").GetComponent<Text> ().text = "English";
			this.menu.transform.Find ("slider_timeScale/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("slider_timeScale/EJT").GetComponent<Text> ().text = "ゲーム速度";
			this.menu.transform.Find ("bt_quit/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("bt_quit/EJT").GetComponent<Text> ().text = "アプリ終了";

			this.shop.transform.Find ("EJT").GetComponent<Text> ().text = "ショップへ\nようこそ。";
			this.shop.transform.Find ("item_0/EJT_0").GetComponent<Text>().fontSize = 36;
			// The coin counts in these labels are literals and are not read from the store
			// products.
			this.shop.transform.Find ("item_0/EJT_0").GetComponent<Text> ().text = "コイン " + 20 + "枚";
			this.shop.transform.Find ("item_0/EJT_1").GetComponent<Text> ().fontSize = 21;
			this.shop.transform.Find ("item_0/EJT_1").GetComponent<Text> ().text = "コインを " + 20 + "枚増やします。";
			this.shop.transform.Find ("item_0/btn/EJT").GetComponent<Text>().fontSize = 36;
			this.shop.transform.Find ("item_0/btn/EJT").GetComponent<Text> ().text = "購入";
			this.shop.transform.Find ("item_1/EJT_0").GetComponent<Text> ().fontSize = 36;
			this.shop.transform.Find ("item_1/EJT_0").GetComponent<Text> ().text = "コイン " + 50 + "枚";
			this.shop.transform.Find ("item_1/EJT_1").GetComponent<Text> ().fontSize = 21;
			this.shop.transform.Find ("item_1/EJT_1").GetComponent<Text> ().text = "コインを " + 50 + "枚増やします。";
			this.shop.transform.Find ("item_1/btn/EJT").GetComponent<Text>().fontSize = 36;
			this.shop.transform.Find ("item_1/btn/EJT").GetComponent<Text> ().text = "購入";
			this.shop.transform.Find ("item_2/EJT_0").GetComponent<Text> ().fontSize = 36;
			this.shop.transform.Find ("item_2/EJT_0").GetComponent<Text> ().text = "コイン " + 100 + "枚";
			this.shop.transform.Find ("item_2/EJT_1").GetComponent<Text> ().fontSize = 21;
			this.shop.transform.Find ("item_2/EJT_1").GetComponent<Text> ().text = "コインを " + 100 + "枚増やします。";
			this.shop.transform.Find ("item_2/btn/EJT").GetComponent<Text>().fontSize = 36;
			this.shop.transform.Find ("item_2/btn/EJT").GetComponent<Text> ().text = "購入";
			this.shop.transform.Find ("item_3/EJT_0").GetComponent<Text> ().fontSize = 36;
			this.shop.transform.Find ("item_3/EJT_0").GetComponent<Text> ().text = "広告の削除";
			this.shop.transform.Find ("item_3/EJT_1").GetComponent<Text> ().fontSize = 21;
			this.shop.transform.Find ("item_3/EJT_1").GetComponent<Text> ().text = "広告を消去し、プレイ画面を広げます。";
			this.shop.transform.Find ("item_3/btn/EJT").GetComponent<Text>().fontSize = 36;
			this.shop.transform.Find ("item_3/btn/EJT").GetComponent<Text> ().text = "購入";

			this.shop.transform.Find ("item_4/EJT_0").GetComponent<Text> ().fontSize = 30;
			this.shop.transform.Find ("item_4/EJT_0").GetComponent<Text> ().text = "購入のリストア";
			this.shop.transform.Find ("item_4/EJT_1").GetComponent<Text> ().fontSize = 19;
			this.shop.transform.Find ("item_4/EJT_1").GetComponent<Text> ().text = "機種変更や再インストール時、以前ご購入頂いた広告消去などを適用するには、このボタンを押して下さい。";
			this.shop.transform.Find ("item_4/btn/EJT").GetComponent<Text>().fontSize = 32;
			this.shop.transform.Find ("item_4/btn/EJT").GetComponent<Text> ().text = "リストア";

			this.cutIn_noad.transform.Find ("EJT_0").GetComponent<Text> ().text = "広告表示を\n解除しました。";
			// The ad-removal message depends on logicalBottomLine: below 1200 it recommends a
			// restart, otherwise it says play can continue. The English branch uses the same
			// threshold.
			if (this.gValueHolder.logicalBottomLine < 1200.0f) {
				this.cutIn_noad.transform.Find ("EJT_1").GetComponent<Text> ().text = "効果を完全にするために、アプリの再起動をおすすめします。";
			} else {
				this.cutIn_noad.transform.Find ("EJT_1").GetComponent<Text> ().text = "引き続き、ゲームをお楽しみください。";
			}
			this.cutIn_addcoins.transform.Find ("EJT_0").GetComponent<Text> ().text = "コインを\n追加しました。";
			this.cutIn_addcoins.transform.Find ("EJT_1").GetComponent<Text> ().text = "お買い上げいただき、まことにありがとうございます。";

			this.cutIn_reward.transform.Find ("EJT_0").GetComponent<Text> ().text = "コインを\n追加しました。";
			this.cutIn_reward.transform.Find ("EJT_1").GetComponent<Text> ().text = "ご視聴ありがとうございました。";

			this.cutIn_network.transform.Find ("EJT").GetComponent<Text> ().text = "インターネットに\n接続できません。";
			this.cutIn_network.transform.Find ("column_0/EJT").GetComponent<Text> ().text = "ゲームを無料でお楽しみ頂くため、広告を表示させていただけますと幸甚です。\nインターネットに接続していただけませんでしょうか。";
			this.cutIn_network.transform.Find ("column_1/EJT").GetComponent<Text> ().text = "なお、ショップで「広告の削除」をご購入いただくと、広告の表示を解除でき、インターネット接続なしでも快適に遊んでいただけます。（ショップのご利用には、インターネット接続が必要です）";
			this.cutIn_network.transform.Find ("column_1/btn/EJT").GetComponent<Text> ().text = "ショップ\nを開く";
		}else {
			this.menu.transform.Find ("EJT").GetComponent<Text> ().text = "Menu";
			this.menu.transform.Find ("bt_collection/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("bt_collection/EJT").GetComponent<Text> ().text = "Collection";
			this.menu.transform.Find ("bt_howTo/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("bt_howTo/EJT").GetComponent<Text> ().text = "How to Play";
			this.menu.transform.Find ("slider_sound/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("slider_sound/EJT").GetComponent<Text> ().text = "Sound Volume";
			this.menu.transform.Find ("slider_camera/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("slider_camera/EJT").GetComponent<Text> ().text = "Camera Speed";
			this.menu.transform.Find ("bt_title/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("bt_title/EJT").GetComponent<Text> ().text = "Title Screen";
			this.menu.transform.Find ("bt_shop/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("bt_shop/EJT").GetComponent<Text> ().text = "Shop";
			this.menu.transform.Find ("bt_other/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("bt_other/EJT").GetComponent<Text> ().text = "Other Games";
			this.menu.transform.Find ("bt_language/EJT").GetComponent<Text> ().fontSize = 34;
			this.menu.transform.Find ("bt_language/EJT").GetComponent<Text> ().text = "日本語";
			this.menu.transform.Find ("slider_timeScale/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("slider_timeScale/EJT").GetComponent<Text> ().text = "Game Speed";
			this.menu.transform.Find ("bt_quit/EJT").GetComponent<Text> ().fontSize = 38;
			this.menu.transform.Find ("bt_quit/EJT").GetComponent<Text> ().text = "Quit App";

			this.shop.transform.Find ("EJT").GetComponent<Text> ().text = "Welcome\nto the Shop.";
			this.shop.transform.Find ("item_0/EJT_0").GetComponent<Text>().fontSize = 40;
			this.shop.transform.Find ("item_0/EJT_0").GetComponent<Text> ().text = "" + 20 + " coins";
			this.shop.transform.Find ("item_0/EJT_1").GetComponent<Text> ().fontSize = 21;
			this.shop.transform.Find ("item_0/EJT_1").GetComponent<Text> ().text = "Add " + 20 + " coins to your wallet.";
			this.shop.transform.Find ("item_0/btn/EJT").GetComponent<Text>().fontSize = 30;
			this.shop.transform.Find ("item_0/btn/EJT").GetComponent<Text> ().text = "Purchase";
			this.shop.transform.Find ("item_1/EJT_0").GetComponent<Text> ().fontSize = 40;
			this.shop.transform.Find ("item_1/EJT_0").GetComponent<Text> ().text = "" + 50 + " coins";
			this.shop.transform.Find ("item_1/EJT_1").GetComponent<Text> ().fontSize = 21;
			this.shop.transform.Find ("item_1/EJT_1").GetComponent<Text> ().text = "Add " + 50 + " coins to your wallet.";
			this.shop.transform.Find ("item_1/btn/EJT").GetComponent<Text>().fontSize = 30;
			this.shop.transform.Find ("item_1/btn/EJT").GetComponent<Text> ().text = "Purchase";
			this.shop.transform.Find ("item_2/EJT_0").GetComponent<Text> ().fontSize = 40;
			this.shop.transform.Find ("item_2/EJT_0").GetComponent<Text> ().text = "" + 100 + " coins";
			this.shop.transform.Find ("item_2/EJT_1").GetComponent<Text> ().fontSize = 21;
			this.shop.transform.Find ("item_2/EJT_1").GetComponent<Text> ().text = "Add " + 100 + " coins to your wallet.";
			this.shop.transform.Find ("item_2/btn/EJT").GetComponent<Text>().fontSize = 30;
			this.shop.transform.Find ("item_2/btn/EJT").GetComponent<Text> ().text = "Purchase";
			this.shop.transform.Find ("item_3/EJT_0").GetComponent<Text> ().fontSize = 40;
			this.shop.transform.Find ("item_3/EJT_0").GetComponent<Text> ().text = "Ad removal";
			this.shop.transform.Find ("item_3/EJT_1").GetComponent<Text> ().fontSize = 21;
			this.shop.transform.Find ("item_3/EJT_1").GetComponent<Text> ().text = "Removes the advertisement and widens the play screen.";
			this.shop.transform.Find ("item_3/btn/EJT").GetComponent<Text>().fontSize = 30;
			this.shop.transform.Find ("item_3/btn/EJT").GetComponent<Text> ().text = "Purchase";

			this.shop.transform.Find ("item_4/EJT_0").GetComponent<Text> ().fontSize = 30;
			this.shop.transform.Find ("item_4/EJT_0").GetComponent<Text> ().text = "Restore Purchases";
			this.shop.transform.Find ("item_4/EJT_1").GetComponent<Text> ().fontSize = 21;
			this.shop.transform.Find ("item_4/EJT_1").GetComponent<Text> ().text = "To apply past purchases you had made when you re-installed this app, press this button.";
			this.shop.transform.Find ("item_4/btn/EJT").GetComponent<Text>().fontSize = 30;
			this.shop.transform.Find ("item_4/btn/EJT").GetComponent<Text> ().text = "Restore";

			this.cutIn_noad.transform.Find ("EJT_0").GetComponent<Text> ().text = "Ads are now disabled.";
			if (this.gValueHolder.logicalBottomLine < 1200.0f) {
				this.cutIn_noad.transform.Find ("EJT_1").GetComponent<Text> ().text = "We recommend rebooting the app to make the effect complete.";
			} else {
				this.cutIn_noad.transform.Find ("EJT_1").GetComponent<Text> ().text = "Please continue to enjoy the game.";
			}
			this.cutIn_addcoins.transform.Find ("EJT_0").GetComponent<Text> ().text = "Coins succesfully\npurchased.";
			this.cutIn_addcoins.transform.Find ("EJT_1").GetComponent<Text> ().text = "Thank you for your transaction.";

			this.cutIn_reward.transform.Find ("EJT_0").GetComponent<Text> ().text = "You got\nyour bonus.";
			this.cutIn_reward.transform.Find ("EJT_1").GetComponent<Text> ().text = "Thank you for watching.";

			this.cutIn_network.transform.Find ("EJT").GetComponent<Text> ().text = "Cannot connect\nto the Internet.";
			this.cutIn_network.transform.Find ("column_0/EJT").GetComponent<Text> ().text = "In order to keep the game free of charge, it would be greatly appreciated if you could let advertisements displayed.\nWould you please connect to the internet?";
			this.cutIn_network.transform.Find ("column_1/EJT").GetComponent<Text> ().text = "If you purchase \"Remove Ad\" at the shop, you can cancel the advertisement display and you can play comfortably without Internet connection. (Internet connection is necessary to use shop)";
			this.cutIn_network.transform.Find ("column_1/btn/EJT").GetComponent<Text> ().text = "Open\nthe Shop";
		}
	}

	/// <summary>
	/// Replaces the Image sprite under thePath with one loaded from Resources at theResourcePath0 +
	/// "j/" or "e/" + theResourcePath1; language 1 picks "j/". For example, "ui/" and "logo" become
	/// "ui/j/logo". The old sprite is detached before Resources.UnloadAsset, so the Image never
	/// points at an unloaded asset.
	/// </summary>
	private void StripAndSetSprite (GameObject theGameObject, string thePath, string theResourcePath0, string theResourcePath1) {
		Image lImage = theGameObject.transform.Find(thePath).GetComponent<Image>();
		Sprite lBeReleased = lImage.sprite;
		lImage.sprite = null;
		Resources.UnloadAsset (lBeReleased);

		if (this.gValueHolder.language == 1) {
			lImage.sprite = Resources.Load <Sprite> (theResourcePath0 + "j/" + theResourcePath1);

		} else {
			lImage.sprite = Resources.Load <Sprite> (theResourcePath0 + "e/" + theResourcePath1);
		}
	}		
		
	/// <summary>
	/// Copies store price strings into the shop's price labels: consumable entries 0 to 2 go to
	/// items 0 to 2, and non-consumable entry 0 goes to item 3. A null entry clears its label. The
	/// arrays must hold at least three elements and one element.
	/// </summary>
	public void SetIABInformations (string[] thePriceList_consumable, string[] thePriceList_nonConsumable) {

		Text lText = this.shop.transform.Find ("item_0/tx_price").GetComponent<Text> ();
		if (thePriceList_consumable [0] != null) {
			lText.text = thePriceList_consumable [0];
		}else {
			lText.text = string.Empty;
		}

		lText = this.shop.transform.Find ("item_1/tx_price").GetComponent<Text> ();
		if (thePriceList_consumable [1] != null) {
			lText.text = thePriceList_consumable [1];
		}else {
			lText.text = string.Empty;
		}

		lText = this.shop.transform.Find ("item_2/tx_price").GetComponent<Text> ();
		if (thePriceList_consumable [2] != null) {
			lText.text = thePriceList_consumable [2];
		}else {
			lText.text = string.Empty;
		}

		lText = this.shop.transform.Find ("item_3/tx_price").GetComponent<Text> ();
		if (thePriceList_nonConsumable [0] != null) {
			lText.text = thePriceList_nonConsumable [0];
		}else {
			lText.text = string.Empty;
		}
	}

	public void SetEntitleButtons ()
	{
		// adState 0 shows the ad-removal item and any other value hides it. ClosePopUp calls this
		// again after an ad-removal pop-up.
		if (this.gValueHolder.adState == 0) {
			this.shop.transform.Find ("item_3").gameObject.SetActive (true);
		} else {
			this.shop.transform.Find ("item_3").gameObject.SetActive (false);
		}
	}
		
}
