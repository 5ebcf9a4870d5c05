using UnityEngine;

public class Menu : MonoBehaviour {
	// text strings
	private const string PLAY_TEXT = "Play";
	private const string CANT_TEXT = "Not Enough Points";
	private const string FPS_TEXT = "FPS";

	// button and image sizes
	private const float BTN_WIDTH = 200.0f;
	private const float BTN_HEIGHT = 50.0f;

	private const int NUM_CARS = 4;
	private const string HIGH_SCORE = "High Score: ";

	// car management
	private int car_index;
	public GameObject car0;
	public GameObject car1;
	public GameObject car2;
	public GameObject car3;
	private GameObject[] cars;

	// Resource links
	public Texture2D sound_on;
	public Texture2D sound_off;
	private Texture2D sound_text;
	public Texture2D padlock;
	public Texture2D rate;
	public Texture2D rateActive;
	public Inventory inventory;

	// car unlock management
	private int points_required;

	public GUISkin plainSkin;

	public GUIText score;
	public GUIText score_shadow;

	public static bool showFPS = false;

	// Use this for initialization
	void Start ()
	{
		car_index = PlayerPrefs.GetInt ("car_index");
		cars = new GameObject[NUM_CARS];
		cars [0] = car0;
		cars [1] = car1;
		cars [2] = car2;
		cars [3] = car3;
		RenderCar(car_index);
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

		score.text = HIGH_SCORE + PlayerPrefs.GetInt ("high_score");
		score_shadow.text = HIGH_SCORE + PlayerPrefs.GetInt ("high_score");
	}

	// Render our buttons
	void OnGUI () 
	{
		// Play button
		string btn_text = PLAY_TEXT;
		GUI.skin = plainSkin;

		if (!inventory.canUseCar(car_index))
		{
			btn_text = CANT_TEXT;
			GUI.Box (new Rect(Screen.width / 2 - 50, Screen.height / 2 - 100, Screen.width / 2 - 50, Screen.height / 2 - 50), string.Empty);
			GUI.Label (new Rect(Screen.width / 2 - 50, Screen.height / 2 - 100, Screen.width / 2 - 50, BTN_HEIGHT), "Score " + points_required.ToString () + " points to unlock!");
			GUI.Label (new Rect(Screen.width / 2 - 50, Screen.height / 2 - 50, Screen.width / 2 - 50, Screen.height / 2 - 100), padlock);
		}
		if (GUI.Button (new Rect(Screen.width - (BTN_WIDTH + 25), Screen.height - (75 + 50), BTN_WIDTH, 75), btn_text))
		{
			if (inventory.canUseCar (car_index))
			{
				audio.Play ();
				// Save selected Car as default
				PlayerPrefs.SetInt ("car_index", car_index);
				Invoke ("PlayGame", 1);
			}
		}

		// Change car button
		if (GUI.Button (new Rect(Screen.width - (450), Screen.height - (75 + 50), BTN_WIDTH, 75), "Switch Vehicles"))
		{
			audio.Play ();
			ChangeCar ();
		}

		// FPS counter button
		if (GUI.Button (new Rect(BTN_HEIGHT, BTN_HEIGHT, BTN_WIDTH / 2, BTN_HEIGHT), FPS_TEXT))
			showFPS = !showFPS;

		GUI.skin.customStyles [0].normal.background = sound_text;
		GUI.skin.customStyles [0].active.background = sound_text;

		// Sound on button
		if (GUI.Button (new Rect(BTN_HEIGHT, Screen.height - (75 + 50), 75, 75), string.Empty, GUI.skin.customStyles [0]))
		{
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

		GUI.skin.customStyles [0].normal.background = rate;
		GUI.skin.customStyles [0].active.background = rateActive;

		// Rate App
		if (GUI.Button (new Rect(150, Screen.height - (75 + 50), 75, 75), string.Empty, GUI.skin.customStyles [0]))
		{
			audio.Play ();
			Application.OpenURL("market://details?id=com.GalriLor.DriveCar2");
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit();
		}
	}	

	/// <summary>
	/// Changes cars from array based off car_index
	/// </summary>
	private void ChangeCar()
	{
		car_index++;
		if (car_index > 3)
			car_index = 0;

		if (!inventory.canUseCar (car_index))
			points_required = inventory.getPrice (car_index);


		RenderCar (car_index);
	}

	/// <summary>
	/// Renders the index car from a set of Game Objects
	/// </summary>
	/// <param name="index">Selected car index.</param>
	private void RenderCar(int index)
	{
		for (int i = 0; i < NUM_CARS; i++)
		{
			// Show selected car
			if (i == index)
				cars[i].SetActive (true);
			// hide all other cars
			else
				cars[i].SetActive (false);
		}
	}

	private void PlayGame()
	{
		Application.LoadLevel(2);
	}
}
