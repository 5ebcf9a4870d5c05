/*
 * Unlocks a car index once the stored high score reaches its price. Index 0 costs 0, so it is
 * always usable; indexes 1 to 3 need 250, 1000 and 3000.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
	private int[] price = new int[] {0,250,1000,3000};

	public bool canUseCar(int carIndex)
	{
		return (PlayerPrefs.GetInt("high_score") >= price[carIndex]);
	}

	public int getPrice(int carIndex)
	{
		return price[carIndex];
	}
}
