// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): the device setting the plug-in depends on.
// There is no ad server here; a load succeeds, or fails with a network message while Offline is set.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class AdSettings
	{
		// Set by the host (its --offline) or a test: every ad load fails as on a device without network.
		public static bool Offline;

		// The message a failed load carries while Offline is set.
		internal const string NetworkErrorMessage = "Network Error";

		// Real seconds a load takes to answer: a network round trip.
		const float LoadSeconds = 1f;

		// How every ad's load answers: after LoadSeconds of real time (Host.Schedule), failed while Offline, else loaded;
		// an ad that is gone by then (destroyed) answers nothing.
		internal static void AnswerLoad(Func<bool> gone, Action loaded, Action<AdFailedToLoadEventArgs> failed)
		{
			Host.Schedule(LoadSeconds, () => {
				if (gone()) {
					return;
				}
				if (Offline) {
					failed(new AdFailedToLoadEventArgs { Message = NetworkErrorMessage });
				} else {
					loaded();
				}
			});
		}

		// A fresh plug-in state for a new host world (Host.Reset cannot reach this assembly):
		// online, no banner made yet, a new rewarded-video instance with no handlers.
		public static void Reset()
		{
			Offline = false;
			BannerView.Current = null;
			RewardBasedVideoAd.instance = null;
		}
	}
}
