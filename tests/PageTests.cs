/*
 * Drives the My Download and My Account view models by navigating with
 * MusicStoreManager.NavigateView and the parameter models the host would pass. The tests then poll
 * for the lists those views load asynchronously. The Navigate helper asserts and returns the view
 * model's type, so a wrong type fails right away. The tests check which request a string parameter
 * selects, how paging replaces the list object, which tab opens, and what happens with a null or
 * unknown parameter. Expected ids and counts come from the data the fixture's store server serves.
 */
using System.Collections.Generic;
using System.Linq;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.StoreLib.Models;
using Xunit;

namespace KTMusicStorePlugin.Tests
{
    /// <summary>
    /// J6 and J7: the My Download and My Account pages, navigated to as the host does.
    /// </summary>
    [Collection("Store")]
    public class PageTests
    {
        /// <summary>
        /// Taking the fixture makes xUnit build it before any test here runs. Building it starts
        /// the server and signs in.
        /// </summary>
        public PageTests(StoreFixture store)
        {
        }

        private static T Navigate<T>(MusicStoreViewTypes viewType, IContentsStoreModel model)
        {
            // Assert.IsType both checks the type and returns the object already cast, so callers
            // get the typed view model.
            return Assert.IsType<T>(MusicStoreManager.Instance.NavigateView(viewType, model));
        }

        [Fact]
        public void MyDownloadLoadsTheChosenListAndPagesThroughIt()
        {
            // The name carries surrounding spaces. The assertions below show it still selects the
            // own-pack request.
            var page = Navigate<KTMyDownloadVM>(MusicStoreViewTypes.KTMyDownload, new SingleStringModel(" MusicOwnpack "));
            StoreFixture.WaitFor(() => page.MyDownload_Music_SongList != null);
            Assert.Equal(new[] { "S025", "S026", "S027" }, page.MyDownload_Music_SongList.Songs.Select(s => s.SongUid));
            Assert.Equal(KTDataRequestTypes.MyDownload_Music_Ownpack, page.KTDataRequestTypes);
            Assert.False(page.IsSongListLoading);

            page = Navigate<KTMyDownloadVM>(MusicStoreViewTypes.KTMyDownload, new SingleStringModel("Music"));
            StoreFixture.WaitFor(() => page.MyDownload_Music_SongList != null);
            var first = page.MyDownload_Music_SongList;
            // The first page holds 15 songs, and page 2 starts at S016. For example, with 20
            // songs, page 2 holds S016 to S020.
            Assert.Equal(15, first.Songs.Count);
            // Page numbers are passed to the command as strings, and CurrentPageNumber keeps that
            // form.
            page.ListPagingChangedCommand.Execute("2");
            StoreFixture.WaitFor(() => page.MyDownload_Music_SongList != first);
            Assert.Equal("S016", page.MyDownload_Music_SongList.Songs.First().SongUid);
            Assert.Equal("2", page.CurrentPageNumber);
        }

        [Fact]
        public void MyDownloadTabAndFallback()
        {
            var songs = Navigate<KTMyDownloadVM>(MusicStoreViewTypes.KTMyDownload, new SingleStringModel("Music"));
            // Selecting a tab navigates to another view model. It is read back from DisplayingVM,
            // because the songs instance is not reused.
            songs.SelectTabCommand.Execute("MusicVideo");
            var videos = Assert.IsType<KTMyDownloadVM>(MusicStoreManager.Instance.DisplayingVM);
            StoreFixture.WaitFor(() => videos.MyDownload_MusicVideoList != null);
            // The MusicVideo tab has index 1.
            Assert.Equal(1, videos.SelectedTabIndex);
            Assert.Equal(new[] { "M001", "M002", "M003" }, videos.MyDownload_MusicVideoList.MusicVideos.Select(v => v.MusicVideoUid));

            // A null parameter falls back to the plain download song list request.
            var fallback = Navigate<KTMyDownloadVM>(MusicStoreViewTypes.KTMyDownload, null);
            StoreFixture.WaitFor(() => fallback.MyDownload_Music_SongList != null);
            Assert.Equal(KTDataRequestTypes.DownloadSongList, fallback.KTDataRequestTypes);
        }

