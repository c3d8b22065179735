// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): the rewarded video ad, one instance for the app.
// Its callbacks arrive on a later frame through the engine loop (Host.Schedule); a shown video opens, starts,
// plays for about 2 s of real time, rewards and closes.
using System;
using UnityEngine;

// Some events come only from a tap on a shown ad, which nobody makes here.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		// Real seconds a shown video plays before it rewards.
		const float PlaySeconds = 2f;

		internal static RewardBasedVideoAd instance;

		public static RewardBasedVideoAd Instance
		{
			get {
				if (instance == null) {
					instance = new RewardBasedVideoAd();
				}
				return instance;
			}
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool loaded;

		RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			AdSettings.AnswerLoad(() => false, () => {
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			}, e => OnAdFailedToLoad?.Invoke(this, e));
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// A loaded video is shown once; it is no longer loaded afterwards.
		public void Show()
		{
			if (!loaded) {
				return;
			}
			loaded = false;
			Host.Schedule(0f, () => {
				OnAdOpening?.Invoke(this, EventArgs.Empty);
				Host.Schedule(0f, () => {
					OnAdStarted?.Invoke(this, EventArgs.Empty);
					Host.Schedule(PlaySeconds, () => {
						// One unit of the ad unit's reward; the game decides what it grants.
						OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
						Host.Schedule(0f, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
					});
				});
			});
		}
	}
}
