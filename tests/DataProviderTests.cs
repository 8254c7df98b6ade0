/*
 * Drives the store data provider the way the host does. Each test builds a DataRequestParam from a
 * request-type enum value, an optional model and a page. It then either feeds a canned XML reply
 * through ParseData and checks the typed model, or asks GetUri for the query and compares the part
 * after the shared request prefix. xUnit runs tests in the Store collection one at a time, which
 * matters because some parses fill shared static objects such as KTCommonResource.StringResource
 * and CommonResource.StoreSetting.
 */
using System;
using System.Linq;
using Kies.Plugin.MusicStore.CP.KTMusic;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.WebData;
using Xunit;

namespace KTMusicStorePlugin.Tests
{
    /// <summary>
    /// KTDataProvider as the host calls it: GetUri for a request, ParseData for its reply.
    /// </summary>
    [Collection("Store")]
    public class DataProviderTests
    {
        /// <summary>
        /// xUnit builds a new class instance for every fact, so each test gets its own provider.
        /// Static state it writes is not reset by this.
        /// </summary>
        private readonly KTDataProvider _provider = new KTDataProvider();

        /// <summary>
        /// The enum value alone picks which model type comes back, so callers check the concrete
        /// type with Assert.IsType before reading fields.
        /// </summary>
        private IContentsStoreModel Parse(Enum type, string xml)
        {
            return _provider.ParseData(new DataRequestParam(type), xml);
        }

        /// <summary>
        /// Strips KTCommonResource.KTDataRequestUri so expected strings begin at the command name;
        /// Substring throws if GetUri returns something shorter than that prefix. The page defaults
        /// to "1", which is why calls without a page expect currentPage=1.
        /// </summary>
        private string Uri(Enum type, IContentsStoreModel model = null, string page = "1")
        {
            return _provider.GetUri(new DataRequestParam(type, model, page)).Substring(KTCommonResource.KTDataRequestUri.Length);
        }

        #region ParseData

        [Fact]
        public void ErrorReplyAndNullReply()
        {
            // An Error element is returned as an Error model even though the request was for a
            // coupon list.
            var error = Parse(KTDataRequestTypes.CouponList, "<Root><Error><ErrorCode>E01</ErrorCode><ErrorMsg>no session</ErrorMsg></Error></Root>");
            Assert.Equal("no session", Assert.IsType<Error>(error).ErrorMsg);

            // A null reply produces a Result with code "0" and a message that names the request
            // type, here "CouponList is null".
            var result = Assert.IsType<Result>(Parse(KTDataRequestTypes.CouponList, null));
            Assert.Equal("0", result.ResultCode);
            Assert.Equal("CouponList is null", result.Message);
        }

        [Fact]
        public void CouponListAndCouponResults()
        {
            // Values are trimmed, so " Free song " becomes "Free song". Elements missing from the
            // reply, like UseStatus, come back as empty strings rather than null.
            var list = Assert.IsType<KTCouponList>(Parse(KTDataRequestTypes.CouponList,
                "<Root><PageInfo><TotalCount>7</TotalCount></PageInfo><CouponList><Coupon><CouponName> Free song </CouponName><ChargeNo>C9</ChargeNo></Coupon></CouponList></Root>"));
            Assert.Equal("7", list.TotalCount);
            var coupon = list.KTCoupons.Single();
            Assert.Equal("Free song", coupon.CouponName);
            Assert.Equal("C9", coupon.ChargeNo);
            Assert.Equal(string.Empty, coupon.UseStatus);

            // The coupon registration outcome is read from RegistCouponInfo and returned as a
            // plain Result.
            var registered = Assert.IsType<Result>(Parse(KTDataRequestTypes.RegistCoupon,
                "<Root><RegistCouponInfo><ResultCode>Fail</ResultCode><Message>used</Message></RegistCouponInfo></Root>"));
            Assert.Equal("Fail", registered.ResultCode);
            Assert.Equal("used", registered.Message);
        }

        [Fact]
        public void BillingInfoForEveryPaymentAndRemainCoin()
        {
            const string xml = "<Root><BillingInfo><ResultMessage>Success</ResultMessage><Pay><PackageName>Pack</PackageName><PayPrice>900</PayPrice><PayTool>cash</PayTool></Pay>"
                               + "<AccountInfo><Cash>100</Cash><Point>5</Point></AccountInfo></BillingInfo></Root>";
            // All four request types go through the same billing parser, so one reply must give
            // identical models. PackageName lands in Pay.ServiceName and PayTool in
            // Pay.CurrencyType.
            foreach (var type in new[] { KTDataRequestTypes.RemainCoin, KTDataRequestTypes.Payment_BuySongs, KTDataRequestTypes.Payment_BuyVideos, KTDataRequestTypes.PayPackageResult })
            {
                var billing = Assert.IsType<KTBillingInfo>(Parse(type, xml));
                Assert.Equal("Success", billing.ResultMessage);
                Assert.Equal("Pack", billing.Pay.ServiceName);
                Assert.Equal("cash", billing.Pay.CurrencyType);
                Assert.Equal("100", billing.Cash);
                Assert.Equal("5", billing.Point);
            }

            // An empty BillingInfo leaves Pay and Cash null instead of empty, so billing consumers
            // must check for null.
            var noPay = Assert.IsType<KTBillingInfo>(Parse(KTDataRequestTypes.RemainCoin, "<Root><BillingInfo /></Root>"));
            Assert.Null(noPay.Pay);
            Assert.Null(noPay.Cash);
        }

