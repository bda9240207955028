// Stand-in for Google Mobile Ads for Unity (an ad service): an interstitial loads at once, and Show
// has nothing to show, so it closes the ad at once.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	/// <summary>Named by the banner client interface in src/; no banner is shown here.</summary>
	public class AdSize
	{
	}

	public class InterstitialAd
	{
		readonly string _adUnitId;
		bool _loaded;

		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd (string adUnitId) { _adUnitId = adUnitId; }

		public void LoadAd (AdRequest request) { _loaded = true; }

		public bool IsLoaded () { return _loaded; }

		public void Show ()
		{
			Console.WriteLine ("Interstitial ad " + _adUnitId + " shown and closed");
			AdClosed?.Invoke (this, EventArgs.Empty);
		}

		public void Destroy () { _loaded = false; }
	}
}
