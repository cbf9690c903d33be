namespace FullInspector.Internal {
	/// <summary>
	/// Allows external callers to manipulate an fiValueProxy object without digging through to the
	/// value of the field.
	/// </summary>
	public interface fiIValueProxyAPI {
		/// <summary>
		/// Gets or sets the value that this fiValueProxy contains
		/// </summary>
		object Value { get; set; }

		/// <summary>
		/// Saves the current state of the object to disk
		/// </summary>
		void SaveState();

		/// <summary>
		/// Loads the state of the object from disk
		/// </summary>
		void LoadState();
	}
}