        [Fact]
        public void SongAndMusicVideoDownloadInfo()
        {
            // Cash is absent from this reply and reads as an empty string.
            var songs = Assert.IsType<KTSongListDownloadInfo>(Parse(KTDataRequestTypes.DownloadMusicInfo,
                "<Root><DrmTotalPrice>1200</DrmTotalPrice><OwnPackRemainCnt>3</OwnPackRemainCnt><SongList><Song><SongUid>S1</SongUid><DownloadUrl>http://x/d?u=S1</DownloadUrl><PeriodPossible>Y</PeriodPossible></Song></SongList></Root>"));
            Assert.Equal("1200", songs.DrmTotalPrice);
            Assert.Equal("3", songs.OwnPackRemainCnt);
            Assert.Equal(string.Empty, songs.Cash);
            var song = songs.KTSongDownloadInfos.Single();
            Assert.Equal("http://x/d?u=S1", song.DownloadUrl);
            Assert.Equal("Y", song.PeriodPossible);

            // Here MusicVideo elements sit directly under Root with no list wrapper, and Cash is
            // taken from AccountInfo.
            var videos = Assert.IsType<KTMusicVideoListDownloadInfo>(Parse(KTDataRequestTypes.DownloadMusicVideoContentList_SaveBox,
                "<Root><TotalPrice>500</TotalPrice><AccountInfo><Cash>20</Cash></AccountInfo><MusicVideo><MusicVideoUid>M1</MusicVideoUid><SupportedFileRate>4x3,16x9</SupportedFileRate></MusicVideo></Root>"));
            Assert.Equal("500", videos.TotalPrice);
            Assert.Equal("20", videos.Cash);
            // With supported rates "4x3,16x9" the flag is true.
            Assert.True(videos.KTMusicVideoDownloadInfos.Single().IsSupportWideScreen);
        }

        [Fact]
        public void MemberBillingPayListDevicesAndGoods()
        {
            // StreamingExpireDate is missing from this reply and comes back empty.
            var member = Assert.IsType<KTMemberBillingInfo>(Parse(KTDataRequestTypes.MemberBillingInfo,
                "<Root><BillingInfo><PeriodExpireDate>20270101</PeriodExpireDate><OwnPackRemainCnt>4</OwnPackRemainCnt></BillingInfo></Root>"));
            Assert.Equal("20270101", member.PeriodExpireDate);
            Assert.Equal("4", member.OwnPackRemainCnt);
            Assert.Equal(string.Empty, member.StreamingExpireDate);

            var pays = Assert.IsType<KTPayList>(Parse(KTDataRequestTypes.BillingUseList,
                "<Root><PageInfo><TotalCount>21</TotalCount></PageInfo><PayList><Pay><ServiceName>Season</ServiceName><PayPrice>3000</PayPrice></Pay></PayList></Root>"));
            Assert.Equal("21", pays.TotalCount);
            Assert.Equal("3000", pays.PayList.Single().PayPrice);

            // The MachineSong request type returns the user's registered device list.
            var devices = Assert.IsType<KTMyDeviceList>(Parse(KTDataRequestTypes.MachineSong,
                "<Root><DeviceList><Device><DeviceModelName>Phone</DeviceModelName><SerialNo>123</SerialNo></Device></DeviceList></Root>"));
            Assert.Equal("123", devices.Devices.Single().SerialNo);

            var goods = Assert.IsType<KTGoodsInfo>(Parse(KTDataRequestTypes.CurrentServiceList,
                "<Root><PageInfo><CurrentPage>1</CurrentPage><TotalCount>1</TotalCount></PageInfo><GoodsList><Goods><GoodsName>Season 30</GoodsName><ServicePeriod>30</ServicePeriod></Goods></GoodsList></Root>"));
            Assert.Equal("1", goods.CurrentPage);
            Assert.Equal("Season 30", goods.KTGoods.Single().GoodsName);

            // The host-level request maps DetailModel to DeviceDetail and Resolution to
            // DeviceResolution in the host DeviceList model.
            var supported = Assert.IsType<DeviceList>(Parse(DataRequestTypes.MachinePcList,
                "<Root><Device><DeviceName>Player</DeviceName><DetailModel>P-1</DetailModel><Resolution>800x480</Resolution></Device></Root>"));
            Assert.Equal("P-1", supported.Devices.Single().DeviceDetail);
            Assert.Equal("800x480", supported.Devices.Single().DeviceResolution);
        }

