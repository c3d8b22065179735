// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): a full-screen interstitial ad. Its callbacks arrive
// on a later frame through the engine loop (Host.Schedule); a shown ad opens, then closes after about 2 s of real time.
using System;
using UnityEngine;

// Some events come only from a tap on a shown ad, which nobody makes here.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		// Real seconds a shown interstitial stays open.
		const float ShowSeconds = 2f;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool loaded;
		bool destroyed;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			AdSettings.AnswerLoad(() => destroyed, () => {
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			}, e => OnAdFailedToLoad?.Invoke(this, e));
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// A loaded ad is shown once; it is no longer loaded afterwards.
		public void Show()
		{
			if (!loaded) {
				return;
			}
			loaded = false;
			Host.Schedule(0f, () => {
				OnAdOpening?.Invoke(this, EventArgs.Empty);
				Host.Schedule(ShowSeconds, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
			});
		}

		public void Destroy()
		{
			loaded = false;
			destroyed = true;
		}
	}
}
