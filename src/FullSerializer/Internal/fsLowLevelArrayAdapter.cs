using FullSerializer.Internal;

namespace FullSerializer.Internal {
	}
