/*
 * Static registry from name to GameObject. Each object registers in Awake under objectName, or
 * under its own name when that is empty, and GetObject returns null for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class NamedObject : MonoBehaviour {

	public enum IfExists {
		DoNothing,
		Override,
		Delete
	}

	private static Dictionary<string, GameObject> objectMap = new Dictionary<string, GameObject>();

	public static GameObject GetObject(string name) {
		GameObject go = null;
		objectMap.TryGetValue(name, out go);
		return go;
	}

	public string objectName;
	public IfExists ifExists;
	
	private string _usedName;
	
	void Awake () {
		_usedName = string.IsNullOrEmpty(objectName) ? gameObject.name : objectName;
		if(objectMap.ContainsKey(_usedName)) {
			// On a name clash, Override replaces the entry, Delete removes the existing entry
			// without adding this one, and DoNothing keeps the first one.
			switch(ifExists) {
			case IfExists.Override:
				objectMap[_usedName] = gameObject;
				break;
			case IfExists.Delete:
				objectMap.Remove(_usedName);
				break;
			}
		} else {
			objectMap.Add(_usedName, gameObject);
		}
	}
	
	/// <summary>
	/// Removes the entry by name only when the entry belongs to this object.
	/// </summary>
	void OnDestroy() {
		GameObject go;
		if(objectMap.TryGetValue(this._usedName, out go) && ReferenceEquals(go, gameObject)) {
			objectMap.Remove(this._usedName);
		}
	}
}
