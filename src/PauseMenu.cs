/*
 * Pause overlay with resume, menu and sound buttons. Start deactivates its own object, so the menu
 * stays hidden until PauseButton.Pause activates it. Resume calls UnPause and hides the menu
 * again. Going to the menu, by button or Escape, also calls UnPause first, because the time scale
 * is global and would otherwise stay at 0 in the next scene.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public PauseButton pauseButton;
	public Texture2D sound_on;
	public Texture2D sound_off;

	public GUISkin plainSkin;

	private Texture2D sound_text;

	// Use this for initialization
	void Start ()
	{
		// Set AudioListener master volume for all audio
		if (PlayerPrefs.GetInt ("sound_off") == 0)
		{
			AudioListener.volume = 1.0f;
			sound_text = sound_on;
		}
		else
		{
			AudioListener.volume = 0.0f;
			sound_text = sound_off;
		}
		gameObject.SetActive (false);
	}
	
	void OnGUI ()
	{
		GUI.skin = plainSkin;

		if (GUI.Button (new Rect(Screen.width / 2 - 100,  Screen.height / 2 - 100, 200, 75), "Resume"))
		{
			pauseButton.UnPause();
			gameObject.SetActive (false);
		}
		if (GUI.Button (new Rect(Screen.width / 2 - 100,  Screen.height / 2, 200, 75), "Menu"))
		{
			ReturnToMenu();
		}
		
		// Custom style 0 of the shared skin is repainted on every OnGUI call with the current icon
		// before the sound button draws.
		GUI.skin.customStyles [0].normal.background = sound_text;
		GUI.skin.customStyles [0].active.background = sound_text;
		
		// Sound on button
		if (GUI.Button (new Rect(Screen.width / 2 - 100, Screen.height / 2 + 100, 75, 75), string.Empty, GUI.skin.customStyles [0]))
		{
			// The stored flag, the listener volume and the icon are flipped together, so they stay
			// in step with the same setting used by the menu and game-over screens.
			if (PlayerPrefs.GetInt("sound_off") == 0)
			{
				sound_text = sound_off;
				AudioListener.volume = 0.0f;
				PlayerPrefs.SetInt ("sound_off", 1);
			}
			else
			{
				sound_text = sound_on;
				AudioListener.volume = 1.0f;
				PlayerPrefs.SetInt ("sound_off", 0);
			}
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
			ReturnToMenu ();
	}

	private void ReturnToMenu()
	{
		pauseButton.UnPause ();
		Application.LoadLevel(1);
	}
}
