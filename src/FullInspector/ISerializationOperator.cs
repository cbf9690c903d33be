using System;
using UnityEngine;

namespace FullInspector {
	/// <summary>
	/// Maps Unity object references to integer storage ids so that serialized data can hold an int
	/// in place of each reference.
	/// </summary>
	public interface ISerializationOperator {
		// Reference reading/writing
		//    object may include ScriptableObject, MonoBehaviour,
		//    and GameObject references
		int StoreObjectReference(UnityEngine.Object obj);
		UnityEngine.Object RetrieveObjectReference(int storageId);
	}
}
