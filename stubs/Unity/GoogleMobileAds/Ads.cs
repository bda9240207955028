// Stand-in for Google Mobile Ads for Unity (an ad service): a request is answered on the next frame,
// with an ad if the device is online then and AdFailedToLoad if not; Show has nothing to show, so it
// closes the ad at once.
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

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	/// <summary>Named by the banner client interface in src/; no banner is shown here.</summary>
	public class AdSize
	{
	}

	public class InterstitialAd
	{
		readonly string _adUnitId;
		bool _loaded;
		int _requestFrame = -1;

		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public InterstitialAd (string adUnitId) { _adUnitId = adUnitId; }

		public void LoadAd (AdRequest request) { _requestFrame = UnityEngine.Engine.frame; }

		/// <summary>Answers a request made on an earlier frame when it is first asked.</summary>
		public bool IsLoaded ()
		{
			if (_requestFrame >= 0 && UnityEngine.Engine.frame > _requestFrame) {
				_requestFrame = -1;
				_loaded = UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable;
				if (!_loaded)
					AdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs ());
			}
			return _loaded;
		}

		public void Show ()
		{
			Console.WriteLine ("Interstitial ad " + _adUnitId + " shown and closed");
			AdClosed?.Invoke (this, EventArgs.Empty);
		}

		public void Destroy () { _loaded = false; }
	}
}
