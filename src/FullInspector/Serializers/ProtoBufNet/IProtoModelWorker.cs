using ProtoBuf.Meta;

namespace FullInspector.Serializers.ProtoBufNet {
	/// <summary>
	/// Performs additional model processing that is necessary in order for Unity to accept the
	/// serializer.
	/// </summary>
	public interface IProtoModelWorker {
		/// <summary>
		/// Changes the model in place; it returns nothing, so all of its work shows up in the model
		/// passed in.
		/// </summary>
		void Work(RuntimeTypeModel model);
	}
}
