/*
 * Declares a metadata struct that pairs a reflected member with a field flag and a Type, plus
 * importer and exporter delegates. The generic and non-generic forms share names but are distinct
 * types, told apart by how many type arguments they take.
 */
using System;
using System.Reflection;


namespace LitJson {
	internal struct PropertyMetadata {
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}


	internal delegate object ImporterFunc(object input);


	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);


	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);


	internal delegate void ExporterFunc(object obj, JsonWriter writer);
	}
