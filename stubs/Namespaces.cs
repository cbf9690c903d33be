// Stands in for outside libraries' namespaces that src/ files import but use nothing from.
namespace AOT { }
namespace AdsIxvoNexExtensions { }
namespace BestHTTP { }
namespace NGUIExtern { }
namespace SecureMePlugin { }
namespace Soomla.Highway { }
