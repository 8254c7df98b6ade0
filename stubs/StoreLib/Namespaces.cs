// Stand-in for the host program, which is not available here: host namespaces that the plug-in's
// files import but whose types it does not use. Each holds one internal marker so that it exists.
namespace Kies.Plugin.Lib
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Plugin.StoreLib.XML
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Plugin.StoreLib.XML.Schema
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Plugin.StoreLib.XML.Schema.KTMusic
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Plugin.StoreLib.NetworkModule
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Plugin.StoreLib.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Plugin.StoreLib.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}
