using System;
using System.Collections.Generic;

using FullSerializer.Internal;

namespace FullSerializer.Internal {

	/// <summary>
	/// Allows types to plugin to the existing serialization process. For any plugged in
	/// serialization process, it will be applied *after* the default handling of serialization is
	/// complete.
	/// </summary>
	public interface fsIEnumerableSerializationAdapter {
		/// <summary>
		/// Should this adapter be used for serialization `objectType`?
		/// </summary>
		/// <param name="objectType">The type that is being checked for.</param>
		bool IsValid(Type objectType);

		/// <summary>
		/// Iterates over the enumerable object of the current type. The object instance can be
		/// safely casted to the current type.
		/// </summary>
		System.Collections.IEnumerable Iterate(object collection);
		/// <summary>
		/// Only a size hint, used to pre-size the collection; Add is still called once for each
		/// item.
		/// </summary>
		int HintSize(object collection);
		/// <summary>
		/// Items are added one at a time in iteration order, so the order of the collection is
		/// preserved.
		/// </summary>
		void Add(object collection, object item);

		/// <summary>
		/// Returns what the element type of the enumerable variable is for the given `objectType`.
		/// </summary>
		/// <remarks>
		/// This is used when determining meta-properties.
		/// </remarks>
		Type GetElementType(Type objectType);
	}
}
