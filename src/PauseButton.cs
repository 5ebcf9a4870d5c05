/*
 * Pauses the game when an active touch lands in the top-right fifth of the screen; touch y grows
 * upward. Pause hides this button, shows the pause menu, mutes this object's audio and stops time.
 * UnPause sets the audio back to 0.25, sets the time scale to 1 and shows the button again.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

	public GameObject pauseMenu;

	public static bool isPaused = false;

	// Use this for initialization
	void Start ()
	{	
		// Static fields outlive scene loads, so the flag is cleared for each new scene.
		isPaused = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				if (touch.position.y > Screen.height*0.8f)
				{
					// Right
					if (touch.position.x > Screen.width*0.8f)
					{
						if (!isPaused)
							Pause ();
					}
				}
			}
		}
	}

	public void Pause()
	{
		isPaused = true;
		guiTexture.enabled = false;
		pauseMenu.SetActive (true);
		audio.volume = 0.0f;
		Time.timeScale = 0.0f;
	}

	public void UnPause()
	{
		isPaused = false;
		audio.volume = 0.25f;
		Time.timeScale = 1.0f;
		guiTexture.enabled = true;
	}

	public void KillEngine ()
	{
		audio.Stop();
	}
}
