/*
 * Implements the view model for a user's own downloads list, with three song list kinds and one
 * music video list, and opens save-box download popups for chosen items. A navigation parameter
 * holding a single string picks the list kind in Initialize. Initialize records that kind in the
 * KTDataRequestTypes property, sets Priority and the tab, and requests the first page.
 * OnModelLoaded stores each loaded result in the song or video list property. Radio and tab
 * commands switch lists by navigating back to this same view with a new string. Download commands
 * either open a popup directly or first ask the server which uids are held back, through one
 * shared CookieHelper whose completion handler is attached per check.
 */
using System;
using System.Collections.Generic;
using Kies.Plugin.StoreLib;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.WebData;
using Kies.Plugin.StoreLib.ViewModels;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Core.Utils;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.MVVM;
using System.Windows.Input;
using System.Collections;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Interface.Framework;

using Kies.Plugin.StoreLib.Helpers;
using System.Xml.Linq;
using System.Windows;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    public class KTMyDownloadVM : MusicStorePlayVMBase, IListPagingVM
    {
        /// <summary>
        /// Backing field for Priority. It is changed only through the Priority setter, so the
        /// derived Is*Priority flags are always notified together.
        /// </summary>
        Priority priority;
        private int _selectedTabIndex;
        
        /// <summary>
        /// Holds whichever song list was last loaded. The plain, permanent and ownpack kinds all
        /// share this one field.
        /// </summary>
        SongList _myDownload_Music_SongList;
        MusicVideoList _myDownload_MusicVideoList;
        /// <summary>
        /// The request kind that Initialize last chose. OnListPagingChanged reuses it, so paging
        /// fetches more of the same list.
        /// </summary>
        KTDataRequestTypes _ktDataRequestTypes;
        private string downLoadInfomation;

        /// <summary>
        /// Both loading flags start true, before any list has arrived. OnListPagingChanged sets the
        /// matching flag true again before each page request.
        /// </summary>
        bool _isSongListLoading = true;
        bool _isVideoListLoading = true;

        /// <summary>
        /// Both ContentsType and IsPrivate are fixed overrides, marking this view as a private one
        /// in whatever base logic reads them.
        /// </summary>
        public override string ContentsType
        {
            get
            {
                return "private";
            }
        }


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
        /// The single source for the four Is*Priority flags. Equal values return early, so
        /// re-assigning the current priority raises no notifications. Any change notifies every
        /// derived flag, including IsMusic.
        /// </summary>
        public Priority Priority
        {
            get
            {
                return priority;
            }
            set
            {
                if (priority == value) return;
                priority = value;
                OnPropertyChanged("Priority",
                                    "IsMusicPriority",
                                    "IsMusicUnlimitedPriority",
                                    "IsMusicOwnpackPriority",
                                    "IsMusicVideoPriority",
                                    "IsMusic");
            }
        }

        /// <summary>
        /// Setting true selects Music. Setting false writes back the current Priority, which the
        /// setter ignores as unchanged, so only a true write can change the choice. The four flags
        /// therefore behave like a radio group.
        /// </summary>
        public bool IsMusicPriority
        {
            get
            {
                return this.Priority == Priority.Music;
            }
            set
            {
                this.Priority = value ? Priority.Music : this.Priority;
            }
        }
        public bool IsMusicUnlimitedPriority
        {
            get
            {
                return this.Priority == Priority.MusicUnlimited;
            }
            set
            {
                this.Priority = value ? Priority.MusicUnlimited : this.Priority;
            }
        }
        public bool IsMusicOwnpackPriority
        {
            get
            {
                return this.Priority == Priority.MusicOwnpack;
            }
            set
            {
                this.Priority = value ? Priority.MusicOwnpack : this.Priority;
            }
        }

        public bool IsMusicVideoPriority
        {
            get
            {
                return this.Priority == Priority.MusicVideo;
            }
            set
            {
                this.Priority = value ? Priority.MusicVideo : this.Priority;
            }
        }

        /// <summary>
        /// True for the three song priorities and false for MusicVideo. OnListPagingChanged uses it
        /// to decide which loading flag a page request drives.
        /// </summary>
        public bool IsMusic
        {
            get
            {
                return IsMusicPriority || IsMusicUnlimitedPriority || IsMusicOwnpackPriority;
            }
        }

        /// <summary>
        /// Initialize sets 0 for the song lists and 1 for the video list. OnSelectTab compares
        /// against these two values.
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                return this._selectedTabIndex;
            }
            set
            {
                this._selectedTabIndex = value;
                OnPropertyChanged("SelectedTabIndex");
            }
        }

        public SongList MyDownload_Music_SongList
        {
            get
            {
                return _myDownload_Music_SongList;
            }
            set
            {
                _myDownload_Music_SongList = value;
                OnPropertyChanged("MyDownload_Music_SongList");
            }
        }
        public MusicVideoList MyDownload_MusicVideoList
        {
            get
            {
                return _myDownload_MusicVideoList;
            }
            set
            {
                _myDownload_MusicVideoList = value;
                OnPropertyChanged("MyDownload_MusicVideoList");
            }
        }
        /// <summary>
        /// The setter notifies under the name "KTDataRequestTypes". Inside this class, the bare
        /// name resolves to the property, so reads of it give the stored kind.
        /// </summary>
        public KTDataRequestTypes KTDataRequestTypes
        {
            get
            {
                return _ktDataRequestTypes;
            }
            set
            {
                _ktDataRequestTypes = value;
                OnPropertyChanged("KTDataRequestTypes");
            }
        }

        public string DownLoadInfomation
        {
            get { return downLoadInfomation; }
            set
            {
                downLoadInfomation = value;
                OnPropertyChanged("DownLoadInfomation");
            }
        }

        public override bool IsPrivate
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Kept so that RefreshView can repeat Initialize. It stays null when the constructor got
        /// no parameter.
        /// </summary>
        private INavigationParam CurrentParam { get; set; }

        #region "command"

        private ICommand _selectRadioCommand;
        /// <summary>
        /// Each command is created lazily on first read and then cached, so the view always binds
        /// to the same instance.
        /// </summary>
        public ICommand SelectRadioCommand
        {
            get
            {
                if (_selectRadioCommand == null) _selectRadioCommand = new RelayCommand(param => OnSelectRadio(param));
                return _selectRadioCommand;
            }
        }
        private ICommand _selectTabCommand;
        public ICommand SelectTabCommand
        {
            get
            {
                if (_selectTabCommand == null) _selectTabCommand = new RelayCommand(param => OnSelectTab(param));
                return _selectTabCommand;
            }
        }

        private ICommand _saveBoxUnlimitedDownloadCommand;
        public ICommand SaveBoxUnlimitedDownloadCommand
        {
            get
            {
                if (_saveBoxUnlimitedDownloadCommand == null) _saveBoxUnlimitedDownloadCommand = new RelayCommand(param => OnSaveBoxUnlimitedDownload(param));
                return _saveBoxUnlimitedDownloadCommand;
            }
        }

        private ICommand _saveBoxDrmDownloadCommand;
        public ICommand SaveBoxDrmDownloadCommand
        {
            get
            {
                if (_saveBoxDrmDownloadCommand == null) _saveBoxDrmDownloadCommand = new RelayCommand(param => OnSaveBoxDrmDownload(param));
                return _saveBoxDrmDownloadCommand;
            }
        }

        private ICommand _saveBoxNonDrmDownloadCommand;
        public ICommand SaveBoxNonDrmDownloadCommand
        {
            get
            {
                if (_saveBoxNonDrmDownloadCommand == null) _saveBoxNonDrmDownloadCommand = new RelayCommand(param => OnSaveBoxNonDrmDownload(param));
                return _saveBoxNonDrmDownloadCommand;
            }
        }

        private ICommand _saveBoxMusicVideoDownloadCommand;
        public ICommand SaveBoxMusicVideoDownloadCommand
        {
            get
            {
                if (_saveBoxMusicVideoDownloadCommand == null) _saveBoxMusicVideoDownloadCommand = new RelayCommand(param => OnSaveBoxMusicVideoDownload(param));
                return _saveBoxMusicVideoDownloadCommand;
            }
        }
        #endregion
        /// <summary>
        /// A null parameter is logged and the constructor returns early. In that case CurrentParam,
        /// the initial request and ViewName are all left unset.
        /// </summary>
        public KTMyDownloadVM(INavigationParam param)
            : base(param)
        {
            if (param == null)
            {
                MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[KTMyDownloadVM] param is null");
                return;
            }
            CurrentParam = param;
            Initialize(param);
            this.ViewName = CommonResource.StringResource.MS_RES0199;
        }
        public override void RefreshView()
        {
            base.RefreshView();
            // Refresh re-runs the same initialisation. The list type and page are rebuilt from the
            // parameter the view was opened with; a view opened without one has nothing to reload.
            if (CurrentParam != null)
                Initialize(CurrentParam);
        }

        private void Initialize(INavigationParam param)
        {
            // Only a SingleStringModel selects a list kind. Its trimmed Content is compared with
            // the names of KTMyDownloadParamTypes members. For example, "MusicUnlimited" requests
            // DownloadPermanentList.
            if (param.Model is SingleStringModel)
            {
                // Because of how the flag setters work, these false writes leave Priority as it
                // was. The true write in the matching branch below is the one that sets it.
                IsMusicPriority = false;
                IsMusicUnlimitedPriority = false;
                IsMusicOwnpackPriority = false;
                IsMusicVideoPriority = false;
                // Every recognised or unrecognised string resets paging to page 1, before the
                // first page is requested.
                CurrentPageNumber = "1";

                if ((param.Model as SingleStringModel).Content.Trim() == KTMyDownloadParamTypes.Music.ToString())
                {
                    // The request goes out before the flags and the kind are set. It carries the
                    // property name of IsSongListLoading, obtained through ReflectionUtility,
                    // alongside the request parameter.
                    this.RequestData(new DataRequestParam(KTDataRequestTypes.DownloadSongList), ReflectionUtility.GetPropertyName(() => IsSongListLoading));
                    IsMusicPriority = true;
                    SelectedTabIndex = 0;
                    this.KTDataRequestTypes = KTDataRequestTypes.DownloadSongList;
                    DownLoadInfomation = KTCommonResource.StringResource.CP_RES0008;
                }
                else if ((param.Model as SingleStringModel).Content.Trim() == KTMyDownloadParamTypes.MusicUnlimited.ToString())
                {
                    this.RequestData(new DataRequestParam(KTDataRequestTypes.DownloadPermanentList), ReflectionUtility.GetPropertyName(() => IsSongListLoading));
                    IsMusicUnlimitedPriority = true;
                    SelectedTabIndex = 0;
                    this.KTDataRequestTypes = KTDataRequestTypes.DownloadPermanentList;
                    DownLoadInfomation = KTCommonResource.StringResource.CP_RES0009;
                }
                else if ((param.Model as SingleStringModel).Content.Trim() == KTMyDownloadParamTypes.MusicOwnpack.ToString())
                {
                    this.RequestData(new DataRequestParam(KTDataRequestTypes.MyDownload_Music_Ownpack), ReflectionUtility.GetPropertyName(() => IsSongListLoading));
                    IsMusicOwnpackPriority = true;
                    SelectedTabIndex = 0;
                    this.KTDataRequestTypes = KTDataRequestTypes.MyDownload_Music_Ownpack;
                    DownLoadInfomation = KTCommonResource.StringResource.CP_RES0010;
                }
                else if ((param.Model as SingleStringModel).Content.Trim() == KTMyDownloadParamTypes.MusicVideo.ToString())
                {
                    // The video branch passes the IsVideoListLoading name instead, switches to tab
                    // 1 and leaves DownLoadInfomation unchanged.
                    this.RequestData(new DataRequestParam(KTDataRequestTypes.DownloadMusicVideoList), ReflectionUtility.GetPropertyName(() => IsVideoListLoading));
                    IsMusicVideoPriority = true;
                    SelectedTabIndex = 1;
                    this.KTDataRequestTypes = KTDataRequestTypes.DownloadMusicVideoList;
                }
                else
                {
                    // An unrecognised string is only logged. Nothing is requested, and Priority,
                    // the tab and the stored kind keep their previous values.
                    MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[Initialize] WishList Param is wrong!-17");
                }
            }
            else
            {
                // Any other model type falls back to the plain song list. This path does not reset
                // the page, set DownLoadInfomation or pass a loading flag name.
                MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[Initialize] WishList Param is wrong!-17");
                this.RequestData(new DataRequestParam(KTDataRequestTypes.DownloadSongList));
                IsMusicPriority = true;
                SelectedTabIndex = 0;
                this.KTDataRequestTypes = KTDataRequestTypes.DownloadSongList;
            }
        }

        /// <summary>
        /// Routes a loaded result by the kind carried in its request parameter. An Error model sets
        /// IsFailToLoadView and stops, so the previous list stays in place. A model of an
        /// unexpected type becomes null through the "as" casts.
        /// </summary>
        public override void OnModelLoaded(ModelLoadedEventArgs args)
        {
            base.OnModelLoaded(args);

            if (args.Model is Error)
            {
                IsFailToLoadView = true;
                return;
            }

            switch ((KTDataRequestTypes)args.DataRequestParam.DataRequestType)
            {
                // The three song kinds all land in MyDownload_Music_SongList. The view therefore
                // shows whichever of them arrived last.
                case KTDataRequestTypes.DownloadSongList:
                    MyDownload_Music_SongList = args.Model as SongList;
                    break;
                case KTDataRequestTypes.DownloadPermanentList:
                    MyDownload_Music_SongList = args.Model as SongList;
                    break;
                case KTDataRequestTypes.MyDownload_Music_Ownpack:
                    MyDownload_Music_SongList = args.Model as SongList;
                    break;
                case KTDataRequestTypes.DownloadMusicVideoList:
                    MyDownload_MusicVideoList = args.Model as MusicVideoList;
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// A Song argument plays the whole loaded song list, starting at that song. With no
        /// argument, the first selected item is the starting song instead, provided a song list has
        /// been loaded.
        /// </summary>
        public override void PlayBackCommand_Execute(object param)
        {
            if (param is Song)
            {
                base.PlaylistManager.PlaybackItems(null, MyDownload_Music_SongList.Songs, param as Song);
            }
            else if (param == null && SelectedItems != null && SelectedItems.Count > 0 && MyDownload_Music_SongList != null)
            {
                base.PlaylistManager.PlaybackItems(null, MyDownload_Music_SongList.Songs, SelectedItems[0] as Song);
            }

        }

        /// <summary>
        /// The three song priority checks compare names as strings. Picking the radio button that
        /// is already selected does nothing. For example, with Priority.MusicOwnpack current, a
        /// param whose ToString gives "MusicOwnpack" returns here.
        /// </summary>
        private void OnSelectRadio(object param)
        {
            if (IsMusicPriority && this.Priority.ToString().Equals(param.ToString()))
            {
                return;
            }
            if (IsMusicUnlimitedPriority && this.Priority.ToString().Equals(param.ToString()))
            {
                return;
            }
            if (IsMusicOwnpackPriority && this.Priority.ToString().Equals(param.ToString()))
            {
                return;
            }
            if (param == null)
            {
                MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[OnSelectRadio] param is null");
                return;
            }

            // The enum's name must match a KTMyDownloadParamTypes member name, because that is
            // what Initialize compares against after the navigation.
            if (param is Enum)
            {
                // Switching lists is done by navigating to this same view with the new choice as
                // a string.
                this.NavigateView(MusicStoreViewTypes.KTMyDownload, new SingleStringModel(param.ToString()));
            }
            else
            {
                MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[OnSelectRadio] param type is wrong-18");
            }
        }

        /// <summary>
        /// Tab 0 holds the songs and tab 1 the videos. Clicking the tab already shown is ignored.
        /// For example, clicking "MusicVideo" while on tab 0 navigates, and Initialize then moves
        /// to tab 1.
        /// </summary>
        private void OnSelectTab(object param)
        {
            if (SelectedTabIndex == 0 && param.ToString().Equals(KTMyDownloadParamTypes.Music.ToString()))
            {
                return;
            }

            if (SelectedTabIndex == 1 && param.ToString().Equals(KTMyDownloadParamTypes.MusicVideo.ToString()))
            {
                return;
            }

            this.NavigateView(MusicStoreViewTypes.KTMyDownload, new SingleStringModel(param.ToString()));
        }
        /// <summary>
        /// An explicit store model is checked on its own. Otherwise the current selection is
        /// checked, and a null selection does nothing. Either way the download popup opens only
        /// from the check's completion handler.
        /// </summary>
        private void OnSaveBoxUnlimitedDownload(object param)
        {
            if (param is Song || param is SongList || param is Album || param is AlbumList || param is MusicVideo || param is MusicVideoList)
            {
                this.CheckHoldbackInfo(param);
                return;
            }

            if (SelectedItems != null)
                this.CheckHoldbackInfo(this.SelectedItems);

        }
        /// <summary>
        /// One helper is created lazily and shared by both CheckHoldbackInfo overloads. It
        /// therefore carries only one check's completion handler at a time.
        /// </summary>
        CookieHelper _ST_CookieHelper;

        CookieHelper ST_ServiceCookieHelper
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
        /// Builds one underscore-joined uid list and sends a single holdback query for it. The
        /// handler then drops held-back items and opens the buy-download popup with the rest.
        /// </summary>
        private void CheckHoldbackInfo(System.Collections.IList iList)
        {
            bool isFirst = true;
            bool ismv = false;

            string url = string.Empty;
            string uids = string.Empty;
            string musicVideoUids = string.Empty;
         
            // Items are joined by type. Song uids go into uids and music video uids into
            // musicVideoUids, both with "_" between them. For example, songs 101, 102 and 103 give
            // "101_102_103". isFirst is shared by both kinds, so the first item of either kind
            // gets no leading separator.
            foreach (object o in iList)
            {
                // An album short-circuits the whole list. The single-item overload handles it and
                // this check ends, so later items are not examined.
                if (o is Album)
                {
                    CheckHoldbackInfo(o);
                    return;
                }
                else if (o is MusicVideo)
                {
                    // Once any MusicVideo is seen, ismv stays true. The query then uses
                    // contentType=mv with only musicVideoUids, so song uids collected from the
                    // same list are not sent.
                    ismv = true;
                    MusicVideo mv = o as MusicVideo;
                    if (mv != null)
                    {
                        if (isFirst) musicVideoUids += mv.MusicVideoUid;
                        else
                            musicVideoUids = musicVideoUids + "_" + mv.MusicVideoUid;

                        //Uid 구분 값
                        if (isFirst) isFirst = false;
                    }
                }
                else
                {
                    Song song = o as Song;
                    if (song != null)
                    {
                        if (isFirst) uids += song.SongUid;
                        else
                            uids = uids + "_" + song.SongUid;

                        //Uid 구분 값
                        if (isFirst) isFirst = false;
                    }
                }

            }
            // The handlers are cleared before the new one is attached below. This keeps handlers
            // from earlier checks off this shared helper.
            ST_ServiceCookieHelper.ClearHttpRequestCompletedEvent();



            // With no song uids collected, the first item's AlbumUid is used instead. An empty
            // list collects nothing, so no request is sent.
            if (uids == string.Empty)
            {
                if (iList.Count > 0 && iList[0] != null && iList[0] is Album)
                {
                    var album = iList[0] as Album;
                    uids = album.AlbumUid;
                }
            }

            // The two URLs differ only in the uid list and the contentType value, mv or song.
            if (ismv)
            {
                //MV일때 true and song일때 false
                url = string.Format("{0}/mapping.action?key=HoldbackInfo&uidList={1}&contentType=mv", CommonResource.KTDomainName, musicVideoUids);
            }

            else
            {
                //MV일때 true and song일때 false
                url = string.Format("{0}/mapping.action?key=HoldbackInfo&uidList={1}&contentType=song", CommonResource.KTDomainName, uids);
            }
            // The request is sent only when at least one uid was collected. For example, a
            // selection of items with no song or video uids sends nothing.
            if ((musicVideoUids + uids).Length > 0)
            {
                ST_ServiceCookieHelper.HttpWebRequestAsync(url);
            }

            // The response is parsed as XML. The HoldbackInfo children of the root's
            // HoldbackInfoList element are the held-back items. A null Data ends the handler with
            // no popup.
            ST_ServiceCookieHelper.HttpRequestCompleted += (sender, args) =>
            {

                if (args.Data == null)
                {
                    return;
                }

                XDocument doc = XDocument.Parse(args.Data);

                List<XElement> holdbackElements = new List<XElement>();
                XElement holdbackInfoListElement = doc.Root.Element("HoldbackInfoList");

                if (doc.Root.Element("HoldbackInfoList") != null)
                {
                    foreach (XElement element in holdbackInfoListElement.Elements("HoldbackInfo"))
                    {
                        holdbackElements.Add(element);
                    }                  

                    // The UI work is queued on the WPF application dispatcher. The popups and
                    // message box are then created on the UI thread, whatever thread raised the
                    // completion.
                    System.Windows.Threading.Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;

                    dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // When the response lists any held-back items, matching items are filtered
                        // out and the rest are offered. The notice box is shown in this case even
                        // if nothing survives.
                        if (holdbackElements.Count > 0)
                        {

                            if (ismv)
                            {
                                List<MusicVideo> subList = new List<MusicVideo>();

                                // Each video's uid is compared as text with every MvUid entry. A
                                // video matching any entry is left out of subList.
                                foreach (MusicVideo musicVideo in iList)
                                {
                                    bool isHeldBack = false;
                                    foreach (XElement holdbackElement in holdbackElements)
                                    {
                                        string mvUid_forscan = holdbackElement.Element("MvUid").Value;
                                        if (musicVideo.MusicVideoUid.ToString() == mvUid_forscan)
                                        {
                                            isHeldBack = true;
                                        }
                                    }
                                    if (!isHeldBack)
                                    {
                                        subList.Add(musicVideo);
                                    }
                                }
                                // Videos are offered without a popup option type, unlike the song
                                // path. When the displaying view model's type name contains
                                // "WishListVM", that view is also refreshed and the wish list
                                // updated.
                                if (subList.Count > 0)
                                {
                                    DownloadGoods downloadGoods = new DownloadGoods();
                                    downloadGoods.DownloadList = new SelectedItemsIListModel(subList);
                                    downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                                    MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.KTBuyDownload, downloadGoods));
                                    //[2013-12-10] 위시리스트후 다운로드 시 위시리스트 갱신 필요
                                    if (MusicStoreManager.Instance.DisplayingVM.ToString().Contains("WishListVM"))
                                    {
                                        MusicStoreManager.Instance.DisplayingVM.RefreshView();
                                        MusicStoreManager.Instance.WishListSubject.UpdateWishList(null);
                                    }
                                }
                            }
                            else
                            {
                                // Worked case: songs 101, 102 and 103 are sent as "101_102_103". A
                                // response listing SongUid 102 leaves subList holding 101 and 103.
                                List<Song> subList = new List<Song>();

                                // The foreach casts every item to Song, and the SongUid of each
                                // HoldbackInfo element is compared. As in the video path, the
                                // popup below opens only if at least one song survives.
                                foreach (Song song in iList)
                                {
                                    bool isHeldBack = false;
                                    foreach (XElement holdbackElement in holdbackElements)
                                    {
                                        string songUid_forscan = holdbackElement.Element("SongUid").Value;
                                        if (song.SongUid.ToString() == songUid_forscan)
                                        {
                                            isHeldBack = true;
                                        }
                                    }
                                    if (!isHeldBack)
                                    {
                                        subList.Add(song);
                                    }
                                }

                                if (subList.Count > 0)
                                {
                                    DownloadGoods downloadGoods = new DownloadGoods();
                                    downloadGoods.DownloadList = new SelectedItemsIListModel(subList);
                                    downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                                    MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.KTBuyDownload, downloadGoods, KTPopupOptionTypes.Savebox_Period));
                                }
                            }
                            Kies.UI.Dialogs.KiesMessageBox.Show("권리사의 요청에 의해 일정기간 동안 음악감상 서비스가 제한된 일부 곡은 재생목록에서 제외됩니다.", "안내");
                            return;

                        }
                        else
                        {
                            // With no held-back entries, the popup receives this.SelectedItems
                            // rather than the list that was checked.
                            DownloadGoods downloadGoods = new DownloadGoods();
                            downloadGoods.DownloadList = new SelectedItemsIListModel(this.SelectedItems);
                            downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                            MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.KTBuyDownload, downloadGoods, KTPopupOptionTypes.Savebox_Period));
                            return;
                        }
                    }));
                }
                else
                {
                    // A response without a HoldbackInfoList element is logged as a parse failure,
                    // and no popup opens.
                    Kies.Interface.Util.KiesLogger.Log(string.Format("[MusicStore] CheckHoldbackInfo Response : {0}", "xml Parsing Failed"));
                    if (doc.Root.Element("Error") != null)
                    {
                        XElement errorElement = doc.Root.Element("Error").Element("ErrorCode");
                        string errorCode = errorElement != null ? errorElement.Value : null;
                    }
                }
                return;

            };
        }

        /// <summary>
        /// Checks a single item. A Song or MusicVideo supplies its one uid. Any other type leaves
        /// uids empty and is queried as a song, and unlike the list overload the request is always
        /// sent.
        /// </summary>
        private void CheckHoldbackInfo(object param)
        {
            bool isMV = false;

            string url = string.Empty;
            string uids = string.Empty;

            if (param is Song)
            {
                uids = ((Song)param).SongUid;
            }
            else if (param is MusicVideo)
            {
                isMV = true;
                uids = ((MusicVideo)param).MusicVideoUid;
            }

            ST_ServiceCookieHelper.ClearHttpRequestCompletedEvent();

            if (isMV)
            {
                //MV일때 true and song일때 false
                url = string.Format("{0}/mapping.action?key=HoldbackInfo&uidList={1}&contentType=mv", CommonResource.KTDomainName, uids);
            }

            else
            {
                //MV일때 true and song일때 false
                url = string.Format("{0}/mapping.action?key=HoldbackInfo&uidList={1}&contentType=song", CommonResource.KTDomainName, uids);
            }

            // The request is sent before the handler below is attached.
            ST_ServiceCookieHelper.HttpWebRequestAsync(url);

            ST_ServiceCookieHelper.HttpRequestCompleted += (sender, args) =>
            {

                if (args.Data == null)
                {
                    return;
                }

                XDocument doc = XDocument.Parse(args.Data);

                List<XElement> holdbackElements = new List<XElement>();
                XElement holdbackInfoListElement = doc.Root.Element("HoldbackInfoList");

                if (doc.Root.Element("HoldbackInfoList") != null)
                {
                    foreach (XElement element in holdbackInfoListElement.Elements("HoldbackInfo"))
                    {
                        holdbackElements.Add(element);
                    }


                    System.Windows.Threading.Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;

                    dispatcher.BeginInvoke(new System.Action(() =>
                    {
                            // Here any held-back entry stops the download entirely, since the
                            // single item is the only one. The notice box is shown in its place.
                            if (isMV)
                            {
                                if (holdbackElements.Count > 0)
                                {
                                    Kies.UI.Dialogs.KiesMessageBox.Show("권리사의 요청에 의해 일정기간 동안 음악감상 서비스가 제한된 일부 곡은 재생목록에서 제외됩니다.", "안내");
                                    return;
                                }

                                // For a video item, a notify popup is shown first. If the
                                // provider's Popup returns false, the download popup is not
                                // opened.
                                if (param is MusicVideo || param is MusicVideoList)
                                {
                                    IPopupProvider popupPrd = MusicStoreManager.Instance.CPInfo.GetPopupProvider();
                                    PopupParam popupParam = new PopupParam(MusicStorePopupTypes.NotifyWindow, null, "알림");

                                    if (!popupPrd.Popup(popupParam))
                                    {
                                        return;
                                    }
                                }

                                DownloadGoods downloadGoods = new DownloadGoods();
                                
                                downloadGoods.DownloadList = param as IContentsStoreModel;                               
                                downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                                MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.KTBuyDownload, downloadGoods));
                            
                                
                                if (MusicStoreManager.Instance.DisplayingVM.ToString().Contains("WishListVM"))
                                {
                                    MusicStoreManager.Instance.DisplayingVM.RefreshView();
                                    MusicStoreManager.Instance.WishListSubject.UpdateWishList(null);
                                }
                            }
                            else
                            {
                                // The song path applies the same holdback rule, then opens the
                                // buy-download popup with the Savebox_Period option. No wish list
                                // refresh happens on this path.
                                if (holdbackElements.Count > 0)
                                {
                                    Kies.UI.Dialogs.KiesMessageBox.Show("권리사의 요청에 의해 일정기간 동안 음악감상 서비스가 제한된 일부 곡은 재생목록에서 제외됩니다.", "안내");
                                    return;
                                }
                                DownloadGoods downloadGoods = new DownloadGoods();
                                downloadGoods.DownloadList = param as IContentsStoreModel;
                                downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                                MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.KTBuyDownload, downloadGoods, KTPopupOptionTypes.Savebox_Period));
                            }
                        return;

                    }));
                }
                else
                {
                    Kies.Interface.Util.KiesLogger.Log(string.Format("[MusicStore] CheckHoldbackInfo Response : {0}", "xml Parsing Failed"));
                    if (doc.Root.Element("Error") != null)
                    {
                        XElement errorElement = doc.Root.Element("Error").Element("ErrorCode");
                        string errorCode = errorElement != null ? errorElement.Value : null;
                    }
                }
                return;

            };
        }
        
        /// <summary>
        /// The three save-box commands below share one shape and differ only in the popup option:
        /// Savebox_DrmPermanent, Savebox_NonDrm or Savebox_MultiMedia. None of them runs a holdback
        /// check. A known store model is passed as is, and otherwise the selection is wrapped.
        /// </summary>
        private void OnSaveBoxDrmDownload(object param)
        {

            if (param is Song || param is SongList || param is Album || param is AlbumList || param is MusicVideo || param is MusicVideoList)
            {
                DownloadGoods downloadGoods = new DownloadGoods();
                downloadGoods.DownloadList = param as IContentsStoreModel;
                downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                MusicStoreManager.Instance.Popup(new PopupParam(KTPopupTypes.KTMyDownload, downloadGoods, KTPopupOptionTypes.Savebox_DrmPermanent));
                return;
            }
           
            if (this.SelectedItems != null)
            {
                DownloadGoods downloadGoods = new DownloadGoods();
                downloadGoods.DownloadList = new SelectedItemsIListModel(this.SelectedItems);
                downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                MusicStoreManager.Instance.Popup(new PopupParam(KTPopupTypes.KTMyDownload, downloadGoods, KTPopupOptionTypes.Savebox_DrmPermanent));
            }
        }

        private void OnSaveBoxNonDrmDownload(object param)
        {
            if (param is Song || param is SongList || param is Album || param is AlbumList || param is MusicVideo || param is MusicVideoList )
            {
                DownloadGoods downloadGoods = new DownloadGoods();
                downloadGoods.DownloadList = param as IContentsStoreModel;
                downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                MusicStoreManager.Instance.Popup(new PopupParam(KTPopupTypes.KTMyDownload, downloadGoods, KTPopupOptionTypes.Savebox_NonDrm));
                return;
            }

            if (this.SelectedItems != null)
            {
                DownloadGoods downloadGoods = new DownloadGoods();
                downloadGoods.DownloadList = new SelectedItemsIListModel(this.SelectedItems);
                downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                MusicStoreManager.Instance.Popup(new PopupParam(KTPopupTypes.KTMyDownload, downloadGoods, KTPopupOptionTypes.Savebox_NonDrm));
            }
        }
        private void OnSaveBoxMusicVideoDownload(object param)
        {
            if (param is Song || param is SongList || param is Album || param is AlbumList || param is MusicVideo || param is MusicVideoList )
            {
                DownloadGoods downloadGoods = new DownloadGoods();
                downloadGoods.DownloadList = param as IContentsStoreModel;
                downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                MusicStoreManager.Instance.Popup(new PopupParam(KTPopupTypes.KTMyDownload, downloadGoods, KTPopupOptionTypes.Savebox_MultiMedia));
                return;
            }

            if (this.SelectedItems != null)
            {
                DownloadGoods downloadGoods = new DownloadGoods();
                downloadGoods.DownloadList = new SelectedItemsIListModel(this.SelectedItems);
                downloadGoods.MyComputerDirectDragDownload = "NoDirectDrag";
                MusicStoreManager.Instance.Popup(new PopupParam(KTPopupTypes.KTMyDownload, downloadGoods, KTPopupOptionTypes.Savebox_MultiMedia));
            }
        }

        /// <summary>
        /// Kept as a string because the paging control passes page numbers as strings. Initialize
        /// resets it to "1".
        /// </summary>
        private string _currentPageNumber;
        public string CurrentPageNumber
        {
            get
            {
                return _currentPageNumber;
            }
            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        private ICommand _listPagingChangedCommand;
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null) _listPagingChangedCommand = new RelayCommand(param => OnListPagingChanged(param));
                return _listPagingChangedCommand;
            }
        }

        /// <summary>
        /// A non-string argument keeps the current page and re-requests it. The request reuses the
        /// kind chosen by Initialize, with a null second argument and the page number. IsMusic
        /// picks which loading flag is set true and named.
        /// </summary>
        public void OnListPagingChanged(object param)
        {
            string pageNo = param as string;
            if (pageNo != null)
                CurrentPageNumber = pageNo;
            if (IsMusic)
            {
                IsSongListLoading = true;
                this.RequestData(new DataRequestParam(KTDataRequestTypes, null, CurrentPageNumber), ReflectionUtility.GetPropertyName(() => IsSongListLoading));
            }
            else
            {
                IsVideoListLoading = true;
                this.RequestData(new DataRequestParam(KTDataRequestTypes, null, CurrentPageNumber), ReflectionUtility.GetPropertyName(() => IsVideoListLoading));
            }
        }
    }
}
