// Stand-in for the host program, which is not available here: the music store's manager, its
// request path, popups and navigation, and its shared values (Kies.Plugin.MusicStore.Core), as far
// as the plug-in uses them. The stand-in has no window: it shows no view and answers its own
// popups as a user who declines would, and cash charging is billing, which stays unpaid here.
using System;
using System.Net;
using System.Text;
using System.Threading;
using Kies.Interface.Framework;
using Kies.Interface.Util;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.StoreLib;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.WebData;

namespace Kies.Plugin.MusicStore.Core
{
    /// <summary>
    /// The music store: it holds the registered content provider and serves its requests, pages
    /// and popups.
    /// </summary>
    public class MusicStoreManager : ContentsStoreManager
    {
        #region Fields

        private string _downloadMusicFolderPath;
        private string _downloadVideoFolderPath;

        #endregion

        #region Properties

        public static MusicStoreManager Instance { get; } = new MusicStoreManager();

        /// <summary>
        /// The plug-in that registered its content provider.
        /// </summary>
        public IPlugin Plugin { get; private set; }

        /// <summary>
        /// The page shown last.
        /// </summary>
        public INavigatableVM DisplayingVM { get; private set; }

        /// <summary>
        /// The view of the page shown last; null while the store has no window.
        /// </summary>
        public object DisplayingView { get; private set; }

        /// <summary>
        /// True when the store has a window to show pages in; this stand-in has none.
        /// </summary>
        public bool HasWindow { get; set; }

        public WishListSubject WishListSubject { get; } = new WishListSubject();

        /// <summary>
        /// The state of the mobile-service notice ("before" or "after" the services joined).
        /// </summary>
        public string QuavilorMobieNoticeState { get; set; } = string.Empty;

        /// <summary>
        /// The day on which the user asked not to see the notices again.
        /// </summary>
        public DateTime? TodayNotPopupDate { get; private set; }

        #endregion

        #region Content provider

        /// <summary>
        /// Registers a plug-in's content provider; the store serves it from now on.
        /// </summary>
        public void RegisterContentsProvider(IPlugin plugin, ICPInfo cpInfo)
        {
            Plugin = plugin;
            CPInfo = cpInfo;
        }

        /// <summary>
        /// The request path: the provider's address for the request, an HTTP GET, the provider's
        /// parse of the reply (a failed fetch hands it null), then the caller's callback, on the
        /// caller's synchronization context when it has one.
        /// </summary>
        public void RequestData(IDataRequestParam dataRequestParam, Action<ModelLoadedEventArgs> onModelLoaded)
        {
            var context = SynchronizationContext.Current;
            ThreadPool.QueueUserWorkItem(state =>
            {
                IContentsStoreModel model = null;
                try
                {
                    var dataProvider = CPInfo.GetDataProvider();
                    string document = null;
                    try
                    {
                        using (var webClient = new WebClient { Encoding = Encoding.UTF8 })
                        {
                            document = webClient.DownloadString(dataProvider.GetUri(dataRequestParam));
                        }
                    }
                    catch (WebException e)
                    {
                        KiesLogger.Log("[RequestData] " + e.Message);
                    }
                    model = dataProvider.ParseData(dataRequestParam, document);
                }
                catch (Exception e)
                {
                    KiesLogger.Log("[RequestData] " + dataRequestParam.DataRequestType + ": " + e);
                }
                var args = new ModelLoadedEventArgs(dataRequestParam, model);
                if (context != null)
                {
                    context.Post(s => onModelLoaded(args), null);
                }
                else
                {
                    onModelLoaded(args);
                }
            });
        }

        /// <summary>
        /// Goes to a page: the provider creates its view model, and its view when the store has a
        /// window.
        /// </summary>
        public INavigatableVM NavigateView(Enum viewType, IContentsStoreModel model)
        {
            var navigationProvider = CPInfo.GetNavigationProvider();
            DisplayingVM = navigationProvider.CreateVM(new NavigationParam(viewType, model));
            DisplayingView = HasWindow && navigationProvider is MusicStoreNavigationBase
                ? ((MusicStoreNavigationBase)navigationProvider).CreateView(DisplayingVM)
                : null;
            return DisplayingVM;
        }

        /// <summary>
        /// Shows a popup. The store's own popups are answered here; every other type is the
        /// content provider's.
        /// </summary>
        public bool Popup(IPopupParam popupParam)
        {
            if (popupParam.PopupType is MusicStorePopupTypes)
            {
                switch ((MusicStorePopupTypes)popupParam.PopupType)
                {
                    case MusicStorePopupTypes.SignIn:
                        return CPInfo.GetSignInProvider().SignIn();

                    case MusicStorePopupTypes.ChargeCash:
                    case MusicStorePopupTypes.MBFusion:
                    case MusicStorePopupTypes.NotifyWindow:
                        KiesLogger.Log("[Popup] " + popupParam.PopupType + " is not available here");
                        return false;
                }
            }
            return CPInfo.GetPopupProvider().Popup(popupParam);
        }

        #endregion

        #region Settings

        public string GetDownloadMusicFolderPath()
        {
            return _downloadMusicFolderPath;
        }

        public string GetDownloadVideoFolderPath()
        {
            return _downloadVideoFolderPath;
        }

        public bool SetDownloadMusicFolderPath(string path)
        {
            _downloadMusicFolderPath = path;
            return true;
        }

