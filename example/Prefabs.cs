/*
 * Builds the template objects that scenes and scripts instantiate and keeps them in static fields,
 * which the scene builders hand to scripts. The three GUI templates are made before the canvas
 * because its CS_Canvas references them. The three prize kinds go into Host's registry under
 * Pf/Prize/prize_00 to prize_02. UI elements are placed through Make's path helpers, which reuse
 * any node already at a path, so an image and a button given one path share an object.
 * Host.BuildingPrefabs stays on for the whole build.
 */
using UnityEngine;

// The prefabs (assets) the scripts instantiate, built as their inspector would hold them: the names,
// tags, child paths and components the scripts look up, and a HostButton per button value they handle.
public static class Prefabs
{
	/// <summary>
	/// Each Build call replaces these with new objects.
	/// </summary>
	public static GameObject ValueHolder, Canvas, GuiMenu, GuiTitle, GuiDisplay, AudioSourceBox, Hatena;

	public static void Build()
	{
		// Cleared in finally, so an exception part way through still turns the flag off.
		Host.BuildingPrefabs = true;
		try {
			ValueHolder = Make.Obj("Pf_ValueHolder", null, "ValueHolder");
			ValueHolder.AddComponent<CS_ValueHolder>();

			AudioSourceBox = Make.Obj("Pf_AudioSource_box");
			AudioSourceBox.AddComponent<AudioSource>();

			// Built before Canvas, since its CS_Canvas fields point at them.
			GuiMenu = Menu();
			GuiTitle = Title();
			GuiDisplay = Display();

			Canvas = Make.Obj("Pf_Canvas", null, "Canvas");
			Canvas.AddComponent<Canvas>();
			CS_Canvas cv = Canvas.AddComponent<CS_Canvas>();
			cv.Pf_GUI_Menu = GuiMenu;
			cv.Pf_GUI_Title = GuiTitle;
			cv.Pf_GUI_Display = GuiDisplay;

			// A prize with a single mesh and no boneRoot or collider objects, unlike the
			// registered kinds.
			Hatena = Make.Obj("Pf_Hatena");
			Hatena.AddComponent<Rigidbody>();
			CS_Prize hp = Hatena.AddComponent<CS_Prize>();
			Hatena.AddComponent<AutoDestroyMaterials>();
			hp.mesh_0 = Make.Obj("mesh_0", Hatena);
			Make.Rend(hp.mesh_0, "mtr_hatena");
			hp.mesh_0.AddComponent<CS_ChangeTexture>();

			// k runs 0 to 2, giving Pf/Prize/prize_00 to prize_02, which match each root's own
			// name.
			for (int k = 0; k < 3; k++) {
				Host.RegisterPrefab("Pf/Prize/prize_0" + k, Prize(k));
			}
		} finally {
			Host.BuildingPrefabs = false;
		}
	}

	// A prize of a kind: a body (Rigidbody, CS_Prize) whose boneRoot (FixedJoint to the body) holds the
	// collider boxes; mesh children with CS_ChangeTexture. Kind 1 has a limb on a CharacterJoint, kind 2
	// (vinyl) one on a HingeJoint, so every joint kind the prize code re-links is there.
	static GameObject Prize(int kind)
	{
		GameObject root = Make.Obj("prize_0" + kind);
		Rigidbody body = root.AddComponent<Rigidbody>();
		CS_Prize p = root.AddComponent<CS_Prize>();
		root.AddComponent<AutoDestroyMaterials>();          // materials go with the prize
		root.AddComponent<CS_CenterOfMass>().center = new Vector3(0f, -1f, 0f);   // on the body

		// The limb, when present, joins the bone rather than the body, so every part links to the
		// body through boneRoot's FixedJoint.
		p.boneRoot = Make.Obj("boneRoot", root);
		Rigidbody bone = p.boneRoot.AddComponent<Rigidbody>();
		p.boneRoot.AddComponent<FixedJoint>().connectedBody = body;
		p.colliderObj_0 = Make.Obj("collider_0", p.boneRoot);
		Make.Box(p.colliderObj_0, new Vector3(6f, 6f, 6f));

		p.mesh_0 = Make.Obj("mesh_0", root);
		Make.Rend(p.mesh_0, "mtr_prize_0" + kind);
		p.mesh_0.AddComponent<CS_ChangeTexture>();

		// Kind 0 gets no limb, so its colliderObj_1 and mesh_1 stay unset.
		if (kind != 0) {
			GameObject limb = Make.Obj("limb", root, new Vector3(0f, 4f, 0f));
			limb.AddComponent<Rigidbody>();
			if (kind == 1) limb.AddComponent<CharacterJoint>().connectedBody = bone;
			else limb.AddComponent<HingeJoint>().connectedBody = bone;
			p.colliderObj_1 = Make.Obj("collider_1", limb);
			Make.Box(p.colliderObj_1, new Vector3(3f, 3f, 3f));
			p.mesh_1 = Make.Obj("mesh_1", limb);
			Make.Rend(p.mesh_1, "mtr_prize_0" + kind);
			p.mesh_1.AddComponent<CS_ChangeTexture>();
		}
		return root;
	}

