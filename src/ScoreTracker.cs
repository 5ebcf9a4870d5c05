/*
 * The score is the floor of Car.distance plus bonus points for passed cars: 25 each while
 * Car.speedUp is set, otherwise 10. Both totals are static and reset in Start. Update rewrites the
 * two labels only when the total grows. GetScore recomputes the value from the same sources.
 */
using UnityEngine;

public class ScoreTracker : MonoBehaviour
{
	public GUIText scoreShadow;
	private static int score;
	private string scoreString;
	private GUIText scoreText;
	private static int passScore = 0;

	// Use this for initialisation
	void Start ()
	{
		scoreText = GetComponent<GUIText>();
		// Both labels stay blank until the score first rises above 0.
		scoreText.text = null;
		scoreShadow.text = null;
		score = 0;
		passScore = 0;
	}

	public void CarPassed ()
	{
		if (Car.speedUp)
			passScore += 25;
		else
			passScore += 10;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Mathf.FloorToInt(Car.distance) + passScore > score)
		{
			score = Mathf.FloorToInt(Car.distance) + passScore;
			scoreString = score.ToString();
			scoreText.text = scoreString;
			scoreShadow.text = scoreString;
		}
	}

	public static int GetScore()
	{
		return Mathf.FloorToInt (Car.distance) + passScore;
	}
}
