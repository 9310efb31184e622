// Stand-in for the outside library LotusAPI (namespaces that this project's files import without
// using any of their members), written from this project's callers. Each holds one internal marker
// so that the imports resolve.
namespace LotusAPI.Errors { internal static class NamespaceMarker { } }
namespace LotusAPI.Fields { internal static class NamespaceMarker { } }
namespace LotusAPI.Detail { internal static class NamespaceMarker { } }
namespace LotusAPI.Config { internal static class NamespaceMarker { } }
namespace LotusAPI.Algorithm { internal static class NamespaceMarker { } }
namespace LotusAPI.MV.Algorithm { internal static class NamespaceMarker { } }
namespace LotusAPI.DB { internal static class NamespaceMarker { } }
namespace LotusAPI.Misc { internal static class NamespaceMarker { } }
namespace LotusAPI.UI { internal static class NamespaceMarker { } }
namespace LotusAPI.IO { internal static class NamespaceMarker { } }
namespace Lotus { internal static class NamespaceMarker { } }