	// CS_GUI_Menu: coin digits, control panel, pause menu with sliders, shop, notices.
	static GameObject Menu()
	{
		GameObject m = Make.Obj("Pf_GUI_Menu", null, "Menu");
		CS_GUI_Menu s = Make.Fill(m.AddComponent<CS_GUI_Menu>());

		// Eight digit images, keta_0 to keta_7.
		for (int i = 0; i < 8; i++) Make.Img(m, "dispCoin/keta_" + i);

		// The button value is what the menu receives on a tap, and tap also accepts it in place of
		// the path.
		Make.Btn(m, "cPanel/bt_menu", s, 5486);
		Make.Btn(m, "cPanel/bt_sound", s, 12365);
		Make.Img(m, "cPanel/snd_off");

		Make.Txt(m, "menu/EJT");
		Make.Btn(m, "menu/bt_close", s, 33264);
		string[] rows = { "bt_collection", "bt_howTo", "bt_title", "bt_shop", "bt_other", "bt_language", "bt_quit" };
		// Parallel to rows: row i sends values[i], so both arrays must keep the same length and
		// order.
		int[] values = { 19595, 54717, 59844, 66447, 455664, 87221, 91439 };
		for (int i = 0; i < rows.Length; i++) {
			Make.Btn(m, "menu/" + rows[i], s, values[i]);
			Make.Txt(m, "menu/" + rows[i] + "/EJT");
		}
		string[] sliders = { "slider_sound", "slider_camera", "slider_timeScale" };
		for (int i = 0; i < sliders.Length; i++) {
			// A slider's id is its index: sound 0, camera 1, timeScale 2.
			Make.Sld(m, "menu/" + sliders[i], s, i);
			Make.Txt(m, "menu/" + sliders[i] + "/EJT");
		}

		Make.Node(m, "catalogMask");

		string[] notices = { "cutIn_noad", "cutIn_addcoins", "cutIn_reward" };
		// Parallel to notices: notice i's close button sends closes[i].
		int[] closes = { 65228, 72419, 22974 };
		for (int i = 0; i < notices.Length; i++) {
			Make.Txt(m, notices[i] + "/EJT_0");
			Make.Txt(m, notices[i] + "/EJT_1");
			Make.Btn(m, notices[i] + "/bt_close", s, closes[i]);
		}
		Make.Txt(m, "cutIn_network/EJT");
		Make.Txt(m, "cutIn_network/column_0/EJT");
		Make.Txt(m, "cutIn_network/column_1/EJT");
		Make.Btn(m, "cutIn_network/column_1/btn", s, 55549);
		Make.Txt(m, "cutIn_network/column_1/btn/EJT");
		Make.Btn(m, "cutIn_network/bt_close", s, 33266);

		Make.Txt(m, "shop/EJT");
		Make.Btn(m, "shop/bt_close", s, 43329);
		int[] items = { 77482, 47851, 93536, 11499, 33365 };
		for (int i = 0; i < items.Length; i++) {
			string item = "shop/item_" + i;
			Make.Txt(m, item + "/EJT_0");
			Make.Txt(m, item + "/EJT_1");
			// Only items 0 to 3 get a price text; item_4 has none.
			if (i < 4) Make.Txt(m, item + "/tx_price");
			Make.Btn(m, item + "/btn", s, items[i]);
			Make.Txt(m, item + "/btn/EJT");
		}
		return m;
	}