        public bool SetDownloadVideoFolderPath(string path)
        {
            _downloadVideoFolderPath = path;
            return true;
        }

        /// <summary>
        /// Keeps the day on which the notices are not to be shown again.
        /// </summary>
        public void SetIsTodayNotPopup(DateTime day)
        {
            TodayNotPopupDate = day;
        }

        #endregion
    }

    /// <summary>
    /// Tells the wish-list page that the wish list changed.
    /// </summary>
    public class WishListSubject
    {
        public event EventHandler WishListUpdated;

        public void UpdateWishList(object changedItem)
        {
            WishListUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The music store's shared values.
    /// </summary>
    public static class CommonResource
    {
        /// <summary>
        /// The store's own strings.
        /// </summary>
        public class StringResource : Kies.Plugin.MusicStore.Models.CommonResource.StringResource
        {
        }

        /// <summary>
        /// The store's address, without a trailing slash.
        /// </summary>
        public static string KTDomainName { get; set; }

        /// <summary>
        /// The store's settings, filled in place by the StoreSetting reply.
        /// </summary>
        public static StoreSetting StoreSetting { get; } = new StoreSetting();

        /// <summary>
        /// The terms a user agrees to before buying.
        /// </summary>
        public static Agreements Agreements { get; } = new Agreements();
    }

    /// <summary>
    /// The terms for each kind of service; the store loads them (GoodsAgreement request).
    /// </summary>
    public class Agreements : IContentsStoreModel
    {
        private readonly System.Collections.Generic.Dictionary<string, string> _agreements = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// The terms for a service type; empty when none were loaded.
        /// </summary>
        public string OnTypeAgreement(string serviceType)
        {
            string agreement;
            return serviceType != null && _agreements.TryGetValue(serviceType, out agreement) ? agreement : string.Empty;
        }

        internal void SetAgreement(string serviceType, string agreement)
        {
            _agreements[serviceType] = agreement;
        }
    }

    /// <summary>
    /// The store's popups. Values a content provider shares with its own popup types are equal
    /// to them (KTBuyDownload is the provider's download popup).
    /// </summary>
    public enum MusicStorePopupTypes
    {
        NotifyWindow = 1,
        ChargeCash = 2,
        SignIn = 3,
        KTBuyDownload = 5,
        MBFusion = 7,
        DRMSupply = 8
    }

    /// <summary>
    /// The store's pages. Values a content provider shares with its own view types are equal to
    /// them (25 is its account page, 26 its download page).
    /// </summary>
    public enum MusicStoreViewTypes
    {
        SearchSong = 1,
        GenreRoute = 2,
        ArtistDetail = 3,
        AlbumDetail = 4,
        MusicVideoDetail = 5,
        MyInformation = 25,
        KTMachineManageView = 25,
        RegisteredDeviceMainView = 25,
        KTMyDownload = 26
    }

    /// <summary>
    /// The store's request types.
    /// </summary>
    public enum DataRequestTypes
    {
        AlbumContents,
        AreaList,
        ArtistID,
        ArtistOnlyOnKTSongList,
        ArtistRelatedArtist,
        ArtistSearch,
        ArtistSearch2,
        ArtistSearchSummary,
        ArtistSecretSongList,
        ArtistSignatureSongList,
        ArtistThemeSongList,
        BbsContents,
        BbsList,
        Bootsvideo,
        Bootsvideo2,
        BuyPackageMVList,
        BuyPackageSongList,
        CP1ManMusicForYou,
        CP8ManMusicForYou,
        CartAdd,
        CartDelete,
        CategoryList,
        CommentList,
        CustomList,
        DisplayVersionNewMusicVideoRightNow,
        DownloadMusicVideoList,
        DownloadSongList,
        FaqContents,
        FaqList,
        GenreBestMusicVideoList,
        GenreFitMusicVideoList,
        GenreHotSongList,
        GenreHotSongList2,
        GenreMusicVideoList,
        GenreNewMusicVideoList2,
        GenreNewSongList,
        GenrePopularMusicVideoList,
        GenrePromotionMusicVideoList,
        GoodsAgreement,
        HiddenBestMusicRightNow,
        JIDCheck,
        KTStringResource,
        MachinePcList,
        MobileServiceNotice,
        MusicHistory,
        MusicVideoContents,
        MusicVideoSearch2,
        NewMusicVideoList,
        NoticeInfo,
        PcRegist,
        RecentListenedAlbumList,
        RecentListenedAlbumSearchList,
        RecentListenedArtistSearchList,
        RecentListenedItemList,
        RecentListenedMusicVideoList,
        RecentListenedMusicVideoSearchList,
        RecentListenedMusicVideoSearchList2,
        RecentListenedVideoAlbumSearchList2,
        RecentListenedVideoArtistSearchList,
        RecentMusicVideoSearchList,
        RecentRecommendedForYouList2,
        RecommendedMusicVideoList,
        ReviewAverageForAlbum,
        ReviewEvalDelete,
        ReviewEvalInsert,
        ReviewEvalUpdate,
        ReviewInfoForAlbum,
        SearchResultCount,
        StoreInfo,
        StoreSetting,
        StreamingSongInfo,
        StringResource,
        TodaysStar,
        TodaysStarSongList,
        TopRatedItemList,
        VideoPlayList,
        WishListHeader,
    }
}
