// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): the ad request, its builder, banner size and position.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		// A banner as wide as the screen, its height chosen by the device.
		public static readonly AdSize SmartBanner = new AdSize();

		AdSize() { }
	}

	public enum AdPosition
	{
		Top,
		Bottom
	}
}