        [Fact]
        public void StringResourcesCollapseDoubleNewlinesWhereTheCodeSaysSo()
        {
            // The parse writes into the shared KTCommonResource.StringResource object and returns
            // that same instance, so later readers see what this reply loaded.
            var strings = Assert.IsType<KTStringResource>(Parse(DataRequestTypes.KTStringResource,
                "<Root><StringResource><CP_RES0001> a\n\nb </CP_RES0001><CP_RES0008>a\n\nb\n\n\nc</CP_RES0008></StringResource></Root>"));
            Assert.Same(KTCommonResource.StringResource, strings);
            // CP_RES0001 is only trimmed; its double newline stays.
            Assert.Equal("a\n\nb", strings.CP_RES0001);
            // CP_RES0008 has "\n\n" replaced by "\n", scanning left to right. The run of three
            // becomes one newline from the first pair plus the leftover third, so "a\n\nb\n\n\nc"
            // turns into "a\nb\n\nc".
            Assert.Equal("a\nb\n\nc", strings.CP_RES0008);
            // Keys absent from the reply default to an empty string.
            Assert.Equal(string.Empty, strings.CP_RES0250);
        }

        [Fact]
        public void StoreSettingKeepsServerAddressesAndFillsTheMissingOnes()
        {
            // Fills and returns the shared CommonResource.StoreSetting. A base URL the server
            // sends is kept, and missing ones get built-in defaults.
            var setting = Assert.IsType<StoreSetting>(Parse(DataRequestTypes.StoreSetting,
                "<Root><StoreSetting><SNSAlbumBaseURL>http://albums/</SNSAlbumBaseURL></StoreSetting></Root>"));
            Assert.Same(CommonResource.StoreSetting, setting);
            Assert.Equal("http://albums/", setting.SNSAlbumBaseURL);
            Assert.StartsWith("http://portal.example/", setting.SNSArtistBaseURL);
            Assert.StartsWith("http://musicstore.example/player/", setting.SNSMusicVideoBaseURL);
        }

        [Fact]
        public void ServiceNoticeAndMobileServiceNotice()
        {
            // The Text element maps to Content. Title is sent but not checked here.
            var notice = Assert.IsType<ServiceAvailabilityNotice>(Parse(DataRequestTypes.NoticeInfo,
                "<Root><NoticeInfo><Title>Closed</Title><Text>Until noon</Text><Period>today</Period></NoticeInfo></Root>"));
            Assert.Equal("Until noon", notice.Content);
            Assert.Equal("today", notice.Period);

            // Lower-case and underscored element names map to the model's properties, and ImagURL,
            // which is absent, comes back empty.
            var mobile = Assert.IsType<NoticeQuavilorMobilService>(Parse(DataRequestTypes.MobileServiceNotice,
                "<Root><state>before</state><sammo_login_URL>http://l</sammo_login_URL><sam_URL>http://q</sam_URL><sammo_home_URL>http://m</sammo_home_URL></Root>"));
            Assert.Equal("before", mobile.State);
            Assert.Equal("http://l", mobile.LoginURL);
            Assert.Equal("http://q", mobile.QuavilorURL);
            Assert.Equal("http://m", mobile.QuavilorMobileURL);
            Assert.Equal(string.Empty, mobile.ImagURL);
        }

        #endregion

        #region GetUri

        [Fact]
        public void PagedListsSendTheirGoodsTypeAndPage()
        {
            // The goodsType letter follows the request type: D for the song list, U for the
            // permanent list and N for own-pack, which is sent under the DownloadSongList command.
            // Video and coupon lists have no goodsType, put currentPage first, and use page sizes
            // 15 and 5.
            Assert.Equal("DownloadSongList&goodsType=D&dataPerPage=15&currentPage=2", Uri(KTDataRequestTypes.DownloadSongList, page: "2"));
            Assert.Equal("DownloadPermanentList&goodsType=U&dataPerPage=15&currentPage=3", Uri(KTDataRequestTypes.DownloadPermanentList, page: "3"));
            Assert.Equal("DownloadSongList&goodsType=N&dataPerPage=15&currentPage=1", Uri(KTDataRequestTypes.MyDownload_Music_Ownpack));
            Assert.Equal("DownloadMusicVideoList&currentPage=4&dataPerPage=15", Uri(KTDataRequestTypes.DownloadMusicVideoList, page: "4"));
            Assert.Equal("CouponList&currentPage=2&dataPerPage=5", Uri(KTDataRequestTypes.CouponList, page: "2"));
        }

