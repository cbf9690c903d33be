using System;
using UnityEngine;
using System.Collections.Generic;

namespace FullInspector {

	/// <summary>
	/// MonoBehaviours and ScriptableObjects cannot serialize interface types, which means that a lot
	/// of complex inspector behaviors just simply aren't possible. This solves the problem by
	/// creating a proxy object that can be serialized by Unity in order to help save and restore the
	/// state of our native serialized objects. For every object that we can serialize, we save a
	/// unique type/GUID pair (the GUID to choose a serializer). We then save some object references
	/// as well as the actual JSON repersentation of the serialized object.
	/// </summary>
	public interface ISerializedObject {
		/// <summary>
		/// Unity objects are kept in a list Unity can serialize itself, so the serialized text only
		/// needs to refer to them.
		/// </summary>
		List<UnityEngine.Object> SerializedObjectReferences { get; set; }
		List<string> SerializedStateKeys { get; set; }
		List<string> SerializedStateValues { get; set; }

		/// <summary>
		/// Rebuilds the native object from the three serialized lists; SaveState fills them in.
		/// </summary>
		void RestoreState();
		void SaveState();
	}
}
