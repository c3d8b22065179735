/*
 * Wraps ad and purchase calls in one object that persists across scenes. Awake caches the value
 * holder (found by tag) and the purchase and AdMob managers on the same object, and Start then
 * initializes ads through them. ShowInterstitial spaces interstitials more than 20 minutes apart
 * using packed timestamps from the value holder.
 */
using UnityEngine;

public class CS_Platformer : MonoBehaviour {

	[HideInInspector]
	public string platform;
	
	private CS_ValueHolder gValueHolder;
	
	private int adTimeStamp;
	
	private IABManager_ume gIAPManager;
	private AdMobManager gAdMobManager;

	// Use this for initialization

	void Awake () {
		// Keeps this object, and the managers cached on it, alive across scene loads.
		DontDestroyOnLoad(this.transform.gameObject);

		// Hard-coded here, so the amazon checks below only matter if another value is written to
		// this public field after Awake.
		platform = "android";
		
		GameObject theValueHolderObject = GameObject.FindWithTag("ValueHolder");
		if (theValueHolderObject == null) {
			print ("Platformer:バリューホルダが見つからないよ！");
		} else {
			gValueHolder = theValueHolderObject.GetComponent<CS_ValueHolder> ();
		}

		gIAPManager = this.gameObject.GetComponent<IABManager_ume> ();
		gAdMobManager = GetComponent<AdMobManager> ();
	}
	
	void Start () {
		// Ads are initialized only when adState is 0; ShowInterstitial likewise treats any
		// positive adState as no interstitials.
		if (gValueHolder.adState == 0) {
			gAdMobManager.InitializeAd();
		}

		adTimeStamp = 0;

		//---------------------------------------------
		//広告動画の初期化
		//---------------------------------------------
		if (platform != "amazon") {
			gAdMobManager.InitializeRewardedAd();
		}
	}
	
	void Update () {

	}
	
	//-------------------------------------------------------------
	//購入
	//-------------------------------------------------------------
	public void PurchaseProduct (bool theConsumable,int theProductIDNum) {
		gIAPManager.PurchaseProduct(theConsumable, theProductIDNum);
	}
	
	//---------------------------------------------------------
	//リストア
	//---------------------------------------------------------
	public void RestoreCompletedTransactions() {
	}
	
	//--------------------------------------------------------
	//割り込み広告
	//--------------------------------------------------------
	public void ShowInterstitial() {
		bool adFlag = true;
		
		if (0 < gValueHolder.adState) {
			adFlag = false;
		}
		
		if (adFlag && gAdMobManager.IsInterstitialLoaded ()) {
			adFlag = false;
			if (adTimeStamp == 0) {
				adFlag = true;
			} else {
				int theTimeStamp01 = gValueHolder.GetNowTime (false);
				int theTimeStamp02 = adTimeStamp;
				
				// The stamp is unpacked as year*10000000 + day*10000 + hour*100 + minute, so
				// 10051230 gives year 1, day 5, hour 12, minute 30. Each difference is carried
				// down: years as 365 days, days as 24 hours, hours as 60 minutes.
				int ad_d01 = theTimeStamp02 % 10000000;
				int ad_d02 = theTimeStamp01 % 10000000;
				int ad_y01 = (theTimeStamp02 - ad_d01) / 10000000;
				int ad_y02 = (theTimeStamp01 - ad_d02) / 10000000;
				int ad_year = ad_y02 - ad_y01;
				
				// The year gap is capped at 10, so at most 3650 days are carried into the day
				// difference.
				if (10 < ad_year) { //日付データに字あふれしていたら末尾で対処
					ad_year = 10;
				}
				
				int ad_h01 = ad_d01 % 10000;
				int ad_h02 = ad_d02 % 10000;
				int ad_day01 = (ad_d01 - ad_h01) / 10000;
				int ad_day02 = (ad_d02 - ad_h02) / 10000;
				
				ad_day02 = ad_day02 + ad_year * 365; //日付
				int ad_day = ad_day02 - ad_day01;
				
				int ad_m01 = ad_h01 % 100;
				int ad_m02 = ad_h02 % 100;
				int ad_hour01 = (ad_h01 - ad_m01) / 100;
				int ad_hour02 = (ad_h02 - ad_m02) / 100;
				
				ad_hour02 = ad_hour02 + ad_day * 24;
				int ad_hour = ad_hour02 - ad_hour01;
				
				//分を計算
				ad_m02 = ad_m02 + ad_hour * 60;
				int ad_minute = ad_m02 - ad_m01;
				
				// Strictly more than 20 minutes: a previous stamp of 10051230 and a current one of
				// 10051255 give 25 and the ad shows; 10051250 gives exactly 20 and it does not.
				if (20 < ad_minute) {
					adFlag = true;
				}
			}
			
			if (adFlag) {
				// The stamp is taken only when an ad is actually shown, so skipped calls do not
				// restart the waiting window.
				adTimeStamp = gValueHolder.GetNowTime (false);
				gAdMobManager.ShowInterstitial ();
			}
		}
	}
	
	//--------------------------------------------------------
	//広告消します
	//--------------------------------------------------------
	public void EraseAd() {
		gAdMobManager.EraseAd();
	}
	
	//--------------------------------------------------------
	//報酬を得る広告
	//--------------------------------------------------------
	public bool IsRewardedAdLoaded() {
		//広告動画はAmazonでは表示しない
		if (platform == "amazon") {
			return false;
		}
		return gAdMobManager.IsRewardedAdLoaded ();
	}
	
	public void ShowRewardedAd() {
		//広告動画はAmazonでは表示しない
		if (platform == "amazon") {
			return;
		}		
		gAdMobManager.ShowRewardedAd ();
	}
	
	//--------------------------------------------------------
	//必要かどうかわからない
	//--------------------------------------------------------
	public void RegistScore(int theLeaderBoardIndex, int theScore) {
	}
	
	public void OpenHighScore(int theLeaderBoardNum) {
	}
	
	public void ClearScore(int theLeaderBoardIndex) {
	}	
}
