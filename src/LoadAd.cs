using UnityEngine;

public class LoadAd : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		HZInterstitialAd.fetch("gameover");
	}
}
