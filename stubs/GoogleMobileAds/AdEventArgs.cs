// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): the arguments of its load-failure and reward events.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}
}
