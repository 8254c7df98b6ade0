/*
 * Runs the plug-in end to end against a local store server on the given port. It points the
 * plug-in's request addresses at that server and initialises the plug-in with folders under the
 * temp directory. Direct requests (string resources, billing, coupons, songs, download info) go
 * through Request, which turns the manager's callback into a blocking call. View models for My
 * Download and My Account are driven through navigation and their commands, and WaitFor polls
 * until they load. Finally one song is downloaded into the audio folder and its size printed. Each
 * step reads the state the earlier ones left: sign-in comes before every account request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.WebData;
using StoreServer;

namespace Host
{
    /// <summary>
    /// Does the host program's part: starts the store-server stand-in, loads the plug-in, signs in
    /// and asks the store for the user's billing info, coupons and songs.
    /// Usage: Host.exe [port] (default 8700).
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // A non-numeric argument makes int.Parse throw FormatException before anything starts;
            // extra arguments are ignored.
            int port = args.Length > 0 ? int.Parse(args[0]) : 8700;
            // Set on the main thread before the server or the plug-in exists, so anything that
            // reads SynchronizationContext.Current on this thread afterwards gets this context.
            SynchronizationContext.SetSynchronizationContext(new HostSynchronizationContext());
            // The using block keeps the server alive for every step below, including the final
            // download, and disposes it only after the file size is printed.
            using (var server = new StoreWebServer(port))
            {
                server.Start();
                // These addresses are set before the plug-in is initialised and before the first
                // request, so every request and notice lookup goes to the local server; each is
                // built from the server's own DomainName.
                KTCommonResource.KTDataRequestUri = server.RequestUri;
                KTCommonResource.KTDataRequestUri_ChargeCash = server.DomainName + "/chargeCash.action";
                KTCommonResource.KTNoticeRequestUri = server.DomainName + "/";
                CommonResource.KTDomainName = server.DomainName;

                // Music and Video are subfolders of one temp folder; the music one is read back
                // later as DefaultAudioFolder and created there.
                var folder = Path.Combine(Path.GetTempPath(), "KTMusicHost");
                new KTMusicStorePlugin.Plugin().Initialize(new KiesPluginHost(Path.Combine(folder, "Music"), Path.Combine(folder, "Video")));
                Console.WriteLine("Plug-in loaded; data provider: {0}", MusicStoreManager.Instance.CPInfo.GetDataProvider().GetType().Name);

                // The returned model is not kept; the text is read back from
                // KTCommonResource.StringResource on the next line.
                Request(DataRequestTypes.KTStringResource);
                Console.WriteLine("String resources: CP_RES0001 = {0}", KTCommonResource.StringResource.CP_RES0001);

                MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.SignIn));
                Console.WriteLine("Signed in as {0}", MusicStoreManager.Instance.CPInfo.GetSignInProvider().GetUserInfo().UserID);

                // If the reply is another model type, the cast throws InvalidCastException. If
                // Request times out, the cast gives null and the following line throws
                // NullReferenceException. The same holds for the casts below.
                var billing = (KTMemberBillingInfo)Request(KTDataRequestTypes.MemberBillingInfo);
                Console.WriteLine("Billing: period ticket until {0}, own-pack downloads left {1}", billing.PeriodExpireDate, billing.OwnPackRemainCnt);

                var coupons = (KTCouponList)Request(KTDataRequestTypes.CouponList);
                Console.WriteLine("Coupons ({0}):", coupons.TotalCount);
                foreach (var coupon in coupons.KTCoupons)
                {
                    Console.WriteLine("  {0} {1} valid until {2}, used: {3}", coupon.ChargeNo, coupon.CouponName, coupon.ValidDate, coupon.UseStatus);
                }

                var songs = (SongList)Request(KTDataRequestTypes.DownloadSongList);
                Console.WriteLine("Purchased songs ({0}), page 1:", songs.TotalCount);
                PrintSongs(songs);

                // NavigateView returns the page's view model at once, but its list arrives later
                // through the data callback, so the next line polls for it.
                var myDownload = (KTMyDownloadVM)MusicStoreManager.Instance.NavigateView(MusicStoreViewTypes.KTMyDownload, new SingleStringModel("Music"));
                WaitFor(() => myDownload.MyDownload_Music_SongList != null);
                Console.WriteLine("My Download, purchased songs, page 1 of {0} songs:", myDownload.MyDownload_Music_SongList.TotalCount);
                PrintSongs(myDownload.MyDownload_Music_SongList);
                // Paging replaces the list object, so comparing references with the first page
                // shows when page 2 has arrived.
                var firstPage = myDownload.MyDownload_Music_SongList;
                myDownload.ListPagingChangedCommand.Execute("2");
                WaitFor(() => myDownload.MyDownload_Music_SongList != firstPage);
                Console.WriteLine("My Download, purchased songs, page 2:");
                PrintSongs(myDownload.MyDownload_Music_SongList);
                // The view model that shows the video tab is taken from DisplayingVM after the
                // command, not from myDownload.
                myDownload.SelectTabCommand.Execute("MusicVideo");
                var videoTab = (KTMyDownloadVM)MusicStoreManager.Instance.DisplayingVM;
                WaitFor(() => videoTab.MyDownload_MusicVideoList != null);
                Console.WriteLine("My Download, music videos:");
                foreach (var video in videoTab.MyDownload_MusicVideoList.MusicVideos)
                {
                    Console.WriteLine("  {0} {1} - {2}", video.MusicVideoUid, video.ArtistName, video.MusicVideoName);
                }

                // The string must match a KTMyAccountParamTypes name exactly. PurchasedHistoryTab
                // makes KTMyAccountVM select tab 0 and load page 1 of PaymentListVM.
                var history = (KTMyAccountVM)MusicStoreManager.Instance.NavigateView(MusicStoreViewTypes.MyInformation, new SingleStringModel("PurchasedHistoryTab"));
                WaitFor(() => history.PaymentListVM.PayList != null);
                Console.WriteLine("My Account, purchase history of today ({0} payments), page 1:", history.PaymentListVM.PayList.TotalCount);
                foreach (var pay in history.PaymentListVM.PayList.PayList)
                {
                    Console.WriteLine("  {0} {1} {2} {3}", pay.PayDate, pay.ServiceName, pay.PayPrice, pay.CurrencyType);
                }
                // RegisteredDeviceTab selects tab 1 and sends a MachineSong request.
                // KTMyAccountVM.OnModelLoaded stores the reply in MyDeviceList, which is what
                // WaitFor checks.
                var devices = (KTMyAccountVM)MusicStoreManager.Instance.NavigateView(MusicStoreViewTypes.RegisteredDeviceMainView, new SingleStringModel("RegisteredDeviceTab"));
                WaitFor(() => devices.MyDeviceList != null);
                Console.WriteLine("My Account, registered devices (tab {0}):", devices.SelectedTabIndex);
                foreach (var device in devices.MyDeviceList.Devices)
                {
                    Console.WriteLine("  {0} {1} {2} registered {3}", device.DeviceSeq, device.DeviceModelName, device.SerialNo, device.RegistDate);
                }

                // One content, S003, with the IsDrm and DrmFileType values sent as given.
                var container = new ContentsContainer { IsDrm = "N", DrmFileType = "1" };
                container.AddContent("S003");
                var downloadInfo = (KTSongListDownloadInfo)Request(KTDataRequestTypes.DownloadMusicInfo, container);
                // First throws InvalidOperationException if the reply lists no songs.
                var song = downloadInfo.KTSongDownloadInfos.First();
                Console.WriteLine("Download info for {0}: {1}", song.SongUid, song.DownloadUrl);
                var musicFolder = KTMusicStorePlugin.Plugin.PluginHost.EnvironVar.DefaultAudioFolder;
                // CreateDirectory does nothing when the folder already exists; the downloader
                // writes the file straight into it.
                Directory.CreateDirectory(musicFolder);
                var downloadProvider = (KTDownloadProvider)MusicStoreManager.Instance.CPInfo.GetDownloadProvider();
                bool arrived = false;
                // Subscribed before the item is queued so no progress report is missed; arrived
                // turns true on the first report at 100 % and stays true.
                downloadProvider.ContentDownloadProcess += (sender, e) =>
                {
                    Console.WriteLine("  {0} {1}% {2}", e.Status, e.CurrentPercentage, e.DisplayItem);
                    arrived |= e.CurrentPercentage == 100;
                };
                // The file name is artist and title joined as they come from the reply, inside the
                // audio folder.
                var downloader = new KTContentsDownloader(song.DownloadUrl, musicFolder + "\\" + song.ArtistName + "-" + song.SongTitle + ".mp3", new List<DownloadSelectItems>(), false, 0, true, null);
                downloadProvider.AddDownloadItem(downloader);
                // Both a 100 % report and an idle web client are awaited. If neither comes within
                // WaitFor's limit, execution continues anyway.
                WaitFor(() => arrived && !downloader._webClient.IsBusy);
                Thread.Sleep(500);
                // FileInfo.Length throws FileNotFoundException if the file was never written.
                Console.WriteLine("File {0}: {1} bytes", downloader.FileFullPath, new FileInfo(downloader.FileFullPath).Length);
            }
            return 0;
        }

        private static void PrintSongs(SongList songs)
        {
            foreach (var song in songs.Songs)
            {
                Console.WriteLine("  {0} {1} - {2}", song.SongUid, song.ArtistName, song.SongName);
            }
        }

        /// <summary>
        /// Waits until a page has what it asked the store for.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            // The condition is tested before each sleep, so a condition already true returns at
            // once. It is tried at most 200 times, 50 ms apart, about 10 seconds in all. Running
            // out of time returns silently, leaving the caller's next line to see whatever state
            // exists then.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Sends a request through the host's request path and waits for its model.
        /// </summary>
        private static IContentsStoreModel Request(Enum type, IContentsStoreModel model = null, string page = "1")
        {
            IContentsStoreModel loaded = null;
            using (var done = new ManualResetEvent(false))
            {
                // The callback stores the model before signalling, so after a successful wait
                // loaded holds the reply. The page is passed as a string, "1" by default.
                MusicStoreManager.Instance.RequestData(new DataRequestParam(type, model, page), args =>
                {
                    loaded = args.Model;
                    done.Set();
                });
                // After 10 seconds without a callback the wait ends and null is returned.
                done.WaitOne(TimeSpan.FromSeconds(10));
            }
            return loaded;
        }
    }
}
