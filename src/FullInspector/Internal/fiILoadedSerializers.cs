using System;

namespace FullInspector.Internal {

	/// <summary>
	/// Lists the serializer provider types; DefaultSerializerProvider is the one each object starts
	/// with.
	/// </summary>
	public interface fiILoadedSerializers {
		/// <summary>
		/// Gets the initial serializer processor (this is which serializer is stored on each fiDataSerializedObject by DEFAULT)
		/// </summary>
		Type DefaultSerializerProvider { get; }

		/// <summary>
		/// Returns all types for serializer processors
		/// </summary>
		Type[] AllLoadedSerializerProviders { get; }
	}

}
