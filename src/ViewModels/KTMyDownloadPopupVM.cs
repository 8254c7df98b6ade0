/*
 * Drives a popup that lists save-box songs or music videos, turns them into download URLs and file
 * names, and queues each file with the download provider, optionally also sending it to checked
 * connected devices. The constructor flattens the passed DownloadGoods into an underscore-joined
 * ContentIDList and a SaveboxType on DownloadItem, then requests the content list. Every reply
 * returns through OnModelLoaded, which starts the next step by request type. A download is a
 * chain: OnDownloadContents requests download info, then GetMusicContents or GetMusicVideoContents
 * match the checked devices against the signed-in user's registrations. They either queue the
 * files at once or send MachineRegister requests whose replies queue them in the ToDevice
 * handlers. IsMultiMedia, set only in the constructor, picks the song or video branch throughout,
 * and the device, file name and URL lists are fields shared across these steps, cleared at the end
 * of a pass or by InitializeDownloadSetting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Kies.Interface.Declaration;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Net.ServiceManager;
using Kies.Interface.Util;
using Kies.MVVM;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Core.Helpers;
using Kies.Plugin.MusicStore.CP.KTMusic.Core.Interfaces;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Core.Models;
using Kies.Plugin.MusicStore.Core.Utils;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.MusicStore.Models.CommonResource;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.WebData;
using Kies.UI.Dialogs;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    /// <summary>
    /// Server calls in this class go through RequestData, and their replies come back through the
    /// OnModelLoaded override, which routes them by request type. Each multi-step flow here is
    /// therefore split between that override and the helpers it calls, with fields carrying state
    /// from one step to the next.
    /// </summary>
    public class KTMyDownloadPopupVM : MusicStorePopupVMBase, ICashChargableVM
    {
        string _totalSelectCountString = null;
        int _purchasedContentsCount = 0;
        string _purchasedContentsCountString = "0";

        private int _drmType = 0;
        /// <summary>
        /// The getter ignores _totalSelectCountString and always formats CP_RES0215 with
        /// TotalContentCount. A value assigned here is stored but never read back, so the setter
        /// matters only for its change notice.
        /// </summary>
        public string TotalSelectCountString
        {
            get
            {
                return string.Format(KTCommonResource.StringResource.CP_RES0215, this.TotalContentCount);
            }
            set
            {
                _totalSelectCountString = value;
                this.OnPropertyChanged("TotalSelectCountString");
            }
        }
        /// <summary>
        /// Writing the count pushes its decimal text into PurchasedContentsCountString, which
        /// raises the change notice; this property raises none of its own.
        /// SetPurchasedContentsCount is its only writer, called when a list with an item collection
        /// is assigned.
        /// </summary>
        public int PurchasedContestCount
        {
            get { return _purchasedContentsCount; }
            set
            {
                _purchasedContentsCount = value;
                PurchasedContentsCountString = value.ToString();
            }
        }

        /// <summary>
        /// The stored text is the raw number, and the getter wraps it in CP_RES0216 on every read,
        /// so assigning "3" reads back as that resource formatted with "3". Before any list loads,
        /// the number shown is "0".
        /// </summary>
        public string PurchasedContentsCountString
        {
            get
            {
                return string.Format(KTCommonResource.StringResource.CP_RES0216, _purchasedContentsCountString);
            }
            set
            {
                _purchasedContentsCountString = value;
                OnPropertyChanged("PurchasedContentsCountString");
            }
        }

        /// <summary>
        /// Taken from the popup parameter's OptionType in the constructor and not changed
        /// afterwards. The purchased-count helpers and ConfirmEnablement branch on it, while the
        /// SaveboxType on DownloadItem drives the DRM fields of the download request.
        /// </summary>
        private KTPopupOptionTypes SelectedTapOptionType
        {
            get;
            set;
        }

        /// <summary>
        /// Both loading flags start true. The constructor and OnRemoveContents pass the matching
        /// flag's property name to RequestData with each save-box list request.
        /// </summary>
        bool _isSongListLoading = true;
        public bool IsSongListLoading
        {
            get
            {
                return _isSongListLoading;
            }
            set
            {
                _isSongListLoading = value;
                this.OnPropertyChanged("IsSongListLoading");
            }
        }

        bool _isVideoListLoading = true;
        public bool IsVideoListLoading
        {
            get
            {
                return _isVideoListLoading;
            }
            set
            {
                _isVideoListLoading = value;
                this.OnPropertyChanged("IsVideoListLoading");
            }
        }

        /// <summary>
        /// _fileNameList and _downloadUrlList are parallel: entry i of one is the sanitized file
        /// name for the URL at entry i of the other. Every queueing loop indexes both by the same
        /// i, so they are filled together from one download-info reply and cleared together.
        /// </summary>
        List<string> _downloadUrlList = new List<string>();
        List<string> _fileNameList = new List<string>();

        /// <summary>
        /// These four lists are parallel and are filled by GetSelectedDeviceList, one entry per
        /// checked device in DeviceItems order. deviceList holds the download targets, and the
        /// three string lists hold the name, the truncated UID and the type text; index i refers to
        /// the same device in each.
        /// </summary>
        List<string> deviceName = new List<string>();
        List<string> deviceUID = new List<string>();
        List<string> deviceType = new List<string>();
        List<DownloadSelectItems> deviceList = new List<DownloadSelectItems>();
        /// <summary>
        /// Devices that actually receive files in the registration branches. These are devices
        /// already registered to the signed-in user, devices added when their MachineRegister reply
        /// reports success, and, on the video path, the one device the user agrees to register.
        /// </summary>
        List<DownloadSelectItems> tempDeviceList = new List<DownloadSelectItems>();
        /// <summary>
        /// Devices the user agreed to register in the current pass; each entry becomes one
        /// MachineRegister request and one DicRegistDevice entry.
        /// </summary>
        List<DeviceRegistryInfo> deviceRegInfoList = new List<DeviceRegistryInfo>();
        /// <summary>
        /// Shared buffer of GetConnectDeviceList and GetConnectMultiMediaDeviceList. Both clear and
        /// refill this same list instance and return it, so a caller's reference changes on the
        /// next fetch.
        /// </summary>
        List<IDeviceInfo> _deviceList = new List<IDeviceInfo>();

        IDeviceCenter _deviceCenter = null;

        ObservableCollection<ConnectedListItem> _deviceItems = null;
        public ObservableCollection<ConnectedListItem> DeviceItems
        {
            get
            {
                return _deviceItems;
            }
            set
            {
                _deviceItems = value;
                OnPropertyChanged("DeviceItems");
            }
        }

        Dictionary<string, DeviceRegistryInfo> _dicRegistDevice = null;
        /// <summary>
        /// Maps the DeviceSeq string of each MachineRegister request to its registration data, so a
        /// reply handler can find the device's connection IDs from the echoed request model. Keys
        /// come from _registDeviceNumber, which only grows, so Add never meets a duplicate key
        /// within one popup instance. The dictionary is created on first read.
        /// </summary>
        public Dictionary<string, DeviceRegistryInfo> DicRegistDevice
        {
            get
            {
                if (_dicRegistDevice == null)
                {
                    _dicRegistDevice = new Dictionary<string, DeviceRegistryInfo>();
                }

                return _dicRegistDevice;
            }
        }

        bool _isSupportMp3 = true;

        KTUser _signInUserInfo = null;
        public KTUser SignInUserInfo
        {
            get
            {
                return _signInUserInfo;
            }
            set
            {
                _signInUserInfo = value;
                OnPropertyChanged("SignInUserInfo");
            }
        }

        /// <summary>
        /// Set by GetSelectedDeviceList to whether any device in DeviceItems is checked. It chooses
        /// between the registration branch and the local-only branch, and it is passed to every
        /// KTContentsDownloader.
        /// </summary>
        bool _isTransferDevice = false;

        /// <summary>
        /// Compared with each listed device's connection ID to decide its initial check state. The
        /// value -10 is special-cased: SetDevice checks every device for it, while
        /// SetMultiMediaDevice leaves every device unchecked.
        /// </summary>
        int _deviceId = 0;

        bool _isAllYes = false;

        /// <summary>
        /// Counts MachineRegister requests sent and supplies each request's DeviceSeq.
        /// _registingDevice counts handled replies, and the reply handlers compare the two to tell
        /// when the last pending registration has answered. Both counters only grow, so they stay
        /// comparable across passes.
        /// </summary>
        int _registDeviceNumber = 0;

        int _registingDevice = 0;

        /// <summary>
        /// Counts files whose overwrite prompt was answered No in the current pass. Once it equals
        /// the number of URLs, no file would be queued, and the pass is abandoned through
        /// InitializeDownloadSetting.
        /// </summary>
        int overWriteCount = 0;

        /// <summary>
        /// Audio and video folders are resolved in the constructor and written through
        /// DownloadPath. Queued files go to the folder as {name}.mp3 for songs and {name}.avi for
        /// videos.
        /// </summary>
        string _audioDownPath;

        string _videoDownPath;

        bool _isNotSupportMode;

        bool _isUsingDevice;

        KTSongListDownloadInfo _myDownload_Music_SongList = null;
        /// <summary>
        /// Assigning a list recomputes TotalContentCount from its item count and refreshes the
        /// purchased count, e.g. a reply with 5 song infos gives 5. A list with no item collection
        /// gives 0. Assigning null changes neither count and only raises the change notice.
        /// </summary>
        public KTSongListDownloadInfo MyDownload_Music_SongList
        {
            get
            {
                return _myDownload_Music_SongList;
            }
            set
            {
                _myDownload_Music_SongList = value;

                if (value != null)
                {
                    if (_myDownload_Music_SongList.KTSongDownloadInfos != null)
                    {
                        TotalContentCount = _myDownload_Music_SongList.KTSongDownloadInfos.Count();
                        SetPurchasedContentsCount();
                    }
                    else
                    {
                        TotalContentCount = 0;
                    }
                }

                OnPropertyChanged("MyDownload_Music_SongList");
            }
        }

        KTMusicVideoListDownloadInfo _myDownload_MusicVideoList = null;
        /// <summary>
        /// Same rules as the song list: a non-null list sets TotalContentCount to its video count
        /// and refreshes the purchased count, and null leaves both counts untouched.
        /// </summary>
        public KTMusicVideoListDownloadInfo MyDownload_MusicVideoList
        {
            get
            {
                return _myDownload_MusicVideoList;
            }
            set
            {
                _myDownload_MusicVideoList = value;

                if (_myDownload_MusicVideoList != null)
                {
                    if (_myDownload_MusicVideoList.KTMusicVideoDownloadInfos != null)
                    {
                        TotalContentCount = _myDownload_MusicVideoList.KTMusicVideoDownloadInfos.Count();
                        SetPurchasedContentsCount();
                    }
                    else
                    {
                        TotalContentCount = 0;
                    }
                }

                OnPropertyChanged("MyDownload_MusicVideoList");
            }
        }

        /// <summary>
        /// One property fronts two folders: IsMultiMedia picks the video or the audio field for
        /// both get and set. Its value therefore depends on the media type decided in the
        /// constructor and is only meaningful after that.
        /// </summary>
        public string DownloadPath
        {
            get
            {
                if (IsMultiMedia)
                    return _videoDownPath;
                else
                    return _audioDownPath;
            }
            set
            {
                if (IsMultiMedia)
                    _videoDownPath = value;
                else
                    _audioDownPath = value;

                this.OnPropertyChanged("DownloadPath");
            }
        }
        #region OpenFolderMenu

        ICommand _openDownloadFolderCommand = null;
        /// <summary>
        /// Commands are created on first read and cached, so every binding that reads the property
        /// gets the same RelayCommand instance.
        /// </summary>
        public ICommand OpenDownloadFolderCommand
        {
            get
            {
                if (_openDownloadFolderCommand == null)
                {
                    _openDownloadFolderCommand = new RelayCommand((param) => OnOpenDownloadFolder(param));
                }

                return _openDownloadFolderCommand;
            }
        }

        /// <summary>
        /// Lets the user pick the download folder for the current media type. The dialog opens at
        /// the saved folder, or at the host's default audio or video folder (created if needed)
        /// when the saved one is empty or missing. A new choice is stored through MusicStoreManager
        /// first, and DownloadPath changes only when storing succeeds. Cancelling, or choosing the
        /// starting folder again, changes nothing. Any exception is logged with its message and
        /// swallowed.
        /// </summary>
        private void OnOpenDownloadFolder(object param)
        {
            try
            {
                var defaultpath = IsMultiMedia ? MusicStoreManager.Instance.GetDownloadVideoFolderPath() : MusicStoreManager.Instance.GetDownloadMusicFolderPath();
                if (string.IsNullOrEmpty(defaultpath) || !Directory.Exists(defaultpath))
                {
                    defaultpath = IsMultiMedia ? KTMusicStorePlugin.Plugin.PluginHost.EnvironVar.DefaultVideoFolder : KTMusicStorePlugin.Plugin.PluginHost.EnvironVar.DefaultAudioFolder;

                    if (!Directory.Exists(defaultpath))
                        Directory.CreateDirectory(defaultpath);
                }

                IOpenFolderDialog dlg = KTMusicStorePlugin.Plugin.PluginHost.CommonDialog.OpenFolderDlg;
                dlg.Init(true, defaultpath);
                bool res = dlg.ShowDialog();

                // The comparison is exact and case-sensitive, so the same folder returned with
                // different letter case counts as a new choice and is stored again.
                if (res && !defaultpath.Equals(dlg.SelectedPath))
                {
                    bool set = IsMultiMedia ? MusicStoreManager.Instance.SetDownloadVideoFolderPath(dlg.SelectedPath) : MusicStoreManager.Instance.SetDownloadMusicFolderPath(dlg.SelectedPath);
                    if (set)
                    {
                        DownloadPath = dlg.SelectedPath;
                    }
                }
            }
            catch (Exception ex)
            {
                KTMusicStorePlugin.Plugin.KiesLogger.Log(ex.Message);
            }
        }
        #endregion

        SongList _download_Music_Info = null;
        public SongList Download_Music_Info
        {
            get
            {
                return _download_Music_Info;
            }
            set
            {
                _download_Music_Info = value;
                this.OnPropertyChanged("Download_Music_Info");
            }
        }

        DownloadItem _downloadItem = null;
        public DownloadItem DownloadItem
        {
            get
            {
                return _downloadItem;
            }
            set
            {
                _downloadItem = value;
                this.OnPropertyChanged("DownloadItem");
            }
        }

        bool _isNormalScreen = true;
        /// <summary>
        /// IsWideScreen has no field of its own and is always the negation of this flag, so the
        /// setter raises both names. Assigning the current value returns early and raises nothing.
        /// </summary>
        public bool IsNormalScreen
        {
            get { return _isNormalScreen; }

            set
            {
                if (_isNormalScreen == value)
                    return;

                _isNormalScreen = value;

                this.OnPropertyChanged(new[]{
                    "IsNormalScreen",
                    "IsWideScreen",
                });
            }
        }

        public bool IsWideScreen
        {
            get { return !IsNormalScreen; }

            set { IsNormalScreen = !value; }
        }

        bool _isSupportNormalScreen = false;
        public bool IsSupportNormalScreen
        {
            get { return _isSupportNormalScreen; }

            set
            {
                _isSupportNormalScreen = value;
                this.OnPropertyChanged("IsSupportNormalScreen");
            }
        }

        bool _isSupportWideScreen = false;
        public bool IsSupportWideScreen
        {
            get { return _isSupportWideScreen; }

            set
            {
                _isSupportWideScreen = value;

                // Turning wide-screen support off forces IsNormalScreen to true, so IsWideScreen
                // cannot stay selected for a list with no wide-screen option. Turning it on leaves
                // the current choice as it is.
                if (!_isSupportWideScreen)
                    IsNormalScreen = true;

                this.OnPropertyChanged("IsSupportWideScreen");
            }
        }

        bool _hasNotSupportedScreen = false;
        public bool HasNotSupportedScreen
        {
            get
            {
                return _hasNotSupportedScreen;
            }
            set
            {
                _hasNotSupportedScreen = value;
                this.OnPropertyChanged("HasNotSupportedScreen");
            }
        }

        bool _isMultiMedia = false;
        public bool IsMultiMedia
        {
            get { return _isMultiMedia; }

            set
            {
                _isMultiMedia = value;

                this.OnPropertyChanged("IsMultiMedia");
            }
        }

        int _totalContentCount = 0;
        public int TotalContentCount
        {
            get { return _totalContentCount; }

            set
            {
                _totalContentCount = value;

                this.OnPropertyChanged("TotalContentCount");
            }
        }

        string _songDrmType = null;
        public string SongDrmType
        {
            get { return _songDrmType; }

            set
            {
                _songDrmType = value;

                this.OnPropertyChanged("SongDrmType");
            }
        }

        int _contentsPrice = 0;
        /// <summary>
        /// When TotalContentCount is 0, any assigned price is stored as 0, so the count must be set
        /// before the prices. TaxPrice and TotalPrice follow the same rule.
        /// </summary>
        public int ContentsPrice
        {
            get { return _contentsPrice; }

            set
            {
                if (TotalContentCount == 0)
                {
                    _contentsPrice = 0;
                }
                else
                {
                    _contentsPrice = value;
                }

                this.OnPropertyChanged("ContentsPrice");
            }
        }

        int _taxPrice = 0;
        public int TaxPrice
        {
            get { return _taxPrice; }

            set
            {
                if (TotalContentCount == 0)
                {
                    _taxPrice = 0;
                }
                else
                {
                    _taxPrice = value;
                }

                this.OnPropertyChanged("TaxPrice");
            }
        }

        int _totalPrice = 0;
        public int TotalPrice
        {
            get { return _totalPrice; }

            set
            {
                if (TotalContentCount == 0)
                {
                    _totalPrice = 0;
                }
                else
                {
                    _totalPrice = value;
                }

                this.OnPropertyChanged("TotalPrice");
            }
        }

        bool _canDownload = true;
        public bool CanDownload
        {
            get { return _canDownload; }

            set
            {
                _canDownload = value;

                this.OnPropertyChanged("CanDownload");
            }
        }

        #region DownloadContentsCommand
        ICommand _downloadContentsCommand = null;
        public ICommand DownloadContentsCommand
        {
            get
            {
                if (_downloadContentsCommand == null)
                {
                    _downloadContentsCommand = new RelayCommand((param) => OnDownloadContents(param));
                }

                return _downloadContentsCommand;
            }
        }
        #endregion

        #region RemoveContentsCommand
        ICommand _removeContentsComamnad = null;
        public ICommand RemoveContentsComamnad
        {
            get
            {
                if (_removeContentsComamnad == null)
                {
                    _removeContentsComamnad = new RelayCommand((param) => OnRemoveContents(param));
                }

                return _removeContentsComamnad;
            }
        }
        #endregion

        #region CancelDownloadCommand
        ICommand _cancelDownloadCommand = null;
        public ICommand CancelDownloadCommand
        {
            get
            {
                if (_cancelDownloadCommand == null)
                {
                    _cancelDownloadCommand = new RelayCommand((param) => OnCancelDownload(param));
                }

                return _cancelDownloadCommand;
            }
        }
        #endregion

        #region contructor
        /// <summary>
        /// This form only passes the window settings to the base class. It sets no content, folders
        /// or device subscriptions.
        /// </summary>
        public KTMyDownloadPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen) : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
        }

        /// <summary>
        /// Full setup, in order: read the option type and signed-in user, turn the DownloadGoods
        /// model into an underscore-joined ContentIDList with a SaveboxType, set DownloadItem and
        /// request the save-box list, resolve the audio and video folders, then subscribe to device
        /// connect and disconnect events. When popupParam is not a PopupParam, only the
        /// subscription step runs.
        /// </summary>
        public KTMyDownloadPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen, IPopupParam popupParam)
            : this(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
            PopupParam param = popupParam as PopupParam;

            if (param != null)
            {
                // A model that is not DownloadGoods leaves _downloadGoods null. No IDs are
                // collected, dataType keeps its starting value so no request is sent, and the
                // download folders stay unset.
                DownloadGoods _downloadGoods = (param.Model as DownloadGoods);
                DownloadItem item = new DownloadItem();
                // Only a starting value. The request near the end of the constructor is sent only
                // when a case below switches dataType to a save-box type, so an option type
                // handled by the default case sends nothing.
                var dataType = KTDataRequestTypes.DownloadSongContentList_Normal;

                _deviceItems = new ObservableCollection<ConnectedListItem>();

                // The cast yields null if the provider's user is not a KTUser. The registration
                // checks later read DeviceList and VideoSupportedDevice from this object.
                SignInUserInfo = MusicStoreManager.Instance.CPInfo.GetSignInProvider().GetUserInfo() as KTUser;

                if (param != null)
                {
                    this.SelectedTapOptionType = (KTPopupOptionTypes)param.OptionType;
                }
                else
                {
                    KiesLogger.Log("[MS]KTMyDownloadPopupVM Constructors - param is null");
                }

                if (_downloadGoods != null)
                {
                    // The three song cases differ only in the SaveboxType they record, while the
                    // multimedia case reads MusicVideo UIDs and sets IsMultiMedia to true. Every
                    // ID is followed by an underscore, e.g. songs with UIDs 11 and 12 give
                    // "11_12_", and the extra separator is dropped after the switch.
                    switch ((KTPopupOptionTypes)param.OptionType)
                    {
                        case KTPopupOptionTypes.Savebox_DrmPermanent:

                            // A SelectedItemsIListModel holds a mixed selection. Single songs and
                            // whole song lists are flattened into one ID string in selection
                            // order, items of any other type are skipped, and null songs inside a
                            // list are skipped too. IsMultiMedia is written only when a song or
                            // list is seen, so a selection with neither leaves it at its initial
                            // false.
                            if (_downloadGoods.DownloadList is SelectedItemsIListModel)
                            {
                                IList selectedList = (_downloadGoods.DownloadList as SelectedItemsIListModel).Items;
                                foreach (object obj in selectedList)
                                {
                                    if (obj is Song)
                                    {
                                        IsMultiMedia = false;
                                        item.ContentIDList += (obj as Song).SongUid + ("_");
                                    }
                                    else if (obj is SongList)
                                    {
                                        IsMultiMedia = false;
                                        foreach (var song in (obj as SongList).Songs)
                                        {
                                            if (song != null)
                                            {
                                                item.ContentIDList += song.SongUid + ("_");
                                            }
                                        }
                                    }
                                }

                                item.SaveboxType = SaveboxType.DrmPermanent;
                            }
                            else
                            {
                                IsMultiMedia = false;
                                if (_downloadGoods.DownloadList is Song)
                                {
                                    Song download_Music_Info = _downloadGoods.DownloadList as Song;
                                    item.ContentIDList += download_Music_Info.SongUid + ("_");
                                }
                                else if (_downloadGoods.DownloadList is SongList)
                                {
                                    SongList download_Music_Info = _downloadGoods.DownloadList as SongList;

                                    foreach (var song in download_Music_Info.Songs)
                                    {
                                        if (song != null)
                                        {
                                            item.ContentIDList += song.SongUid + ("_");
                                        }
                                    }
                                }

                                item.SaveboxType = SaveboxType.DrmPermanent;
                            }

                            // All three song options use the same save-box list request; the
                            // SaveboxType stored on the item is what later sets the DRM fields of
                            // the download request.
                            dataType = KTDataRequestTypes.DownloadSongContentList_SaveBox;
                            IsSongListLoading = true;
                            break;

                        case KTPopupOptionTypes.Savebox_NonDrm:
                            if (_downloadGoods.DownloadList is SelectedItemsIListModel)
                            {
                                IList selectedList = (_downloadGoods.DownloadList as SelectedItemsIListModel).Items;
                                foreach (object obj in selectedList)
                                {
                                    if (obj is Song)
                                    {
                                        IsMultiMedia = false;
                                        item.ContentIDList += (obj as Song).SongUid + ("_");
                                    }
                                    else if (obj is SongList)
                                    {
                                        IsMultiMedia = false;
                                        foreach (var song in (obj as SongList).Songs)
                                        {
                                            if (song != null)
                                            {
                                                item.ContentIDList += song.SongUid + ("_");
                                            }
                                        }
                                    }
                                }

                                item.SaveboxType = SaveboxType.NonDrm;
                            }
                            else
                            {
                                IsMultiMedia = false;
                                if (_downloadGoods.DownloadList is Song)
                                {
                                    Song download_Music_Info = _downloadGoods.DownloadList as Song;
                                    item.ContentIDList += download_Music_Info.SongUid + ("_");
                                }
                                else if (_downloadGoods.DownloadList is SongList)
                                {
                                    SongList download_Music_Info = _downloadGoods.DownloadList as SongList;

                                    foreach (var song in download_Music_Info.Songs)
                                    {
                                        if (song != null)
                                        {
                                            item.ContentIDList += song.SongUid + ("_");
                                        }
                                    }
                                }

                                item.SaveboxType = SaveboxType.NonDrm;
                            }

                            dataType = KTDataRequestTypes.DownloadSongContentList_SaveBox;
                            IsSongListLoading = true;
                            break;

                        case KTPopupOptionTypes.Savebox_Period:
                            if (_downloadGoods.DownloadList is SelectedItemsIListModel)
                            {
                                IList selectedList = (_downloadGoods.DownloadList as SelectedItemsIListModel).Items;
                                foreach (object obj in selectedList)
                                {
                                    if (obj is Song)
                                    {
                                        IsMultiMedia = false;
                                        item.ContentIDList += (obj as Song).SongUid + ("_");
                                    }
                                    else if (obj is SongList)
                                    {
                                        IsMultiMedia = false;
                                        foreach (var song in (obj as SongList).Songs)
                                        {
                                            if (song != null)
                                            {
                                                item.ContentIDList += song.SongUid + ("_");
                                            }
                                        }
                                    }
                                }

                                item.SaveboxType = SaveboxType.Period;
                            }
                            else
                            {
                                IsMultiMedia = false;
                                if (_downloadGoods.DownloadList is Song)
                                {
                                    Song download_Music_Info = _downloadGoods.DownloadList as Song;
                                    item.ContentIDList += download_Music_Info.SongUid + ("_");
                                }
                                else if (_downloadGoods.DownloadList is SongList)
                                {
                                    SongList download_Music_Info = _downloadGoods.DownloadList as SongList;

                                    foreach (var song in download_Music_Info.Songs)
                                    {
                                        if (song != null)
                                        {
                                            item.ContentIDList += song.SongUid + ("_");
                                        }
                                    }
                                }

                                item.SaveboxType = SaveboxType.Period;
                            }

                            dataType = KTDataRequestTypes.DownloadSongContentList_SaveBox;
                            IsSongListLoading = true;
                            break;

                        // Video flow: IsMultiMedia becomes true, which sends DownloadPath, the
                        // device builder, the purchased count and the download steps down their
                        // video branches. Only MusicVideo and MusicVideoList entries add IDs.
                        case KTPopupOptionTypes.Savebox_MultiMedia:
                            if (_downloadGoods.DownloadList is SelectedItemsIListModel)
                            {
                                IList selectedList = (_downloadGoods.DownloadList as SelectedItemsIListModel).Items;
                                foreach (object obj in selectedList)
                                {
                                    if (obj is MusicVideo)
                                    {
                                        IsMultiMedia = true;
                                        item.ContentIDList += (obj as MusicVideo).MusicVideoUid + ("_");
                                    }
                                    else if (obj is MusicVideoList)
                                    {
                                        IsMultiMedia = true;
                                        foreach (var video in (obj as MusicVideoList).MusicVideos)
                                        {
                                            if (video != null)
                                            {
                                                item.ContentIDList += video.MusicVideoUid + ("_");
                                            }
                                        }
                                    }
                                }

                                item.SaveboxType = SaveboxType.MultiMedia;
                            }
                            else
                            {
                                IsMultiMedia = true;
                                if (_downloadGoods.DownloadList is MusicVideo)
                                {
                                    MusicVideo download_MusicVideo_Info = _downloadGoods.DownloadList as MusicVideo;
                                    item.ContentIDList += download_MusicVideo_Info.MusicVideoUid + ("_");
                                }
                                else if (_downloadGoods.DownloadList is MusicVideoList)
                                {
                                    MusicVideoList download_MusicVideo_Info = _downloadGoods.DownloadList as MusicVideoList;

                                    foreach (var video in download_MusicVideo_Info.MusicVideos)
                                    {
                                        if (video != null)
                                        {
                                            item.ContentIDList += video.MusicVideoUid + ("_");
                                        }
                                    }
                                }

                                item.SaveboxType = SaveboxType.MultiMedia;
                            }

                            // Videos use their own save-box list request, and the matching reply
                            // case in OnModelLoaded also reads each video's screen-ratio support.
                            dataType = KTDataRequestTypes.DownloadMusicVideoContentList_SaveBox;
                            IsVideoListLoading = true;
                            break;

                        default:
                            break;
                    }
                }

                // IDList의 가장 뒤에 _ 섞여 들어가는 부분 제거
                if (!string.IsNullOrEmpty(item.ContentIDList))
                {
                    // Example: "11_12_" becomes "11_12". An empty list stays empty and is still
                    // sent with the request below.
                    item.ContentIDList = item.ContentIDList.Substring(0, item.ContentIDList.Length - 1);
                }

                // DownloadItem has to be set before the request goes out, because OnModelLoaded,
                // NormalizeString and the download steps read its ContentIDList, SaveboxType and
                // TargetPath when the replies arrive.
                DownloadItem = item;

                // The loading-flag name sent along matches the media type: IsSongListLoading for
                // songs, IsVideoListLoading for videos.
                if (dataType == KTDataRequestTypes.DownloadSongContentList_SaveBox)
                    RequestData(new DataRequestParam(dataType, item), ReflectionUtility.GetPropertyName(() => IsSongListLoading));
                else if (dataType == KTDataRequestTypes.DownloadMusicVideoContentList_SaveBox)
                    RequestData(new DataRequestParam(dataType, item), ReflectionUtility.GetPropertyName(() => IsVideoListLoading));

                if (_downloadGoods != null)
                {
                    // The literal "NoDirectDrag" marks a normal download. Each folder then comes
                    // from the saved setting, falling back to the host default when the setting is
                    // empty or the folder does not exist. Any other value is used as the
                    // destination folder for both audio and video.
                    if (_downloadGoods.MyComputerDirectDragDownload == "NoDirectDrag")
                    {
                        _audioDownPath = MusicStoreManager.Instance.GetDownloadMusicFolderPath();
                        if (string.IsNullOrEmpty(_audioDownPath) || !Directory.Exists(_audioDownPath))
                            _audioDownPath = MusicStoreManager.Instance.Plugin.PluginHost.EnvironVar.DefaultAudioFolder;

                        _videoDownPath = MusicStoreManager.Instance.GetDownloadVideoFolderPath();
                        if (string.IsNullOrEmpty(_videoDownPath) || !Directory.Exists(_videoDownPath))
                            _videoDownPath = MusicStoreManager.Instance.Plugin.PluginHost.EnvironVar.DefaultVideoFolder;
                    }
                    else
                    {
                        _audioDownPath = _downloadGoods.MyComputerDirectDragDownload;
                        _videoDownPath = _downloadGoods.MyComputerDirectDragDownload;
                    }
                }
            }

            // On a new instance _deviceCenter is still null here, so both events are hooked
            // exactly once. Connect and disconnect share one handler, which rebuilds the whole
            // device list either way.
            if (_deviceCenter == null)
            {
                _deviceCenter = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter;
                _deviceCenter.OnDeviceConnected += new DeviceEventHandler(_deviceCenter_OnDeviceConnected);
                _deviceCenter.OnDeviceDisconnected += new DeviceEventHandler(_deviceCenter_OnDeviceConnected);
            }
        }

        /// <summary>
        /// Rebuilds DeviceItems for the current media type on every connect or disconnect; the
        /// video builder is told that this is a refresh.
        /// </summary>
        void _deviceCenter_OnDeviceConnected(IDeviceHelper deviceHelper)
        {
            if (!IsMultiMedia)
            {
                SetDevice();
            }
            else if (IsMultiMedia)
            {
                SetMultiMediaDevice(true);
            }
            else
                SetDevice();
        }

        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal by target and
        /// method, so this removes the handler added in the constructor. After it, the device
        /// center no longer calls into this popup.
        /// </summary>
        public override void PrepareClose()
        {
            base.PrepareClose();
            if (_deviceCenter != null)
            {
                _deviceCenter.OnDeviceConnected -= new DeviceEventHandler(_deviceCenter_OnDeviceConnected);
                _deviceCenter.OnDeviceDisconnected -= new DeviceEventHandler(_deviceCenter_OnDeviceConnected);
            }
        }
        #endregion

        #region SaveBox Metadata
        /// <summary>
        /// Single entry point for every RequestData reply; the request type in args chooses the
        /// step. Save-box list replies fill the list and build the device choices, and
        /// download-info replies start file queueing. MachineRegister replies finish device
        /// registration, and any other type, such as RemainCoin, gets only the base handling called
        /// first.
        /// </summary>
        public override void OnModelLoaded(ModelLoadedEventArgs args)
        {
            base.OnModelLoaded(args);

            var dataType = (KTDataRequestTypes)args.DataRequestParam.DataRequestType;

            switch (dataType)
            {
                case KTDataRequestTypes.DownloadSongContentList_SaveBox:
                    this.MyDownload_Music_SongList = args.Model as KTSongListDownloadInfo;

                    // A null reply, or one without an item collection, shows CP_RES0209 and sets
                    // PopupResult to false; the device list is then never built.
                    if (MyDownload_Music_SongList == null)
                    {
                        KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0209, StringResource.MS_RES0262);
                        this.PopupResult = false;

                        return;
                    }
                    if (MyDownload_Music_SongList.KTSongDownloadInfos == null)
                    {
                        KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0209, StringResource.MS_RES0262);
                        this.PopupResult = false;
                        return;
                    }

                    SetDataContext();
                    break;

                case KTDataRequestTypes.DownloadMusicVideoContentList_SaveBox:
                    this.MyDownload_MusicVideoList = args.Model as KTMusicVideoListDownloadInfo;
                    if (MyDownload_MusicVideoList == null)
                    {
                        KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0209, StringResource.MS_RES0262);
                        this.PopupResult = false;
                        return;
                    }
                    if (MyDownload_MusicVideoList.KTMusicVideoDownloadInfos == null)
                    {
                        KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0209, StringResource.MS_RES0262);
                        this.PopupResult = false;
                        return;
                    }

                    // The isAll flags start true and drop to false when some video lacks that
                    // ratio; the has flags turn true when some video offers it. E.g. one video
                    // with both ratios and one with only wide gives isAllNormal false, isAllWide
                    // true, hasNormal true and hasWide true. An empty list leaves both isAll flags
                    // true, so both ratios are offered.
                    var _isAllNormalScreen = true;
                    var _isAllWideScreen = true;

                    var _hasNormalScreen = false;
                    var _hasWideScreen = false;

                    // ContentIDList is rebuilt from the reply, so it holds exactly the returned
                    // videos. Here it keeps a trailing underscore, e.g. "5_6_". NormalizeString
                    // accepts that form: removing "5" gives "_6__", which collapses to "_6_" and
                    // trims to "6".
                    DownloadItem.ContentIDList = string.Empty;

                    foreach (var info in MyDownload_MusicVideoList.KTMusicVideoDownloadInfos)
                    {
                        if (info != null)
                        {
                            DownloadItem.ContentIDList += info.MusicVideoUid + "_";

                            if (info.IsSupportNormalScreen && info.IsSupportWideScreen)
                            {
                                _hasNormalScreen = true;
                                _hasWideScreen = true;
                            }
                            else if (info.IsSupportWideScreen)
                            {
                                _hasWideScreen = true;
                                _isAllNormalScreen = false;
                            }
                            else if (info.IsSupportNormalScreen)
                            {
                                _hasNormalScreen = true;
                                _isAllWideScreen = false;
                            }
                        }
                    }

                    SetSupportedScreenRate(_isAllNormalScreen, _isAllWideScreen, _hasNormalScreen, _hasWideScreen);

                    SetDataContext();

                    break;

                case KTDataRequestTypes.DownloadMusicInfo:

                    KTSongListDownloadInfo downloadMusicInfo = args.Model as KTSongListDownloadInfo;
                    GetMusicContents(downloadMusicInfo);
                    break;

                case KTDataRequestTypes.DownloadMusicVideoInfo:

                    KTMusicVideoListDownloadInfo downloadMusicVideoInfo = args.Model as KTMusicVideoListDownloadInfo;
                    GetMusicVideoContents(downloadMusicVideoInfo);
                    break;

                // The request's own model comes back in args, so its DeviceSeq is the key into
                // DicRegistDevice; a model of another type leaves seq empty. The host's device
                // info is refreshed after every such reply, whether registration succeeded or not.
                case KTDataRequestTypes.MachineRegister:
                    var result = args.Model as Result;
                    var seq = string.Empty;

                    if (args.DataRequestParam.Model is KTMyDevice)
                    {
                        seq = (args.DataRequestParam.Model as KTMyDevice).DeviceSeq;
                    }

                    if (IsMultiMedia)
                    {
                        GetMusicVideoContentsToDevice(result, seq);
                    }
                    else
                    {
                        GetMusicContentsToDevice(result, seq);
                    }

                    MusicStoreManager.Instance.CPInfo.GetSignInProvider().UpdateDeviceInfoForKiesHost();
                    break;
            }
        }

        /// <summary>
        /// Counts every item of the loaded song list for the NonDrm and DrmPermanent options and
        /// returns 0 for all other options, including Period. E.g. 4 songs under Savebox_NonDrm
        /// give 4, and the same list under Savebox_Period gives 0. A list not loaded yet gives 0.
        /// </summary>
        private int GetPurchasedSongCount()
        {
            int count = 0;
            if (_myDownload_Music_SongList == null)
                return 0;

            switch (this.SelectedTapOptionType)
            {
                case KTPopupOptionTypes.Savebox_NonDrm:
                    foreach (var download in _myDownload_Music_SongList.KTSongDownloadInfos)
                    {
                        count++;
                    }
                    break;

                case KTPopupOptionTypes.Savebox_DrmPermanent:
                    foreach (var download in _myDownload_Music_SongList.KTSongDownloadInfos)
                    {
                        count++;
                    }
                    break;

                case KTPopupOptionTypes.Savebox_Period:

                    break;

                case KTPopupOptionTypes.Savebox_MultiMedia:

                    break;

                default:
                    break;
            }

            return count;
        }

        /// <summary>
        /// Counts the loaded videos only under Savebox_MultiMedia; every other option, and a list
        /// not loaded yet, gives 0.
        /// </summary>
        private int GetPurchasedVideoCount()
        {
            int count = 0;
            if (_myDownload_MusicVideoList == null)
                return 0;

            switch (this.SelectedTapOptionType)
            {
                case KTPopupOptionTypes.Savebox_MultiMedia:
                    foreach (var download in _myDownload_MusicVideoList.KTMusicVideoDownloadInfos)
                    {
                        count++;
                    }
                    break;

                case KTPopupOptionTypes.Savebox_Period:
                    break;

                default:
                    break;
            }

            return count;
        }

        /// <summary>
        /// Chooses the counter by IsMultiMedia, which the constructor sets before any list reply
        /// arrives. If the flag did not match the loaded list, the other list field would be null
        /// and the count would be 0.
        /// </summary>
        private void SetPurchasedContentsCount()
        {
            if (this.IsMultiMedia)
                this.PurchasedContestCount = GetPurchasedVideoCount();
            else
                this.PurchasedContestCount = GetPurchasedSongCount();
        }

        /// <summary>
        /// Runs after a save-box list loads. It builds DeviceItems for the media type and shows any
        /// notices raised during that build. For songs, it also shows CP_RES0171 once when a
        /// DrmPermanent download meets a non-MP3 device that passes the operator, ADB or Android
        /// check below.
        /// </summary>
        private void SetDataContext()
        {
            if (!IsMultiMedia)
            {
                SetDevice();
            }
            else
            {
                // false marks this as the initial build rather than a refresh after a connect or
                // disconnect event.
                SetMultiMediaDevice(false);

                if (_isNotSupportMode)
                {
                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0169, StringResource.MS_RES0262);
                    _isNotSupportMode = false;
                }
                if (!_isSupportMp3)
                {
                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0168, StringResource.MS_RES0262);
                    _isSupportMp3 = true;
                }
            }
            // _isUsingDevice is set during the build when a device was busy with a net sync
            // operation.
            if (_isUsingDevice)
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0170, StringResource.MS_RES0262);
            }

            if (!IsMultiMedia)
            {
                bool isStrageConnected = false;

                // This device query is separate from the one used to build DeviceItems, so it also
                // sees devices the builder left out.
                var devicList = _deviceCenter.GetDeviceListForKTStore(false);

                foreach (var device in devicList)
                {
                    foreach (var internalConn in device.DeviceConnectionList)
                    {
                        // The flag ends the inner loop and, on every later device, stops it before
                        // its first connection, so the message appears at most once per call.
                        if (isStrageConnected)
                            break;

                        // The whole test sits under a non-null Operator, so a device without an
                        // operator is never counted, even over ADB or on Android.
                        if (internalConn.Parent.Operator != null)
                        {
                            if (internalConn.Parent.Operator.ToLower() == "skt" || internalConn.ConnectionMode == ConnectionMode.ADB || internalConn.Parent.Platform.ToLower() == "android")
                            {
                                if (internalConn.Parent.Type != DeviceType.MP3)
                                {
                                    isStrageConnected = true;
                                    if (DownloadItem.SaveboxType == SaveboxType.DrmPermanent)
                                    {
                                        KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0171, StringResource.MS_RES0262);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only DrmPermanent and MultiMedia downloads need DRM support. For them, a device without
        /// it is listed but disabled; every other option enables the device whatever its support.
        /// </summary>
        private bool ConfirmEnablement(bool isSupportDRMDevice)
        {
            bool isEnabled = true;

            switch (this.SelectedTapOptionType)
            {
                case KTPopupOptionTypes.Savebox_DrmPermanent:
                case KTPopupOptionTypes.Savebox_MultiMedia:
                    if (!isSupportDRMDevice)
                    {
                        isEnabled = false;
                    }
                    break;

                default:
                    break;
            }

            return isEnabled;
        }

        /// <summary>
        /// Song device list: one entry per device that has a helper and at least one browsable,
        /// ready drive not busy with a net sync. The first qualifying connection gives the name,
        /// type, ID and check state, and each later one only marks internal or external memory.
        /// Devices are read through GetConnectDeviceList, which refills the shared _deviceList.
        /// </summary>
        private void SetDevice()
        {
            // The collection is cleared and refilled in place, so a view bound to it keeps the
            // same instance. DeviceItems is reassigned at the end only to raise its change notice.
            // With no connected devices, the list just stays empty.
            _deviceItems.Clear();

            _deviceList = this.GetConnectDeviceList();

            if (_deviceList.Count > 0)
            {
                ConnectedListItem connectedListItem = null;
                var isItemAdded = false;
                var isExternalMemAdded = false;

                foreach (var tempDevice in _deviceList)
                {
                    connectedListItem = new ConnectedListItem();
                    isItemAdded = false;
                    isExternalMemAdded = false;

                    // Firmware-only devices are marked unsupported and disabled, but they are
                    // still listed if a drive qualifies below.
                    if (tempDevice.IsFirmwareOnly)
                    {
                        connectedListItem.IsSupportDRM = false;
                        connectedListItem.IsEnabled = false;
                    }
                    else
                    {
                        // DRM support means that a device helper exists and reports the
                        // DeviceServiceEnum.KIES app. A device without a helper counts as
                        // unsupported and, for the DRM options, is disabled.
                        connectedListItem.IsSupportDRM = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(tempDevice) != null && MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(tempDevice).CheckSupportApp(DeviceServiceEnum.KIES);
                        connectedListItem.IsEnabled = ConfirmEnablement(connectedListItem.IsSupportDRM);
                    }

                    // Without a helper, the device contributes no connection and is not listed at
                    // all.
                    if (MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(tempDevice) != null)
                    {
                        foreach (var deviceConnection in tempDevice.DeviceConnectionList)
                        {
                            if (deviceConnection.CanBeBrowsed && MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(tempDevice).IsDriveReady(deviceConnection))
                            {
                                // A busy connection is skipped, not the whole device. If every
                                // connection is busy, DeviceID stays 0 and the device is left out,
                                // while the flag still leads to the CP_RES0170 notice in
                                // SetDataContext.
                                if (tempDevice.CheckWorking(DeviceOperation.DEVEFFECT_NETSYNC))
                                {
                                    _isUsingDevice = true;
                                    continue;
                                }
                                #region Set Device item
                                if (isItemAdded == false)
                                {
                                    connectedListItem.DeviceName = tempDevice.ModelName;
                                    connectedListItem.DeviceType = tempDevice.Type.ToString();
                                    connectedListItem.DeviceID = deviceConnection.DeviceConnectionID;

                                    if (deviceConnection.VolumeInfo == VolumeInfo.External)
                                    {
                                        isExternalMemAdded = true;
                                    }

                                    // A value of -10 checks every device; otherwise only the
                                    // device whose first qualifying connection ID equals _deviceId
                                    // starts checked.
                                    if (connectedListItem.DeviceID == _deviceId || _deviceId == -10)
                                    {
                                        connectedListItem.Checked = true;
                                    }
                                    else
                                    {
                                        connectedListItem.Checked = false;
                                    }

                                    // UIDs longer than 32 characters keep only their first 32,
                                    // e.g. a 40-character UID loses its last 8. Registration and
                                    // the match against the signed-in user's slots both use this
                                    // cut form.
                                    string uid = tempDevice.UID;
                                    if (uid.Length > 32)
                                    {
                                        uid = uid.Substring(0, 32);
                                    }
                                    connectedListItem.DeviceUID = uid;
                                    connectedListItem.InternalMem = "N";
                                    connectedListItem.ExternalMem = "N";
                                    isItemAdded = true;
                                }

                                // When the first qualifying connection was external and an
                                // internal one follows, DeviceID moves to the internal connection
                                // while the external one stays in ExternalDeviceID, so internal
                                // memory becomes the default target. Sub IDs 0 and 1 tag internal
                                // and external memory for GetSelectedDeviceList.
                                if (deviceConnection.VolumeInfo == VolumeInfo.Internal)
                                {
                                    connectedListItem.InternalMem = "Y";
                                    connectedListItem.DeviceInternalSubID = 0;

                                    if (isExternalMemAdded)
                                    {
                                        connectedListItem.DeviceID = deviceConnection.DeviceConnectionID;
                                    }
                                }
                                else if (deviceConnection.VolumeInfo == VolumeInfo.External)
                                {
                                    connectedListItem.ExternalMem = "Y";
                                    connectedListItem.ExternalDeviceID = deviceConnection.DeviceConnectionID;
                                    connectedListItem.DeviceExternalSubID = 1;
                                }
                                #endregion
                            }
                        }

                        // A DeviceID of 0 is taken to mean that no connection qualified, so such
                        // devices are not offered.
                        if (connectedListItem.DeviceID != 0)
                        {
                            _deviceItems.Add(connectedListItem);
                        }
                    }
                }

                this.DeviceItems = _deviceItems;
            }
        }

        /// <summary>
        /// Video device list, built like SetDevice with these differences: no device helper or
        /// ready drive is required, and NORMAL devices without net sync support or without a
        /// default video folder are listed disabled. Each device also needs a "Contents" profile,
        /// and _deviceId -10 does not pre-check anything.
        /// </summary>
        private void SetMultiMediaDevice(bool isRefreshDevice)
        {
            _deviceItems.Clear();

            this._deviceList = this.GetConnectMultiMediaDeviceList(isRefreshDevice);

            if (_deviceList.Count > 0)
            {
                ConnectedListItem connectedListItem = null;
                var isItemAdded = false;
                var isExternalMemAdded = false;
                IDeviceProfile deviceProfile;

                foreach (var tempDevice in _deviceList)
                {
                    connectedListItem = new ConnectedListItem();
                    isItemAdded = false;
                    isExternalMemAdded = false;

                    if (tempDevice.IsFirmwareOnly)
                    {
                        connectedListItem.IsSupportDRM = false;
                        connectedListItem.IsEnabled = false;
                    }
                    else
                    {
                        connectedListItem.IsSupportDRM = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(tempDevice) != null && MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(tempDevice).CheckSupportApp(DeviceServiceEnum.KIES);
                        connectedListItem.IsEnabled = ConfirmEnablement(connectedListItem.IsSupportDRM);
                    }

                    if ((tempDevice.Type == DeviceType.NORMAL && !tempDevice.IsSupportNetsync)
                        || !tempDevice.DevFileSystemInfo.IsExitDefaultFolder(EMediaType.EXT_MM_VIDEO, tempDevice))
                    {
                        connectedListItem.IsEnabled = false;
                    }

                    foreach (var deviceConnection in tempDevice.DeviceConnectionList)
                    {
                        if (deviceConnection.CanBeBrowsed)
                        {
                            if (tempDevice.CheckWorking(DeviceOperation.DEVEFFECT_NETSYNC))
                            {
                                _isUsingDevice = true;
                                continue;
                            }
                            #region Set Devicecd item
                            if (!isItemAdded)
                            {
                                connectedListItem.DeviceName = tempDevice.ModelName;
                                connectedListItem.DeviceType = tempDevice.Type.ToString();
                                connectedListItem.DeviceID = deviceConnection.DeviceConnectionID;

                                if (deviceConnection.VolumeInfo == VolumeInfo.External)
                                {
                                    isExternalMemAdded = true;
                                }

                                string uid = tempDevice.UID;

                                if (uid.Length > 32)
                                {
                                    uid = uid.Substring(0, 32);
                                }

                                connectedListItem.DeviceUID = uid;
                                connectedListItem.InternalMem = "N";
                                connectedListItem.ExternalMem = "N";

                                // A device without a "Contents" profile ends the whole rebuild.
                                // Devices added earlier stay listed, later devices are not
                                // visited, and the closing DeviceItems assignment is skipped.
                                deviceProfile = deviceConnection.Parent.GetDeviceProfile("Contents");
                                if (deviceProfile == null)
                                {
                                    return;
                                }

                                var height = deviceProfile.GetPropertyValue(string.Format(deviceProfile.ConvProfilePath((int)eContentsProfile.Video_size_H), "SVI"));

                                var width = deviceProfile.GetPropertyValue(string.Format(deviceProfile.ConvProfilePath((int)eContentsProfile.Video_size_W), "SVI"));

                                // Only an exact ID match starts checked; -10 leaves the device
                                // unchecked here, unlike SetDevice.
                                if (connectedListItem.DeviceID == _deviceId || _deviceId == -10)
                                {
                                    if (connectedListItem.DeviceID == _deviceId)
                                    {
                                        connectedListItem.Checked = true;
                                    }
                                    else if (_deviceId == -10)
                                    {
                                        connectedListItem.Checked = false;
                                    }
                                }
                                else
                                {
                                    connectedListItem.Checked = false;
                                }
                                isItemAdded = true;
                            }

                            if (deviceConnection.VolumeInfo == VolumeInfo.Internal)
                            {
                                connectedListItem.InternalMem = "Y";
                                connectedListItem.DeviceInternalSubID = 0;

                                if (isExternalMemAdded)
                                {
                                    connectedListItem.DeviceID = deviceConnection.DeviceConnectionID;
                                }
                            }
                            else if (deviceConnection.VolumeInfo == VolumeInfo.External)
                            {
                                connectedListItem.ExternalMem = "Y";
                                connectedListItem.ExternalDeviceID = deviceConnection.DeviceConnectionID;
                                connectedListItem.DeviceExternalSubID = 1;
                            }
                            #endregion
                        }
                    }
                    if (connectedListItem.DeviceID != 0)
                    {
                        _deviceItems.Add(connectedListItem);
                    }
                }

                this.DeviceItems = _deviceItems;
            }
        }

        /// <summary>
        /// Returns the shared _deviceList after refilling it with the device center's current list,
        /// passing false to GetDeviceListForKTStore.
        /// </summary>
        private List<IDeviceInfo> GetConnectDeviceList()
        {
            _deviceList.Clear();
            var devicList = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceListForKTStore(false);
            foreach (var device in devicList)
            {
                _deviceList.Add(device);
            }

            return _deviceList;
        }


        private List<IDeviceInfo> GetConnectMultiMediaDeviceList(bool isRefreshDevice)
        {
            _deviceList.Clear();
            var devicList = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceListForKTStore(false);
            foreach (var device in devicList)
            {
                _deviceList.Add(device);
            }

            return _deviceList;
        }
        #endregion

        #region DOWNLOAD CONTENTS
        /// <summary>
        /// First step of a download: puts every content ID of the loaded list into a
        /// ContentsContainer, sets its type, DRM and resolution fields, and requests download info;
        /// the reply returns through OnModelLoaded. An empty list shows CP_RES0154 and sets
        /// PopupResult to true.
        /// </summary>
        private void OnDownloadContents(object param)
        {
            // CanDownload false disables the button while the request runs. Every failure path
            // sets it back to true.
            CanDownload = false;
            if (TotalContentCount == 0)
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0154, StringResource.MS_RES0262);
                CanDownload = true;
                this.PopupResult = true;
                return;
            }
            var purchaseCount = 0;
            ContentsContainer container = new ContentsContainer();
            if (!IsMultiMedia)
            {
                // Every loaded song is sent because this step has no per-song selection; removing
                // items goes through OnRemoveContents and a fresh list.
                foreach (var songDownload in this.MyDownload_Music_SongList.KTSongDownloadInfos)
                {
                    container.AddContent(songDownload.SongUid);
                    purchaseCount++;
                }

                if (purchaseCount > 0)
                {
                    container.ContentType = (int)EContentsType.MUSIC;
                    // SaveboxType.Period, the enum's default value, is sent as DRM file type "11"
                    // with _drmType 2. Otherwise NonDrm gives _drmType 0 and DrmPermanent gives 1,
                    // both with file type "1". _drmType is later passed to every
                    // KTContentsDownloader.
                    if (this.DownloadItem.SaveboxType == SaveboxType.Period)
                    {
                        container.DrmFileType = "11";
                        container.IsDrm = "Y";
                        _drmType = 2;
                    }
                    else
                    {
                        container.DrmFileType = "1";

                        if (this.DownloadItem.SaveboxType == SaveboxType.NonDrm)
                        {
                            container.IsDrm = "N";
                            _drmType = 0;
                        }
                        else if (this.DownloadItem.SaveboxType == SaveboxType.DrmPermanent)
                        {
                            container.IsDrm = "Y";
                            _drmType = 1;
                        }
                    }
                }

                DownloadContents(container);
            }
            else
            {
                string notSelectedTitles = string.Empty;
                // In wide-screen mode, a video without wide support is left out and its title is
                // appended to notSelectedTitles as "Title, ". In normal mode, every video is sent.
                foreach (var videoDownload in this.MyDownload_MusicVideoList.KTMusicVideoDownloadInfos)
                {
                    if (this.IsWideScreen && !videoDownload.IsSupportWideScreen)
                    {
                        notSelectedTitles = notSelectedTitles + videoDownload.MusicVideoTitle + ", ";
                    }
                    else
                    {
                        container.AddContent(videoDownload.MusicVideoUid);
                        purchaseCount++;
                    }
                }

                if (purchaseCount > 0)
                {
                    container.ContentType = (int)EContentsType.MUSICVIDEO;
                    // Videos always get _drmType 1 and a resolution string: "4x3" for normal
                    // screen and "16x9" for wide screen.
                    _drmType = 1;
                    if (this.IsNormalScreen)
                    {
                        container.ContentResolution = "4x3";
                    }
                    else if (this.IsWideScreen)
                    {
                        container.ContentResolution = "16x9";
                    }
                }

                DownloadMultiMediaContents(container);
            }
        }

        /// <summary>
        /// Removes one item by deleting its ID from DownloadItem.ContentIDList and requesting the
        /// save-box list again, so the list and counts come fresh from the server. With one item or
        /// none, it shows CP_RES0154 and sets PopupResult to false instead.
        /// </summary>
        private void OnRemoveContents(object param)
        {
            if (this.TotalContentCount <= 1)
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0154, StringResource.MS_RES0262);
                this.PopupResult = false;
                return;
            }

            if (!IsMultiMedia)
            {
                // Clearing the list empties the view while the new one loads. Because it is a null
                // assignment, TotalContentCount stays unchanged.
                MyDownload_Music_SongList = null;

                KTSongDownloadInfo removeItem = param as KTSongDownloadInfo;

                if (this.TotalContentCount <= 1)
                {
                    var downloadInfo = new KTSongListDownloadInfo();
                    downloadInfo.KTSongDownloadInfos = new List<KTSongDownloadInfo>();
                    MyDownload_Music_SongList = downloadInfo;

                    ContentsPrice = 0;
                    TaxPrice = 0;
                    TotalPrice = 0;

                    return;
                }

                // A param of the wrong type leaves the list cleared and sends no new request.
                if (removeItem != null)
                {
                    this.NormalizeString(removeItem.SongUid);

                    // DownloadItem now carries the shortened ID list, so the reply holds only the
                    // remaining songs.
                    RequestData(new DataRequestParam(KTDataRequestTypes.DownloadSongContentList_SaveBox, this.DownloadItem), ReflectionUtility.GetPropertyName(() => IsSongListLoading));
                }
            }
            else
            {
                MyDownload_MusicVideoList = null;

                KTMusicVideoDownloadInfo removeItem = param as KTMusicVideoDownloadInfo;

                if (this.TotalContentCount <= 1)
                {
                    var downloadInfo = new KTMusicVideoListDownloadInfo();
                    downloadInfo.KTMusicVideoDownloadInfos = new List<KTMusicVideoDownloadInfo>();
                    MyDownload_MusicVideoList = downloadInfo;

                    ContentsPrice = 0;
                    TaxPrice = 0;
                    TotalPrice = 0;

                    return;
                }

                if (removeItem != null)
                {
                    this.NormalizeString(removeItem.MusicVideoUid);

                    RequestData(new DataRequestParam(KTDataRequestTypes.DownloadMusicVideoContentList_SaveBox, this.DownloadItem), ReflectionUtility.GetPropertyName(() => IsVideoListLoading));
                }
            }


        }

        /// <summary>
        /// Drops one content ID from the list sent back to the server, so the next save-box request
        /// no longer includes it. For example, removing "B" from "_A_B_C_" gives "_A_C_", and the
        /// trim steps below drop the outer separators ("A_C"). Only a whole ID between separators
        /// is removed, so "B" leaves "AB" in place.
        /// </summary>
        private void NormalizeString(string removeItem)
        {
            string tempContentIDList = ("_" + this.DownloadItem.ContentIDList + "_").Replace("_" + removeItem + "_", "_");
            // Doubled separators collapse, keeping the list in the single "_" joined form the
            // request expects.
            tempContentIDList = tempContentIDList.Replace("__", "_");
            // 앞 뒤에 _는 제거해서 보낸다.
            if (tempContentIDList.EndsWith("_"))
            {
                tempContentIDList = tempContentIDList.Remove(tempContentIDList.Length - 1);
            }
            if (tempContentIDList.StartsWith("_"))
            {
                tempContentIDList = tempContentIDList.Remove(0, 1);
            }

            // The result replaces the shared list on DownloadItem, so the next save-box request
            // and any later removal both start from it.
            this.DownloadItem.ContentIDList = tempContentIDList;

        }

        /// <summary>
        /// The reply arrives in OnModelLoaded as DownloadMusicInfo and continues in
        /// GetMusicContents; the video variant below continues in GetMusicVideoContents.
        /// </summary>
        private void DownloadContents(ContentsContainer contentsContainer)
        {
            RequestData(new DataRequestParam(KTDataRequestTypes.DownloadMusicInfo, contentsContainer));
        }

        private void DownloadMultiMediaContents(ContentsContainer contentsContainer)
        {
            RequestData(new DataRequestParam(KTDataRequestTypes.DownloadMusicVideoInfo, contentsContainer));
        }

        /// <summary>
        /// Appends one entry per checked device to the lists passed in, without clearing them
        /// first, and sets _isTransferDevice when any device is checked. Callers pass this class's
        /// own fields by ref, so those fields are what get filled. A device with SelectExternalMem
        /// targets its external sub ID and connection; otherwise it targets the internal sub ID.
        /// </summary>
        private void GetSelectedDeviceList(ref List<DownloadSelectItems> selectedDevices, ref List<string> deviceName, ref List<string> deviceUID, ref List<string> deviceType)
        {
            _isTransferDevice = false;

            if (this.DeviceItems.Count > 0)
            {
                DownloadSelectItems downloadItem;
                foreach (var device in this.DeviceItems)
                {
                    if (device.Checked)
                    {
                        downloadItem = new DownloadSelectItems();

                        downloadItem.DeviceID = device.DeviceID;

                        if (device.SelectExternalMem)
                        {
                            downloadItem.DeviceSubID = device.DeviceExternalSubID;
                            downloadItem.ExternalDeviceID = device.ExternalDeviceID;
                        }
                        else
                        {
                            downloadItem.DeviceSubID = device.DeviceInternalSubID;
                        }

                        _isTransferDevice = true;
                        selectedDevices.Add(downloadItem);
                        deviceName.Add(device.DeviceName);
                        deviceUID.Add(device.DeviceUID);
                        deviceType.Add(device.DeviceType);
                    }
                }
            }
        }

        /// <summary>
        /// Sets PopupResult to true without queueing anything or sending a request.
        /// </summary>
        private void OnCancelDownload(object param)
        {
            this.PopupResult = true;
        }

        /// <summary>
        /// Second step for songs: turns the download-info reply into file names and URLs, then
        /// checks each checked device against the signed-in user's two registration slots. It then
        /// either sends MachineRegister requests and returns, or queues every file. Files go to
        /// _audioDownPath as {name}.mp3, with a prompt before an existing file is overwritten.
        /// </summary>
        private void GetMusicContents(KTSongListDownloadInfo downloadMusicInfo)
        {
            // A null reply re-enables the download button, shows a fixed error message with an OK
            // button and sets PopupResult to false.
            if (downloadMusicInfo == null)
            {
                this.CanDownload = true;
                KiesMessageBox.Show("컨텐츠 다운로드 도중 오류가 발생했습니다.\n다시 시도해주세요.", "다운로드", MessageBoxButton.OK);

                this.PopupResult = false;
                return;
            }

            foreach (var songDownload in downloadMusicInfo.KTSongDownloadInfos)
            {
                // The file name is "Artist-Title", or only the title when the artist is empty,
                // passed through ToFileName; e.g. artist "A/B" and title "C" give "A_B-C".
                if (songDownload.ArtistName != string.Empty)
                {
                    this._fileNameList.Add(ToFileName(songDownload.ArtistName + "-" + songDownload.SongTitle));
                }
                else
                {
                    this._fileNameList.Add(ToFileName(songDownload.SongTitle));
                }

                this._downloadUrlList.Add(songDownload.DownloadUrl);
            }

            int registeredDeviceCount = 0;

            KTMyDevice regDevice;

            int i = 0;

            string firstDeviceUid = string.Empty;
            string secondDeviceUid = string.Empty;

            GetSelectedDeviceList(ref deviceList, ref deviceName, ref deviceUID, ref deviceType);
            if (_isTransferDevice)
            {
                // Each slot in DeviceList is "DSN_" followed by a device UID. A bare "DSN_" marks
                // an empty slot. Substring(4) strips the prefix, so "DSN_ABC123" gives "ABC123".
                // registeredDeviceCount counts the filled slots, from 0 to 2.
                if (SignInUserInfo.DeviceList[0] != "DSN_")
                {
                    firstDeviceUid = SignInUserInfo.DeviceList[0].Substring(4, SignInUserInfo.DeviceList[0].Length - 4);
                    registeredDeviceCount++;
                }

                if (SignInUserInfo.DeviceList[1] != "DSN_")
                {
                    secondDeviceUid = SignInUserInfo.DeviceList[1].Substring(4, SignInUserInfo.DeviceList[1].Length - 4);
                    registeredDeviceCount++;
                }

                // For each checked device, a UID equal to either slot is already registered and
                // goes straight into tempDeviceList. An unknown device prompts CP_RES0163 while a
                // slot is free and, on Yes, is queued for registration. With both slots taken, it
                // offers through CP_RES0164 to open the registered-device view and set PopupResult
                // to false.
                for (i = 0; i < deviceUID.Count; i++)
                {
                    if (deviceUID[i].CompareTo(firstDeviceUid) != 0 && deviceUID[i].CompareTo(secondDeviceUid) != 0)
                    {
                        if (registeredDeviceCount != 2)
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0163, deviceName[i]);
                            MessageBoxResult result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                DeviceRegistryInfo regInfo = new DeviceRegistryInfo();
                                // Registration codes come from the type text: "MP3" gives S and M,
                                // text starting with "PHONE" gives S and H, and "CAMERA" gives M
                                // and C. Other types leave both codes at their defaults.
                                if (deviceType[i] == "MP3")
                                {
                                    regInfo.ServiceTypeValue = "S";
                                    regInfo.DeviceTypeValue = "M";
                                }
                                else if (deviceType[i].Substring(0, 5) == "PHONE")
                                {
                                    regInfo.ServiceTypeValue = "S";
                                    regInfo.DeviceTypeValue = "H";
                                }
                                else if (deviceType[i] == "CAMERA")
                                {
                                    regInfo.ServiceTypeValue = "M";
                                    regInfo.DeviceTypeValue = "C";
                                }
                                regInfo.DeviceName = deviceName[i];
                                regInfo.DeviceUID = deviceUID[i];
                                regInfo.DeviceId = deviceList[i].DeviceID;
                                regInfo.DeviceSubID = deviceList[i].DeviceSubID;
                                regInfo.ExternalDeviceID = deviceList[i].ExternalDeviceID;

                                deviceRegInfoList.Add(regInfo);
                                // Each accepted registration uses up a slot. E.g. with one slot
                                // already filled, one Yes brings the count to 2, and any further
                                // unknown device gets the CP_RES0164 prompt.
                                registeredDeviceCount++;
                            }
                        }
                        else
                        {
                            MessageBoxResult result = KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0164, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                this.NavigateView(MusicStoreViewTypes.RegisteredDeviceMainView, new SingleStringModel("RegisteredDeviceTab"));
                                this.PopupResult = false;
                            }
                        }
                    }
                    else
                    {
                        tempDeviceList.Add(deviceList[i]);
                    }

                }
                // With fewer than three confirmed devices, pending registrations are sent and the
                // method returns, leaving the queueing to GetMusicContentsToDevice. Without
                // pending ones, files are queued now for tempDeviceList. With three or more,
                // nothing is queued and only the cleanup below runs.
                if (tempDeviceList.Count < 3)
                {
                    if (deviceRegInfoList.Count != 0)
                    {
                        foreach (var regInfo in deviceRegInfoList)
                        {
                            regDevice = new KTMyDevice();
                            // The UID is URL-encoded for the request's SerialNo, while
                            // DicRegistDevice keeps the raw UID that the reply handler writes into
                            // the user's slot.
                            regDevice.SerialNo = System.Web.HttpUtility.UrlEncode(regInfo.DeviceUID);
                            regDevice.ServiceCode = regInfo.ServiceTypeValue;
                            regDevice.DeviceType = regInfo.DeviceTypeValue;
                            regDevice.DeviceModelName = regInfo.DeviceName;
                            // DeviceSeq takes the next counter value. With the counter at 0 and
                            // two devices, they get "0" and "1" and the counter ends at 2, which
                            // the reply handlers compare against.
                            regDevice.DeviceSeq = _registDeviceNumber.ToString();
                            _registDeviceNumber += 1;
                            DicRegistDevice.Add(regDevice.DeviceSeq, regInfo);

                            RequestData(new DataRequestParam(KTDataRequestTypes.MachineRegister, regDevice));
                        }

                        // Returning here skips the cleanup at the end, so the file, URL and device
                        // lists survive until the registration replies queue the files.
                        return;
                    }
                    else
                    {
                        for (i = 0; i < _downloadUrlList.Count; i++)
                        {
                            // E.g. folder C:\Music and name A-B give C:\Music\A-B.mp3.
                            string filePath = string.Format("{0}\\{1}.mp3", _audioDownPath, _fileNameList[i]);
                            bool isDown = true;
                            // The prompt appears only for an existing file while _isAllYes is
                            // false. Yes overwrites this file; No counts it in overWriteCount and
                            // skips it.
                            if (File.Exists(filePath) && (_isAllYes == false))
                            {
                                MessageBoxResult result;
                                if (_downloadUrlList.Count > 1)
                                {
                                    string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                                    result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                                }
                                else
                                {
                                    string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                                    result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                                }
                                // Only an OK result sets _isAllYes, which skips the prompt for
                                // every later file; Yes approves this file alone.
                                if ((result == System.Windows.MessageBoxResult.OK) || (result == System.Windows.MessageBoxResult.Yes))
                                {
                                    if (result == MessageBoxResult.OK)
                                    {
                                        _isAllYes = true;
                                    }
                                }
                                else
                                {
                                    overWriteCount += 1;
                                    // overWriteCount is a field; InitializeDownloadSetting resets it
                                    // when a whole request is dropped.
                                    if (overWriteCount == _downloadUrlList.Count)
                                    {
                                        if (_isTransferDevice)
                                        {
                                            KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, StringResource.MS_RES0262);
                                        }

                                        InitializeDownloadSetting();
                                        CanDownload = true;
                                        return;
                                    }
                                    isDown = false;
                                }
                            }
                            if (isDown)
                            {
                                // Each approved file becomes one KTContentsDownloader, handed to
                                // the download provider with the confirmed devices, the DRM type
                                // chosen in OnDownloadContents and DownloadItem's TargetPath.
                                MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i], filePath, tempDeviceList, _isTransferDevice, _drmType, true, this.DownloadItem.TargetPath));
                            }
                        }

                        PopupResult = true;
                    }
                }
            }
            else
            {
                // No device is checked here, so every file is queued for the local folder with
                // deviceList and _isTransferDevice false, using the same overwrite rules as above.
                for (i = 0; i < _downloadUrlList.Count; i++)
                {
                    string filePath = string.Format("{0}\\{1}.mp3", _audioDownPath, _fileNameList[i]);
                    bool isDown = true;
                    if (File.Exists(filePath) && (_isAllYes == false))
                    {
                        MessageBoxResult result;
                        if (_downloadUrlList.Count > 1)
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                            result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                        }
                        else
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                            result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                        }
                        if ((result == System.Windows.MessageBoxResult.OK) || (result == System.Windows.MessageBoxResult.Yes))
                        {
                            if (result == System.Windows.MessageBoxResult.OK)
                            {
                                _isAllYes = true;
                            }
                        }
                        else
                        {
                            overWriteCount += 1;
                            if (overWriteCount == _downloadUrlList.Count)
                            {
                                if (_isTransferDevice)
                                {
                                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, StringResource.MS_RES0262);
                                }
                                InitializeDownloadSetting();
                                CanDownload = true;
                                return;
                            }
                            isDown = false;
                        }
                    }
                    if (isDown)
                    {
                        MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i], filePath, deviceList, _isTransferDevice, _drmType, true, this.DownloadItem.TargetPath));
                    }
                }

                PopupResult = true;
            }

            // Cleanup for every path that did not return early. The device text lists are cleared
            // when deviceList has entries, pending registration data is dropped, and the file and
            // URL lists are always emptied so the next reply starts fresh.
            if (deviceList.Count > 0)
            {
                deviceName.Clear();
                deviceUID.Clear();
                deviceType.Clear();
            }
            if (deviceRegInfoList.Count > 0)
            {
                deviceRegInfoList.Clear();
            }

            this._fileNameList.Clear();
            this._downloadUrlList.Clear();
        }

        /// <summary>
        /// Video counterpart of GetMusicContents, with one registration slot,
        /// SignInUserInfo.VideoSupportedDevice, instead of two. Files go to _videoDownPath as
        /// {name}.avi, with the same overwrite prompt.
        /// </summary>
        private void GetMusicVideoContents(KTMusicVideoListDownloadInfo downloadMusicVideoInfo)
        {
            if (downloadMusicVideoInfo == null)
            {
                this.CanDownload = true;
                KiesMessageBox.Show("컨텐츠 다운로드 중 오류가 발생했습니다.\n다시 시도해주세요.", "다운로드 오류", MessageBoxButton.OK);
                this.PopupResult = false;
                return;
            }

            foreach (var videoDownload in downloadMusicVideoInfo.KTMusicVideoDownloadInfos)
            {
                if (videoDownload.ArtistName != string.Empty)
                {
                    this._fileNameList.Add(ToFileName(videoDownload.ArtistName + "-" + videoDownload.MusicVideoTitle));
                }
                else
                {
                    this._fileNameList.Add(ToFileName(videoDownload.MusicVideoTitle));
                }

                this._downloadUrlList.Add(videoDownload.DownloadUrl);
            }

            int registeredDeviceCount = 0;
            bool isDeviceSelected = false;

            KTMyDevice regDevice;

            int i = 0;

            string videoDeviceUid = string.Empty;

            GetSelectedDeviceList(ref deviceList, ref deviceName, ref deviceUID, ref deviceType);
            // Device registration for videos runs when a device is selected. Otherwise the
            // downloads below go out with the full selected device list.
            if (_isTransferDevice)
            {
                // A non-empty slot holds the registered video device's UID and counts as the one
                // allowed registration; an empty slot leaves registeredDeviceCount at 0.
                if (SignInUserInfo.VideoSupportedDevice.Equals(string.Empty) == false)
                {
                    videoDeviceUid = SignInUserInfo.VideoSupportedDevice;
                    registeredDeviceCount = 1;
                }

                // Only one device may hold the video registration. The registered device, or the
                // first unknown device the user agrees to register through CP_RES0166, is
                // selected, and any later unknown device gets CP_RES0167. An unknown device met
                // while the slot belongs to a device not yet seen is passed over without a prompt.
                for (i = 0; i < deviceUID.Count; i++)
                {
                    if (deviceUID[i].CompareTo(videoDeviceUid) != 0)
                    {
                        if (registeredDeviceCount != 1)
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0166, deviceName[i]);
                            MessageBoxResult result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                DeviceRegistryInfo regInfo = new DeviceRegistryInfo();
                                // Only "MP3" gets type codes (M and M); every other type keeps the
                                // defaults.
                                if (deviceType[i] == "MP3")
                                {
                                    regInfo.ServiceTypeValue = "M";
                                    regInfo.DeviceTypeValue = "M";
                                }
                                regInfo.DeviceName = deviceName[i];
                                regInfo.DeviceUID = deviceUID[i];
                                regInfo.DeviceId = deviceList[i].DeviceID;
                                regInfo.DeviceSubID = deviceList[i].DeviceSubID;
                                regInfo.ExternalDeviceID = deviceList[i].ExternalDeviceID;

                                deviceRegInfoList.Add(regInfo);
                                registeredDeviceCount += 1;
                                isDeviceSelected = true;
                                // The accepted device joins tempDeviceList at once, before its
                                // registration reply arrives.
                                tempDeviceList.Add(deviceList[i]);
                            }
                        }
                        else if (isDeviceSelected)
                        {
                            KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0167, StringResource.MS_RES0262);
                        }
                    }
                    else
                    {
                        tempDeviceList.Add(deviceList[i]);
                        isDeviceSelected = true;
                    }
                }
                // Exactly one selected device continues: a pending registration is sent and the
                // method returns, or the files are queued for that device. With no device, or more
                // than one, nothing is queued and only the cleanup below runs.
                if (tempDeviceList.Count == 1)
                {
                    if (deviceRegInfoList.Count != 0)
                    {
                        foreach (var regInfo in deviceRegInfoList)
                        {
                            regDevice = new KTMyDevice();

                            regDevice.SerialNo = System.Web.HttpUtility.UrlEncode(regInfo.DeviceUID);
                            regDevice.ServiceCode = regInfo.ServiceTypeValue;
                            regDevice.DeviceType = regInfo.DeviceTypeValue;
                            regDevice.DeviceModelName = regInfo.DeviceName;
                            regDevice.DeviceSeq = _registDeviceNumber.ToString();
                            this._registDeviceNumber += 1;
                            this.DicRegistDevice.Add(regDevice.DeviceSeq, regInfo);

                            RequestData(new DataRequestParam(KTDataRequestTypes.MachineRegister, regDevice));
                        }

                        return;
                    }
                    else
                    {
                        for (i = 0; i < _downloadUrlList.Count; i++)
                        {
                            // E.g. folder D:\Video and name A-B give D:\Video\A-B.avi.
                            string filePath = string.Format("{0}\\{1}.avi", _videoDownPath, _fileNameList[i]);
                            bool isDown = true;
                            if (File.Exists(filePath) && (_isAllYes == false))
                            {
                                MessageBoxResult result;
                                if (_downloadUrlList.Count > 1)
                                {
                                    string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                                    result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                                }
                                else
                                {
                                    string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                                    result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                                }
                                if (result == System.Windows.MessageBoxResult.OK || result == MessageBoxResult.Yes)
                                {
                                    if (result == System.Windows.MessageBoxResult.OK)
                                    {
                                        _isAllYes = true;
                                    }
                                }
                                else
                                {
                                    overWriteCount += 1;
                                    if (overWriteCount == _downloadUrlList.Count)
                                    {
                                        if (_isTransferDevice)
                                        {
                                            KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, StringResource.MS_RES0262);
                                        }
                                        InitializeDownloadSetting();
                                        CanDownload = true;
                                        return;
                                    }
                                    isDown = false;
                                }
                            }
                            if (isDown)
                            {
                                MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i], filePath, tempDeviceList, _isTransferDevice, _drmType, true, this.DownloadItem.TargetPath));
                            }
                        }
                        PopupResult = true;
                    }
                }
            }
            else
            {
                // No device is checked here, so files are queued for the local folder only, with
                // the same overwrite rules.
                for (i = 0; i < _downloadUrlList.Count; i++)
                {
                    string filePath = string.Format("{0}\\{1}.avi", _videoDownPath, _fileNameList[i]);
                    bool isDown = true;
                    if (File.Exists(filePath) && (_isAllYes == false))
                    {
                        MessageBoxResult result;
                        if (_downloadUrlList.Count > 1)
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                            result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                        }
                        else
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                            result = KiesMessageBox.Show(message, StringResource.MS_RES0262, System.Windows.MessageBoxButton.YesNo);
                        }
                        if (result == System.Windows.MessageBoxResult.OK || result == System.Windows.MessageBoxResult.Yes)
                        {
                            if (result == System.Windows.MessageBoxResult.OK)
                            {
                                _isAllYes = true;
                            }
                        }
                        else
                        {
                            overWriteCount += 1;
                            if (overWriteCount == _downloadUrlList.Count)
                            {
                                if (_isTransferDevice)
                                {
                                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, StringResource.MS_RES0262);
                                }
                                InitializeDownloadSetting();
                                CanDownload = true;
                                return;
                            }
                            isDown = false;
                        }
                    }
                    if (isDown)
                    {
                        MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i], filePath, deviceList, _isTransferDevice, _drmType, true, this.DownloadItem.TargetPath));
                    }
                }
                PopupResult = true;
            }


            if (deviceList.Count > 0)
            {
                deviceName.Clear();
                deviceUID.Clear();
                deviceType.Clear();
            }
            if (deviceRegInfoList.Count > 0)
            {
                deviceRegInfoList.Clear();
            }

            this._fileNameList.Clear();
            this._downloadUrlList.Clear();

        }

        /// <summary>
        /// Handles one MachineRegister reply on the song path. "Success" adds the device to
        /// tempDeviceList and records its UID in the first free slot of the signed-in user's device
        /// list, and "Fail" shows the server's message. Any other code does neither but still
        /// counts as answered. Only after the last pending reply are the saved files queued.
        /// </summary>
        private void GetMusicContentsToDevice(Result result, string seq)
        {
            if (result != null)
            {

                if (result.ResultCode == "Success")
                {
                    // seq must be a key added by GetMusicContents; the dictionary indexer throws
                    // KeyNotFoundException for any other value, including the empty seq.
                    var regInfo = this.DicRegistDevice[seq];
                    DownloadSelectItems downloadItem = new DownloadSelectItems();

                    downloadItem.DeviceID = regInfo.DeviceId;
                    downloadItem.DeviceSubID = regInfo.DeviceSubID;
                    downloadItem.ExternalDeviceID = regInfo.ExternalDeviceID;
                    tempDeviceList.Add(downloadItem);

                    // Slot 0 is filled first, e.g. ["DSN_X", "DSN_"] becomes ["DSN_X", "DSN_" +
                    // UID]. With both slots taken, nothing changes.
                    if (SignInUserInfo.DeviceList[0].CompareTo("DSN_") == 0)
                    {
                        SignInUserInfo.DeviceList[0] = "DSN_" + regInfo.DeviceUID;
                    }
                    else if (SignInUserInfo.DeviceList[1].CompareTo("DSN_") == 0)
                    {
                        SignInUserInfo.DeviceList[1] = "DSN_" + regInfo.DeviceUID;
                    }
                }
                else if (result.ResultCode == "Fail")
                {
                    KiesMessageBox.Show(result.Message, StringResource.MS_RES0262);
                }

                this._registingDevice++;

                // E.g. after two requests, _registDeviceNumber is 2. The first reply raises
                // _registingDevice to 1 and returns here; the second raises it to 2 and goes on to
                // queue.
                if (_registDeviceNumber > _registingDevice)
                    return;

                // Queueing uses the lists GetMusicContents left in place, with the same overwrite
                // prompt and with tempDeviceList as the target devices.
                for (int i = 0; i < _downloadUrlList.Count; i++)
                {
                    string filePath = string.Format("{0}\\{1}.mp3", _audioDownPath, _fileNameList[i]);

                    bool isDown = true;

                    if (File.Exists(filePath) && (_isAllYes == false))
                    {
                        MessageBoxResult msgResult;
                        if (_downloadUrlList.Count > 1)
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                            msgResult = KiesMessageBox.Show(message, StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }
                        else
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                            msgResult = KiesMessageBox.Show(message, StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }
                        if ((msgResult == MessageBoxResult.OK) || (msgResult == MessageBoxResult.Yes))
                        {
                            if (msgResult == MessageBoxResult.OK)
                                _isAllYes = true;
                        }
                        else
                        {
                            overWriteCount += 1;
                            if (overWriteCount == _downloadUrlList.Count)
                            {
                                if (_isTransferDevice)
                                {
                                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, StringResource.MS_RES0262);
                                }
                                InitializeDownloadSetting();
                                CanDownload = true;
                                return;
                            }
                            isDown = false;
                        }
                    }

                    if (isDown)
                    {
                        MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i], filePath, tempDeviceList, _isTransferDevice, _drmType, true, this.DownloadItem.TargetPath));
                    }
                }

                PopupResult = true;
            }

            // Intermediate replies return before this cleanup, so the lists survive until the last
            // one. A null result queues nothing, leaves PopupResult untouched and comes straight
            // here.
            if (deviceList.Count > 0)
            {
                deviceName.Clear();
                deviceUID.Clear();
                deviceType.Clear();
            }
            if (deviceRegInfoList.Count > 0)
            {
                deviceRegInfoList.Clear();
            }

            this._fileNameList.Clear();
            this._downloadUrlList.Clear();
        }

        /// <summary>
        /// Video counterpart of GetMusicContentsToDevice. A successful reply adds the device to
        /// tempDeviceList and stores its UID in VideoSupportedDevice only if that slot was empty,
        /// and files are queued as {name}.avi after the last pending reply.
        /// </summary>
        private void GetMusicVideoContentsToDevice(Result result, string seq)
        {
            if (result != null)
            {
                if (result.ResultCode == "Success")
                {
                    var regInfo = this.DicRegistDevice[seq];
                    DownloadSelectItems downloadItem = new DownloadSelectItems();

                    downloadItem.DeviceID = regInfo.DeviceId;
                    downloadItem.DeviceSubID = regInfo.DeviceSubID;
                    downloadItem.ExternalDeviceID = regInfo.ExternalDeviceID;

                    tempDeviceList.Add(downloadItem);

                    if (SignInUserInfo.VideoSupportedDevice.CompareTo(string.Empty) == 0)
                    {
                        SignInUserInfo.VideoSupportedDevice = regInfo.DeviceUID;
                    }
                }
                else if (result.ResultCode == "Fail")
                {
                    KiesMessageBox.Show(result.Message, StringResource.MS_RES0262);
                }

                this._registingDevice++;

                if (_registDeviceNumber > _registingDevice)
                    return;



                for (int i = 0; i < _downloadUrlList.Count; i++)
                {
                    string filePath = string.Format("{0}\\{1}.avi", _videoDownPath, _fileNameList[i]);

                    bool isDown = true;

                    if (File.Exists(filePath) && (_isAllYes == false))
                    {
                        MessageBoxResult msgresult;
                        if (_downloadUrlList.Count > 1)
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                            msgresult = KiesMessageBox.Show(message, StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }
                        else
                        {
                            string message = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                            msgresult = KiesMessageBox.Show(message, StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }
                        if ((msgresult == MessageBoxResult.OK) || (msgresult == MessageBoxResult.Yes))
                        {
                            if (msgresult == MessageBoxResult.OK)
                                _isAllYes = true;
                        }
                        else
                        {
                            overWriteCount += 1;
                            if (overWriteCount == _downloadUrlList.Count)
                            {
                                if (_isTransferDevice)
                                {
                                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, StringResource.MS_RES0262);
                                }
                                InitializeDownloadSetting();
                                CanDownload = true;
                                return;
                            }
                            isDown = false;
                        }
                    }

                    if (isDown)
                    {
                        MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i], filePath, tempDeviceList, _isTransferDevice, _drmType, true, this.DownloadItem.TargetPath));
                    }
                }
                PopupResult = true;

            }
        }

        /// <summary>
        /// Replaces each character listed by Path.GetInvalidFileNameChars with '_', e.g. "a/b:c"
        /// gives "a_b_c". Null or empty input is returned unchanged.
        /// </summary>
        private static string ToFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;

            char[] invalidChars = Path.GetInvalidFileNameChars();
            return new string(name.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// Resets every per-pass list, including deviceList and tempDeviceList, along with
        /// overWriteCount, so the next download starts without leftovers. It runs when the user
        /// declines every overwrite.
        /// </summary>
        private void InitializeDownloadSetting()
        {
            if (deviceList.Count > 0)
            {
                deviceList.Clear();
                deviceName.Clear();
                deviceUID.Clear();
                deviceType.Clear();
            }
            if (tempDeviceList.Count > 0)
            {
                tempDeviceList.Clear();
            }
            if (deviceRegInfoList.Count > 0)
            {
                deviceRegInfoList.Clear();
            }

            this._fileNameList.Clear();
            this._downloadUrlList.Clear();
            overWriteCount = 0;
        }

        /// <summary>
        /// Turns the four flags from OnModelLoaded into the ratio options offered. If both ratios
        /// are shared by all videos, both are offered; if neither is, both are off, which forces
        /// normal screen through IsSupportWideScreen. If all videos support normal, normal is on
        /// and wide is offered only if some video has it, with HasNotSupportedScreen then marking
        /// that some videos lack it. If all support wide, wide is on and normal is offered if any
        /// video has it.
        /// </summary>
        private void SetSupportedScreenRate(bool isAllNormalScreen, bool isAllWideScreen, bool hasNormalScreen, bool hasWideScreen)
        {
            HasNotSupportedScreen = false;

            if (isAllNormalScreen && isAllWideScreen)
            {
                IsSupportNormalScreen = true;
                IsSupportWideScreen = true;
            }
            else if (!isAllNormalScreen && !isAllWideScreen)
            {
                IsSupportNormalScreen = false;
                IsSupportWideScreen = false;
            }
            else if (isAllNormalScreen)
            {
                IsSupportNormalScreen = true;
                if (hasWideScreen)
                {
                    IsSupportWideScreen = true;
                    HasNotSupportedScreen = true;
                }
                else
                {
                    IsSupportWideScreen = false;
                }
            }
            else if (isAllWideScreen)
            {
                if (hasNormalScreen)
                {
                    IsSupportNormalScreen = true;
                }
                else
                {
                    IsSupportNormalScreen = false;
                }

                IsSupportWideScreen = true;
            }
        }
        #endregion

        #region Charging Cash

        KTBillingInfo _myUsableCash = null;
        public KTBillingInfo MyUsableCash
        {
            get
            {
                return _myUsableCash;
            }
            set
            {
                _myUsableCash = value;

                this.OnPropertyChanged("MyUsableCash");
            }
        }

        #region ChargeCashCommand

        ICommand _chargeCashCommand = null;
        public ICommand ChargeCashCommand
        {
            get
            {
                if (_chargeCashCommand == null)
                {
                    _chargeCashCommand = new RelayCommand((param) => OnChargeCash(param));
                }

                return _chargeCashCommand;
            }
        }

        /// <summary>
        /// Runs the charging helper and then asks for the remaining balance with a RemainCoin
        /// request. This class has no case for that reply, so only the base OnModelLoaded handles
        /// it.
        /// </summary>
        private void OnChargeCash(object param)
        {


            KTCashChargingHelper helper = new KTCashChargingHelper();
            helper.ChargeCash();
            this.UpdateUsableCash();
        }


        /// <summary>
        /// Public entry point that sends the RemainCoin request with no model; OnChargeCash calls
        /// it after charging.
        /// </summary>
        public void UpdateUsableCash()
        {
            this.RequestData(new DataRequestParam(KTDataRequestTypes.RemainCoin, null));
        }
        #endregion
        #endregion

    }
}
