using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CS_GUI_Title : MonoBehaviour
{
	/*------------------------------------------------------------------------------*/
	//Variates
	//
	public AudioClip BGM_title;
	public AudioClip IF_select;
	public AudioClip IF_open;
	public AudioClip If_close;

	/// <summary>
	/// Holds the state name last passed to SetState. RestoreElements replays it, so Start's call to
	/// SetState must come before any restore.
	/// </summary>
	string pState;
	//各コンポーネントへの参照
	CS_ValueHolder gValueHolder;
	CS_Platformer gPlatformer;
	CS_SoundMachine gSoundMachine;
	CS_OnScreenCatalog gOnScreenCatalog;


	//メニュー名
	GameObject logo;
	GameObject touchTheScreen;
	GameObject rootMenu;
	//多重コール防止タイマー
	float delayTimer;
	/*------------------------------------------------------------------------------*/

	void Awake ()
	{
		//ValueHolderの先取得
		GameObject go = GameObject.FindWithTag ("ValueHolder");
		if (go == null) {
			print ("WARNING:TitleManager CANNOT find ValueHolder!!!!!");
		}
		gValueHolder = go.GetComponent<CS_ValueHolder> ();
		//Playformer先取得
		go = GameObject.FindWithTag ("Platformer");
		if (go == null) {
			print ("WARNING:TitleManager CANNOT find Platformer!!!!!");
		}
		gPlatformer = go.GetComponent<CS_Platformer> ();
		//サウンドマシン先取得
		go = GameObject.FindWithTag ("SoundMachine");
		if (go == null) {
			print ("WARNING:TitleManager CANNOT find SoundMachine!!!!!");
		}
		gSoundMachine = go.GetComponent<CS_SoundMachine> ();
		//オンスクリーンカタログ先取得
		go = GameObject.FindWithTag ("OnScreenCatalog");
		// Only this lookup stores its component inside an else branch, so gOnScreenCatalog stays
		// null when no object carries the tag.
		if (go == null) {
			print ("TitleManager:オンスクリーンカタログが見つからないよ！");
		} else {
			//オンスクリーンカタログ
			gOnScreenCatalog = go.GetComponent<CS_OnScreenCatalog> ();
		}


		// The children are found by exact name directly under this object. If a child is missing,
		// Find returns null and reading gameObject throws.
		logo = transform.Find ("logo").gameObject;
		touchTheScreen = transform.Find ("touchTheScreen").gameObject;
		rootMenu = transform.Find ("rootMenu").gameObject;
	}


	void Start ()
	{
		//タイムスケールを1にしとく
		Time.timeScale = 1;
		//言語をセット
		SetEJ ();

		//BGM鳴らす
		gSoundMachine.PlayJingle (BGM_title);

		//初期化
		SetState ("touchTheScreen");

		//広告状態でコピーライトの位置を変えなきゃいけないかもー
		GameObject copyright = transform.Find ("copyright").gameObject;
		if (gValueHolder.adState < 2) {
			copyright.transform.localPosition = new Vector3 (
				copyright.transform.localPosition.x,
				600 - gValueHolder.logicalBottomLine,
				copyright.transform.localPosition.z
			);
		} else {
			copyright.transform.localPosition = new Vector3 (
				copyright.transform.localPosition.x,
				-600,
				copyright.transform.localPosition.z
			);
		}
	}


	void Update ()
	{
	}
	/*------------------------------------------------------------------------------*/
	/*------------------------------------------------------------------------------*/
	//ステート変更
	public void SetState (string theState)
	{
		// Every panel is turned off first and then only the panels for the new state are turned
		// on. An unknown state name therefore hides all three, yet is still stored in pState.
		pState = theState;

		//全体を消す
		logo.SetActive (false);
		touchTheScreen.SetActive (false);
		rootMenu.SetActive (false);
		//諸々について表示を設定する
		switch (pState) {
		case "touchTheScreen":
			logo.SetActive (true);
			touchTheScreen.SetActive (true);
			break;
		case "rootMenu":
			rootMenu.SetActive (true);
			break;
		}

	}
	//オブジェクト全部消す
	public void HideElements ()
	{
		// pState is left unchanged here, which lets RestoreElements bring back the same panel
		// afterwards.
		logo.SetActive (false);
		touchTheScreen.SetActive (false);
		rootMenu.SetActive (false);
	}
	//オブジェクト全部
	public void RestoreElements ()
	{
		SetState (pState);
	}




	/*------------------------------------------------------------------------------*/
	//メッセージ受信
	public void MessageReceiverFromButton (int theValue)
	{
		// The overlay flags are checked in order, and whichever is true first swallows the press
		// with no sound and no state change.
		if (gValueHolder.open_menu_pause) {
			//ポーズ中は何も受け付けない
		} else if (gValueHolder.open_catalog) {
			//何も処理しない
		} else if (gValueHolder.open_details) {
			//何も処理しない
		} else if (gValueHolder.open_shopping) {
			//何も処理しない
		} else if (delayTimer == 0) {
			//タッチイベント、決定
			if (theValue == 12356) {
				//ルートメニュー
				SetState ("rootMenu");
				gSoundMachine.PlaySE (IF_open);
			} else if (theValue == 55695) {
				//はじめに戻る
				SetState ("touchTheScreen");
				// This code and the next both return to the touch-to-start panel; they differ only
				// in whether the sound plays before or after the panel switch.
				gSoundMachine.PlaySE (If_close);
			} else if (theValue == 99675) {
				//はじめに戻る
				gSoundMachine.PlaySE (If_close);
				SetState ("touchTheScreen");
			} else if (theValue == 6589) {
				//ゲームチャレンジ
				gSoundMachine.PlaySE (IF_select);
				// An interstitial is requested only when runCount exceeds 1 and counter_interAd is
				// 0. The scene load that follows happens either way.
				if (1 < gValueHolder.runCount && gValueHolder.counter_interAd == 0) {
					gValueHolder.ShowInterstitial ();
				}
				gValueHolder.gameType = 1;
				// The play scene is not loaded directly. Its name is stored in the value holder
				// and SceneLoad is opened instead.
				gValueHolder.loadingSceneName = "ScenePlay";
				SceneManager.LoadScene ("SceneLoad");
			} else if (theValue == 94527) {
				//ゲームプラクティス
				gSoundMachine.PlaySE (IF_select);
				if (1 < gValueHolder.runCount && gValueHolder.counter_interAd == 0) {
					gValueHolder.ShowInterstitial ();
				}
				// Practice sets gameType to 0, while the challenge branch above sets 1. Both are
				// otherwise identical.
				gValueHolder.gameType = 0;
				gValueHolder.loadingSceneName = "ScenePlay";
				SceneManager.LoadScene ("SceneLoad");
			} else if (theValue == 6548) {
				//カタログ
				HideElements ();
				// The title panels are hidden before the catalog opens at latestPrizeID. Because
				// pState is kept, RestoreElements can show the same panel again later.
				gOnScreenCatalog.ShowCatalog (gValueHolder.latestPrizeID);
			} else if (theValue == 11258) {
				//あそびかた
				//インスト回数を4に
				gSoundMachine.PlaySE (IF_select);
				// instcount is set to 4 and SetPlayerPrefs is given the name "instcount" to
				// persist it.
				gValueHolder.instcount = 4;
				gValueHolder.SetPlayerPrefs ("instcount");
				//遊び方ページに飛ぶ
				if (gValueHolder.language == 0) {
					Application.OpenURL ("http://melrovia.example/prize/howtoe.html");
				} else {
					Application.OpenURL ("http://melrovia.example/prize/howtoj.html");
				}
			} else if (theValue == 33265) {
				//新アプリ
				gSoundMachine.PlaySE (IF_select);
				//言語
				if (gValueHolder.language == 0) {
					// The platform string is compared with three names; any other value falls
					// through to a general index page.
					if (gPlatformer.platform == "android") {
						Application.OpenURL ("http://melrovia.example/apps/android_e.html");
					} else if (gPlatformer.platform == "ios") {
						Application.OpenURL ("http://melrovia.example/apps/ios_e.html");
					} else if (gPlatformer.platform == "amazon") {
						Application.OpenURL ("http://melrovia.example/apps/amazon_e.html");
					} else {
						Application.OpenURL ("http://melrovia.example/apps/indexe.html");
					}
				} else {
					if (gPlatformer.platform == "android") {
						Application.OpenURL ("http://melrovia.example/apps/android_j.html");
					} else if (gPlatformer.platform == "ios") {
						Application.OpenURL ("http://melrovia.example/apps/ios_j.html");
					} else if (gPlatformer.platform == "amazon") {
						Application.OpenURL ("http://melrovia.example/apps/amazon_j.html");
					} else {
						Application.OpenURL ("http://melrovia.example/apps/index.html");
					}
				}
			} else if (theValue == 40557) {
				//その他のゲーム
				gSoundMachine.PlaySE (IF_select);
				if (gValueHolder.language == 0) {
					Application.OpenURL ("http://melrovia.example/indexe.html");
				} else {
					Application.OpenURL ("http://melrovia.example/");
				}
			}
			

		}
	}



	/*------------------------------------------------------------------------------*/
	/*------------------------------------------------------------------------------*/
	/*------------------------------------------------------------------------------*/
	//PlaygroundValueHolderから言語受け取って英文入れる
	public void SetEJ ()
	{
		// Each call replaces the sprite on one child image, loading it from GUI/title/ plus a
		// language subfolder.
		StripAndSetSprite (logo, "EJI_base", "GUI/title/", "logoBase");
		StripAndSetSprite (logo, "EJI_text", "GUI/title/", "logoText");
		StripAndSetSprite (touchTheScreen, "EJI", "GUI/title/", "touchscreen");
		StripAndSetSprite (rootMenu, "base/EJI_challenge", "GUI/title/", "btt_challenge");
		StripAndSetSprite (rootMenu, "base/EJI_practice", "GUI/title/", "btt_practice");
		StripAndSetSprite (rootMenu, "base/EJI_collection", "GUI/title/", "btt_collection");
		StripAndSetSprite (rootMenu, "base/EJI_howto", "GUI/title/", "btt_howto");
		StripAndSetSprite (rootMenu, "base/EJI_other", "GUI/title/", "btt_other");

		// Only language 1 gets the Japanese texts and a title font size of 44. Every other value
		// gets the English texts at size 48.
		if (gValueHolder.language == 1) {
			rootMenu.transform.Find ("base/EJT_title").GetComponent<Text> ().fontSize = 44;
			rootMenu.transform.Find ("base/EJT_title").GetComponent<Text> ().text = "モードを選んでください。";
			rootMenu.transform.Find ("base/EJT_challenge").GetComponent<Text> ().text = "新しいプライズがどんどん登場！\n毎日もらえるコインを使って、真剣勝負。\n取ったプライズは、トレーニングモードにも登場するようになります。";
			rootMenu.transform.Find ("base/EJT_practice").GetComponent<Text> ().text = "回数制限なし！\n思う存分取りまくろう。\n取ったプライズは、コインに換金できます。";
			rootMenu.transform.Find ("base/EJT_collection").GetComponent<Text> ().text = "ゲットしたプライズを鑑賞しよう。";
			rootMenu.transform.Find ("base/EJT_howTo").GetComponent<Text> ().text = "ゲームの詳しい説明はこちら。";
			rootMenu.transform.Find ("base/EJT_other").GetComponent<Text> ().text = "へなへなシリーズをはじめ、ポイントゼロの楽しいゲームがいっぱい！";
		} else {
			rootMenu.transform.Find ("base/EJT_title").GetComponent<Text> ().fontSize = 48;
			rootMenu.transform.Find ("base/EJT_title").GetComponent<Text> ().text = "Select a Play Mode.";
			rootMenu.transform.Find ("base/EJT_challenge").GetComponent<Text> ().text = "More and more new prizes!\nMake serious challanges by using coins we give you every day.\nThe prizes you get here will come to appear in Practice mode.";
			rootMenu.transform.Find ("base/EJT_practice").GetComponent<Text> ().text = "Unlimited play!\nTake many prizes as much as you want.\nThe prizes you take can be exchanged for coins.";
			rootMenu.transform.Find ("base/EJT_collection").GetComponent<Text> ().text = "Let's examinate the prizes you got.";
			rootMenu.transform.Find ("base/EJT_howTo").GetComponent<Text> ().text = "Detailed description of the game.";
			rootMenu.transform.Find ("base/EJT_other").GetComponent<Text> ().text = "Lots of fun games by MelroVia Co., including other claw cranes!";
		}
	}
	/*------------------------------------------------------------------------------*/
	/*------------------------------------------------------------------------------*/
	/*------------------------------------------------------------------------------*/
	/*------------------------------------------------------------------------------*/
	/*------------------------------------------------------------------------------*/

	//スプライト切り替え
	void StripAndSetSprite (GameObject theGameObject, string thePath, string theResourcePath0, string theResourcePath1)
	{
		// thePath is relative to theGameObject. For example, rootMenu with "base/EJI_howto" and
		// language 1 ends up loading "GUI/title/j/btt_howto".
		Image refImage = theGameObject.transform.Find (thePath).GetComponent<Image> ();
		Sprite primitive = refImage.sprite;
		refImage.sprite = null;//nullをセットしてからUnloadAssetするのが解放のコツらしいよ
		// The sprite previously shown on the image is unloaded before its replacement is loaded,
		// so each swap releases the old asset.
		Resources.UnloadAsset (primitive);
		
		if (gValueHolder.language == 1) {
			// Resources.Load returns null when no sprite exists at the built path, which leaves
			// the image with no sprite.
			refImage.sprite = Resources.Load<Sprite> (theResourcePath0 + "j/" + theResourcePath1);
		} else {
			refImage.sprite = Resources.Load<Sprite> (theResourcePath0 + "e/" + theResourcePath1);
		}
	}

	public void DeleteMe ()
	{
		// Destroying the GameObject removes the child panels as well, since they live under this
		// object's transform.
		Destroy (this.gameObject);
	}



	/*------------------------------------------------------------------------------*/
}
