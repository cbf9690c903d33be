/*
 * Holds two compile-time constants; because they are const, their values are copied into each
 * compiled caller.
 */
using ProtoBuf.Meta;

namespace FullInspector.Serializers.ProtoBufNet {
	public static class ProtoBufNetSettings {
		public const string PrecompiledSerializerTypeName = "ProtoBufNetPrecompiledSeriaizer";
		public const bool AutomaticDllRecompilation = true;
	}
}
