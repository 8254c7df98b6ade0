/*
 * Checks that the fixture's plug-in load registered each provider type and signed in. It then
 * sends requests through the manager's request path and confirms that paged lists, error replies
 * and notices come back as typed models.
 */
using System.Linq;
using Kies.Plugin.MusicStore.CP.KTMusic;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.StoreLib.Models;
using Xunit;

namespace KTMusicStorePlugin.Tests
{
    /// <summary>
    /// J1: the plug-in's start, and the host's request path to the store (and the notice host) and back.
    /// </summary>
    [Collection("Store")]
    public class PluginTests
    {
        private readonly StoreFixture _store;

        public PluginTests(StoreFixture store)
        {
            _store = store;
        }

        [Fact]
        public void LoadingThePluginRegistersItsProviders()
        {
            var cpInfo = MusicStoreManager.Instance.CPInfo;
            // The manager holds the very plug-in instance the fixture created, not a copy.
            Assert.Same(_store.Plugin, MusicStoreManager.Instance.Plugin);
            Assert.NotNull(KTMusicStorePlugin.Plugin.PluginHost);
            Assert.IsType<KTDataProvider>(cpInfo.GetDataProvider());
            Assert.IsType<KTNavigationProvider>(cpInfo.GetNavigationProvider());
            Assert.IsType<KTPopupProvider>(cpInfo.GetPopupProvider());
            Assert.IsType<KTDownloadProvider>(cpInfo.GetDownloadProvider());
            Assert.IsType<KTSignInProvider>(cpInfo.GetSignInProvider());
            // The sign-in popup the fixture opened leaves the provider in the signed-in state.
            Assert.True(cpInfo.GetSignInProvider().GetSignInState());
        }

        [Fact]
        public void PagedListRoundTrip()
        {
            // Page "2" of 20 songs yields S016 to S020, matching the 15-per-page paging the My
            // Download page shows.
            var songs = Assert.IsType<SongList>(StoreFixture.Request(KTDataRequestTypes.DownloadSongList, page: "2").Model);
            Assert.Equal("20", songs.TotalCount);
            Assert.Equal(new[] { "S016", "S017", "S018", "S019", "S020" }, songs.Songs.Select(s => s.SongUid));
        }

        [Fact]
        public void ErrorReplyRoundTrip()
        {
            // The server answers this request type with an error. The reply still carries the
            // original request parameter, so the caller can tell which request failed.
            var loaded = StoreFixture.Request(KTDataRequestTypes.MachinePcInfo);
            Assert.IsType<Error>(loaded.Model);
            Assert.Equal(KTDataRequestTypes.MachinePcInfo, loaded.DataRequestParam.DataRequestType);
        }

        [Fact]
        public void NoticesRoundTripFromTheNoticeHost()
        {
            var notice = Assert.IsType<ServiceAvailabilityNotice>(StoreFixture.Request(DataRequestTypes.NoticeInfo).Model);
            Assert.Equal("Store maintenance", notice.Title);
            Assert.Equal("03:00-05:00", notice.Period);

            var mobile = Assert.IsType<NoticeQuavilorMobilService>(StoreFixture.Request(DataRequestTypes.MobileServiceNotice).Model);
            Assert.Equal("before", mobile.State);
            // The login URL is built from the server's domain name, so it follows whatever port
            // the fixture picked.
            Assert.Equal(_store.Server.DomainName + "/login.action", mobile.LoginURL);
        }
    }
}
