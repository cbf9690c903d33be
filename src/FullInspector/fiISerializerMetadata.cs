/*
 * Describes a serializer by its GUID and type, plus arrays of opt-in and opt-out annotation types.
 */
using System;

namespace FullInspector {
	public interface fiISerializerMetadata {
		Guid SerializerGuid { get; }
		Type SerializerType { get; }
		Type[] SerializationOptInAnnotationTypes { get; }
		Type[] SerializationOptOutAnnotationTypes { get; }
	}
}
