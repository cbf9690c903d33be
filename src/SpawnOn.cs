/*
 * Spawns prefab at this object's position and rotation once, at the Awake, Start or OnDestroy
 * moment chosen by trigger.
 */
using UnityEngine;

[AddComponentMenu("Common/Spawn On")]
public class SpawnOn : MonoBehaviour
{
	public enum Trigger
	{
		OnAwake,
		OnStart,
		OnDestroy
	}
	
	public Trigger trigger;
	public GameObject prefab;

	void Awake ()
	{
		if (trigger == Trigger.OnAwake)
		{
			Spawn();
		}
	}

	void Start ()
	{
		if (trigger == Trigger.OnStart)
		{
			Spawn();
		}
	}

	void OnDestroy ()
	{
		if (trigger == Trigger.OnDestroy)
		{
			Spawn();
		}
	}

	void Spawn()
	{
		prefab.Spawn(transform.position, transform.rotation);
	}
}