        [Fact]
        public void MyDownloadPlayAndUnlimitedDownloadDoNothingWithAnEmptySelection()
        {
            var songs = Navigate<KTMyDownloadVM>(MusicStoreViewTypes.KTMyDownload, new SingleStringModel("Music"));
            StoreFixture.WaitFor(() => songs.MyDownload_Music_SongList != null);
            // With an empty selection, both commands must return without throwing. The test has no
            // assertion beyond that.
            songs.SelectedItems = new List<object>();
            songs.PlayBackCommand.Execute(null);
            songs.SaveBoxUnlimitedDownloadCommand.Execute(null);
        }

        [Fact]
        public void MyAccountOpensTheTabItsParamNames()
        {
            // Each navigation below uses a different view type, but the tab index follows the name
            // in the model: purchase history 0, devices 1, season tickets 2.
            var history = Navigate<KTMyAccountVM>(MusicStoreViewTypes.MyInformation, new SingleStringModel("PurchasedHistoryTab"));
            StoreFixture.WaitFor(() => history.PaymentListVM.PayList != null);
            Assert.Equal(0, history.SelectedTabIndex);
            // 22 payments today, and one more once the package payment test has run.
            var total = int.Parse(history.PaymentListVM.PayList.TotalCount);
            Assert.InRange(total, 22, 23);
            // The history shows 20 payments per page, so page 2 holds the rest. For example, 22
            // payments leave 2 on page 2.
            Assert.Equal(20, history.PaymentListVM.PayList.PayList.Count());
            var firstPage = history.PaymentListVM.PayList;
            history.PaymentListVM.ListPagingChangedCommand.Execute("2");
            StoreFixture.WaitFor(() => history.PaymentListVM.PayList != firstPage);
            Assert.Equal(total - 20, history.PaymentListVM.PayList.PayList.Count());

            var devices = Navigate<KTMyAccountVM>(MusicStoreViewTypes.RegisteredDeviceMainView, new SingleStringModel("RegisteredDeviceTab"));
            StoreFixture.WaitFor(() => devices.MyDeviceList != null);
            Assert.Equal(1, devices.SelectedTabIndex);
            Assert.Equal("SN-0001", devices.MyDeviceList.Devices.First().SerialNo);

            var tickets = Navigate<KTMyAccountVM>(MusicStoreViewTypes.KTMachineManageView, new SingleStringModel("SeasonTicketTab"));
            StoreFixture.WaitFor(() => tickets.CurrentServiceList != null);
            Assert.Equal(2, tickets.SelectedTabIndex);
            Assert.Contains(tickets.CurrentServiceList.KTGoods, g => g.GoodsName == "Own Pack 40 songs");
        }

        [Fact]
        public void MyAccountFallsBackToThePurchaseHistoryOnlyWithoutAName()
        {
            // A null parameter still opens and loads the purchase history.
            var noName = Navigate<KTMyAccountVM>(MusicStoreViewTypes.MyInformation, null);
            StoreFixture.WaitFor(() => noName.PaymentListVM.PayList != null);

            var wrongName = Navigate<KTMyAccountVM>(MusicStoreViewTypes.MyInformation, new SingleStringModel("NoSuchTab"));
            // An unknown tab name loads nothing, so there is no value to wait for. The test sleeps
            // half a second and then checks that all three lists are still null.
            System.Threading.Thread.Sleep(500);
            Assert.Null(wrongName.PaymentListVM.PayList);
            Assert.Null(wrongName.MyDeviceList);
            Assert.Null(wrongName.CurrentServiceList);
        }
    }
}
