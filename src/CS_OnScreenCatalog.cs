/*
 * Drives a full-screen prize catalog and a single-prize detail view. ShowCatalog or ShowDetails
 * freezes Time.timeScale, dims the ambient light once, and turns on the child GUITexture, camera,
 * light and animated object through SetWindow, while the prize manager places 3D prize models for
 * the current page or prize. Start splits prizeTable into pages of up to six entries of one kind,
 * and SetPage, StartTransition and Update move between pages with a slide timed in real time.
 * OnGUI draws the overlays and buttons according to the shared open_catalog and open_details
 * flags. Hide(true) undoes the setup, while Hide(false) only clears prizes and flags so one view
 * can hand over to the other.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Awake keeps this object alive across scene loads. Start needs objects tagged PrizeManager,
/// ValueHolder and SoundMachine, and children named pGUITexture, pCamera, pLight and pAnimeObject,
/// and it uses them without null checks.
/// </summary>
public class CS_OnScreenCatalog : MonoBehaviour {
	public GUISkin	GUISkin_menu;
	
	public Texture	base_catalog_navi;
	public Texture	base_catalog_back;
	public Texture	base_catalog_front;
	public Texture	base_detail_back;
	public Texture	base_detail_front;
	

	
	public Texture	detail_bt_modoru;
	public Texture	detail_bt_susumu;
	public Texture	detail_dsp_number;
	public Texture	detail_dsp_size;
	
	public Texture	tex_x;
	public Texture	crown_s;
	public Texture	crown_g;
	/// <summary>
	/// Awake gathers these ten textures into pNumArray_32x48 in order, so each digit value 0–9 is
	/// also its list index.
	/// </summary>
	public Texture	num_32x48_0;
	public Texture	num_32x48_1;
	public Texture	num_32x48_2;
	public Texture	num_32x48_3;
	public Texture	num_32x48_4;
	public Texture	num_32x48_5;
	public Texture	num_32x48_6;
	public Texture	num_32x48_7;
	public Texture	num_32x48_8;
	public Texture	num_32x48_9;
	
	public AudioClip	If_select;
	public AudioClip	If_error;
	public AudioClip	If_open;
	public AudioClip	If_close;
	public AudioClip	If_purchase;
	
	public AudioClip	jgl_prizeGet;
	
	/// <summary>
	/// Start assigns these from the children of this object, and they are switched on only while a
	/// view is open.
	/// </summary>
	[HideInInspector]	public	GUITexture	pGUITexture;
	[HideInInspector]	public	 Camera		pCamera;
	[HideInInspector]	public	 Light		pLight;
	[HideInInspector]	public	Transform	pAnimeTransform;
	
	private CS_ValueHolder	gValueHolder;
	private CS_PrizeManager	gPrizeManager;
	private CS_SoundMachine	gSoundMachine;
	/// <summary>
	/// Indexed by digit value; OnGUI draws every number one digit at a time from this list.
	/// </summary>
	private List<Texture>	pNumArray_32x48;
	
	/// <summary>
	/// Current page index into pPageIndexArray. StartTransition changes it before the slide begins,
	/// and SetPage sets it when the slide ends.
	/// </summary>
	private int		pPage;
	/// <summary>
	/// Start index in prizeTable of each page, in ascending order; a page ends where the next one
	/// begins, or at the table end for the last page.
	/// </summary>
	private List<int>	pPageIndexArray;
	/// <summary>
	/// Prizes of the current page, rebuilt by SetPage and read by OnGUI for the count and crown
	/// overlays.
	/// </summary>
	private List<Prize>	pDspPrizeArray;

	/// <summary>
	/// While pTransition is set, pMasterX and pSlaveX are the horizontal offsets, in design units,
	/// of the outgoing and incoming panels, and both move at pSpeed units per real second.
	/// </summary>
	private bool	pTransition;
	private float	pMasterX;
	private float	pSlaveX;
	private float	pSpeed;
	
	/// <summary>
	/// Real time of the previous step. Update and ForceAnimation use the difference because
	/// Time.timeScale is 0 while a view is open.
	/// </summary>
	private float	pRealtimeSinceStartup;
	private string	pAnimationName;
	
  private CS_Canvas gCanvas;

	/// <summary>
	/// pAmbientColor holds the scene's ambient light while pAmbientBuffered is true, so opening
	/// both views in a row saves the original colour only once and Hide(true) can restore it.
	/// </summary>
	private bool	pAmbientBuffered;
	private Color	pAmbientColor;

	private Texture	bt_lt_detail;
	private Texture	detail_tex_l;
	private Texture	detail_tex_r;
	private Texture	mes_gotprize;
	private Texture	mes_newprize;
	private Texture	mes_sizemax;
	private Texture	mes_sizemin;
	/// <summary>
	/// Kind label for the current page, loaded by SetPage from Resources and unloaded before each
	/// reload.
	/// </summary>
	private Texture	pLtKd;

	private AudioClip	pBGM;

	/// <summary>
	/// Details state: the shown prizeTable row; a state where 0 means browsing with arrows and
	/// 10–13 select a message overlay; and a size and crown count shown when the state is nonzero.
	/// </summary>
	private int		pDetailedPrizeIndex;
	private int		pDetailedState;
	private int		pDetailedSize;
	private int		pDetailedCrown;

	void	Awake ()
	{
		// Keeping the object across scenes keeps its textures, children and flags, and since Start
		// runs once for the object, the page table is built only once.
		DontDestroyOnLoad(this.transform.gameObject);
		
		pNumArray_32x48 = new List<Texture> ();
		pNumArray_32x48.Add (num_32x48_0);
		pNumArray_32x48.Add (num_32x48_1);
		pNumArray_32x48.Add (num_32x48_2);
		pNumArray_32x48.Add (num_32x48_3);
		pNumArray_32x48.Add (num_32x48_4);
		pNumArray_32x48.Add (num_32x48_5);
		pNumArray_32x48.Add (num_32x48_6);
		pNumArray_32x48.Add (num_32x48_7);
		pNumArray_32x48.Add (num_32x48_8);
		pNumArray_32x48.Add (num_32x48_9);
	}
	
	void	Start()
	{
		// A missing PrizeManager, ValueHolder or SoundMachine object stops Start with a null
		// reference; only a missing Canvas is reported and skipped.
		gPrizeManager	= GameObject.FindWithTag ("PrizeManager").GetComponent<CS_PrizeManager> ();
		gValueHolder	= GameObject.FindWithTag ("ValueHolder").GetComponent<CS_ValueHolder> ();
		gSoundMachine	= GameObject.FindWithTag ("SoundMachine").GetComponent<CS_SoundMachine> ();
		
		GameObject gcv	= GameObject.FindWithTag ("Canvas");
		if(gcv==null)	{	print ("カタログ:カンバスが見つからないよ！");	}
		else	{	gCanvas	= gcv.GetComponent<CS_Canvas> ();	}

		Vector3	v;
		// Each child is found by name, then hidden until SetWindow turns it on.
		pGUITexture	= base.transform.Find ("pGUITexture").GetComponent<GUITexture>();
		v = pGUITexture.transform.localPosition;
		v.z = 10000000.0f;
		pGUITexture.transform.localPosition = v;
		pGUITexture.gameObject.SetActive (false);
		
		pCamera	= base.transform.Find ("pCamera").GetComponent<Camera>();
		pCamera.gameObject.SetActive (false);
		
		pLight	= base.transform.Find ("pLight").GetComponent<Light>();
		pLight.gameObject.SetActive (false);
		
		pAnimeTransform	= base.transform.Find ("pAnimeObject");
		pAnimeTransform.gameObject.SetActive (false);
		pAnimationName="Ac_catalog00";
		// The animation name starts from the component's default clip, which ForceAnimation looks
		// up by name.
		pAnimationName=pAnimeTransform.gameObject.GetComponent<Animation>().clip.name;

		// Loads the language-dependent textures at start; SetEJ can be called again to switch
		// language.
		SetEJ();

		// Splits prizeTable into pages. j counts the position within a page and wraps from 7 to 1,
		// and a change of kind also starts a page, so each page holds at most six prizes of a
		// single kind. Example: kinds 1,1,1,1,1,1,1,1,2 give starts 0 (first entry), 6 (seventh of
		// kind 1) and 8 (kind change), so the pages hold 6, 2 and 1 prizes.
		pPageIndexArray = new List<int> ();
		{
			int		i,j=0,k=0;
			bool	isFirst;
			int		currentKind=0;	//構造体の kind == カテゴリ番号 と解釈している

			for (i = 0; i<gValueHolder.prizeTable.Length; i++) {
				isFirst=false;

				j++;
				if(6<j){	j-=6;	}
				currentKind=gValueHolder.prizeTable[i].kind;

				if (j == 1) {	isFirst=true;	}
				if (currentKind != k) {		isFirst=true;	}

				if (isFirst) {
					pPageIndexArray.Add (i);
					j=1;
					k=currentKind;
				}
			}
		}

		pAmbientBuffered=false;
	}
	
	void	Update()
	{
		// Only the catalog has a slide; the details view just keeps the background animation
		// running.
		if (gValueHolder.open_catalog) {
			if (pTransition) {
				float	rtDelta=Time.realtimeSinceStartup-pRealtimeSinceStartup;
				pRealtimeSinceStartup=Time.realtimeSinceStartup;

				pMasterX	+=pSpeed*rtDelta;
				pSlaveX		+=pSpeed*rtDelta;

				// Once the incoming panel's offset reaches or passes 0 in the direction of travel,
				// SetPage(pPage) shows the page that StartTransition already stored and ends the
				// slide.
				if (pSpeed < 0.0f) {
					if (pSlaveX <= 0.0f) {	SetPage (pPage);	}
				}else{
					if (0.0f <= pSlaveX) {	SetPage (pPage);	}
				}
			}else{
				ForceAnimation();
			}
		}else{
			if (gValueHolder.open_details) {
				ForceAnimation();
			}
		}
	}

	/// <summary>
	/// Advances the current clip by real time and samples it by hand, because the Animation
	/// component does not advance while Time.timeScale is 0. When the time passes the clip length,
	/// the overflow carries into a clip picked at random from three with roughly equal odds; for
	/// example, length 2.0, time 1.9 and a 0.2 s step give 0.1 s into the new clip.
	/// </summary>
	void	ForceAnimation()
	{
		float	rtDelta=Time.realtimeSinceStartup-pRealtimeSinceStartup;
		pRealtimeSinceStartup=Time.realtimeSinceStartup;
		Animation	a=pAnimeTransform.gameObject.GetComponent<Animation>();
		AnimationState	s=a[pAnimationName];
		float	time=s.time;
		time+=rtDelta;
		if (s.length < time) {
			time -= s.length;
			float	randf = Random.value;
			if(randf < 0.33f){
				pAnimationName="Ac_catalog00";
			}else if(randf < 0.66f){
				pAnimationName="Ac_catalog01";				
			}else{
				pAnimationName="Ac_catalog02";								
			}
			a.Play(pAnimationName);
		}
		a[pAnimationName].time=time;
		a.Sample();
	}

	//	theIndex<0のとき、カタログを開くだけ
	//	theIndex<0以上のとき、欲しい景品のページ番号を取り、そのページを開く

	public	void ShowCatalog(int theIndex)
	{
		// Sets the shared flag that Update and OnGUI read, then stops game time, so everything in
		// the views runs on real time from here on.
		gValueHolder.open_catalog	= true;
		
		Time.timeScale=0.0f;
		
		// The ambient colour is saved only if neither view has saved it yet, so a hand-over from
		// details to catalog keeps the original scene colour rather than the dimmed one.
		if (!pAmbientBuffered) {
			pAmbientColor=RenderSettings.ambientLight;
			print ("アンビエントを変更:"+pAmbientColor.ToString());
			RenderSettings.ambientLight=new Color(0.2f,0.2f,0.2f,1.0f);
			pAmbientBuffered=true;
		}

		SetWindow (0);

		gCanvas.pGUI_Menu.HideElements();

		pDetailedPrizeIndex=theIndex;

			// Finds the page whose range from its start up to the next start holds theIndex, with
			// 99999 as the end of the last page. Example: starts 0, 6, 8 and theIndex 7 give page
			// 1. A negative theIndex matches no page and falls back to page 0.
			int willIndex=0;
			for(int i=0;i<pPageIndexArray.Count;i++){
				int currentIndex=pPageIndexArray[i];
				int nextIndex=99999;
				if(i+1 < pPageIndexArray.Count){
					nextIndex=pPageIndexArray[i+1];
				}
				if(currentIndex <= pDetailedPrizeIndex && pDetailedPrizeIndex < nextIndex){
					willIndex=i;
					break;
				}
			}
			SetPage(willIndex);

		gSoundMachine.PlaySE(If_open);
		// The catalog music is loaded and started only if it is not already loaded; Hide(true)
		// unloads it and sets pBGM back to null.
		if(pBGM==null){
			pBGM=Resources.Load("snd/BGM/catalog") as AudioClip;
			gSoundMachine.PlaySubBGM(pBGM);
		}
		
		pTransition=false;
	}
	
	public	void ShowDetails (int thePrizeIndex,int theState,int theSize,int theCrown)
	{
		// theState 0 opens the browse view with arrows. A positive state pauses the main music and
		// plays the prize jingle, and the values 10–13 also choose the message OnGUI draws over
		// the panel.
		gValueHolder.open_details	= true;

		if (!pAmbientBuffered) {
			pAmbientColor=RenderSettings.ambientLight;
			print ("アンビエントを変更:"+pAmbientColor.ToString());
			RenderSettings.ambientLight=new Color(0.2f,0.2f,0.2f,1.0f);
			pAmbientBuffered=true;
		}
					
		// Shown here directly; the catalog path relies on SetPage to show it instead.
		pGUITexture.gameObject.SetActive (true);
		
		SetWindow (1);
		
		gCanvas.pGUI_Menu.HideElements();
		
		pDetailedPrizeIndex	= thePrizeIndex;
		pDetailedState		= theState;
		pDetailedSize		= theSize;
		pDetailedCrown		= theCrown;
		// Places the 3D model of the prize after clearing any catalog models.
		SetDetailedPrize (pDetailedPrizeIndex);
		
		Time.timeScale=0.0f;
		
		if (0 < pDetailedState) {
			gSoundMachine.PauseBGM();
			gSoundMachine.PlayJingle(jgl_prizeGet);
		}
	}
	
	/// <summary>
	/// Lays out the shared GUITexture backdrop and the child camera for the catalog (theType 0) or
	/// the details view (any other value), starts a background animation and turns on the light.
	/// Positions come from a design layout measured from the top and are scaled by Hi_w and Hi_h.
	/// </summary>
	private	void SetWindow (int theType)
	{
		if (theType == 0) {
			pGUITexture.texture	= base_catalog_back;				
		}else{
			pGUITexture.texture	= base_detail_back;				
		}
		
		GameObject	stageCamera		= GameObject.FindWithTag("MainCamera");
		Camera		cameraParameter	= stageCamera.GetComponent<Camera>();
		
		float	x;
		float	y;
		float	w;
		float	h;
		
		// Rects are x, top y, width and height in design units: the catalog is 736×592 at (32,
		// 860), and details is 360×448 at (160, 600).
		if(theType==0){
			x	= 32.0f;
			y	= 860.0f;
			w	= 736.0f;
			h	= 592.0f;
		}else{
			x	= 160.0f;
			y	= 600.0f;
			w	= 360.0f;
			h	= 448.0f;
		}
		
		// Outside ScenePlay, offsetX is added after scaling; in ScenePlay, x is only scaled.
		bool	b=false;	//強制 ultra wide
		if(b){
			x*=gValueHolder.Hi_w;
			x+=gValueHolder.offsetX;
		}else if(Application.loadedLevelName == "ScenePlay"){
			x*=gValueHolder.Hi_w;
		}else{
          x = gValueHolder.offsetX + (x*gValueHolder.Hi_w);
		}

		// pixelInset counts y from the bottom of the screen, so the scaled design top is
		// subtracted from the camera height. Example in ScenePlay with height 1280 and Hi_h 1: y =
		// 1280 − 860 = 420.
		if(Application.loadedLevelName == "ScenePlay"){
			y	= cameraParameter.pixelRect.height - (y*gValueHolder.Hi_h);
		}else{
			y	= cameraParameter.pixelRect.height - gValueHolder.offsetY - (y*gValueHolder.Hi_h);
		}
		
		pGUITexture.pixelInset	= new Rect (x,y,(w*gValueHolder.Hi_w),(h*gValueHolder.Hi_h));
				
		pCamera.gameObject.SetActive (true);
		if(theType==0){
			x	= 16.0f;
			y	= 976.0f;

			w	= 768.0f;
			h	= 872.0f;
		}else{
			x	= 160.0f;
			y	= 600.0f;

			w	= 360.0f;
			h	= 448.0f;
		}

		// Camera viewports also count y from the bottom. Here offsetX and offsetY apply in every
		// scene, and y is measured against Screen.height rather than the main camera.
		pCamera.pixelRect =	new Rect(gValueHolder.offsetX + x*gValueHolder.Hi_w,Screen.height -(gValueHolder.offsetY + y*gValueHolder.Hi_h),
						w*gValueHolder.Hi_w,
						h*gValueHolder.Hi_h);

		// A smaller orthographic size zooms the camera in, so the single detailed prize fills more
		// of its viewport than the catalog grid does.
		if(theType==0){
			pCamera.orthographicSize=50.0f;
		}else{
			pCamera.orthographicSize=12.804878f;
		}

		pAnimeTransform.gameObject.SetActive (true);
		// Resets the real-time reference so the first ForceAnimation step does not include the
		// time the view was closed.
		pRealtimeSinceStartup=Time.realtimeSinceStartup;
		Animation	a=pAnimeTransform.gameObject.GetComponent<Animation>();
		float	randomValue=Random.value;
		// The catalog may start any of three clips, while the details view starts only 01 or 02.
		if(theType==0){
			if(randomValue < 0.33f){
				pAnimationName="Ac_catalog00";
			}else if(randomValue < 0.66f){
				pAnimationName="Ac_catalog01";				
			}else{
				pAnimationName="Ac_catalog02";								
			}
		}else{
			if(randomValue < 0.50f){
				pAnimationName="Ac_catalog01";				
			}else{
				pAnimationName="Ac_catalog02";								
			}
		}
		a.Play(pAnimationName);

		pLight.gameObject.SetActive (true);
		
		// Paired with SwitchRenderModeToSSC(false) in Hide(true).
		gCanvas.SwitchRenderModeToSSC(true);
	}
	
	//	-1左-1or+1
	public	void StartTransition(int theDirection)
	{
		bool	locked=false;

		// Page numbers wrap around: going back from page 0 leads to the last page, and going
		// forward from the last page leads to page 0.
		int		nextPage=pPage+theDirection;
		if(nextPage < 0){
			nextPage=pPageIndexArray.Count-1;
		}else if(pPageIndexArray.Count <= nextPage){
			nextPage=0;					  
		}
		
		if(locked){
			gSoundMachine.PlaySE(If_error);
			return;
		}

		// The page index changes now, so SetPage at the end of the slide loads this new page.
		pPage=nextPage;

		// The backdrop and the 3D prizes are hidden during the slide, and OnGUI draws the two
		// moving panels instead.
		pGUITexture.gameObject.SetActive(false);

		pRealtimeSinceStartup=Time.realtimeSinceStartup;
		// Speed is −2250·theDirection design units per second (1800 × 800 / 640). Going forward,
		// the incoming panel starts at 800 and moves left, reaching 0 after 800 / 2250 ≈ 0.36 s;
		// going back, it starts at −800 and moves right.
		pSpeed = -1800.0f * theDirection;
		pSpeed *= 800.0f;
		pSpeed /= 640.0f;			

		pMasterX	= 0.0f;
		if (theDirection < 0) {
			pSlaveX	= -800.0f;
		}else{
			pSlaveX	= 800.0f;
		}
		pTransition	= true;

		gPrizeManager.ClearCatalogPrizes();		
	}

	/// <summary>
	/// Ends any slide and shows page thePage: it clears the old models, frees the previous kind
	/// label, places up to six prize models and loads the label for the page's kind. thePage must
	/// be a valid index into pPageIndexArray.
	/// </summary>
	public	void SetPage (int	thePage)
	{
		pPage		= thePage;
		pTransition	= false;

		pGUITexture.gameObject.SetActive (true);
		
		gPrizeManager.ClearCatalogPrizes();		

		{
			if (pLtKd){
                 Resources.UnloadAsset(pLtKd);
				pLtKd=null;
			}
		}
				
		int		i;

		bool	isExist=false;

		int		ltKd=0;
		{
			// The page covers prizeTable rows from its start up to, but not including, the next
			// page's start, or up to the table end for the last page.
			int		startIndex	= pPageIndexArray[thePage];
			int		endIndex;
			if(pPageIndexArray.Count <= thePage+1){
				endIndex	= gValueHolder.prizeTable.Length;
			}else{
				endIndex	= pPageIndexArray[thePage+1];
			}

			float	x=0.0f;
			float	y=0.0f;			
			int		count=0;
			pDspPrizeArray	= new List<Prize> ();
			for (i=startIndex; i<endIndex; i++) {
				// Grid slot: count%3 picks the column at x −29.36, 0 or +29.36. The first three
				// prizes sit on the upper row at y 17.43, and the rest on the lower row at −22.94.
				x=0.0f;
				if(count%3==0){
					x=-29.357798f;
				}else if(count%3==2){
					x=29.357798f;
				}

				y=17.431192f;

				if(3<=count){
					y=-22.93578f;
				}
				count++;

				pDspPrizeArray.Add (gValueHolder.prizeTable [i]);

				int		size;
				int		own=gValueHolder.prizeTable[i].own;
				// Prizes not owned get size 5; owned ones get size 0, are raised by catalogOffsetY
				// and make the page use its real kind label.
				if (own <= 0) {
					size	= 5;	
				}else{
					size = 0;
					isExist=true;
					y+=gValueHolder.catalogOffsetY;
				}

				// pPageIndexArray gives every page a single kind, so the last prize's kind stands
				// for the whole page.
				ltKd = gValueHolder.prizeTable[i].kind;
				gPrizeManager.DisplayPrize (size, i, new Vector3 (x, y, 0.0f));
			}
		}
		
		{
			string	name;

			// Builds a path such as GUI/catalog/kind/e/03 for kind 3 in language 0, using j for
			// any other language; kinds below 10 get a leading zero. A page with no owned prize
			// uses the hatena texture.
			if(isExist){
				name	= "GUI/catalog/kind/";
				if(gValueHolder.language==0){
					name	+= "e/";
				}else{
					name	+= "j/";
				}
				if(ltKd < 10){
					name += "0";
				}
				name	+=ltKd;
			}else{
				name	= "GUI/catalog/kind/hatena";									
			}
			
			pLtKd	= Resources.Load(name) as Texture;
		}
	}
	
	/// <summary>
	/// Shows one prize model at the origin of the detail camera, using size 5 only when own is
	/// exactly 0 and size 0 otherwise.
	/// </summary>
	private void SetDetailedPrize (int theIndex)
	{
		gPrizeManager.ClearCatalogPrizes();		

		int	size	= 0;			
		int		own=gValueHolder.prizeTable[theIndex].own;
		if (own == 0) {
			size	= 5;	
		}
		gPrizeManager.DisplayPrize (size, theIndex, new Vector3 (0.0f, 0.0f, 0.0f));
	}

	/// <summary>
	/// theEnd true closes the view completely and restores the game. false only clears the models
	/// and both flags and plays the close sound; ShowCatalog and ShowDetails calls after it switch
	/// views while time stays frozen and the light stays dimmed.
	/// </summary>
	public	void	Hide(bool theEnd)
	{
		if (theEnd) {
			pGUITexture.gameObject.SetActive (false);
			
			pCamera.gameObject.SetActive (false);
			
			pLight.gameObject.SetActive (false);
			pAnimeTransform.gameObject.SetActive (false);

			if(pBGM != null){
				gSoundMachine.StopSubBGM();				
				Resources.UnloadAsset(pBGM);
				pBGM=null;				
			}

			// Time and music are restored only if the pause menu is not open: ScenePlay returns to
			// the stored gValueHolder.timeScale, and other scenes return to 1.
			if (!gValueHolder.open_menu_pause) {
				if(Application.loadedLevelName=="ScenePlay"){
					Time.timeScale=gValueHolder.timeScale;			
				}else{
					Time.timeScale=1.0f;			
				}
			  	gSoundMachine.RetrieveBGM();
			}

			if (pAmbientBuffered) {
				RenderSettings.ambientLight=pAmbientColor;
				print ("カラーを戻したはず");
				pAmbientBuffered=false;
			}

			gCanvas.SwitchRenderModeToSSC(false);
			
			gCanvas.pGUI_Menu.RestoreElements();

			// Title elements are restored only when pGUI_Title is set and the pause menu is
			// closed.
			if ( !(gCanvas.pGUI_Title==null) &&!gValueHolder.open_menu_pause ) {
				gCanvas.pGUI_Title.RestoreElements();						
			}
		}

		gPrizeManager.ClearCatalogPrizes();
		
		gValueHolder.open_catalog	= false;
		gValueHolder.open_details	= false;

		gSoundMachine.PlaySE(If_close);
	}

	/// <summary>
	/// Swaps the language-dependent textures: the old ones are unloaded, then language 0 loads from
	/// the e folders and any other value from the j folders.
	/// </summary>
	public	void	SetEJ()
	{
		{
			Resources.UnloadAsset(bt_lt_detail);
			Resources.UnloadAsset(detail_tex_l);
			Resources.UnloadAsset(detail_tex_r);
			Resources.UnloadAsset(mes_gotprize);
			Resources.UnloadAsset(mes_newprize);
			Resources.UnloadAsset(mes_sizemax);
			Resources.UnloadAsset(mes_sizemin);
		}

		if(gValueHolder.language==0){
			bt_lt_detail	= Resources.Load("GUI/catalog/e/bt_detail") as Texture;
			detail_tex_l	= Resources.Load("GUI/catalog/e/detail_tex_l") as Texture;
			detail_tex_r	= Resources.Load("GUI/catalog/e/detail_tex_r") as Texture;
			mes_gotprize	= Resources.Load("GUI/catalog/e/mes_gotprize") as Texture;
			mes_newprize	= Resources.Load("GUI/catalog/e/mes_newprize") as Texture;
			mes_sizemax		= Resources.Load("GUI/catalog/e/mes_sizemax") as Texture;
			mes_sizemin		= Resources.Load("GUI/catalog/e/mes_sizemin") as Texture;
		}else{
			bt_lt_detail	= Resources.Load("GUI/catalog/j/bt_detail") as Texture;
			detail_tex_l	= Resources.Load("GUI/catalog/j/detail_tex_l") as Texture;
			detail_tex_r	= Resources.Load("GUI/catalog/j/detail_tex_r") as Texture;
			mes_gotprize	= Resources.Load("GUI/catalog/j/mes_gotprize") as Texture;
			mes_newprize	= Resources.Load("GUI/catalog/j/mes_newprize") as Texture;
			mes_sizemax		= Resources.Load("GUI/catalog/j/mes_sizemax") as Texture;
			mes_sizemin		= Resources.Load("GUI/catalog/j/mes_sizemin") as Texture;
		}
	}

	/// <summary>
	/// Draws whichever view is open using immediate-mode GUI. Rects are given in design units,
	/// scaled by Hi_w and Hi_h and shifted by offsetX and offsetY at the outermost level. Button
	/// handlers run inside this method, so a click can close one view and open another within the
	/// same frame.
	/// </summary>
	private void OnGUI ()
	{
		int		i;		int		j;
		Texture		tex	= null;

	////////////////	CATALOG
		if (gValueHolder.open_catalog) {

			GUI.DrawTexture(new Rect(gValueHolder.offsetX + (0+0.0f)*gValueHolder.Hi_w,gValueHolder.offsetY + (112-8+0.0f)*gValueHolder.Hi_h,(800+0.0f)*gValueHolder.Hi_w,(136+0.0f)*gValueHolder.Hi_h), base_catalog_navi);

			// During a slide, each panel is the back and front textures drawn at an x offset: the
			// outgoing one moves away from 0 and the incoming one moves toward 0.
			if(pTransition){
				GUI.DrawTexture(new Rect(gValueHolder.offsetX + ( 32.0f+pMasterX)*gValueHolder.Hi_w, gValueHolder.offsetY +(  9.0f+259.0f)*gValueHolder.Hi_h, (736.0f)*gValueHolder.Hi_w, (592.0f)*gValueHolder.Hi_h), base_catalog_back);
				GUI.DrawTexture(new Rect(gValueHolder.offsetX + (  0.0f+pMasterX)*gValueHolder.Hi_w, gValueHolder.offsetY +(  9.0f+231.0f)*gValueHolder.Hi_h, (800.0f)*gValueHolder.Hi_w, (736.0f)*gValueHolder.Hi_h), base_catalog_front);
				GUI.DrawTexture(new Rect(gValueHolder.offsetX + ( 32.0f+pSlaveX)*gValueHolder.Hi_w,  gValueHolder.offsetY+(  9.0f+259.0f)*gValueHolder.Hi_h, (736.0f)*gValueHolder.Hi_w, (592.0f)*gValueHolder.Hi_h), base_catalog_back);
				GUI.DrawTexture(new Rect(gValueHolder.offsetX + (  0.0f+pSlaveX)*gValueHolder.Hi_w,  gValueHolder.offsetY+(  9.0f+231.0f)*gValueHolder.Hi_h, (800.0f)*gValueHolder.Hi_w, (736.0f)*gValueHolder.Hi_h), base_catalog_front);
			}else{
				// Inside the group, coordinates are relative to its top-left corner, so only the
				// group rect carries offsetX and offsetY.
				GUI.BeginGroup	(new Rect	(gValueHolder.offsetX + (  0.0f+0.0f)*gValueHolder.Hi_w,	gValueHolder.offsetY + (104.0f+0.0f)*gValueHolder.Hi_h,	800.0f*gValueHolder.Hi_w,	872.0f*gValueHolder.Hi_h));

				GUI.DrawTexture(new Rect(  (  0.0f)*gValueHolder.Hi_w,    (136.0f)*gValueHolder.Hi_h, (800.0f)*gValueHolder.Hi_w, (736.0f)*gValueHolder.Hi_h), base_catalog_front);

				GUI.skin	= GUISkin_menu;
				if (GUI.Button (new Rect ((672.0f+0.0f)*gValueHolder.Hi_w, (16.0f+0.0f)*gValueHolder.Hi_h, (112.0f+0.0f)*gValueHolder.Hi_w, (112.0f+0.0f)*gValueHolder.Hi_h),"","btn_0")) {
					Hide (true);
				}

				// The right-hand button pages forward and the left-hand one pages back, each with
				// the select sound.
				if (GUI.Button (new Rect ((496.0f+0.0f)*gValueHolder.Hi_w, (24.0f+0.0f)*gValueHolder.Hi_h, (168.0f+0.0f)*gValueHolder.Hi_w, (096.0f+0.0f)*gValueHolder.Hi_h),"","btn_0")) {
					StartTransition(1);
					gSoundMachine.PlaySE(If_select);
				}

				if (GUI.Button (new Rect ((24.0f+0.0f)*gValueHolder.Hi_w, (24.0f+0.0f)*gValueHolder.Hi_h, (168.0f+0.0f)*gValueHolder.Hi_w, (096.0f+0.0f)*gValueHolder.Hi_h),"","btn_0")) {
					StartTransition(-1);
					gSoundMachine.PlaySE(If_select);
				}
				{
					// The page number shown is pPage+1, drawn from the ones digit leftward, in up
					// to two digits starting at x 244. Example: page index 11 shows 12, with the 2
					// at 244 and the 1 at 212. Pages past 99 show only their last two digits.
					int		count		= pPage+1;

					float	px;
					float	py;
					float	pw;
					float	ph;

					py=(46.0f+0.0f)*gValueHolder.Hi_h;
					pw=(32.0f+0.0f)*gValueHolder.Hi_w;
					ph=(52.0f+0.0f)*gValueHolder.Hi_h;
					for(i=0;i<2;i++){
						int	v=count%10;
						tex = pNumArray_32x48[v];
						px=244.0f*gValueHolder.Hi_w-(pw * i);
						GUI.DrawTexture(new Rect(px,py,pw,ph),tex);
						count -= v;
						count /= 10;

						if (count <= 0) {	break;	}
					}
				}

				{
					if (pLtKd) {	GUI.DrawTexture(new Rect ((296.0f+0.0f)*gValueHolder.Hi_w,(40.0f+0.0f)*gValueHolder.Hi_h,(184.0f+0.0f)*gValueHolder.Hi_w,(064.0f+0.0f)*gValueHolder.Hi_h), pLtKd);	}
				}

				// Overlays are drawn only for owned prizes, each in a 256×352 cell: column i%3
				// sits at 256·column+16, and rows at 144, plus 352 for the second row.
				for(i=0;i<pDspPrizeArray.Count;i++){
					float x;
					float y;
					x=((i%3) * 4)-4;	y=4.0f;
					if(3<=i){		y=-2.0f;	}

					//	ここから、所持数と×印
					int		own=pDspPrizeArray[i].own;
					if(0<own){
						x=(256*(i%3))+16.0f;		x*=gValueHolder.Hi_w;
						y=144.0f;					if(3<=i){	y+=352.0f;	}		y*=gValueHolder.Hi_h;

						float	width=(256.0f)*gValueHolder.Hi_w;
						float	height=(352.0f)*gValueHolder.Hi_h;

						GUI.BeginGroup(new Rect(x,y,width,height));

						// The owned count uses up to five digits from x 202 leftward, then a small
						// × mark 20 units to the left of the last digit drawn. Example: own 34
						// draws 4 at 202, 3 at 172 and the × at 152.
						int count=own;
						width	=(030.0f)*gValueHolder.Hi_w;
						height	=(040.0f)*gValueHolder.Hi_h;
						y		=(028.0f)*gValueHolder.Hi_h;
						for(j=0;j<5;j++){
							int	v=count%10;
							tex = pNumArray_32x48[v];
							x=(202-(30 * j))*gValueHolder.Hi_w;
							GUI.DrawTexture(new Rect(x,y,width,height),tex);
							count -= v;
							count /= 10;

							if (count <= 0 || j==4) {
								x-=(020.0f)*gValueHolder.Hi_w;
								y=(040.0f)*gValueHolder.Hi_h;
								width	=(020.0f)*gValueHolder.Hi_w;
								height	=(020.0f)*gValueHolder.Hi_h;

								GUI.DrawTexture(new Rect(x,y,width,height),tex_x);
								break;
							}
							if (count <= 0) {	break;	}
						}

						// Crowns: a value of 1 draws crown_s, and 2 or more draws crown_g;
						// crown_max sits above crown_min.
						count=pDspPrizeArray[i].crown_max;
						if (0 < count) {
							if(count == 1){
								tex = crown_s;
							}else{
								tex = crown_g;
							}
							GUI.DrawTexture(new Rect((024.0f+0.0f)*gValueHolder.Hi_w,(028.0f+0.0f)*gValueHolder.Hi_h,(32.0f+0.0f)*gValueHolder.Hi_w,(32.0f)*gValueHolder.Hi_h), tex);
						}

						count=pDspPrizeArray[i].crown_min;
						if (0 < count) {
							if(count == 1){
								tex = crown_s;
							}else{
								tex = crown_g;
							}
							GUI.DrawTexture(new Rect((024.0f+0.0f)*gValueHolder.Hi_w,(060.0f+0.0f)*gValueHolder.Hi_h,(32.0f+0.0f)*gValueHolder.Hi_w,(32.0f)*gValueHolder.Hi_h), tex);
						}

						tex		= bt_lt_detail;
						{
							GUI.DrawTexture(new Rect((064.0f+0.0f)*gValueHolder.Hi_w,(291.0f+0.0f)*gValueHolder.Hi_h,(128.0f+0.0f)*gValueHolder.Hi_w,(40.0f)*gValueHolder.Hi_h), tex);
						}

						// The detail button closes the catalog without ending it and opens the
						// details view in browse state, using this prize's index field.
						if (GUI.Button (new Rect ((24.0f+0.0f)*gValueHolder.Hi_w, (272.0f+0.0f)*gValueHolder.Hi_h, (208.0f+0.0f)*gValueHolder.Hi_w, (080.0f+0.0f)*gValueHolder.Hi_h),"")) {
							Hide (false);
							ShowDetails (pDspPrizeArray[i].index,0,0,0);
						}

						GUI.EndGroup();
					}
				}
				GUI.EndGroup();				
			}
	////////////////	DETAIL
		} else if (gValueHolder.open_details) {
			GUI.skin	= GUISkin_menu;
					
			GUI.BeginGroup	(new Rect	(gValueHolder.offsetX +(112.0f+0.0f)*gValueHolder.Hi_w,gValueHolder.offsetY + (112.0f+0.0f)*gValueHolder.Hi_h,(576.0f)*gValueHolder.Hi_w,(648.0f)*gValueHolder.Hi_h));
			
			GUI.DrawTexture(new Rect(0.0f,0.0f,(576.0f)*gValueHolder.Hi_w,(648.0f)*gValueHolder.Hi_h), base_detail_front);
			
			GUI.DrawTexture(new Rect((27.0f+0.0f)*gValueHolder.Hi_w,(512.0f+0.0f)*gValueHolder.Hi_h,(112.0f+0.0f)*gValueHolder.Hi_w,(096.0f)*gValueHolder.Hi_h), detail_tex_l);

			GUI.DrawTexture(new Rect((401.0f+0.0f)*gValueHolder.Hi_w,(177.0f+0.0f)*gValueHolder.Hi_h,(128.0f+0.0f)*gValueHolder.Hi_w,(416.0f)*gValueHolder.Hi_h), detail_tex_r);

	    // State 0 is the browse view. It shows the catalog number (index + 1, up to three digits)
	    // and arrows that step through prizeTable, with the error sound at either end.
	    if (pDetailedState == 0) {
			GUI.DrawTexture(new Rect((160.0f+0.0f)*gValueHolder.Hi_w,( 52.0f+0.0f)*gValueHolder.Hi_h,(136.0f+0.0f)*gValueHolder.Hi_w,(064.0f)*gValueHolder.Hi_h),detail_dsp_number);
				int		count=gValueHolder.prizeTable[pDetailedPrizeIndex].index;
				count++;
				for(i=0;i<3;i++){
					int	v=count%10;
					tex = pNumArray_32x48[v];
					GUI.DrawTexture(new Rect((244-(30 * i))*gValueHolder.Hi_w,(066.0f+0.0f)*gValueHolder.Hi_h,(030.0f+0.0f)*gValueHolder.Hi_w,(037.0f)*gValueHolder.Hi_h),tex);
					count -= v;
					count /= 10;

	                if (count == 0) {	break;	}
				}

				GUI.DrawTexture(new Rect(( 16.0f+0.0f)*gValueHolder.Hi_w,(016.0f+0.0f)*gValueHolder.Hi_h,(096.0f+0.0f)*gValueHolder.Hi_w,(096.0f)*gValueHolder.Hi_h), detail_bt_modoru);
				if(GUI.Button (new Rect (( 16.0f+0.0f)*gValueHolder.Hi_w,(016.0f+0.0f)*gValueHolder.Hi_h,(096.0f+0.0f)*gValueHolder.Hi_w,(096.0f)*gValueHolder.Hi_h),"","btn_0")) {
					if(0<pDetailedPrizeIndex){
						pDetailedPrizeIndex--;
						SetDetailedPrize(pDetailedPrizeIndex);
						gSoundMachine.PlaySE(If_select);
					}else{
						gSoundMachine.PlaySE(If_error);
					}
				}

				GUI.DrawTexture(new Rect((344.0f+0.0f)*gValueHolder.Hi_w,(016.0f+0.0f)*gValueHolder.Hi_h,(096.0f+0.0f)*gValueHolder.Hi_w,(096.0f)*gValueHolder.Hi_h), detail_bt_susumu);
				if(GUI.Button (new Rect ((344.0f+0.0f)*gValueHolder.Hi_w,(016.0f+0.0f)*gValueHolder.Hi_h,(096.0f+0.0f)*gValueHolder.Hi_w,(096.0f)*gValueHolder.Hi_h),"","btn_0")) {
					if(pDetailedPrizeIndex < gValueHolder.prizeTable.Length-1){
						pDetailedPrizeIndex++;
						SetDetailedPrize(pDetailedPrizeIndex);
						gSoundMachine.PlaySE(If_select);
					}else{
						gSoundMachine.PlaySE(If_error);
					}
				}
			}else{
				// A nonzero state shows the given size instead, in up to four digits with a
				// 12-unit gap between the ones digit and the others. Example: 1234 puts 4 at 288,
				// 3 at 246, 2 at 216 and 1 at 186.
				GUI.DrawTexture(new Rect((116.0f+0.0f)*gValueHolder.Hi_w,(380.0f+0.0f)*gValueHolder.Hi_h,(224.0f+0.0f)*gValueHolder.Hi_w,(064.0f)*gValueHolder.Hi_h),detail_dsp_size);

				int		count=pDetailedSize;
				for(i=0;i<4;i++){
					int	v=count%10;
					tex = pNumArray_32x48[v];
					j=(288-(30 * i));
					if(0<i){
						j-=12;
					}
					GUI.DrawTexture(new Rect(j*gValueHolder.Hi_w,(394.0f+0.0f)*gValueHolder.Hi_h,(030.0f+0.0f)*gValueHolder.Hi_w,(035.0f)*gValueHolder.Hi_h),tex);
					count -= v;
					count /= 10;

					if (count == 0) {	break;	}
				}
				if (0<pDetailedCrown) {
					if(pDetailedCrown==1){	tex = crown_s;	}	else	{tex = crown_g;	}
					GUI.DrawTexture(new Rect((128.0f+0.0f)*gValueHolder.Hi_w, (396.0f+0.0f)*gValueHolder.Hi_h,(32.0f+0.0f)*gValueHolder.Hi_w, (32.0f)*gValueHolder.Hi_h), tex);
				}				
			}
			
			if (GUI.Button (new Rect ((448.0f+0.0f)*gValueHolder.Hi_w, (16.0f+0.0f)*gValueHolder.Hi_h, (112.0f+0.0f)*gValueHolder.Hi_w, (112.0f+0.0f)*gValueHolder.Hi_h),"","btn_0")) {
				Hide (true);
			}

			// If at least one copy is owned, this button adds the prize's price to the coins,
			// removes one owned copy and saves the table at once. When the last copy goes, the
			// model is redrawn as not owned and ownKindNum drops, as does vinylNum for style 1.
			if (GUI.Button (new Rect ((376.0f+0.0f)*gValueHolder.Hi_w, (416.0f+0.0f)*gValueHolder.Hi_h, (176.0f+0.0f)*gValueHolder.Hi_w, (096.0f+0.0f)*gValueHolder.Hi_h),"","btn_0")) {
				int		own		= gValueHolder.prizeTable[pDetailedPrizeIndex].own;
				if(0<own){
					//	購入の成功時

					//コイン加算
					int	price	= gValueHolder.prizeTable[pDetailedPrizeIndex].price;
					gValueHolder.AddCoins(price);
					//	景品の所持数を減らす処理
					own--;
				    gValueHolder.prizeTable[pDetailedPrizeIndex].own=own;
				    gValueHolder.SetPlayerPrefs("prizeTable");
					PlayerPrefs.Save();
					if(own<=0){
						SetDetailedPrize(pDetailedPrizeIndex);
						gValueHolder.ownKindNum--;
						if(gValueHolder.prizeTable[pDetailedPrizeIndex].style==1){
							gValueHolder.vinylNum--;
						}
					}
				    gSoundMachine.PlaySE(If_purchase);
				}
			}

			// Returns to the catalog on the page that holds the current prize; time stays frozen
			// because Hide(false) skips the restore.
			if (GUI.Button (new Rect ((376.0f+0.0f)*gValueHolder.Hi_w, (528.0f+0.0f)*gValueHolder.Hi_h, (176.0f+0.0f)*gValueHolder.Hi_w, (096.0f+0.0f)*gValueHolder.Hi_h),"","btn_0")) {
				Hide (false);
				ShowCatalog(pDetailedPrizeIndex);
			}
			
			{
				// Owned count and price show at most three digits, and the sizes four with the
				// same gap as above. All of these assume non-negative values, since a negative
				// remainder cannot index the digit list.
				int		count=gValueHolder.prizeTable[pDetailedPrizeIndex].own;
				for(i=0;i<3;i++){
					int	v=count%10;
					tex = pNumArray_32x48[v];
					GUI.DrawTexture(new Rect((499-(30 * i))*gValueHolder.Hi_w,(218.0f+0.0f)*gValueHolder.Hi_h,(030.0f+0.0f)*gValueHolder.Hi_w,(037.0f)*gValueHolder.Hi_h),tex);
					count -= v;
					count /= 10;

	                if (count == 0) {	break;	}
				}

				count=gValueHolder.prizeTable[pDetailedPrizeIndex].price;
				for(i=0;i<3;i++){
					int	v=count%10;
					tex = pNumArray_32x48[v];
					GUI.DrawTexture(new Rect((499-(30 * i))*gValueHolder.Hi_w,(330.0f+0.0f)*gValueHolder.Hi_h,(030.0f+0.0f)*gValueHolder.Hi_w,(037.0f)*gValueHolder.Hi_h),tex);
					count -= v;
					count /= 10;

	                if (count == 0) {	break;	}
				}
				count=gValueHolder.prizeTable[pDetailedPrizeIndex].size_max;
				for(i=0;i<4;i++){
					int	v=count%10;
					tex = pNumArray_32x48[v];
					j=(308-(30 * i));
					if(0<i){
						j-=12;
					}
					GUI.DrawTexture(new Rect(j*gValueHolder.Hi_w,(511.0f+0.0f)*gValueHolder.Hi_h,(030.0f+0.0f)*gValueHolder.Hi_w,(035.0f)*gValueHolder.Hi_h),tex);
					count -= v;
					count /= 10;

					if (count == 0) {	break;	}
				}

				count=gValueHolder.prizeTable[pDetailedPrizeIndex].size_min;
				for(i=0;i<4;i++){
					int	v=count%10;
					tex = pNumArray_32x48[v];
					j=(308-(30 * i));
					if(0<i){
						j-=12;
					}
					GUI.DrawTexture(new Rect(j*gValueHolder.Hi_w,(571.0f+0.0f)*gValueHolder.Hi_h,(030.0f+0.0f)*gValueHolder.Hi_w,(035.0f)*gValueHolder.Hi_h),tex);
					count -= v;
					count /= 10;

					if (count == 0) {	break;	}
				}

				count=gValueHolder.prizeTable[pDetailedPrizeIndex].crown_max;
				if (0<count) {
					if(count==1){	tex = crown_s;	}else{	tex = crown_g;	}
					GUI.DrawTexture(new Rect((148.0f+0.0f)*gValueHolder.Hi_w,(512.0f+0.0f)*gValueHolder.Hi_h,(32.0f+0.0f)*gValueHolder.Hi_w,(32.0f)*gValueHolder.Hi_h), tex);
				}
				count=gValueHolder.prizeTable[pDetailedPrizeIndex].crown_min;
				if (0<count) {
					if(count==1){	tex = crown_s;	}else{	tex = crown_g;	}
					GUI.DrawTexture(new Rect((148.0f+0.0f)*gValueHolder.Hi_w,(572.0f+0.0f)*gValueHolder.Hi_h,(32.0f+0.0f)*gValueHolder.Hi_w,(32.0f)*gValueHolder.Hi_h), tex);
				}

			}
			
			GUI.EndGroup();
			
			// Message overlays for states 10–13 are drawn after EndGroup, so their rects are
			// placed in screen space with offsetX and offsetY.
			switch (pDetailedState) {
				case 10:
					GUI.DrawTexture(new Rect(gValueHolder.offsetX + (82.0f+0.0f)*gValueHolder.Hi_w,gValueHolder.offsetY + (56.0f+0.0f)*gValueHolder.Hi_h,(480.0f+0.0f)*gValueHolder.Hi_w,(280.0f)*gValueHolder.Hi_h), mes_gotprize);
					break;
				case 11:
					GUI.DrawTexture(new Rect(gValueHolder.offsetX + (75.0f+0.0f)*gValueHolder.Hi_w,gValueHolder.offsetY + (102.0f+0.0f)*gValueHolder.Hi_h,(480.0f+0.0f)*gValueHolder.Hi_w,(440.0f)*gValueHolder.Hi_h), mes_newprize);
					break;
				case 12:
					GUI.DrawTexture(new Rect(gValueHolder.offsetX + (88.0f+0.0f)*gValueHolder.Hi_w,gValueHolder.offsetY + (56.0f+0.0f)*gValueHolder.Hi_h,(496.0f+0.0f)*gValueHolder.Hi_w,(376.0f)*gValueHolder.Hi_h), mes_sizemax);
					break;
				case 13:
					GUI.DrawTexture(new Rect(gValueHolder.offsetX + (88.0f+0.0f)*gValueHolder.Hi_w,gValueHolder.offsetY + (56.0f+0.0f)*gValueHolder.Hi_h,(496.0f+0.0f)*gValueHolder.Hi_w,(376.0f)*gValueHolder.Hi_h), mes_sizemin);
					break;
				default:
					break;
			}
		}
	}
}
