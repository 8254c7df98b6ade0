using System.Collections.Generic;
using System.Net;
using Kies.Plugin.StoreLib;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core
{
    /// <summary>
    /// Runs the plug-in's downloads: it starts each KTContentsDownloader handed in, hands on their
    /// progress, and keeps the web clients so that DownloadCancel can stop them all.
    /// </summary>
    public class KTDownloadProvider : IDownloadProvider
    {
        #region Fields

        private readonly object _lock = new object();
        private readonly List<WebClient> _webClients = new List<WebClient>();

        #endregion

        /// <summary>
        /// Raised for every started downloader's progress (downloading, completed); its init event is
        /// raised in its constructor, before it is handed in.
        /// </summary>
        public event DownloadProcessEventHandler ContentDownloadProcess;

        #region IDownloadProvider

        public void AddWebClient(WebClient webClient)
        {
            lock (_lock)
            {
                _webClients.Add(webClient);
            }
        }

        /// <summary>
        /// Starts a KTContentsDownloader's download and hands on its progress.
        /// </summary>
        public void AddDownloadItem(object downloadItem)
        {
            var downloader = (KTContentsDownloader)downloadItem;
            downloader.ContentDownloadProcess += (sender, args) => ContentDownloadProcess?.Invoke(sender, args);
            downloader.DownloadFileAsync();
        }

        #endregion

        /// <summary>
        /// Cancels every download whose web client was handed in.
        /// </summary>
        public void DownloadCancel()
        {
            WebClient[] webClients;
            lock (_lock)
            {
                webClients = _webClients.ToArray();
            }
            foreach (var webClient in webClients)
            {
                webClient.CancelAsync();
            }
        }
    }
}
