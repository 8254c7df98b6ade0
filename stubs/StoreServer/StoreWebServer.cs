// Stand-in for the store's web server, which cannot be had. The example and the tests use it in
// its place; it listens on the loopback address (127.0.0.1) only. This file holds the HTTP side
// and the file downloads; StoreState.cs holds the state and builds every XML reply from it.

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace StoreServer
{
    /// <summary>
    /// A small working replacement of the store's web server on <c>http://127.0.0.1:{port}/</c>:
    /// <c>/mapping.action?key=...</c> and the notice host's <c>/Notice.xml</c> answer XML, <c>/download.action</c> serves files.
    /// </summary>
    public partial class StoreWebServer : IDisposable
    {
        #region Fields

        private readonly int _port;
        private readonly object _sync = new object();
        private readonly Dictionary<string, Func<NameValueCollection, XElement>> _handlers;
        private HttpListener _listener;
        private Thread _thread;

        #endregion

        #region Public members

        /// <summary>
        /// Creates the server with its starting state; it serves nothing until Start is called.
        /// </summary>
        public StoreWebServer(int port)
        {
            _port = port;
            InitializeState();
            _handlers = CreateHandlers();
        }

        /// <summary>
        /// The address the plug-in appends a request name to, then <c>&amp;name=value</c> pairs.
        /// </summary>
        public string RequestUri => DomainName + "/mapping.action?key=";

        /// <summary>
        /// The server's address without a trailing slash.
        /// </summary>
        public string DomainName => "http://127.0.0.1:" + _port;

        /// <summary>
        /// Sets the user's cash and points (0 at the start): the only way to give the user money.
        /// Payments fail unless this balance covers the price.
        /// </summary>
        public void SetBalance(int cash, int point)
        {
            lock (_sync)
            {
                _cash = cash;
                _point = point;
            }
        }

        /// <summary>
        /// Starts listening; requests are served on background threads.
        /// </summary>
        public void Start()
        {
            if (_listener != null)
            {
                return;
            }

            _listener = new HttpListener();
            _listener.Prefixes.Add(DomainName + "/");
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true, Name = "StoreWebServer" };
            _thread.Start(_listener);
        }

        /// <summary>
        /// Stops listening; the state is kept.
        /// </summary>
        public void Stop()
        {
            HttpListener listener = _listener;
            _listener = null;
            if (listener != null)
            {
                listener.Close();
                _thread.Join(2000);
            }
        }

        /// <summary>
        /// Stops the server.
        /// </summary>
        public void Dispose() => Stop();

        #endregion

        #region Request handling

        private void Listen(object state)
        {
            var listener = (HttpListener)state;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }

                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                NameValueCollection query = context.Request.QueryString;
                if (path == "/download.action")
                {
                    ServeDownload(context.Response, query);
                }
                else
                {
                    // The notice host's file is answered as a request of its own name.
                    string key = path == "/mapping.action" ? query["key"] ?? string.Empty : path == "/Notice.xml" ? "Notice.xml" : null;
                    XElement reply = key == null ? ErrorReply("E404", "Unknown path: " + path) : Dispatch(key, query);
                    string text = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + reply;
                    Write(context.Response, 200, "text/xml; charset=utf-8", new UTF8Encoding(false).GetBytes(text));
                }
            }
            catch (Exception)
            {
                // The client went away.
            }
            finally
            {
                context.Response.Close();
            }
        }

        private XElement Dispatch(string key, NameValueCollection query)
        {
            Func<NameValueCollection, XElement> handler;
            if (!_handlers.TryGetValue(key, out handler))
            {
                return ErrorReply("E001", "Unknown key: " + key);
            }

            try
            {
                lock (_sync)
                {
                    return handler(query);
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                return ErrorReply("E400", e.Message);
            }
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        #endregion

        #region Downloads

        /// <summary>
        /// <c>?uid=S001&amp;type=song[&amp;header=0]</c>: a bought song with the 20-byte
        /// "&lt;RESULT&gt;0&lt;/RESULT&gt;\r\n" header (none with header=0); a song not bought is
        /// "&lt;RESULT&gt;4&lt;/RESULT&gt;" and an XML message. <c>?uid=M001&amp;type=mv</c>: a
        /// bought music video, never with the header; one not bought answers 403.
        /// </summary>
        private void ServeDownload(HttpListenerResponse response, NameValueCollection query)
        {
            string uid = query["uid"] ?? string.Empty;
            bool isVideo = query["type"] == "mv";
            bool known;
            bool owned;
            lock (_sync)
            {
                known = (isVideo ? _videos : _songs).Any(c => c.Uid == uid);
                owned = isVideo ? _boughtVideos.Contains(uid) : IsSongOwned(uid);
            }

            if (!known || !owned)
            {
                string message = known ? "<RESULT>4</RESULT>" + new XElement("Root", "The content " + uid + " has not been bought.")
                    : "Unknown content: " + uid;
                Write(response, known && !isVideo ? 200 : known ? 403 : 404, "application/octet-stream", Encoding.ASCII.GetBytes(message));
                return;
            }

            // Some KB whose byte i is (sum of the uid's chars + 7 * i) mod 256.
            int seed = uid.Sum(c => (int)c);
            byte[] body = Enumerable.Range(0, isVideo ? 32768 : 16384).Select(i => (byte)((seed + 7 * i) % 256)).ToArray();
            string header = isVideo || query["header"] == "0" ? string.Empty : "<RESULT>0</RESULT>\r\n";
            Write(response, 200, "application/octet-stream", Encoding.ASCII.GetBytes(header).Concat(body).ToArray());
        }

        #endregion
    }
}
