/*
 * Keeps a fixed pool of numRoads road segments laid end to end along z. Start instantiates them
 * and places each in turn. Update moves the front segment to the far end once Car.distance passes
 * its z by recycleOffSet. Each placement also picks which decoration set the segment shows. The
 * theme starts at a random value from 1 to 5 and advances every 15 placements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoadManager : MonoBehaviour
{
	public Transform roadPrefab;
	public int numRoads;
	public float recycleOffSet;
	private Vector3 nextPosition;
	private Queue<Transform> roadQueue;

	private int trackCounter;
	private int whichTrack;
	private Transform[] roadChildren;
	
	
	// Use this for initialization
	void Start ()
	{
		// Integer Random.Range excludes its upper bound, so this yields 1 to 5.
		whichTrack = UnityEngine.Random.Range (1, 6);
		roadQueue = new Queue<Transform> (numRoads);
		for (int i = 0; i < numRoads; ++i)
		{
			roadQueue.Enqueue ((Transform)Instantiate (roadPrefab));
		}
		nextPosition = transform.localPosition;
		
		for (int i = 0; i < numRoads; ++i)
		{
			Recycle ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// At most one segment is recycled per frame. The front of the queue is always the segment
		// with the lowest z.
		if (roadQueue.Peek ().localPosition.z + recycleOffSet < Car.distance)
		{
			Recycle ();
		}
	}

	private void Recycle()
	{
		Transform roadSegment = roadQueue.Dequeue ();
		roadSegment.localPosition = nextPosition;
		// A segment's z scale must equal its length. With scale 10, segments land at start,
		// start+10, start+20 and so on.
		nextPosition.z += roadSegment.localScale.z;
		roadQueue.Enqueue (roadSegment);

		// The counter includes the placements made in Start. With numRoads of 15, the theme
		// already advances during Start.
		trackCounter++;

		// We don't want to update the track every segment, we want it every 15
		if (trackCounter % 15 == 0)
			whichTrack++;

		if (whichTrack > 5)
			whichTrack = 1;

		// Inactive children are included, so pieces hidden under an earlier theme can be
		// reactivated now that the segment is reused.
		roadChildren = roadSegment.GetComponentsInChildren<Transform> (true);

		foreach (Transform child in roadChildren)
		{
			// Children without a renderer are left as they were.
			if (child.renderer)
			{
				switch (whichTrack)
				{
				// In theme 1 the road children stay active but their renderers are off. The other
				// themes turn those renderers back on, which reused segments need.
				case 1: // no decorations
					// Only show tunnels on this track
					if ((child.tag == "tunnel") || (child.tag == "barrier") || (child.tag == "road"))
					{
						child.gameObject.SetActive (true);
						if (child.tag == "road")
							child.renderer.enabled = false;
					}
					else
						child.gameObject.SetActive (false);
					
					break;
					
				case 2: // city
					if ((child.tag == "city") || (child.tag == "barrier") || (child.tag == "road"))
					{
						child.gameObject.SetActive (true);
						child.renderer.enabled = true;
					}
					else
						child.gameObject.SetActive (false);
					
					break;
					
				case 3: // bridge
					if ((child.tag == "bridge") || (child.tag == "barrier") || (child.tag == "road"))
					{
						child.gameObject.SetActive(true);
						child.renderer.enabled = true;
					}
					else
						child.gameObject.SetActive (false);
					
					break;
					
				case 4: // trees
					if ((child.tag == "trees") || (child.tag == "barrier") || (child.tag == "road"))
					{
						child.gameObject.SetActive (true);
						child.renderer.enabled = true;
					}
					else
						child.gameObject.SetActive (false);
					
					break;
					
				case 5: // house
					if ((child.tag == "house") || (child.tag == "barrier") || (child.tag == "road"))
					{
						child.gameObject.SetActive (true);
						child.renderer.enabled = true;
					}
					else
						child.gameObject.SetActive (false);
					
					break;
				}
				// Paint should stay on no matter what background is chosen
				if (child.tag == "paint")
					child.gameObject.SetActive (true);
			}
		}
	}
}
