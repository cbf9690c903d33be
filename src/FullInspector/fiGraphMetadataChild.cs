using Type = System.Type;

namespace FullInspector {
	/// <summary>
	/// A struct, so a default instance has a null Metadata even though the field is meant to be
	/// set.
	/// </summary>
	public struct fiGraphMetadataChild {
		/// <summary>
		/// The metadata for the child object. This should not be null.
		/// </summary>
		public fiGraphMetadata Metadata;
	}
}
