// Stand-in for the host program, which is not available here: the interfaces through which the
// host hands its services to a plug-in it loads (the plug-in reaches them as PluginHost.*).
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.DRM;

namespace Kies.Interface.Framework
{
    /// <summary>
    /// A plug-in the host loads.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// The host that loaded the plug-in.
        /// </summary>
        IPluginHost PluginHost { get; }

        /// <summary>
        /// Called once by the host after it loads the plug-in.
        /// </summary>
        void Initialize(IPluginHost pluginHost);
    }

    /// <summary>
    /// The services the host offers a plug-in.
    /// </summary>
    public interface IPluginHost
    {
        IKiesLogger KiesLogger { get; }

        IEnvironVar EnvironVar { get; }

        ICommonDialog CommonDialog { get; }

        IDeviceCenter DeviceCenter { get; }

        IDRMService DRMManager { get; }

        IFileFormatManager FileFormatManager { get; }
    }

    /// <summary>
    /// The host's log.
    /// </summary>
    public interface IKiesLogger
    {
        void Log(string message);
    }

    /// <summary>
    /// The host's settings for where files go.
    /// </summary>
    public interface IEnvironVar
    {
        string DefaultAudioFolder { get; }

        string DefaultVideoFolder { get; }
    }

    /// <summary>
    /// The host's common dialogs.
    /// </summary>
    public interface ICommonDialog
    {
        IOpenFolderDialog OpenFolderDlg { get; }
    }

    /// <summary>
    /// Hands out the host's DRM licence issuer.
    /// </summary>
    public interface IDRMService
    {
        IDRMManager GetDRMManager();
    }

    /// <summary>
    /// Tells the media type of a file.
    /// </summary>
    public interface IFileFormatManager
    {
        EMediaType RetrieveFileMediaType(string filePath);
    }
}
