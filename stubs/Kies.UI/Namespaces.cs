// Stand-in for the host program, which is not available here: host namespaces that the plug-in's
// files import but whose types it does not use. Each holds one internal marker so that it exists.
namespace Kies.MVVM.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.UI.UICommon.KiesPopups
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Interface.Declaration
{
    internal static class NamespaceMarker
    {
    }
}

namespace Kies.Interface.Net.ServiceManager
{
    internal static class NamespaceMarker
    {
    }
}
