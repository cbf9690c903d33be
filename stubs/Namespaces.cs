// Stands in for outside libraries' namespaces that src/ files import but use nothing from (a namespace reaches src/ only with a type in it).
namespace AOT { internal class Namespace { } }
namespace AdsIxvoNexExtensions { internal class Namespace { } }
namespace BestHTTP { internal class Namespace { } }
namespace NGUIExtern { internal class Namespace { } }
namespace SecureMePlugin { internal class Namespace { } }
namespace Soomla.Highway { internal class Namespace { } }
