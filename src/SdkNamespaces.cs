// Namespaces that the SDK's files import but use nothing from.
namespace FentazaJson { }
namespace Signals { }
namespace Helpers { }
namespace TT.Utilities { }
