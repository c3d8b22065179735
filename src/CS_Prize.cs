/*
 * Drives one prize object in one of two modes. InitAsRealPrize finds the prize manager and value
 * holder by tag and rescales the rigidbody hierarchy while its joints are detached, then
 * reattaches the joints and sets masses. The manager tracks the prize by pArrayNum and pIndex, and
 * Erase reports its removal there once. InitAsDisplayPrize instead makes a catalog copy that
 * Update moves with the on-screen catalog's animated transform. Awake's mesh and collider lists
 * feed SetTexture and CheckColliders, which switches collision detection on the collider parents
 * by position against the manager's bounds.
 */
using UnityEngine;
using System; //Exc
using System.Collections.Generic; //List

public class CS_Prize : MonoBehaviour {

	/// <summary>
	/// Must carry a FixedJoint; InitAsRealPrize detaches it and reattaches it to this object's own
	/// Rigidbody.
	/// </summary>
	public GameObject boneRoot;
	/// <summary>
	/// Up to 14 mesh slots; each non-null one must carry CS_ChangeTexture for SetTexture to work.
	/// </summary>
	public GameObject mesh_0;
	public GameObject mesh_1;
	public GameObject mesh_2;
	public GameObject mesh_3;
	public GameObject mesh_4;
    public GameObject mesh_5;
	public GameObject mesh_6;
	public GameObject mesh_7;
	public GameObject mesh_8;
	public GameObject mesh_9;
	public GameObject mesh_10;
	public GameObject mesh_11;
	public GameObject mesh_12;
	public GameObject mesh_13;
	 
	/// <summary>
	/// Up to 11 collider slots; each must have a parent, whose Rigidbody CheckColliders switches.
	/// </summary>
	public GameObject colliderObj_0;
	public GameObject colliderObj_1;
	public GameObject colliderObj_2;
	public GameObject colliderObj_3;
	public GameObject colliderObj_4;
	public GameObject colliderObj_5;
	public GameObject colliderObj_6;
	public GameObject colliderObj_7;
	public GameObject colliderObj_8;
	public GameObject colliderObj_9;
	public GameObject colliderObj_10;

	private CS_PrizeManager gPrizeManager;
	private CS_ValueHolder gValueHolder;	
	private CS_OnScreenCatalog gOnScreenCatalog;

	[HideInInspector]
	public bool forCatalog;
	[HideInInspector]
	public int pArrayNum;
	[HideInInspector]
	public int pIndex;
	[HideInInspector]
	public int pType;
	[HideInInspector]
	public int pPrizeIndex;
	[HideInInspector]
	public int pPrizeID;
	/// <summary>
	/// The scale argument as passed, without the kind scale InitAsRealPrize multiplies in
	/// afterwards; SetMass uses this value.
	/// </summary>
	[HideInInspector]
	public float pScale;
	[HideInInspector]
	public int pSize;
	
	/// <summary>
	/// Set once Erase has reported the removal, so the manager is told at most once.
	/// </summary>
	[HideInInspector]
	public bool pGoaled;

	private List<GameObject> pChangeTextureChildren;
	private List<GameObject> pColliderChildren;
	private Vector3 defaultCatalogPosition;

