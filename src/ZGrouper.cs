/*
 * Gives each object a z depth taken from a counter shared by all objects with the same groupId.
 * The depth is fetched once in Awake, then written into the transform's z in Awake, in Start and
 * on every Update, as the flags choose. Groups live in a static dictionary, so they persist across
 * instances and scenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGrouper : MonoBehaviour {
	public string groupId = "default";
	public float minZ = 0.0f;
	public float maxZ = 0.0f;
	public float interval = 0.05f;
	public bool onAwake = true;
	public bool onStart = true;
	public bool onUpdate = false;

	Transform cachedTransform;
	float cachedDepth;

	//static
	static Dictionary<string, ZGroup> zGroups = new Dictionary<string, ZGroup>();

	// Use this for initialization
	void Awake()
	{
		cachedTransform = transform;
		// Depth is taken once, so the order in which objects wake decides their depths.
		cachedDepth = GetNextDepth();

		if (onAwake) {
			Vector3 pos = cachedTransform.position;
			pos.z = cachedDepth;
			cachedTransform.position = pos;
		}
	}

	void Start() {
		if (onStart) {
			Vector3 pos = cachedTransform.position;
			pos.z = cachedDepth;
			cachedTransform.position = pos;
		}
	}

	void Update() {
		if (onUpdate) {
			Vector3 pos = cachedTransform.position;
			pos.z = cachedDepth;
			cachedTransform.position = pos;
		}
	}

	float GetNextDepth()
	{
		ZGroup group = null;
		// The first grouper with a given id creates the group, and the minZ, maxZ and interval of
		// later members are not used.
		if (!zGroups.TryGetValue(groupId, out group)) {
			group = new ZGroup(groupId, minZ, maxZ, interval);
			zGroups.Add(groupId, group);
		}
		return group.GetNextDepth();
	}

	private class ZGroup
	{
		public readonly string groupId;
		public readonly float minZ;
		public readonly float maxZ;
		public readonly float interval;
		private float currentDepth = 0.0f;

		public ZGroup(string groupId, float minZ, float maxZ, float interval)
		{
			this.groupId = groupId;
			this.minZ = minZ;
			this.maxZ = maxZ;
			this.interval = interval;
		}

		public float GetNextDepth()
		{
			currentDepth += interval;
			if (currentDepth > minZ || currentDepth < maxZ) {
				currentDepth = minZ;
			}
			return currentDepth;
		}
	}
}
