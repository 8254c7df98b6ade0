// Stand-in for the host program, which is not available here: the host's HTTP helper
// (Kies.Plugin.StoreLib.Helpers), which fetches a page in the background and hands on its text.
using System;
using System.Net;
using System.Text;

namespace Kies.Plugin.StoreLib.Helpers
{
    /// <summary>
    /// The text of a finished request; null when the request failed.
    /// </summary>
    public class HttpRequestDataEventArgs : EventArgs
    {
        public HttpRequestDataEventArgs(string data)
        {
            Data = data;
        }

        public string Data { get; private set; }
    }

    /// <summary>
    /// Fetches a page in the background.
    /// </summary>
    public class CookieHelper
    {
        /// <summary>
        /// Raised when a request started by HttpWebRequestAsync ends.
        /// </summary>
        public event EventHandler<HttpRequestDataEventArgs> HttpRequestCompleted;

        /// <summary>
        /// Removes every handler of HttpRequestCompleted.
        /// </summary>
        public void ClearHttpRequestCompletedEvent()
        {
            HttpRequestCompleted = null;
        }

        /// <summary>
        /// Starts a GET of the address; HttpRequestCompleted hands on the reply's text.
        /// </summary>
        public void HttpWebRequestAsync(string url)
        {
            var webClient = new WebClient { Encoding = Encoding.UTF8 };
            webClient.DownloadStringCompleted += (sender, e) =>
            {
                HttpRequestCompleted?.Invoke(this, new HttpRequestDataEventArgs(e.Error == null ? e.Result : null));
                webClient.Dispose();
            };
            webClient.DownloadStringAsync(new Uri(url));
        }
    }
}