	void Awake () {
		pChangeTextureChildren = new List<GameObject>();
		// Null slots are skipped, so list order follows slot order but list indices need not match
		// slot numbers.
		if (mesh_0 != null) {
			pChangeTextureChildren.Add (mesh_0);
		} 
		if (mesh_1 != null) {
			pChangeTextureChildren.Add (mesh_1);
		} 
		if (mesh_2 != null) {
			pChangeTextureChildren.Add (mesh_2);
		} 
		if (mesh_3 != null) {
			pChangeTextureChildren.Add (mesh_3);
		} 
		if (mesh_4 != null) {
			pChangeTextureChildren.Add (mesh_4);
		}
        if (mesh_5 != null)
        {
            pChangeTextureChildren.Add(mesh_5);
        }
		if (mesh_6 != null) {
			pChangeTextureChildren.Add (mesh_6);
		} 
		if (mesh_7 != null) {
			pChangeTextureChildren.Add (mesh_7);
		} 
		if (mesh_8 != null) {
			pChangeTextureChildren.Add (mesh_8);
		} 
		if (mesh_9 != null) {
			pChangeTextureChildren.Add (mesh_9);
		} 
		if (mesh_10 != null) {
			pChangeTextureChildren.Add (mesh_10);
		}
		if (mesh_11 != null) {
			pChangeTextureChildren.Add (mesh_11);
		} 
		if (mesh_12 != null) {
			pChangeTextureChildren.Add (mesh_12);
		} 
		if (mesh_13 != null) {
			pChangeTextureChildren.Add (mesh_13);
		}

		pColliderChildren = new List<GameObject>();
		if (colliderObj_0 != null) {
			pColliderChildren.Add (colliderObj_0);
		} 
		if (colliderObj_1 != null) {
			pColliderChildren.Add (colliderObj_1);
		} 
		if (colliderObj_2 != null) {
			pColliderChildren.Add (colliderObj_2);
		} 
		if (colliderObj_3 != null) {
			pColliderChildren.Add (colliderObj_3);
		} 
		if (colliderObj_4 != null) {
			pColliderChildren.Add (colliderObj_4);
		} 
		if (colliderObj_5 != null) {
			pColliderChildren.Add (colliderObj_5);
		}
		if (colliderObj_6 != null) {
			pColliderChildren.Add (colliderObj_6);
		} 
		if (colliderObj_7 != null) {
			pColliderChildren.Add (colliderObj_7);
		} 
		if (colliderObj_8 != null) {
			pColliderChildren.Add (colliderObj_8);
		} 
		if (colliderObj_9 != null) {
			pColliderChildren.Add (colliderObj_9);
		} 
		if (colliderObj_10 != null) {
			pColliderChildren.Add (colliderObj_10);
		}
		
		pGoaled = false;
	}

	void Start () {
	}
	
	void Update () {
		if (forCatalog) {
			// Rotation is copied from the catalog's animated transform, and position is that
			// transform's position offset by the place captured in InitAsDisplayPrize.
			this.transform.rotation = gOnScreenCatalog.pAnimeTransform.rotation;
			this.transform.position = defaultCatalogPosition + gOnScreenCatalog.pAnimeTransform.position;
		}
	}
	
	void FixedUpdate () {
		// Prizes at y -130 or below are removed; Erase also reports them unless already reported.
		if (GetComponent<Rigidbody>().position.y <= -130) {
			Erase();
		}
	}

