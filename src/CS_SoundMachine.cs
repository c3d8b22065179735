/*
 * A persistent audio hub that builds three child AudioSources from Pf_AudioSource_box: a looping
 * BGM channel, a jingle channel and a one-shot SE channel. pBGM remembers the main track, so a sub
 * BGM or a stop and restart can return to it. Setting pState to "FADEOUT" makes Update lower the
 * BGM volume until it stops. Each frame LateUpdate copies the main camera's pose, and global
 * volume and mute follow CS_ValueHolder's toggleSound and soundVolume.
 */
using UnityEngine;
using System.Collections;	//.NetFWでも使えるコルーチン

public class CS_SoundMachine : MonoBehaviour
{
	//昔はここでオブジェクト作ってたけど、AudioClipのアサインできないのでやめる
	public GameObject Pf_AudioSource_box;

	/// <summary>
	/// Update acts only on "FADEOUT"; the other methods set "NOTHING" to cancel a fade.
	/// </summary>
	[HideInInspector] public string pState;
	/// <summary>
	/// The main track; PlaySubBGM and StopSubBGM leave it unchanged.
	/// </summary>
	[HideInInspector] public AudioClip pBGM;
	GameObject pAudioSourceBox_BGM;
	GameObject pAudioSourceBox_Jingle;
	GameObject pAudioSourceBox_SE;

	CS_ValueHolder gValueHolder;

	void Awake()
	{
		// Keeps the channels playing across scene loads.
		DontDestroyOnLoad(transform.gameObject);
		
		// The sources are parented to this object, so they follow the camera pose copied in
		// LateUpdate.
		pAudioSourceBox_BGM = Instantiate(Pf_AudioSource_box, new Vector3(0,0,0), Quaternion.identity);
		pAudioSourceBox_BGM.transform.parent = transform;
		pAudioSourceBox_BGM.GetComponent<AudioSource>().playOnAwake = false;
		pAudioSourceBox_BGM.GetComponent<AudioSource>().dopplerLevel = 0f;
		pAudioSourceBox_BGM.GetComponent<AudioSource>().loop = true;
		pAudioSourceBox_BGM.GetComponent<AudioSource>().Stop();
		
		pAudioSourceBox_Jingle = Instantiate(Pf_AudioSource_box, new Vector3(0,0,0), Quaternion.identity);
		pAudioSourceBox_Jingle.transform.parent = transform;
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().playOnAwake = false;
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().dopplerLevel = 0f;
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().loop = false;
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
		
		pAudioSourceBox_SE = Instantiate(Pf_AudioSource_box, new Vector3(0,0,0), Quaternion.identity);
		pAudioSourceBox_SE.transform.parent = transform;
		pAudioSourceBox_SE.GetComponent<AudioSource>().playOnAwake = false;
		pAudioSourceBox_SE.GetComponent<AudioSource>().dopplerLevel = 0f;
		pAudioSourceBox_SE.GetComponent<AudioSource>().loop = false;
		pAudioSourceBox_SE.GetComponent<AudioSource>().Stop();
	}
	
	// Use this for initialization
	void Start ()
	{
		// The holder is looked up in Start, so ToggleMute relies on Start having run.
		GameObject gObj = GameObject.FindWithTag("ValueHolder");
		if (gObj == null)	{	print("SoundMachine:バリューホルダが見つからないよ！");	}
		else 				{	gValueHolder = gObj.GetComponent<CS_ValueHolder>();	}
		
		if (gValueHolder.toggleSound)	{	AudioListener.volume = gValueHolder.soundVolume;	}
		else							{	AudioListener.volume = 0f;							}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//フェードアウトスイッチ入っていたら
		switch (pState) {
			//フェードアウト処理
		case "FADEOUT":
			// Volume falls 0.5 per second, so a fade from 1 lasts two seconds.
			pAudioSourceBox_BGM.GetComponent<AudioSource>().volume -= Time.deltaTime * 0.5f;
			if (pAudioSourceBox_BGM.GetComponent<AudioSource>().volume <= 0f) {
				// StopBGM also clears pBGM, so RetrieveBGM has nothing to play after a finished
				// fade.
				StopBGM();			//終わったら明示してとめとく
				pState = "NOTHING";
			}
			break;
		}
	}
	
