using Kies.Interface.Framework;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.Core;

namespace KTMusicStorePlugin
{
    /// <summary>
    /// The class the host loads. It keeps the host it is given and registers the plug-in's
    /// content-provider info with the host's music store.
    /// </summary>
    public class Plugin : IPlugin
    {
        #region Properties

        /// <summary>
        /// The host that loaded the plug-in.
        /// </summary>
        public static IPluginHost PluginHost { get; private set; }

        /// <summary>
        /// The host's log.
        /// </summary>
        public static IKiesLogger KiesLogger { get; private set; }

        IPluginHost IPlugin.PluginHost
        {
            get { return PluginHost; }
        }

        #endregion

        /// <summary>
        /// Called by the host once it has loaded the plug-in.
        /// </summary>
        public void Initialize(IPluginHost pluginHost)
        {
            PluginHost = pluginHost;
            KiesLogger = pluginHost.KiesLogger;
            MusicStoreManager.Instance.RegisterContentsProvider(this, new KTCPInfo());
        }
    }
}