	//---------------------------------------------------
	//インスペクタでの設定が書換わったりしない！
	//---------------------------------------------------
	public void InitAsRealPrize(int theArrayNum, int theIndex, int theType, int thePrizeindex, float theScale) {
		forCatalog = false;
		
		GameObject thePrizeManagerObject = GameObject.FindWithTag("PrizeManager");
		if (thePrizeManagerObject == null) {
			print ("PrizeManagerが見つからないおかしい：プライズより");
		}
		gPrizeManager = thePrizeManagerObject.GetComponent<CS_PrizeManager>();
		
		GameObject theValueHolderObject = GameObject.FindWithTag("ValueHolder");
		if (theValueHolderObject == null) {
			print ("ValueHolderが見つからないおかしい：プライズより");
		}
		gValueHolder = theValueHolderObject.GetComponent<CS_ValueHolder>();
		
		pArrayNum = theArrayNum;
		pIndex = theIndex;
		pType = theType;
		pPrizeIndex =thePrizeindex;
		pScale = theScale;
		pPrizeID = gValueHolder.prizeTable [pPrizeIndex].id;
		pSize = gValueHolder.prizeTable [pPrizeIndex].size;
		// Mathf.Round sends halves to the even neighbour: size 3 at scale 1.5 gives 4.5, stored as
		// 4.
		pSize = (int)Mathf.Round (pScale * pSize);
		
		int theKindNum = gValueHolder.prizeTable [pPrizeIndex].kind;
		//サイズを決めるかんじもケース分けで書く
		float kindS = gValueHolder.kindScale [theKindNum];
		// From here theScale includes the kind scale, so localScale and the mass factors use the
		// combined value while pScale keeps the plain one.
		theScale = theScale * kindS;

		//テクスチャは特定の型のプライズだけに貼りかえる
		string t_normal = string.Empty;
		// Only style 1 gets a normal-map name, zero-padded to two digits: kind 7 gives normal_07
		// and kind 12 gives normal_12; otherwise t_normal stays empty.
		if (gValueHolder.prizeTable [pPrizeIndex].style == 1) {
			if (theKindNum < 10) {
				t_normal = "normal_0" + theKindNum;
			} else {
				t_normal = "normal_" + theKindNum;
			}
		}
		SetTexture (gValueHolder.prizeTable [pPrizeIndex].texture, t_normal);
		
		//------------------------------------------------
		//リジッドボディは全部いちどキネマティックへ
		//そして無効
		//ベジェオブジェクトなんかは特にそのままだと大変重い
		//------------------------------------------------
		Rigidbody[] rigidBodyArray = gameObject.GetComponentsInChildren<Rigidbody>();
		// Bodies stay kinematic until scaling and joint detachment are done, then are all released
		// together further down.
		foreach (Rigidbody rb in rigidBodyArray) {
			rb.isKinematic = true;
		}
		GetComponent<Rigidbody>().isKinematic = true;
		
		//-------------------------------------------------
		//ジョイントは([続き]のためにジョイントが接続したボディを記録し、)
		//-------------------------------------------------
		CharacterJoint[] characterJointArray = gameObject.GetComponentsInChildren<CharacterJoint>();
		// Connected bodies are stored in joint-array order, so the index loops below reattach each
		// joint to its own former body.
		List<Rigidbody> cBodyNumList = new List<Rigidbody>();
		foreach (CharacterJoint cj in characterJointArray) {
			cBodyNumList.Add(cj.connectedBody);
			cj.connectedBody = null;
		}
		HingeJoint[] hingeJointArray = gameObject.GetComponentsInChildren<HingeJoint>();
		List<Rigidbody> hBodyNumList = new List<Rigidbody>();
		foreach (HingeJoint hj in hingeJointArray) {
			hBodyNumList.Add(hj.connectedBody);
			hj.connectedBody = null;
		}
		//心棒についてもジョイントを切る
		FixedJoint rootJoint = boneRoot.GetComponent<FixedJoint>();
		rootJoint.connectedBody = null;
		
		//------------------------------------------------
		//スケール変更
		//------------------------------------------------
		transform.localScale = new Vector3 (theScale, theScale, theScale);
		
		//--------------------------------------------------
		//リジッドボディを元へもどす[続き]
		//--------------------------------------------------
		foreach (Rigidbody rb in rigidBodyArray) {
			rb.isKinematic = false;
		}
		GetComponent<Rigidbody>().isKinematic = false;
		
		//-------------------------------------------------
		//ジョイントを、外して位置も変えて加える[続き]
		//-------------------------------------------------
		int i = 0;
		for (i = 0; i < characterJointArray.Length; i++) {
			characterJointArray[i].connectedBody = cBodyNumList[i];
		}

		for (i = 0; i < hingeJointArray.Length; i++) {
			hingeJointArray[i].connectedBody = hBodyNumList[i];
		}

		// The root joint goes back to this object's own Rigidbody, whatever it was connected to
		// before.
		rootJoint.connectedBody = GetComponent<Rigidbody>();
		
		//------------------------------------------------
		//質量に係数を掛ける
		//------------------------------------------------
		//サイズ比較し、大きくなったら重くする
		foreach (Rigidbody rb in rigidBodyArray) {
			// GetComponentsInChildren includes this object, so every body, root included, is
			// scaled by the value holder's coefficient for the combined scale and style.
			rb.mass = rb.mass * gValueHolder.GetWeightCoefficient (theScale, gValueHolder.prizeTable [pPrizeIndex].style);
		}
		//-------------------------------------------------
		//スケール：立方体
		//-------------------------------------------------
		GetComponent<Rigidbody>().mass = GetComponent<Rigidbody>().mass * Mathf.Pow (theScale, 3);
		
		// SetMass then assigns the root mass outright as 1000 * pScale, replacing the product just
		// computed; StopRotation clears motion picked up while rescaling.
		SetMass (true);
		StopRotation ();
	}

