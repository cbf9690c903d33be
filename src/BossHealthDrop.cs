/*
 * Spawns healthPickup each time the health ratio reaches the next of dropCount even marks (0.75,
 * 0.5, 0.25 for a dropCount of 3), at most once per frame.
 */
using UnityEngine;

public class BossHealthDrop : MonoBehaviour 
{
	public GameObject healthPickup;
	public int dropCount;


	DefaultBehavior behavior;
	int currentCount;

	void Start()
	{
		behavior = GetComponent<DefaultBehavior>();
		currentCount = 0;
	}

	void Update()
	{
		float percentage = behavior.target.CurrentHealth / behavior.target.MaxHealth;
		float nextDrop = 1f - (float)(currentCount+1) / (float)(dropCount + 1);
		if(percentage <= nextDrop)
		{
			currentCount++;
			healthPickup.Spawn(transform.position);
		}
	}
}
