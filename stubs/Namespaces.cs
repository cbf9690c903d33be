// Stands in for outside libraries' namespaces that src/ files import but use nothing from (a namespace reaches another assembly only through a type in it).
namespace AOT { static class Imported { } }
namespace AdsIxvoNexExtensions { static class Imported { } }
namespace BestHTTP { static class Imported { } }
namespace NGUIExtern { static class Imported { } }
namespace SecureMePlugin { static class Imported { } }
namespace Soomla.Highway { static class Imported { } }