	//---------------------------------------------------------------
	//カタログ展示用インスタンス
	//---------------------------------------------------------------
	public void InitAsDisplayPrize (int theType, int thePrizeindex) {
		
		// Captured first, as the base position that Update adds the catalog animation's offset to.
		defaultCatalogPosition = transform.position;

		forCatalog = true;

		GameObject theOnScreenCatalogObject = GameObject.FindWithTag("OnScreenCatalog");
		if (theOnScreenCatalogObject == null) { print ("コインがオンスクリーンカタログを発見できない"); }
		gOnScreenCatalog = theOnScreenCatalogObject.GetComponent<CS_OnScreenCatalog> ();
		
		GameObject theValueHolderObject = GameObject.FindWithTag("ValueHolder");
		if (theValueHolderObject == null) {
			print ("ValueHolderが見つからないおかしい：コインより");
		}
		gValueHolder = theValueHolderObject.GetComponent<CS_ValueHolder>();
		GameObject thePrizeManagerObject = GameObject.FindWithTag("PrizeManager");
		if (thePrizeManagerObject == null) {
			print ("PrizeManagerが見つからないおかしい：コインより");
		}
		gPrizeManager = thePrizeManagerObject.GetComponent<CS_PrizeManager>();
		
		pType = theType;
		pPrizeIndex = thePrizeindex;

		//オンスクリーン(type00)だけスケールを変更する
		if (pType == 0) {
			int theKindNum = gValueHolder.prizeTable [pPrizeIndex].kind;
			float kindS = gValueHolder.kindScale[theKindNum];
			kindS *= gValueHolder.scale_title;
			transform.localScale = new Vector3 (kindS, kindS, kindS);
		}

		string t_normal = string.Empty;
		if (gValueHolder.prizeTable [pPrizeIndex].style == 1) {
			if (gValueHolder.prizeTable [pPrizeIndex].kind < 10) {
				t_normal = "normal_0" + gValueHolder.prizeTable [pPrizeIndex].kind;
			} else {
				t_normal = "normal_" + gValueHolder.prizeTable [pPrizeIndex].kind;
			}
		}
		if (pType == 0) {
			SetTexture (gValueHolder.prizeTable [pPrizeIndex].texture, t_normal);
		}

		//インターフェイスのレイヤーへ
		foreach (Transform child in this.transform) {
			child.gameObject.layer = 10;
			foreach (Transform theGrandChild in child) {
				theGrandChild.gameObject.layer = 10;
			}
		}
		
		//ダミー化[if(type==00)]
		if (pType == 0) {
			BecomeDummy ();
		}
	}

	//-----------------------------------------------
	//ダミーになる
	//-----------------------------------------------
	public void BecomeDummy() {
		// The array includes this object's own Rigidbody, which is set again below. Colliders are
		// removed with Destroy, which takes effect after the current frame's update.
		Rigidbody[] rigidBodyArray = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in rigidBodyArray) {
			rb.isKinematic = true; //すでに作動し終わった：無条件にキネマティックに
			rb.detectCollisions = false; //コリジョン判定
		}
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().detectCollisions = false; //コリジョン判定
		
