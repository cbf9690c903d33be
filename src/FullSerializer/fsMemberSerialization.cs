namespace FullSerializer {
	/// <summary>
	/// Values are explicit, so the numbers stay fixed if members are reordered; Default is 2, not
	/// the zero value.
	/// </summary>
	public enum fsMemberSerialization {
		/// <summary>
		/// The default policy for type serialization is to use field serialization only.
		/// </summary>
		OptIn = 0,

		/// <summary>
		/// All of the serializable fields and properties that do not have the [NotSerialized]
		/// attribute are serialized
		/// </summary>
		OptOut = 1,

		/// <summary>
		/// Simply use the default serialization provider. For this provider, it is
		/// fsMemberSerialization.OptOut.
		/// </summary>
		Default = 2
	}
}
