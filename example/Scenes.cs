using UnityEngine;

// The scene builders: what each scene file holds, with the inspector references set.
public static class Scenes
{
	// The control pane's layer (OnlyConpaneMask) and where its buttons sit: the sub camera looks down on
	// them from above and slides in x between the idle and the play positions CS_GameManager gives it
	// (11 and 24 for game type 0, -20 and -8 for type 1).
	public const int ConpaneLayer = 8;
	const float PaneZ = -80f;

	public static void Register()
	{
		Host.RegisterScene("SceneLoad", SceneLoad);
		Host.RegisterScene("SceneTitle", SceneTitle);
		Host.RegisterScene("ScenePlay", ScenePlay);
	}

	static GameObject MainCamera(GameObject parent, Vector3 pos)
	{
		GameObject cam = Make.Obj("Main Camera", parent, pos, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		return cam;
	}

	static void SceneLoad()
	{
		CS_LoadManager lm = Make.Obj("LoadManager").AddComponent<CS_LoadManager>();
		lm.Pf_ValueHolder = Prefabs.ValueHolder;
		lm.Pf_Canvas = Prefabs.Canvas;
		MainCamera(null, new Vector3(0f, 1f, -10f));

		// The objects that live for the whole run are in this scene file; at a later load of it they
		// already exist (each keeps itself with DontDestroyOnLoad) and are not made again.
		if (GameObject.FindWithTag("SoundMachine") != null) return;

		Make.Obj("SoundMachine", null, "SoundMachine").AddComponent<CS_SoundMachine>().Pf_AudioSource_box = Prefabs.AudioSourceBox;

		GameObject pf = Make.Obj("Platformer", null, "Platformer");
		pf.AddComponent<CS_Platformer>();
		AdMobManager ads = pf.AddComponent<AdMobManager>();
		ads.adUnitId_banner = "adUnitId_banner";
		ads.adUnitId_interstitial = "adUnitId_interstitial";
		ads.adUnitId_reward = "adUnitId_reward";
		pf.AddComponent<IABManager_ume>();

		Make.Obj("PrizeManager", null, "PrizeManager").AddComponent<CS_PrizeManager>().Pf_Hatena = Prefabs.Hatena;

		// The catalog's stage stands far above the machine; its camera looks at the display prizes.
		GameObject cat = Make.Obj("OnScreenCatalog", null, new Vector3(0f, 1000f, 0f), "OnScreenCatalog");
		Make.Fill(cat.AddComponent<CS_OnScreenCatalog>());
		GameObject gt = Make.Obj("pGUITexture", cat);
		gt.AddComponent<GUITexture>();
		gt.AddComponent<CS_GUITexture>();
		Camera pc = Make.Obj("pCamera", cat, new Vector3(0f, 0f, -100f)).AddComponent<Camera>();
		pc.orthographic = true;
		Make.Obj("pLight", cat, new Vector3(0f, 50f, -50f)).AddComponent<Light>();
		Animation anim = Make.Obj("pAnimeObject", cat).AddComponent<Animation>();
		anim.AddClip("Ac_catalog00", 4f);
		anim.AddClip("Ac_catalog01", 3f);
		anim.AddClip("Ac_catalog02", 5f);
	}

	static void SceneTitle()
	{
		MainCamera(null, new Vector3(0f, 1f, -10f));
	}

	static void ScenePlay()
	{
		GameObject gmObj = Make.Obj("GameManager");
		CS_GameManager gm = Make.Fill(gmObj.AddComponent<CS_GameManager>());
		gm.OnlyConpaneMask = 1 << ConpaneLayer;
		gm.DebugMessage = Make.Obj("DebugMessage").AddComponent<GUIText>();

		// The crane: body, neck, pegs and the two arms on hinges; the shaft follows the neck.
		GameObject crane = Make.Obj("Crane_root", null, new Vector3(51f, 50f, -21f));
		crane.AddComponent<Rigidbody>();
		CS_Crane cr = crane.AddComponent<CS_Crane>();
		cr.neck = Make.Obj("neck", crane, new Vector3(0f, -4f, 0f));
		cr.neck.AddComponent<Rigidbody>();
		cr.pegs = Make.Obj("pegs", crane, new Vector3(0f, -4f, 0f));
		Rigidbody pegsBody = cr.pegs.AddComponent<Rigidbody>();
		cr.arm_L = Make.Obj("arm_L", crane, new Vector3(-3f, -8f, 0f));
		cr.arm_R = Make.Obj("arm_R", crane, new Vector3(3f, -8f, 0f));
		foreach (GameObject arm in new[] { cr.arm_L, cr.arm_R }) {
			arm.AddComponent<Rigidbody>();
			HingeJoint h = arm.AddComponent<HingeJoint>();
			h.connectedBody = pegsBody;
			h.useSpring = true;
		}
		cr.shaft = Make.Obj("shaft", crane, new Vector3(0f, -4f, 0f));
		Make.Rend(cr.shaft, "mtr_shaft");

		// The main camera orbits on two roots; the sub camera shows the control pane strip.
		gm.camera_root_h = Make.Obj("camera_root_h", null, new Vector3(30f, 20f, 0f));
		gm.camera_root_v = Make.Obj("camera_root_v", gm.camera_root_h);
		gm.gCamera = MainCamera(gm.camera_root_v, new Vector3(0f, 0f, -135f));
		gm.gSubCamera = Make.Obj("SubCamera", null, new Vector3(11f, 10f, PaneZ));
		gm.gSubCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		gm.gSubCamera.AddComponent<Camera>().fieldOfView = 30f;

		// The two boxes' invisible walls and the lid: collider children the manager switches.
		gm.kyoutai_L = Walls("kyoutai_L", -30f);
		gm.kyoutai_R = Walls("kyoutai_R", 30f);
		gm.kyoutai_futa = Make.Obj("kyoutai_futa");
		Make.Box(Make.Obj("lid", gm.kyoutai_futa, new Vector3(0f, 110f, 0f)), new Vector3(120f, 2f, 60f));

		// The outlet: the goal trigger under the deposit hole, barriers above it.
		gm.goal = Make.Obj("goal", null, new Vector3(47.5f, -20f, -17f));
		Make.Box(gm.goal, new Vector3(16f, 4f, 16f), true);
		gm.goal.AddComponent<CS_Goal>();
		gm.OutletBarrier = Make.Obj("OutletBarrier", null, new Vector3(47.5f, 3f, -17f));
		Make.Box(Make.Obj("barrier", gm.OutletBarrier), new Vector3(16f, 2f, 16f));
		gm.OutletBarrier2 = Make.Obj("OutletBarrier2", null, new Vector3(0f, 6f, -17f));
		Make.Box(Make.Obj("barrier_0", gm.OutletBarrier2, new Vector3(47.5f, 0f, 0f)), new Vector3(16f, 2f, 16f));
		Make.Box(Make.Obj("barrier_1", gm.OutletBarrier2, new Vector3(-47.5f, 0f, 0f)), new Vector3(16f, 2f, 16f));
		gm.Crane_dummy = Make.Obj("Crane_dummy", null, new Vector3(-51f, 50f, -21f));
		Make.Rend(gm.Crane_dummy, "mtr_crane");

		gm.bt_start_0 = PaneButton("bt_start_0", 8f);
		gm.bt_reset_0 = PaneButton("bt_reset_0", 14f);
		gm.bt_H_0 = PaneButton("bt_H_0", 20f);
		gm.bt_V_0 = PaneButton("bt_V_0", 24f);
		gm.bt_FF_0 = PaneButton("bt_FF_0", 28f);
		gm.bt_start_1 = PaneButton("bt_start_1", -23f);
		gm.bt_reset_1 = PaneButton("bt_reset_1", -17f);
		gm.bt_H_1 = PaneButton("bt_H_1", -12f);
		gm.bt_V_1 = PaneButton("bt_V_1", -8f);
		gm.bt_FF_1 = PaneButton("bt_FF_1", -4f);
	}

	static GameObject Walls(string name, float x)
	{
		GameObject k = Make.Obj(name, null, new Vector3(x, 0f, 0f));
		Make.Box(Make.Obj("wall_back", k, new Vector3(0f, 50f, 31f)), new Vector3(60f, 100f, 2f));
		Make.Box(Make.Obj("wall_side", k, new Vector3(x > 0 ? 31f : -31f, 50f, 0f)), new Vector3(2f, 100f, 60f));
		return k;
	}

	static GameObject PaneButton(string name, float x)
	{
		GameObject b = Make.Obj(name, null, new Vector3(x, 0f, PaneZ), null, ConpaneLayer);
		Make.Rend(b, "mtr_button");
		b.AddComponent<CS_Blinker>();
		Make.Box(b, new Vector3(3f, 1f, 3f));
		return b;
	}
}
