/*
 * A serializable entry pairing an object with a chance, weight and id. GetCount treats maxCount as
 * inclusive, so 1 to 3 gives 1, 2 or 3.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomElement {
	public float chance;
	public float weight;
	public int minCount;
	public int maxCount;
	public string id;

	public GameObject obj;

	public int GetCount() {
		return UnityEngine.Random.Range(minCount, maxCount+1);
	}
}
