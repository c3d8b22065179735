/*
 * Coordinates the crane prize game in this scene. Awake finds the shared value holder, sound,
 * catalog, prize and crane components by tag or name and sizes two cameras. A numeric gameState
 * then drives play: Update turns touches over the control pane into debounced button states that
 * advance states 10 to 60, and turns touches above the pane into camera orbit and pinch zoom.
 * FixedUpdate advances the timed states and runs periodic bonus and collision checks. SetGameState
 * sets gameState, restarts pTimer and runs each state's entry effects, while SetUpGame switches
 * between the two mirrored game types and re-enters the sequence through Reset or Reload.
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_GameManager : MonoBehaviour {
	
	public	GUISkin		GUISkin_menu;
	public	LayerMask	OnlyConpaneMask;
	
	public	GUIText		DebugMessage;
	public	GameObject	camera_root_h;
	public	GameObject	camera_root_v;
	public	GameObject	gCamera;
	public	GameObject	gSubCamera;
	public	GameObject	kyoutai_L;
	public 	GameObject	kyoutai_R;
	public 	GameObject	kyoutai_futa;
	public 	GameObject	goal;
	public 	GameObject	OutletBarrier;
	public 	GameObject	OutletBarrier2;
	public 	GameObject	Crane_dummy;
	public 	GameObject	bt_start_0;
	public 	GameObject	bt_reset_0;
	public			GameObject	bt_H_0;
	public			GameObject	bt_V_0;
	public			GameObject	bt_FF_0;
	public 	GameObject	bt_start_1;
	public 	GameObject	bt_reset_1;
	public			GameObject	bt_H_1;
	public			GameObject	bt_V_1;
	public			GameObject	bt_FF_1;
	
	//i_fingers
	public	AudioClip		If_error;
	public	AudioClip		If_close;
	public	AudioClip		If_purchase;
	public	AudioClip		If_start;
	
	//jingle
	public	AudioClip		jgl_reset;
	public	AudioClip		jgl_idol;
	
	//operationのtex
	Texture					bt_switch;

	Texture					tex_btns_A;
	
	GameObject				bt_start; //GameType依存のクラス
	GameObject				bt_reset; //GameType依存のクラス
	GameObject				bt_H;     //GameType依存のクラス
	GameObject				bt_V;     //GameType依存のクラス
	GameObject				bt_FF;    //GameType依存のクラス
	
	AudioClip				bgm_ready; //shared外で読み込む
	AudioClip				bgm_go;    //shared外で読み込む
	AudioClip				bgm_catch; //shared外で読み込む
	
	
	/// <summary>
	/// Current phase of play, listed in the block comment above SetGameState; Update and
	/// FixedUpdate branch on it, and this class assigns it only through SetGameState.
	/// </summary>
	[HideInInspector]	public	int			gameState;
	
	/// <summary>
	/// Per-button press state: 0 released, 1 for the single frame in which a press is first seen, 2
	/// while held. The gameState switch in Update treats 1 as a press edge and 0 as a release, and
	/// SetGameType zeroes all five when the button set changes.
	/// </summary>
	[HideInInspector]	public	int			bt_start_state = 0;
	[HideInInspector]	public	int			bt_reset_state = 0;
	[HideInInspector]	public	int			bt_H_state = 0;
	[HideInInspector]	public	int			bt_V_state = 0;
	[HideInInspector]	public	int			bt_FF_state = 0;
	
	/// <summary>
	/// 0 before play and again on entering state 0 or 10, 1 from state 20 on; together with
	/// gameType it picks the x target the sub camera slides toward.
	/// </summary>
	[HideInInspector]	public	int			conPaneState;
	
	/// <summary>
	/// Recomputed at the start of every Update; false while any window or cut-in flag is open,
	/// which skips all touch, button and camera handling for that frame.
	/// </summary>
	[HideInInspector]	public	bool		controlable;
	
	
	//private variables
	private	 CS_ValueHolder			gValueHolder;
	private	 CS_Platformer			gPlatformer;
	private  CS_SoundMachine		gSoundMachine;
	private	 CS_OnScreenCatalog		gOnScreenCatalog;
	private  CS_PrizeManager		gPrizeManager;
	
	//Crane script
	private CS_Crane				Crane;
	private float					pTimer;
	private float					pBonusCheckTimer;
	private float					pCollisionCheckTimer;
	
	/// <summary>
	/// Per-frame yaw and pitch steps in degrees, set by a one-finger drag and, after the finger
	/// lifts, reduced toward zero each frame so the camera coasts to a stop.
	/// </summary>
	private float					pCameraVelocityRotH;
	private float					pCameraVelocityRotV;
	
	/// <summary>
	/// Smoothed drag and pinch inputs; each new sample is averaged half-and-half with the previous
	/// value, and they are zeroed when the touch count stops matching their gesture.
	/// </summary>
	private float					pLowPassX;
	private float					pLowPassY;
	private float					pLowPassZoom;
	
	/// <summary>
	/// Pixels from the top of the screen to the border between the main view and the control pane;
	/// touches above it steer the camera, touches below it are tested against the pane buttons.
	/// </summary>
	private int						pConPaneY;

	//カメラの初期距離
	private float camera_dst_ini;
	/// <summary>
	/// Pinch zoom clamps the camera's local z between -camera_dst_max and -camera_dst_min, and
	/// SetKyoriGakaku maps that same range onto the field-of-view range below.
	/// </summary>
	private float camera_dst_max;
	private float camera_dst_min;
	//画角
	private float camera_gkk_max;
	private float camera_gkk_min;

	/// <summary>
	/// The A targets apply while conPaneState is 0 and the B targets while it is 1; the _0 and _1
	/// suffixes follow gameType.
	/// </summary>
	private float subcamera_posx_A_0;
	private float subcamera_posx_B_0;
	private float subcamera_posx_A_1;
	private float subcamera_posx_B_1;
	
	/// <summary>
	/// Lays out the screen: the main camera covers offsetY down to pConPaneY and the sub camera the
	/// 200 * Hi_h band from there to bottomLine, both inset by offsetX per side. Unity pixel rects
	/// count y from the bottom, so each top-based distance is subtracted from Screen.height.
	/// </summary>
	void Awake() {
		
		//カメラの初期距離
		camera_dst_ini		= 135.0f;
		camera_dst_max		= 155.0f;
		camera_dst_min		= 70.0f;
		
		//画角
		camera_gkk_max		= 50.0f;
		camera_gkk_min		= 30.0f;
		
		//コンソールペイン上カメラの引き
		subcamera_posx_A_0	= 11.0f;
		subcamera_posx_B_0	= 24.0f;
		subcamera_posx_A_1	= -20.0f;
		subcamera_posx_B_1	= -8.0f;
		
		GameObject go;
		
		go = GameObject.FindWithTag("ValueHolder");
		if ( go == null ) {
			print("WARNING:GameManager CANNOT find ValueHolder!!!!!");
		}
		gValueHolder = go.GetComponent<CS_ValueHolder>();
		
		go = GameObject.FindWithTag("Platformer");
		if ( go == null ) {
			print("WARNING:GameManager CANNOT find Platformer!!!!!");
		}
		gPlatformer = go.GetComponent<CS_Platformer>();
		
		go = GameObject.FindWithTag("SoundMachine");
		if ( go == null ) {
			print("WARNING:GameManager CANNOT find SoundMachine!!!!!");
		}
		gSoundMachine = go.GetComponent<CS_SoundMachine>();
		
		go = GameObject.FindWithTag("OnScreenCatalog");
		if ( go == null ) {
			print("OnScreenCatalogが見つからない！:GameManager");
		}
		gOnScreenCatalog = go.GetComponent<CS_OnScreenCatalog>();
		
		go = GameObject.FindWithTag("PrizeManager");
		if ( go ) {
			gPrizeManager = go.GetComponent<CS_PrizeManager>();
		} else {
			print("gPrizeManagerの取得に失敗したぞよ");
		}
		
		go = GameObject.Find("Crane_root");
		if ( go == null ) {
			print("WARNING*GameManager CANNOT find Crane!!!!");
		}
		Crane = go.GetComponent<CS_Crane>();
		
		// Example: bottomLine 1136 and Hi_h 1 give pConPaneY 936, leaving the 200-pixel band from
		// 936 to 1136 for the control pane.
		pConPaneY = (int)(gValueHolder.bottomLine - 200.0f * gValueHolder.Hi_h);
		
		Camera theCamera;
		theCamera = gCamera.GetComponent<Camera>();
		theCamera.pixelRect = new Rect(
			gValueHolder.offsetX,
			Screen.height - pConPaneY,
			Screen.width - gValueHolder.offsetX * 2.0f,
			pConPaneY - gValueHolder.offsetY
			);
		
		//カメラの初期距離、YAW、PITCH
		float kagen = (gValueHolder.bottomLine - 200.0f * gValueHolder.Hi_h - gValueHolder.offsetY) / (1040.0f * gValueHolder.Hi_h);
		// kagen is the main view's pixel height divided by 1040 * Hi_h; with a 936 - 40 = 896
		// pixel view and Hi_h 1 it is about 0.862, so the start distance becomes about 116. The
		// min and max distances are not scaled.
		camera_dst_ini *= kagen;
		
		pCameraVelocityRotH = 0.0f;
		pCameraVelocityRotV = 0.0f;
		
		pLowPassX = 0.0f;
		pLowPassY = 0.0f;
		pLowPassZoom = 0.0f;
		
		Vector3 euler;
		
		euler = camera_root_v.transform.localEulerAngles;
		euler.x = 15.0f;
		camera_root_v.transform.localEulerAngles = euler;
		
		Vector3 pos;
		
		pos = gCamera.transform.localPosition;
		pos.z = -camera_dst_ini;
		gCamera.transform.localPosition = pos;
		
		// Must follow the z assignment, since the field of view is derived from the camera's
		// current local z.
		SetKyoriGakaku();
		
		
		theCamera = gSubCamera.GetComponent<Camera>();
		theCamera.pixelRect = new Rect(
			gValueHolder.offsetX,
			Screen.height - gValueHolder.bottomLine,
			Screen.width - gValueHolder.offsetX * 2.0f,
			200.0f * gValueHolder.Hi_h
			);
	
		conPaneState = 0;
		
		if (DebugMessage != null && gValueHolder.debug == false) {
			Destroy(DebugMessage);
			DebugMessage = null;
		}
	}
	
	// Use this for initialization
	void Start () {
		//時間の進行を初期化
		Time.timeScale = gValueHolder.timeScale;
		print("ゲームマネージャがタイムスケールを初期化した。値は" + Time.timeScale);
		
		// GameInit runs first because SetUpGame reads the prize lists' counts to choose between
		// Reset and Reload; SetUpGame then ends in SetGameState, so the first timed state is
		// running when Start returns.
		gPrizeManager.GameInit();
		SetUpGame();
		
		pCollisionCheckTimer = 0.0f;
		
	}
	
	// Update is called once per frame
	void Update() {
		
		// Any one open flag is enough. open_howTo is not part of this test, though FixedUpdate
		// counts it when deciding whether to run the bonus check.
		controlable = true;
		if ( gValueHolder.open_shopping == true ) {		//0:close 1:open
			controlable = false;
		} else if( gValueHolder.open_menu_pause == true ) {		//0:close 1:open
			controlable = false;
		} else if( gValueHolder.open_catalog == true ) {		//0:close 1:open
			controlable = false;
		} else if( gValueHolder.open_details == true ) {		//0:close 1:open
			controlable = false;
		} else if( gValueHolder.open_cutIn_money == true ) {	//0:close 1:open
			controlable = false;
		} else if( gValueHolder.open_cutIn_noad == true ) {	//0:close 1:open
			controlable = false;
		} else if( gValueHolder.open_cutIn_addcoins == true ) {	//0:close 1:open
			controlable = false;
		} else if( 0 < gValueHolder.open_cutIn_bonus ) {	//0:close 1:coin 2:prize
			controlable = false;
		} else if( gValueHolder.open_cutIn_reward == true ) {	//0:close 1:open
			controlable = false;
		} else if( 0 < gValueHolder.open_cutIn_camera ) {		//0:close 1:open
			controlable = false;
		} else if( gValueHolder.open_cutIn_network == true ) {	//0:close 1:open
			controlable = false;
		}
		
		//キー操作
		if (controlable == true) {
			
			int i;
			
			float 	sa_x = 0.0f;
			float 	sa_y = 0.0f;
			
			string debug_msg = string.Empty;
			
			//number
			List<int> number_of_undercontroller	= new List<int>(); //dynamic array
			
			//operation
			int			vkS = 0; //0:none 1:down 2:up
			int			vkR = 0; //0:none 1:down 2:up
			int			vkH = 0; //0:none 1:down 2:up
			int			vkV = 0; //0:none 1:down 2:up
			int			vkF = 0; //0:none 1:down 2:up
			
			//先ずコンソールペイン上でのタッチのみを抽出
			//number
			for(i = 0; i < Input.touchCount; i++) {
				
				//画面外は飛ばす
				if (Input.touches[i].position.x < gValueHolder.offsetX) continue;
				// Drops touches left of offsetX, right of rightLine, above offsetY or below
				// bottomLine; touch y counts from the screen bottom, hence the Screen.height
				// subtractions.
				if (gValueHolder.rightLine < Input.touches[i].position.x) continue;
				if (Screen.height - gValueHolder.offsetY < Input.touches[i].position.y) continue;
				if (Input.touches[i].position.y < Screen.height - gValueHolder.bottomLine) continue;
				
				//カメラコントロールエリアであるか否かで分岐
				if ( Screen.height - pConPaneY < Input.touches[i].position.y ) {
					//カメラコントロールなら、検出結果として記録、後段でコントロールする
					number_of_undercontroller.Add(i);
					
				} else {
					//操作部分であるか判定して、操作があれば検出記録
					Camera theCamera;
					// Pane touches are cast through the sub camera, which draws the pane, up to
					// 200 units against OnlyConpaneMask only, and the hit object is compared with
					// the five buttons chosen for the current gameType.
					theCamera = gSubCamera.GetComponent<Camera>();
					Ray ray = theCamera.ScreenPointToRay(Input.touches[i].position);
					RaycastHit hit;
					
					if (Physics.Raycast(ray, out hit, 200f, OnlyConpaneMask)) {
						
						if (hit.transform.gameObject == bt_start) {
							switch (Input.touches[i].phase) {
							case TouchPhase.Began:
								if (vkS <= 1) vkS = 1;
								break;
							case TouchPhase.Moved:
							case TouchPhase.Stationary:
								vkS = 2;
								break;
							}
						}
						
						if (hit.transform.gameObject == bt_reset) {
							switch (Input.touches[i].phase) {
							case TouchPhase.Began:
								if (vkR <= 1) vkR = 1;
								break;
							case TouchPhase.Moved:
							case TouchPhase.Stationary:
								vkR = 2;
								break;
							}
						}
						
						if (hit.transform.gameObject == bt_H) {
							switch (Input.touches[i].phase) {
							case TouchPhase.Began:
								if (vkH <= 1) vkH = 1;
								break;
							case TouchPhase.Moved:
							case TouchPhase.Stationary:
								vkH = 2;
								break;
							}
						}
						
						if (hit.transform.gameObject == bt_V) {
							switch (Input.touches[i].phase) {
							case TouchPhase.Began:
								if (vkV <= 1) vkV = 1;
								break;
							case TouchPhase.Moved:
							case TouchPhase.Stationary:
								vkV = 2;
								break;
							}
						}
						
						if (hit.transform.gameObject == bt_FF) {
							switch (Input.touches[i].phase) {
							case TouchPhase.Began:
								if (vkF <= 1) vkF = 1;
								break;
							case TouchPhase.Moved:
							case TouchPhase.Stationary:
								vkF = 2;
								break;
							}
						}
					}	
					
				}
			}
			
			//スタートボタンの取り扱い
			if ( bt_start_state == 0 ) {
				// State 0 moves to 1 only on a fresh Began touch, so a finger slid onto the button
				// does not count. State 1 leaves on the next frame this runs, to 2 if still
				// touched or back to 0, making it a one-frame press edge.
				if (vkS == 1) {
					//押された。
					bt_start_state = 1;
				}
			} else if ( bt_start_state == 1 ) {
				if (0 < vkS) {
					//押され続けている。
					bt_start_state = 2;
				} else {
					//おかしい。
					bt_start_state = 0;
				}
			} else if ( bt_start_state == 2 ) {
				if (vkS == 0) {
					//放された。
					bt_start_state = 0;
				}
			}
			
			//リセットボタンの取り扱い
			if ( bt_reset_state == 0 ) {
				if (vkR == 1) {
					//押された。
					bt_reset_state = 1;
				}
			} else if ( bt_reset_state == 1 ) {
				if (0 < vkR) {
					//押され続けている。
					bt_reset_state = 2;
				} else {
					//おかしい。
					bt_reset_state = 0;
				}
			} else if ( bt_reset_state == 2 ) {
				if (vkR == 0) {
					//放された。
					bt_reset_state = 0;
				}
			}
			
			//横移動ボタンの取り扱い
			if ( bt_H_state == 0 ) {
				if (vkH == 1) {
					//押された。
					bt_H_state = 1;
				}
			} else if ( bt_H_state == 1 ) {
				if (0 < vkH) {
					//押され続けている。
					bt_H_state = 2;
				} else {
					//おかしい。
					bt_H_state = 0;
				}
			} else if ( bt_H_state == 2 ) {
				if (vkH == 0) {
					//放された。
					bt_H_state = 0;
				}
			}
			
			//縦移動ボタンの取り扱い
			if ( bt_V_state == 0 ) {
				if (vkV == 1) {
					//押された。
					bt_V_state = 1;
				}
			} else if ( bt_V_state == 1 ) {
				if (0 < vkV) {
					//押され続けている。
					bt_V_state = 2;
				} else {
					//おかしい。
					bt_V_state = 0;
				}
			} else if ( bt_V_state == 2 ) {
				if (vkV == 0) {
					//放された。
					bt_V_state = 0;
				}
			}
			
			//引っかけるボタンの取り扱い
			if ( bt_FF_state == 0 ) {
				// Unlike the other four, this button enters state 1 on any touch phase that sets
				// vkF, so a held finger moved onto it also counts as a press.
				if (0 < vkF) {
					//押された。
					bt_FF_state = 1;
				}
			} else if ( bt_FF_state == 1 ) {
				if (0 < vkF) {
					//押され続けている。
					bt_FF_state = 2;
				} else {
					//おかしい。
					bt_FF_state = 0;
				}
			} else if ( bt_FF_state == 2 ) {
				if (vkF == 0) {
					//放された。
					bt_FF_state = 0;
				}
			}
			
			
			Vector3	btnPos;
			
			btnPos = bt_start.transform.position;
			// Each pressed button is drawn lowered to world y -0.3 and returns to y 0 on release.
			if ( 0 < bt_start_state ) {
				btnPos.y = -0.3f;
			} else {
				btnPos.y = 0.0f;
			}
			bt_start.transform.position = btnPos;
			
			btnPos = bt_reset.transform.position;
			if ( 0 < bt_reset_state ) {
				btnPos.y = -0.3f;
			} else {
				btnPos.y = 0.0f;
			}
			bt_reset.transform.position = btnPos;
			
			btnPos = bt_H.transform.position;
			if ( 0 < bt_H_state ) {
				btnPos.y = -0.3f;
			} else {
				btnPos.y = 0.0f;
			}
			bt_H.transform.position = btnPos;
			
			btnPos = bt_V.transform.position;
			if ( 0 < bt_V_state ) {
				btnPos.y = -0.3f;
			} else {
				btnPos.y = 0.0f;
			}
			bt_V.transform.position = btnPos;
			
			btnPos = bt_FF.transform.position;
			if ( 0 < bt_FF_state ) {
				btnPos.y = -0.3f;
			} else {
				btnPos.y = 0.0f;
			}
			bt_FF.transform.position = btnPos;
			
			//状態依存の処理
			switch (gameState) {
				// Only state 10 reads start and reset; start is tested first, so if both edges
				// land in the same frame only start is handled.
				case 10:
					if ( bt_start_state == 1 ) {
						
						int loosecoins;
						
						// Starting costs 0 coins in gameType 0 and 1 in gameType 1. Too few coins
						// plays the error sound and opens the money cut-in, which blocks input
						// from the next frame; otherwise coins are spent, counters stored, the
						// prize layout saved and state 11 entered.
						if ( gValueHolder.gameType == 0 ) {
							loosecoins = 0;
						} else {
							loosecoins = 1;
						}
						
						//コイン
						if( gValueHolder.coins < loosecoins ) {
							gSoundMachine.PlaySE(If_error);
							gValueHolder.open_cutIn_money = true;		//0:close 1:open
						} else {
							gValueHolder.SubCoins(loosecoins);
							
							gSoundMachine.PlaySE(If_start);
							
							if ( gValueHolder.gameType == 0 ) {
								gValueHolder.playcount_0 += 1;
								gValueHolder.SetPlayerPrefs("playcount_0");
							} else {
								gValueHolder.playcount_1 += 1;
								gValueHolder.SetPlayerPrefs("playcount_1");
							}
							if ( 0 < gValueHolder.instcount ) {
								gValueHolder.instcount -= 1;
								gValueHolder.SetPlayerPrefs("instcount");
							}
							
							gValueHolder.playcount_noprize += 1;
							gValueHolder.SetPlayerPrefs("playcount_noprize");
							
							gPrizeManager.SavePrizes(gValueHolder.gameType);
							
							SetGameState(11);
						}
					} else if ( bt_reset_state == 1 ) {
						
						int loosecoins;
						
						
						// Reset costs 1 coin in gameType 0 and 10 in gameType 1; on success Reset
						// rebuilds the machine from state 0.
						if ( gValueHolder.gameType == 0 ) {
							loosecoins = 1;
						} else {
							loosecoins = 10;
						}
						
						//コイン
						if( gValueHolder.coins < loosecoins ) {
							gSoundMachine.PlaySE(If_error);
							gValueHolder.open_cutIn_money = true;		//0:close 1:open
						} else {
							gValueHolder.SubCoins(loosecoins);
							
							gSoundMachine.PlaySE(If_start);
							
							Reset();
						}
					}
					break;
				case 20:
					// Pressing H enters 30, releasing it 40, pressing V 50, releasing it 60;
					// SetGameState sends the matching crane command each time.
					if ( bt_H_state == 1 ) {
						SetGameState(30);
					}
					break;
				case 30:
					if ( bt_H_state == 0 ) {
						SetGameState(40);
					}
					break;
				case 40:
					if ( bt_V_state == 1 ) {
						SetGameState(50);
					}
					break;
				case 50:
					if ( bt_V_state == 0 ) {
						SetGameState(60);
					}
					break;
			}
		
			// The gesture depends on how many touches landed above pConPaneY this frame: none lets
			// the camera coast, one orbits, two zoom, three or more just clear the filters.
			if ( number_of_undercontroller.Count == 0) {
				
				//時間による姿勢変化を抑止
				float rsst;
				
				// The velocity moves toward zero by cameraRsst_h * deltaTime and snaps to 0 within
				// 0.0001. Example: 2 degrees per frame with cameraRsst_h 4 at 60 frames per second
				// loses about 0.067 per frame and stops after about 30 frames.
				rsst	= gValueHolder.cameraRsst_h * Time.deltaTime;
				if ( 0.0f <= pCameraVelocityRotH ) {
					pCameraVelocityRotH -= rsst;
					if (pCameraVelocityRotH < 0.0001 ) {
						pCameraVelocityRotH = 0;
					}
				} else {
					pCameraVelocityRotH += rsst;
					if ( -0.0001 < pCameraVelocityRotH ) {
						pCameraVelocityRotH = 0;
					}
				}
				
				if (0.0f < Mathf.Abs( pCameraVelocityRotH ) ) {
					float	hani;
					
					hani = camera_root_h.transform.localEulerAngles.y;
					hani += pCameraVelocityRotH;
					
					// localEulerAngles.y reads back in 0 to 360, so these tests hold yaw within
					// 100 degrees either side of 0: a value just past 100 stops at 100, one just
					// short of 260 stops at 260.
					if (100.0f < hani && hani < 180.0f) {
						hani = 100.0f;
					}
					if (180.0f < hani && hani < 260.0f) {
						hani = 260.0f;
					}
					
					Vector3 euler;
					euler = camera_root_h.transform.localEulerAngles;
					euler.y = hani;
					camera_root_h.transform.localEulerAngles = euler;
				}
				
				rsst	= gValueHolder.cameraRsst_v * Time.deltaTime;
				if ( 0.0f <= pCameraVelocityRotV ) {
					pCameraVelocityRotV -= rsst;
					if (pCameraVelocityRotV < 0.0001 ) {
						pCameraVelocityRotV = 0;
					}
				} else {
					pCameraVelocityRotV += rsst;
					if ( -0.0001 < pCameraVelocityRotV ) {
						pCameraVelocityRotV = 0;
					}
				}
				
				if (0.0f < Mathf.Abs(pCameraVelocityRotV)) {
					float	hani;
					
					hani = camera_root_v.transform.localEulerAngles.x;
					hani -= pCameraVelocityRotV;
				
					// Pitch is held between 355 and 30 degrees, that is -5 to 30; a positive
					// velocity lowers the angle, hence the subtraction.
					if (30.0f < hani && hani < 180.0f) {
						hani = 30.0f;
					}
					if (180.0f < hani && hani < 355.0f) {
						hani = 355.0f;
					}
					
					Vector3 euler;
					euler = camera_root_v.transform.localEulerAngles;
					euler.x = hani;
					camera_root_v.transform.localEulerAngles = euler;
				}
				
			} else if ( number_of_undercontroller.Count == 1 ) {
				
				i = number_of_undercontroller[0];
				
				// Dividing by screen size makes drag speed independent of resolution: 10 pixels on
				// a 1000-pixel-wide screen becomes 0.01.
				sa_x = Input.touches[i].deltaPosition.x;
				sa_y = Input.touches[i].deltaPosition.y;
				
				sa_x /= Screen.width;
				sa_y /= Screen.height;
				
				//ローパスフィルタをかけた方が動きが良くなる
				pLowPassX = pLowPassX * 0.5f + sa_x * 0.5f;
				pLowPassY = pLowPassY * 0.5f + sa_y * 0.5f;
				
				float sign;
				
				if (pLowPassX < 0.0f ) {
					sign = -1.0f;
				} else {
					sign = 1.0f;
				}
				// Raising the smoothed value to 1.4 while keeping its sign damps small jitters
				// more than large swipes: 0.01 becomes about 0.0016 but 0.1 becomes about 0.04.
				// Vertical uses 1.2.
				sa_x = Mathf.Abs(pLowPassX);
				sa_x = Mathf.Pow(sa_x, 1.4f);
				sa_x *= sign;
				
				// Records the first horizontal drag once, which stops the camera-move hint that
				// entering state 10 can open.
				if ( !gValueHolder.ever_camera_move && sa_x != 0.0f ) {
						gValueHolder.ever_camera_move = true;
						gValueHolder.SetPlayerPrefs("ever_camera_move");
				}
				
				if (pLowPassY < 0.0f ) {
					sign = -1.0f;
				} else {
					sign = 1.0f;
				}
				sa_y = Mathf.Abs(pLowPassY);
				sa_y = Mathf.Pow(sa_y, 1.2f);
				sa_y *= sign;
				
				
				// The step is applied at once with the same clamps as the coasting branch; when
				// the finger lifts, this last velocity keeps decaying.
				pCameraVelocityRotH = sa_x * gValueHolder.cameraSpd_h;
				
				float	hani;
				
				hani = camera_root_h.transform.localEulerAngles.y;
				hani += pCameraVelocityRotH;
				
				if (100.0f < hani && hani < 180.0f) {
					hani = 100.0f;
				}
				if (180.0f < hani && hani < 260.0f) {
					hani = 260.0f;
				}
				
				Vector3 euler;
				
				
				euler = camera_root_h.transform.localEulerAngles;
				euler.y = hani;
				camera_root_h.transform.localEulerAngles = euler;
				

				
				pCameraVelocityRotV = sa_y * gValueHolder.cameraSpd_v;
				
				hani = camera_root_v.transform.localEulerAngles.x;
				hani -= pCameraVelocityRotV;
				
				if (30.0f < hani && hani < 180.0f) {
					hani = 30.0f;
				}
				if (180.0f < hani && hani < 355.0f) {
					hani = 355.0f;
				}
				
				euler = camera_root_v.transform.localEulerAngles;
				euler.x = hani;
				camera_root_v.transform.localEulerAngles = euler;
				
				pLowPassZoom = 0;
				
				
			} else if (number_of_undercontroller.Count == 2) {
				
				int one	= number_of_undercontroller[0];
				int two	= number_of_undercontroller[1];
				
				// A zoom step needs both fingers in the Moved phase. v1 is the current separation,
				// v2 the separation a frame earlier, rebuilt by subtracting each deltaPosition.
				if (Input.GetTouch(one).phase == TouchPhase.Moved) {
					if (Input.GetTouch(two).phase == TouchPhase.Moved) {
						
						Vector2 v1 = Input.GetTouch(one).position - Input.GetTouch(two).position;
						Vector2 v2 = (Input.GetTouch(one).position - Input.GetTouch(one).deltaPosition)
							- (Input.GetTouch(two).position - Input.GetTouch(two).deltaPosition);
						
						// Change in separation as a share of screen width, clamped to -1..1.
						// Example: spreading by 20 pixels on a 1000-pixel screen gives 0.02, the
						// filter from 0 gives 0.01, the 1.4 power about 0.0016, times
						// cameraSpd_pinchiIn * 10 of forward travel.
						float sa = (v1.magnitude - v2.magnitude);
						sa /= Screen.width;
						if ( sa < -1.0f) {
							sa = -1.0f;
						} else if (1.0f < sa) {
							sa = 1.0f;
						}
						
						//ローパスフィルタをかけた方が動きが良くなる
						pLowPassZoom = pLowPassZoom * 0.5f + sa * 0.5f;
						
						sa = Mathf.Abs( pLowPassZoom );
						sa = Mathf.Pow( sa, 1.4f );
						
						if (pLowPassZoom < 0.0f ) {
							//引き
							Vector3 position;
							// Pinching together backs the camera off, no farther than
							// camera_dst_max, then recomputes the field of view for the new
							// distance.
							position = gCamera.transform.localPosition;
							position.z -= gValueHolder.cameraSpd_pinchiOut * 10.0f * sa;
							if ( position.z < -camera_dst_max) {
								position.z = -camera_dst_max;
							}
							gCamera.transform.localPosition = position;
							
							SetKyoriGakaku();
							
							//ズーム動作変更状態記録
							if ( !gValueHolder.ever_camera_zoom ) {
								gValueHolder.ever_camera_zoom = true;
								gValueHolder.SetPlayerPrefs("ever_camera_zoom");
							}
							
						} else if (0.0f < pLowPassZoom ) {
							//寄り
							Vector3 position;
							position = gCamera.transform.localPosition;
							position.z += gValueHolder.cameraSpd_pinchiIn * 10.0f * sa;
							// Spreading the fingers moves the camera in, no nearer than
							// camera_dst_min.
							if ( -camera_dst_min < position.z) {
								position.z = -camera_dst_min;
							}
							gCamera.transform.localPosition = position;
							
							SetKyoriGakaku();
							
							//ズーム動作変更状態記録
							if ( !gValueHolder.ever_camera_zoom ) {
								gValueHolder.ever_camera_zoom = true;
								gValueHolder.SetPlayerPrefs("ever_camera_zoom");
							}
						}
					}
				}
				
				// Drag filters are cleared during a pinch so a later one-finger drag does not
				// inherit stale motion.
				pLowPassX = 0.0f;
				pLowPassY = 0.0f;
				
			} else {
				
				pLowPassX = 0.0f;
				pLowPassY = 0.0f;
				pLowPassZoom = 0.0f;
			}
	
			debug_msg += "\ncameraZ:" + gCamera.transform.localPosition.z;
			
			if (DebugMessage != null) {
				DebugMessage.text = debug_msg;
			}
		}
		
		
		//スタート時「入ります」演出
		float subcamera_target_posx;
		// Runs even while input is blocked. The sub camera slides toward the target for the
		// current gameType and conPaneState at 10 units per second without overshooting; 11 to 24
		// takes 1.3 seconds.
		if ( gValueHolder.gameType == 0 ) {
			if ( conPaneState == 0 ) {
				subcamera_target_posx = subcamera_posx_A_0;
			} else {
				subcamera_target_posx = subcamera_posx_B_0;
			}
		} else {
			if ( conPaneState == 0 ) {
				subcamera_target_posx = subcamera_posx_A_1;
			} else {
				subcamera_target_posx = subcamera_posx_B_1;
			}
		}
		
		if ( gSubCamera.transform.position.x < subcamera_target_posx ) {
			Vector3 position;
			position = gSubCamera.transform.position;
			position.x += 10.0f * Time.deltaTime;
			if ( subcamera_target_posx < position.x ) {
				position.x = subcamera_target_posx;
			}
			gSubCamera.transform.position = position;
		
		} else if ( subcamera_target_posx < gSubCamera.transform.position.x ) {
			Vector3 position;
			position = gSubCamera.transform.position;
			position.x -= 10.0f * Time.deltaTime;
			if ( position.x < subcamera_target_posx ) {
				position.x = subcamera_target_posx;
			}
			gSubCamera.transform.position = position;
		}
		
	}
	
	/// <summary>
	/// Maps distance linearly onto field of view: camera_dst_min gives camera_gkk_min,
	/// camera_dst_max gives camera_gkk_max. Example: distance 112.5 gives (112.5 - 70) / 85 = 0.5,
	/// so 40 degrees. Nothing is clamped here, so a distance outside 70..155 gives an angle outside
	/// 30..50.
	/// </summary>
	void SetKyoriGakaku() {
		
		//距離を計算
		float kyori;
		kyori = gCamera.transform.localPosition.z * -1.0f - camera_dst_min;
		float haba;
		haba = camera_dst_max - camera_dst_min;
		kyori /= haba;
		
		//距離から画角を計算
		float gakaku;
		haba = camera_gkk_max - camera_gkk_min;
		gakaku = haba * kyori;
		gakaku += camera_gkk_min;
		
		//画角の適用
		Camera theCamera;
		theCamera = gCamera.GetComponent<Camera>();
		theCamera.fieldOfView = gakaku;
	}
	
	/// <summary>
	/// The first switch runs the timed steps of the sequence, the second the collision checks
	/// shared by states 60 to 90. pTimer adds fixedDeltaTime per step and so counts scaled game
	/// time; under state 7's doubled time scale its waits pass in about half the real time.
	/// </summary>
	void FixedUpdate() {
		
		pTimer += Time.fixedDeltaTime;
		
		switch (gameState) {
			// From state 0: 10 seconds, then 1 to 6 at 2 seconds each, 7 for 3 and 8 for 2,
			// reaching 10 after 27 seconds of game time; Reload enters at 7 and reaches 10 after
			// 5.
			case 0:
				if (10.0f < pTimer) {
					SetGameState(1);
				}
				break;
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
				// Each entry into 1 to 6 calls RestrainPrizes, so it runs six times in all.
				if (2.0f < pTimer) {
					SetGameState(gameState + 1);
				}
				break;
			case 7:
				if (3.0f < pTimer) {
					SetGameState(8);
				}
				break;
			case 8:
				// Before state 10 the colliders are checked with false; the play states check with
				// true.
				if (2.0f < pTimer) {
					gPrizeManager.RestrainPrizes(gValueHolder.gameType);
					
					gPrizeManager.CheckColliders(false);
					
					SetGameState(10);
				}
				break;
			case 9:
				break;
			case 10:
				
				//ウィンドウ類起動ならbonus不要
				bool windowOpened;
				
				windowOpened = false;
				// Same list as Update's controlable test plus open_howTo; while any is open the
				// bonus countdown pauses rather than resets.
				if ( gValueHolder.open_shopping == true ) {		//0:close 1:open
					windowOpened = true;
				} else if( gValueHolder.open_menu_pause == true ) {		//0:close 1:open
					windowOpened = true;
				} else if( gValueHolder.open_catalog == true ) {		//0:close 1:open
					windowOpened = true;
				} else if( gValueHolder.open_details == true ) {		//0:close 1:open
					windowOpened = true;
				} else if( gValueHolder.open_cutIn_money == true ) {	//0:close 1:open
					windowOpened = true;
				} else if( gValueHolder.open_cutIn_noad == true ) {	//0:close 1:open
					windowOpened = true;
				} else if( gValueHolder.open_cutIn_addcoins == true ) {	//0:close 1:open
					windowOpened = true;
				} else if( 0 < gValueHolder.open_cutIn_bonus ) {	//0:close 1:bonus 2:prize
					windowOpened = true;
				} else if( gValueHolder.open_cutIn_reward == true ) {	//0:close 1:open
					windowOpened = true;
				} else if( 0 < gValueHolder.open_cutIn_camera ) {		//0:none 1:move 2:zoom
					windowOpened = true;
				} else if( 0 < gValueHolder.open_howTo ) {			//0:none 1:howTo
					windowOpened = true;
				} else if( gValueHolder.open_cutIn_network == true ) {	//0:close 1:open
					windowOpened = true;
				}
				
				if ( !windowOpened ) {
					//一定周期でBonusをチェックする
					pBonusCheckTimer -= Time.fixedDeltaTime;
					if ( pBonusCheckTimer <= 0.0f ) {
						pBonusCheckTimer = 1.0f;
						
						CheckBonus();
					}
				}
				break;
			case 11:
				if (2.0f < pTimer) {
					SetGameState(20);
				}
				break;
			case 20:
				break;
			case 30:
				break;
			case 40:
				break;
			case 50:
				break;
			case 60:
				// State 60 ends on this 12-second timer; this method makes no transition out of
				// 70, 80 or 90.
				if (12.0f <= pTimer) {
					SetGameState(70);
				}
				break;
			case 70:
				break;
			case 80:
				break;
			case 90:
				break;
		case 200:
		
			//切り替え演出中
			float speed = 30.0f;
				
			// The camera pivot slides 30 units per second, so 30 to -30 takes 2 seconds. On
			// arrival gameType flips and SetUpGame snaps the layout and calls Reset or Reload,
			// which leave state 200.
			if (gValueHolder.gameType == 0) {
				//印からハの字な展開へ
				Vector3 pos;
				pos = camera_root_h.transform.position;
				pos.x -= speed * Time.fixedDeltaTime;
				camera_root_h.transform.position = pos;
				
				if (camera_root_h.transform.position.x <= -30.0f ) {
					gValueHolder.gameType = 1;							//切り替え先のタイプへ変更
					SetUpGame();
				}
			} else {
				//ハの字から印展開へ
				Vector3 pos;
				pos = camera_root_h.transform.position;
				pos.x += speed * Time.fixedDeltaTime;
				camera_root_h.transform.position = pos;
				
				if ( 30.0f <= camera_root_h.transform.position.x ) {
					gValueHolder.gameType = 0;							//切り替え先のタイプへ変更
					SetUpGame();
				}
			}
		
			break;
	
			default:
			break;
		}

		switch (gameState) {
			case 60:
			case 70:
			case 80:
			case 90:
				//一定周期で衝突検査
				pCollisionCheckTimer += Time.fixedDeltaTime;
				// In states 60 to 90 the prize colliders are checked once per second; entering 60
				// zeroes the timer.
				if ( 1.0f <= pCollisionCheckTimer ) {
					pCollisionCheckTimer = 0;
					
					gPrizeManager.CheckColliders(true);
				}
				break;
		}
	}
	
	//gameState変更
	/*===============================================================
	 0:ゲーム開始前
	  :
	 1:プライズ展開待ち
	 2     〃
	 3     〃
	 4     〃
	 5     〃
	 6     〃
	  :
	 7:集落待ち（プレイごとの集落は禁止）
	 8:連続チェック停止
	 9:（ここに入ったらバグ）
	10:スペシャルステート・入力待ち
	11:ゲームスタート時後部開閉
	  :
	20:プライズNo.決め
	30:横移動、終わり待ち
	40:横移動、塔に押し付け待ち
	50:奥移動、終わり待ち
	60:」落下開始～集落確認待ち
	70:クレーンキャッチ
	80:クレーン上昇～プライズ落とし
	90:クレーン戻り（消去予約）
	100:クレーン開閉
	  :
	200:切り替え演出中
	  :
	================================================================*/
	public void SetGameState(int theState) {
		
		// Zeroing pTimer first makes every timed wait in FixedUpdate start from the moment of
		// entry. Values without a case, such as 9, only set the state.
		pTimer = 0;
		
		gameState = theState;
		
		switch (gameState) {
			case 0:
				gSoundMachine.StopJingle();
				gSoundMachine.PlayJingle(jgl_reset);
				
				conPaneState = 0;
				
				//ブリンカー操作
				CS_Blinker theBlinker;
				
				theBlinker = bt_start.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				
				theBlinker = bt_reset.GetComponent<CS_Blinker>();
				theBlinker.SetState(3);
				
				theBlinker = bt_H.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				
				theBlinker = bt_V.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				
				theBlinker = bt_FF.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				break;
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
				gPrizeManager.RestrainPrizes(gValueHolder.gameType);
				break;
			case 7:
				// State 7 doubles the time scale; entering 10 or 11 restores the configured value.
				Time.timeScale = gValueHolder.timeScale * 2.0f;
				break;
			case 8:
				gPrizeManager.ReleasePrizes(gValueHolder.gameType);
				gPrizeManager.RestrainPrizes(gValueHolder.gameType);
				break;
			case 10:
				Time.timeScale = gValueHolder.timeScale;
				print("ゲームマネージャがスタート入力待ちでタイムスケールを正規に戻します。値は" + Time.timeScale);
				
				gSoundMachine.StopBGM();
				gSoundMachine.PlaySE(jgl_idol);
				
				Crane.SetOperation("idol");
				
				//出口バリアオフ
				Component[] cols;
				
				// Entering state 10 disables both outlet barriers and the kyoutai_futa colliders
				// that Reset or Reload had enabled.
				cols = OutletBarrier.gameObject.GetComponentsInChildren<Collider>();
				foreach ( Collider col in cols ) {
					col.enabled = false;
				}
				
				cols = OutletBarrier2.gameObject.GetComponentsInChildren<Collider>();
				foreach ( Collider col in cols ) {
					col.enabled = false;
				}
				
				cols = kyoutai_futa.gameObject.GetComponentsInChildren<Collider>();
				foreach ( Collider col in cols ) {
					col.enabled = false;
				}
				
				conPaneState = 0;
				
				//ブリンカー操作
				theBlinker = bt_reset.GetComponent<CS_Blinker>();
				theBlinker.SetState(1);
				
				theBlinker = bt_start.GetComponent<CS_Blinker>();
				theBlinker.SetState(1);
				
				//カメラ操作のチュートリアルダイアログカウンタ
				int playcount;
				// Camera hint: nothing before the first play. Never dragged: the move hint opens
				// at 1 play in total and at every multiple of 10. Dragged but never zoomed: the
				// zoom hint opens at multiples of 10. Example: 20 plays with a drag but no zoom
				// sets 2.
				playcount = gValueHolder.playcount_0 + gValueHolder.playcount_1;
				
				if (playcount == 0) {
					//プレイゼロ回 何もしない
				} else if (!gValueHolder.ever_camera_move) {
					//カメラ移動したことがない
					if (playcount == 1) {
						gValueHolder.open_cutIn_camera = 1;
					} else if(playcount % 10 == 0) {
						gValueHolder.open_cutIn_camera = 1;
					}
				} else if (!gValueHolder.ever_camera_zoom) {
					//カメラズームしたことがない
					if (playcount % 10 == 0) {
						gValueHolder.open_cutIn_camera = 2;
					}
				}
				
				pBonusCheckTimer = 0.5f;
				
				gPrizeManager.SavePrizes(gValueHolder.gameType);
				break;
			case 11:
				Time.timeScale = gValueHolder.timeScale;
				print("ゲームマネージャがスタート直後にタイムスケールを正規に戻します。値は" + Time.timeScale);
				
				theBlinker = bt_start.GetComponent<CS_Blinker>();
				theBlinker.SetState(3);
				
				// Checks colliders with true once, before FixedUpdate moves on to 20 after 2
				// seconds.
				gPrizeManager.CheckColliders(true);
				
				break;
			case 20:
				gSoundMachine.PlayBGM(bgm_ready);
				
				// The pane view slides to its B target from here until state 0 or 10 sets it back.
				conPaneState = 1;
				
				Crane.SetOperation("ready");
				
				//ブリンカー操作
				theBlinker = bt_start.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				
				theBlinker = bt_reset.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				
				theBlinker = bt_H.GetComponent<CS_Blinker>();
				theBlinker.SetState(2);
				
				theBlinker = bt_V.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				
				theBlinker = bt_FF.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				break;
			case 30:
				gSoundMachine.PlayBGM(bgm_go);
				
				Crane.SetOperation("goX");
				
				//ブリンカー操作
				theBlinker = bt_H.GetComponent<CS_Blinker>();
				theBlinker.SetState(4);
				break;
			case 40:
				Crane.SetOperation("stopX");
				
				//ブリンカー操作
				theBlinker = bt_H.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				
				theBlinker = bt_V.GetComponent<CS_Blinker>();
				theBlinker.SetState(2);
				break;
			case 50:
				Crane.SetOperation("goZ");
				
				//ブリンカー操作
				theBlinker = bt_V.GetComponent<CS_Blinker>();
				theBlinker.SetState(4);
				break;
			case 60:
				gSoundMachine.PlayBGM(bgm_catch);
				
				Crane.SetOperation("down");
				
				//ブリンカー操作
				theBlinker = bt_V.GetComponent<CS_Blinker>();
				theBlinker.SetState(0);
				
				
				// The first collision check in state 60 comes a full second after entry.
				pCollisionCheckTimer = 0.0f;
				break;
			case 70:
				Crane.SetOperation("catch");
				break;
			case 80:
				Crane.SetOperation("up");
				
				//ブリンカー操作
				theBlinker = bt_FF.GetComponent<CS_Blinker>();
				theBlinker.SetState(1);
				break;
			case 90:
				Crane.SetOperation("return");
				break;
			case 100:
				Crane.SetOperation("open");
				break;
			case 200:
				gPrizeManager.SavePrizes(gValueHolder.gameType);
				
				gSoundMachine.StopBGM();
				gSoundMachine.PlayJingle(jgl_reset);
				break;
		}
	}
	
	/// <summary>
	/// Rebuilds the scene for the current gameType and restarts play. The layouts mirror across x
	/// 0: type 0 puts the camera pivot at 30, goal and OutletBarrier at 47.5 and the crane dummy at
	/// -max_x; type 1 uses the negatives.
	/// </summary>
	public void SetUpGame() {
		
		//周りの目に見えない壁を調整
		GameObject	ZoneL;
		GameObject	ZoneR;
		// Type 0 enables the colliders under kyoutai_R and disables those under kyoutai_L; type 1
		// the reverse.
		if( gValueHolder.gameType == 0 ) {
			ZoneL = kyoutai_R;
			ZoneR = kyoutai_L;
		} else {
			ZoneL = kyoutai_L;
			ZoneR = kyoutai_R;
		}
		
		Component[] cols;
		
		cols = ZoneL.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = true;
		}
		
		cols = ZoneR.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = false;
		}
		
		//その他配置
		Vector3 pos;
		
		if( gValueHolder.gameType == 0 ) {
			//アクリル展開
			pos = camera_root_h.transform.position;
			pos.x = 30.0f;
			camera_root_h.transform.position = pos;
			
			//引っかかる出口
			pos = goal.transform.position;
			pos.x = 47.5f;
			goal.transform.position = pos;
			
			//引っかかる出口に摘出中のバリア
			pos = OutletBarrier.transform.position;
			pos.x = 47.5f;
			OutletBarrier.transform.position = pos;
			
			//クレーン
			pos = Crane_dummy.transform.position;
			pos.x = Crane.max_x * -1;
			pos.z = Crane.min_z;
			Crane_dummy.transform.position = pos;
		} else {
			//アクリル展開
			pos = camera_root_h.transform.position;
			pos.x = -30.0f;
			camera_root_h.transform.position = pos;
			
			//引っかかる出口
			pos = goal.transform.position;
			pos.x = -47.5f;
			goal.transform.position = pos;
			
			//引っかかる出口に摘出中のバリア
			pos = OutletBarrier.transform.position;
			pos.x = -47.5f;
			OutletBarrier.transform.position = pos;
			
			//クレーン
			pos = Crane_dummy.transform.position;
			pos.x = Crane.max_x;
			pos.z = Crane.min_z;
			Crane_dummy.transform.position = pos;
		}
		
		// SetGameType must come before Reset or Reload, because it assigns the bt_* objects that
		// SetGameState reads for the blinkers.
		SetEJ();
		SetGameType();
		
		// A box counts as empty only when its prize list is empty and it was never played; then
		// Reset builds a new layout from state 0, otherwise Reload restores the stored one from
		// state 7.
		bool	isBoxEmpty = false;
		if ( gValueHolder.gameType == 0 ) {
			if ( gPrizeManager.prizeArray_0.Count <= 0 && gValueHolder.playcount_0 == 0 ) {
				isBoxEmpty = true;
			}
		} else {
			if ( gPrizeManager.prizeArray_1.Count <= 0 && gValueHolder.playcount_1 == 0 ) {
				isBoxEmpty = true;
			}
		}
		
		//昨日時点での状態が空だったなら別扱いする
		if ( isBoxEmpty ) {
			//強い意志を示しているので今日初プレイ時の生成起動
			Reset();
		} else {
			//そうでないなら長引いて今のデータが読まれていた可能性が高いので強く起動
			Reload();
		}
		
	}
	
	/// <summary>
	/// Same sequence as Reset, except OutletBarrier2 is the barrier re-enabled, the prize manager
	/// reloads rather than rebuilds, and play resumes at state 7, skipping the waits of states 0 to
	/// 6.
	/// </summary>
	public void Reload() {
		Component[] cols;
		
		cols = OutletBarrier.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = false;
		}
		
		cols = OutletBarrier2.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = false;
		}
		
		//それぞれの役割
		Crane.Reset();
		
		cols = OutletBarrier2.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = true;
		}
		
		cols = kyoutai_futa.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = true;
		}
		
		gPrizeManager.Reload();
		
		SetGameState(7);
	}
	
	/// <summary>
	/// Called from the reset button, from SetUpGame and after bonus codes 2 to 4 close. Both
	/// barriers are off while Crane.Reset runs, then OutletBarrier and the kyoutai_futa colliders
	/// come back on.
	/// </summary>
	public void Reset() {
		Component[] cols;
		
		cols = OutletBarrier.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = false;
		}
		
		cols = OutletBarrier2.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = false;
		}

		//それぞれの役割
		Crane.Reset();
		
		cols = OutletBarrier.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = true;
		}
		
		cols = kyoutai_futa.gameObject.GetComponentsInChildren<Collider>();
		foreach ( Collider col in cols ) {
			col.enabled = true;
		}
		
		gPrizeManager.Reset();
		
		SetGameState(0);
	}
	
	/// <summary>
	/// When a prize reaches the goal, updates its catalog record with ownership count, size records
	/// and crowns, saves, and shows the details view. Calls with a nonzero type return at once.
	/// </summary>
	public void PrizeGoaled(int theType, int thePrizeIndex, int theSize) {
		print("ゲームマネージャ：タイプは" + theType + "  インデックスは" + thePrizeIndex + " サイズは" + theSize);
		
		if (theType != 0) return;
		
		//カタログに記入され
		//プレイ数クリアされ
		//セーブもされる
		
		int i, size;
		float c;
		
		Prize theData;
		theData = gValueHolder.prizeTable[thePrizeIndex];
		
		// mode tells ShowDetails what was new: 10 nothing, 11 first catch, 12 new largest, 13 new
		// smallest. A first catch keeps 11 even if sizes also set records, and a new largest beats
		// a new smallest.
		int mode = 10;
		int crownWon = 0;
		
		//*カタログに記入
		i = theData.own;
		//初取得のとき
		if (i == 0) {
			mode = 11;
			gValueHolder.ownKindNum += 1;
			if (theData.style == 1) {
				gValueHolder.vinylNum += 1;
			}
		}
		i += 1;
		theData.own = i;
		
		//記憶する最大サイズ
		i = theData.size_max;
		if (i < theSize) {
			theData.size_max = theSize;
			if (mode == 10) {mode = 12;}
		}
		
		//記憶する最小サイズ
		i = theData.size_min;
		if( theSize < i ) {
			theData.size_min = theSize;
			if (mode == 10) {mode = 13;}
		}
		
		size = theData.size;
		// Crowns compare theSize with the catalog size times a factor. Example with size 100,
		// big_gold 1.2 and big_silver 1.1: a catch of 125 sets crown_max 2, a catch of 112 raises
		// crown_max to 1 without lowering an earlier 2.
		c = size * gValueHolder.big_gold;
		if ( c <= theSize ) {
			theData.crown_max = 2;
			crownWon = 2;
		} else {
			c = size * gValueHolder.big_silver;
			if( c <= theSize ) {
				i = theData.crown_max;
				if ( i <= 1 ) theData.crown_max = 1;
				crownWon = 1;
			}
		}
		
		size = theData.size;
		c = size * gValueHolder.small_gold;
		// The small awards work the same way, with theSize at or below the threshold. A small
		// silver does not lower crownWon from a big gold set above.
		if ( theSize <= c ) {
			theData.crown_min = 2;
			crownWon = 2;
		} else {
			c = size * gValueHolder.small_silver;
			if( theSize <= c ) {
				i = theData.crown_min;
				if ( i <= 1 ) theData.crown_min = 1;
				if ( crownWon <= 1 ) crownWon = 1;
			}
		}
		
		gValueHolder.latestPrizeID = thePrizeIndex;
		
		// The edited record is written back to the table before the table is saved.
		gValueHolder.prizeTable[thePrizeIndex] = theData;
		gValueHolder.SetPlayerPrefs("prizeTable");
		
		
		//prize保存
		gPrizeManager.SavePrizes(gValueHolder.gameType);
		
		PlayerPrefs.Save();
		
		//ノープライズプレイ回数の再起動
		gValueHolder.playcount_noprize = 0;
		gValueHolder.SetPlayerPrefs("playcount_noprize");
		
		if (gValueHolder.ohisashiburi) {
			gValueHolder.ohisashiburi = false;
		}
		
		gOnScreenCatalog.ShowDetails(thePrizeIndex, mode, theSize, crownWon);
	}

	/// <summary>
	/// Sets open_cutIn_bonus to 1 for the daily coin bonus, 2 for the daily prize bonus, 3 for
	/// both, or 4 when the current box was played and emptied; a nonzero code blocks input until
	/// ClosingBonusWindow clears it.
	/// </summary>
	public void CheckBonus() {
		
		//次回起動チェック対象
		int today;
		
		// Day key is the two-digit year times 1000 plus the day of the year; 1000 exceeds any day
		// count, so a later year's day 1 ranks above an earlier year's day 366.
		today = System.DateTime.Now.Year;
		today %= 100;
		today *= 1000;
		today += System.DateTime.Now.DayOfYear;
		
		// A stored 0 means no record: the first check only stores today. Afterwards the coin bonus
		// comes with the first check of a later day, and only while coins are below
		// bonus_daily_max; several missed days still give one bonus.
		if ( gValueHolder.lastDay_bonusCoin == 0 ) {
			//最初のデイリー(スルー)
			gValueHolder.lastDay_bonusCoin = today;
			gValueHolder.SetPlayerPrefs("lastDay_bonusCoin");
			
		}else if( gValueHolder.lastDay_bonusCoin < today && gValueHolder.coins < gValueHolder.bonus_daily_max) {
			
			//デイリー到来
			gValueHolder.lastDay_bonusCoin = today;
			gValueHolder.SetPlayerPrefs("lastDay_bonusCoin");
			
			gValueHolder.open_cutIn_bonus = 1;
		}
		
		// The prize bonus exists only in gameType 1 and follows the same first-record rule;
		// arriving with the coin bonus in one check turns code 1 into 3.
		if ( gValueHolder.gameType == 1 ) {
			if ( gValueHolder.lastDay_bonusPrize == 0 ) {
				//最初のぷらいずこいん(スルー)
				gValueHolder.lastDay_bonusPrize = today;
				gValueHolder.SetPlayerPrefs("lastDay_bonusPrize");
				
			}else if( gValueHolder.lastDay_bonusPrize < today) {
				
				//ぷらいずこいん新規到来
				gValueHolder.lastDay_bonusPrize = today;
				gValueHolder.SetPlayerPrefs("lastDay_bonusPrize");
				
				//同時発動ではボーナス種類3になる
				if ( gValueHolder.open_cutIn_bonus == 1 ) {
					gValueHolder.open_cutIn_bonus = 3;
				} else {
					gValueHolder.open_cutIn_bonus = 2;
				}
			}
		}
		
		// Code 4 is tried only when this check set nothing else: the box has at least one play and
		// no prizes left.
		if ( gValueHolder.open_cutIn_bonus == 0 ) {
			//プレイ回数が１回以上＆campaign箱が空になったら
			if ( gValueHolder.gameType == 0 ) {
				if ( 0 < gValueHolder.playcount_0 && gPrizeManager.prizeArray_0.Count == 0) {
					gValueHolder.open_cutIn_bonus = 4;
				}
			} else {
				if ( 0 < gValueHolder.playcount_1 && gPrizeManager.prizeArray_1.Count == 0) {
					gValueHolder.open_cutIn_bonus = 4;
				}
			}
		}
	}
	
	/// <summary>
	/// Grants the reward for the open bonus code, restores the normal time scale and clears the
	/// code so Update accepts input again; codes 2, 3 and 4 end with Reset.
	/// </summary>
	public void ClosingBonusWindow() {
		gSoundMachine.PlaySE(If_close);
		
		Time.timeScale = gValueHolder.timeScale;
		
		switch (gValueHolder.open_cutIn_bonus) {
			case 1: //ログボ受け取り画面から受け取りを押す
				int loose;
				
				// Tops coins up toward bonus_daily_max, adding at most bonus_daily. Example: max
				// 30, coins 25, bonus_daily 10 gives 5; with 35 coins the result is negative and
				// nothing is added.
				loose = gValueHolder.bonus_daily_max - gValueHolder.coins;
				if ( gValueHolder.bonus_daily <= loose) loose = gValueHolder.bonus_daily;
				if ( 0 < loose ) gValueHolder.AddCoins(loose);
				gSoundMachine.PlaySE(If_purchase);
				break;
			case 2: //プライズ受け取り画面が閉じる
				Reset();
				break;
			case 3: //どっちもあった
				
				loose = gValueHolder.bonus_daily_max - gValueHolder.coins;
				if ( gValueHolder.bonus_daily <= loose) loose = gValueHolder.bonus_daily;
				if ( 0 < loose ) gValueHolder.AddCoins(loose);
				gSoundMachine.PlaySE(If_purchase);
				
				Reset();
				break;
			case 4:
				if (gValueHolder.gameType == 0) {
					gValueHolder.AddCoins(gValueHolder.bonus_gotall_0);
				} else {
					gValueHolder.AddCoins(gValueHolder.bonus_gotall_1);
				}
				gSoundMachine.PlaySE(If_purchase);
				Reset();
				break;
			default:
				break;
		}
		gValueHolder.open_cutIn_bonus = 0;
	}
	
	//要素の言語設定
	public void SetEJ() {
		
		//削除して重複させないようにしておく
		StripTexture(bt_start_0);
		StripTexture(bt_reset_0);
		StripTexture(bt_start_1);
		StripTexture(bt_reset_1);
		
		
		
		
		// The previous texture is unloaded only after the four materials stop pointing at it.
		// Language 0 loads the _e asset and any other value the _j one.
		if ( tex_btns_A != null) {
			Resources.UnloadAsset(tex_btns_A);
			tex_btns_A = null;
		}
		if (gValueHolder.language == 0) {
			tex_btns_A = (Texture)Resources.Load("Texture/btns_A_e");
		} else {
			tex_btns_A = (Texture)Resources.Load("Texture/btns_A_j");
		}
		
		
		
		
		SetTexture(bt_start_0, tex_btns_A);
		SetTexture(bt_reset_0, tex_btns_A);
		SetTexture(bt_start_1, tex_btns_A);
		SetTexture(bt_reset_1, tex_btns_A);

		SetGameTypeEJ();
	}
	
	/// <summary>
	/// Clears mainTexture on every material of the renderer, so SetEJ can unload the texture
	/// afterward.
	/// </summary>
	private void StripTexture(GameObject theObject) {
		for (int i = 0; i < theObject.GetComponent<Renderer>().materials.Length; i++) {
			Material theMaterial = theObject.GetComponent<Renderer>().materials[i];
			theMaterial.mainTexture = null;
		}
	}
	
	private void SetTexture( GameObject theObject, Texture theTexture) {
		for (int i = 0; i < theObject.GetComponent<Renderer>().materials.Length; i++) {
			Material theMaterial = theObject.GetComponent<Renderer>().materials[i];
			theMaterial.mainTexture = theTexture;
		}
	}
	
	/// <summary>
	/// Unloads the three BGM clips and loads the set for the current gameType, turns off the
	/// outgoing buttons' blinkers, points bt_start and the others at the _0 or _1 objects, and
	/// zeroes their press states so a held press does not carry over.
	/// </summary>
	private void SetGameType() {
		
		Resources.UnloadAsset(bgm_ready);
		Resources.UnloadAsset(bgm_go);
		Resources.UnloadAsset(bgm_catch);
		
		if ( gValueHolder.gameType == 0) {
			bgm_ready = (AudioClip)Resources.Load("snd/BGM/ready_0");
			bgm_go = (AudioClip)Resources.Load("snd/BGM/go_0");
			bgm_catch = (AudioClip)Resources.Load("snd/BGM/catch_0");
		} else {
			bgm_ready = (AudioClip)Resources.Load("snd/BGM/ready_1");
			bgm_go = (AudioClip)Resources.Load("snd/BGM/go_1");
			bgm_catch = (AudioClip)Resources.Load("snd/BGM/catch_1");
		}

		//ブリンカー途中プレイで流れた消灯を回復
		if ( bt_start != null ) {
			CS_Blinker theBlinker;
			
			// bt_start is still null on the first call, so this block runs only when an earlier
			// button set exists.
			theBlinker = bt_start.GetComponent<CS_Blinker>();
			theBlinker.SetState(0);
			
			theBlinker = bt_reset.GetComponent<CS_Blinker>();
			theBlinker.SetState(0);
			
			theBlinker = bt_H.GetComponent<CS_Blinker>();
			theBlinker.SetState(0);
			
			theBlinker = bt_V.GetComponent<CS_Blinker>();
			theBlinker.SetState(0);
			
			theBlinker = bt_FF.GetComponent<CS_Blinker>();
			theBlinker.SetState(0);
			
		}
		
		//使うキーとか設定
		if ( gValueHolder.gameType == 0) {
			bt_start = bt_start_0;
			bt_reset = bt_reset_0;
			bt_H = bt_H_0;
			bt_V = bt_V_0;
			bt_FF = bt_FF_0;
			
		} else {
			bt_start = bt_start_1;
			bt_reset = bt_reset_1;
			bt_H = bt_H_1;
			bt_V = bt_V_1;
			bt_FF = bt_FF_1;
		}
		
		//オペレーション状態を初期化
		bt_start_state = 0;
		bt_reset_state = 0;
		bt_H_state = 0;
		bt_V_state = 0;
		bt_FF_state = 0;
		
		SetGameTypeEJ();
		
	}
	
	/// <summary>
	/// Language 0 uses the e folder and any other value the j folder; gameType 0 loads bt_switch1
	/// and gameType 1 loads bt_switch0.
	/// </summary>
	private void SetGameTypeEJ() {
		
		Resources.UnloadAsset(bt_switch);
		
		if ( gValueHolder.language == 0) {
			if ( gValueHolder.gameType == 0) {
				bt_switch = (Texture)Resources.Load("GUI/cpane/e/bt_switch1");
			} else if (gValueHolder.gameType == 1) {
				bt_switch = (Texture)Resources.Load("GUI/cpane/e/bt_switch0");
			}
		} else {
			if ( gValueHolder.gameType == 0) {
				bt_switch = (Texture)Resources.Load("GUI/cpane/j/bt_switch1");
			} else if (gValueHolder.gameType == 1) {
				bt_switch = (Texture)Resources.Load("GUI/cpane/j/bt_switch0");
			}
		}
	}
	
	/// <summary>
	/// Unloads the textures and clips loaded through Resources and drops references to scene
	/// objects and clips.
	/// </summary>
	void OnDestroy() {
		Resources.UnloadAsset(bt_switch);
		
		Resources.UnloadAsset(tex_btns_A);
		
		Resources.UnloadAsset(bgm_ready);
		Resources.UnloadAsset(bgm_go);
		Resources.UnloadAsset(bgm_catch);
		
		bt_switch = null;
		tex_btns_A = null;
		
		bgm_ready = null;
		bgm_go    = null;
		bgm_catch = null;
		
		DebugMessage = null;
		camera_root_h = null;
		gCamera = null;
		gSubCamera = null;
		kyoutai_L = null;
		kyoutai_R = null;
		kyoutai_futa = null;
		goal = null;
		OutletBarrier = null;
		OutletBarrier2 = null;
		Crane_dummy = null;
		bt_start_0 = null;
		bt_reset_0 = null;
		bt_H_0 = null;
		bt_V_0 = null;
		bt_FF_0 = null;
		bt_start_1 = null;
		bt_reset_1 = null;
		bt_H_1 = null;
		bt_start_0 = null;
		bt_FF_1 = null;
		If_error = null;
		If_close = null;
		If_purchase = null;
		If_start = null;
		jgl_reset = null;
		jgl_idol = null;
		
		
		
	}
	
}
