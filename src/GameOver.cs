/*
 * Runs the end-of-run screen. On Start it applies the saved sound setting and shows the "gameover"
 * interstitial if one is ready. It then promotes the saved run score to the stored best when it is
 * higher, and reports the score and any reached achievements if the local user is already signed
 * in. Coroutines count the labels up, and on a new best the notification also blinks. OnGUI draws
 * four buttons: menu and replay change scene after a one-second Invoke, while leaderboard and
 * trophy sign the user in first if needed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameOver : MonoBehaviour {

	private const string KEY_250 = "YOUR_ACHIEVEMENT_250_ID";
	private const string KEY_1000 = "YOUR_ACHIEVEMENT_1000_ID";
	private const string KEY_2000 = "YOUR_ACHIEVEMENT_2000_ID";
	private const string KEY_3000 = "YOUR_ACHIEVEMENT_3000_ID";
	private const string KEY_10000 = "YOUR_ACHIEVEMENT_10000_ID";

	private const string KEY_LEADERBOARD = "YOUR_LEADERBOARD_ID";

	private bool isHighScore = false;

	public GUIText scoreLabel;
	public GUIText scoreLabelShadow;
	
	public GUIText hScoreLabel;
	public GUIText hScoreLabelShadow;
	public GameObject hScoreNotification;

	public Texture menu;
	public Texture replay;
	public Texture leaderboard;
	public Texture trophy;

	public AudioClip click;

	private int score;
	private int highScore;	
	public GUISkin plainSkin;

	// Use this for initialization
	void Start ()
	{
		CheckSound ();
		if (HZInterstitialAd.isAvailable("gameover"))
		{
			HZInterstitialAd.show("gameover");
		}

 		// This runs before score and highScore are read, so after a new best both fields hold the
 		// same value. Because the test is strict, tying the old best does not count as a new high
 		// score.
 		if (PlayerPrefs.GetInt("score") > PlayerPrefs.GetInt("high_score"))
		{
			isHighScore = true;
			PlayerPrefs.SetInt("high_score", PlayerPrefs.GetInt("score"));
		}

		score = PlayerPrefs.GetInt("score");
		highScore = PlayerPrefs.GetInt ("high_score");

		// No sign-in is attempted here, so a run that ends while signed out is not reported by
		// this method.
		if(Social.localUser.authenticated)
		{
			Social.ReportScore(score, KEY_LEADERBOARD, success=>{});
			ReportAchievements();
		}

		// Starting the coroutine by string only works while the method is still named SetScore.
		StartCoroutine ("SetScore");

		// On a new best both labels count up together. Otherwise the notification is hidden and
		// the stored best is shown at once.
		if (isHighScore)
		{
			StartCoroutine ("BlinkHighScore");
			StartCoroutine ("SetHighScore");
		}
		else
		{
			hScoreNotification.SetActive (false);
			hScoreLabel.text = highScore.ToString ();
			hScoreLabelShadow.text = highScore.ToString ();
		}
	}

	void OnGUI () 
	{
		GUI.skin = plainSkin;
		// The four 130-pixel buttons sit at -290, -140, +10 and +160 from the centre with 20-pixel
		// gaps, forming a 580-pixel row 150 pixels above the bottom.
		if (GUI.Button (new Rect (Screen.width / 2 - 290, Screen.height - 150, 130, 100), menu))
		{
			audio.PlayOneShot (click);
			// The one-second delay lets the click clip play before the scene changes.
			Invoke ("Menu", 1);
		}
		if (GUI.Button (new Rect (Screen.width / 2 - 140, Screen.height - 150, 130, 100), replay))
		{
			audio.PlayOneShot (click);
			Invoke ("Replay", 1);
		}
		if (GUI.Button (new Rect (Screen.width / 2 + 10, Screen.height - 150, 130, 100), leaderboard))
		{
			audio.PlayOneShot (click);
			if(Social.localUser.authenticated)
			{
				Social.ShowLeaderboardUI();
			}
			else
			{
				// Authenticate answers asynchronously. The leaderboard opens from the callback
				// only if sign-in succeeded; otherwise nothing is shown.
				Social.localUser.Authenticate(success=>{
										if (success)
											Social.ShowLeaderboardUI();});
			}
		}
		if (GUI.Button (new Rect (Screen.width / 2 + 160, Screen.height - 150, 130, 100), trophy))
		{
			audio.PlayOneShot (click);
			if(Social.localUser.authenticated)
			{
				Social.ShowAchievementsUI();
			}
			else
			{
				Social.localUser.Authenticate(success=>{
					if (success)
						Social.ShowAchievementsUI();});
			}
		}
	}

	/// <summary>
	/// Counts up by 25 at most once per frame, then snaps to the exact score. For a score of 260
	/// the label shows 250, then 275, then 260. A score of 0 skips the loop.
	/// </summary>
	IEnumerator SetScore ()
	{
		int shownScore = 0;
		while (shownScore < score)
		{
			shownScore += 25;
			scoreLabel.text = shownScore.ToString ();
			scoreLabelShadow.text = shownScore.ToString ();
			// Restarts the attached clip whenever it finishes, so the tick keeps sounding while
			// counting.
			if (!audio.isPlaying)
				audio.Play();
			
			yield return new WaitForSeconds (0.01f);
		}

		scoreLabel.text = score.ToString ();
		scoreLabelShadow.text = score.ToString ();
	}

	IEnumerator SetHighScore ()
	{
		int shownHighScore = 0;
		while (shownHighScore < highScore)
		{
			shownHighScore += 25;
			hScoreLabel.text = shownHighScore.ToString ();
			hScoreLabelShadow.text = shownHighScore.ToString ();
			if (!audio.isPlaying)
				audio.Play();
			
			yield return new WaitForSeconds (0.01f);
		}

		hScoreLabel.text = highScore.ToString ();
		hScoreLabelShadow.text = highScore.ToString ();
	}
	
	/// <summary>
	/// Loops until the object is destroyed or the scene changes, toggling the notification every
	/// half second.
	/// </summary>
	IEnumerator BlinkHighScore ()
	{
		while (true)
		{
			if (hScoreNotification.activeInHierarchy)
				hScoreNotification.SetActive (false);
			else
				hScoreNotification.SetActive (true);
			yield return new WaitForSeconds (0.5f);
		}
	}

	void CheckSound()
	{
		// A sound_off value of 0, which is also the result when the key is absent, means sound on.
		// Any other value mutes.
		if (PlayerPrefs.GetInt ("sound_off") == 0)
			AudioListener.volume = 1.0f;
		else
			AudioListener.volume = 0.0f;
	}

	void Replay()
	{
		// Build index 2 is the same scene Menu.PlayGame loads.
		Application.LoadLevel (2);
	}

	void Menu()
	{
		Application.LoadLevel (1);
	}

	/// <summary>
	/// Each threshold is reported at 100% once. Its PlayerPrefs flag is set only in the success
	/// callback, so a failed report is sent again after the next run that reaches it. One score can
	/// report several thresholds; for example, 2500 reports 250, 1000 and 2000.
	/// </summary>
	void ReportAchievements()
	{
		if(score >= 250 && PlayerPrefs.GetInt("points_250") != 1) 
		{
			Social.ReportProgress(KEY_250, 100.0f, success=>{ 
				if (success)
					PlayerPrefs.SetInt("points_250", 1);});
		}
		if(score >= 1000 && PlayerPrefs.GetInt("points_1000") != 1) 
		{
			Social.ReportProgress(KEY_1000, 100.0f, success=>{ 
				if (success)
					PlayerPrefs.SetInt("points_1000", 1);});
		}
		if(score >= 2000 && PlayerPrefs.GetInt("points_2000") != 1) 
		{
			Social.ReportProgress(KEY_2000, 100.0f, success=>{ 
				if (success)
					PlayerPrefs.SetInt("points_2000", 1);});
		}
		if(score >= 3000 && PlayerPrefs.GetInt("points_3000") != 1) 
		{
			Social.ReportProgress(KEY_3000, 100.0f, success=>{ 
				if (success)
					PlayerPrefs.SetInt("points_3000", 1);});
		}
		if(score >= 10000 && PlayerPrefs.GetInt("points_10000") != 1) 
		{
			Social.ReportProgress(KEY_10000, 100.0f, success=>{ 
				if (success)
					PlayerPrefs.SetInt("points_10000", 1);});
		}
	}
}