	//カメラに追従し、3D音響の無茶を消す
	void LateUpdate () {
		// The camera is looked up by name every frame.
		GameObject mainCameraObj = GameObject.Find("Main Camera");
		if (mainCameraObj) {
			Transform mainCameraTransform = mainCameraObj.transform;
			transform.position = mainCameraTransform.position;
			transform.rotation = mainCameraTransform.rotation;
		}	else {
			print("SoundMachine:Main Cameraがいない！");
		}
	}
	
	public void PlayBGM(AudioClip theBGM)
	{
		if (theBGM != null) {
			bool condFlg = false;
			
			// Restarts only for a new clip, a stopped source, a sub BGM on the source, or a fade in
			// progress. Calling it again with the track already playing does nothing, so the track
			// does not restart.
			if (pBGM == null) {
				pBGM = theBGM;
				condFlg = true;
			}	else if (theBGM != pBGM) {
				pBGM = theBGM;
				condFlg = true;
			}	else if (pAudioSourceBox_BGM.GetComponent<AudioSource>().isPlaying == false) {
				condFlg = true;
			}	else if (pAudioSourceBox_BGM.GetComponent<AudioSource>().clip != pBGM) {
				condFlg = true;			//サブBGMが鳴っているから、メインに戻す
			}	else if (pState == "FADEOUT") {
				condFlg = true;			//フェードアウト中だから、もっかい
			}
			
			if (condFlg) {
				// Any running fade is cancelled before the track starts.
				pState = "NOTHING";
				
				//ジングルもとめて
				pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
				
				// Volume is reset to 1 in case a fade had lowered it.
				pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = pBGM;
				pAudioSourceBox_BGM.GetComponent<AudioSource>().loop = true;
				pAudioSourceBox_BGM.GetComponent<AudioSource>().volume = 1f;
				pAudioSourceBox_BGM.GetComponent<AudioSource>().Play();
			}
		}	else {
			print("サウンドマシーン：nullのＢＧＭを鳴らそうとしてますよー");
		}
	}
	
	public void StopBGM()
	{
		pAudioSourceBox_BGM.GetComponent<AudioSource>().Stop();
		pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = null;
		pBGM = null;
	}
	
	public void PauseBGM()
	{
		pAudioSourceBox_BGM.GetComponent<AudioSource>().Pause();
	}
	
	public void RetrieveBGM()
	{
		// A paused or sub BGM can be brought back to the remembered main track at full volume.
		pState = "NOTHING";			//フェードアウト中だったら必要でしょ
		if (pBGM != null) {
			pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = pBGM;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().loop = true;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().volume = 1f;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().Play();
		}	else {
			print("リトリーブできない。pBGMは" + pBGM);
		}
	}
	
	public void FadeBGM()
	{
		// This only flags the fade; Update does the ramp.
		pState = "FADEOUT";
	}	//Updateで処理増やした
	
	/// <summary>
	/// Shares the BGM source without touching pBGM, so PlayBGM or RetrieveBGM can switch back to
	/// the main track.
	/// </summary>
	public void PlaySubBGM(AudioClip theBGM)
	{
		if (theBGM != null) {
			pState = "NOTHING";
			
			//ジングルもとめて
			pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
			
			pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = theBGM;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().loop = true;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().volume = 1f;
			pAudioSourceBox_BGM.GetComponent<AudioSource>().Play();
		}
	}
	
	public void StopSubBGM()
	{
		pAudioSourceBox_BGM.GetComponent<AudioSource>().Stop();
		pAudioSourceBox_BGM.GetComponent<AudioSource>().clip = null;
	}
	
	public void PlayJingle(AudioClip theAudioClip)
	{
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
		// Stopping first cuts any earlier jingle still playing on this source.
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().PlayOneShot(theAudioClip);
	}
	
	public void StopJingle()
	{
		pAudioSourceBox_Jingle.GetComponent<AudioSource>().Stop();
	}
	
	public void PlaySE(AudioClip theAudioClip)
	{
		// No Stop is called, so sound effects can overlap.
		pAudioSourceBox_SE.GetComponent<AudioSource>().PlayOneShot(theAudioClip);
		pAudioSourceBox_SE.GetComponent<AudioSource>().loop = false;
	}
	
	public void ToggleMute()
	{
		// Turning sound off both pauses the listener and sets its volume to 0.
		AudioListener.pause = !gValueHolder.toggleSound;
		
		if (gValueHolder.toggleSound)	{	AudioListener.volume = gValueHolder.soundVolume;	}
		else							{	AudioListener.volume = 0f;							}
	}
}
