/*
 * Toggles a UI object per key: a shown object is recycled and forgotten, otherwise the prefab is
 * shown and stored. The step always ends at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleObject : AbstractTutorial
{
	public string objectKey;
	public GameObject prefab;

	/// <summary>
	/// Static, so every ToggleObject step shares it; a later step with the same key hides what an
	/// earlier one showed.
	/// </summary>
	static Dictionary<string, GameObject> _map = new Dictionary<string, GameObject>();

	public override void OnStart()
	{
		if (_map.ContainsKey(objectKey))
		{
			_map[objectKey].Recycle();
			_map.Remove(objectKey);
		}
		else if (prefab != null)
		{
			_map.Add(objectKey, UIController.Instance.Show(prefab));
		}
		OnEnd();
	}

	public override void OnUpdate()
	{
	}
}
