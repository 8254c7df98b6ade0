/*
 * Does the host's start-up once for the "Store" collection. It picks a free loopback port and
 * starts the store server there, then points the plug-in's static request URIs at it. It then
 * initialises the plug-in with a host whose folders sit under a per-port temp folder, loads the
 * string resources and opens the sign-in popup. The static Request and WaitFor helpers turn the
 * callback-based request path into blocking calls for every test. Dispose shuts the server down.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.WebData;
using StoreServer;
using Xunit;

namespace KTMusicStorePlugin.Tests
{
    /// <summary>
    /// Does the host's part once for all tests: starts the store-server stand-in, points the
    /// plug-in's settings at it, loads the plug-in and signs in.
    /// </summary>
    public sealed class StoreFixture : IDisposable
    {
        public StoreFixture()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so the server can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Server = new StoreWebServer(port);
            Server.Start();
            // The URIs are set before the plug-in is initialised, so every request it makes goes
            // to the local server.
            KTCommonResource.KTDataRequestUri = Server.RequestUri;
            KTCommonResource.KTNoticeRequestUri = Server.DomainName + "/";
            KTCommonResource.KTDataRequestUri_ChargeCash = Server.DomainName + "/chargeCash.action";
            CommonResource.KTDomainName = Server.DomainName;

            // The folder name includes the port, so separate runs use separate folders.
            Folder = Path.Combine(Path.GetTempPath(), "KTMusicTests" + port);
            Plugin = new KTMusicStorePlugin.Plugin();
            Plugin.Initialize(new KiesPluginHost(Path.Combine(Folder, "Music"), Path.Combine(Folder, "Video")));
            Request(DataRequestTypes.KTStringResource);
            MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.SignIn));
        }

        public StoreWebServer Server { get; private set; }

        public string Folder { get; private set; }

        public KTMusicStorePlugin.Plugin Plugin { get; private set; }

        /// <summary>
        /// A request through the host's request path, waited for.
        /// </summary>
        public static ModelLoadedEventArgs Request(Enum type, Kies.Plugin.StoreLib.Models.IContentsStoreModel model = null, string page = "1")
        {
            ModelLoadedEventArgs loaded = null;
            // The callback only stores the arguments. WaitFor polls until they are set, or fails
            // after ten seconds.
            MusicStoreManager.Instance.RequestData(new DataRequestParam(type, model, page), args => loaded = args);
            WaitFor(() => loaded != null);
            return loaded;
        }

        /// <summary>
        /// Waits up to ten seconds for what a request fills.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            // 200 checks 50 ms apart make about ten seconds. The condition is evaluated once more
            // in the assert, so a condition met on that last check still passes.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition(), "timed out");
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    /// <summary>
    /// This ties StoreFixture to every class marked [Collection("Store")]. They share one instance
    /// and run one after another, not in parallel.
    /// </summary>
    [CollectionDefinition("Store")]
    public class StoreCollection : ICollectionFixture<StoreFixture>
    {
    }
}
