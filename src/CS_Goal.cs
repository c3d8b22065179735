/*
 * When another collider enters this object's trigger, it searches that collider's object and up to
 * four of its parents for a CS_Prize. If one is found and it is not already flagged as goaled, it
 * reads the prize's type, index and size, erases the prize and reports those values to the game
 * manager. Awake stores the game manager reference, and OnTriggerEnter needs it to be set before
 * any trigger fires.
 */
using UnityEngine;

public class CS_Goal : MonoBehaviour {

	//ゲームマネージャ
	private CS_GameManager gGameManager;

	public CS_Goal () {
	}

	// Use this for initialization
	void Awake () {

		//GameManagerを探す
		GameObject tGameManager = GameObject.FindWithTag("PrizeManager");
		tGameManager = GameObject.Find ("GameManager");
		if (tGameManager == null) {
			print ("ゲームマネージャが見つからないおかしい：ゴールより");
		}
		//ゲームマネージャスクリプトを保持
		gGameManager = tGameManager.GetComponent<CS_GameManager> ();

	}
	
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 景品とぶつかった時の処理
	/// </summary>
	/// <param name="other">Other.</param>
	private void OnTriggerEnter(Collider other) {

		//子供オブジェクトの場合は
		CS_Prize tPrizeScript = null;

		// Look on the hit object first, then on each parent in turn, and stop at the first
		// CS_Prize found. For example, a collider on a grandchild of the prize is matched at the
		// second parent step.
		Transform tTransform = other.gameObject.transform;

		if (tTransform != null) {
			tPrizeScript = tTransform.GetComponent<CS_Prize> ();
		}

		if (tPrizeScript == null) {
			// Once tTransform reaches null, it stays null for every later step, so a shallow
			// hierarchy stops without error.
			tTransform = (tTransform != null) ? tTransform.parent : null;
			if (tTransform != null) {
				tPrizeScript = tTransform.GetComponent<CS_Prize> ();
			}
		}
		if (tPrizeScript == null) {
			tTransform = (tTransform != null) ? tTransform.parent : null;
			if (tTransform != null) {
				tPrizeScript = tTransform.GetComponent<CS_Prize> ();
			}
		}
		if (tPrizeScript == null) {
			tTransform = (tTransform != null) ? tTransform.parent : null;
			if (tTransform != null) {
				tPrizeScript = tTransform.GetComponent<CS_Prize> ();
			}
		}
		if (tPrizeScript == null) {
			tTransform = (tTransform != null) ? tTransform.parent : null;
			if (tTransform != null) {
				tPrizeScript = tTransform.GetComponent<CS_Prize> ();
			}
		}


		if (tPrizeScript == null) {
			print ("ゴール：なんだか不明のものとヒットした");
		} else {
			//すでに獲得済みフラグが立っているなら
			if (tPrizeScript.pGoaled) {
				print("ゴール：チェック済みの景品がまたヒットしてますわ");
				return;
			}


			//景品のメンバ取得
			int tType = tPrizeScript.pType;
			// Read these values before Erase because they are passed to the manager after the
			// prize is erased.
			int tIndex = tPrizeScript.pPrizeIndex;
			int tSize = tPrizeScript.pSize;

			//取れたら消滅させる
			tPrizeScript.Erase ();
			gGameManager.PrizeGoaled (tType, tIndex,tSize);
		}
	}
}
