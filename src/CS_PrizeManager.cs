/*
 * Spawns, tracks, saves and restores prize objects for two play areas and for a catalog display.
 * GeneratePrizes rolls how many prizes there are, their sizes and their kinds from CS_ValueHolder
 * data, then places each one through MakePrize. MakePrize instantiates a prefab, appends it to
 * prizeArray_0 or prizeArray_1 and tells its CS_Prize which list and index it has. SavePrizes
 * writes a list to PlayerPrefs as underscore-joined strings, and LoadPrizes clears the list,
 * parses those strings back and rebuilds the prizes through MakePrize. Reset and Reload use
 * gValueHolder.gameType to pick which area is generated or loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_PrizeManager : MonoBehaviour
{
	/// <summary>
	/// Prefab returned by SelectPrefab for type 5; it is used in place of a Resources load.
	/// </summary>
	public GameObject Pf_Hatena;
	CS_ValueHolder gValueHolder;

	/// <summary>
	/// A prize's position in this list is the index its CS_Prize was given, so removals must go
	/// through RemoveFromPrizeArray to keep the two in step.
	/// </summary>
	[HideInInspector] public List<GameObject> prizeArray_0;
	[HideInInspector] public List<GameObject> prizeArray_1;
	/// <summary>
	/// Catalog prizes are only displayed and are never numbered; ClearCatalogPrizes empties this
	/// list.
	/// </summary>
	[HideInInspector] public List<GameObject> prizeArray_catalog;

	/// <summary>
	/// The X bounds are rewritten by CheckColliders for the current gameType, while the Z bounds
	/// are set once in Awake.
	/// </summary>
	[HideInInspector] public float minX;
	[HideInInspector] public float maxX;
	[HideInInspector] public float minX_deposit;
	[HideInInspector] public float maxX_deposit;
	[HideInInspector] public float minZ;
	[HideInInspector] public float maxZ;
	[HideInInspector] public float maxZ_deposit;
	/// <summary>
	/// Inset used by GeneratePrizes to keep spawn positions away from the area edges; Awake sets it
	/// to 20.
	/// </summary>
	float margin;

	void Awake()
	{
		// Keeps the manager and its prize lists alive across scene loads.
		DontDestroyOnLoad(transform.gameObject);
		
		GameObject gObj = GameObject.FindWithTag("ValueHolder");
		if (gObj == null) {	print("バリューホルダがないよ！　プライズマネージャより");	}	//保険
		gValueHolder = gObj.GetComponent<CS_ValueHolder>();

		prizeArray_0 = new List<GameObject>();
		prizeArray_1 = new List<GameObject>();
		prizeArray_catalog = new List<GameObject>();
		
		margin = 20f;
		maxZ = 30f;
		minZ = -30f;
		// -30 + 25 + 1 gives -4.
		maxZ_deposit = minZ + 25f + 1f;
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void GameInit()
	{
	}

	//プレハブの選択
	public GameObject SelectPrefab(int theType, string thePrefabName)
	{
		// For any type other than 0 and 5, this stays null.
		GameObject pfObj = null;

		switch (theType)
		{
		case 0:	//プライズ
			// Loads from a Resources folder; Resources.Load returns null when nothing exists at
			// that path.
			string pre_path = "Pf/Prize/" + thePrefabName;
			pfObj = Resources.Load(pre_path) as GameObject;
			break;
		case 5:	//ハテナ
			pfObj = Pf_Hatena;
			break;
		}
		return pfObj;
	}

	//プライズ作成
	public void MakePrize(int theArrayNum, int theType, int thePrizeindex, float theScale, Vector3 thePosition, Quaternion theRotation, bool theReal)
	{
		//モデル生成
		string targetPrefabName = gValueHolder.prizeTable[thePrizeindex].prefab;
		// The prefab name always comes from prizeTable by thePrizeindex; for type 5 the name is
		// ignored and Pf_Hatena is used.
		GameObject targetPrefab = SelectPrefab(theType, targetPrefabName);
		// The prefab must carry a CS_Prize, because the result of GetComponent is used without a
		// check.
		GameObject prizeObj = Instantiate(targetPrefab, thePosition, theRotation);

		//配列に追加
		int arrayIndex = AddToPrizeArray(theArrayNum, prizeObj);

		//プライズに区画と番号をつける
		prizeObj.GetComponent<CS_Prize>().InitAsRealPrize(theArrayNum, arrayIndex, theType, thePrizeindex, theScale);

		//リアルでないなら、ダミーに
		if (!theReal) {	prizeObj.GetComponent<CS_Prize>().BecomeDummy();	}
	}

	//プライズ表示(カタログ用途)
	public void DisplayPrize(int theType, int thePrizeindex, Vector3 thePosition)
	{
		//モデル生成
		string targetPrefabName = gValueHolder.prizeTable[thePrizeindex].prefab;
		GameObject targetPrefab = SelectPrefab(theType, targetPrefabName);
		// Catalog copies always spawn unrotated and are kept apart from the play-area lists.
		GameObject prizeObj = Instantiate(targetPrefab, thePosition, Quaternion.identity);

		//配列に追加
		prizeArray_catalog.Add(prizeObj);

		//プライズに種類と番号をつける
		prizeObj.GetComponent<CS_Prize>().InitAsDisplayPrize(theType, thePrizeindex);
	}

	//引数の指定した配列の再構築
	public void GeneratePrizes(int theArrayNum)
	{
		// For any other array number, neither list is cleared or replaced.
		if (theArrayNum == 0)
		{
			if (prizeArray_0 != null)
			{
				if (0 < prizeArray_0.Count)
				{
					ClearRealPrizes(0);
				}
			}
			// ClearRealPrizes sets the field to null, so a fresh list must be assigned here before
			// MakePrize appends to it.
			prizeArray_0 = null;
			prizeArray_0 = new List<GameObject>();
		}
		else if (theArrayNum == 1)
		{
			if (prizeArray_1 != null)
			{
				if (0 < prizeArray_1.Count)
				{	
					ClearRealPrizes(1);
				}
			}
			prizeArray_1 = null;
			prizeArray_1 = new List<GameObject>();
		}
		
		////プライズの種類と数決める
		int sizeNumM, sizeNumS, sizeNumT;
		int getNum, getNumCand, rareBorder, kindNum;
		List<int> kindArray, candArray;
		int vinylFlg;

		//すごく取れやすい演出

		float randCoef = Random.value;
		// Random.value can return exactly 1, so it is capped to keep the coefficient below 1.
		if (randCoef == 1f) {	randCoef = 0.999f;	}

		// Early play (under 50 plays for type 0, under 40 otherwise) scales the roll by 0.8; for
		// example, 0.9 becomes 0.72.
		if (gValueHolder.gameType == 0) {
			if (gValueHolder.playcount_0 < 50) {
				randCoef *= 0.8f;
			}
		}	else {
			if (gValueHolder.playcount_1 < 40) {
				randCoef *= 0.8f;
			}
		}

		//ここでプライズ数、結構変更される
		sizeNumM = gValueHolder.GetSizeNum(0, randCoef);
		sizeNumS = gValueHolder.GetSizeNum(1, randCoef);
		sizeNumT = gValueHolder.GetSizeNum(2, randCoef);
		
		////プライズのスケール決める
		float scale;
		List<float> scaleList = new List<float>();
		
		//大きいプライズをList
		randCoef = gValueHolder.scale_max - gValueHolder.big_border;
		for (int i = 0; i < sizeNumM; i++) {
			// Multiplying two uniform values skews the result toward 0, so big scales cluster near
			// big_border. For example, big_border 1 and scale_max 2 with a product of 0.25 give
			// 1.25.
			scale = Random.value * Random.value;			//0~1で２乗で戻すベース
			scale = randCoef * scale + gValueHolder.big_border;
			scaleList.Add(scale);
		}
		
		//真ん中のプライズをListへ
		randCoef = gValueHolder.big_border - gValueHolder.small_border;
		for (int i = 0; i < sizeNumS; i++) {
			scale = Random.value * Random.value;			//0~1で２乗で返してる
			// Middle scales land in the upper half of [small_border, big_border]. For example,
			// with borders 0.5 and 1 and a product of 0.25, the value becomes 0.625 and then
			// 0.8125.
			scale = scale/2f + 0.5f;						//0.5~1で返すよ
			scale = randCoef * scale + gValueHolder.small_border;
			scaleList.Add(scale);
		}
		
		//小さいプライズをListへ
		randCoef = gValueHolder.small_border - gValueHolder.scale_min;
		for (int i = 0; i < sizeNumT; i++) {
			scale = Random.value * Random.value;		//0~1の値で２乗で返してる
			// Small scales go downward from small_border toward scale_min and cluster near
			// small_border.
			scale = gValueHolder.small_border + (-1f * randCoef) * scale;
			scaleList.Add(scale);
		}
		
		////以下、種類の選出
		List<int> kindIndexList = new List<int>();
		//ここでビニール出す場合の設定
		//池袋、りんくうだとこの値変わるので、ValueHolderで設定する
		if (gValueHolder.gameType == 0) {
			// For gameType 0, getNum and getNumCand are 0, so no unowned kinds are guaranteed.
			getNum = 0;
			getNumCand = 0;
			rareBorder = 1;
			vinylFlg = 0;

			randCoef = gValueHolder.GetVinylProbability();
			float probCoef = Random.value;
			// With vinyl probability p, a roll below p forces vinyl only (vinylFlg 1), a roll from
			// p up to 2p bans vinyl (vinylFlg -1), and anything else leaves the mix open (vinylFlg
			// 0). For example, p = 0.1 gives 10% vinyl, 10% no vinyl, 80% mixed.
			if (probCoef < randCoef * 2f) {
				if (probCoef < randCoef) {
					vinylFlg = 1;
					print("プライズマネージャ：ビニールが出ます");
				}	else {
					vinylFlg = -1;
					print("プライズマネージャ：ビニールは出ません");
				}
			}
		}	else {
			//所持率が低く、つまりとりやすい割合を先に勘定
			randCoef = gValueHolder.ownKindNum;
			randCoef /= gValueHolder.prizeTable.Length;
			if (randCoef <= 0.05) {
				// Rounding Random.value gives 0 or 1.
				getNum = (int)Mathf.Round(Random.value) + 2;		//2~3
				getNumCand = (int)Mathf.Floor(Random.value * 4f);
				if (getNumCand == 4) {	getNumCand = 3;	}
				getNumCand += 3;
				rareBorder = 5;
			}	else if (randCoef <= 0.3) {
				getNum = (int)Mathf.Round(Random.value) + 1;		//1~2
				getNumCand = (int)Mathf.Floor(Random.value * 3f);
				if (getNumCand == 3) {	getNumCand = 2;	}
				getNumCand += 3;
				rareBorder = 4;
			}	else if (randCoef <= 0.7) {
				if (Random.value < 0.25) {
					getNum = 2;		
				}	else {
					getNum = 1;	
				}
				getNumCand = (int)Mathf.Floor(Random.value * 3f);
				if (getNumCand == 3) {	getNumCand = 2;	}
				getNumCand += 2;
				rareBorder = 2;
			}	else if (randCoef < 1f){
				getNum = 1;
				getNumCand = (int)Mathf.Round(Random.value) + 1;		//1~2
				rareBorder = 1;
			}	else {
				getNum = 0;
				getNumCand = 0;
				rareBorder = 1;
			}
			
			// The guaranteed counts can never exceed the total number of prizes rolled above.
			if (scaleList.Count < getNum)		{	getNum = scaleList.Count;		}
			if (scaleList.Count < getNumCand)	{	getNumCand = scaleList.Count;	}		//あんまないはず

			vinylFlg = 0;
		}

		//プライズテーブル走査し、どの種類がオッケーかを調べる
		candArray = new List<int>();
		kindArray    = new List<int>();
		// Each index is added rarelity times, so a higher rarelity means a higher draw chance.
		// Unowned kinds go to candArray only when rarelity is at least rareBorder. Owned kinds go
		// to kindArray, filtered by style according to vinylFlg, and vinyl-only entries are added
		// once with no weighting.
		for (int i = 0; i < gValueHolder.prizeTable.Length; i++) {
			int own				= gValueHolder.prizeTable[i].own;
			int rareRand		= gValueHolder.prizeTable[i].rarelity;		//ここから、レアリティも読む

			if (own == 0) {	//未所持ならば
				if (rareBorder <= rareRand) {
					for (int j = 0; j < rareRand; j++) {
						candArray.Add(i);
					}
				}
			}	else {	//所持済みなら
				if (vinylFlg == 1) {
					if (gValueHolder.prizeTable[i].style == 1) {
						kindArray.Add(i);
					}
				}	else if (vinylFlg == -1) {
					if (gValueHolder.prizeTable[i].style == 0) {
						for (int j = 0; j < rareRand; j++) {
							kindArray.Add(i);
						}
					}
				}	else {
					for (int j = 0; j < rareRand; j++) {
						kindArray.Add(i);
					}
				}
			}
		}
		// Caps both counts to the entries available, so an empty candArray makes both 0.
		if (candArray.Count < getNum)		{	getNum		= candArray.Count;	}
		if (candArray.Count < getNumCand)	{	getNumCand	= candArray.Count;	}
		
		//プライズの種類決める(ビニール出す場合は決まってる)
		for (int i = 0; i < getNum; i++) {
			// Removing the drawn entry deletes only one copy, so a kind with several weighted
			// copies can be drawn again.
			int randIndex = (int)Mathf.Floor(Random.value * candArray.Count);		//0~
			if (randIndex == candArray.Count) {	randIndex--;	}					//Floorで飛んでくることはないので保険
			kindIndexList.Add(candArray[randIndex]);		//ここでプライズテーブルの順番をstore
			if (1 < candArray.Count)	{	candArray.RemoveAt(randIndex);	}	//最後の１つは消さない。げーめん終わっても呼ばれるので
		}
		
		//上のやつで入った、各所持状況での確率
		int realNum = getNumCand - getNum;
		candArray = null;
		candArray = new List<int>();
		for (int i = 0; i < realNum; i++) {
			int randIndex = (int)Mathf.Floor(Random.value * kindIndexList.Count);	//0~
			if (randIndex == kindIndexList.Count) {	randIndex--;	}				//Floorで飛んでくることはないので保険
			candArray.Add(kindIndexList[randIndex]);
		}
		//ちゃんと最後に入れる
		kindIndexList.AddRange(candArray);
		
		////プライズを、種類別に生成
		realNum = scaleList.Count - kindIndexList.Count;
		if (realNum < 0) {	print("種類判定のプログラムがめちゃおかしい");	}
		////プライズの有機度決める
		randCoef = Random.value;
		// kindNum is how many owned kinds (1–3) are drawn to fill the remaining slots. Drawing
		// fewer kinds means more copies of each.
		if (kindArray.Count == 0) {
			kindNum = 0;
		}	else if (randCoef < 0.2) {
			kindNum = 1;
		}	else if (randCoef < 0.4) {
			kindNum = 2;
		}	else {
			kindNum = 3;
		}
		
		//ビニール含めて、とれやすいのを調節するバグがめんどくさいので排除
		candArray = null;
		candArray = new List<int>();
		// With no owned kind available, every remaining slot uses one fallback: defaultKind for
		// gameType 0, otherwise the first chosen unowned kind.
		if (kindArray.Count == 0) {
			if (gValueHolder.gameType == 0) {
				candArray.Add(gValueHolder.defaultKind);
			}	else {
				candArray.Add(kindIndexList[0]);
			}
		}	else {
			//kindArrayをシャッフル
			for (int i = 0; i < kindNum; i++) {
				int randIndex = (int)Mathf.Floor(Random.value * kindArray.Count);		//0~
				if (randIndex == kindArray.Count) {	randIndex--;	}					//Floorで飛んでくることはないので保険
				candArray.Add(kindArray[randIndex]);
				if (1 < kindArray.Count)	{	kindArray.RemoveAt(randIndex);	}
			}
		}
		
		//vinyl等に従ってkindIndexArrayを裏付け
		for (int i = 0; i < realNum; i++) {
			int randIndex = (int)Mathf.Floor(Random.value * candArray.Count);		//0~
			if (randIndex == candArray.Count) {	randIndex--;	}					//Floorで飛んでくることはないので保険
			kindIndexList.Add(candArray[randIndex]);
		}
		
		//作って並べる
		if (kindIndexList.Count != scaleList.Count)	{	print("候補選択がすごくおかしい");	}
		// Each scale is paired with a kind removed at random, which shuffles sizes against kinds.
		for (int i = 0; i < scaleList.Count; i++) {
			int randIndex = (int)Mathf.Floor(Random.value * kindIndexList.Count);		//0~
			if (randIndex == kindIndexList.Count) {	randIndex--;	}					//Floorで飛んでくることはないので保険
			int kindIndex = kindIndexList[randIndex];
			kindIndexList.RemoveAt(randIndex);		//dummyとはいえ、在庫には入れたくない
			
			float prizeScale = scaleList[i];
			float xPos = 0, yPos = 0, zPos = 0;		//プライズのポジション条件
			bool condFlg = false;
			
			// Each try draws x and z in [0, 2*(30-margin)] and is accepted once either value
			// exceeds 25; at most 100 tries are made.
			for (int j = 0; j < 100; j++) {
				//基本は四隅
				xPos = (30f - margin) * 2 * Random.value;
				zPos = (30f - margin) * 2 * Random.value;
				
				if (xPos > 25f || zPos > 25f) {
					condFlg = true;
					break;
				}
			}
			
			// If no try was accepted, x is redrawn into the upper half [30-margin, 2*(30-margin)]
			// and z keeps its last draw.
			if (!condFlg) {	//100回繰り返し終わって
				xPos = (30f - margin) * Random.value + (30f - margin);
			}
			// Adding margin and subtracting 30 centres the range on 0. For example, with margin
			// 20, x 15 becomes 5.
			xPos += margin;
			zPos += margin;
			xPos -= 30f;
			zPos -= 30f;
			
			//表側裏側最終調整
			//前Xだと0~60を狙ってるけど、60付近は池袋で穴
			xPos -= 30f;
			if (theArrayNum == 0) {
				xPos *= -1f;
			}
			
			//yPosは適当
			yPos = (120f - margin*2) * Random.value + margin;
			
			// The list is chosen by gameType, which equals theArrayNum in the calls Reset makes.
			MakePrize(gValueHolder.gameType, 0, kindIndex, prizeScale, new Vector3(xPos, yPos, zPos), Random.rotation, true);
		}
	}
	
	/// <summary>
	/// Returns the zero-based index of the prize just appended.
	/// </summary>
	public int AddToPrizeArray(int theArrayNum, GameObject thePrize)
	{
		int index;
		if (theArrayNum == 0)	{	prizeArray_0.Add(thePrize);	index = prizeArray_0.Count;	}
		else					{	prizeArray_1.Add(thePrize);	index = prizeArray_1.Count;	}
		
		return index - 1;
	}

	/// <summary>
	/// After RemoveAt, later prizes shift down by one and are renumbered. For example, removing
	/// index 2 of 5 turns the old indices 3 and 4 into 2 and 3.
	/// </summary>
	public void RemoveFromPrizeArray(int theArrayNum, int theIndex)
	{
		if (theArrayNum == 0)
		{
			prizeArray_0.RemoveAt(theIndex);
			for (int i = theIndex; i < prizeArray_0.Count; i++) {
				GameObject tempObj = prizeArray_0[i];
				tempObj.GetComponent<CS_Prize>().ReNumber(i);
			}
		}
		else
		{
			prizeArray_1.RemoveAt(theIndex);
			for (int i = theIndex; i < prizeArray_1.Count; i++) {
				GameObject tempObj = prizeArray_1[i];
				tempObj.GetComponent<CS_Prize>().ReNumber(i);
			}
		}
	}

	/// <summary>
	/// Erases from the end backward and skips entries that compare equal to null. The list is then
	/// set to null, so callers must assign a new one.
	/// </summary>
	public void ClearRealPrizes(int theArrayNum)
	{
		if (theArrayNum == 0)
		{
			if (prizeArray_0 != null) {	
				if (0 < prizeArray_0.Count) {
					for (int i = prizeArray_0.Count-1; 0 <= i; i--) {
						GameObject tempObj = prizeArray_0[i];
						if (tempObj != null) {	tempObj.GetComponent<CS_Prize>().Erase();	}
					}
				}
				prizeArray_0 = null;
			}
		}
		else if (theArrayNum == 1)
		{
			if (prizeArray_1 != null) {	
				if (0 < prizeArray_1.Count) {
					for (int i = prizeArray_1.Count-1; 0 <= i; i--) {
						GameObject tempObj = prizeArray_1[i];
						if (tempObj != null) {	tempObj.GetComponent<CS_Prize>().Erase();	}
					}
				}
				prizeArray_1 = null;
			}
		}
		// Frees assets that are no longer referenced, such as prefabs loaded through Resources.
		Resources.UnloadUnusedAssets();
	}

	public void ClearCatalogPrizes()
	{
		// Walking backward lets RemoveAt(i) run without shifting entries not yet visited.
		for (int i = prizeArray_catalog.Count-1; 0 <= i; i--) {
			GameObject tempObj = prizeArray_catalog[i];
			tempObj.GetComponent<CS_Prize>().Erase();
			prizeArray_catalog.RemoveAt(i);
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Regenerates the current game's area and loads the other area from its save as dummies.
	/// </summary>
	public void Reset()
	{
		if (gValueHolder.gameType == 0) {
			GeneratePrizes(0);		//作る
			LoadPrizes(1, false);	//読む
		}	else {
			GeneratePrizes(1);
			LoadPrizes(0, false);
		}
	}
	
	/// <summary>
	/// Loads both areas from their saves; only the current game's area is loaded as real prizes.
	/// </summary>
	public void Reload()
	{
		if (gValueHolder.gameType == 0) {
			LoadPrizes(0, true);	//読む
			LoadPrizes(1, false);	//読む
		}	else {			
			LoadPrizes(1, true);
			LoadPrizes(0, false);
		}
	}

//物理エンジンで使ってた、重力OFFの関数たち
	
	public void RestrainPrizes(int theArrayNum)
	{
		// Both branches call StopRotation on every prize; any non-zero value selects area 1.
		if (theArrayNum == 0)
		{
			foreach (GameObject prizeObj in prizeArray_0) {	prizeObj.GetComponent<CS_Prize>().StopRotation();	}
		}
		else
		{
			foreach (GameObject prizeObj in prizeArray_1) {	prizeObj.GetComponent<CS_Prize>().StopRotation();	}
		}
	}
	
	/// <summary>
	/// Same as RestrainPrizes, but each prize also gets SetMass(false).
	/// </summary>
	public void ReleasePrizes(int theArrayNum)
	{
		if (theArrayNum == 0)
		{
			foreach (GameObject prizeObj in prizeArray_0) {	
				prizeObj.GetComponent<CS_Prize>().StopRotation();
				prizeObj.GetComponent<CS_Prize>().SetMass(false);
			}
		}
		else
		{
			foreach (GameObject prizeObj in prizeArray_1) {	
				prizeObj.GetComponent<CS_Prize>().StopRotation();
				prizeObj.GetComponent<CS_Prize>().SetMass(false);
			}
		}
	}

//プライズセーブ
	
	public void SavePrizes(int theArrayNum)
	{
		//条件で内容読み分け
		List<GameObject> targetArray;
		string keyword;
		
		// Any non-zero value writes the area 1 keys.
		if (theArrayNum == 0)
		{
			targetArray = prizeArray_0;
			keyword = "prizes0";
		}
		else
		{
			targetArray = prizeArray_1;
			keyword = "prizes1";
		}
		
		print("PrizeManager:セーブするにあたり、リストを＝で参照した。長さは" + targetArray.Count);
		
		
		////プライズ情報を保存
		string s_pType = string.Empty;
		string s_prizeID = string.Empty;
		string s_Scale = string.Empty;
		string s_posX = string.Empty;
		string s_posY = string.Empty;
		string s_posZ = string.Empty;
		string s_rotX = string.Empty;
		string s_rotY = string.Empty;
		string s_rotZ = string.Empty;
		string s_rotW = string.Empty;
		
		// Ten parallel strings get one underscore-separated field per prize. Null entries are
		// skipped.
		for (int i = 0; i < targetArray.Count; i++)
		{
			GameObject targetObj = targetArray[i];
			if (targetObj != null)
			{
				// The separator depends on i, not on prior writes, so a null first entry leaves a
				// leading empty field, which LoadPrizes skips.
				if (0 < i) {
					s_pType += "_";
					s_prizeID += "_";
					s_Scale += "_";
					s_posX += "_";
					s_posY += "_";
					s_posZ += "_";
					s_rotX += "_";
					s_rotY += "_";
					s_rotZ += "_";
					s_rotW += "_";
				}
				
				CS_Prize tempPrize = targetObj.GetComponent<CS_Prize>();
				Transform tempTransform = targetObj.transform;
				s_pType += tempPrize.pType;
				s_prizeID += tempPrize.pPrizeID;
				s_Scale += tempPrize.pScale;
				s_posX += tempTransform.position.x;
				s_posY += tempTransform.position.y;
				s_posZ += tempTransform.position.z;
				s_rotX += tempTransform.rotation.x;
				s_rotY += tempTransform.rotation.y;
				s_rotZ += tempTransform.rotation.z;
				s_rotW += tempTransform.rotation.w;
			}
		}
		
		PlayerPrefs.SetString(keyword + "_type", s_pType);
		// The key name aside, this stores pPrizeID, which LoadPrizes matches against prizeTable
		// ids.
		PlayerPrefs.SetString(keyword + "_hashIndex", s_prizeID);
		PlayerPrefs.SetString(keyword + "_scale", s_Scale);
		PlayerPrefs.SetString(keyword + "_posX", s_posX);
		PlayerPrefs.SetString(keyword + "_posY", s_posY);
		PlayerPrefs.SetString(keyword + "_posZ",s_posZ);
		PlayerPrefs.SetString(keyword + "_rotX",s_rotX);
		PlayerPrefs.SetString(keyword + "_rotY",s_rotY);
		PlayerPrefs.SetString(keyword + "_rotZ",s_rotZ);
		PlayerPrefs.SetString(keyword + "_rotW",s_rotW);
	}
	
	public void LoadPrizes(int theGameType, bool theReal)
	{
		string keyWord;
		// Any non-zero value selects area 1.
		if (theGameType == 0) {
			ClearRealPrizes(0);
			// The list must be replaced because ClearRealPrizes leaves it null.
			prizeArray_0 = new List<GameObject>();		//これが空配列だと、リストの最初からだめになる
			keyWord = "prizes0";
		}	else {
			ClearRealPrizes(1);	//池袋でリフレッシュしてるの見た気が
			prizeArray_1 = new List<GameObject>();
			keyWord = "prizes1";
		}
		
		//あれば展開
		////プライズ生成
		string s_pType = PlayerPrefs.GetString(keyWord + "_type", string.Empty);
		
		// With no saved type string, the area is left empty.
		if (s_pType != string.Empty)
		{
			string s_prizeID = PlayerPrefs.GetString(keyWord + "_hashIndex", string.Empty);
			string s_Scale = PlayerPrefs.GetString(keyWord + "_scale", string.Empty);
			string s_posX = PlayerPrefs.GetString(keyWord + "_posX", string.Empty);
			string s_posY = PlayerPrefs.GetString(keyWord + "_posY", string.Empty);
			string s_posZ = PlayerPrefs.GetString(keyWord + "_posZ",string.Empty);
			string s_rotX = PlayerPrefs.GetString(keyWord + "_rotX",string.Empty);
			string s_rotY = PlayerPrefs.GetString(keyWord + "_rotY",string.Empty);
			string s_rotZ = PlayerPrefs.GetString(keyWord + "_rotZ",string.Empty);
			string s_rotW = PlayerPrefs.GetString(keyWord + "_rotW",string.Empty);
			
			string[] s_pType_array = s_pType.Split('_');
			string[] s_prizeID_array = s_prizeID.Split('_');
			string[] s_Scale_array = s_Scale.Split('_');
			string[] s_posX_array = s_posX.Split('_');
			string[] s_posY_array = s_posY.Split('_');
			string[] s_posZ_array = s_posZ.Split('_');
			string[] s_rotX_array = s_rotX.Split('_');
			string[] s_rotY_array = s_rotY.Split('_');
			string[] s_rotZ_array = s_rotZ.Split('_');
			string[] s_rotW_array = s_rotW.Split('_');
			
			// Fields are read by the same index from every array, so each saved string needs at
			// least as many fields as the type string.
			for (int i = 0; i < s_pType_array.Length; i++)
			{
				string token_posX = s_posX_array[i];
				string token_posY = s_posY_array[i];
				string token_posZ = s_posZ_array[i];
				
				// Fields with an empty X position are skipped.
				if (0 < token_posX.Length)
				{
					Vector3 thePosition = new Vector3(float.Parse(token_posX), float.Parse(token_posY), float.Parse(token_posZ));
					
					string token_rotX = s_rotX_array[i];
					string token_rotY = s_rotY_array[i];
					string token_rotZ = s_rotZ_array[i];
					string token_rotW = s_rotW_array[i];
					Quaternion theRotation = new Quaternion(float.Parse(token_rotX), float.Parse(token_rotY), float.Parse(token_rotZ), float.Parse(token_rotW));
					
					string type_token = s_pType_array[i];
					string prizeID_token = s_prizeID_array[i];
					string scale_token = s_Scale_array[i];
					int prizeID = int.Parse(prizeID_token);

					//プライズハッシュを経由して、プライズテーブルの添え字を作る	((こっちで、numberだけ持っておいても遅いだけだからOK
					int arrayNum = 0;
					// Finds the table index for the saved id. An id missing from prizeTable ends the
					// search at its length, and that prize is passed over.
					while (arrayNum < gValueHolder.prizeTable.Length) {
						if (gValueHolder.prizeTable[arrayNum].id == prizeID) {	
							break;
						}	else {
							arrayNum++;
						}
					}
					
					//プライズ生成
					if (arrayNum < gValueHolder.prizeTable.Length) {
						// The saved type token picks the prefab source (0 loads from Resources, 5
						// uses Pf_Hatena).
						MakePrize(theGameType, int.Parse(type_token), arrayNum, float.Parse(scale_token), thePosition, theRotation, theReal);
					}
				}
			}
		}

		// CheckColliders walks the current gameType's list, not necessarily the one just loaded.
		CheckColliders(true);
	}

	public void CheckColliders(bool theIsHit)
	{
		//前後の境界、左右が最初ここに来るのでそのまま
		List<GameObject> targetArray;
		// gameType 0 spans x 0 to 60 with the deposit at 34 to 60; otherwise x spans -60 to 0 with
		// the deposit at -60 to -34.
		if (gValueHolder.gameType == 0) {
			minX = 0f;
			maxX = 60f;
			minX_deposit = maxX - 25f - 1f;
			maxX_deposit = maxX;
			targetArray = prizeArray_0;
		}	else {
			minX = -60f;
			maxX = 0f;
			minX_deposit = minX;
			maxX_deposit = minX + 25f + 1f;
			targetArray = prizeArray_1;
		}

		for (int i = 0; i < targetArray.Count; i++) {
			GameObject prizeObj = targetArray[i];
			prizeObj.GetComponent<CS_Prize>().CheckColliders(theIsHit);
		}
	}
}
