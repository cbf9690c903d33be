// The company's own namespaces that files import but use nothing from.
namespace BW { }
namespace BWCommon { }
namespace Fentaza.GF { }
namespace FentazaJson { }
namespace Helpers { }
namespace Signals { }
namespace SyncMovie.Serializer.Storage { }
namespace TapTapDash.Compatibility { }
namespace TapTapDash.Framework { }
namespace TT.Utilities { }
