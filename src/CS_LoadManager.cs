/*
 * When the scene starts, it keeps the screen awake and makes sure a canvas and a value holder
 * exist. In Start, it stops the BGM when a sound machine is present, unloads unused assets, saves
 * player prefs and loads the scene named by the value holder.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CS_LoadManager : MonoBehaviour {

	public GameObject Pf_ValueHolder;
	//ロード画面表示用キャンバスプレハブ
	public GameObject Pf_Canvas;

	//値を保持しているゲームオブジェクト
	private CS_ValueHolder gValueHolder;

	//サウンドマシン
	CS_SoundMachine gSoundMachine;


	// Use this for initialization
	//スクリプトの実体が作られた時に呼ばれる
	//reset→Awake→OnEnable→Start の順で呼ばれる
	void Awake () {

		//初期設定
		Screen.sleepTimeout =SleepTimeout.NeverSleep;

		//先にキャンバスを出す
		//キャンバスを設置
		GameObject tCanvas = GameObject.FindWithTag("Canvas");
		if (tCanvas== null) {
			tCanvas= Instantiate(Pf_Canvas,new Vector3(0.0f,0.0f,0.0f),Quaternion.identity);
		}


		//値を保持しているゲームオブジェクトがシーン上にないなら
		GameObject tValueHolder = GameObject.FindWithTag("ValueHolder");
		// An existing tagged holder is reused, so only one is created.
		if (tValueHolder== null) {
			tValueHolder= Instantiate(Pf_ValueHolder,new Vector3(0.0f,0.0f,0.0f),Quaternion.identity);
		}

		//値を保持しているゲームオブジェクトを構成しているスクリプトを保持
		gValueHolder = tValueHolder.GetComponent<CS_ValueHolder>();

		//サウンドマシンを探す
		GameObject tSoundMachine = GameObject.FindWithTag("SoundMachine");
		if (tSoundMachine == null) {
			// Returning here skips only the sound machine lookup. Start checks for null, so
			// loading still happens.
			return;
		}
		gSoundMachine = tSoundMachine.GetComponent<CS_SoundMachine> ();


	}
	
	void Start () {

		//BGMをストップ
		if (gSoundMachine != null) {
			gSoundMachine.StopBGM ();
		}
	

		//使われていないアセットを全てアンロード
		Resources.UnloadUnusedAssets ();

		//設定を保存
		PlayerPrefs.Save();

		//ロードシーンを呼ぶ
		SceneManager.LoadScene (gValueHolder.loadingSceneName);
	}

	// Update is called once per frame
	void Update () {
	}

	void OnDestroy()
	{
		Pf_ValueHolder = null;
	}
}
