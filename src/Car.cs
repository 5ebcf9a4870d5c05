/*
 * Drives the player's car forward along z, steers it by device tilt and ends the run on a
 * collision. Awake resets the static distance and speedUp fields, and Start shows the one of four
 * models chosen through PlayerPrefs. Update moves the car and publishes its z position in
 * distance, which Enemy reads each frame. Hitting an enemy or barrier hands the car to physics,
 * saves the score and loads level 3 four seconds later.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
	/// <summary>
	/// The player's z position, copied at the end of every Update; it is static so enemies can
	/// compare against it without holding a reference.
	/// </summary>
	public static float distance = 0;
	private float speed;
    private const int NUM_CARS = 4;
    public float rotationSensitivity;
    public static bool speedUp = false;
    public AudioClip crashAudio;
    public AudioSource engineSound;
    public PauseButton pauseButton;

    private bool hasCrashed;
    public int carNumber;
    public GameObject car0;
    public GameObject car1;
    public GameObject car2;
    public GameObject car3;
    private GameObject[] cars;
	// Use this for initialization
	void Awake ()
	{
        rigidbody.useGravity = false;
        // Static fields keep their values across scene loads, so each new run must reset them
        // here.
        distance = 0f;
        speedUp = false;
    }

    void Start()
    {
        PlayerPrefs.SetInt("score", 0);
        carNumber = PlayerPrefs.GetInt("car_index");
        cars = new GameObject[NUM_CARS];
        cars[0] = car0;
        cars[1] = car1;
        cars[2] = car2;
        cars[3] = car3;

        // Only the model whose index equals car_index is shown; an index outside 0 to 3 leaves all
        // four hidden.
        for (int i = 0; i < NUM_CARS; i++)
        {
            if (i == carNumber)
            {
                cars[i].SetActive(true);
            }
            else
            {
                cars[i].SetActive(false);
            }
        }
    }

	// Update is called once per frame
	void Update ()
	{
        if (!hasCrashed)
        {
            if (!PauseButton.isPaused)
            {
                // Base speed rises by 0.005 per unit travelled: at distance 200 it is 4, or 6
                // while a touch adds the boost.
                speed = 3 + (0.005f * distance);
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                    {
                        // Touches in the top fifth of the screen give no boost.
                        if (touch.position.y < Screen.height * 0.8f)
                        {
                            speedUp = true;
                            speed += 2f;
                            engineSound.volume = 1f;
                        }
                    }
                    else
                    {
                        speedUp = false;
                        engineSound.volume = 0f;
                    }
                }
                transform.Translate(0f, 0f, speed * Time.deltaTime);
                float rotation = Input.acceleration.x * rotationSensitivity;
                if (Mathf.Abs(rotation) > 10f)
                {
                    if (!audio.isPlaying)
                    {
                        audio.Play();
                    }
                }
                // The yaw is set outright from the current tilt each frame, not added to the
                // previous heading.
                transform.eulerAngles = new Vector3(0f, rotation, 0f);
            }
        }
        distance = transform.localPosition.z;
    }

    void OnCollisionEnter(Collision collision)
    {
        Vector3 crashPosition = new Vector3(0f, 0.1f, 0.1f);
        // hasCrashed makes the crash steps run only once, even if more contacts follow.
        if((collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "barrier") && !hasCrashed)
        {
            hasCrashed = true;
            rigidbody.useGravity = true;
            if (collision.gameObject.tag == "Enemy")
            {
                // The tagged collider sits on a child object, so the Enemy component is fetched
                // from its parent.
                Enemy enemyHit = collision.transform.parent.GetComponent<Enemy>();
                enemyHit.Crash();
            }

            rigidbody.AddForce(new Vector3(0f, 0f, 100f));
            rigidbody.AddExplosionForce(1f, transform.position - crashPosition, 1f, 0f, ForceMode.Impulse);
            engineSound.volume = 0f;
            pauseButton.KillEngine();
            audio.PlayOneShot(crashAudio);
            PlayerPrefs.SetInt("score", ScoreTracker.GetScore());
            // The four-second delay lets the crash physics and sound play out before the next
            // level loads.
            Invoke("Crashed", 4f);
        }
    }

    void Crashed()
    {
        Application.LoadLevel(3);
    }
}
