/*
 * Drives an in-game overlay of Unity UI panels. Awake finds the shared game objects by tag, or by
 * name for the game manager, and collects the child panels. Start positions some panels, loads
 * language-specific sprites and texts through SetEJ, and hides every panel. Each Update reads
 * flags on CS_ValueHolder and state on CS_GameManager, turns each panel on or off, and fills in a
 * panel's text only when it becomes visible. Button presses arrive as integer codes through
 * MessageReceiverFromButton, which closes panels, plays sounds and passes control to the game
 * manager, menu, catalog or platform object, checking rewardTimer before it shows a rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class CS_GUI_Display : MonoBehaviour
{
	/// <summary>
	/// Seconds left before the reward-ad button may be used. It is clamped to 0 once it runs out,
	/// and it is set to -1 when Update skips the ad for the matched platform string, so the
	/// rewardTimer == 0 test in MessageReceiverFromButton never passes there.
	/// </summary>
	float rewardTimer=0.0f;
	/// <summary>
	/// Realtime stamp of the last countdown step. realtimeSinceStartup is not scaled by
	/// Time.timeScale, so the wait counts real seconds even while the game speed is changed.
	/// </summary>
	float pRealtimeSinceStartup=0.0f;
    
    /// <summary>
    /// Shared objects found in Awake; Start, Update and the button handler use them directly.
    /// </summary>
    CS_ValueHolder      gValueHolder;
    CS_Platformer		gPlatformer;
    CS_SoundMachine     gSoundMachine;
	CS_GUI_Menu         gMenu;
    CS_OnScreenCatalog  gOnScreenCatalog;
    CS_GameManager      gGameManager;
    // Buttons
    GameObject	boundary;
	GameObject  bt_switch;
	// Cut-ins
	GameObject  cutIn_money;
	GameObject  cutIn_bonus;
	GameObject  cutIn_camera;
	GameObject  mes_putPrizes;
	// Instructions
	GameObject  inst_camera;
	GameObject  inst_operation;

	/// <summary>
	/// Finds the collaborators by tag, except the game manager, which is found by object name. The
	/// catalog and the game manager are assigned only when their object exists. The child panels
	/// are then looked up by exact name under this transform.
	/// </summary>
	void Awake()
	{
		GameObject targetObject;
		
		targetObject = GameObject.FindWithTag("ValueHolder");
		if (targetObject == null) 
		{
			print ("WARNING:GUI_Displayy CANNOT find ValueHolder!!!!!");
		} 
		gValueHolder = targetObject.GetComponent<CS_ValueHolder>();
        
		targetObject = GameObject.FindWithTag("Platformer");
		if (targetObject == null) 
		{
			print ("WARNING:GUI_Displayy CANNOT find Platformer!!!!!");
		}
		gPlatformer = targetObject.GetComponent<CS_Platformer>();
		
		targetObject = GameObject.FindWithTag("SoundMachine");
		if (targetObject == null) 
		{
			print ("WARNING:GUI_Displayy CANNOT find SoundMachine!!!!!");
		} 
		gSoundMachine = targetObject.GetComponent<CS_SoundMachine>();
		
		targetObject = GameObject.FindWithTag("Menu");
		if (targetObject == null) 
		{
			print ("GUI_Displayy：メニューが見つからない。");
		}
		gMenu = targetObject.GetComponent<CS_GUI_Menu>();
		
        targetObject = GameObject.FindWithTag("OnScreenCatalog");
		if (targetObject == null) 
		{
			print ("GUI_Displayy:オンスクリーンカタログが見つからないよ！");
		}
        else gOnScreenCatalog = targetObject.GetComponent<CS_OnScreenCatalog>();
        
        targetObject = GameObject.Find("GameManager");
		if (targetObject == null) 
		{
			print ("GUI_Displayy:ゲームマネージャが見つからないよ！");
		}
        else gGameManager = targetObject.GetComponent<CS_GameManager>();
        
		// These child names must match the scene hierarchy exactly. The references are kept for
		// the life of the object and used by Start, SetEJ and Update.
		boundary       = transform.Find ("boundary"      ).gameObject;
		bt_switch      = transform.Find ("bt_switch"     ).gameObject;
		cutIn_money    = transform.Find ("cutIn_money"   ).gameObject;
		cutIn_bonus    = transform.Find ("cutIn_bonus"   ).gameObject;
		cutIn_camera   = transform.Find ("cutIn_camera"  ).gameObject;
		mes_putPrizes  = transform.Find ("mes_putPrizes" ).gameObject;
		inst_camera    = transform.Find ("inst_camera"   ).gameObject;
		inst_operation = transform.Find ("inst_operation").gameObject;
	}

	void Start () 
	{
		// Vertical layout starts at -400 and moves up by 1200 - logicalBottomLine when adState is
		// below 2. For example, a logicalBottomLine of 1100 gives -300 for the boundary and -50
		// for the switch button, which sits 250 above it.
		float y = -400;
		if (gValueHolder.adState<2) y+= 1200 - gValueHolder.logicalBottomLine;
		
		boundary.transform.localPosition  = 
		new Vector3 (
			boundary.transform.localPosition.x,
			y,
			boundary.transform.localPosition.z);

		y+=250;
		bt_switch.transform.localPosition  = 
		new Vector3 (
			bt_switch.transform.localPosition.x,
			y,
			bt_switch.transform.localPosition.z);
		
		// inst_operation shares the boundary's base height, so y is recomputed here instead of
		// reusing the value after the +250.
		y = -400;
		if (gValueHolder.adState<2) y+= 1200 - gValueHolder.logicalBottomLine;
		inst_operation.transform.localPosition  = 
		new Vector3 (
			inst_operation.transform.localPosition.x,
			y,
			inst_operation.transform.localPosition.z
		);
        
        // Sprites and fixed texts are set once here; Update later changes only the parts that
        // depend on the current state.
        SetEJ();
        
        // Every panel starts hidden; Update turns each one on while its conditions hold.
        bt_switch     .SetActive (false);
        cutIn_money   .SetActive (false);
        cutIn_bonus   .SetActive (false);
        cutIn_camera  .SetActive (false);
        mes_putPrizes .SetActive (false);
        inst_camera   .SetActive (false);
        inst_operation.SetActive (false);
	}
	
	void Update () 
	{
		// b is reused as the show/hide decision for each panel in turn. Its value after the
		// operation-instruction block also feeds the camera-instruction check at the end.
		bool  b = false;
		if (gGameManager.conPaneState == 0 &&
			gGameManager.controlable == true &&
			gGameManager.gameState == 10) b = true;

		if (b == true)
		{
			// The L or R child is chosen by gameType only when the button goes from hidden to
			// shown. A gameType change while it is visible shows up only after it is hidden and
			// shown again.
			if (bt_switch.activeSelf == false) 
			{
				GameObject targetObject;
				if (gValueHolder.gameType == 0) {
					targetObject = bt_switch.transform.Find ("L").gameObject;
					targetObject.SetActive (true);
					targetObject = bt_switch.transform.Find ("R").gameObject;
					targetObject.SetActive (false);
				} else {
					targetObject = bt_switch.transform.Find ("R").gameObject;
					targetObject.SetActive (true);
					targetObject = bt_switch.transform.Find ("L").gameObject;
					targetObject.SetActive (false);
				}
				bt_switch.SetActive (true);
			}
		}
		else 
		{
			if (bt_switch.activeSelf == true) bt_switch.SetActive (false);
		}
		
		
		
		b = false;
		// The coins panel shows while open_cutIn_money is set and none of the noad, addcoins,
		// reward or network cut-ins is open; those take priority over it.
		if (gValueHolder.open_cutIn_money == true) 
		{
			b = true;
			if (gValueHolder.open_cutIn_noad    	== true) b=false;
			if (gValueHolder.open_cutIn_addcoins 	== true) b=false;
			if (gValueHolder.open_cutIn_reward 		== true) b=false;
			if (gValueHolder.open_cutIn_network 	== true) b=false;
		}
		if (b == true) 
		{
			
			// 表示オン
			if (cutIn_money.activeSelf == false) 
			{
				// プラットフォーム判定して、amazonなら広告動画見せない
				if (gPlatformer.platform == "amazon") {
                    // On the platform matched here no ad is offered. A value of -1 keeps the
                    // countdown below from running and keeps the ad button's timer test from
                    // passing.
                    rewardTimer =-1;
				} else {
					// タイマーセット
					int tLast = gValueHolder.lastTime_adRewarded;
					// Both times are integers read as hhmmss in the low six digits, with the
					// higher digits as a count whose absolute difference is added as 24 hours
					// each.
					int tNow  = gValueHolder.GetNowTime(true);
					print ("タイマー開始。tLastは "+tLast+" tNowは "+tNow);
					
					// Same-day example: tLast 5120000 and tNow 5121000 give hours 12 and 12,
					// minutes 0 and 10, and seconds 0 and 0. So dSec is 600 and rewardTimer is
					// 1200 - 600 = 600 seconds.
					int tL = tLast%1000000;
					int tN = tNow %1000000;
					int dD = (tLast-tL)/1000000;
					int dW = (tNow -tN)/1000000;
					
					int dayDif;
					// Absolute difference, so the order of the two high parts does not change the
					// sign of the hour offset added below.
					if (dW<dD) dayDif = dD-dW;
					else       dayDif = dW-dD;
					
					tLast = tL%10000;
					tNow  = tN%10000;
					int dH = (tL-tLast)/10000;
					int dI = (tN-tNow)/10000;
					dI += dayDif*24;
					// Elapsed time is built one unit at a time: the hour difference, then times 60
					// plus the minute difference, then times 60 plus the second difference.
					// Intermediate values may be negative when a lower unit is smaller in tNow.
					int dSum= dI-dH;
					tL = tLast%100;
					tN = tNow %100;
					int dM = (tLast-tL)/100;
					int dJ = (tNow -tN)/100;
					dJ += dSum*60;
					int dMin = dJ-dM;
					
					int dS =tL;
					int dT =tN;
					dT+= dMin*60;
					int dSec=dT-dS;
					
					// The wait is 1200 seconds after the last reward time. Anything past that
					// clamps to 0 on the next line.
					rewardTimer = 1200-dSec;
					// 計算してみて マイナスなら ゼロにする
					if(rewardTimer <= 0) rewardTimer=0;
					
					print ("よって待機時間は"+rewardTimer);
					
					// メインループの呼び出し速度調整用タイマーを更新しておく。
					pRealtimeSinceStartup = Time.realtimeSinceStartup;
				}
				
				// 各パネルの文字を更新（倍率、待機時間）
				SetRewardDisplay();
				
				// The panel is activated only after its button label is written, so its first
				// visible frame already shows the right label.
				cutIn_money.SetActive (true);
			}
			// 表示済
			else
			{
				// 待機時間が要るなら
				if ( 0 < rewardTimer) 
				{
					// タイマーを減らす。前回の呼出からの差分を反映。
					float dT         = Time.realtimeSinceStartup - pRealtimeSinceStartup;
					// The stamp is updated every frame the countdown runs, so each frame subtracts
					// only the time since the previous frame.
					pRealtimeSinceStartup = Time.realtimeSinceStartup;
					rewardTimer -= dT;
					
					// 計算してみて マイナスなら ゼロにする
					if(rewardTimer <= 0) rewardTimer=0;
					
					// 各パネルの文字を更新（倍率、待機時間）
					SetRewardDisplay();
				}
			}
		}
		else{
			// 表示ずみ
			if (cutIn_money.activeSelf == true) 
			{
				cutIn_money.SetActive (false);
			}
		}
		b = false;
		// open_cutIn_bonus works as a case number; by the texts below, 1 and 3 give daily coins, 2
		// and 3 reset challenge prizes, and 4 is the all-prizes celebration. Any value above 0
		// shows the panel unless noad, addcoins or network is open; unlike the coins panel, the
		// reward cut-in does not suppress it.
		if (0 < gValueHolder.open_cutIn_bonus) 
		{
			b = true;
			if (gValueHolder.open_cutIn_noad    	== true) b=false;
			if (gValueHolder.open_cutIn_addcoins 	== true) b=false;
			if (gValueHolder.open_cutIn_network 	== true) b=false;
		}
		if (b == true) 
		{
			// 表示オフ
			if (cutIn_bonus.activeSelf == false) 
			{
				// Values 1 to 3 get the date-changed title; 4 and above get the all-prizes title.
				if (gValueHolder.open_cutIn_bonus < 4) 
				{
					if (gValueHolder.language==1)
					{
						cutIn_bonus.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "日付が変わりました。";	
					}
					else 
					{
						cutIn_bonus.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "The date changed.";						
					}
				}
				else 
				{
					if (gValueHolder.language==1)
					{
						cutIn_bonus.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "プライズをぜんぶ\nゲットしました！";	
					}
					else 
					{
						cutIn_bonus.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "You got them all!";						
					}
				}
				
				// A value above 4 matches no case, so the panel shows with the all-prizes title
				// and whatever column texts were written last.
				switch (gValueHolder.open_cutIn_bonus) 
				{
					case 1:
					// Cases 1 and 2 use a single column, so column_1 is hidden; cases 3 and 4 fill
					// it and show it.
					cutIn_bonus.transform.Find ("column_1").gameObject.SetActive (false);
					
					// The amount shown is the smaller of bonus_daily and bonus_daily_max - coins.
					// Example: max 30, coins 25 and daily 10 give 5.
					int bonus = gValueHolder.bonus_daily_max - gValueHolder.coins;
					if(gValueHolder.bonus_daily < bonus) bonus = gValueHolder.bonus_daily;
					
					if (gValueHolder.language==1)
					{
						cutIn_bonus.transform.Find ("column_0/EJT").GetComponent<UnityEngine.UI.Text>().text = "ボーナスコインを "+bonus+" 枚追加します。";
					}
					else 
					{
						cutIn_bonus.transform.Find ("column_0/EJT").GetComponent<UnityEngine.UI.Text>().text = "Here's "+bonus+" free Coins as a Daily Bonus.";
					}
					break;
					
					case 2:
					cutIn_bonus.transform.Find ("column_1").gameObject.SetActive (false);
					
					if (gValueHolder.language==1)
					{
						cutIn_bonus.transform.Find ("column_0/EJT").GetComponent<UnityEngine.UI.Text>().text = "チャレンジモードのプライズをリセットします。";
					}
					else 
					{
						cutIn_bonus.transform.Find ("column_0/EJT").GetComponent<UnityEngine.UI.Text>().text = "Resetting the prizes in Challenge Mode.";
					}			
					break;
					
					case 3:
					bonus = gValueHolder.bonus_daily_max - gValueHolder.coins;
					if(gValueHolder.bonus_daily < bonus) bonus = gValueHolder.bonus_daily;
					
					if (gValueHolder.language==1)
					{
						cutIn_bonus.transform.Find ("column_0/EJT").GetComponent<UnityEngine.UI.Text>().text = "ボーナスコインを "+bonus+" 枚追加します。";
						cutIn_bonus.transform.Find ("column_1/EJT").GetComponent<UnityEngine.UI.Text>().text = "チャレンジモードのプライズを\nリセットします。";
					}
					else 
					{
						cutIn_bonus.transform.Find ("column_0/EJT").GetComponent<UnityEngine.UI.Text>().text = "Here's "+bonus+" free Coins as a Daily Bonus.";
						cutIn_bonus.transform.Find ("column_1/EJT").GetComponent<UnityEngine.UI.Text>().text = "Resetting the prizes in Challenge Mode.";
					}
					cutIn_bonus.transform.Find ("column_1").gameObject.SetActive (true);						
					break;
					
					case 4:
					// The celebration amount depends on gameType, with a separate value for type 0
					// and for every other type.
					if (gValueHolder.gameType == 0) bonus = gValueHolder.bonus_gotall_0;
					else                            bonus = gValueHolder.bonus_gotall_1;
					if (gValueHolder.language==1)
					{
						cutIn_bonus.transform.Find ("column_0/EJT").GetComponent<UnityEngine.UI.Text>().text = "お祝いに、ボーナスコインを\n"+bonus+" 枚追加します。";
						cutIn_bonus.transform.Find ("column_1/EJT").GetComponent<UnityEngine.UI.Text>().text = "プライズをリセットします。";
					}
					else 
					{
						cutIn_bonus.transform.Find ("column_0/EJT").GetComponent<UnityEngine.UI.Text>().text = "Here's "+bonus+" free Coins for a Celebration.";
						cutIn_bonus.transform.Find ("column_1/EJT").GetComponent<UnityEngine.UI.Text>().text = "Resetting the prizes.";
					}
					cutIn_bonus.transform.Find ("column_1").gameObject.SetActive (true);						
					break;
				}
				
				cutIn_bonus.SetActive (true);
			}
			
		}
		else{
			// 表示オン
			if (cutIn_bonus.activeSelf == true) 
			{
				cutIn_bonus.SetActive (false);
			}
		}
		
		b = false;
		// Like the bonus panel, this one gives way to noad, addcoins and network but not to the
		// reward cut-in.
		if (0 < gValueHolder.open_cutIn_camera) 
		{
			b = true;
			if (gValueHolder.open_cutIn_noad    	== true) b=false;
			if (gValueHolder.open_cutIn_addcoins 	== true) b=false;
			if (gValueHolder.open_cutIn_network 	== true) b=false;
		}
		if (b == true) 
		{
			// 表示オフ
			if (cutIn_camera.activeSelf == false) 
			{
				
				// Values 1 and 2 choose the move and zoom texts. The English body uses font size
				// 30 and the Japanese 28. Other positive values show the panel with the texts
				// written last.
				if (gValueHolder.open_cutIn_camera == 1) 
				{
					if (gValueHolder.language==1)
					{
						cutIn_camera.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "カメラを\n動かしてみましょう。";
						cutIn_camera.transform.Find("column/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 28;
						cutIn_camera.transform.Find("column/EJT").GetComponent<UnityEngine.UI.Text>().text = "上の画面をこすると、視点を動かして、景品を好きな角度から見ることができます。\nまた、２本の指でつまむ動作をすることで、カメラがズームアップとズームバックをします。";
					}
					else 
					{
						cutIn_camera.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "Let's move\nthe camera.";
						cutIn_camera.transform.Find("column/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 30;
						cutIn_camera.transform.Find("column/EJT").GetComponent<UnityEngine.UI.Text>().text = "By rubbing the upper screen, you can move the viewpoint to examine the prizes from your favorite angle.\nAnd, pinching the screen with two fingers makes the camera zoom in and out.";
					}
					
				}
				else if (gValueHolder.open_cutIn_camera == 2) 
				{
					
					if (gValueHolder.language==1)
					{
						cutIn_camera.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "カメラを\nズームしましょう。";
						cutIn_camera.transform.Find("column/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 28;
						cutIn_camera.transform.Find("column/EJT").GetComponent<UnityEngine.UI.Text>().text = "カメラを景品に近づけたり、遠ざけたりできます。\n２本の指で、ピンチアウト/ピンチインすると、カメラがズームアップとズームバックをします。";
					}
					else 
					{
						cutIn_camera.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "Let's zoom\nthe camera.";
						cutIn_camera.transform.Find("column/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 30;
						cutIn_camera.transform.Find("column/EJT").GetComponent<UnityEngine.UI.Text>().text = "You can move the camera closer to or away from the prize.\nBy pinching out or pinching in with two fingers, the camera will zoom in or zoom back.";
					}
				}
				
				cutIn_camera.SetActive (true);
			}
			
		}
		else{
			// 表示おん
			if (cutIn_camera.activeSelf == true) 
			{
				cutIn_camera.SetActive (false);
			}
		}
		
		b = false;
		// The put-prizes message shows only while gameState is below 7 and no pause menu, catalog
		// or details view is open.
		if(gGameManager.gameState < 7)
		{
			b=true;
			if (gValueHolder.open_menu_pause       == true) b=false;
			if (gValueHolder.open_catalog          == true) b=false;
			if (gValueHolder.open_details          == true) b=false;
		}
		
		if (b == true) 
		{
			// 表示オフ
			if (mes_putPrizes.activeSelf == false) 
			{
				mes_putPrizes.SetActive (true);
			}
			
		}
		else{
			// 表示おん
			if (mes_putPrizes.activeSelf == true) 
			{
				mes_putPrizes.SetActive (false);
			}
		}

		
		
		
		b = false;
		// 説明表示初Gカウントが０になってないなら
		if (0 < gValueHolder.instcount) 
		{
			b=true;
			if (gValueHolder.open_menu_pause       == true) b=false;
			if (gValueHolder.open_shopping         == true) b=false;
			if (gValueHolder.open_catalog          == true) b=false;
			if (gValueHolder.open_details          == true) b=false;
			if (gValueHolder.open_cutIn_money      == true) b=false;
			if (gValueHolder.open_cutIn_noad       == true) b=false;
			if (gValueHolder.open_cutIn_addcoins   == true) b=false;
			if (0 < gValueHolder.open_cutIn_bonus        ) b=false;
			if (gValueHolder.open_cutIn_reward     == true) b=false;
			if (0 < gValueHolder.open_cutIn_camera       ) b=false;
			if (gValueHolder.open_cutIn_network    == true) b=false;
		}
		if (b == true) 
		{
			// Each state group turns on one inst_ child and hides the rest, but only when that
			// child is off, so the Find calls do not repeat every frame. State 60 only hides
			// inst_3, and states not listed leave the children as they are.
			switch (gGameManager.gameState)
			{
				case 10:
				if(inst_operation.transform.Find("inst_1").gameObject.activeSelf == false) 
				{
					inst_operation.transform.Find("inst_1").gameObject.SetActive (true );
					inst_operation.transform.Find("inst_2").gameObject.SetActive (false);
					inst_operation.transform.Find("inst_3").gameObject.SetActive (false);
					inst_operation.transform.Find("inst_4").gameObject.SetActive (false);
				}
				break;
				
				case 20:
				case 30:
				if(inst_operation.transform.Find("inst_2").gameObject.activeSelf == false) 
				{
					inst_operation.transform.Find("inst_1").gameObject.SetActive (false);
					inst_operation.transform.Find("inst_2").gameObject.SetActive (true );
					inst_operation.transform.Find("inst_3").gameObject.SetActive (false);
					inst_operation.transform.Find("inst_4").gameObject.SetActive (false);
				}
				break;
				
				case 40:
				case 50:
				if(inst_operation.transform.Find("inst_3").gameObject.activeSelf == false) 
				{
					inst_operation.transform.Find("inst_1").gameObject.SetActive (false);
					inst_operation.transform.Find("inst_2").gameObject.SetActive (false);
					inst_operation.transform.Find("inst_3").gameObject.SetActive (true );
					inst_operation.transform.Find("inst_4").gameObject.SetActive (false);
				}
				break;
				case 60:
				if (inst_operation.transform.Find("inst_3").gameObject.activeSelf == true ) 
				inst_operation.transform.Find("inst_3").gameObject.SetActive (false);
				break;

				case 90:
				case 100:
				if(inst_operation.transform.Find("inst_4").gameObject.activeSelf == false) 
				{
					inst_operation.transform.Find("inst_1").gameObject.SetActive (false);
					inst_operation.transform.Find("inst_2").gameObject.SetActive (false);
					inst_operation.transform.Find("inst_3").gameObject.SetActive (false);
					inst_operation.transform.Find("inst_4").gameObject.SetActive (true );
				}
				break;
			}
			
			
			// 表示オフ
			if (inst_operation.activeSelf == false) 
			{
				inst_operation.SetActive (true);
			}
			
		}
		else{
			// 表示おん
			if (inst_operation.activeSelf == true) 
			{
				inst_operation.SetActive (false);
			}
		}
		
		
		
		
		
		
		
		// b still holds the operation-instruction result. Camera instructions therefore show
		// whenever those do, and otherwise until the player has both moved and zoomed the camera.
		if (b == false) if (gValueHolder.ever_camera_move == false) b=true;
		if (b == false) if (gValueHolder.ever_camera_zoom == false) b=true;
		
		if (b == true) 
		{
			// 表示オン
			if (inst_camera.activeSelf == false) 
			{
				inst_camera.SetActive (true);
			}
			
		}
		else{
			// 表示オフ
			if (inst_camera.activeSelf == true) 
			{
				inst_camera.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Handles the integer codes sent by the panel buttons. The play code starts the game with
	/// state 200 only under the same three game-manager conditions that show bt_switch in Update. A
	/// press that arrives when those conditions no longer hold is ignored.
	/// </summary>
	public void MessageReceiverFromButton (int theValue)
	{
		switch(theValue)
		{
			case 77854: // 遊ぶ
			if (
			gGameManager.conPaneState == 0 && 
			gGameManager.controlable  == true && 
			gGameManager.gameState    == 10) 
			{
				gSoundMachine.PlaySE(gGameManager.If_start);
				gGameManager.SetGameState(200);
			}
			break;
			
			case 12452: // コインぱねる、遊ぶボタン
			case 36629: // コインぱねる、えんやす
			case 44169: // コインぱねる、ショップボタン
			case 74584: // コインぱねる、カタログボタン
			case 97758: // コインぱねる、広告動画視聴
			// ＭＴＥが出てる時だけ、以下の入力を受け付けて、処理する。
			if (gValueHolder.open_cutIn_money     == true &&
				gValueHolder.open_cutIn_noad      == false&&
				gValueHolder.open_cutIn_addcoins  == false&&
				gValueHolder.open_cutIn_network   == false) 
			{
				// These coins-panel codes act only while that panel is the top cut-in, the same
				// test Update uses to show it. Each handled exit clears open_cutIn_money as well
				// as hiding the panel, so Update does not reopen it on the next frame.
				switch(theValue)
				{
					// Closing the panel restores Time.timeScale from the value kept in
					// gValueHolder. The catalog, shop and play exits leave the time scale
					// unchanged.
					case 36629: // えんやす
						// ＭＴＥパネルを閉じます
						gValueHolder.open_cutIn_money = false;
						cutIn_money.SetActive (false);
						
						// 効果音を鳴らす
						gSoundMachine.PlaySE (gGameManager.If_close);
						
						// ゲーム速度を加減したことを復活
						Time.timeScale=gValueHolder.timeScale;
					break;
					
					case 74584: // カタログボタン
						// ＭＴＥパネルを閉じます
						gValueHolder.open_cutIn_money = false;
						cutIn_money.SetActive (false);
						// The catalog opens at latestPrizeID.
						gOnScreenCatalog.ShowCatalog(gValueHolder.latestPrizeID);
					break;
					
					case 44169: // ショップボタン
						// ＭＴＥパネルを閉じます
						gValueHolder.open_cutIn_money = false;
						cutIn_money.SetActive (false);
						gMenu.OpenShop();
					break;
	
					case 97758: // 広告動画視聴
						// The ad is shown only when the countdown is exactly 0, which the clamp in
						// Update produces, and when an ad is loaded. Otherwise the panel stays
						// open and nothing happens.
						if (gValueHolder.open_cutIn_money == true &&
							rewardTimer == 0 &&
							gPlatformer.IsRewardedAdLoaded() == true) 
						{
							gValueHolder.open_cutIn_money = false;
							cutIn_money.SetActive (false);
							gPlatformer.ShowRewardedAd();
						}
					break;
					
					case 12452: // ボタン「遊ぶ」
						// ＭＴＥパネルを閉じます
						gValueHolder.open_cutIn_money = false;
						cutIn_money.SetActive (false);
						// Only gameType 1 goes straight to state 200; for other types the panel
						// just closes.
						if (gValueHolder.gameType == 1) 
						{
							gGameManager.SetGameState(200);
						}
					break;
					
				}
			}
			break;
			
			case 58854: // テレビボタン
			// The close is handed to the game manager. This method does not clear open_cutIn_bonus
			// itself, and Update hides the panel once that value is 0.
			if (0 < gValueHolder.open_cutIn_bonus && 
				gValueHolder.open_cutIn_noad      == false&&
				gValueHolder.open_cutIn_addcoins  == false&&
				gValueHolder.open_cutIn_network   == false) 
			{
				gGameManager.ClosingBonusWindow();
			}
			break;
			
			case 66259: // カメラき説明
			// Setting the flag to 0 is enough, because Update hides cutIn_camera on the next
			// frame.
			if (0 < gValueHolder.open_cutIn_camera) 
			{
				// ＭＴＥパネルを閉じます
				gValueHolder.open_cutIn_camera = 0;
				// 効果音を鳴らす
				gSoundMachine.PlaySE (gGameManager.If_close);
			}
			break;
		}
	}
	
	/// <summary>
	/// Reloads the language-dependent sprites and rewrites the fixed texts. A language value of 1
	/// picks the Japanese texts and the j/ sprite folder; every other value picks English and the
	/// e/ folder.
	/// </summary>
	public void SetEJ () 
	{
		StripAndSetSprite (bt_switch, "L/EJI", "GUI/cpane/", "bt_switch1");
		StripAndSetSprite (bt_switch, "R/EJI", "GUI/cpane/", "bt_switch0");
		
		StripAndSetSprite (cutIn_bonus, "EJI"      , "GUI/ctin/", "cutin_text_daily");
		StripAndSetSprite (cutIn_bonus, "text_1/EJI", "GUI/ctin/", "cutin_text_bonus");
		StripAndSetSprite (cutIn_bonus, "text_2/EJI", "GUI/ctin/", "cutin_text_reset");
		StripAndSetSprite (cutIn_bonus, "text_3/EJI_0","GUI/ctin/", "cutin_text_bonus");
		StripAndSetSprite (cutIn_bonus, "text_3/EJI_1", "GUI/ctin/", "cutin_text_reset");
		StripAndSetSprite (cutIn_bonus, "text_4/EJI", "GUI/ctin/", "cutin_text_gotall");
		
		StripAndSetSprite(mes_putPrizes, "EJI", "GUI/mes/", "setPrize");
		
		StripAndSetSprite(inst_camera, "EJI", "GUI/inst/", "inst_0");
		StripAndSetSprite(inst_operation, "inst_1/EJI", "GUI/inst/", "inst_1");
		StripAndSetSprite(inst_operation, "inst_2/EJI", "GUI/inst/", "inst_2");
		StripAndSetSprite(inst_operation, "inst_3/EJI", "GUI/inst/", "inst_3");
		StripAndSetSprite(inst_operation, "inst_4/EJI", "GUI/inst/", "inst_4");
		
		if (gValueHolder.language==1)
		{
			// number_0 sits at a different spot in each language's bonus-panel layout.
			cutIn_bonus.transform.Find ("number_0").transform.localPosition = new Vector3 (55,-171,0);
		}
		else 
		{
			 cutIn_bonus.transform.Find ("number_0").transform.localPosition = new Vector3 (144,-134,0);
		}
		
		if (gValueHolder.language==1)
		{
			cutIn_money.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "コインが足りません。";
			cutIn_money.transform.Find("EJT_00").GetComponent<UnityEngine.UI.Text>().text = "コインを増やすには？";
			// The bonus_daily and bonus_daily_max values are copied into the text when SetEJ runs.
			// Later changes show only if SetEJ runs again.
			cutIn_money.transform.Find("EJT_01").GetComponent<UnityEngine.UI.Text>().text = "毎日 "+gValueHolder.bonus_daily+" 枚、ボーナスコインが追加されます。（最大 "+gValueHolder.bonus_daily_max+" 枚まで）\nまた、プライズを全部ゲットすると、お祝いのコインが追加されます。";
			cutIn_money.transform.Find("EJT_10").GetComponent<UnityEngine.UI.Text>().text = "すぐにコインを増やすには？";
			cutIn_money.transform.Find("EJT_11").GetComponent<UnityEngine.UI.Text>().text = "コレクション画面で、所有のプライズを売り、コインに換えましょう。";
			cutIn_money.transform.Find("EJT_12").GetComponent<UnityEngine.UI.Text>().text = "ショップでまとめ買いしましょう。";
			cutIn_money.transform.Find("EJT_13").GetComponent<UnityEngine.UI.Text>().text = "右のボタンを押して、広告ムービーを視聴するたびに、"+2+"枚もらえます。";
			cutIn_money.transform.Find("EJT_14").GetComponent<UnityEngine.UI.Text>().text = "トレーニングモードでは、コインを使わずに遊べます。\nプライズをゲットし、コインに換えましょう。";
			cutIn_money.transform.Find("bt_collection/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 24;
			cutIn_money.transform.Find("bt_collection/EJT").GetComponent<UnityEngine.UI.Text>().text = "コレクション";
			cutIn_money.transform.Find("bt_shop/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 28;
			cutIn_money.transform.Find("bt_shop/EJT").GetComponent<UnityEngine.UI.Text>().text = "ショップ";
			cutIn_money.transform.Find("bt_practice/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 22;
			cutIn_money.transform.Find("bt_practice/EJT").GetComponent<UnityEngine.UI.Text>().text = "トレーニング\nモード";
		}
		else 
		{
			cutIn_money.transform.Find("EJT_title").GetComponent<UnityEngine.UI.Text>().text = "Not Enough Coins.";
			cutIn_money.transform.Find("EJT_00").GetComponent<UnityEngine.UI.Text>().text = "\"How do I get Coins?\"";
			cutIn_money.transform.Find("EJT_01").GetComponent<UnityEngine.UI.Text>().text = "You can get free "+gValueHolder.bonus_daily+" Coins for every passing day you open and play this game. (Max amount of "+gValueHolder.bonus_daily_max+" )\nAnd more coins for a celebration when you take all prizes.";
			cutIn_money.transform.Find("EJT_10").GetComponent<UnityEngine.UI.Text>().text = "\"Can't I just get some Coins NOW?\"";
			cutIn_money.transform.Find("EJT_11").GetComponent<UnityEngine.UI.Text>().text = "Sell your collection for coins.";
			cutIn_money.transform.Find("EJT_12").GetComponent<UnityEngine.UI.Text>().text = "You can purchase some Coins at the Shop.";
			cutIn_money.transform.Find("EJT_13").GetComponent<UnityEngine.UI.Text>().text = "You can get free "+2+" Coins now by watching a couple of video ads.";
			cutIn_money.transform.Find("EJT_14").GetComponent<UnityEngine.UI.Text>().text = "You can play \"Practice mode\" without using Coins.\nGet prizes in Practice mode, and exchange them for Coins.";
			cutIn_money.transform.Find("bt_collection/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 30;
			cutIn_money.transform.Find("bt_collection/EJT").GetComponent<UnityEngine.UI.Text>().text = "Collection";
			cutIn_money.transform.Find("bt_shop/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 30;
			cutIn_money.transform.Find("bt_shop/EJT").GetComponent<UnityEngine.UI.Text>().text = "Shop";
			cutIn_money.transform.Find("bt_practice/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 30;
			cutIn_money.transform.Find("bt_practice/EJT").GetComponent<UnityEngine.UI.Text>().text = "Practice\nMode";
		}
		
		
	}
	
	/// <summary>
	/// Frees the sprite currently on the Image, then loads its replacement from Resources at
	/// theResourcePath0 + "j/" or "e/" + theResourcePath1, for example GUI/inst/e/inst_0. The Image
	/// is cleared before the unload so it holds no reference to the released asset.
	/// </summary>
	void StripAndSetSprite (GameObject theGameObject, string thePath, string theResourcePath0, string theResourcePath1)
	{
		Image theImage = theGameObject.transform.Find(thePath).GetComponent<UnityEngine.UI.Image>();
		Sprite s = theImage.sprite;
		theImage.sprite = null;
		Resources.UnloadAsset(s);
		if (gValueHolder.language==1) 
		{
			theImage.sprite = Resources.Load <Sprite>(theResourcePath0+"j/"+theResourcePath1);
		}
		else 
		{
			theImage.sprite = Resources.Load <Sprite>(theResourcePath0+"e/"+theResourcePath1);
		}
		
	}
	
	/// <summary>
	/// Chooses the reward button label in order of priority. On the matched platform the ad text
	/// and button are hidden; otherwise an unloaded ad shows an unavailable label, a finished
	/// countdown shows the watch label, and a running one shows the seconds left. Update calls it
	/// when the coins panel opens and on each frame while the countdown runs.
	/// </summary>
	public void SetRewardDisplay() 
	{
		if (gPlatformer.platform == "amazon") 
		{
			cutIn_money.transform.Find("EJT_13").gameObject				.SetActive (false);
			cutIn_money.transform.Find("bt_reward").gameObject			.SetActive (false);
		}
		else if (gPlatformer.IsRewardedAdLoaded() == false) 
		{
			if (gValueHolder.language==1)
			{
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 26;
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().text = "現在、利用\nできません";
			}
			else 
			{
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 26;
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().text = "Out of Order\n for Now";
			}
			
		}
		else if (rewardTimer <= 0) 
		{
			if (gValueHolder.language==1)
			{
				
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().fontSize = 28;
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().text = "広告を\n見る";
			}
			else 
			{
				
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().fontSize = 30;
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().text = "Watch\nAd";
			}
		}
		else 
		{
			// Rounded up, so the label never shows 0 while time remains; 0.2 seconds shows 1,
			// which uses the singular English form.
			int nTime = (int)Mathf.Ceil(rewardTimer);
			
			
			if (gValueHolder.language==1)
			{
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 28;
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().text = "あと "+nTime+" 秒";
			}
			else 
			{
				cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().fontSize  = 28;
				if (nTime<=1) 
				{
					cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().text = "Wait "+nTime+"\nSecond";
				}
				else 
				{
					cutIn_money.transform.Find("bt_reward/EJT").GetComponent<UnityEngine.UI.Text>().text = "Wait "+nTime+"\nSeconds";
				}
			}
		}
	}
	
	
	/// <summary>
	/// Writes theNum into theKeta digit images named keta_0, keta_1 and so on, with keta_0 as the
	/// ones digit. Once the remaining value reaches zero, higher digits show 0 when fillZero is
	/// true and are hidden when it is false. For example, 42 in four digits gives 2,4,0,0 or 2,4
	/// followed by two hidden digits.
	/// </summary>
	public void DspNumber (int theKeta, int theNum, GameObject theTarget, Sprite[] theNumArray, bool fillZero)
	{
		// b turns true after the digit where the remaining value first reaches 0, so that digit is
		// still drawn and only the higher ones are zero-filled or hidden. A theNum of 0 still
		// draws a single 0 at keta_0.
		bool b=false;
		for (int i=0; i<theKeta; i++) 
		{
			int x = theNum%10;
			// Subtracting x first makes the division exact, for example 42 to 40 to 4.
			theNum -= x;
			theNum /= 10;
			GameObject k = theTarget.transform.Find("keta_"+i).gameObject;
			// Every digit is reactivated before the decision, so digits hidden by an earlier call
			// with a shorter number come back.
			k.SetActive(true);
			Image k1 = k.GetComponent<UnityEngine.UI.Image>();
			if (b==true) 
			{
				if (fillZero == true) 
				{
					k1.sprite = theNumArray [0];
				}
				else 
				{
					k.SetActive (false);
				}
			}
			else 
			{
				k1.sprite = theNumArray[x];
			}
			if(theNum==0)b=true;
		}
	}
	
	public void DeleteMe()
	{
		// Destroys the whole GameObject this script is on, not just this component.
		Destroy (this.gameObject);
	}
}
