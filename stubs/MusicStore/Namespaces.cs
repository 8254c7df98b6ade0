// Stand-in for the host program, which is not available here: host namespaces that the plug-in's
// files import but whose types it does not use. Each holds one internal marker so that it exists.
namespace Kies.Plugin.MusicStore.Core.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Plugin.MusicStore.Core.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Plugin.MusicStore.Core.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Plugin.MusicStore.Views
{
    internal static class NamespaceMarker
    {
    }
}
