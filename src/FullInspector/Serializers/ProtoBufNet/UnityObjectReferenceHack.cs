/*
 * Holds one static, settable ISerializationOperator that every reader of ActiveOperator shares.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

namespace FullInspector.Serializers.ProtoBufNet {
	static class UnityObjectReferenceHack {
		public static ISerializationOperator ActiveOperator;
	}
}
