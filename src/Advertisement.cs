/*
 * Shows one interstitial ad when the device has a network connection, then loads scene 1 one
 * second after the ad is closed or fails to load; offline, scene 1 loads one second after start.
 */
using System;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

public class Advertisement : MonoBehaviour
{

	// INTERSTITIAL AD
	public InterstitialAd _interstitial;
	public GameObject _loadingLabel;

	void Start ()
	{
		
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// INTERSTITIAL AD
			this._interstitial = new InterstitialAd ("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
			// An ad that fails to load moves on to scene 1 as a closed one does.
			this._interstitial.AdFailedToLoad += HandleAdClosed;

			AdRequest request = new AdRequest.Builder ().Build ();
			this._interstitial.LoadAd (request);

			StartCoroutine (ShowAd ());
		} else {
			Invoke ("NewGameInternal", 1f);
		}

	}

	// INTERSTITIAL AD
	public IEnumerator ShowAd ()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// Polls once per frame until the ad reports it has loaded, and only then hides the
			// loading label.
			while (!this._interstitial.IsLoaded ()) {
				yield return null;
			}
			this._loadingLabel.SetActive (false);
			this._interstitial.AdClosed += HandleAdClosed;
			this._interstitial.Show ();
		} else {
			Invoke ("NewGameInternal", 1f);
		}
	}

	private void HandleAdClosed (object sender, EventArgs e)
	{
		// The ad is destroyed before the one-second delayed scene load, whether it closed or
		// failed to load.
		this._interstitial.Destroy ();
		Invoke ("NewGameInternal", 1f);
	}

	public void NewGameInternal ()
	{
		Application.LoadLevel (1);
	}

}
