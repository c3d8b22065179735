// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): a banner ad. Its callbacks arrive on a later frame
// through the engine loop (Host.Schedule); Shown and Destroyed keep its state for the host to print.
using System;
using UnityEngine;

// Some events come only from a tap on a shown ad, which nobody makes here.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		// The banner made last, null before any.
		public static BannerView Current { get; internal set; }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public bool Shown { get; private set; }
		public bool Destroyed { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			Current = this;
		}

		public void LoadAd(AdRequest request)
		{
			AdSettings.AnswerLoad(() => Destroyed, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
		}

		public void Show()
		{
			if (!Destroyed) {
				Shown = true;
			}
		}

		public void Hide()
		{
			Shown = false;
		}

		public void Destroy()
		{
			Shown = false;
			Destroyed = true;
		}
	}
}
