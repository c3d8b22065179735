/*
 * Loads and shows banner, interstitial and rewarded video ads through the Google Mobile Ads API,
 * and hooks each ad's events to the handler methods below. InitializeAd requests a banner and an
 * interstitial. InitializeRewardedAd must run before any rewarded call, because it sets
 * rewardBasedVideo and attaches its handlers. A load failure stores Time.realtimeSinceStartup in
 * that ad kind's stamp, and Update requests that kind again once 120 seconds have passed. Opening
 * an interstitial or a rewarded video saves Time.timeScale into one shared field and sets it to 0.
 * Closing restores it and loads a new ad, and a reward is passed on to the object tagged
 * "ValueHolder".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdMobManager : MonoBehaviour
{
    /// <summary>
    /// Ad unit ids for the three ad kinds, read each time a request for that kind is built.
    /// </summary>
    public string adUnitId_banner;
    public string adUnitId_interstitial;
    public string adUnitId_reward;
    /// <summary>
    /// Replaced with a new object by RequestBanner, so only the latest banner is referenced.
    /// </summary>
    BannerView bannerView;
    InterstitialAd interstitial;//インタスティシャル
    RewardBasedVideoAd rewardBasedVideo;//リワード
    /// <summary>
    /// Shared by both the interstitial and the rewarded handlers: whichever ad opens last decides
    /// the value that is restored on close.
    /// </summary>
    float timeScaleBefore;

    /// <summary>
    /// A value of -1 means no retry is pending, and a positive value is the time of the last
    /// failure. For example, a failure at 30.0 s makes Update request again on the first frame
    /// after 150.0 s.
    /// </summary>
    float timeStamp_error_banner = (-1f); //エラー起きたらカウント。一定時間たったら再ロードする
    float timeStamp_error_interstitial = (-1f);
    float timeStamp_error_reward = (-1f);

    /// <summary>
    /// Starts the banner and interstitial loads; their results arrive later through the banner and
    /// interstitial handlers.
    /// </summary>
    public void InitializeAd()
    {
        this.RequestBanner();//バナー見れる状態にし
        this.RequestInterstitial();//インタスティシャル見れる状態にする
    }

    /// <summary>
    /// Must be called before IsRewardedAdLoaded or ShowRewardedAd, which read rewardBasedVideo.
    /// </summary>
    public void InitializeRewardedAd()
    {

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        this.RequestRewardBasedVideo();//ビデオ見れる状態にする
    }

    void Start()
    {

    }

    void Update()
    {
        //一定時間たったら再ロードする。
        float timeStamp_current = Time.realtimeSinceStartup;
        // The 0 < stamp test skips the -1 idle value. realtimeSinceStartup ignores timeScale, so
        // the retry still runs while an ad has time stopped.
        if (0 < timeStamp_error_banner && 120f < timeStamp_current - timeStamp_error_banner)
        {
            // The stamp is reset before the request, so a new failure can arm it again and the
            // same frame cannot request twice. The failed ad is destroyed before another is made.
            timeStamp_error_banner = -1f;
            bannerView.Destroy();
            RequestBanner();
        }
        if (0 < timeStamp_error_interstitial && 120f < timeStamp_current - timeStamp_error_interstitial)
        {
            timeStamp_error_interstitial = -1f;
            interstitial.Destroy();
            RequestInterstitial();
        }
        // No Destroy here: the same rewardBasedVideo instance is loaded again.
        if (0 < timeStamp_error_reward && 120f < timeStamp_current - timeStamp_error_reward)
        {
            timeStamp_error_reward = -1f;
            RequestRewardBasedVideo();
        }
    }

    void OnDestroy()
    {

    }


    //バナー広告
    void RequestBanner()
    {

        // 広告ユニットを作る
        bannerView = new BannerView(adUnitId_banner, AdSize.SmartBanner, AdPosition.Bottom);

        // AdMobからの通知を受けるイベントを設定
        bannerView.OnAdLoaded += this.HandleAdLoaded;//広告をロードした時
        // This handler arms timeStamp_error_banner, which drives the retry in Update.
        bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;//失敗した時
        bannerView.OnAdOpening += this.HandleAdOpened;//広告のページを開く時
        bannerView.OnAdClosed += this.HandleAdClosed;//広告のページを閉じる時
        bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;//ほかに飛ぶとき


        //// バナービューに広告リクエストを読み込む関数。
        bannerView.LoadAd(this.CreateAdRequest());
    }

    // インタースティシャル広告
    void RequestInterstitial()
    {
        // A new interstitial is built on every request. The previous one is destroyed by the
        // caller, either Update or HandleInterstitialClosed.
        interstitial = new InterstitialAd(adUnitId_interstitial);

        interstitial.OnAdLoaded += this.HandleInterstitialLoaded;//広告をロードした時
        interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;//失敗した時
        interstitial.OnAdOpening += this.HandleInterstitialOpened;//広告のページを開く時
        interstitial.OnAdClosed += this.HandleInterstitialClosed;//広告のページを閉じる時
        interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;//ほかに飛ぶとき

        // インタースティシャル広告リクエストを読み込む関数。
        interstitial.LoadAd(this.CreateAdRequest());
    }

    // リワードビデオ広告
    void RequestRewardBasedVideo()
    {
        //今回は特に処理なし
        this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId_reward);
    }


    // Create an ad request.
    AdRequest CreateAdRequest()
    {
        // Builds a request with no extra settings; every load receives its own new request.
        return new AdRequest.Builder()
            .Build();
    }

    /// <summary>
    /// Returns interstitial.IsLoaded() directly, so callers can check before ShowInterstitial.
    /// </summary>
    public bool IsInterstitialLoaded()
    {
        if (interstitial.IsLoaded())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows the interstitial only when it has loaded; otherwise it only logs and does not request
    /// again.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            //デバッグ：　ロードされてなにい
            print("Interstitial is not ready yet.");
        }
    }

    /// <summary>
    /// Clearing all three stamps stops any pending retries in Update. Only the banner is destroyed;
    /// the interstitial and rewarded ad stay loaded.
    /// </summary>
    public void EraseAd()
    {
        timeStamp_error_banner = (-1f);
        timeStamp_error_interstitial = (-1f);
        timeStamp_error_reward = (-1f);
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    public bool IsRewardedAdLoaded()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows the video only if it has loaded. Time is stopped later, in
    /// HandleRewardBasedVideoOpened, not here.
    /// </summary>
    public void ShowRewardedAd()
    {
        print("きてるよ");

        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            //デバッグ：　ロードされてなにい
            print("あああああああああああああああああああああんReward based video ad is not ready yet");
        }
    }

    //バナーのコールバック群
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
        // The banner is shown only once its load succeeds.
        bannerView.Show(); //見れる状態になったので、表示する。
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
        print("あれここ");
        // Arms the banner retry, then opens pop-up 5 on the CS_GUI_Menu of the object tagged
        // "Menu".
        timeStamp_error_banner = Time.realtimeSinceStartup;
        print("そしてここ");
        GameObject.FindWithTag("Menu").GetComponent<CS_GUI_Menu>().OpenPopUp(5);
        print("さらにここ");
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }


    //インタースティシャルのコールバック 
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);

        // Same retry-and-pop-up path as a banner failure, using the interstitial stamp.
        timeStamp_error_interstitial = Time.realtimeSinceStartup;
        GameObject.FindWithTag("Menu").GetComponent<CS_GUI_Menu>().OpenPopUp(5);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        // Saves the current scale before freezing the game, so HandleInterstitialClosed can
        // restore it.
        timeScaleBefore = Time.timeScale;
        print("インタスティシャル開いたので時間を停止します。これまでのタイムスケールは" + timeScaleBefore);
        Time.timeScale = 0;
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Order on close: the used interstitial is destroyed, time is restored, and a new
        // interstitial is requested for the next show.
        interstitial.Destroy();
        print("インタスティシャル閉じたので時間を戻します。これまでのタイムスケールは" + timeScaleBefore);
        Time.timeScale = timeScaleBefore;
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    //リワードビデオのコールバック
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message:"
                             + args.Message);
        // Unlike the banner and interstitial handlers, this one opens no pop-up; it only arms the
        // reward retry.
        timeStamp_error_reward = Time.realtimeSinceStartup;
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
        // Writes the same timeScaleBefore field that the interstitial handler uses.
        timeScaleBefore = Time.timeScale;
        print("リワードビデオ開いたので時間を停止します。これまでのタイムスケールは" + timeScaleBefore);
        Time.timeScale = 0;
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("ビデオが閉じられた");
        print("リワードビデオ閉じたので時間を戻します。これまでのタイムスケールは" + timeScaleBefore);
        // Restores the saved scale, then loads the next video so one is ready again.
        Time.timeScale = timeScaleBefore;
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for"
                        + amount.ToString() + " " + type);

        print("リワードを与えられた");
        print("リワードきたのでバリューホルダに伝えますよん");
        // The Type and Amount read above are only logged; the holder is just told that a reward
        // happened.
        GameObject.FindWithTag("ValueHolder").GetComponent<CS_ValueHolder>().RewardBasedVideoRewarded();
    }


    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("アプリケーションを去りましたん");
    }

}
