/*
 * Declares a reflected-member metadata struct and importer and exporter delegates, with generic
 * and non-generic forms told apart by their type-argument count.
 */
using System;
using System.Reflection;


namespace ThirdParty.Json.LitJson {
	internal struct PropertyMetadata {
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
		}


	/// <summary>
	/// Object resolves to System.Object through using System, so this is the same return type as
	/// object.
	/// </summary>
	internal delegate Object ImporterFunc(object input);


	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);


	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);


	internal delegate void ExporterFunc(object obj, JsonWriter writer);
	}
