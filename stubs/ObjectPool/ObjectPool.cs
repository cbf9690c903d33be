// Stands in for the ObjectPool plug-in: the global Spawn/Recycle/CreatePool extensions on prefabs and their instances.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
	static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
	static readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();
	static GameObject root;

	static GameObject Of(Object obj)
	{
		return obj as GameObject ?? ((Component)obj).gameObject;
	}

	public static void CreatePool<T>(this T prefab) where T : Object
	{
		if (!pooled.ContainsKey(Of(prefab)))
			pooled[Of(prefab)] = new List<GameObject>();
	}

	public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Object
	{
		GameObject original = Of(prefab), instance = null;
		List<GameObject> list;
		if (pooled.TryGetValue(original, out list))
		{
			list.RemoveAll(o => o == null);
			if (list.Count > 0)
			{
				instance = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
			}
			else
				instance = (GameObject)Object.Instantiate(original, position, rotation);
			spawned[instance] = original;
		}
		else
			instance = (GameObject)Object.Instantiate(original, position, rotation);
		instance.transform.parent = null;
		instance.transform.localPosition = position;
		instance.transform.localRotation = rotation;
		instance.SetActive(true);
		return instance as T ?? (T)(Object)instance.GetComponent(typeof(T));
	}

	public static T Spawn<T>(this T prefab, Vector3 position) where T : Object
	{
		return Spawn(prefab, position, Of(prefab).transform.localRotation);
	}

	public static T Spawn<T>(this T prefab) where T : Object
	{
		var transform = Of(prefab).transform;
		return Spawn(prefab, transform.localPosition, transform.localRotation);
	}

	public static void Recycle<T>(this T obj) where T : Object
	{
		GameObject instance = Of(obj), original;
		if (spawned.TryGetValue(instance, out original))
		{
			spawned.Remove(instance);
			if (root == null)
				root = new GameObject("ObjectPool");
			instance.transform.parent = root.transform;
			instance.SetActive(false);
			pooled[original].Add(instance);
		}
		else
			Object.Destroy(obj);
	}
}