        [Fact]
        public void CouponAndBillingUseListParameters()
        {
            // SingleStringModel carries the one value each coupon command needs.
            Assert.Equal("RegistCoupon&couponNo=ABCD1234", Uri(KTDataRequestTypes.RegistCoupon, new SingleStringModel("ABCD1234")));
            Assert.Equal("ConsumeCoupon&chargeNo=C9", Uri(KTDataRequestTypes.ConsumeCoupon, new SingleStringModel("C9")));
            // The single string holds two eight-digit yyyyMMdd dates back to back and is split
            // after the eighth character into startDate and endDate. The page size here is 20.
            Assert.Equal("BillingUseList&currentPage=2&dataPerPage=20&startDate=20260101&endDate=20261231",
                         Uri(KTDataRequestTypes.BillingUseList, new SingleStringModel("2026010120261231"), "2"));
            // Without a model both dates default to today in yyyyMMdd form.
            var today = DateTime.Today.ToString("yyyyMMdd");
            Assert.Equal("BillingUseList&currentPage=1&dataPerPage=20&startDate=" + today + "&endDate=" + today, Uri(KTDataRequestTypes.BillingUseList));
        }

        [Fact]
        public void DownloadInfoSendsOwnContentTypeOnlyForNonDrmPackOrNonDrmFiles()
        {
            // Content ids are joined with underscores in songList. A DRM file with IsNonDrmPack at
            // 0 sends no contentType.
            var container = new ContentsContainer { IsDrm = "Y", DrmFileType = "11" };
            container.AddContent("S1");
            container.AddContent("S2");
            Assert.Equal("DownloadInfo&songList=S1_S2&drmFileType=11&isDrm=Y", Uri(KTDataRequestTypes.DownloadMusicInfo, container));

            // Setting IsNonDrmPack to 1 adds contentType=own even for a DRM file.
            container.IsNonDrmPack = 1;
            Assert.Equal("DownloadInfo&songList=S1_S2&drmFileType=11&isDrm=Y&contentType=own", Uri(KTDataRequestTypes.DownloadMusicInfo, container));

            // With the pack flag cleared, a non-DRM file also adds contentType=own, so either
            // condition is enough.
            container.IsNonDrmPack = 0;
            container.IsDrm = "N";
            container.DrmFileType = "1";
            Assert.Equal("DownloadInfo&songList=S1_S2&drmFileType=1&isDrm=N&contentType=own", Uri(KTDataRequestTypes.DownloadMusicInfo, container));
        }

        [Fact]
        public void PaymentAndDeviceRegistrationParameters()
        {
            // Each property becomes its own lower-camel query parameter in a fixed order.
            var package = new KTPackageResultParam { PayType = "cash", ProdId = "P1", CollId = "C1", PaySeqNo = "9", Cash = "3000", Point = "0" };
            Assert.Equal("PayPackageResult&payType=cash&prodId=P1&collId=C1&paySeqNo=9&cash=3000&point=0", Uri(KTDataRequestTypes.PayPackageResult, package));

            // ServiceCode is sent as applyServiceType and DeviceModelName as modelName.
            var device = new KTMyDevice { ServiceCode = "01", DeviceType = "MP3", DeviceModelName = "Player", SerialNo = "UID1" };
            Assert.Equal("MachineRegister&applyServiceType=01&deviceType=MP3&modelName=Player&serialNo=UID1", Uri(KTDataRequestTypes.MachineRegister, device));
        }

        [Fact]
        public void HostListsAndReviewsSendTheLetterTheirTypeNames()
        {
            // Host request types send a single letter derived from their type: S for songs and M
            // for music videos. Download lists use 15 per page and package lists use 20.
            Assert.Equal("Download&contentType=S&dataPerPage=15&currentPage=2", Uri(DataRequestTypes.DownloadSongList, page: "2"));
            Assert.Equal("Download&contentType=M&dataPerPage=15&currentPage=1", Uri(DataRequestTypes.DownloadMusicVideoList));
            Assert.Equal("BuyPackage&contentType=M&dataPerPage=20&currentPage=1", Uri(DataRequestTypes.BuyPackageMVList));
            Assert.Equal("BuyPackage&contentType=S&dataPerPage=20&currentPage=1", Uri(DataRequestTypes.BuyPackageSongList));
            var review = new CommentList { ContentUid = "A1", MyValuationInfo = new ValuationInfo { CvSeq = "3", Point = "4", UserReview = "good" } };
            Assert.Equal("ReviewEval&valuationAction=I&contentType=A&contentUid=A1&cvSeq=3&point=4&userReview=good", Uri(DataRequestTypes.ReviewEvalInsert, review));
            // Delete is checked only for its action letter D.
            Assert.Contains("valuationAction=D&", Uri(DataRequestTypes.ReviewEvalDelete, review));
        }

        #endregion
    }
}
