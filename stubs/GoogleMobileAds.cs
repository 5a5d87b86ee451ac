// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no ad network here. An interstitial is loaded by LoadAd
// and spent by Show.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (loaded)
				UnityEngine.Debug.Log("AdMob: interstitial shown");
			loaded = false;
		}
	}
}
