/*
 * Spawns numEnemies copies of the enemy prefab and lines them up in random lanes, each 3 to 5
 * units beyond the farthest so far. Enemy calls getFarthestEnemy to place recycled cars past the
 * whole group.
 */
using UnityEngine;
using System.Collections;

public class EnemyManager : MonoBehaviour {
    public Transform enemyPrefab;
    public int numEnemies;
    private ArrayList enemyList;

	// Use this for initialization
	void Start ()
    {
        enemyList = new ArrayList();
	    for(int i = 0; i < numEnemies; i++)
        {
            enemyList.Add((Transform)Instantiate(enemyPrefab));
        }
        
        initEnemies();
	}

    private void initEnemies()
    {
        foreach(Transform enemy in enemyList)
        {
            int lane = Random.Range(-1, 2);
            float xPosition = lane * 0.5f;
            enemy.position = new Vector3(xPosition, 0f, getFarthestEnemy() + UnityEngine.Random.Range(3f, 5f));
        }
    }

    /// <summary>
    /// Returns the largest z among all enemies, including ones not yet placed; it starts from 0, so
    /// it never returns less than 0.
    /// </summary>
    public float getFarthestEnemy()
    {
        float distance = 0;
        foreach (Transform enemy in enemyList)
        {
            if (enemy.position.z > distance)
            {
                distance = enemy.position.z;
            }
        }
        return distance;
    }
}
