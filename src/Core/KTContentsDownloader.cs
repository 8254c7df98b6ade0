/*
 * Downloads one purchased track with a WebClient to a sanitised path and reports init, progress
 * and completion through ContentDownloadProcess. The request URI gets the first IP-enabled
 * adapter's MAC address appended. When the download ends, an .mp3 body starting with a <RESULT>
 * header is checked: code 0 has its header bytes stripped, and code 4 carries a server message,
 * which is shown before the file is deleted. A kept file then gets a DRM licence and is either
 * left in place or sent to each selected device by RoutedCompleteMsg. TransferToDevice and
 * _resetEvent make those transfers run one at a time. Build the object, then call
 * DownloadFileAsync. DownloadCancel or ItemClicked stops the download.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Management;
using System.Net;
using System.Net.Cache;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.DRM;
using Kies.Interface.MainUI;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Models.CommonResource;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib;
using Kies.UI.Dialogs;
using Kies.Interface.Util;
using MusicStoreRes = Kies.Plugin.MusicStore.Models.CommonResource;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core {
    #region DownloadProcessEventArgs
    /// <summary>
    /// One progress report: the task provider, the stage, a percentage from 0 to 100 and the text
    /// to display.
    /// </summary>
    public sealed class DownloadProcessEventArgs : EventArgs {
        public ITaskProvider Provider { get; set; }
        public int CurrentPercentage { get; set; }
        public string DisplayItem { get; set; }
        public DownloadStatus Status { get; set; }

        public DownloadProcessEventArgs(ITaskProvider provider, DownloadStatus status, int currentPercentage, string displayItem) {
            this.Provider = provider;
            this.Status = status;
            this.CurrentPercentage = currentPercentage;
            this.DisplayItem = displayItem;
        }
    }

    #endregion
    public class KTContentsDownloader {
        public event DownloadProcessEventHandler ContentDownloadProcess;
        // Called to tell the main UI that the progress of the downloading has changed.
        public void OnContentDownloadProcess(DownloadProcessEventArgs args) {
            // Handlers run on whichever thread calls this; RoutedCompleteMsg calls it from its own
            // worker thread.
            if (ContentDownloadProcess == null)
                return;

            ContentDownloadProcess(this, args);
        }

        /// <summary>
        /// Devices chosen for transfer. For each entry, ExternalDeviceID 0 selects the first
        /// matching branch in RoutedCompleteMsg, and DeviceSubID 0 or 1 selects the internal or
        /// external volume.
        /// </summary>
        private readonly List<DownloadSelectItems> _DeviceIDList;
        private string _targetPath;
        private string _fileName;
        private string _fileFullPath;
        private KTUser _signInUserInfo;
        public WebClient _webClient;
        private Uri _uriData;
        /// <summary>
        /// Only the values 1 and 2 lead to an IssueLicense call in DrmFileIssueLicense; any other
        /// value leaves issueResult true without issuing a licence.
        /// </summary>
        private int _drmType;
        private bool _isTransferDevice;
        private bool _isRegDevice;
        private bool _isCancel;
        private bool _isError;
        private bool _isBeginDownloading;

        /// <summary>
        /// new Uri throws on a malformed string before the main constructor runs.
        /// </summary>
        public KTContentsDownloader(string uriString, string downloadFileName, List<DownloadSelectItems> selectedDevices, bool transferDevice, int drmType, bool isRegDevice, string targetPath) : this(new Uri(uriString), downloadFileName, selectedDevices, transferDevice, drmType, isRegDevice, targetPath) { }

        public string FileName {
            get { return this._fileName; }
            set { this._fileName = value; }
        }

        public string FileFullPath {
            get { return this._fileFullPath; }
            set { this._fileFullPath = value; }
        }

        public ITaskProvider TaskProvider { get; set; }
        /// <summary>
        /// Starts unsignalled; RoutedCompleteMsg sets it once before its loop, and each finished
        /// transfer sets it again to let the next one start.
        /// </summary>
        private AutoResetEvent _resetEvent = new AutoResetEvent(false);

        public KTContentsDownloader(Uri uriData, string downloadFileName, List<DownloadSelectItems> selectedDevices, bool transferDevice, int drmType, bool isRegDevice, string targetPath) {
            // Read once here; every IssueLicense call in DrmFileIssueLicense takes UserID and
            // UserNo from this object.
            _signInUserInfo = MusicStoreManager.Instance.CPInfo.GetSignInProvider().GetUserInfo() as KTUser;
            _targetPath = targetPath;
            // Only the last path segment is sanitised; characters the file system rejects become
            // "_" and angle brackets become parentheses. With no backslash, lastLocation is -1 and
            // the Substring that takes the folder part below throws.
            int lastLocation = downloadFileName.LastIndexOf(@"\");
            // Example: @"C:\Music\A:B?.mp3" gives lastLocation 8, filename "A_B_.mp3" and
            // FileFullPath @"C:\Music\A_B_.mp3".
            string filename = downloadFileName.Substring(lastLocation + 1, downloadFileName.Length - lastLocation - 1).Replace(":", "_");
            filename = filename.Replace("?", "_");
            filename = filename.Replace("<", "(");
            filename = filename.Replace(">", ")");

            filename = filename.Replace("|", "_");
            filename = filename.Replace(@"\", "_");
            filename = filename.Replace("/", "_");

            // The folder part stops before the last backslash, so the next line adds it back.
            FileFullPath = downloadFileName.Substring(0, lastLocation);                
            FileFullPath = FileFullPath + @"\" + filename;
            _fileName = filename;
            
            this._webClient = new WebClient();
            // Revalidate lets a cached response be used only after the server confirms it is still
            // current.
            _webClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.Revalidate);
            MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddWebClient(_webClient);
            this._uriData = uriData;
            KiesLogger.Log(string.Format("[MusicStore] uriData : {0}", _uriData.ToString()));

            #region Add Mac Address
            // WMI lists the network adapters, and the first IP-enabled one supplies the address.
            // Example: "AA:BB:CC:DD:EE:FF" is sent as "&mac=AA-BB-CC-DD-EE-FF". The text is
            // appended directly, so the URI must already have a query string. If no adapter is
            // IP-enabled, "&mac=" is sent empty. Any exception, such as WMI being unavailable, is
            // logged and the URI is left unchanged.
            try {
                ManagementClass mcMac = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mcMac.GetInstances();
                string MacAddress = String.Empty;
                foreach (ManagementObject mo in moc) {
                    if (MacAddress == String.Empty) {
                        if ((bool)mo["IPEnabled"] == true)
                            MacAddress = mo["MacAddress"].ToString();
                    }
                    // Every adapter object is disposed, including those after the first match.
                    mo.Dispose();
                }
                moc.Dispose();
                mcMac.Dispose();

                MacAddress = MacAddress.Replace(":", "-");

                _uriData = new Uri(_uriData.ToString() + "&mac=" + MacAddress);

                KiesLogger.Log(string.Format("[MusicStore] Added Mac address : {0}", _uriData.ToString()));
            } catch (Exception e) {
                KiesLogger.Log(string.Format("[MusicStore] Mac Address Exception Message : {0}", e.Message));
                KiesLogger.Log(string.Format("[MusicStore] Mac Address Exception StackTrace : {0}", e.StackTrace));
            }
            #endregion
            this._isTransferDevice = transferDevice;
            this._DeviceIDList = selectedDevices;
            this._drmType = drmType;
            this._isRegDevice = isRegDevice;


            // Both handlers are removed again in the completion handler, so each download is
            // processed once.
            _webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            _webClient.DownloadFileCompleted += WebClient_DownloadFileAsyncCompleted;

            OnContentDownloadProcess(new DownloadProcessEventArgs(this.TaskProvider,
                                                                    DownloadStatus.DownloadInit,
                                                                    0,
                                                                    string.Format(Models.KTCommonResource.StringResource.CP_RES0176, this.FileName)));
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            // TotalBytesToReceive is -1 when the server sends no length, which shows as "-1 B".
            OnContentDownloadProcess(new DownloadProcessEventArgs(this.TaskProvider,
                                                                    DownloadStatus.Downloading,
                                                                    e.ProgressPercentage,
                                                                    string.Format(Models.KTCommonResource.StringResource.CP_RES0177, FileName, GetHumanReadableFileSize(e.BytesReceived), GetHumanReadableFileSize(e.TotalBytesToReceive))));
        }

        private void WebClient_DownloadFileAsyncCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
            // New delegates built from the same methods compare equal to the attached ones, so
            // these removals detach them.
            _webClient.DownloadFileCompleted -= new AsyncCompletedEventHandler(WebClient_DownloadFileAsyncCompleted);
            _webClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(WebClient_DownloadProgressChanged);
            KiesLogger.Log(string.Format("[MusicStore WebClient_DownloadFileAsyncCompleted ErrorMessage : {0} - jdoe", e.Error));

            #region if Success download
            // Set only for a code 4 response; such a file is deleted instead of licensed or
            // transferred.
            bool result4Msg = false;

            // Only a download that is neither failed nor cancelled is inspected and licensed.
            if (e.Error == null && e.Cancelled == false) {
                #region check error code
                string fileExtention = Path.GetExtension(FileFullPath);
                // Only the .mp3 extension is checked for a header; other files go straight to
                // licensing.
                if (fileExtention.ToLower().Equals(".mp3")) {             
                    byte[] fileByte = new byte[18];
                    using (FileStream readFileStream = new FileStream(FileFullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite)) {
                        FileStream fsFileStream = null;
                        MemoryStream msFileStream = new MemoryStream();

                        // The whole file is read into memory. A file shorter than 18 bytes makes
                        // Array.Copy throw, and the exception leaves this handler.
                        byte[] readBytes = new byte[readFileStream.Length];
                        readFileStream.Read(readBytes, 0, (int)readFileStream.Length);

                        Array.Copy(readBytes, fileByte, 18);
                        string fileString = Encoding.ASCII.GetString(fileByte, 0, fileByte.Length);

                        if (fileString.Substring(0, 8).CompareTo("<RESULT>") == 0) {
                            // Example: for a file that starts with "<RESULT>0</RESULT>", the bytes
                            // from offset 20 onward are moved to the start and the length is cut
                            // by 20. A 1,000,020-byte file becomes 1,000,000 bytes. An IOException
                            // during the rewrite is ignored. A <RESULT> code other than 0 or 4
                            // leaves the file as downloaded.
                            if (fileString.Substring(0, 18).CompareTo("<RESULT>0</RESULT>") == 0) {                                
                                try {
                                    readFileStream.Seek(0, SeekOrigin.Begin);
                                    readFileStream.Write(readBytes, 20, readBytes.Length - 20);
                                    readFileStream.SetLength(readBytes.Length - 20);
                                } catch (IOException) {
                                }
                            } else if (fileString.Substring(0, 18).CompareTo("<RESULT>4</RESULT>") == 0) { 
                                try {
                                    // The provider cancel and result4Msg = true come before
                                    // parsing. That way a parse failure is only logged, and the
                                    // file is still deleted further down.
                                    var provider = MusicStoreManager.Instance.CPInfo.GetDownloadProvider() as KTDownloadProvider;
                                    if (provider != null)
                                        provider.DownloadCancel();
                                    
                                    result4Msg = true;
                                    // Set Korean encoding
                                    int koreanCodePage = 51949;
                                    Encoding koreanEncoding = Encoding.GetEncoding(koreanCodePage);
                                    // The whole file is decoded with the code page set above and
                                    // the header text removed; the rest must be one XML document,
                                    // and its root element's text is shown to the user.
                                    string resultMsg = koreanEncoding.GetString(readBytes, 0, readBytes.Length).Replace("<RESULT>4</RESULT>", "");

                                    XDocument _xdoc = XDocument.Parse(resultMsg);
                                    resultMsg = koreanEncoding.GetString(koreanEncoding.GetBytes(resultMsg));

                                    KiesLogger.Log(string.Format("[MusicStore] Result 4 Message : {0}", resultMsg));
                                    KiesMessageBox.Show(_xdoc.Root.Value);
                                } catch (Exception parsingError) {
                                    KiesLogger.Log(string.Format("[MusicStore Result 4 Parsing Error Message : {0}", parsingError.Message));
                                    KiesLogger.Log(string.Format("[MusicStore Result 4 Parsing Error Stack : {0}", parsingError.StackTrace));
                                }
                            }
                            
                        } else {    // not include header
                            // necessary wrtie code!! 
                            try {
                                // A file without the header is rewritten from the bytes just read;
                                // an IOException is ignored.
                                fsFileStream = File.Create(FileFullPath);
                                fsFileStream.Write(readBytes, 0, readBytes.Length);

                            } catch (IOException) { }
                        }

                        // These explicit closes come on top of the using block, which also
                        // disposes readFileStream.
                        if (fsFileStream != null)
                            fsFileStream.Close();
                        if (msFileStream != null)
                            msFileStream.Close();
                        if (readFileStream != null)
                            readFileStream.Close();
                    }


                }
                #endregion

                // Licensing and transfer only happen if the file is still on disk.
                if (File.Exists(FileFullPath)) {
                    #region DRM File copy (DM -> MTP -> DRM)
                    try {
                        #region Copy to Device
                        if (_isTransferDevice) {
                            // The licence is issued on this thread first. If it fails, the method
                            // returns without any completion report; a message box appears only
                            // when IssueLicense itself fails. On success, a background thread runs
                            // RoutedCompleteMsg, which raises DownloadCompleted after queueing the
                            // transfers.
                            if (!result4Msg) {
                                bool retVal = DrmFileIssueLicense(FileFullPath, false, EMediaType.UnknownType);
                                
                                if (!retVal) return;

                                Thread thread = new Thread(new ParameterizedThreadStart(RoutedCompleteMsg)) { IsBackground = true };
                                thread.Start(FileFullPath);
                            } else { 
                                // delete drmfile to use result 4
                                Application.Current.Dispatcher.BeginInvoke(
                                    new Action(delegate {
                                        File.Delete(FileFullPath);
                                    }));

                                // for completed progressbar
                                OnContentDownloadProcess(new DownloadProcessEventArgs(this.TaskProvider,
                                             DownloadStatus.DownloadCompleted,
                                             100,
                                             KTCommonResource.StringResource.CP_RES0180));
                            }
                        } else {
                            // The licence is issued on a separate, non-background thread.
                            // Completion is reported at once, without waiting for that thread's
                            // result.
                            if (!result4Msg) {
                                Thread thread = new Thread(new ThreadStart(CopyToSaveFolderThread));
                                thread.Start();
                                OnContentDownloadProcess(new DownloadProcessEventArgs(this.TaskProvider,
                                                                DownloadStatus.DownloadCompleted,
                                                                100,
                                                                string.Format(Models.KTCommonResource.StringResource.CP_RES0178, this.FileName)));
                            } else {
                                // delete drmfile to use result 4
                                Application.Current.Dispatcher.BeginInvoke(
                                    new Action(delegate {
                                        File.Delete(FileFullPath);
                                    }));

                                // for completed progressbar
                                OnContentDownloadProcess(new DownloadProcessEventArgs(this.TaskProvider,
                                             DownloadStatus.DownloadCompleted,
                                             100,
                                             KTCommonResource.StringResource.CP_RES0180));
                            }
                        }
                        #endregion
                    } catch (Exception) { }
                    #endregion
                }
            } 

            // On a failed download, the error flag is set and the partial file is removed;
            // exceptions during deletion are ignored.
            if (e.Cancelled == false && e.Error != null) {
                this._isError = true;

                try {
                    if (File.Exists(FileFullPath))
                        File.Delete(FileFullPath);
                } catch (Exception) { }

            }
            // A cancelled download has its partial file removed the same way.
            if (e.Cancelled == true) {
                try {
                    if (File.Exists(FileFullPath))
                        File.Delete(FileFullPath);
                } catch (Exception) { }
            }  

            #endregion
        }

        private void CopyToSaveFolderThread() {
            // The result is discarded; on an IssueLicense failure the user still sees the message
            // box posted by DrmFileIssueLicense.
            DrmFileIssueLicense(FileFullPath, false, EMediaType.UnknownType);
        }

        private bool IsContainDeviceID(IDeviceInfo device, int deviceID) {
            // Returns true if any of the device's connections has the given ID, and false for a
            // device with no connections.
            foreach (IDeviceConnectionInfo connect in device.DeviceConnectionList) {
                if (connect.DeviceConnectionID == deviceID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Queues one transfer for each selected device. The first transfer uses the initial Set;
        /// later ones wait on _resetEvent, which TransferToDevice sets when the previous transfer
        /// ends.
        /// </summary>
        private void RoutedCompleteMsg(object filePath) {
            string[] strFilePath = new string[] { filePath as string };
            _resetEvent.Set();

            // Each selected entry is sent to the first connected device that has a connection with
            // that DeviceID; an entry with no match gets no transfer. With ExternalDeviceID 0, the
            // volume connection is matched by DeviceID, otherwise by ExternalDeviceID. A
            // DeviceSubID other than 0 or 1 leaves connection null, and it is passed on as is.
            for (int i = 0; i < this._DeviceIDList.Count; i++) {
                foreach (IDeviceInfo device in MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetConnectedDeviceList()) {
                    // MTP기기면 
                    if (_DeviceIDList[i].ExternalDeviceID == 0 && IsContainDeviceID(device, _DeviceIDList[i].DeviceID)) {
                        IDeviceConnectionInfo connection = null;
                        foreach (IDeviceConnectionInfo connect in device.DeviceConnectionList) {
                            if (this._DeviceIDList[i].DeviceSubID == 0 && connect.VolumeInfo == VolumeInfo.Internal && connect.DeviceConnectionID == _DeviceIDList[i].DeviceID) {
                                connection = connect;
                                break;
                            } else if (this._DeviceIDList[i].DeviceSubID == 1 && connect.VolumeInfo == VolumeInfo.External && connect.DeviceConnectionID == _DeviceIDList[i].DeviceID) {
                                connection = connect;
                                break;
                            }
                        }

                        IDeviceHelper deviceHelper = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(device);

                        // AutoResetEvent lets one waiter through per Set. Example: with two
                        // devices, the first passes on the Set made before the loop, and the
                        // second blocks until the first transfer's callback sets the event.
                        _resetEvent.WaitOne();
                        // The transfer is started on the UI dispatcher, and BeginInvoke returns
                        // without waiting for it.
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                            new Action(() =>
                                        deviceHelper.TransferToDevice(new TransferDeviceASyncParam(connection, strFilePath, new ExecCallback(TransferToDevice)),
                                                                        TransferDeviceASyncFlag.ContinueToRetryWhenQuotaOver | TransferDeviceASyncFlag.CheckFileInfo |
                                                                        TransferDeviceASyncFlag.CreateMetaDataWhenAddFile)));

                        // Stops at the first matching device, so one entry yields at most one
                        // transfer.
                        break;
                    } else if (IsContainDeviceID(device, _DeviceIDList[i].DeviceID)) {  // MSC기기면,
                        IDeviceConnectionInfo connection = null;
                        foreach (IDeviceConnectionInfo connect in device.DeviceConnectionList) {
                            if (this._DeviceIDList[i].DeviceSubID == 0 && connect.VolumeInfo == VolumeInfo.Internal && connect.DeviceConnectionID == _DeviceIDList[i].ExternalDeviceID) {
                                connection = connect;
                                break;
                            } else if (this._DeviceIDList[i].DeviceSubID == 1 && connect.VolumeInfo == VolumeInfo.External && connect.DeviceConnectionID == _DeviceIDList[i].ExternalDeviceID) {
                                connection = connect;
                                break;
                            }
                        }

                        IDeviceHelper deviceHelper = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(device);

                        _resetEvent.WaitOne();
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                            new Action(() =>
                                        deviceHelper.TransferToDevice(new TransferDeviceASyncParam(connection, strFilePath, new ExecCallback(TransferToDevice)),
                                                                        TransferDeviceASyncFlag.ContinueToRetryWhenQuotaOver | TransferDeviceASyncFlag.CheckFileInfo |
                                                                        TransferDeviceASyncFlag.CreateMetaDataWhenAddFile)));

                        break;
                    }
                }
            }

            // Raised once the last transfer has been queued, before it finishes.
            OnContentDownloadProcess(new DownloadProcessEventArgs(this.TaskProvider,
                            DownloadStatus.DownloadCompleted,
                            100,
                            string.Format(Models.KTCommonResource.StringResource.CP_RES0178, this.FileName)));
        }

        /// <summary>
        /// Always returns true; success, a file I/O error or a device removal releases the next
        /// waiting transfer.
        /// </summary>
        private bool TransferToDevice(CallbackInfo info) {
            // For any other status the event stays unset, and the worker thread in
            // RoutedCompleteMsg keeps waiting at WaitOne.
            if (info.Status == CallStatus.Success || info.Status == CallStatus.FileIOError || info.Status == CallStatus.InterruptedByDeviceRemove) {
                _resetEvent.Set();
            }
            return true;
        }

        public void ItemClicked(Object sender, RoutedEventArgs e) {
            // _isCancel is set only when a download is in progress; CancelAsync is called either
            // way.
            if (this._webClient.IsBusy) {
                this._webClient.CancelAsync();
                this._isCancel = true;
            } else {
                this._webClient.CancelAsync();
            }
        }

        /// <summary>
        /// Looks up the file's media type and masks it to a category. If contentsType is not
        /// UnknownType, a different category returns false. Only HumaxDRMType in the DRM category,
        /// and UnknownType or DcfType in the normal category, lead to an IssueLicense call.
        /// Example: a Humax DRM file with _drmType 2 and _isRegDevice false calls IssueLicense(...,
        /// true, true). When isJustCounting is true, either category returns true without issuing.
        /// Any other category returns false. A failed IssueLicense posts a message box with the
        /// error code and path, then returns false.
        /// </summary>
        public bool DrmFileIssueLicense(string filePath, bool isJustCounting, EMediaType contentsType) {
            IDRMManager drmManager = MusicStoreManager.Instance.Plugin.PluginHost.DRMManager.GetDRMManager();
            try {
                EMediaType mediaType = MusicStoreManager.Instance.Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(filePath);
                EMediaType typeResult = mediaType & EMediaType.CategoryFlagMask;

                if ((contentsType != EMediaType.UnknownType) && (typeResult != contentsType)) {
                    return false;
                }

                bool result = true;
                string url = "";
                switch (typeResult) {
                    case EMediaType.CategoryDRMContents:
                        if (!isJustCounting) {
                            bool issueResult = true;
                            int error = 0;
                            switch (mediaType) {
                                case EMediaType.HumaxDRMType:
                                    // 기기등록 여부에 따라 프로퍼티 분기
                                    if (this._drmType == 1)
                                        issueResult = drmManager.IssueLicense(this._signInUserInfo.UserID, this._signInUserInfo.UserNo, filePath, ref url, ref error, false, false);
                                    else if (this._drmType == 2)
                                        issueResult = drmManager.IssueLicense(this._signInUserInfo.UserID, this._signInUserInfo.UserNo, filePath, ref url, ref error, true, !this._isRegDevice);
                                    break;
                            }
                            if (!issueResult) {
                                Application.Current.Dispatcher.BeginInvoke(
                                    System.Windows.Threading.DispatcherPriority.Background,
                                    new Action(
                                        () => {
                                            var _errorString = string.Format(KTCommonResource.StringResource.CP_RES0179, error.ToString(), filePath);
                                            KiesMessageBox.Show(_errorString, MusicStoreRes.StringResource.MS_RES0319);
                                        }));
                                result = false;
                            }
                        }
                        break;

                    case EMediaType.CategoryNormalContents:
                        if (!isJustCounting) {
                            bool issueResult = true;
                            int error = 0;
                            switch (mediaType) {
                                case EMediaType.UnknownType:
                                case EMediaType.DcfType:
                                    // 기기등록 여부에 따라 프로퍼티 분기

                                    if (this._drmType == 2)
                                        issueResult = drmManager.IssueLicense(this._signInUserInfo.UserID, this._signInUserInfo.UserNo, filePath, ref url, ref error, true, !this._isRegDevice);
                                    else if (this._drmType == 1)
                                        issueResult = drmManager.IssueLicense(this._signInUserInfo.UserID, this._signInUserInfo.UserNo, filePath, ref url, ref error, false, false);
                                    break;
                            }
                            if (!issueResult) {
                                Application.Current.Dispatcher.BeginInvoke(
                                    System.Windows.Threading.DispatcherPriority.Background,
                                    new Action(
                                        () => {
                                            var _errorString = string.Format(KTCommonResource.StringResource.CP_RES0179, error.ToString(), filePath);
                                            KiesMessageBox.Show(_errorString, MusicStoreRes.StringResource.MS_RES0319);
                                        }));
                                result = false;
                            }
                        }
                        break;

                    default:
                        result = false;
                        break;
                }
                return result;
            } finally {
                // The DRM manager is disposed on every return path, but GetDRMManager runs before
                // the try, so an exception there skips this.
                if (drmManager != null)
                    drmManager.Dispose();
            }
        }

        public void DownloadFileAsync() {
            try {
                this._isBeginDownloading = true;
                // Returns immediately; the result arrives in WebClient_DownloadFileAsyncCompleted.
                // A WebException raised while starting is swallowed without any event.
                this._webClient.DownloadFileAsync(this._uriData, this.FileFullPath);
            } catch (WebException) {
            }
        }

        public void DownloadCancel() {
            // The completion handler then sees Cancelled and deletes the partial file.
            this._webClient.CancelAsync();
            this._isCancel = true;
        }

        public static string GetHumanReadableFileSize(long byteFileSize) {
            // Integer division picks the largest unit that is at least 1. Example: 1,572,864 bytes
            // gives 1 at the MB test, so the result is 1572864 / 1048576 = "1.5 MB". 512 bytes
            // gives "512 B". The number is formatted with the current culture.
            if (byteFileSize / (1024 * 1024 * 1024) > 0)
                return string.Format("{0} GB", Math.Round((double)byteFileSize / (1024 * 1024 * 1024), 2));
            if (byteFileSize / (1024 * 1024) > 0)
                return string.Format("{0} MB", Math.Round((double)byteFileSize / (1024 * 1024), 2));
            if (byteFileSize / 1024 > 0)
                return string.Format("{0} KB", Math.Round((double)byteFileSize / 1024, 2));
            return string.Format("{0} B", byteFileSize);
        }
    }
}