	// CS_GUI_Title: logo and touch prompt, the mode menu.
	static GameObject Title()
	{
		GameObject t = Make.Obj("Pf_GUI_Title");
		// Fill gives every empty public asset field a blank placeholder named after the field.
		CS_GUI_Title s = Make.Fill(t.AddComponent<CS_GUI_Title>());

		Make.Img(t, "logo/EJI_base");
		Make.Img(t, "logo/EJI_text");
		Make.Btn(t, "touchTheScreen", s, 12356);
		Make.Img(t, "touchTheScreen/EJI");

		string[] modes = { "challenge", "practice", "collection", "howto", "other" };
		int[] values = { 6589, 94527, 6548, 11258, 40557 };
		for (int i = 0; i < modes.Length; i++) {
			Make.Img(t, "rootMenu/base/EJI_" + modes[i]);
			// Img and Btn both go through Node, so each mode's image and button sit on one object.
			Make.Btn(t, "rootMenu/base/EJI_" + modes[i], s, values[i]);
		}
		foreach (string n in new[] { "title", "challenge", "practice", "collection", "howTo", "other" }) {
			Make.Txt(t, "rootMenu/base/EJT_" + n);
		}
		Make.Btn(t, "rootMenu/base/bt_newApps", s, 33265);
		Make.Btn(t, "rootMenu/bt_back", s, 55695);
		Make.Btn(t, "rootMenu/bt_close", s, 99675);
		Make.Node(t, "copyright");
		return t;
	}

	// CS_GUI_Display: the play screen's switch, coin panel, bonus and camera notices, instructions.
	static GameObject Display()
	{
		GameObject d = Make.Obj("Pf_GUI_Display");
		CS_GUI_Display s = d.AddComponent<CS_GUI_Display>();

		Make.Node(d, "boundary");
		Make.Btn(d, "bt_switch", s, 77854);
		Make.Img(d, "bt_switch/L/EJI");
		Make.Img(d, "bt_switch/R/EJI");

		foreach (string n in new[] { "EJT_title", "EJT_00", "EJT_01", "EJT_10", "EJT_11", "EJT_12", "EJT_13", "EJT_14" }) {
			Make.Txt(d, "cutIn_money/" + n);
		}
		string[] money = { "bt_collection", "bt_shop", "bt_practice", "bt_reward", "bt_close" };
		int[] values = { 74584, 44169, 12452, 97758, 36629 };
		for (int i = 0; i < money.Length; i++) {
			Make.Btn(d, "cutIn_money/" + money[i], s, values[i]);
			// Index 4, bt_close, gets no label.
			if (i < 4) Make.Txt(d, "cutIn_money/" + money[i] + "/EJT");
		}

		Make.Txt(d, "cutIn_bonus/EJT_title");
		foreach (string n in new[] { "EJI", "text_1/EJI", "text_2/EJI", "text_3/EJI_0", "text_3/EJI_1", "text_4/EJI" }) {
			Make.Img(d, "cutIn_bonus/" + n);
		}
		Make.Node(d, "cutIn_bonus/number_0");
		Make.Txt(d, "cutIn_bonus/column_0/EJT");
		Make.Txt(d, "cutIn_bonus/column_1/EJT");
		Make.Btn(d, "cutIn_bonus/bt_ok", s, 58854);

		Make.Txt(d, "cutIn_camera/EJT_title");
		Make.Txt(d, "cutIn_camera/column/EJT");
		Make.Btn(d, "cutIn_camera/bt_close", s, 66259);

		Make.Img(d, "mes_putPrizes/EJI");
		Make.Img(d, "inst_camera/EJI");
		// The steps start hidden: the display turns on the one for the game state.
		for (int i = 1; i <= 4; i++) {
			Make.Img(d, "inst_operation/inst_" + i + "/EJI");
			// Img has already made inst_i/EJI; Node finds inst_i and deactivates it, which hides
			// the image too.
			Make.Node(d, "inst_operation/inst_" + i).SetActive(false);
		}
		return d;
	}
}
