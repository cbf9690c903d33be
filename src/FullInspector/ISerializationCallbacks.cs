namespace FullInspector {

	/// <summary>
	/// Allows you to react to serialization and deserialization events. Similiar to Unity4's
	/// ISerializationCallbackReceiver.
	/// </summary>
	public interface ISerializationCallbacks {
		/// <summary>
		/// Called before the object is serialized
		/// </summary>
		void OnBeforeSerialize();

		/// <summary>
		/// Called after the object is serialized
		/// </summary>
		void OnAfterSerialize();

		/// <summary>
		/// Called before the object has been deserialized
		/// </summary>
		void OnBeforeDeserialize();

		/// <summary>
		/// Called after the object has been deserialized
		/// </summary>
		void OnAfterDeserialize();
	}
}
