// Stand-in for the host program, which is not available here: the services the host hands a
// plug-in it loads. The log writes to the console; there is no screen, so the folder dialog is
// never confirmed; devices are hardware, so none is connected; DRM
// licensing is the host's licence service, which refuses every licence here. The host's UI thread
// is replaced by a context that runs posted work in order on one worker thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.DRM;
using Kies.Interface.Util;

namespace Kies.Plugin.MusicStore.Core
{
    /// <summary>
    /// The host's services as a plug-in sees them.
    /// </summary>
    public class KiesPluginHost : IPluginHost, IKiesLogger, IEnvironVar, ICommonDialog, IDRMService, IFileFormatManager
    {
        public KiesPluginHost(string defaultAudioFolder, string defaultVideoFolder)
        {
            DefaultAudioFolder = defaultAudioFolder;
            DefaultVideoFolder = defaultVideoFolder;
        }

        #region IPluginHost

        public IKiesLogger KiesLogger => this;

        public IEnvironVar EnvironVar => this;

        public ICommonDialog CommonDialog => this;

        public IDeviceCenter DeviceCenter { get; } = new DeviceCenter();

        public IDRMService DRMManager => this;

        public IFileFormatManager FileFormatManager => this;

        #endregion

        #region Services

        public void Log(string message)
        {
            Kies.Interface.Util.KiesLogger.Log(message);
        }

        public string DefaultAudioFolder { get; private set; }

        public string DefaultVideoFolder { get; private set; }

        public IOpenFolderDialog OpenFolderDlg => new OpenFolderDialog();

        public IDRMManager GetDRMManager()
        {
            return new RefusingDRMManager();
        }

        /// <summary>
        /// An existing file is normal content; the stand-in cannot read DRM headers.
        /// </summary>
        public EMediaType RetrieveFileMediaType(string filePath)
        {
            return File.Exists(filePath) ? EMediaType.CategoryNormalContents : EMediaType.UnknownType;
        }

        #endregion

        /// <summary>
        /// The folder dialog; with no user to confirm it, it is always cancelled.
        /// </summary>
        private class OpenFolderDialog : IOpenFolderDialog
        {
            public string SelectedPath { get; private set; }

            public void Init(bool showNewFolderButton, string selectedPath)
            {
                SelectedPath = selectedPath;
            }

            public bool ShowDialog()
            {
                return false;
            }
        }

        /// <summary>
        /// The licence service, which refuses every licence here.
        /// </summary>
        private class RefusingDRMManager : IDRMManager
        {
            public bool IssueLicense(string userId, string userNo, string filePath, ref string url, ref int error, bool isPermanent, bool isUnregisteredDevice)
            {
                error = -1;
                return false;
            }

            public void Dispose()
            {
            }
        }
    }

    /// <summary>
    /// The connected devices. Devices are hardware, and none is connected here.
    /// </summary>
    public class DeviceCenter : IDeviceCenter
    {
        public event DeviceEventHandler OnDeviceConnected
        {
            add { }
            remove { }
        }

        public event DeviceEventHandler OnDeviceDisconnected
        {
            add { }
            remove { }
        }

        public IEnumerable<IDeviceInfo> GetConnectedDeviceList()
        {
            return Enumerable.Empty<IDeviceInfo>();
        }

        public IEnumerable<IDeviceInfo> GetDeviceListForKTStore(bool includeFirmwareOnly)
        {
            return Enumerable.Empty<IDeviceInfo>();
        }

        public IDeviceHelper GetDeviceHelper(IDeviceInfo device)
        {
            return null;
        }
    }

    /// <summary>
    /// Stands in for the host's UI thread: work posted to it (request replies, a download's
    /// progress and completion) runs in order on one worker thread, and what fails there is
    /// logged, as the host's window would report it. Completion work that needs WPF fails here,
    /// since WPF is not.
    /// </summary>
    public class HostSynchronizationContext : SynchronizationContext
    {
        private static readonly BlockingCollection<Action> _posted = new BlockingCollection<Action>();

        static HostSynchronizationContext()
        {
            new Thread(() =>
            {
                foreach (var work in _posted.GetConsumingEnumerable())
                {
                    work();
                }
            }) { IsBackground = true }.Start();
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            _posted.Add(() =>
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    Kies.Interface.Util.KiesLogger.Log("[UI thread] " + e.GetType().Name + ": " + e.Message);
                }
            });
        }
    }
}
