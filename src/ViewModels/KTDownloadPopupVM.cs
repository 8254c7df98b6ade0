/*
 * Runs a store download popup for songs or music videos. The goods passed in the popup parameter
 * become an underscore-joined ID list, and the popup requests the content list and the member's
 * billing info; once both replies reach OnModelLoaded, it sets up package, DRM and price choices.
 * Choosing a payment option through the Is…Payment properties recomputes prices, the point and
 * cash split and the device list, while InputPoint and InputCash keep their sum pinned to
 * TotalPrice. A download first asks the web service which items are held back. It then filters the
 * content, pays where needed, requests download URLs and queues the files, after any device
 * registration round trips counted by _registDeviceNumber and _registingDevice. The index-aligned
 * lists deviceList, deviceName, deviceUID and deviceType, and _fileNameList with _downloadUrlList,
 * carry state between these asynchronous steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Web;
using System.Windows.Input;
using System.Xml.Linq;

using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.MVVM;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Core.Helpers;
using Kies.Plugin.MusicStore.CP.KTMusic.Core.Interfaces;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Core.Utils;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Helpers;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.WebData;
using Kies.UI.Dialogs;
using Kies.Interface.Framework;
using static KTMusicStorePlugin.Plugin;
using System.Windows.Threading;
using Kies.Plugin.MusicStore.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    /// <summary>
    /// Replies to every base.RequestData call made here come back through the OnModelLoaded
    /// override, which switches on the KTDataRequestTypes value held in the returned request
    /// parameter. UpdateUsableCash and MyUsableCash are the balance refresh and the balance holder
    /// used by the cash-charging path.
    /// </summary>
    public class KTDownloadPopupVM : MusicStorePopupVMBase, ICashChargableVM
    {        
        #region Field

        /// <summary>
        /// Index of the first registered music-device slot in SignInUserInfoData.DeviceList. Each
        /// slot holds "DSN_" followed by a device UID, or a bare "DSN_" when it is empty.
        /// </summary>
        private const int FIRST = 0;

        /// <summary>
        /// Index of the second registered music-device slot in SignInUserInfoData.DeviceList; it is
        /// read and filled the same way as the first.
        /// </summary>
        private const int LAST = 1;

        /// <summary>
        /// GetMusicContents continues to registration or download only while tempDeviceList holds
        /// fewer than this many devices.
        /// </summary>
        private const int PERMISSIBLE_DEVICE = 3;

        /// <summary>
        /// Sentinel compared with _deviceId while the device lists are built. In SetDevice a match
        /// checks every device, while SetMultiMediaDevice leaves devices unchecked for it.
        /// </summary>
        private const int DEVICE_INIT_VALUE = -10;

        /// <summary>
        /// Device UIDs longer than this are cut to their first 32 characters before they are stored
        /// in ConnectedListItem.DeviceUID, so comparisons with registered UIDs use the shortened
        /// form.
        /// </summary>
        private const int HASH_LENGTH = 32;

        /// <summary>
        /// Starts as true; its property name is passed to RequestData with each song or album list
        /// request.
        /// </summary>
        private bool _isSongListLoading = true;

        /// <summary>
        /// Starts as true; its property name is passed to RequestData with each music video list
        /// request.
        /// </summary>
        private bool _isVideoListLoading = true;

        /// <summary>
        /// Number of existing files the user declined to overwrite. GetMusicVideoContents and the
        /// two ...ToDevice handlers compare it with the URL count, and InitializeDownloadSetting
        /// sets it back to 0. GetMusicContents declares a local of the same name instead.
        /// </summary>
        private int overWriteCount;

        #region PrivateFields                

        /// <summary>
        /// Connection ID compared with each built list item's DeviceID to decide its Checked state.
        /// </summary>
        private int _deviceId;

        /// <summary>
        /// Running count of MachineRegister requests sent. Each value becomes a request's DeviceSeq
        /// and its DicRegistDevice key, and the reply handlers wait until _registingDevice catches
        /// up with it.
        /// </summary>
        private int _registDeviceNumber;

        /// <summary>
        /// Count of MachineRegister replies handled; the download loop in the ...ToDevice handlers
        /// runs only once this count is no longer below _registDeviceNumber.
        /// </summary>
        private int _registingDevice;

        /// <summary>
        /// Host device center; the constructor hooks its connect and disconnect events and
        /// PrepareClose unhooks them.
        /// </summary>
        private IDeviceCenter _deviceCenter;

        /// <summary>
        /// Backing collection that SetDevice and SetMultiMediaDevice clear and refill in place
        /// before reassigning it to DeviceItems.
        /// </summary>
        private ObservableCollection<ConnectedListItem> _deviceItems;

        /// <summary>
        /// Model names of the checked devices, in the order GetSelectedDeviceList appends them;
        /// entry i matches deviceUID[i], deviceType[i] and deviceList[i].
        /// </summary>
        private List<string> deviceName = new List<string>();

        /// <summary>
        /// UIDs of the checked devices, index-aligned with deviceName, deviceType and deviceList,
        /// and compared against the registered UIDs before downloading.
        /// </summary>
        private List<string> deviceUID = new List<string>();

        /// <summary>
        /// Device type strings of the checked devices; the registration code maps values such as
        /// "MP3", "PHONE…" and "CAMERA" to service and device codes.
        /// </summary>
        private List<string> deviceType = new List<string>();

        /// <summary>
        /// Selected devices with their connection and sub IDs, built by GetSelectedDeviceList and
        /// index-aligned with the name, UID and type lists.
        /// </summary>
        private List<DownloadSelectItems> deviceList = new List<DownloadSelectItems>();

        /// <summary>
        /// Selected devices that are already registered, or were registered during this run; they
        /// are passed to KTContentsDownloader as transfer targets.
        /// </summary>
        private List<DownloadSelectItems> tempDeviceList = new List<DownloadSelectItems>();

        /// <summary>
        /// Devices the user agreed to register; each one becomes one MachineRegister request.
        /// </summary>
        private List<DeviceRegistryInfo> deviceRegInfoList = new List<DeviceRegistryInfo>();

        /// <summary>
        /// Created on first use through DicRegistDevice; maps the DeviceSeq string sent with each
        /// MachineRegister request back to the device it registers.
        /// </summary>
        private Dictionary<string, DeviceRegistryInfo> _dicRegistDevice;

        /// <summary>
        /// Connected devices; GetConnectDeviceList and GetConnectMultiMediaDeviceList clear and
        /// refill this same list and return it.
        /// </summary>
        private List<IDeviceInfo> _deviceList = new List<IDeviceInfo>();

        /// <summary>
        /// Download URLs from the download-info reply, index-aligned with _fileNameList.
        /// </summary>
        private List<string> _downloadUrlList = new List<string>();

        /// <summary>
        /// Sanitized target file names without extension, index-aligned with _downloadUrlList.
        /// </summary>
        private List<string> _fileNameList = new List<string>();

        /// <summary>
        /// Stored by the TotalSelectCountString setter; the getter formats TotalContentCount
        /// instead of reading this field.
        /// </summary>
        private string _totalSelectCountString = "0";

        /// <summary>
        /// Raw purchased count as text; PurchasedContentsCountString formats it into a resource
        /// string.
        /// </summary>
        private string _purchasedContentsCountString = "0";

        private bool _isNormalScreen = true;

        private PaymentType _paymentType;

        private KTUser _signInUserInfoData;

        private ContentsContainer contentsContainer;

        /// <summary>
        /// DRM mode handed to KTContentsDownloader: 2 for the period package, 0 or 1 for individual
        /// non-DRM or DRM music, and 1 for every video. The own-pack branch does not assign it, so
        /// there it keeps its last value.
        /// </summary>
        private int _drmType;

        /// <summary>
        /// Point value after ValidatePoint has parsed and capped it; the InputPoint setter stores
        /// this value and balances cash against it.
        /// </summary>
        private string _inputInitPoint;

        /// <summary>
        /// Cash value after ValidateCash has parsed and capped it; the InputCash setter stores this
        /// value and balances points against it.
        /// </summary>
        private string _inputInitCash;

        /// <summary>
        /// Music download folder, chosen in the constructor from the saved setting, the host
        /// default or a drag-and-drop target.
        /// </summary>
        private string _audioDownPath;

        /// <summary>
        /// Video download folder, chosen the same way as the music folder.
        /// </summary>
        private string _videoDownPath;

        /// <summary>
        /// Set by GetSelectedDeviceList to true once any listed device is checked, which routes the
        /// download through the registration checks.
        /// </summary>
        private bool _isTransferDevice;

        /// <summary>
        /// Set when an overwrite prompt returns OK; after that, existing files are overwritten
        /// without asking.
        /// </summary>
        private bool _isAllYes;

        /// <summary>
        /// Starts true; ConfirmEnablement reads this field directly to decide whether DRM support
        /// is required.
        /// </summary>
        private bool _isDrmPayment = true;

        /// <summary>
        /// PackageType value as an int, set by the Select…Payment methods. It chooses the
        /// purchase-count rule, device enablement and the branch DownloadContents takes.
        /// </summary>
        private int _choicedPackage;

        /// <summary>
        /// PermanentType value as an int: BuyPermanent for DRM and BuyTemporary for non-DRM.
        /// DownloadContents reads it for individual music payment.
        /// </summary>
        private int _choicedPermanent;

        /// <summary>
        /// Set when the content list reply has been applied. SetRegPackageInfo runs only once this
        /// flag and _isBillingInfoLoaded are both true, whichever reply comes second.
        /// </summary>
        private bool _isContentsLoaded;

        /// <summary>
        /// Set when the billing info reply has been applied; it is paired with _isContentsLoaded.
        /// </summary>
        private bool _isBillingInfoLoaded;

        /// <summary>
        /// Starts true; DownloadContents clears it while a download is under way.
        /// </summary>
        private bool _canDownload = true;

        /// <summary>
        /// Song list reply: the items, the DRM and non-DRM totals, and the member's cash and point
        /// balances.
        /// </summary>
        private KTSongListDownloadInfo _myDownload_Music_SongList;

        /// <summary>
        /// Music video list reply: the items, TotalPrice, and the cash and point balances.
        /// </summary>
        private KTMusicVideoListDownloadInfo _myDownload_MusicVideoList;

        private SongList _download_Music_Info;

        /// <summary>
        /// Underscore-joined ID list of the content on screen. It is rebuilt from each list reply
        /// and resent by UpdateUsableCash and OnRemoveContents.
        /// </summary>
        private DownloadItem _downloadItem;

        /// <summary>
        /// Songs named by the holdback reply; HoldbackInfoRequestCompleted adds to this list and
        /// removes its entries from the song list.
        /// </summary>
        List<KTSongDownloadInfo> _heldBackSongInfos = new List<KTSongDownloadInfo>();

        /// <summary>
        /// Videos named by the holdback reply, used the same way as the held-back songs.
        /// </summary>
        List<KTMusicVideoDownloadInfo> _heldBackVideoInfos = new List<KTMusicVideoDownloadInfo>();

        private bool _isMultiMedia;

        private bool _isMusic;

        private int _totalContentCount;

        private int _purchasedContentsCount;

        private bool _hasOveredContents;

        private bool _isPossiblePurchasedContentsCount;

        private string _periodPossibleCount;

        private string _nondrmPossibleCount;

        private int _nondrmOverCount;

        private string _perchasedNonDrm;

        private string _nondrmPermanentImpossible;

        /// <summary>
        /// Tax on the DRM price: a tenth of the DRM total, rounded down by integer arithmetic, set
        /// by SetDataContext.
        /// </summary>
        private int _drmTexPrice;

        private int _nonDrmTexPrice;

        /// <summary>
        /// DRM total plus tax. TotalPrice becomes this value when DRM payment is chosen, and for
        /// individual DRM music, point plus cash must equal it.
        /// </summary>
        private int _drmFinalPrice;

        private int _nonDrmFinalPrice;

        /// <summary>
        /// Point amount behind InputPoint. The InputCash setter may also write it directly, which
        /// skips InputPoint's balancing.
        /// </summary>
        private string _inputPoint;

        /// <summary>
        /// Cash amount behind InputCash. The InputPoint setter may also write it directly, which
        /// skips InputCash's balancing.
        /// </summary>
        private string _inputCash;

        /// <summary>
        /// Upper bound for InputCash: the smaller of the cash balance and TotalPrice, stored as
        /// text.
        /// </summary>
        private string _maximumCash;

        /// <summary>
        /// Upper bound for InputPoint: the smaller of the point balance and TotalPrice, stored as
        /// text.
        /// </summary>
        private string _maximumPoint;

        private Visibility _quavilorMobilePointNoticeVisibility;

        private bool _isSupportNormalScreen;

        private bool _isSupportWideScreen;

        private bool _hasNotSupportedScreen;

        /// <summary>
        /// The three package flags from here on act as one exclusive group: setting one to true
        /// sets the other two to false through their setters.
        /// </summary>
        private bool _isUnlimitedPayment;

        private bool _isOwnpackPayment;

        private bool _isIndividualPayment;

        /// <summary>
        /// IsDrmPayment and IsNonDrmPayment each reselect prices and devices when set to true; the
        /// package selectors set both to false.
        /// </summary>
        private bool _isNonDrmPayment;        

        /// <summary>
        /// The amounts behind ContentsPrice, TaxPrice and TotalPrice; their setters force 0 while
        /// TotalContentCount is 0.
        /// </summary>
        private int _contentsPrice;

        private int _taxPrice;

        private int _totalPrice;

        private bool _hasPeriodPack;

        private bool _hasOwnPack;

        #endregion

        #endregion

        #region DownloadContentsCommand

        private ICommand _downloadContentsCommand;

        /// <summary>
        /// Built on first access. Its can-execute check is OnDownloadContentsCanExecute, which ties
        /// the button to a valid point and cash split.
        /// </summary>
        public ICommand DownloadContentsCommand
        {
            get
            {
                if (_downloadContentsCommand == null)
                {
                    _downloadContentsCommand = new RelayCommand(
                        (param) => { this.OnDownloadContents(param); },
                        (param) => { return this.OnDownloadContentsCanExecute(param); }
                        );
                }

                return _downloadContentsCommand;
            }
        }

        #endregion

        #region RemoveContentsComamnad

        private ICommand _removeContentsComamnad;

        /// <summary>
        /// Expects the list item to remove as the command parameter, either a KTSongDownloadInfo or
        /// a KTMusicVideoDownloadInfo.
        /// </summary>
        public ICommand RemoveContentsComamnad
        {
            get
            {
                if (_removeContentsComamnad == null)
                {
                    _removeContentsComamnad = new RelayCommand(
                        (param) => { this.OnRemoveContents(param); }
                        );
                }

                return _removeContentsComamnad;
            }
        }

        #endregion

        #region CancelDownloadCommand

        private ICommand _cancelDownloadCommand;

        /// <summary>
        /// Sets PopupResult to true without starting anything.
        /// </summary>
        public ICommand CancelDownloadCommand
        {
            get
            {
                if (_cancelDownloadCommand == null)
                {
                    _cancelDownloadCommand = new RelayCommand(
                        (param) => { this.OnCancelDownload(param); }
                        );
                }

                return _cancelDownloadCommand;
            }
        }

        #endregion
                
        #region OpenDownloadFolderCommand

        private ICommand _openDownloadFolderCommand;

        /// <summary>
        /// Opens a folder picker on the current music or video download folder.
        /// </summary>
        public ICommand OpenDownloadFolderCommand
        {
            get
            {
                if (_openDownloadFolderCommand == null)
                {
                    _openDownloadFolderCommand = new RelayCommand(
                        (param) => { this.OnOpenDownloadFolder(param); }
                        );
                }

                return _openDownloadFolderCommand;
            }
        }

        /// <summary>
        /// Chooses the video or music folder by IsMultiMedia, and falls back to the host default
        /// folder when the saved one is unset or does not exist. It then shows the picker and saves
        /// a new choice through MusicStoreManager. Any exception is logged and the settings stay as
        /// they were.
        /// </summary>
        private void OnOpenDownloadFolder(object param)
        {
            try
            {
                string targetFolder = IsMultiMedia ?
                    MusicStoreManager.Instance.GetDownloadVideoFolderPath() :
                    MusicStoreManager.Instance.GetDownloadMusicFolderPath();

                if (String.IsNullOrEmpty(targetFolder) ||
                    !Directory.Exists(targetFolder))
                {
                    // Creating the default folder before the dialog opens lets the picker start in
                    // a folder that exists.
                    targetFolder = IsMultiMedia ?
                     KTMusicStorePlugin.Plugin.PluginHost.EnvironVar.DefaultVideoFolder :
                     KTMusicStorePlugin.Plugin.PluginHost.EnvironVar.DefaultAudioFolder;

                    if (!Directory.Exists(targetFolder))
                    {
                        Directory.CreateDirectory(targetFolder);
                    }
                }

                IOpenFolderDialog openFolderDlg = PluginHost.CommonDialog.OpenFolderDlg;
                openFolderDlg.Init(true, targetFolder);

                // A cancelled dialog, or picking the folder already in use, changes nothing.
                if (openFolderDlg.ShowDialog())
                {
                    if (!targetFolder.Equals(openFolderDlg.SelectedPath))
                    {
                        bool result = IsMultiMedia ?
                            MusicStoreManager.Instance.SetDownloadVideoFolderPath(openFolderDlg.SelectedPath) :
                            MusicStoreManager.Instance.SetDownloadMusicFolderPath(openFolderDlg.SelectedPath);

                        // DownloadPath is updated only when the manager accepted the new folder.
                        // Its setter writes the audio or video field by IsMultiMedia, so later
                        // downloads use the new folder.
                        if (result)
                        {
                            DownloadPath = openFolderDlg.SelectedPath;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log(e.Message);
            }            
        }

        #endregion

        #region ChargeCashCommand

        private ICommand _chargeCashCommand;

        public  ICommand ChargeCashCommand
        {
            get
            {
                if (_chargeCashCommand == null)
                {
                    _chargeCashCommand = new RelayCommand(
                        (param) => { this.OnChargeCash(param); }
                        );
                }

                return _chargeCashCommand;
            }
        }

        /// <summary>
        /// Runs the charging flow, then reloads the content list. The reload is needed because the
        /// list reply carries the Cash and Point balances that SetDataContext copies into
        /// MyUsableCash.
        /// </summary>
        private void OnChargeCash(object param)
        {
            KTCashChargingHelper chargeDataController = new KTCashChargingHelper();
            chargeDataController.ChargeCash();

            UpdateUsableCash();
        }

        /// <summary>
        /// Re-requests the current DownloadItem as a _Normal list. The reply goes through
        /// OnModelLoaded again, so SetDataContext resets prices and the default payment choice.
        /// Because both loaded flags are already true at that point, SetRegPackageInfo also runs
        /// again.
        /// </summary>
        public void UpdateUsableCash()
        {            
            if (!IsMultiMedia)
            {
                base.RequestData
                    (
                    new DataRequestParam(KTDataRequestTypes.DownloadSongContentList_Normal, DownloadItem),
                    ReflectionUtility.GetPropertyName(() => this.IsSongListLoading)
                    );
            }
            else
            { // load video
                base.RequestData
                    (
                    new DataRequestParam(KTDataRequestTypes.DownloadMusicVideoContentList_Normal, DownloadItem),
                    ReflectionUtility.GetPropertyName(() => this.IsVideoListLoading)
                    );
            }
        }

        #endregion

        #region SupplyDRMPope

        private ICommand _supplyPopupCommand;

        public ICommand SupplyDRMPopupCommand
        {
            get
            {
                if (_supplyPopupCommand == null)
                {
                    _supplyPopupCommand = new RelayCommand(
                        (param) => { this.OnSupplyDRMPopupCommand(param); }
                        );
                }

                return _supplyPopupCommand;
            }
        }

        /// <summary>
        /// Opens the DRM supply popup through MusicStoreManager; nothing here waits for its result.
        /// </summary>
        private void OnSupplyDRMPopupCommand(object param)
        {
            MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.DRMSupply));
        }

        #endregion

        public bool IsSongListLoading 
        { 
            get 
            { 
                return _isSongListLoading; 
            }
            set 
            { 
                _isSongListLoading = value; 
                OnPropertyChanged("IsSongListLoading"); 
            }
        }

        public bool IsVideoListLoading
        {
            get
            {
                return _isVideoListLoading;
            }
            set
            {
                _isVideoListLoading = value;
                OnPropertyChanged("IsVideoListLoading");
            }
        }

        /// <summary>
        /// View에 바인딩되어 있는 디바이스 리스트입니다.
        /// </summary>   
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

        /// <summary>
        /// 최종적으로 등록하는 리스트입니다.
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

        public PaymentType PayType
        {
            get { return _paymentType; }
            set 
            { 
                _paymentType = value;
                OnPropertyChanged("PayType");
            }
        }

        public KTUser SignInUserInfoData
        {
            get { return _signInUserInfoData; }
            set 
            { 
                _signInUserInfoData = value;
                OnPropertyChanged("SignInUserInfoData");
            }
        }

        /// <summary>
        /// One property over two fields: the folder it returns and writes follows IsMultiMedia, so
        /// flipping IsMultiMedia changes what it shows.
        /// </summary>
        public string DownloadPath
        {
            get
            {
                return IsMultiMedia ? _videoDownPath : _audioDownPath;
            } 

            set
            {                
                if(IsMultiMedia)
                {
                    _videoDownPath = value;
                }
                else
                {
                    _audioDownPath = value;
                }
                OnPropertyChanged("DownloadPath");
            }
        }

        public KTSongListDownloadInfo MyDownload_Music_SongList
        {
            get { return _myDownload_Music_SongList; }
            // Assigning a list recounts TotalContentCount and the purchased count. A list with
            // null items gives a count of 0, and assigning null leaves TotalContentCount as it
            // was. Example: a reply with 4 items sets TotalContentCount to 4 before the prices are
            // computed.
            set 
            {
                _myDownload_Music_SongList = value;

                if (value != null)
                {
                    if(_myDownload_Music_SongList.KTSongDownloadInfos != null)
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

        public KTMusicVideoListDownloadInfo MyDownload_MusicVideoList
        {
            get { return _myDownload_MusicVideoList; }
            // Same rules as the song list setter: 3 videos set TotalContentCount to 3, a null item
            // list sets it to 0, and null leaves the count unchanged.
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

        public SongList Download_Music_Info
        {
            get
            {                
                return _download_Music_Info;
            }
            set
            {
                _download_Music_Info = value;
                OnPropertyChanged("Download_Music_Info");
            }
        }

        public DownloadItem DownloadItem
        {
            get
            {
                return _downloadItem;
            }
            set
            {
                _downloadItem = value;
                OnPropertyChanged("DownloadItem");
            }
        }

        public bool IsMultiMedia
        {
            get
            {
                return _isMultiMedia;
            } 

            // Keeps IsMusic as the inverse, so bindings on either property agree; IsMusic can
            // still be set on its own.
            set
            {
                _isMultiMedia = value;
                IsMusic = !value;
                OnPropertyChanged("IsMultiMedia");
            }
        }

        public bool IsMusic
        {
            get
            {
                return _isMusic;
            }

            set
            {
                _isMusic = value;
                OnPropertyChanged("IsMusic");
            }
        }

        public int TotalContentCount
        {
            get
            {
                return _totalContentCount;
            }
            // Pushes the count into TotalSelectCountString so that its change notification fires;
            // the displayed text is built by that property's getter.
            set
            {
                _totalContentCount = value;
                this.TotalSelectCountString = value.ToString();
                OnPropertyChanged("TotalContentCount");
            }
        }

        public string TotalSelectCountString
        {
            get
            {
                // Formats TotalContentCount into the CP_RES0215 resource string; the stored string
                // field is not used here.
                return String.Format(KTCommonResource.StringResource.CP_RES0215, TotalContentCount);
            }
            set
            {
                _totalSelectCountString = value;
                OnPropertyChanged("TotalSelectCountString");
            }
        }

        public int PurchasedContentsCount
        {
            get
            {
                return _purchasedContentsCount;                
            }
            // Raises no notification of its own; the view learns of the change through
            // PurchasedContentsCountString.
            set
            {
                _purchasedContentsCount = value;
                PurchasedContentsCountString = value.ToString();
            }
        }

        public bool HasOveredContents
        {
            get
            {
                return _hasOveredContents;
            }
            set
            {
                _hasOveredContents = value;
                OnPropertyChanged("HasOveredContents");
            }
        }

        public bool IsPossiblePurchasedContentsCount
        {
            get
            {
                return _isPossiblePurchasedContentsCount;
            }
            set
            {
                _isPossiblePurchasedContentsCount = value;
                OnPropertyChanged("IsPossiblePurchasedContentsCount");
            }
        }        

        public string PurchasedContentsCountString
        {
            get
            {
                return String.Format(KTCommonResource.StringResource.CP_RES0216, _purchasedContentsCountString);                
            }
            set
            {
                _purchasedContentsCountString = value;
                OnPropertyChanged("PurchasedContentsCountString");
            }
        }

        public string PeriodPossibleCount
        {
            get
            {
                return _periodPossibleCount;
            }
            set
            {
                _periodPossibleCount = value;
                OnPropertyChanged("PeriodPossibleCount");
            }
        }

        public string NondrmPossibleCount
        {
            get
            {
                return _nondrmPossibleCount;
            }
            set
            {
                _nondrmPossibleCount = value;
                OnPropertyChanged("NondrmPossibleCount");
            }
        }

        public int NondrmOverCount
        {
            get
            {
                return _nondrmOverCount;
            }
            set
            {
                _nondrmOverCount = value;
                OnPropertyChanged("NondrmOverCount");
            }
        }

        public string PerchasedNonDrm
        {
            get
            {
                return _perchasedNonDrm;
            }
            set
            {
                _perchasedNonDrm = value;
                OnPropertyChanged("PerchasedNonDrm");
            }
        }

        public string NondrmPermanentImpossible
        {
            get
            {
                return _nondrmPermanentImpossible;
            }
            set
            {
                _nondrmPermanentImpossible = value;
                OnPropertyChanged("NondrmPermanentImpossible");
            }
        }

        public int DrmTexPrice
        {
            get
            {
                return _drmTexPrice;
            }
            set
            {
                _drmTexPrice = value;
                OnPropertyChanged("DrmTexPrice");
            }
        }

        public int NonDrmTexPrice
        {
            get
            {
                return _nonDrmTexPrice;
            }
            set
            {
                _nonDrmTexPrice = value;
                OnPropertyChanged("NonDrmTexPrice");
            }
        }

        public int DrmFinalPrice
        {
            get
            {
                return _drmFinalPrice;
            }
            set
            {
                _drmFinalPrice = value;
                OnPropertyChanged("DrmFinalPrice");
            }
        }

        public int NonDrmFinalPrice
        {
            get
            {
                return _nonDrmFinalPrice;
            }
            set
            {
                _nonDrmFinalPrice = value;
                OnPropertyChanged("NonDrmFinalPrice");
            }
        }

        public string InputPoint
        {
            // Replaces a null or empty value with "0" and keeps it, so int.Parse on InputPoint in
            // the balancing code gets a number.
            get
            {
                if (String.IsNullOrEmpty(_inputPoint))
                {
                    _inputPoint = "0";
                }
                return _inputPoint;
            }

            // ValidatePoint returns true on every path, so the typed value is stored, capped at
            // the point balance, or "0" if it does not parse. Cash is then moved so that point
            // plus cash reaches TotalPrice. Example: TotalPrice 1100, InputCash "500", typed
            // "800". Since 800+500 exceeds 1100, InputCash becomes "300". Its setter then sees
            // 300+800 = 1100 and stops, which ends the calls between the two setters.
            set
            {
                if (ValidatePoint(value))
                {
                    _inputPoint = _inputInitPoint;
                }

                if (int.Parse(_inputInitPoint) + int.Parse(this.InputCash) != this.TotalPrice)
                {
                    // Sum above the price: cash shrinks to the part the points do not cover, or to
                    // "0" when the points alone reach the price.
                    if (int.Parse(_inputInitPoint) + int.Parse(this.InputCash) > this.TotalPrice)
                    {
                        if (this.TotalPrice > int.Parse(_inputInitPoint))
                        {
                            this.InputCash = (TotalPrice - int.Parse(_inputInitPoint)).ToString();
                        }
                        else
                        {
                            this.InputCash = "0";
                        }
                    }
                    else
                    {
                        // Sum below the price: if points plus the cash ceiling can cover it, cash
                        // rises to the remainder. Otherwise cash is set straight to MaximumCash
                        // through the field, so no InputCash setter runs and no InputCash
                        // notification fires. Example: TotalPrice 1100, points 500, MaximumCash
                        // "200": 700 falls short, so _inputCash becomes "200".
                        if ((int.Parse(_inputInitPoint) + GetDecimalFromString(this.MaximumCash)) >= this.TotalPrice)
                        {
                            int remainingCash = TotalPrice - int.Parse(_inputInitPoint);
                            if (remainingCash > 0)
                            {
                                this.InputCash = remainingCash.ToString();
                            }
                        }
                        else
                        {
                            _inputCash = GetDecimalFromString(this.MaximumCash).ToString();
                        }                        
                    }
                }
                OnPropertyChanged("InputPoint");
            }
        }

        public string InputCash
        {
            get
            {
                // Returns "0" for an empty value without storing it, unlike InputPoint.
                if (String.IsNullOrEmpty(_inputCash))
                {
                    return "0";
                }
                return _inputCash;
            }

            set
            {
                // Mirror of the InputPoint setter with the roles swapped: ValidateCash caps the
                // cash at the cash balance, then InputPoint is moved so the two sum to TotalPrice.
                // Example: TotalPrice 1210, InputPoint "1210", typed cash "210". Since 210+1210
                // exceeds 1210, InputPoint becomes "1000", and the nested setter then finds
                // 1000+210 = 1210.
                if (ValidateCash(value))
                {
                    _inputCash = _inputInitCash;
                }

                if (int.Parse(_inputInitCash) + int.Parse(this.InputPoint) != this.TotalPrice)
                {
                    if (int.Parse(_inputInitCash) + int.Parse(this.InputPoint) > this.TotalPrice)
                    {
                        if (this.TotalPrice > int.Parse(_inputInitCash))
                        {
                            this.InputPoint = (TotalPrice - int.Parse(_inputInitCash)).ToString();
                        }
                        else
                        {
                            this.InputPoint = "0";
                        }
                    }
                    else
                    {
                        // Sum below the price: points rise to the remainder when the cash plus the
                        // point ceiling covers it. Otherwise _inputPoint is set to MaximumPoint
                        // directly, which bypasses the InputPoint setter.
                        if ((int.Parse(_inputInitCash) + GetDecimalFromString(this.MaximumPoint)) >= this.TotalPrice)
                        {
                            int remainingPoint = TotalPrice - int.Parse(_inputInitCash);
                            if (remainingPoint > 0)
                            {
                                this.InputPoint = remainingPoint.ToString();
                            }
                        }
                        else
                        {
                            _inputPoint = GetDecimalFromString(this.MaximumPoint).ToString();
                        }
                    }
                }
                OnPropertyChanged("InputCash");
            }
        }

        /// <summary>
        /// Set by SelectDrmPayment and SelectNonDrmPayment. It is TotalPrice when the cash balance
        /// exceeds it, otherwise the balance string as received, and it is read back through
        /// GetDecimalFromString.
        /// </summary>
        public string MaximumCash
        {
            get
            {
                return _maximumCash;
            }
            set
            {
                _maximumCash = value;
                OnPropertyChanged("MaximumCash");
            }
        }

        /// <summary>
        /// Set alongside MaximumCash from the point balance; the InputCash setter uses it to decide
        /// how much point can fill a shortfall.
        /// </summary>
        public string MaximumPoint
        {
            get
            {
                return _maximumPoint;
            }
            set
            {
                _maximumPoint = value;
                OnPropertyChanged("MaximumPoint");
            }
        }

        /// <summary>
        /// Visible when the manager's notice state reads "before" in any letter case, and collapsed
        /// otherwise; set in the constructor.
        /// </summary>
        public Visibility QuavilorMobilePointNoticeVisibility
        {
            get
            {
                return this._quavilorMobilePointNoticeVisibility;
            }
            set
            {
                this._quavilorMobilePointNoticeVisibility = value;
                OnPropertyChanged("QuavilorMobilePointNoticeVisibility");
            }
        }        

        public bool IsNormalScreen
        {
            get
            {
                return _isNormalScreen;
            }
            set
            {
                // Does nothing when the value is unchanged. Otherwise it also raises IsWideScreen,
                // because IsWideScreen has no field and is computed from this one.
                if (_isNormalScreen == value)
                {
                    return;
                }
                _isNormalScreen = value;
                OnPropertyChanged("IsNormalScreen", "IsWideScreen");
            }
        }

        public bool IsSupportNormalScreen 
        { 
            get 
            {
                return _isSupportNormalScreen;
            }
            set
            {
                _isSupportNormalScreen = value;
                OnPropertyChanged("IsSupportNormalScreen");
            }
        }

        public bool IsSupportWideScreen
        {
            get
            {
                return _isSupportWideScreen;
            }
            set
            {
                _isSupportWideScreen = value;

                // When wide screen is not supported, normal screen is forced, so IsWideScreen
                // cannot stay selected for a list that lacks wide-screen support.
                if (!_isSupportWideScreen)
                {
                    IsNormalScreen = true;
                }
                OnPropertyChanged("IsSupportWideScreen");
            }
        }

        /// <summary>
        /// True when wide screen is offered although some videos in the list support only normal
        /// screen; set by SetSupportedScreenRate.
        /// </summary>
        public bool HasNotSupportedScreen
        {
            get
            {
                return _hasNotSupportedScreen;
            }
            set
            {
                _hasNotSupportedScreen = value;
                OnPropertyChanged("HasNotSupportedScreen");
            }
        }

        public bool IsWideScreen
        {
            get
            {                
                return !IsNormalScreen;                
            }
            set
            {
                IsNormalScreen = !value;
            }
        }

        public bool IsUnlimitedPayment
        {
            get 
            { 
                return _isUnlimitedPayment; 
            } 
            // Setting true clears the other two package flags through their setters, which do
            // nothing else when given false. It then selects the period package, rebuilds the
            // music device list and recounts purchases. Setting false only stores the value.
            set 
            { 
                _isUnlimitedPayment = value;
                if (value)
                {
                    IsOwnpackPayment = false;
                    IsIndividualPayment = false;
                    SelectUnlimitedPayment();
                    SetDevice();
                    SetPurchasedContentsCount();
                }

                OnPropertyChanged("IsUnlimitedPayment");
            }
        }

        public bool IsOwnpackPayment 
        { 
            get 
            { 
                return _isOwnpackPayment; 
            } 
            // Same pattern for the own pack: it clears the other package flags, prices the pack at
            // 0, and refreshes the devices and the purchased count.
            set 
            { 
                _isOwnpackPayment = value;
                if (value)
                {
                    IsUnlimitedPayment = false;
                    IsIndividualPayment = false;
                    SelectOwnpackPayment();
                    SetDevice();
                    SetPurchasedContentsCount();
                }
                OnPropertyChanged("IsOwnpackPayment");
            }
        }

        public bool IsIndividualPayment 
        { 
            get 
            { 
                return _isIndividualPayment; 
            } 
            // Does not rebuild devices itself. SelectIndividualPayment sets IsNonDrmPayment to
            // true, and that setter prices the non-DRM option and rebuilds the device list for the
            // current media type.
            set 
            { 
                _isIndividualPayment = value;
                if (value)
                {
                    IsUnlimitedPayment = false;
                    IsOwnpackPayment = false;
                    SelectIndividualPayment();
                    SetPurchasedContentsCount();
                }
                OnPropertyChanged("IsIndividualPayment");
            } 
        }

        public bool IsDrmPayment
        {
            get
            {
                return _isDrmPayment;
            }
            // The field is written before SelectDrmPayment and the device rebuild, so
            // ConfirmEnablement already sees DRM chosen when it decides which devices are enabled.
            // Setting it does not clear IsNonDrmPayment; the package selectors clear both.
            set
            {
                _isDrmPayment = value;
                if (value)
                {
                    SelectDrmPayment();

                    if (IsMultiMedia)
                    {
                        SetMultiMediaDevice(false);
                    }
                    else
                    {
                        SetDevice();
                    }
                    SetPurchasedContentsCount();
                }
                OnPropertyChanged("IsDrmPayment");
            }
        }

        public bool IsNonDrmPayment
        {
            get
            {
                return _isNonDrmPayment;
            }
            // Same order as IsDrmPayment: store the value, price the non-DRM option, rebuild the
            // device list for music or video, then recount purchases.
            set
            {
                _isNonDrmPayment = value;
                if (value)
                {
                    SelectNonDrmPayment();

                    if (IsMultiMedia)
                    {
                        SetMultiMediaDevice(false);
                    }
                    else
                    {
                        SetDevice();
                    }
                    SetPurchasedContentsCount();
                }
                OnPropertyChanged("IsNonDrmPayment");
            }
        }

        public int ContentsPrice
        {
            get
            {
                return _contentsPrice;
            }
            // A value is kept only while TotalContentCount is nonzero. The list must therefore be
            // assigned, which sets the count, before prices are; with no content every price reads
            // 0.
            set
            {
                if (this.TotalContentCount == 0)
                {
                    _contentsPrice = 0;
                }
                else
                {
                    _contentsPrice = value;
                }
                OnPropertyChanged("ContentsPrice");
            }
        }

        public int TaxPrice
        {
            get
            {
                return _taxPrice;
            }
            // Forced to 0 while TotalContentCount is 0, like ContentsPrice.
            set
            {
                if (this.TotalContentCount == 0)
                {
                    _taxPrice = 0;
                }
                else
                {
                    _taxPrice = value;
                }
                OnPropertyChanged("TaxPrice");
            }
        }

        public int TotalPrice
        {
            get
            {
                return _totalPrice;
            }
            // Forced to 0 when there is no content; for individual payment, point plus cash must
            // equal this value before a download is allowed.
            set
            {
                if (this.TotalContentCount == 0)
                {
                    _totalPrice = 0;
                }
                else
                {
                    _totalPrice = value;
                }
                OnPropertyChanged("TotalPrice");
            }
        }

        /// <summary>
        /// Set by SetRegPackageInfo for music: true when the user's PeriodExpireDate is not empty.
        /// </summary>
        public bool HasPeriodPack
        {
            get
            {
                return _hasPeriodPack;
            }
            set
            {
                _hasPeriodPack = value;
                OnPropertyChanged("HasPeriodPack");
            }
        }

        /// <summary>
        /// Set by SetRegPackageInfo for music: true when RemainDownload is neither "0" nor empty.
        /// </summary>
        public bool HasOwnPack
        {
            get
            {
                return _hasOwnPack;
            }
            set
            {
                _hasOwnPack = value;
                OnPropertyChanged("HasOwnPack");
            }
        }

        public bool CanDownload
        {
            get
            {
                return _canDownload;
            }
            // DownloadContents sets it false when a download starts; the failure paths and the
            // payment and info handlers set it back to true.
            set
            {
                _canDownload = value;
                OnPropertyChanged("CanDownload");
            }
        }

        /// <summary>
        /// Passes the popup settings to the base; the constructor that takes a popup parameter adds
        /// the download setup.
        /// </summary>
        public KTDownloadPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen)
            : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
        }

        /// <summary>
        /// Turns the popup parameter into an ID list and a list request, sets the two download
        /// folders, and subscribes to device changes. It also requests billing info and sets the
        /// notice visibility. Both the list and billing requests are outstanding when it returns,
        /// and OnModelLoaded applies them in whichever order they arrive.
        /// </summary>
        public KTDownloadPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen, IPopupParam popupParam)
            : this(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
            _isContentsLoaded = false;
            _isBillingInfoLoaded = false;
            _deviceItems = new ObservableCollection<ConnectedListItem>();

            // A parameter that is not a PopupParam, or a model that is not DownloadGoods, skips
            // straight to device and billing setup with no list request.
            PopupParam param = popupParam as PopupParam;
            if (param != null)
            {
                DownloadGoods downloadGoods = param.Model as DownloadGoods;
                if (downloadGoods != null)
                {
                    // No explicit goods means the full list for one wish-list type: OptionType
                    // picks songs or videos, and the _All request is sent without a DownloadItem.
                    // Other OptionType values send no list request.
                    if (downloadGoods.DownloadList == null)
                    {
                        if ((WishListType)param.OptionType == WishListType.Music)
                        {
                            IsMultiMedia = false;
                            base.RequestData(
                                new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadSongContentList_All, null),
                                ReflectionUtility.GetPropertyName(() => this.IsSongListLoading)
                                );
                        }
                        else if ((WishListType)param.OptionType == WishListType.MusicVideo)
                        {
                            IsMultiMedia = true;
                            base.RequestData(
                                new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadMusicVideoContentList_All, null),
                                ReflectionUtility.GetPropertyName(() => this.IsVideoListLoading)
                                );
                        }
                    }
                    else if (downloadGoods.DownloadList is Song)
                    {
                        // A single song sends its UID alone as the ID list.
                        Song song = downloadGoods.DownloadList as Song;
                        IsMultiMedia = false;
                        DownloadItem downloadItem = new DownloadItem();
                        downloadItem.ContentIDList = song.SongUid;
                        base.RequestData(
                            new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadSongContentList_Normal, downloadItem),
                            ReflectionUtility.GetPropertyName(() => this.IsSongListLoading)
                            );
                    }
                    else if (downloadGoods.DownloadList is SongList)
                    {
                        // IDs are joined with "_", and the index check keeps the separator off the
                        // last one. Example: songs a, b and c give "a_b_c".
                        int index = 0;
                        SongList songList = downloadGoods.DownloadList as SongList;
                        IsMultiMedia = false;
                        DownloadItem downloadItem = new DownloadItem();
                        foreach (Song song in songList.Songs)
                        {
                            downloadItem.ContentIDList += song.SongUid;
                            if (index < songList.Songs.Count() - 1)
                            {
                                downloadItem.ContentIDList += "_";
                            }
                            index++;
                        }
                        base.RequestData(
                            new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadSongContentList_Normal, downloadItem),
                            ReflectionUtility.GetPropertyName(() => this.IsSongListLoading)
                            );
                    }
                    else if (downloadGoods.DownloadList is Album)
                    {
                        // An album sends its album UID with the album request type; the reply is
                        // still a song list.
                        Album album = downloadGoods.DownloadList as Album;
                        IsMultiMedia = false;
                        DownloadItem downloadItem = new DownloadItem();
                        downloadItem.ContentIDList = album.AlbumUid;
                        base.RequestData(
                            new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadAlbumContentList_Normal, downloadItem),
                            ReflectionUtility.GetPropertyName(() => this.IsSongListLoading)
                            );
                    }
                    else if (downloadGoods.DownloadList is AlbumList)
                    {
                        // Album UIDs are joined with "_" the same way as songs.
                        int index = 0;
                        AlbumList albumList = downloadGoods.DownloadList as AlbumList;
                        IsMultiMedia = false;
                        DownloadItem downloadItem = new DownloadItem();
                        foreach (Album album in albumList.Albums)
                        {
                            downloadItem.ContentIDList += album.AlbumUid;
                            if (index < albumList.Albums.Count() - 1)
                            {
                                downloadItem.ContentIDList += "_";
                            }
                            index++;
                        }
                        base.RequestData(
                            new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadAlbumContentList_Normal, downloadItem),
                            ReflectionUtility.GetPropertyName(() => this.IsSongListLoading)
                            );
                    }
                    else if (downloadGoods.DownloadList is MusicVideo)
                    {
                        // A single music video switches the popup to video mode.
                        MusicVideo musicVideo = downloadGoods.DownloadList as MusicVideo;
                        IsMultiMedia = true;
                        DownloadItem downloadItem = new DownloadItem();
                        downloadItem.ContentIDList = musicVideo.MusicVideoUid;
                        base.RequestData(
                            new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadMusicVideoContentList_Normal, downloadItem),
                            ReflectionUtility.GetPropertyName(() => this.IsVideoListLoading)
                            );
                    }
                    else if (downloadGoods.DownloadList is MusicVideoList)
                    {
                        // Video UIDs are joined with "_" the same way.
                        int index = 0;
                        MusicVideoList musicVideoList = downloadGoods.DownloadList as MusicVideoList;
                        IsMultiMedia = true;
                        DownloadItem downloadItem = new DownloadItem();
                        foreach (MusicVideo musicVideo in musicVideoList.MusicVideos)
                        {
                            downloadItem.ContentIDList += musicVideo.MusicVideoUid;
                            if (index < musicVideoList.MusicVideos.Count() - 1)
                            {
                                downloadItem.ContentIDList += "_";
                            }
                            index++;
                        }
                        base.RequestData(
                            new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadMusicVideoContentList_Normal, downloadItem),
                            ReflectionUtility.GetPropertyName(() => this.IsVideoListLoading)
                            );
                    }
                    else if (downloadGoods.DownloadList is SelectedItemsIListModel)
                    {
                        // Mixed selection: every UID is appended with a trailing "_", and
                        // IsMultiMedia and the request type follow the last recognised item.
                        // Example: a Song s1 followed by a MusicVideo v1 gives "s1_v1", sent as a
                        // video list request.
                        KTDataRequestTypes requestType = KTDataRequestTypes.DownloadSongContentList_Normal;
                        System.Collections.IList selectedItems = (downloadGoods.DownloadList as SelectedItemsIListModel).Items;
                        DownloadItem downloadItem = new DownloadItem();

                        foreach (object selectedItem in selectedItems)
                        {
                            if (selectedItem is Song)
                            {
                                IsMultiMedia = false;
                                downloadItem.ContentIDList += (selectedItem as Song).SongUid + "_";
                                requestType = KTDataRequestTypes.DownloadSongContentList_Normal;
                            }
                            else if (selectedItem is SongList)
                            {
                                IsMultiMedia = false;
                                foreach (Song song in (selectedItem as SongList).Songs)
                                {
                                    if (song != null)
                                    {
                                        downloadItem.ContentIDList += song.SongUid + "_";
                                    }
                                }
                                requestType = KTDataRequestTypes.DownloadSongContentList_Normal;
                            }
                            else if (selectedItem is Album)
                            {
                                IsMultiMedia = false;
                                downloadItem.ContentIDList += (selectedItem as Album).AlbumUid + "_";
                                requestType = KTDataRequestTypes.DownloadAlbumContentList_Normal;
                            }
                            else if (selectedItem is AlbumList)
                            {
                                IsMultiMedia = false;
                                foreach (Album album in (selectedItem as AlbumList).Albums)
                                {
                                    if (album != null)
                                    {
                                        downloadItem.ContentIDList += album.AlbumUid + "_";
                                    }
                                }
                                requestType = KTDataRequestTypes.DownloadAlbumContentList_Normal;
                            }
                            else if (selectedItem is MusicVideo)
                            {
                                IsMultiMedia = true;
                                downloadItem.ContentIDList += (selectedItem as MusicVideo).MusicVideoUid + "_";
                                requestType = KTDataRequestTypes.DownloadMusicVideoContentList_Normal;
                            }
                            else if (selectedItem is MusicVideoList)
                            {
                                IsMultiMedia = true;
                                foreach (MusicVideo musicVideo in (selectedItem as MusicVideoList).MusicVideos)
                                {
                                    if (musicVideo != null)
                                    {
                                        downloadItem.ContentIDList += musicVideo.MusicVideoUid + "_";
                                    }
                                }
                                requestType = KTDataRequestTypes.DownloadMusicVideoContentList_Normal;
                            }
                        }

                        // Drops the trailing separator, so "s1_v1_" becomes "s1_v1". When nothing
                        // was recognised the list stays null and a song list request is still
                        // sent.
                        if (downloadItem.ContentIDList != null && downloadItem.ContentIDList.Length != 0)
                        {
                            downloadItem.ContentIDList = downloadItem.ContentIDList.Substring(0, downloadItem.ContentIDList.Length - 1);
                        }

                        // Song and album lists share the song loading flag; videos use the video
                        // flag.
                        if (requestType == KTDataRequestTypes.DownloadSongContentList_Normal ||
                            requestType == KTDataRequestTypes.DownloadAlbumContentList_Normal)
                        {
                            base.RequestData(
                                new Kies.Plugin.StoreLib.WebData.DataRequestParam(requestType, downloadItem),
                                ReflectionUtility.GetPropertyName(() => this.IsSongListLoading)
                                );
                        }
                        else if (requestType == KTDataRequestTypes.DownloadMusicVideoContentList_Normal)
                        {
                            base.RequestData(
                                new Kies.Plugin.StoreLib.WebData.DataRequestParam(requestType, downloadItem),
                                ReflectionUtility.GetPropertyName(() => this.IsVideoListLoading)
                                );
                        }
                    }

                    // "NoDirectDrag" marks a normal download, which uses the saved music and video
                    // folders with the host defaults as fallback. Any other value is used as the
                    // folder for both media types.
                    if (downloadGoods.MyComputerDirectDragDownload == "NoDirectDrag")
                    {
                        _audioDownPath = MusicStoreManager.Instance.GetDownloadMusicFolderPath();
                        if (String.IsNullOrEmpty(_audioDownPath) || !Directory.Exists(_audioDownPath))
                        {
                            _audioDownPath = MusicStoreManager.Instance.Plugin.PluginHost.EnvironVar.DefaultAudioFolder;
                        }

                        _videoDownPath = MusicStoreManager.Instance.GetDownloadVideoFolderPath();
                        if (String.IsNullOrEmpty(_videoDownPath) || !Directory.Exists(_videoDownPath))
                        {
                            _videoDownPath = MusicStoreManager.Instance.Plugin.PluginHost.EnvironVar.DefaultVideoFolder;
                        }
                    }
                    else
                    {
                        _audioDownPath = downloadGoods.MyComputerDirectDragDownload;
                        _videoDownPath = downloadGoods.MyComputerDirectDragDownload;
                    }
                }
            }

            // Connect and disconnect both go to the same handler, which rebuilds the device list
            // for the current media type.
            if (_deviceCenter == null)
            {
                _deviceCenter = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter;
                _deviceCenter.OnDeviceConnected += _deviceCenter_OnDeviceConnected;
                _deviceCenter.OnDeviceDisconnected += _deviceCenter_OnDeviceConnected;
            }

            // Billing info is requested with no loading property; its reply sets
            // _isBillingInfoLoaded.
            base.RequestData(
                new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.MemberBillingInfo, null)
                );

            // The ToString of the manager's notice state is compared with "before" after
            // lowercasing.
            string noticeState = MusicStoreManager.Instance.QuavilorMobieNoticeState.ToString();
            if (noticeState.ToLower().Equals("before"))
            {
                QuavilorMobilePointNoticeVisibility = Visibility.Visible;
            }
            else
            {
                QuavilorMobilePointNoticeVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Applies each reply by request type. List replies set up prices and the default payment
        /// choice, billing replies update the sign-in provider, and once both have arrived
        /// SetRegPackageInfo refines the package choice. Later replies continue the download chain:
        /// payment result, download info, and device registration.
        /// </summary>
        public override void OnModelLoaded(ModelLoadedEventArgs args)
        {
            base.OnModelLoaded(args);

            switch ((KTDataRequestTypes)args.DataRequestParam.DataRequestType)
            {
                case KTDataRequestTypes.DownloadSongContentList_Normal:
                case KTDataRequestTypes.DownloadAlbumContentList_Normal:
                case KTDataRequestTypes.DownloadSongContentList_All:
                    // The _Normal, album and _All song requests all reply with a song list and are
                    // handled alike.
                    MyDownload_Music_SongList = args.Model as KTSongListDownloadInfo;

                    // A reply whose item list is null shows CP_RES0209, sets PopupResult to false
                    // and returns before _isContentsLoaded is set, so SetRegPackageInfo does not
                    // run.
                    if (MyDownload_Music_SongList != null)
                    {
                        if (MyDownload_Music_SongList.KTSongDownloadInfos == null)
                        {
                            KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0209, CommonResource.StringResource.MS_RES0262);
                            PopupResult = false;
                            return;
                        }

                        // Runs after the setter above has set TotalContentCount; otherwise the
                        // price setters would zero the amounts.
                        SetDataContext();

                        // DownloadItem is rebuilt from the returned items, so later refreshes
                        // request exactly these UIDs, including after an _All request that had no
                        // ID list. Null entries are skipped.
                        DownloadItem = new DownloadItem();
                        foreach (KTSongDownloadInfo songInfo in MyDownload_Music_SongList.KTSongDownloadInfos)
                        {
                            if (songInfo != null)
                            {
                                DownloadItem.ContentIDList = DownloadItem.ContentIDList + songInfo.SongUid + "_";
                            }
                        }

                        if (DownloadItem.ContentIDList != null && DownloadItem.ContentIDList.Length != 0)
                        {
                            DownloadItem.ContentIDList = DownloadItem.ContentIDList.Substring(0, DownloadItem.ContentIDList.Length - 1);
                        }
                    }

                    // A reply that is not a song list also fails here and ends the handling.
                    if (MyDownload_Music_SongList == null)
                    {
                        KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0209, CommonResource.StringResource.MS_RES0262);
                        PopupResult = false;
                        return;
                    }

                    // Whichever of the content and billing replies arrives second runs
                    // SetRegPackageInfo.
                    _isContentsLoaded = true;
                    if (_isBillingInfoLoaded && _isContentsLoaded)
                    {
                        SetRegPackageInfo();
                    }
                    break;

                case KTDataRequestTypes.DownloadMusicVideoContentList_Normal:
                case KTDataRequestTypes.DownloadMusicVideoContentList_All:
                    MyDownload_MusicVideoList = args.Model as KTMusicVideoListDownloadInfo;

                    if (MyDownload_MusicVideoList != null)
                    {
                        if (MyDownload_MusicVideoList.KTMusicVideoDownloadInfos == null)
                        {
                            KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0209, CommonResource.StringResource.MS_RES0262);
                            PopupResult = false;
                            return;
                        }

                        SetDataContext();

                        DownloadItem = new DownloadItem();
                        // Screen support across all videos: an isAll flag drops when a video
                        // supports only the other format, and a has flag rises for any video
                        // supporting that format. Example: one dual-format video and one wide-only
                        // video give isAllNormal false, isAllWide true, hasNormal true and hasWide
                        // true. A video supporting neither format changes nothing.
                        bool isAllWideScreen = true;
                        bool isAllNormalScreen = true;
                        bool hasWideScreen = false;
                        bool hasNormalScreen = false;

                        foreach (KTMusicVideoDownloadInfo videoInfo in MyDownload_MusicVideoList.KTMusicVideoDownloadInfos)
                        {
                            if (videoInfo != null)
                            {
                                DownloadItem.ContentIDList = DownloadItem.ContentIDList + videoInfo.MusicVideoUid + "_";

                                if (videoInfo.IsSupportNormalScreen && videoInfo.IsSupportWideScreen)
                                {
                                    hasNormalScreen = true;
                                    hasWideScreen = true;
                                }
                                else if (videoInfo.IsSupportWideScreen)
                                {
                                    hasWideScreen = true;
                                    isAllNormalScreen = false;
                                }
                                else if (videoInfo.IsSupportNormalScreen)
                                {
                                    hasNormalScreen = true;
                                    isAllWideScreen = false;
                                }
                            }
                        }

                        // Sets the screen options before the ID list is trimmed; the two steps do
                        // not depend on each other.
                        SetSupportedScreenRate(isAllNormalScreen, isAllWideScreen, hasNormalScreen, hasWideScreen);

                        if (DownloadItem.ContentIDList != null && DownloadItem.ContentIDList.Length != 0)
                        {
                            DownloadItem.ContentIDList = DownloadItem.ContentIDList.Substring(0, DownloadItem.ContentIDList.Length - 1);
                        }
                    }

                    if (MyDownload_MusicVideoList == null)
                    {
                        KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0209, CommonResource.StringResource.MS_RES0262);
                        PopupResult = false;
                        return;
                    }

                    _isContentsLoaded = true;
                    if (_isBillingInfoLoaded && _isContentsLoaded)
                    {
                        SetRegPackageInfo();
                    }
                    break;

                // Download-info reply carrying the URLs; GetMusicContents queues the files, with
                // or without device registration first.
                case KTDataRequestTypes.DownloadMusicInfo:
                    GetMusicContents(args.Model as KTSongListDownloadInfo);
                    break;

                case KTDataRequestTypes.DownloadMusicVideoInfo:
                    GetMusicVideoContents(args.Model as KTMusicVideoListDownloadInfo);
                    break;

                // Payment replies for songs and videos share BuyContents, which branches on
                // IsMultiMedia.
                case KTDataRequestTypes.Payment_BuySongs:
                    BuyContents(args.Model as KTBillingInfo);
                    break;

                case KTDataRequestTypes.Payment_BuyVideos:
                    BuyContents(args.Model as KTBillingInfo);
                    break;

                case KTDataRequestTypes.MachineRegister:
                    // The DeviceSeq sent with the request identifies which DicRegistDevice entry
                    // this reply belongs to; it stays empty if the request model was not a
                    // KTMyDevice.
                    Result registerResult = args.Model as Result;
                    string seq = string.Empty;

                    if (args.DataRequestParam.Model is KTMyDevice)
                    {
                        seq = (args.DataRequestParam.Model as KTMyDevice).DeviceSeq;
                    }

                    if (IsMultiMedia)
                    {
                        GetMusicVideoContentsToDevice(registerResult, seq);
                    }
                    else
                    {
                        GetMusicContentsToDevice(registerResult, seq);
                    }

                    // Runs after every registration reply, success or not, so the host receives
                    // the updated device info.
                    MusicStoreManager.Instance.CPInfo.GetSignInProvider().UpdateDeviceInfoForKiesHost();
                    break;

                case KTDataRequestTypes.MemberBillingInfo:
                    // A null billing reply shows CP_RES0209, sets PopupResult to false and leaves
                    // _isBillingInfoLoaded false.
                    if (args.Model == null)
                    {
                        KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0209, CommonResource.StringResource.MS_RES0262);
                        PopupResult = false;
                        return;
                    }

                    // The sign-in provider is updated before the gate below because
                    // SetRegPackageInfo reads the user info from that provider.
                    MusicStoreManager.Instance.CPInfo.GetSignInProvider().UpdateBillingInfo(args.Model);
                    _isBillingInfoLoaded = true;

                    if (_isBillingInfoLoaded && _isContentsLoaded)
                    {
                        SetRegPackageInfo();
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Unhooks the device handlers, so device connect and disconnect events no longer reach
        /// this popup after it closes.
        /// </summary>
        public override void PrepareClose()
        {
            base.PrepareClose();

            if (_deviceCenter != null)
            {
                _deviceCenter.OnDeviceConnected -= _deviceCenter_OnDeviceConnected;
                _deviceCenter.OnDeviceDisconnected -= _deviceCenter_OnDeviceConnected;
            }
        }

        /// <summary>
        /// Counts songs already bought in the form the current package would deliver, matching the
        /// flag text to "true" in any case. The own pack uses NonDrmPermanentBuy, the period
        /// package uses DrmPermanentBuy, and individual payment uses whichever of the two the DRM
        /// choice selects. Example: 5 songs, 2 with NonDrmPermanentBuy "True", own pack chosen,
        /// gives 2. No list gives 0.
        /// </summary>
        private int GetPurchasedSongCount()
        {
            int purchaedContents = 0;

            if (_myDownload_Music_SongList == null)
            {
                return 0;
            }

            switch (_choicedPackage)
            {
                case (int)PackageType.OwnPack:
                    foreach (KTSongDownloadInfo kTSongDownloadInfo in _myDownload_Music_SongList.KTSongDownloadInfos)
                    {
                        if (!String.IsNullOrEmpty(kTSongDownloadInfo.NonDrmPermanentBuy) && kTSongDownloadInfo.NonDrmPermanentBuy.ToLower() == "true")
                        {
                            purchaedContents++;
                        }
                    }
                    break;

                case (int)PackageType.Period:
                    foreach (KTSongDownloadInfo kTSongDownloadInfo in _myDownload_Music_SongList.KTSongDownloadInfos)
                    {
                        if (!String.IsNullOrEmpty(kTSongDownloadInfo.DrmPermanentBuy) && kTSongDownloadInfo.DrmPermanentBuy.ToLower() == "true")
                        {
                            purchaedContents++;
                        }
                    }
                    break;

                case (int)PackageType.Private:
                    if (IsNonDrmPayment)
                    {
                        foreach (KTSongDownloadInfo kTSongDownloadInfo in _myDownload_Music_SongList.KTSongDownloadInfos)
                        {
                            if (!String.IsNullOrEmpty(kTSongDownloadInfo.NonDrmPermanentBuy) && kTSongDownloadInfo.NonDrmPermanentBuy.ToLower() == "true")
                            {
                                purchaedContents++;
                            }
                        }
                    }
                    else if (IsDrmPayment)
                    {
                        foreach (KTSongDownloadInfo kTSongDownloadInfo in _myDownload_Music_SongList.KTSongDownloadInfos)
                        {
                            if (!String.IsNullOrEmpty(kTSongDownloadInfo.DrmPermanentBuy) && kTSongDownloadInfo.DrmPermanentBuy.ToLower() == "true")
                            {
                                purchaedContents++;
                            }
                        }
                    }
                    break;

                default:                   
                    break;
            }

            return purchaedContents;
        }

        /// <summary>
        /// Only individual payment counts bought videos, using MusicVideoBuy; the pack types give
        /// 0.
        /// </summary>
        private int GetPurchasedVideoCount()
        {
            int purchaedContents = 0;

            if (_myDownload_MusicVideoList == null)
            {
                return 0;
            }

            switch (_choicedPackage)
            {
                case (int)PackageType.Private:
                    foreach (KTMusicVideoDownloadInfo kTMusicVideoDownloadInfo in _myDownload_MusicVideoList.KTMusicVideoDownloadInfos)
                    {
                        if (!String.IsNullOrEmpty(kTMusicVideoDownloadInfo.MusicVideoBuy) && kTMusicVideoDownloadInfo.MusicVideoBuy.ToLower() == "true")
                        {
                            purchaedContents++;
                        }
                    }
                    break;

                case (int)PackageType.OwnPack:
                case (int)PackageType.Period:
                default:
                    break;
            }

            return purchaedContents;
        }

        /// <summary>
        /// Refreshes the purchased count for the current media and package; for music under the
        /// period package the count is flagged as not applicable. HasOveredContents is true only
        /// for the own pack while NondrmOverCount is above 0.
        /// </summary>
        private void SetPurchasedContentsCount()
        {
            IsPossiblePurchasedContentsCount = true;

            if (IsMultiMedia)
            {
                PurchasedContentsCount = GetPurchasedVideoCount();
            }
            else
            {
                PurchasedContentsCount = GetPurchasedSongCount();
                if (_choicedPackage == (int)PackageType.Period)
                {
                    IsPossiblePurchasedContentsCount = false;
                }
            }

            if (NondrmOverCount > 0 && _choicedPackage == (int)PackageType.OwnPack)
            {
                HasOveredContents = true;
            }
            else
            {
                HasOveredContents = false;
            }            
        }

        #region Private Method

        /// <summary>
        /// Refines the package flags from the signed-in user once both the list and billing replies
        /// are in. For music, an empty PeriodExpireDate selects the own pack, or individual payment
        /// if RemainDownload is also "0" or empty. Example: PeriodExpireDate "" and RemainDownload
        /// "0" set IsOwnpackPayment then IsIndividualPayment, ending on individual non-DRM pricing.
        /// With a period date, the period package chosen by SetDataContext stays selected. Videos
        /// have neither pack.
        /// </summary>
        private void SetRegPackageInfo()
        {
            // A user object that is not a KTUser leaves SignInUserInfoData as it was, possibly
            // null, and the music branch then does nothing.
            if (MusicStoreManager.Instance.CPInfo.GetSignInProvider().GetUserInfo() is KTUser)
            {
                SignInUserInfoData = MusicStoreManager.Instance.CPInfo.GetSignInProvider().GetUserInfo() as KTUser;
            }

            if (!IsMultiMedia)
            {
                // 가입자 정보 확인하여 기간제나,정액제 가입하였는지 여부 확인
                if (SignInUserInfoData != null)
                {
                    if (SignInUserInfoData.PeriodExpireDate.Equals(String.Empty))
                    {
                        HasPeriodPack = false;
                        IsOwnpackPayment = true;
                        if (SignInUserInfoData.RemainDownload.Equals("0") || SignInUserInfoData.RemainDownload.Equals(String.Empty))
                        {
                            HasOwnPack = false;
                            IsIndividualPayment = true;
                        }
                        else
                        {
                            HasOwnPack = true;

                        }
                    }
                    else
                    {
                        HasPeriodPack = true;

                        if (SignInUserInfoData.RemainDownload.Equals("0") || SignInUserInfoData.RemainDownload.Equals(String.Empty))
                        {
                            HasOwnPack = false;

                        }
                        else
                        {
                            HasOwnPack = true;
                        }
                    }
                }
            }
            else
            {
                HasPeriodPack = false;
                HasOwnPack = false;
            }            
        }

        /// <summary>
        /// Parses with NumberStyles.Any and the current culture, then truncates to int; text that
        /// does not parse, including null, gives 0. Example: "1,100" gives 1100 where the comma is
        /// the group separator, and "12.9" gives 12.
        /// </summary>
        public int GetDecimalFromString(string price)
        {
            decimal priceResult = 0;

            if (Decimal.TryParse(price, NumberStyles.Any, null, out priceResult))
            {
                return (int)priceResult;
            }
            return 0;
        }

        /// <summary>
        /// Applies a fresh list reply: it picks the default payment option, copies the balances
        /// into MyUsableCash, and works out the tax and final prices. Music starts on the period
        /// package; videos always use individual payment, which prices them at once.
        /// </summary>
        private void SetDataContext()
        {
            int periodCount = 0;
            int ownpackCount = 0;
            int nondrmOverCount = 0;
            int nondrmPermanentBuyCount = 0;
            int nondrmPossibleCount = 0;

            if (!IsMultiMedia)
            {
                // Selecting this first prices the period package at 0 and builds the music device
                // list before the counts below are taken.
                this.IsUnlimitedPayment = true; // 음원은 정액부터 선택.

                #region 음원에서 기간제,소유권,건별,기불건 구함

                if (MyDownload_Music_SongList != null)
                {
                    foreach (KTSongDownloadInfo songInfo in MyDownload_Music_SongList.KTSongDownloadInfos)
                    {
                        if (songInfo.PeriodPossible.Equals("true"))
                        {
                            periodCount++;
                        }

                        if (songInfo.OwnPackagePossible.Equals("true"))
                        {
                            ownpackCount++;
                        }

                        // Songs marked "over" for the own pack are counted into NondrmOverCount,
                        // which SetPurchasedContentsCount uses to set HasOveredContents. The flags
                        // are compared case-sensitively here.
                        if (songInfo.OwnPackagePossible.Equals("over"))
                        {
                            nondrmOverCount++;
                        }

                        if (songInfo.NonDrmPermanentBuy.Equals("true"))
                        {
                            nondrmPermanentBuyCount++;
                        }

                        if (songInfo.NonDrmPossible.Equals("true"))
                        {
                            nondrmPossibleCount++;
                        }
                    }

                    NondrmOverCount = nondrmOverCount;
                }
                        
                #endregion

                if (MyDownload_Music_SongList != null)
                {
                    // Tax is a tenth of the total in integer arithmetic, truncated. Example:
                    // DrmTotalPrice "1,100" gives tax 110 and a final price of 1210; a total of 95
                    // gives tax 9 and a final price of 104.
                    DrmTexPrice = GetDecimalFromString(MyDownload_Music_SongList.DrmTotalPrice) * 10 / 100;
                    NonDrmTexPrice = GetDecimalFromString(MyDownload_Music_SongList.NonDrmTotalPrice) * 10 / 100;
                    DrmFinalPrice = GetDecimalFromString(MyDownload_Music_SongList.DrmTotalPrice) + DrmTexPrice;
                    NonDrmFinalPrice = GetDecimalFromString(MyDownload_Music_SongList.NonDrmTotalPrice) + NonDrmTexPrice;

                    // The balances come from the list reply; they cap the point and cash inputs in
                    // SelectDrmPayment and SelectNonDrmPayment.
                    if (MyUsableCash == null)
                    {
                        MyUsableCash = new KTBillingInfo();
                    }
                    MyUsableCash.Cash = MyDownload_Music_SongList.Cash;
                    MyUsableCash.Point = MyDownload_Music_SongList.Point;
                }
            }
            else
            {
                // Videos have one price, held in the DRM fields; the non-DRM fields are not set
                // for them.
                DrmTexPrice = GetDecimalFromString(MyDownload_MusicVideoList.TotalPrice) * 10 / 100;
                DrmFinalPrice = GetDecimalFromString(MyDownload_MusicVideoList.TotalPrice) + DrmTexPrice;

                if (MyUsableCash == null)
                {
                    MyUsableCash = new KTBillingInfo();
                }
                MyUsableCash.Cash = MyDownload_MusicVideoList.Cash;
                MyUsableCash.Point = MyDownload_MusicVideoList.Point;
                // Must follow the balance copy, because selecting individual payment runs
                // SelectNonDrmPayment, which reads MyUsableCash.Point and Cash.
                this.IsIndividualPayment = true; //뮤직비디오는 항상 건별..
            }
        }

        /// <summary>
        /// Period package: there is nothing to pay, so all three amounts go to 0 and both DRM
        /// choices are cleared; their setters do nothing else when given false.
        /// </summary>
        private void SelectUnlimitedPayment()
        {
            _choicedPackage = (int)PackageType.Period;
            ContentsPrice = 0;
            TaxPrice = 0;
            TotalPrice = 0;
            PayType = PaymentType.Unlimited;

            IsDrmPayment = false;
            IsNonDrmPayment = false;                     
        }

        /// <summary>
        /// Own pack: same as the period package except for the package and payment type.
        /// </summary>
        private void SelectOwnpackPayment()
        {
            _choicedPackage = (int)PackageType.OwnPack;            
            ContentsPrice = 0;
            TaxPrice = 0;
            TotalPrice = 0;
            PayType = PaymentType.OwnPack;

            IsDrmPayment = false;
            IsNonDrmPayment = false;
        }
        
        /// <summary>
        /// Non-DRM is the default for individual payment. Setting it runs SelectNonDrmPayment and
        /// the device rebuild even if the flag was already true, because that setter has no
        /// equality check.
        /// </summary>
        private void SelectIndividualPayment()
        {
            _choicedPackage = (int)PackageType.Private;

            IsNonDrmPayment = true;            
        }

        /// <summary>
        /// Prices the DRM option and caps the point and cash inputs at the smaller of each balance
        /// and the total. When one balance alone exceeds the total, the whole total goes on it.
        /// Example: total 1210, point 2000, cash 5000: both exceed and cash is larger, so InputCash
        /// is "1210" and InputPoint "0". A balance exactly equal to the total, or neither exceeding
        /// it, leaves the inputs as they were.
        /// </summary>
        private void SelectDrmPayment()
        {
            _choicedPermanent = (int)PermanentType.BuyPermanent;

            if (!IsMultiMedia)
            {
                ContentsPrice = GetDecimalFromString(MyDownload_Music_SongList.DrmTotalPrice);
                TaxPrice = DrmTexPrice;
                TotalPrice = DrmFinalPrice;
            }
            else
            {
                ContentsPrice = GetDecimalFromString(MyDownload_MusicVideoList.TotalPrice);
                TaxPrice = DrmTexPrice;
                TotalPrice = DrmFinalPrice;
            }

            if (GetDecimalFromString(MyUsableCash.Point) > TotalPrice)
            {
                MaximumPoint = TotalPrice.ToString();
            }
            else
            {
                MaximumPoint = MyUsableCash.Point;
            }

            if (GetDecimalFromString(MyUsableCash.Cash) > TotalPrice)
            {
                MaximumCash = TotalPrice.ToString();
            }
            else
            {
                MaximumCash = MyUsableCash.Cash;
            }

            // When both balances exceed the total, the larger one pays; on a tie, points are used.
            if (GetDecimalFromString(MyUsableCash.Point) > TotalPrice && GetDecimalFromString(MyUsableCash.Cash) > TotalPrice)
            {
                if (GetDecimalFromString(MyUsableCash.Point) >= GetDecimalFromString(MyUsableCash.Cash))
                {
                    InputPoint = TotalPrice.ToString();
                    InputCash = "0";
                }
                else
                {
                    InputCash = TotalPrice.ToString();
                    InputPoint = "0";
                }
            }
            else if (GetDecimalFromString(MyUsableCash.Point) > TotalPrice)
            {
                InputPoint = TotalPrice.ToString();
                InputCash = "0";
            }
            else if (GetDecimalFromString(MyUsableCash.Cash) > TotalPrice)
            {
                InputCash = TotalPrice.ToString();
                InputPoint = "0";
            }            

            PayType = PaymentType.DRM;
        }

        /// <summary>
        /// Same flow as SelectDrmPayment, for the non-DRM price. Videos have no separate non-DRM
        /// price, so the DRM amounts are used and only the payment type differs.
        /// </summary>
        private void SelectNonDrmPayment()
        {
            _choicedPermanent = (int)PermanentType.BuyTemporary;
            if (!IsMultiMedia)
            {
                ContentsPrice = GetDecimalFromString(MyDownload_Music_SongList.NonDrmTotalPrice);
                TaxPrice = NonDrmTexPrice;
                TotalPrice = NonDrmFinalPrice;
            }
            else
            {
                ContentsPrice = GetDecimalFromString(MyDownload_MusicVideoList.TotalPrice);
                TaxPrice = DrmTexPrice;
                TotalPrice = DrmFinalPrice;
            }

            if (GetDecimalFromString(MyUsableCash.Point) > this.TotalPrice)
            {
                MaximumPoint = this.TotalPrice.ToString();
            }
            else
            {
                MaximumPoint = MyUsableCash.Point;
            }

            if (GetDecimalFromString(MyUsableCash.Cash) > this.TotalPrice)
            {
                MaximumCash = this.TotalPrice.ToString();
            }
            else
            {
                MaximumCash = MyUsableCash.Cash;
            }

            if (GetDecimalFromString(MyUsableCash.Point) > this.TotalPrice && GetDecimalFromString(MyUsableCash.Cash) > this.TotalPrice)
            {
                if (GetDecimalFromString(MyUsableCash.Point) >= GetDecimalFromString(MyUsableCash.Cash))
                {
                    InputPoint = this.TotalPrice.ToString();
                    InputCash = "0";
                }
                else
                {
                    InputCash = this.TotalPrice.ToString();
                    InputPoint = "0";
                }
            }
            else if (GetDecimalFromString(MyUsableCash.Point) > this.TotalPrice)
            {
                InputPoint = this.TotalPrice.ToString();
                InputCash = "0";
            }
            else if (GetDecimalFromString(MyUsableCash.Cash) > this.TotalPrice)
            {
                InputCash = this.TotalPrice.ToString();
                InputPoint = "0";
            }            

            PayType = PaymentType.NonDRM;
        }

        /// <summary>
        /// The packages are always allowed. Individual payment needs point plus cash equal to
        /// TotalPrice, with both amounts multiples of 10. Example: total 1210 with point 1000 and
        /// cash 210 passes; point 1005 and cash 205 sum correctly but fail the multiple-of-10
        /// check.
        /// </summary>
        private bool OnDownloadContentsCanExecute(object param)
        {
            bool isMatchedCash = TotalPrice == (int.Parse(InputPoint) + int.Parse(InputCash));
            bool isCorrectPoint = int.Parse(InputPoint) % 10 == 0;
            bool isCorrentCash = int.Parse(InputCash) % 10 == 0;
            

            if (IsUnlimitedPayment || IsOwnpackPayment)
            {
                return true;
            }

            if (isMatchedCash)
            {
                if (isCorrectPoint)
                {
                    return isCorrentCash;
                }
            }
            return false;
        }

        private CookieHelper _ST_CookieHelper;

        /// <summary>
        /// Created on first use and kept, so the holdback request and its completion event go
        /// through the same helper.
        /// </summary>
        private CookieHelper ST_ServiceCookieHelper
        {
            get
            {
                if (_ST_CookieHelper == null)
                {
                    _ST_CookieHelper = new CookieHelper();
                }

                return _ST_CookieHelper;
            }
        }

        /// <summary>
        /// Joins the UIDs of the current list with "_", skipping null entries, and asks the
        /// holdback mapping service about them; the reply continues in
        /// HoldbackInfoRequestCompleted. The song list is used whenever it is set, and the video
        /// list only when it is not and IsMultiMedia is true. With no UIDs, no request is sent and
        /// nothing further happens.
        /// </summary>
        private void CheckHoldbackInfo()
        {
            bool isFirstItem = true;
            string songidlist = String.Empty;
            string videoUidList = String.Empty; 
            

            if (MyDownload_Music_SongList != null)
            {                               
                foreach (KTSongDownloadInfo kTSongDownloadInfo in MyDownload_Music_SongList.KTSongDownloadInfos.ToList())
                {
                    if (kTSongDownloadInfo != null)
                    {
                        // The first UID is written bare and later ones get a leading "_", so a, b
                        // and c give "a_b_c".
                        if (isFirstItem)
                        {
                            songidlist += kTSongDownloadInfo.SongUid;

                        }
                        else
                        {
                            songidlist += "_" + kTSongDownloadInfo.SongUid;
                        }

                        if (isFirstItem)
                        {
                            isFirstItem = false;
                        }                       
                    }
                }

                if (songidlist.Length >0)
                {
                    // contentType=song marks the list as songs for the service; the video branch
                    // sends mv.
                    var holdbackInfoUrl = String.Format("{0}/mapping.action?key=HoldbackInfo&uidList={1}&contentType=song",
                    CommonResource.KTDomainName,
                    songidlist
                    );

                    ST_ServiceCookieHelper.HttpWebRequestAsync(holdbackInfoUrl);
                    ST_ServiceCookieHelper.HttpRequestCompleted += HoldbackInfoRequestCompleted;
                }
                                
            }
            else if(IsMultiMedia)
            {
                foreach (KTMusicVideoDownloadInfo kTMusicVideoDownloadInfo in MyDownload_MusicVideoList.KTMusicVideoDownloadInfos.ToList())
                {
                    if (kTMusicVideoDownloadInfo != null)
                    {
                        if (isFirstItem)
                        {
                            videoUidList += kTMusicVideoDownloadInfo.MusicVideoUid;
                        }
                        else
                        {
                            videoUidList +="_" + kTMusicVideoDownloadInfo.MusicVideoUid;
                        }

                        if (isFirstItem)
                        {
                            isFirstItem = false;
                        }                      
                    }
                }

                if (videoUidList.Length > 0)
                {
                    var holdbackInfoUrl = String.Format("{0}/mapping.action?key=HoldbackInfo&uidList={1}&contentType=mv",
                    CommonResource.KTDomainName,
                    videoUidList
                    );

                    ST_ServiceCookieHelper.HttpWebRequestAsync(holdbackInfoUrl);
                    ST_ServiceCookieHelper.HttpRequestCompleted += HoldbackInfoRequestCompleted;
                }
            }
        }


        /// <summary>
        /// Parses the holdback XML, removes held-back items from the current list, then starts
        /// DownloadContents on the UI dispatcher, because that work updates bound properties and
        /// shows message boxes. Without a HoldbackInfoList element, or with no entries in it,
        /// DownloadContents runs on the full list.
        /// </summary>
        private void HoldbackInfoRequestCompleted(object sender, HttpRequestDataEventArgs args)
        {
            try
            {
                // Detaches first, so the handler runs once per request and handlers do not pile up
                // when the helper is reused.
                ST_ServiceCookieHelper.HttpRequestCompleted -= HoldbackInfoRequestCompleted;

                XDocument XdocResult = XDocument.Parse(args.Data);

               

                List<XElement> holdbackElements = new List<XElement>();

                XElement resultParent = XdocResult.Root.Element("HoldbackInfoList");
                if (XdocResult.Root.Element("HoldbackInfoList")!=null)
                {
                    foreach (var item in resultParent.Elements("HoldbackInfo"))
                    {
                        holdbackElements.Add(item);
                    }
                    if (holdbackElements.Count > 0)
                    {
                        if(!IsMultiMedia) 
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(()=>
                            {
                                foreach (var kTSongDownloadInfo in MyDownload_Music_SongList.KTSongDownloadInfos)
                                {
                                    foreach (var item in holdbackElements)
                                    {
                                        // Each HoldbackInfo entry names a song by its SongUid
                                        // child element; matching list entries are gathered into
                                        // _heldBackSongInfos.
                                        var heldBackSongUid = item.Element("SongUid").Value;

                                        if (kTSongDownloadInfo.SongUid == heldBackSongUid)
                                        {
                                            _heldBackSongInfos.Add(kTSongDownloadInfo);
                                        }
                                    }
                                }

                                // A copy of the list is filtered and then written back into the
                                // existing list object's KTSongDownloadInfos.
                                var remainingSongInfos = MyDownload_Music_SongList.KTSongDownloadInfos.ToList();
                                if (_heldBackSongInfos != null && _heldBackSongInfos.Count > 0)
                                {
                                    foreach (var item in _heldBackSongInfos)
                                    {
                                        for (int i = 0; i < remainingSongInfos.Count; i++)
                                        {
                                            if (remainingSongInfos[i].SongUid == item.SongUid)
                                            {
                                                remainingSongInfos.Remove(remainingSongInfos[i]);
                                            }
                                        }
                                    }
                                    MyDownload_Music_SongList.KTSongDownloadInfos = remainingSongInfos;
                                }
                                // Continues with the filtered list, then shows the fixed held-back
                                // notice.
                                DownloadContents();
                                KiesMessageBox.Show("권리사의 요청에 의해 일정기간 동안 음악감상 서비스가 제한된 일부 곡은 재생목록에서 제외됩니다.", "안내");
                            }));
                                
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                foreach (var kTMusicVideoDownloadInfo in MyDownload_MusicVideoList.KTMusicVideoDownloadInfos)
                                {
                                    foreach (var item in holdbackElements)
                                    {
                                        // Videos are matched by the MvUid child element.
                                        var heldBackVideoUid = item.Element("MvUid").Value;

                                        if (kTMusicVideoDownloadInfo.MusicVideoUid == heldBackVideoUid)
                                        {
                                            if(kTMusicVideoDownloadInfo != null)
                                            _heldBackVideoInfos.Add(kTMusicVideoDownloadInfo);
                                        }
                                    }
                                }

                                var remainingVideoInfos = MyDownload_MusicVideoList.KTMusicVideoDownloadInfos.ToList();
                                if (_heldBackVideoInfos != null && _heldBackVideoInfos.Count > 0)
                                {
                                    foreach (var item in _heldBackVideoInfos)
                                    {
                                        for (int i = 0; i < remainingVideoInfos.Count; i++)
                                        {
                                            if (remainingVideoInfos[i].MusicVideoUid == item.MusicVideoUid)
                                            {
                                                remainingVideoInfos.Remove(remainingVideoInfos[i]);
                                            }
                                        }
                                    }
                                    MyDownload_MusicVideoList.KTMusicVideoDownloadInfos = remainingVideoInfos;
                                }
                                DownloadContents();
                                KiesMessageBox.Show("권리사의 요청에 의해 일정기간 동안 음악감상 서비스가 제한된 일부 곡은 재생목록에서 제외됩니다.", "안내");
                            }));
                        }
                        
                    }                       
                    else
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DownloadContents();
                        }));                          
                    }
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DownloadContents();
                    }));
                }
               
            }
            catch (Exception ex)
            {
                // Any parse or matching failure is logged and reported on the UI thread.
                // DownloadContents is not started, so CanDownload is left unchanged.
                KiesLogger.Log(ex.Message);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    KiesMessageBox.Show("컨텐츠 다운로드 중 오류가 발생했습니다.\n다시 시도해주세요.", "다운로드 오류", MessageBoxButton.OK);
                }));
            }

        }

        

        /// <summary>
        /// Only starts the holdback check; the download continues asynchronously from its
        /// completion handler.
        /// </summary>
        private void OnDownloadContents(object param)
        {
            CheckHoldbackInfo();

        }

        /// <summary>
        /// Collects the items the chosen package allows into a new ContentsContainer, counting
        /// rejected items by reason, then reduces TotalContentCount by those counts. The remaining
        /// items are either paid for first (individual music and all videos) or sent straight to
        /// the download-info request (period and own pack).
        /// </summary>
        private void DownloadContents()
        {
            // CanDownload false disables the button while the request runs; every early return
            // sets it back to true.
            CanDownload = false;

            int possibleCount = 0;
            int unavailableCount = 0;
            int nondrmOverCount = 0;
            int adultScrennCount = 0;
            int unsupportedRatioCount = 0;

            contentsContainer = new ContentsContainer();

            // Nothing to download: reports CP_RES0154 and sets PopupResult to true.
            if (TotalContentCount == 0)
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0154, CommonResource.StringResource.MS_RES0262);
                PopupResult = true;
                CanDownload = true;
                return;
            }

            if (!IsMultiMedia)
            {
                if (_choicedPackage == (int)PackageType.Private)
                {
                    if (_choicedPermanent == (int)PermanentType.BuyTemporary)
                    {
                        // The split must match the non-DRM final price exactly; anything else is
                        // refused with CP_RES0155.
                        if (int.Parse(this.InputCash) + int.Parse(this.InputPoint) != NonDrmFinalPrice)
                        {
                            KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0155, CommonResource.StringResource.MS_RES0262);
                            CanDownload = true;
                            return;
                        }
                        else
                        {
                            if (int.Parse(this.InputCash) + int.Parse(this.InputPoint) > NonDrmFinalPrice)
                            {
                                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0155, CommonResource.StringResource.MS_RES0262);
                                CanDownload = true;
                                return;
                            }
                            else
                            {
                                foreach (KTSongDownloadInfo kTsongDownloadInfo in MyDownload_Music_SongList.KTSongDownloadInfos)
                                {
                                    // Only songs with NonDrmPossible "true" are taken, subject to
                                    // the adult check. "false" counts as unavailable, and other
                                    // values count as neither.
                                    if (kTsongDownloadInfo.NonDrmPossible.Equals("true"))
                                    {
                                        if (kTsongDownloadInfo.Under19Yn.Equals("true"))
                                        {
                                            // Adult-only songs are kept only when the user's
                                            // IsAdult is "true"; others count toward
                                            // adultScrennCount.
                                            if (SignInUserInfoData.IsAdult.Equals("true"))
                                            {
                                                contentsContainer.AddContent(kTsongDownloadInfo.SongUid);
                                                possibleCount++;
                                            }
                                            else
                                            {
                                                adultScrennCount++;
                                            }
                                        }
                                        else
                                        {
                                            contentsContainer.AddContent(kTsongDownloadInfo.SongUid);
                                            possibleCount++;
                                        }
                                    }
                                    else if (kTsongDownloadInfo.NonDrmPossible.Equals("false"))
                                    {
                                        unavailableCount++;
                                    }
                                }
                            }
                        }
                    }
                    else if (_choicedPermanent == (int)PermanentType.BuyPermanent)
                    {
                        if (int.Parse(this.InputCash) + int.Parse(this.InputPoint) != DrmFinalPrice)
                        {
                            KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0155, CommonResource.StringResource.MS_RES0262);
                            CanDownload = true;
                            return;
                        }
                        else
                        {
                            if (int.Parse(this.InputCash) + int.Parse(this.InputPoint) > DrmFinalPrice)
                            {
                                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0155, CommonResource.StringResource.MS_RES0262);
                                CanDownload = true;
                                return;
                            }
                            else
                            {
                                // DRM purchase takes every song, with no availability flag
                                // checked, subject only to the adult check.
                                foreach (KTSongDownloadInfo kTsongDownloadInfo in MyDownload_Music_SongList.KTSongDownloadInfos)
                                {
                                    if (kTsongDownloadInfo.Under19Yn.Equals("true"))
                                    {
                                        if (SignInUserInfoData.IsAdult.Equals("true"))
                                        {
                                            contentsContainer.AddContent(kTsongDownloadInfo.SongUid);
                                            possibleCount++;
                                        }
                                        else
                                        {
                                            adultScrennCount++;
                                        }
                                    }
                                    else
                                    {
                                        contentsContainer.AddContent(kTsongDownloadInfo.SongUid);
                                        possibleCount++;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (_choicedPackage == (int)PackageType.Period)
                {
                    // Period package: PeriodPossible decides. Songs outside it count as
                    // unavailable only when NonDrmPossible is "false".
                    foreach (KTSongDownloadInfo kTsongDownloadInfo in MyDownload_Music_SongList.KTSongDownloadInfos)
                    {
                        if (kTsongDownloadInfo.PeriodPossible.Equals("true"))
                        {
                            if (kTsongDownloadInfo.Under19Yn.Equals("true"))
                            {
                                if (SignInUserInfoData.IsAdult.Equals("true"))
                                {
                                    contentsContainer.AddContent(kTsongDownloadInfo.SongUid);
                                    possibleCount++;
                                }
                                else
                                {
                                    adultScrennCount++;
                                }
                            }
                            else
                            {
                                contentsContainer.AddContent(kTsongDownloadInfo.SongUid);
                                possibleCount++;
                            }
                        }   
                        else if (kTsongDownloadInfo.NonDrmPossible.Equals("false"))
                        {
                            unavailableCount++;
                        }
                    }
                }
                else if (_choicedPackage == (int)PackageType.OwnPack)
                {
                    // Own pack: OwnPackagePossible decides, together with the adult check, and
                    // rejected songs are split by their NonDrmPossible value.
                    foreach (KTSongDownloadInfo kTsongDownloadInfo in MyDownload_Music_SongList.KTSongDownloadInfos)
                    {
                        if (kTsongDownloadInfo.OwnPackagePossible.Equals("true"))
                        {
                            if (kTsongDownloadInfo.Under19Yn.Equals("true"))
                            {
                                if (SignInUserInfoData.IsAdult.Equals("true"))
                                {
                                    contentsContainer.AddContent(kTsongDownloadInfo.SongUid);
                                    possibleCount++;
                                }
                                else
                                {
                                    adultScrennCount++;
                                }
                            }
                            else
                            {
                                contentsContainer.AddContent(kTsongDownloadInfo.SongUid);
                                possibleCount++;
                            }
                        }
                        else if (kTsongDownloadInfo.NonDrmPossible.Equals("false"))
                        {
                            unavailableCount++;
                        }
                        else if (kTsongDownloadInfo.NonDrmPossible.Equals("over"))
                        {
                            nondrmOverCount++;
                        }
                    }
                }
            }
            else // MultiMedia 처리.
            {
                // Videos need DownloadPossible "true" and must pass the adult check. In
                // wide-screen mode they also need a SupportedFileRate containing "16", so "16:9"
                // passes and "4:3" counts as unsupported. Normal mode takes every format.
                foreach (KTMusicVideoDownloadInfo kTmvInfo in MyDownload_MusicVideoList.KTMusicVideoDownloadInfos)
                {
                    if (kTmvInfo.DownloadPossible.Equals("true"))
                    {
                        if (kTmvInfo.Under19Yn.Equals("true"))
                        {
                            if (SignInUserInfoData.IsAdult.Equals("true"))
                            {
                                if (IsWideScreen) // 16:9 일떄
                                {
                                    if (kTmvInfo.SupportedFileRate.Contains("16"))
                                    {
                                        contentsContainer.AddContent(kTmvInfo.MusicVideoUid);
                                        possibleCount++;
                                    }
                                    else
                                    {
                                        unsupportedRatioCount++; // 16:9 인데 지원되지 않는 컨텐츠
                                    }
                                }
                                else
                                {
                                    contentsContainer.AddContent(kTmvInfo.MusicVideoUid);
                                    possibleCount++;
                                }
                            }
                            else
                            {
                                adultScrennCount++;
                            }
                        }
                        else 
                        {
                            if (IsWideScreen) // 16:9 일떄
                            {
                                if (kTmvInfo.SupportedFileRate.Contains("16"))
                                {
                                    contentsContainer.AddContent(kTmvInfo.MusicVideoUid);
                                    possibleCount++;
                                }
                                else
                                {
                                    unsupportedRatioCount++; // 16:9 인데 지원되지 않는 컨텐츠
                                }
                            }
                            else
                            {
                                contentsContainer.AddContent(kTmvInfo.MusicVideoUid);
                                possibleCount++;
                            }
                        }
                    }
                    else if (kTmvInfo.DownloadPossible.Equals("false"))
                    {
                        unavailableCount++;
                    }
                }            
            }

            // If every item has the wrong ratio, the method returns quietly with no message;
            // otherwise the unsupported items come off the count. Example: 5 items with 2
            // unsupported leave TotalContentCount at 3.
            if (unsupportedRatioCount > 0)
            {
                if (TotalContentCount == unsupportedRatioCount)
                {
                    this.CanDownload = true;
                    return;
                }

                this.TotalContentCount -= unsupportedRatioCount;
            }

            // The adult notice is shown before checking whether anything is left, so the user sees
            // it even when every item was adult-only.
            if (adultScrennCount > 0)
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0157, CommonResource.StringResource.MS_RES0262);

                if (TotalContentCount == adultScrennCount)
                {
                    this.CanDownload = true;
                    return;
                }

                TotalContentCount -= adultScrennCount;
            }

            // The subtractions run in order against the already reduced count. Example: 5 items, 1
            // adult-only and 4 unavailable. The count becomes 4 after the adult step, which equals
            // the unavailable count, so CP_RES0137 ends the run.
            if (unavailableCount > 0)
            {
                if (TotalContentCount == unavailableCount)
                {
                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0137, CommonResource.StringResource.MS_RES0262);
                    this.CanDownload = true;
                    return;
                }
                TotalContentCount -= unavailableCount;
            }                      

            if (possibleCount > 0)
            {
                // For music, the container gets its type, DRM fields and billing split. Individual
                // payment then pays first, while the packages go straight to the download-info
                // request; the payment reply reaches BuyContents.
                if (!IsMultiMedia)
                {
                    if (_choicedPackage == (int)PackageType.Period ||
                        _choicedPackage == (int)PackageType.Private ||
                        _choicedPackage == (int)PackageType.OwnPack)
                    {
                        SetMusicDownloadInfo(ref contentsContainer);
                    }

                    if (_choicedPackage == (int)PackageType.Private)
                    {
                        base.RequestData(new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.Payment_BuySongs, contentsContainer));
                    }
                    else if (_choicedPackage == (int)PackageType.Period || _choicedPackage == (int)PackageType.OwnPack)
                    {
                        DownloadContents(contentsContainer);
                    }
                }
                else
                {
                    // Videos always go through payment.
                    SetMusicVideoDownloadInfo(ref contentsContainer);
                    base.RequestData(new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.Payment_BuyVideos, contentsContainer));
                }
            }
            else
            {
                // Nothing passed the filters, so CP_RES0159 is shown and the button is enabled
                // again.
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0159, CommonResource.StringResource.MS_RES0262);
                CanDownload = true;
            }
        }

        /// <summary>
        /// Removes one item by deleting its UID from DownloadItem, then requests both the list and
        /// billing info again. It refuses when one or no item is left, showing CP_RES0154 and
        /// setting PopupResult to false. Setting the list to null does not change
        /// TotalContentCount, because that setter recounts only non-null lists.
        /// </summary>
        private void OnRemoveContents(object param)
        {
            if (TotalContentCount <= 1 )
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0154, CommonResource.StringResource.MS_RES0262);
                PopupResult = false;
                return;
            }
            
            if (!IsMultiMedia)
            {
                MyDownload_Music_SongList = null;

                KTSongDownloadInfo selSongDownloadInfo = param as KTSongDownloadInfo;
                if (TotalContentCount <= 1)
                {
                    KTSongListDownloadInfo emptySongList = new KTSongListDownloadInfo();
                    emptySongList.KTSongDownloadInfos = new List<KTSongDownloadInfo>();
                    MyDownload_Music_SongList = emptySongList;
                    ContentsPrice = 0;
                    TaxPrice = 0;
                    TotalPrice = 0;                    
                }
                else
                {
                    if (selSongDownloadInfo != null)
                    {
                        // NormalizeString edits DownloadItem.ContentIDList in place, so the next
                        // request sends the shortened list.
                        NormalizeString(selSongDownloadInfo.SongUid);
                        IsSongListLoading = true;
                        base.RequestData(
                            new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadSongContentList_Normal, DownloadItem),
                            ReflectionUtility.GetPropertyName(() => this.IsSongListLoading)
                            );
                    }                          
                }
            }
            else // Video 다운로드 처리.
            {                 
                MyDownload_MusicVideoList = null;
                KTMusicVideoDownloadInfo selMultiMediaDownloadInfo = param as KTMusicVideoDownloadInfo;                
                if (TotalContentCount <= 1)
                {
                    KTMusicVideoListDownloadInfo emptyVideoList = new KTMusicVideoListDownloadInfo();
                    emptyVideoList.KTMusicVideoDownloadInfos = new List<KTMusicVideoDownloadInfo>();
                    MyDownload_MusicVideoList = emptyVideoList;
                    ContentsPrice = 0;
                    TaxPrice = 0;
                    TotalPrice = 0;
                }
                else
                {
                    if (selMultiMediaDownloadInfo != null)
                    {
                        NormalizeString(selMultiMediaDownloadInfo.MusicVideoUid);
                        IsVideoListLoading = true;
                        base.RequestData(
                        new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadMusicVideoContentList_Normal, DownloadItem),
                        ReflectionUtility.GetPropertyName(() => this.IsVideoListLoading)
                        );
                    }                    
                }
            }
            // Billing info is fetched again alongside the list.
            base.RequestData(
                new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.MemberBillingInfo, null)
                );

            // Both loaded flags are cleared, so the gate in OnModelLoaded waits for fresh replies
            // before SetRegPackageInfo runs again.
            _isContentsLoaded = false;
            _isBillingInfoLoaded = false;            
        }

        /// <summary>
        /// This removes a whole UID between separators and then tidies them. Example:
        /// "11_22_33" minus "22" becomes "_11_33_", then "11_33". A UID that only contains the
        /// removed one, such as "220", stays.
        /// </summary>
        private void NormalizeString(string removeItem)
        {
            // Wrapping the list in separators lets the first and last UIDs match the same "_uid_"
            // pattern as the middle ones.
            string normalizeStr = ("_" + DownloadItem.ContentIDList + "_").Replace("_" + removeItem + "_", "_");
            // Collapses an empty segment, so "_11__33_" becomes "_11_33_" before the ends are
            // trimmed.
            normalizeStr = normalizeStr.Replace("__", "_");

            if (normalizeStr.EndsWith("_"))
            {
                normalizeStr = normalizeStr.Remove(normalizeStr.Length - 1);
            }

            if (normalizeStr.StartsWith("_"))
            {
                normalizeStr = normalizeStr.Remove(0, 1);
            }

            DownloadItem.ContentIDList = normalizeStr;
        }

        /// <summary>
        /// Fills the container's music fields from the chosen package and DRM option, plus the
        /// billing split. The only caller passes the contentsContainer field by ref, so writing
        /// Cash and Point through the field updates the same object.
        /// </summary>
        private void SetMusicDownloadInfo(ref ContentsContainer contentContainer)
        {
            contentContainer.ContentType = (int)EContentsType.MUSIC;            

            if (_choicedPackage == (int)PackageType.Period)
            {
                // The period package is sent with DRM and DRM mode 2 for the downloader.
                contentContainer.DrmFileType = "11";
                contentContainer.IsDrm = "Y";
                _drmType = 2;
            }
            else if (_choicedPackage == (int)PackageType.OwnPack)
            {
                // The own pack is sent as non-DRM with IsNonDrmPack set; _drmType is left as it
                // was.
                contentContainer.DrmFileType = "1";
                contentContainer.IsDrm = "N";
                contentContainer.IsNonDrmPack = 1;
            }
            else
            {
                contentContainer.DrmFileType = "1";
                if (IsNonDrmPayment)
                {
                    contentContainer.IsDrm = "N";
                    _drmType = 0;
                }
                else if (IsDrmPayment)
                {
                    contentContainer.IsDrm = "Y";
                    _drmType = 1;
                }
            }

            // BillingWay records how the split is paid, as returned by GetPayType.
            contentContainer.BillingWay = GetPayType(InputPoint, InputCash);
            contentsContainer.Cash = InputCash;
            contentsContainer.Point = InputPoint;
        }

        /// <summary>
        /// Video container: sets the type, DRM mode 1, and the resolution matching IsWideScreen
        /// ("16x9" or "4x3"), plus the billing split.
        /// </summary>
        private void SetMusicVideoDownloadInfo(ref ContentsContainer contentContainer)
        {
            contentContainer.ContentType = (int)EContentsType.MUSICVIDEO;
            _drmType = 1;

            if (!IsWideScreen)
            {
                contentContainer.ContentResolution = "4x3";
            }
            else
            {
                contentContainer.ContentResolution = "16x9";
            }
            contentContainer.BillingWay = GetPayType(InputPoint, InputCash);

            contentsContainer.Cash = InputCash;
            contentsContainer.Point = InputPoint;
        }
        
        /// <summary>
        /// Sets _inputInitCash to the typed cash, capped at the cash balance from the current list
        /// with commas removed; text that does not parse gives "0". Example: with balance "1,500",
        /// typed "2000" gives "1500" and typed "300" stays "300". Every path returns true.
        /// </summary>
        private bool ValidateCash(string inputCash)
        {
            int inputCashVal = 0;

            try
            {
                inputCashVal = Int32.Parse(inputCash);
            }
            catch 
            {
                _inputInitCash = "0";
                return true;
            }

            string totalCash = this.IsMultiMedia ? this.MyDownload_MusicVideoList.Cash : this.MyDownload_Music_SongList.Cash;
            totalCash = totalCash.Replace(",", "");

            if (inputCashVal > int.Parse(totalCash))
            {
                _inputInitCash = totalCash;
            }
            else
            {
                _inputInitCash = inputCash;
            }

            return true;
        }

        /// <summary>
        /// Same rules for points against the point balance: with balance "800", typed "1000" gives
        /// "800", and "abc" gives "0".
        /// </summary>
        private bool ValidatePoint(string inputPoint)
        {
            int inputPointVal = 0;
            try
            {
                inputPointVal = Int32.Parse(inputPoint);
            }
            catch
            {
                _inputInitPoint = "0";
                return true;
            }

            string totalPoint = this.IsMultiMedia ? this.MyDownload_MusicVideoList.Point : this.MyDownload_Music_SongList.Point;
            totalPoint = totalPoint.Replace(",", "");

            if (inputPointVal > int.Parse(totalPoint))
            {
                _inputInitPoint = totalPoint;
            }
            else
            {
                _inputInitPoint = inputPoint;
            }

            return true;
        }

        /// <summary>
        /// Returns the single source that is nonzero, and "mix" otherwise. Examples: ("0", "500")
        /// gives cash, ("300", "0") gives point, and ("300", "500") and ("0", "0") both give mix.
        /// The comparison is on the text, so "00" is not treated as zero.
        /// </summary>
        private string GetPayType(string point, string cash)
        {
            if (point == "0" && cash != "0")
            {
                return "cash";
            }

            if (cash == "0" && point != "0")
            {
                return "point";
            }

            return "mix";
        }

        /// <summary>
        /// On a "Success" payment reply, requests the download info for the same container that was
        /// paid for. Any other reply, or none, shows an error and enables the button again.
        /// </summary>
        private void BuyContents(KTBillingInfo paymentResult)
        {
            if (paymentResult != null)
            {
                if (paymentResult.ResultMessage.Equals("Success"))
                {
                    if (!IsMultiMedia)
                    {
                        DownloadContents(contentsContainer);
                    }
                    else
                    {
                        DownloadMultiMediaContents(contentsContainer);
                    }
                }
                else
                {
                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0162, CommonResource.StringResource.MS_RES0262);
                    CanDownload = true;
                }
            }
            else
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0172, CommonResource.StringResource.MS_RES0262);
                CanDownload = true;
            }
        }

        /// <summary>
        /// Sends the download-info request for songs, whose reply is handled by GetMusicContents;
        /// the parameter hides the field of the same name.
        /// </summary>
        private void DownloadContents(ContentsContainer contentsContainer)
        {
            base.RequestData(new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadMusicInfo, contentsContainer));
        }

        /// <summary>
        /// Video counterpart; its reply goes to GetMusicVideoContents.
        /// </summary>
        private void DownloadMultiMediaContents(ContentsContainer contentContainer)
        {
            base.RequestData(new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.DownloadMusicVideoInfo, contentContainer));
        }

        /// <summary>
        /// Appends one entry per checked device to the four lists, so entry i of each refers to the
        /// same device; it does not clear them first. When external memory is selected, the
        /// external sub ID and external device ID are used; otherwise the internal sub ID is used.
        /// </summary>
        private void GetSelectedDeviceList(ref List<DownloadSelectItems> selectedDevices, ref List<string> deviceName, ref List<string> deviceUID, ref List<string> deviceType)
        {           
            _isTransferDevice = false;

            if (this.DeviceItems.Count > 0)
            {
                foreach (ConnectedListItem DeviceItem in this.DeviceItems)
                {
                    if (DeviceItem.Checked)
                    {
                        DownloadSelectItems downItem = new DownloadSelectItems();
                        downItem.DeviceID = DeviceItem.DeviceID;

                        if (DeviceItem.SelectExternalMem)
                        {
                            downItem.DeviceSubID = DeviceItem.DeviceExternalSubID;
                            downItem.ExternalDeviceID = DeviceItem.ExternalDeviceID;
                        }
                        else
                        {
                            downItem.DeviceSubID = DeviceItem.DeviceInternalSubID;
                        }

                        _isTransferDevice = true;                        
                        selectedDevices.Add(downItem);
                        deviceName.Add(DeviceItem.DeviceName);
                        deviceUID.Add(DeviceItem.DeviceUID);
                        deviceType.Add(DeviceItem.DeviceType);
                    }
                }
            }
        }

        /// <summary>
        /// Sets PopupResult to true and nothing else.
        /// </summary>
        private void OnCancelDownload(object param)
        {
            PopupResult = true;
        }

        /// <summary>
        /// Builds file names and URLs from the download-info reply, then queues the files directly,
        /// or first checks any checked devices against the user's two registered music-device
        /// slots. New devices are registered first if the user agrees. Errors are logged and
        /// reported, and the button is enabled again.
        /// </summary>
        private void GetMusicContents(KTSongListDownloadInfo downloadMusicInfo)
        {
            try
            {
                if (downloadMusicInfo == null)
                {
                    this.CanDownload = true;
                    KiesMessageBox.Show("컨텐츠 다운로드 중 오류가 발생했습니다.\n다시 시도해주세요.", "다운로드", MessageBoxButton.OK);
                    PopupResult = false;
                    return;
                }

                foreach (KTSongDownloadInfo songInfo in downloadMusicInfo.KTSongDownloadInfos)
                {
                    if (songInfo != null)
                    {
                        if (songInfo.ArtistName != string.Empty)
                        {
                            // File names are "Artist-Title", or just the title when there is no
                            // artist, with invalid file-name characters replaced by ToFileName.
                            _fileNameList.Add(ToFileName(songInfo.ArtistName + "-" + songInfo.SongTitle));
                        }
                        else
                        {
                            _fileNameList.Add(ToFileName(songInfo.SongTitle));
                        }
                        _downloadUrlList.Add(songInfo.DownloadUrl);
                    }
                }

                // This local count hides the overWriteCount field, so declined files here start
                // from 0 on every call.
                int overWriteCount = 0;

                GetSelectedDeviceList(ref deviceList, ref deviceName, ref deviceUID, ref deviceType);

                // Device가 선택된 경우에는 DeviceUID를 가져옴.
                if (_isTransferDevice)
                {
                    string musicDevice1 = string.Empty;
                    string musicDevice2 = string.Empty;
                    int registeredDeviceCount = 0;

                    // A slot holding only "DSN_" is empty; otherwise the prefix is cut off.
                    // Example: "DSN_ab12" gives "ab12" and raises registeredDeviceCount by one.
                    if (SignInUserInfoData.DeviceList[FIRST] != "DSN_")
                    {
                        musicDevice1 = SignInUserInfoData.DeviceList[FIRST].Substring(4, SignInUserInfoData.DeviceList[FIRST].Length - 4);
                        registeredDeviceCount++;
                    }

                    if (SignInUserInfoData.DeviceList[LAST] != "DSN_")
                    {
                        musicDevice2 = SignInUserInfoData.DeviceList[LAST].Substring(4, SignInUserInfoData.DeviceList[LAST].Length - 4);
                        registeredDeviceCount++;
                    }

                    // 선택된 디바이스가 현재 단말(가짜단말 사용하면 달라짐!)에 등록되어있는지 확인
                    for (int i = 0; i < deviceUID.Count; i++)
                    {
                        // CompareTo returns 0 when the strings are equal. A device
                        // whose UID matches neither registered slot needs registering.
                        if (deviceUID[i].ToLower().CompareTo(musicDevice1.ToLower()) != 0 && deviceUID[i].ToLower().CompareTo(musicDevice2.ToLower()) != 0)
                        {
                            // While a slot is free the user is offered registration, and each Yes
                            // raises registeredDeviceCount. With one slot used, a second
                            // unregistered device brings the count to 2, so a third gets the
                            // CP_RES0164 prompt instead.
                            if (registeredDeviceCount != 2)
                            {
                                string text = String.Format(KTCommonResource.StringResource.CP_RES0163, deviceName[i]);
                                MessageBoxResult result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);

                                if (result == MessageBoxResult.Yes)
                                {
                                    DeviceRegistryInfo info = new DeviceRegistryInfo();

                                    // The device type picks the service and device codes sent in
                                    // the registration request; types other than MP3, PHONE… and
                                    // CAMERA leave them unset.
                                    if (deviceType[i] == "MP3")
                                    {
                                        info.ServiceTypeValue = "S"; info.DeviceTypeValue = "M";
                                    }
                                    else if (deviceType[i].StartsWith("PHONE"))
                                    {
                                        info.ServiceTypeValue = "S"; info.DeviceTypeValue = "H";
                                    }
                                    else if (deviceType[i] == "CAMERA")
                                    {
                                        info.ServiceTypeValue = "M"; info.DeviceTypeValue = "C";
                                    }

                                    info.DeviceName = deviceName[i];
                                    info.DeviceUID = deviceUID[i];
                                    info.DeviceId = deviceList[i].DeviceID;
                                    info.DeviceSubID = deviceList[i].DeviceSubID;
                                    info.ExternalDeviceID = deviceList[i].ExternalDeviceID;

                                    deviceRegInfoList.Add(info);
                                    registeredDeviceCount++;
                                }
                            }
                            else
                            {
                                MessageBoxResult result = KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0164, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);

                                if (result == MessageBoxResult.Yes)
                                {
                                    // Yes sends the user to the device management view's
                                    // registered-devices tab and sets PopupResult to false.
                                    NavigateView(MusicStoreViewTypes.KTMachineManageView, new SingleStringModel("RegisteredDeviceTab"));
                                    PopupResult = false;                                    
                                }
                            }
                        }
                        else
                        {
                            // Already registered devices become transfer targets directly.
                            tempDeviceList.Add(deviceList[i]);
                        }
                    }

                    if (tempDeviceList.Count < PERMISSIBLE_DEVICE)
                    {
                        // Sends one MachineRegister request for each pending registration and
                        // returns; file queueing resumes in GetMusicContentsToDevice once every
                        // reply has been counted.
                        if (deviceRegInfoList.Count != 0)
                        {
                            foreach (DeviceRegistryInfo deviceToRegister in deviceRegInfoList)
                            {
                                KTMyDevice sendDeviceRegParam = new KTMyDevice();
                                sendDeviceRegParam.SerialNo = HttpUtility.UrlEncode(deviceToRegister.DeviceUID);
                                sendDeviceRegParam.ServiceCode = deviceToRegister.ServiceTypeValue;
                                sendDeviceRegParam.DeviceType = deviceToRegister.DeviceTypeValue;
                                sendDeviceRegParam.DeviceModelName = deviceToRegister.DeviceName;
                                // The sequence number doubles as the dictionary key, and
                                // Dictionary.Add throws on a key that is already present.
                                sendDeviceRegParam.DeviceSeq = _registDeviceNumber.ToString();
                                _registDeviceNumber++;
                                
                                DicRegistDevice.Add(sendDeviceRegParam.DeviceSeq, deviceToRegister);
                                base.RequestData(
                                    new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.MachineRegister, sendDeviceRegParam)
                                    );
                            }
                            return;
                        }
                        else
                        {
                            // Queues each file to "<folder>\<name>.mp3". An existing file prompts
                            // the user unless _isAllYes is set: Yes overwrites and No skips the
                            // file. Example: with 3 files all present and No each time, the third
                            // No makes the count equal 3, so the settings are reset and the run
                            // ends with nothing queued.
                            for (int i = 0; i < _downloadUrlList.Count; i++)
                            {
                                bool overwrite = true;
                                string downloadPath = string.Format("{0}\\{1}.mp3", _audioDownPath, _fileNameList[i]);
                                if (File.Exists(downloadPath) && !_isAllYes)
                                {
                                    MessageBoxResult result;
                                    if (_downloadUrlList.Count > 1)
                                    {
                                        string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                                        result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                                    }
                                    else
                                    {
                                        string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                                        result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                                    }

                                    if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
                                    {
                                        if (result == MessageBoxResult.OK)
                                        {
                                            _isAllYes = true;
                                        }
                                    }
                                    else
                                    {
                                        overWriteCount++;
                                        if (overWriteCount == _downloadUrlList.Count)
                                        {
                                            if (_isTransferDevice)
                                            {
                                                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, CommonResource.StringResource.MS_RES0262);
                                            }

                                            // 다운로드 정보 초기화.
                                            InitializeDownloadSetting();
                                            CanDownload = true;
                                            return;
                                        }

                                        overwrite = false;
                                    }
                                }

                                if (overwrite)
                                {
                                    // Each KTContentsDownloader gets the URL, the target path, the
                                    // transfer devices, whether to transfer, the DRM mode and
                                    // DownloadItem.TargetPath.
                                    MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i],
                                        downloadPath, tempDeviceList, _isTransferDevice, _drmType, true, DownloadItem.TargetPath)); // 컨텐츠 다운로드 시작.
                                }
                            }
                            // Set only when this branch ran; with three or more transfer targets
                            // nothing is queued here.
                            PopupResult = true;
                        }
                    }
                }
                else
                {
                    // No device checked: files go only to the local folder, with the same
                    // overwrite prompts.
                    for (int i = 0; i < _downloadUrlList.Count; i++)
                    {
                        string downloadPath = string.Format("{0}\\{1}.mp3", _audioDownPath, _fileNameList[i]);
                        bool overwrite = true;
                        
                        if (File.Exists(downloadPath) && !_isAllYes)
                        {
                            MessageBoxResult result;
                            if (_downloadUrlList.Count > 1)
                            {
                                string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                                result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                            }
                            else
                            {
                                string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                                result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                            }

                            if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
                            {
                                if (result == MessageBoxResult.OK)
                                {
                                    _isAllYes = true;
                                }
                            }
                            else
                            {
                                overWriteCount++;
                                if (overWriteCount == _downloadUrlList.Count)
                                {
                                    if (_isTransferDevice)
                                    {
                                        KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, CommonResource.StringResource.MS_RES0262);
                                    }

                                    InitializeDownloadSetting();
                                    CanDownload = true;
                                    return;
                                }

                                overwrite = false;
                            }
                        }

                        if (overwrite)
                        {
                            MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i],
                                downloadPath, deviceList, _isTransferDevice, _drmType, true, DownloadItem.TargetPath)); // 컨텐츠 다운로드 시작.
                        }
                        overwrite = true;
                    }                    
                    PopupResult = true;
                }

                // 다운로드 정보 리스트 초기화.
                if (deviceList.Count > 0)
                {
                    // The name, UID and type lists are cleared for the next run, while file names
                    // and URLs are cleared regardless.
                    deviceName.Clear();
                    deviceUID.Clear();
                    deviceType.Clear();
                }

                if (deviceRegInfoList.Count > 0)
                {
                    deviceRegInfoList.Clear();
                }                

                _fileNameList.Clear();
                _downloadUrlList.Clear();

            }
            catch (Exception ex)
            {
                // Any exception is logged and reported, the button is enabled again, and
                // PopupResult is set to false.
                KiesLogger.Log(ex.Message);
                this.CanDownload = true;
                KiesMessageBox.Show("컨텐츠 다운로드 중 오류가 발생했습니다.\n다시 시도해주세요.", "다운로드 오류", MessageBoxButton.OK);
                PopupResult = false;
            }            
        }

        /// <summary>
        /// Video counterpart of GetMusicContents. It uses one registered video-device slot,
        /// VideoSupportedDevice, instead of two, and writes ".avi" files to the video folder.
        /// </summary>
        private void GetMusicVideoContents(KTMusicVideoListDownloadInfo downloadMusicVideoInfo)
        {
            if (downloadMusicVideoInfo == null)
            {
                this.CanDownload = true;
                KiesMessageBox.Show("컨텐츠 다운로드 중 오류가 발생했습니다.\n다시 시도해주세요.", "다운로드 오류", MessageBoxButton.OK);
                PopupResult = false;
                return;
            }

            foreach (KTMusicVideoDownloadInfo multimediaContents in downloadMusicVideoInfo.KTMusicVideoDownloadInfos)
            {
                if (multimediaContents.ArtistName != string.Empty)
                {
                    _fileNameList.Add(ToFileName(multimediaContents.ArtistName + "-" + multimediaContents.MusicVideoTitle));
                }
                else
                {
                    _fileNameList.Add(ToFileName(multimediaContents.MusicVideoTitle));
                }

                _downloadUrlList.Add(multimediaContents.DownloadUrl);
            }            

            bool hasTransferTarget = false;
            bool isSupportDRMDevice = false;
            GetSelectedDeviceList(ref this.deviceList, ref this.deviceName, ref this.deviceUID, ref this.deviceType);

            // Device가 선택된 경우에는 DeviceUID를 가져옴.
            if (_isTransferDevice)
            {                
                string musicVideoDevice = string.Empty;

                // An empty VideoSupportedDevice means no video device is registered yet; in that
                // case any selected device may be offered registration.
                if (!SignInUserInfoData.VideoSupportedDevice.Equals(string.Empty))
                {
                    musicVideoDevice = SignInUserInfoData.VideoSupportedDevice;
                    isSupportDRMDevice = true;
                }

                // 선택된 디바이스가 현재 단말(가짜단말 사용하면 달라짐!)에 등록되어있는지 확인
                for (int i = 0; i < deviceUID.Count; i++)
                {
                    // Compared case-sensitively here, while the music path lowercases both sides.
                    if (deviceUID[i].CompareTo(musicVideoDevice) != 0)
                    {
                        // Registration is offered only while no video device is registered. After
                        // the first Yes, isSupportDRMDevice is true, and later unregistered
                        // devices get CP_RES0167 when a transfer target already exists. Only MP3
                        // types get service and device codes.
                        if(!isSupportDRMDevice)
                        {
                            string text = String.Format(KTCommonResource.StringResource.CP_RES0166, this.deviceName[i]);
                            MessageBoxResult result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);

                            if (result == MessageBoxResult.Yes)
                            {
                                DeviceRegistryInfo info = new DeviceRegistryInfo();

                                if (this.deviceType[i] == "MP3")
                                {
                                    info.ServiceTypeValue = "M"; info.DeviceTypeValue = "M";
                                }

                                info.DeviceName = deviceName[i];
                                info.DeviceUID = deviceUID[i];
                                info.DeviceId = deviceList[i].DeviceID;
                                info.DeviceSubID = deviceList[i].DeviceSubID;
                                info.ExternalDeviceID = deviceList[i].ExternalDeviceID;
                                deviceRegInfoList.Add(info);

                                isSupportDRMDevice = true;
                                hasTransferTarget = true;
                                tempDeviceList.Add(deviceList[i]);
                            }
                        }
                        else
                        {
                            if (hasTransferTarget)
                            {
                                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0167, CommonResource.StringResource.MS_RES0262);
                            }
                        }
                    }
                    else
                    {
                        tempDeviceList.Add(deviceList[i]);
                        hasTransferTarget = true;
                    }
                }

                // Registration or download proceeds only when there is exactly one transfer
                // target.
                if (tempDeviceList.Count == 1)
                {
                    // Pending registrations are sent here and the run resumes in
                    // GetMusicVideoContentsToDevice.
                    if (deviceRegInfoList.Count != 0)
                    {
                        foreach (DeviceRegistryInfo deviceToRegister in deviceRegInfoList)
                        {
                            KTMyDevice sendDeviceRegParam = new KTMyDevice();
                            sendDeviceRegParam.SerialNo = HttpUtility.UrlEncode(deviceToRegister.DeviceUID);
                            sendDeviceRegParam.ServiceCode = deviceToRegister.ServiceTypeValue;
                            sendDeviceRegParam.DeviceType = deviceToRegister.DeviceTypeValue;
                            sendDeviceRegParam.DeviceModelName = deviceToRegister.DeviceName;
                            sendDeviceRegParam.DeviceSeq = _registDeviceNumber.ToString();
                            _registDeviceNumber++;

                            DicRegistDevice.Add(sendDeviceRegParam.DeviceSeq, deviceToRegister);
                            base.RequestData(
                                new Kies.Plugin.StoreLib.WebData.DataRequestParam(KTDataRequestTypes.MachineRegister, sendDeviceRegParam)
                                );
                            
                        }
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < _downloadUrlList.Count; i++)
                        {
                            // Same overwrite handling as the music path, but using the
                            // overWriteCount field, which carries over between runs until
                            // InitializeDownloadSetting resets it.
                            string downloadPath = string.Format("{0}\\{1}.avi", _videoDownPath, _fileNameList[i]);
                            bool overwrite = true;
                            if (File.Exists(downloadPath) && !_isAllYes)
                            {
                                MessageBoxResult result;
                                if (_downloadUrlList.Count > 1)
                                {
                                    string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                                    result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                                }
                                else
                                {
                                    string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                                    result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                                }

                                if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
                                {
                                    if (result == MessageBoxResult.OK)
                                    {
                                        _isAllYes = true;
                                    }
                                }
                                else
                                {
                                    overWriteCount++;
                                    if (overWriteCount == _downloadUrlList.Count)
                                    {
                                        if (_isTransferDevice)
                                        {
                                            KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, CommonResource.StringResource.MS_RES0262);
                                        }

                                        InitializeDownloadSetting();
                                        CanDownload = true;
                                        return;
                                    }

                                    overwrite = false;
                                }
                            }
                            if (overwrite)
                            {
                                MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i],
                                    downloadPath, tempDeviceList, _isTransferDevice, _drmType, true, DownloadItem.TargetPath)); // 컨텐츠 다운로드 시작.
                            }
                        }
                        PopupResult = true;
                    }
                }
            }
            else
            {
                // No device checked: local download only.
                for (int i = 0; i < _downloadUrlList.Count; i++)
                {
                    string downloadPath = string.Format("{0}\\{1}.avi", _videoDownPath, _fileNameList[i]);
                    bool overwrite = true;
                    if (File.Exists(downloadPath) && !_isAllYes)
                    {
                        MessageBoxResult result;
                        if (_downloadUrlList.Count > 1)
                        {
                            string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                            result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }
                        else
                        {
                            string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                            result = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }

                        if (result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
                        {
                            if (result == MessageBoxResult.OK)
                            {
                                _isAllYes = true;
                            }
                        }
                        else
                        {
                            overWriteCount++;
                            if (overWriteCount == _downloadUrlList.Count)
                            {
                                if (_isTransferDevice)
                                {
                                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, CommonResource.StringResource.MS_RES0262);
                                }

                                InitializeDownloadSetting();
                                CanDownload = true;
                                return;
                            }

                            overwrite = false;
                        }
                    }
                    if (overwrite)
                    {
                        MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i],
                            downloadPath, deviceList, _isTransferDevice, _drmType, true, DownloadItem.TargetPath)); // 컨텐츠 다운로드 시작.
                    }
                }
                
                PopupResult = true;
            }

            // 다운로드 정보 리스트 초기화.
            if (deviceList.Count > 0)
            {
                // Unlike the music path, this cleanup also empties tempDeviceList, and it clears
                // each list only when that list has entries.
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

            if (_fileNameList.Count > 0)
            {
                _fileNameList.Clear();
            }

            if (_downloadUrlList.Count > 0)
            {
                _downloadUrlList.Clear();
            }
        }

        /// <summary>
        /// Replaces every character that Path.GetInvalidFileNameChars reports with '_'; null or
        /// empty text is returned unchanged. Example: "AC/DC-Song?" becomes "AC_DC-Song_".
        /// </summary>
        private static string ToFileName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return name;
            }

            char[] invalidChars = Path.GetInvalidFileNameChars();
            char[] chars = name.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalidChars, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }

            return new string(chars);
        }

        /// <summary>
        /// A device must support DRM when the period package or individual DRM payment is chosen;
        /// otherwise every device is allowed.
        /// </summary>
        private  bool ConfirmEnablement(bool isSupportDRMDevice)
        {
            bool result = true ;
            if (_choicedPackage == (int)PackageType.Period ||
                (_choicedPackage == (int)PackageType.Private && _isDrmPayment))  
            {
                if (!isSupportDRMDevice)
                {
                    result = false;
                }
            }

            return result;
        }

		
		/// <summary>
		/// Rebuilds the music device list from the host's connected devices. A device needs a
		/// device helper and a connection that is browsable, drive-ready and not busy with a CP
		/// operation, and devices left without a DeviceID are dropped. DRM support comes from the
		/// helper's KT_MUSIC app check, and ConfirmEnablement turns that into IsEnabled.
		/// </summary>
		private void SetDevice()
        {
            this._deviceItems.Clear();

            _deviceList = GetConnectDeviceList();

            if (_deviceList.Count > 0)
            {
                ConnectedListItem deviceInfo;

                foreach (IDeviceInfo device in _deviceList)
                {
                    deviceInfo = new ConnectedListItem();
                    bool containingInfo = false;
                    bool containingExInfo = false;

                    // Firmware-only devices are listed disabled and without DRM support, but they
                    // still need a usable connection to appear.
                    if (device.IsFirmwareOnly)
                    {
                        deviceInfo.IsSupportDRM = false;
                        deviceInfo.IsEnabled = false;
                    }
                    else
                    {
                        deviceInfo.IsSupportDRM = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(device) != null && MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(device).CheckSupportApp(DeviceServiceEnum.KT_MUSIC);
                        deviceInfo.IsEnabled = ConfirmEnablement(deviceInfo.IsSupportDRM);
                    }

                    if (MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(device) != null)
                    {
                        foreach (IDeviceConnectionInfo deviceConnectionInfo in device.DeviceConnectionList)
                        {
                            if (deviceConnectionInfo.CanBeBrowsed &&
                                MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(device).IsDriveReady(deviceConnectionInfo) &&
                                !device.CheckWorking(DeviceOperation.CP))
                            {
                                // The first usable connection sets the name, type, connection ID,
                                // UID and checked state; later connections only add memory flags.
                                if (!containingInfo)
                                {
                                    deviceInfo.DeviceName = device.ModelName;
                                    deviceInfo.DeviceType = device.Type.ToString();
                                    deviceInfo.DeviceID = deviceConnectionInfo.DeviceConnectionID;

                                    if (deviceConnectionInfo.VolumeInfo == VolumeInfo.External)
                                    {
                                        containingExInfo = true;
                                    }

                                    if (deviceInfo.DeviceID == _deviceId || _deviceId == DEVICE_INIT_VALUE)
                                    {
                                        deviceInfo.Checked = true;
                                    }
                                    else
                                    {
                                        deviceInfo.Checked = false;
                                    }

                                    string uid = device.UID;
                                    if (uid.Length > HASH_LENGTH)
                                    {
                                        uid = uid.Substring(0, HASH_LENGTH);
                                    }

                                    deviceInfo.DeviceUID = uid;
                                    deviceInfo.InternalMem = "N";
                                    deviceInfo.ExternalMem = "N";

                                    containingInfo = true;
                                }

                                if (deviceConnectionInfo.VolumeInfo == VolumeInfo.Internal)
                                {
                                    deviceInfo.InternalMem = "Y";
                                    deviceInfo.DeviceInternalSubID = 0;

                                    // If the first usable connection was external, the internal
                                    // one that follows replaces the DeviceID. Example: external
                                    // connection 7 followed by internal connection 5 gives
                                    // DeviceID 5 and ExternalDeviceID 7.
                                    if (containingExInfo)
                                    {
                                        deviceInfo.DeviceID = deviceConnectionInfo.DeviceConnectionID;
                                    }
                                }
                                else if (deviceConnectionInfo.VolumeInfo == VolumeInfo.External)
                                {
                                    deviceInfo.ExternalMem = "Y";
                                    deviceInfo.ExternalDeviceID = deviceConnectionInfo.DeviceConnectionID;
                                    deviceInfo.DeviceExternalSubID = 1;
                                }
                            }
                        }
                        // A device with no usable connection keeps DeviceID 0 and is left out.
                        if (deviceInfo.DeviceID != 0)
                            this._deviceItems.Add(deviceInfo);
                    }
                }

                // Reassigning the same collection raises the DeviceItems change notification.
                this.DeviceItems = _deviceItems;
            }
        }

        /// <summary>
        /// Video variant of SetDevice. Devices without a helper are not skipped, but a PC without
        /// netsync, or a device lacking a default video folder, is disabled. A connection needs a
        /// "Contents" profile; if one has none, the method returns at once, leaving the list partly
        /// rebuilt and DeviceItems not reassigned.
        /// </summary>
        private void SetMultiMediaDevice(bool isRefreshDevice)
        {
            this._deviceItems.Clear();

            _deviceList = GetConnectMultiMediaDeviceList(isRefreshDevice);

            if (_deviceList.Count > 0)
            {
                ConnectedListItem deviceInfo;

                foreach (IDeviceInfo device in _deviceList)
                {
                    deviceInfo = new ConnectedListItem();
                    bool containingInfo = false;
                    bool containingExInfo = false;

                    if (device.IsFirmwareOnly)
                    {
                        deviceInfo.IsSupportDRM = false;
                        deviceInfo.IsEnabled = false;
                    }
                    else
                    {
                        deviceInfo.IsSupportDRM = MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(device) != null && MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceHelper(device).CheckSupportApp(DeviceServiceEnum.KT_MUSIC);
                        deviceInfo.IsEnabled = ConfirmEnablement(deviceInfo.IsSupportDRM);
                    }

                    if ((device.Type == DeviceType.PC && (!device.IsSupportNetsync)) || (!device.DevFileSystemInfo.IsExitDefaultFolder(EMediaType.VIDEO, device)))
                    {
                        deviceInfo.IsEnabled = false;
                    }

                    foreach (IDeviceConnectionInfo deviceConnectionInfo in device.DeviceConnectionList)
                    {
                        if (deviceConnectionInfo.CanBeBrowsed && !device.CheckWorking(DeviceOperation.CP))
                        {
                            if (!containingInfo)
                            {
                                deviceInfo.DeviceName = device.ModelName;
                                deviceInfo.DeviceType = device.Type.ToString();
                                deviceInfo.DeviceID = deviceConnectionInfo.DeviceConnectionID;

                                if (deviceConnectionInfo.VolumeInfo == VolumeInfo.External)
                                {
                                    containingExInfo = true;
                                }

                                string uid = device.UID;
                                if (uid.Length > HASH_LENGTH)
                                {
                                    uid = uid.Substring(0, HASH_LENGTH);
                                }

                                deviceInfo.DeviceUID = uid;
                                deviceInfo.InternalMem = "N";
                                deviceInfo.ExternalMem = "N";

                                IDeviceProfile profile = deviceConnectionInfo.Parent.GetDeviceProfile("Contents");
                                if (profile != null)
                                {
                                    string height = profile.GetPropertyValue(String.Format(profile.ConvProfilePath((int)eContentsProfile.Video_size_H), "SVI"));
                                    string width = profile.GetPropertyValue(String.Format(profile.ConvProfilePath((int)eContentsProfile.Video_size_W), "SVI"));

                                    string screenSize = width + "x" + height;

                                    // Only a DeviceID equal to _deviceId is checked; unlike
                                    // SetDevice, the sentinel leaves devices unchecked here.
                                    if (deviceInfo.DeviceID == _deviceId || _deviceId == DEVICE_INIT_VALUE)
                                    {
                                        if (deviceInfo.DeviceID == _deviceId)
                                        {
                                            deviceInfo.Checked = true;
                                        }
                                        else if (_deviceId == DEVICE_INIT_VALUE)
                                            deviceInfo.Checked = false;
                                    }
                                    else
                                    {
                                        deviceInfo.Checked = false;
                                    }

                                    containingInfo = true;
                                }
                                else
                                {
                                    return;
                                }
                            }

                            if (deviceConnectionInfo.VolumeInfo == VolumeInfo.Internal)
                            {
                                deviceInfo.InternalMem = "Y";
                                deviceInfo.DeviceInternalSubID = 0;
                                if (containingExInfo)
                                {
                                    deviceInfo.DeviceID = deviceConnectionInfo.DeviceConnectionID;
                                }
                            }
                            else if (deviceConnectionInfo.VolumeInfo == VolumeInfo.External)
                            {
                                deviceInfo.ExternalMem = "Y";
                                deviceInfo.ExternalDeviceID = deviceConnectionInfo.DeviceConnectionID;
                                deviceInfo.DeviceExternalSubID = 1;
                            }
                        }
                    }
                    if (deviceInfo.DeviceID != 0)
                        this._deviceItems.Add(deviceInfo);
                }

                this.DeviceItems = _deviceItems;
            }
        }

        /// <summary>
        /// Clears and refills the shared _deviceList with the non-null devices from the host; if an
        /// exception occurs, it returns whatever was added before it.
        /// </summary>
        private List<IDeviceInfo> GetConnectDeviceList()
        {
            try
            {
                _deviceList.Clear();
                foreach (IDeviceInfo device in MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceListForKTStore(false))
                {
                    if (device != null)
                        _deviceList.Add(device);
                }
            }
            catch (Exception e)
            {
                if (_deviceList == null) _deviceList = new List<IDeviceInfo>();
            }
            return _deviceList;
        }
        /// <summary>
        /// Same host call, without null filtering or exception handling.
        /// </summary>
        private List<IDeviceInfo> GetConnectMultiMediaDeviceList(bool isRefreshDevice)
        {
            _deviceList.Clear();

            foreach (IDeviceInfo device in MusicStoreManager.Instance.Plugin.PluginHost.DeviceCenter.GetDeviceListForKTStore(false))
            {
                _deviceList.Add(device);
            }
            return _deviceList;
        }

        /// <summary>
        /// Handles one MachineRegister reply for music. On success the registered device becomes a
        /// transfer target and its UID fills the first empty "DSN_" slot; on "Fail" the server
        /// message is shown. Only the reply that brings _registingDevice up to _registDeviceNumber
        /// queues the files. Example: a fresh popup sends DeviceSeq "0" and "1", so the first reply
        /// counts 1 and returns, and the second counts 2 and continues.
        /// </summary>
        private void GetMusicContentsToDevice(Result result, string seq)
        {
            if (result != null)
            {
                if (result.ResultCode == "Success")
                {
                    DeviceRegistryInfo info = DicRegistDevice[seq];

                    DownloadSelectItems item = new DownloadSelectItems();
                    item.DeviceID = info.DeviceId;
                    item.DeviceSubID = info.DeviceSubID;
                    item.ExternalDeviceID = info.ExternalDeviceID;

                    tempDeviceList.Add(item);

                    // 현재 단말의 DeviceML를 선택된 디바이스에 등록하였기 때문에 선택된 디바이스로 교체하여 다운로드하기 위해..
                    if (SignInUserInfoData.DeviceList[FIRST].CompareTo("DSN_") == 0)
                    {
                        // Writing the slot lets a later run in this popup see the device as
                        // registered, since GetMusicContents reads these slots.
                        SignInUserInfoData.DeviceList[FIRST] = "DSN_" + info.DeviceUID;
                    }
                    else if (SignInUserInfoData.DeviceList[LAST].CompareTo("DSN_") == 0)
                    {
                        SignInUserInfoData.DeviceList[LAST] = "DSN_" + info.DeviceUID;
                    }
                }
                else if (result.ResultCode == "Fail")
                {
                    KiesMessageBox.Show(result.Message, CommonResource.StringResource.MS_RES0262);
                }

                // Counted for both success and failure, so a failed registration does not hold up
                // the files for the other devices.
                _registingDevice++;

                if (_registDeviceNumber > _registingDevice)
                {
                    return;
                }

                for (int i = 0; i < _downloadUrlList.Count; i++)
                {
                    string downloadPath = string.Format("{0}\\{1}.mp3", _audioDownPath, _fileNameList[i]);

                    bool overwrite = true;
                    if (File.Exists(downloadPath) && !_isAllYes)
                    {
                        MessageBoxResult msgResult;
                        if (_downloadUrlList.Count > 1)
                        {
                            string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                            msgResult = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }
                        else
                        {
                            string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "mp3");
                            msgResult = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }

                        if (msgResult == MessageBoxResult.OK || msgResult == MessageBoxResult.Yes)
                        {
                            if (msgResult == MessageBoxResult.OK)
                            {
                                _isAllYes = true;
                            }
                        }
                        else
                        {
                            overWriteCount++;

                            if (overWriteCount == _downloadUrlList.Count)
                            {
                                if (_isTransferDevice)
                                {
                                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, CommonResource.StringResource.MS_RES0262);
                                }
                                // 다운로드 정보 초기화.
                                InitializeDownloadSetting();
                                CanDownload = true;
                                return;
                            }
                            overwrite = false;
                        }
                    }
                    if (overwrite)
                    {
                        MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i],
                            downloadPath, tempDeviceList, _isTransferDevice, _drmType, true, DownloadItem.TargetPath)); // 컨텐츠 다운로드 시작.
                    }
                }
                PopupResult = true;
            }

            // 다운로드 정보 리스트 초기화.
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

            // Reached after queueing, or directly for a null reply; file names and URLs are
            // cleared either way, so a later download must fetch them again.
            _fileNameList.Clear();
            _downloadUrlList.Clear();
        }

        /// <summary>
        /// Video counterpart: a successful registration becomes a transfer target and, if none is
        /// set yet, the user's VideoSupportedDevice. Files are queued as ".avi" once every pending
        /// reply is in.
        /// </summary>
        private void GetMusicVideoContentsToDevice(Result result, string seq)
        {
            if (result != null)
            {
                if (result.ResultCode == "Success")
                {
                    DeviceRegistryInfo info = DicRegistDevice[seq];

                    DownloadSelectItems item = new DownloadSelectItems();
                    item.DeviceID = info.DeviceId;
                    item.DeviceSubID = info.DeviceSubID;
                    item.ExternalDeviceID = info.ExternalDeviceID;

                    tempDeviceList.Add(item);

                    // 현재 단말의 DeviceML를 선택된 디바이스에 등록하였기 때문에 선택된 디바이스로 교체하여 다운로드하기 위해..
                    if (SignInUserInfoData.VideoSupportedDevice.CompareTo(string.Empty) == 0)
                    {
                        SignInUserInfoData.VideoSupportedDevice = info.DeviceUID;
                    }
                }
                else if (result.ResultCode == "Fail")
                {
                    KiesMessageBox.Show(result.Message, CommonResource.StringResource.MS_RES0262);
                }

                _registingDevice++;

                if (_registDeviceNumber > _registingDevice)
                {
                    return;
                }

                for (int i = 0; i < _downloadUrlList.Count; i++)
                {
                    string downloadPath = string.Format("{0}\\{1}.avi", _videoDownPath, _fileNameList[i]);
                    bool overwrite = true;
                    if (File.Exists(downloadPath) && !_isAllYes)
                    {
                        MessageBoxResult msgResult;
                        if (_downloadUrlList.Count > 1)
                        {
                            string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                            msgResult = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }
                        else
                        {
                            string text = string.Format(KTCommonResource.StringResource.CP_RES0135, _fileNameList[i], "avi");
                            msgResult = KiesMessageBox.Show(text, CommonResource.StringResource.MS_RES0262, MessageBoxButton.YesNo);
                        }

                        if (msgResult == MessageBoxResult.OK || msgResult == MessageBoxResult.Yes)
                        {
                            if (msgResult == MessageBoxResult.OK)
                            {
                                _isAllYes = true;
                            }
                        }
                        else
                        {
                            overWriteCount++;

                            if (overWriteCount == _downloadUrlList.Count)
                            {
                                if (_isTransferDevice)
                                {
                                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0165, CommonResource.StringResource.MS_RES0262);
                                }

                                InitializeDownloadSetting();
                                CanDownload = true;
                                return;
                            }
                            overwrite = false;
                        }
                    }

                    if (overwrite)
                    {
                        MusicStoreManager.Instance.CPInfo.GetDownloadProvider().AddDownloadItem(new KTContentsDownloader(_downloadUrlList[i],
                            downloadPath, tempDeviceList, _isTransferDevice, _drmType, true, DownloadItem.TargetPath)); // 컨텐츠 다운로드 시작.
                    }
                }
                PopupResult = true;
            }

            // 다운로드 정보 리스트 초기화.
            if (deviceList.Count > 0)
            {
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

            if (_fileNameList.Count > 0)
            {
                _fileNameList.Clear();
            }

            if (_downloadUrlList.Count > 0)
            {
                _downloadUrlList.Clear();
            }
        }

        /// <summary>
        /// Handles both connect and disconnect by rebuilding the music list, or the video list with
        /// the refresh flag set.
        /// </summary>
        private void _deviceCenter_OnDeviceConnected(IDeviceHelper deviceHelper)
        {
            if (!IsMultiMedia)
            {
                SetDevice();
            }
            else
            {
                if (IsMultiMedia)
                {
                    SetMultiMediaDevice(true);
                }
                else
                {
                    SetDevice();
                }
            }
        }

        // 다운로드 정보 초기화.
        private void InitializeDownloadSetting()
        {
            // Full reset after the user declines every overwrite: empties the selection, transfer,
            // registration, file-name and URL lists and sets overWriteCount back to 0.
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

            _fileNameList.Clear();
            _downloadUrlList.Clear();
            overWriteCount = 0;
        }

        /// <summary>
        /// Turns the per-video screen flags into the offered options. All dual-format videos, or
        /// none listed, offer both formats; a mix of normal-only and wide-only videos offers
        /// neither. Normal-only videos alone offer just normal. Normal-only plus dual videos offer
        /// both but set HasNotSupportedScreen, while wide-only plus dual videos offer both without
        /// it. Example: one normal-only and one dual video give isAllNormal true and hasWide true,
        /// so wide is offered and flagged.
        /// </summary>
        private void SetSupportedScreenRate(bool isAllNormalScreen, bool isAllWideScreen, bool hasNormalScreen, bool hasWideScreen)
        {
            // Cleared first, so it is true only after the normal-only-with-dual case further down.
            HasNotSupportedScreen = false;

            if (isAllNormalScreen)
            {
                if (isAllWideScreen)
                {
                    IsSupportNormalScreen = true;
                    IsSupportWideScreen = true;
                    return;
                }
            }
            else if (!isAllNormalScreen && !isAllWideScreen)
            {
                IsSupportNormalScreen = false;
                IsSupportWideScreen = false;
                return;
            }
            if (isAllNormalScreen)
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

        #region cash charging
        private KTBillingInfo _myUsableCash;

        

        /// <summary>
        /// Holds the cash and point balances copied from each list reply; SetDataContext creates it
        /// when it is missing.
        /// </summary>
        public KTBillingInfo MyUsableCash
        {
            get { return _myUsableCash; }
            set
            {
                _myUsableCash = value; 
                this.OnPropertyChanged("MyUsableCash"); 
            }
        }

        #endregion
        #endregion
    }
}
