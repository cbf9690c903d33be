// Stands in for Full Inspector's NotSerializedAttribute (the FullSerializerSerializer stand-in skips such members) and fiGraphMetadata (named as a field type only).
using System;

namespace FullInspector
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class NotSerializedAttribute : Attribute
	{
	}

	public class fiGraphMetadata
	{
	}
}