		Collider[] colliderArray = gameObject.GetComponentsInChildren<Collider>();
		foreach(Collider c in colliderArray) {
			Destroy (c);
		}
	}
	
	//---------------------------------------------------------
	//テクスチャの設定変更
	//---------------------------------------------------------
	public void SetTexture (string theTexturePath, string theNormalPath) {
		//それぞれのテクスチャに受け渡す
		for (int i = 0; i < pChangeTextureChildren.Count; i++) {
			GameObject mesh = pChangeTextureChildren[i];
			mesh.GetComponent<CS_ChangeTexture>().SetTexture(theTexturePath, theNormalPath);
		}
	}
	
	//---------------------------------------------------
	//消えるとき消えるindex番号記録の並びを書きかえる[セットナンバー]
	//---------------------------------------------------
	public void ReNumber(int theIndex) {
		// Erase passes pIndex to RemoveFromPrizeArray, so it must match the prize's current slot
		// in the manager's array.
		pIndex = theIndex;
	}
	
	//---------------------------------------------------
	//消えるときは配列も通知する
	//---------------------------------------------------
	public void Erase() {
		// Catalog copies never report; a real prize reports once, even if Erase runs again before
		// Destroy takes effect. The object is destroyed in every case.
		if (!forCatalog && !pGoaled) {
			pGoaled = true;
			gPrizeManager.RemoveFromPrizeArray (pArrayNum, pIndex);
		}
		Destroy (this.gameObject);
	}
	
	//---------------------------------------------------
	//回転を止める
	//---------------------------------------------------
	public void StopRotation() {
		Rigidbody[] rigidBodyArray = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in rigidBodyArray) {
			//キネマティックにしてまた戻してだめ押し
			rb.angularVelocity = Vector3.zero;
			rb.velocity = Vector3.zero;
			rb.isKinematic = true;
			rb.isKinematic = false;
		}
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().isKinematic = false;
	}
	
	//---------------------------------------------------
	//質量変更メソッド
	//---------------------------------------------------
	public void SetMass(bool theIsHeavy) {
		if (theIsHeavy) {
			// The heavy mass is 100 times the light one: pScale 1.5 gives 1500 against 15.
			GetComponent<Rigidbody>().mass = 1000 * pScale;
		}
		else {
			GetComponent<Rigidbody>().mass = 10 * pScale;
		}
	}

	//-----------------------------------------------------
	//衝突判定
	//-----------------------------------------------------
	public void CheckColliders(bool theIsHit) {
		for (int i = 0; i < pColliderChildren.Count; i++) {
			GameObject colliderObj = pColliderChildren[i];
			bool isOut = false;
			// With theIsHit the floor rises from 0 to 2, so a collider at y 1 counts as out only
			// in a hit pass.
			int theFloorY = 0;
			if (theIsHit) {
				theFloorY = 2;
			}
			
			if (colliderObj.transform.position.y < theFloorY) {
				isOut = true;
			} else if (gPrizeManager.maxZ < colliderObj.transform.position.z) {
				isOut = true;
			} else if (colliderObj.transform.position.z < gPrizeManager.minZ) {
				isOut = true;
			} else if (colliderObj.transform.position.x < gPrizeManager.minX) {
				isOut = true;
			} else if (gPrizeManager.maxX < colliderObj.transform.position.x) {
				isOut = true;
			} else if (colliderObj.transform.position.y < 5) {
				if (-5 < colliderObj.transform.position.y) {
					if (colliderObj.transform.position.z < gPrizeManager.maxZ_deposit) {
						if (gPrizeManager.minX_deposit < colliderObj.transform.position.x) {
							if (colliderObj.transform.position.x < gPrizeManager.maxX_deposit) {
								isOut = true;
							}
						}
					}
				}
			}
			

			Rigidbody rd = colliderObj.transform.parent.GetComponent<Rigidbody>();
			if (rd == null) {
				print ("プライズ：おっかしいね");
			} else {
				// Only two changes happen: an out collider disables its parent's collisions in a
				// non-hit pass, and an in-bounds one enables them in a hit pass; other cases leave
				// detectCollisions as it is.
				if (isOut) {
					if (!theIsHit) { //最後の可否はピンとデポジットだけ
						rd.detectCollisions = false;
					}
				} else {
					if (theIsHit) {
						rd.detectCollisions = true;
					}
				}
			}
			
		}
	}
}
