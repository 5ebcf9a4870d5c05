/*
 * Startup scene. It activates the Play Games platform and starts ads with automatic fetching off.
 * It fetches the "loading" interstitial and shows it from the listener once it is reported
 * available. After three seconds it loads build index 1 whether or not an ad appeared.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Loading : MonoBehaviour
{
	HZInterstitialAd.AdDisplayListener listener = (string state, string tag) => {
		if(state.Equals("available") && HZInterstitialAd.isAvailable("loading")){
			HZInterstitialAd.show("loading");
		}
	};

	// Use this for initialization
	void Start ()
	{
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
		HZInterstitialAd.setDisplayListener(listener);
		HZInterstitialAd.fetch("loading");
		Invoke ("LoadMenu", 3);
	}

	void LoadMenu ()
	{
		Application.LoadLevel (1);
	}

}
