/*
 * Tests the download provider and the re-download popup against the local store server that the
 * shared fixture starts. Each test gets its URLs or song lists through StoreFixture.Request, hands
 * work to the provider or a popup view model, and then polls with StoreFixture.WaitFor, because
 * progress and completion arrive on other threads. The Downloader helper installs a
 * HostSynchronizationContext on the calling thread before building a downloader. All classes in
 * the "Store" collection share one fixture and its server state, so these tests must not assume
 * the server is fresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.StoreLib.Popup;
using Xunit;

namespace KTMusicStorePlugin.Tests
{
    /// <summary>
    /// J5 and J9: the download provider and the re-download popup. A download's completion
    /// needs WPF, which is not here; the host's UI-thread stand-in logs its failure.
    /// </summary>
    [Collection("Store")]
    public class DownloadTests
    {
        /// <summary>
        /// The plug-in load done by the fixture registered this provider. PluginTests asserts its
        /// exact type, which is why the cast holds.
        /// </summary>
        private readonly KTDownloadProvider _provider = (KTDownloadProvider)MusicStoreManager.Instance.CPInfo.GetDownloadProvider();
        /// <summary>
        /// Downloaded files are written into the default audio folder of the plug-in host that the
        /// fixture passed to Initialize.
        /// </summary>
        private readonly string _folder = KTMusicStorePlugin.Plugin.PluginHost.EnvironVar.DefaultAudioFolder;

        public DownloadTests(StoreFixture store)
        {
            // Directory.CreateDirectory does nothing when the folder already exists, so repeating
            // it for every test does no harm.
            StoreFixture.Request(DataRequestTypes.KTStringResource);
            Directory.CreateDirectory(_folder);
        }

        /// <summary>
        /// A downloader whose completion goes to the host's UI-thread stand-in.
        /// </summary>
        private KTContentsDownloader Downloader(string url, string name)
        {
            // The context is set on this thread before the constructor runs, so the downloader
            // finds it as the current context.
            SynchronizationContext.SetSynchronizationContext(new HostSynchronizationContext());
            // The target path is the folder, a backslash, the name and ".mp3". For example, the
            // name "S002" gives <folder>\S002.mp3.
            return new KTContentsDownloader(url, _folder + "\\" + name + ".mp3", new List<DownloadSelectItems>(), false, 0, true, null);
        }

        [Fact]
        public void ProviderStartsAQueuedDownloadAndHandsOnItsProgress()
        {
            var container = new ContentsContainer { IsDrm = "Y", DrmFileType = "1" };
            container.AddContent("S002");
            // Single throws unless the server answers this one-content container with exactly one
            // download entry.
            var song = ((KTSongListDownloadInfo)StoreFixture.Request(KTDataRequestTypes.DownloadMusicInfo, container).Model).KTSongDownloadInfos.Single();
            var downloader = Downloader(song.DownloadUrl, "S002");
            int percentage = 0;
            _provider.ContentDownloadProcess += (sender, e) =>
            {
                // Other downloads can raise the same provider event, so only progress whose sender
                // is this downloader is recorded.
                if (sender == downloader)
                    percentage = e.CurrentPercentage;
            };

            _provider.AddDownloadItem(downloader);
            // The wait needs both the last progress value and an idle web client, so the file is
            // read only after the transfer has ended.
            StoreFixture.WaitFor(() => percentage == 100 && !downloader._webClient.IsBusy);
            // The saved file must equal, byte for byte, a direct fetch of the same URL.
            Assert.Equal(new WebClient().DownloadData(song.DownloadUrl), File.ReadAllBytes(downloader.FileFullPath));
        }

        [Fact]
        public void DownloadCancelStopsTheRunningDownloads()
        {
            // Port 0 lets the system pick a free loopback port. The listener accepts the
            // connection but never replies, so the download stays busy until it is cancelled.
            var silentServer = new TcpListener(IPAddress.Loopback, 0);
            silentServer.Start();
            var accepted = silentServer.AcceptTcpClientAsync();
            var downloader = Downloader("http://127.0.0.1:" + ((IPEndPoint)silentServer.LocalEndpoint).Port + "/download.action?uid=S001", "held");

            _provider.AddDownloadItem(downloader);
            // IsBusy is checked only after the provider has actually connected, which is allowed
            // up to ten seconds.
            Assert.True(accepted.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(downloader._webClient.IsBusy);
            _provider.DownloadCancel();
            // Cancelling must bring the web client back to idle within WaitFor's ten seconds.
            StoreFixture.WaitFor(() => !downloader._webClient.IsBusy);
            accepted.Result.Close();
            silentServer.Stop();
        }

        [Fact]
        public void ReDownloadPopupLoadsTheSaveBoxItemsAndAsksForTheOnesLeft()
        {
            SynchronizationContext.SetSynchronizationContext(new HostSynchronizationContext());
            // Three songs are picked by id from the full download list and handed to the popup as
            // the selection.
            var songs = ((SongList)StoreFixture.Request(KTDataRequestTypes.DownloadSongList).Model).Songs.Where(s => s.SongUid == "S003" || s.SongUid == "S004" || s.SongUid == "S005").ToList();
            var goods = new DownloadGoods { DownloadList = new SelectedItemsIListModel(songs), MyComputerDirectDragDownload = "NoDirectDrag" };
            var popup = new KTMyDownloadPopupVM(string.Empty, true, false, true, new PopupParam(KTPopupTypes.KTMyDownload, goods, KTPopupOptionTypes.Savebox_NonDrm));
            // The popup loads its list asynchronously after construction, so the list is polled
            // until it appears.
            StoreFixture.WaitFor(() => popup.MyDownload_Music_SongList != null);
            Assert.Equal(new[] { "S003", "S004", "S005" }, popup.MyDownload_Music_SongList.KTSongDownloadInfos.Select(s => s.SongUid));
            // The count text is the resource format string filled with 3, one for each selected
            // song.
            Assert.Equal(string.Format(KTCommonResource.StringResource.CP_RES0216, 3), popup.PurchasedContentsCountString);

            var first = popup.MyDownload_Music_SongList;
            // Removing the last entry (S005) makes the popup load a new list object. That is why
            // the wait compares references with the first list.
            popup.RemoveContentsComamnad.Execute(first.KTSongDownloadInfos.Last());
            StoreFixture.WaitFor(() => popup.MyDownload_Music_SongList != null && popup.MyDownload_Music_SongList != first);
            Assert.Equal(2, popup.TotalContentCount);

            // Each call asks the server again for billing info, so WaitFor sees the live remaining
            // count.
            int OwnPackLeft() => int.Parse(((KTMemberBillingInfo)StoreFixture.Request(KTDataRequestTypes.MemberBillingInfo).Model).OwnPackRemainCnt);
            var before = OwnPackLeft();
            popup.DownloadContentsCommand.Execute(null);
            // The count drops by two, one for each song still in the popup after the removal.
            StoreFixture.WaitFor(() => OwnPackLeft() == before - 2);
            var ownPack = ((SongList)StoreFixture.Request(KTDataRequestTypes.MyDownload_Music_Ownpack).Model).Songs.Select(s => s.SongUid).ToList();
            Assert.Contains("S003", ownPack);
            Assert.DoesNotContain("S005", ownPack);
        }
    }
}
