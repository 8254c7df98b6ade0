/*
 * Builds the request URIs for store data and turns the XML replies into model objects, for both
 * the shared DataRequestTypes values and the KTDataRequestTypes values. GetUri starts from
 * KTCommonResource.KTDataRequestUri and appends an operation name plus query parameters chosen by
 * request type. ParseData later takes the reply text for the same request parameter, returns any
 * error model first, and then picks a parser by that same request type. Most helpers read fixed
 * element names and turn a missing element into an empty string, and the list parsers return
 * deferred queries over the parsed document. Two parsers update shared objects instead of creating
 * new ones: the store setting held by CommonResource and the string resource held by
 * KTCommonResource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.WebData;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core
{
    /// <summary>
    /// Derives from MusicStoreDataProviderBase and overrides ParseData, GetUri, ParsingStoreSetting
    /// and ParsingServiceAvailabilityNotice. It adds protected parsers for the KT models. Parsers
    /// called without a definition in this class, such as ParsingError, ParsingSongList,
    /// ParsingAlbumList, ParsingResult and ParsingTotalCount, are inherited from the base class;
    /// ParseData only chooses which of them to call.
    /// </summary>
    public class KTDataProvider : MusicStoreDataProviderBase
    {
        #region Model Parser Functions

        /// <summary>
        /// 쿠폰 목록을 파싱한다.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected KTCouponList ParsingKTCouponList(XDocument doc)
        {
            // TotalCount is read by the inherited ParsingTotalCount, not by ParsingKtTotalCount
            // below; ParsingKTPayList makes the same choice. KTCoupons is assigned a deferred
            // query, so the coupons are only read from doc when a caller enumerates them.
            return new KTCouponList
                       {
                           KTCoupons = ParsingKTCoupon(doc),
                           TotalCount = ParsingTotalCount(doc)
                       };
        }

        protected IEnumerable<KTCoupon> ParsingKTCoupon(XDocument doc)
        {
            // Descendants matches Coupon elements at any depth, not only children of the root. The
            // query is deferred: nothing is read until the sequence is enumerated. Each
            // enumeration walks the document again and builds new KTCoupon objects, so the
            // XDocument stays reachable for as long as the returned sequence does.
            var ktCoupon = from item in doc.Descendants("Coupon")
                           select new KTCoupon
                           {
                               // The explicit string cast of an XElement yields null when Element
                               // finds no such child, and the ?? turns that null into an empty
                               // string before Trim. A Coupon without ChargeNo therefore gets
                               // ChargeNo equal to "" rather than null, and whitespace around
                               // present text is removed. Every per-item parser in this class uses
                               // this same pattern.
                               CouponListNo = ((string)item.Element("CouponListNo") ?? string.Empty).Trim(),
                               CouponName = ((string)item.Element("CouponName") ?? string.Empty).Trim(),
                               CouponDesc = ((string)item.Element("CouponDesc") ?? string.Empty).Trim(),
                               RegDate = ((string)item.Element("RegDate") ?? string.Empty).Trim(),
                               ValidDate = ((string)item.Element("ValidDate") ?? string.Empty).Trim(),
                               UseStatus = ((string)item.Element("UseStatus") ?? string.Empty).Trim(),
                               ChargeNo = ((string)item.Element("ChargeNo") ?? string.Empty).Trim()
                           };

            return ktCoupon;
        }

        /// <summary>
        /// CurrentPage를 파싱한다.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected string ParsingCurrentPage(XDocument doc)
        {
            // Returns null when the root has no PageInfo child, but an empty string when PageInfo
            // exists and lacks CurrentPage, so a caller can tell the two cases apart. It reads the
            // same element as ParsingKtCurrentPage; ParsingKTGoodsInfo is its caller here. A
            // document from XDocument.Parse always has a root, so doc.Root is not null at this
            // point.
            return doc.Root.Element("PageInfo") != null
                       ? ((string)doc.Root.Element("PageInfo").Element("CurrentPage") ?? string.Empty).Trim()
                       : null;
        }

        /// <summary>
        /// TotalCount를 파싱한다.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected string ParsingKtTotalCount(XDocument doc)
        {
            // Follows the same rule as the other PageInfo readers: no PageInfo gives null, and a
            // PageInfo without TotalCount gives "". The value stays a string, and nothing here
            // checks that it is numeric.
            return doc.Root.Element("PageInfo") != null
                       ? ((string)doc.Root.Element("PageInfo").Element("TotalCount") ?? string.Empty).Trim()
                       : null;
        }

        /// <summary>
        /// GoodsType을 파싱한다.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected string ParsingKtGoodsType(XDocument doc)
        {
            // GoodsType is read for the song and music video lists only; ParsingKTGoodsInfo does
            // not fill it.
            return doc.Root.Element("PageInfo") != null
                       ? ((string)doc.Root.Element("PageInfo").Element("GoodsType") ?? string.Empty).Trim()
                       : null;
        }

        /// <summary>
        /// DataPerPage을 파싱한다.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected string ParsingKtDataPerPage(XDocument doc)
        {
            // DataPerPage comes back as the server wrote it, trimmed, so a page size written as "
            // 15 " is returned as "15".
            return doc.Root.Element("PageInfo") != null
                       ? ((string)doc.Root.Element("PageInfo").Element("DataPerPage") ?? string.Empty).Trim()
                       : null;
        }

        /// <summary>
        /// CurrentPage를 파싱한다.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected string ParsingKtCurrentPage(XDocument doc)
        {
            // Used by ParsingKTSongList and ParsingKTMusicVideoList. PageInfo is looked up twice,
            // once for the test and once for the read, and both lookups are direct children of the
            // root only.
            return doc.Root.Element("PageInfo") != null
                       ? ((string)doc.Root.Element("PageInfo").Element("CurrentPage") ?? string.Empty).Trim()
                       : null;
        }

        protected KTSongList ParsingKTSongList(XDocument doc)
        {
            // The four paging strings are computed now, while KTSongs is a deferred query over doc
            // that runs only when someone enumerates it. Paging comes from the root-level
            // PageInfo, but the songs are found at any depth.
            return new KTSongList
                       {
                           KTSongs = ParsingKTSong(doc),
                           GoodsType = ParsingKtGoodsType(doc),
                           DataPerPage = ParsingKtDataPerPage(doc),
                           CurrentPage = ParsingKtCurrentPage(doc),
                           TotalCount = ParsingKtTotalCount(doc)
                       };
        }

        protected IEnumerable<KTSong> ParsingKTSong(XDocument doc)
        {
            // Song elements are matched at any depth. Each KTSong property is read from the child
            // element of the same name. Prices, play time and the Yn and Possible flags stay
            // strings, so callers must parse or compare them themselves.
            var ktsong = from item in doc.Descendants("Song")
                         select new KTSong
                         {
                             SongSeq = ((string)item.Element("SongSeq") ?? string.Empty).Trim(),
                             SongUid = ((string)item.Element("SongUid") ?? string.Empty).Trim(),
                             SongTitle = ((string)item.Element("SongTitle") ?? string.Empty).Trim(),
                             ArtistUid = ((string)item.Element("ArtistUid") ?? string.Empty).Trim(),
                             ArtistName = ((string)item.Element("ArtistName") ?? string.Empty).Trim(),
                             AlbumUid = ((string)item.Element("AlbumUid") ?? string.Empty).Trim(),
                             AlbumTitle = ((string)item.Element("AlbumTitle") ?? string.Empty).Trim(),
                             OrderDate = ((string)item.Element("OrderDate") ?? string.Empty).Trim(),
                             StreamingUrl = ((string)item.Element("StreamingUrl") ?? string.Empty).Trim(),
                             LdbLyric = ((string)item.Element("LdbLyric") ?? string.Empty).Trim(),
                             AlbumImageUrl = ((string)item.Element("AlbumImageUrl") ?? string.Empty).Trim(),
                             MusicVideoUid = ((string)item.Element("MusicVideoUid") ?? string.Empty).Trim(),
                             LyricsIconUrl = ((string)item.Element("LyricsIconUrl") ?? string.Empty).Trim(),
                             HumanRoleName = ((string)item.Element("HumanRoleName") ?? string.Empty).Trim(),
                             Under19Yn = ((string)item.Element("Under19Yn") ?? string.Empty).Trim(),
                             ArtistLink = ((string)item.Element("ArtistLink") ?? string.Empty).Trim(),
                             AlbumLink = ((string)item.Element("AlbumLink") ?? string.Empty).Trim(),
                             DrmTypeIconUrl = ((string)item.Element("DrmTypeIconUrl") ?? string.Empty).Trim(),
                             SongPrice = ((string)item.Element("SongPrice") ?? string.Empty).Trim(),
                             SongGenre = ((string)item.Element("SongGenre") ?? string.Empty).Trim(),
                             SongPlayTime = ((string)item.Element("SongPlayTime") ?? string.Empty).Trim(),
                             AodStreamingPossible = ((string)item.Element("AodStreamingPossible") ?? string.Empty).Trim(),
                             DownloadPossible = ((string)item.Element("DownloadPossible") ?? string.Empty).Trim()
                         };

            return ktsong;
        }

        protected KTMusicVideo GetKTMusicVideo(XDocument doc)
        {
            var ktMusicVideoList = ParsingKTMusicVideo(doc);
            // First throws InvalidOperationException when the document has no MusicVideo element
            // anywhere. When there are several, only the first in document order is kept. Because
            // ParsingKTMusicVideo is deferred, First stops after building that one object.
            var ktMusicVideo = ktMusicVideoList.First();

            return ktMusicVideo;
        }

        protected KTMusicVideoList ParsingKTMusicVideoList(XDocument doc)
        {
            // Has the same shape as ParsingKTSongList, with music videos in place of songs. The
            // paging values come from the same root-level PageInfo helpers, so they are null when
            // PageInfo is absent.
            return new KTMusicVideoList
                       {
                           KTMusicVideos = ParsingKTMusicVideo(doc),
                           GoodsType = ParsingKtGoodsType(doc),
                           DataPerPage = ParsingKtDataPerPage(doc),
                           CurrentPage = ParsingKtCurrentPage(doc),
                           TotalCount = ParsingKtTotalCount(doc)
                       };
        }

        protected IEnumerable<KTMusicVideo> ParsingKTMusicVideo(XDocument doc)
        {
            // MusicVideo elements are matched at any depth, and every property reads the child
            // element of the same name. Resolution, price and the download flag stay raw trimmed
            // strings.
            var ktmusicVideo = from item in doc.Descendants("MusicVideo")
                               select new KTMusicVideo
                               {
                                   MusicVideoListNo = ((string)item.Element("MusicVideoListNo") ?? string.Empty).Trim(),
                                   MusicVideoUid = ((string)item.Element("MusicVideoUid") ?? string.Empty).Trim(),
                                   DownloadPossible = ((string)item.Element("DownloadPossible") ?? string.Empty).Trim(),
                                   MusicVideoTitle = ((string)item.Element("MusicVideoTitle") ?? string.Empty).Trim(),
                                   SongTitle = ((string)item.Element("SongTitle") ?? string.Empty).Trim(),
                                   SongUid = ((string)item.Element("SongUid") ?? string.Empty).Trim(),
                                   Under19Yn = ((string)item.Element("Under19Yn") ?? string.Empty).Trim(),
                                   ArtistName = ((string)item.Element("ArtistName") ?? string.Empty).Trim(),
                                   ArtistUid = ((string)item.Element("ArtistUid") ?? string.Empty).Trim(),
                                   ArtistLink = ((string)item.Element("ArtistLink") ?? string.Empty).Trim(),
                                   MusicVideoImageUrl = ((string)item.Element("MusicVideoImageUrl") ?? string.Empty).Trim(),
                                   MusicVideoLink = ((string)item.Element("MusicVideoLink") ?? string.Empty).Trim(),
                                   MusicVideoPrice = ((string)item.Element("MusicVideoPrice") ?? string.Empty).Trim(),
                                   AlbumUid = ((string)item.Element("AlbumUid") ?? string.Empty).Trim(),
                                   AlbumTitle = ((string)item.Element("AlbumTitle") ?? string.Empty).Trim(),
                                   AlbumLink = ((string)item.Element("AlbumLink") ?? string.Empty).Trim(),
                                   AlbumImageUrl = ((string)item.Element("AlbumImageUrl") ?? string.Empty).Trim(),
                                   ProviderName = ((string)item.Element("ProviderName") ?? string.Empty).Trim(),
                                   Resolution = ((string)item.Element("Resolution") ?? string.Empty).Trim(),
                                   AlbumType = ((string)item.Element("AlbumType") ?? string.Empty).Trim()
                               };

            return ktmusicVideo;
        }

        /// <summary>
        /// ConsumeCoupon, ChargeCoupon 시 cash,descount 파싱
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected KTBillingInfo ParsingKTBillingInfo(XDocument doc)
        {
            // Parses the billing replies that ParseData routes here: RemainCoin, PayPackageResult,
            // Payment_BuySongs and Payment_BuyVideos. The result starts empty, and the Pay and
            // AccountInfo parts are filled only when their elements exist.
            KTBillingInfo newKTBillingInfo = new KTBillingInfo();

            // The root must have a BillingInfo child. If it has none, xml is null and the
            // ResultMessage read on the next line throws NullReferenceException, which ParseData
            // does not catch.
            XElement xml = doc.Root.Element("BillingInfo");
            newKTBillingInfo.ResultMessage = ((string)xml.Element("ResultMessage") ?? string.Empty).Trim();

            // Pay is created only when a Pay element exists; otherwise this method never assigns
            // newKTBillingInfo.Pay, so callers must check it before reading from it.
            if (xml.Element("Pay") != null)
            {
                newKTBillingInfo.Pay = new KTPay();
                // Element names and property names differ here: PackageName fills ServiceName and
                // PayTool fills CurrencyType, while PayPrice and PayDate keep their names. Each
                // line looks up the Pay element again instead of holding it in a variable.
                newKTBillingInfo.Pay.ServiceName = ((string) xml.Element("Pay").Element("PackageName") ?? string.Empty).Trim();
                newKTBillingInfo.Pay.PayPrice = ((string)xml.Element("Pay").Element("PayPrice") ?? string.Empty).Trim();
                newKTBillingInfo.Pay.CurrencyType = ((string)xml.Element("Pay").Element("PayTool") ?? string.Empty).Trim();
                newKTBillingInfo.Pay.PayDate = ((string)xml.Element("Pay").Element("PayDate") ?? string.Empty).Trim();
            }

            // AccountInfo is optional as well. When it is missing, Cash and Point are not assigned
            // here, unlike the two download-info parsers, which set them to empty strings.
            if (xml.Element("AccountInfo") != null)
            {
                newKTBillingInfo.Cash = ((string)xml.Element("AccountInfo").Element("Cash") ?? string.Empty).Trim();
                newKTBillingInfo.Point = ((string)xml.Element("AccountInfo").Element("Point") ?? string.Empty).Trim();
            }

            return newKTBillingInfo;
        }

        protected KTGoodsInfo ParsingKTGoodsInfo(XDocument doc)
        {
            // Builds the CurrentServiceList reply. CurrentPage comes from ParsingCurrentPage, and
            // DataPerPage and TotalCount come from the Kt helpers; GoodsType is not filled for
            // this model. KTGoods is deferred like the other lists.
            return new KTGoodsInfo
            {
                CurrentPage = ParsingCurrentPage(doc),
                DataPerPage = ParsingKtDataPerPage(doc),
                TotalCount = ParsingKtTotalCount(doc),
                KTGoods = ParsingKTGoods(doc)
            };
        }

        protected IEnumerable<KTGoods> ParsingKTGoods(XDocument doc)
        {
            // Goods elements are matched at any depth, each property from the element of the same
            // name. The PaySeqNo read here is what GetUri sends as paySeqNo for BatchPayCancel, so
            // the value is kept exactly as received apart from trimming.
            var ktGoodses = from item in doc.Descendants("Goods")
                             select new KTGoods
                             {
                                 GoodsListNo = ((string)item.Element("GoodsListNo") ?? string.Empty).Trim(),
                                 GoodsUid = ((string)item.Element("GoodsUid") ?? string.Empty).Trim(),
                                 GoodsName = ((string)item.Element("GoodsName") ?? string.Empty).Trim(),
                                 GoodsPrice = ((string)item.Element("GoodsPrice") ?? string.Empty).Trim(),
                                 ServiceName = ((string)item.Element("ServiceName") ?? string.Empty).Trim(),
                                 ServiceDesc = ((string)item.Element("ServiceDesc") ?? string.Empty).Trim(),
                                 ServicePeriod = ((string)item.Element("ServicePeriod") ?? string.Empty).Trim(),
                                 ServiceType = ((string)item.Element("ServiceType") ?? string.Empty).Trim(),
                                 OwnPackTotalCnt = ((string)item.Element("OwnPackTotalCnt") ?? string.Empty).Trim(),
                                 OwnPackRemainCnt = ((string)item.Element("OwnPackRemainCnt") ?? string.Empty).Trim(),
                                 PayType = ((string)item.Element("PayType") ?? string.Empty).Trim(),
                                 PaySeqNo = ((string)item.Element("PaySeqNo") ?? string.Empty).Trim(),
                                 CurrencyType = ((string)item.Element("CurrencyType") ?? string.Empty).Trim(),
                                 AutoPayDay = ((string)item.Element("AutoPayDay") ?? string.Empty).Trim(),
                                 OrderDate = ((string)item.Element("OrderDate") ?? string.Empty).Trim(),
                                 BatchPayCancel = ((string)item.Element("BatchPayCancel") ?? string.Empty).Trim(),
                                 Message = ((string)item.Element("Message") ?? string.Empty).Trim()
                                 };

            return ktGoodses;
        }

        protected DeviceList ParsingDeviceList(XDocument doc)
        {
            // Wraps the device sequence for MachinePcList replies. No paging values are read for
            // this list.
            return new DeviceList { Devices = ParsingDevice(doc) };
        }

        /// <summary>
        /// 기기 목록을 파싱한다.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected IEnumerable<Device> ParsingDevice(XDocument doc)
        {
            // Two properties take differently named elements: DeviceDetail comes from DetailModel
            // and DeviceResolution comes from Resolution. Device elements are matched at any
            // depth.
            var devices = from item in doc.Descendants("Device")
                          select new Device
                          {
                              DeviceType = ((string)item.Element("DeviceType") ?? string.Empty).Trim(),
                              DeviceName = ((string)item.Element("DeviceName") ?? string.Empty).Trim(),
                              DeviceImageUrl = ((string)item.Element("DeviceImageUrl") ?? string.Empty).Trim(),
                              DeviceInfoUrl = ((string)item.Element("DeviceInfoUrl") ?? string.Empty).Trim(),
                              DeviceDetail = ((string)item.Element("DetailModel") ?? string.Empty).Trim(),
                              DeviceResolution = ((string)item.Element("Resolution") ?? string.Empty).Trim()
                          };

            return devices;
        }

        protected KTMyDeviceList ParsingKTMyDeviceList(XDocument doc)
        {
            // Used for MachineSong replies. It reads the same Device element name as ParsingDevice
            // but builds KTMyDevice objects with a different set of fields.
            return new KTMyDeviceList { Devices = ParsingKTMyDevice(doc) };
        }

        /// <summary>
        /// 기기 목록을 파싱한다.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected IEnumerable<KTMyDevice> ParsingKTMyDevice(XDocument doc)
        {
            var devices = from item in doc.Descendants("Device")
                          select new KTMyDevice
                                     {
                                         // DeviceSeq, ServiceCode, DeviceType, DeviceModelName and
                                         // SerialNo read here are the fields GetUri puts into the
                                         // MachineRegister and MachineUnRegister queries when a
                                         // KTMyDevice is passed as the model.
                                         DeviceNo = ((string)item.Element("DeviceNo") ?? string.Empty).Trim(),
                                         DeviceSeq = ((string)item.Element("DeviceSeq") ?? string.Empty).Trim(),
                                         ServiceCode = ((string)item.Element("ServiceCode") ?? string.Empty).Trim(),
                                         DeviceType = ((string)item.Element("DeviceType") ?? string.Empty).Trim(),
                                         DeviceModelName = ((string)item.Element("DeviceModelName") ?? string.Empty).Trim(),
                                         SerialNo = ((string)item.Element("SerialNo") ?? string.Empty).Trim(),
                                         RegistDate = ((string)item.Element("RegistDate") ?? string.Empty).Trim(),
                                     };

            return devices;
        }

        /// <summary>
        /// Music 다운로드를 위한 노래 목록 파싱
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected KTSongListDownloadInfo ParsingKTSongListDownloadInfo(XDocument doc)
        {
            // Handles the song download-info replies. The DownloadSongContentList _All, _Normal
            // and _SaveBox types, DownloadAlbumContentList_Normal and DownloadMusicInfo all end
            // here. The totals are read as direct children of the root, not from inside any
            // wrapper element.
            var newSongListDownloadInfo = new KTSongListDownloadInfo();
            newSongListDownloadInfo.KTSongDownloadInfos = ParsingKTSongDownloadInfo(doc);
            // A missing DrmTotalPrice, NonDrmTotalPrice or RemainDownload yields an empty string,
            // not null.
            newSongListDownloadInfo.DrmTotalPrice = ((string)doc.Root.Element("DrmTotalPrice") ?? string.Empty).Trim();
            newSongListDownloadInfo.NonDrmTotalPrice = ((string)doc.Root.Element("NonDrmTotalPrice") ?? string.Empty).Trim();
            newSongListDownloadInfo.RemainDownload = ((string)doc.Root.Element("RemainDownload") ?? string.Empty).Trim();
            // When AccountInfo is absent, Cash and Point are set to empty strings explicitly. Both
            // branches therefore leave non-null strings in them.
            if (doc.Root.Element("AccountInfo") != null) {
                newSongListDownloadInfo.Cash = ((string)doc.Root.Element("AccountInfo").Element("Cash") ?? string.Empty).Trim();
                newSongListDownloadInfo.Point = ((string)doc.Root.Element("AccountInfo").Element("Point") ?? string.Empty).Trim();
            } else {
                newSongListDownloadInfo.Cash = string.Empty;
                newSongListDownloadInfo.Point = string.Empty;
            }

            // OwnPackRemainCnt sits directly under the root in this reply, while
            // ParsingMemberBillingInfo reads a field of the same name from inside BillingInfo.
            newSongListDownloadInfo.OwnPackRemainCnt =
                ((string)doc.Root.Element("OwnPackRemainCnt") ?? string.Empty).Trim();
            
            return newSongListDownloadInfo;
        }

        protected IEnumerable<KTSongDownloadInfo> ParsingKTSongDownloadInfo(XDocument doc)
        {
            // Song elements are matched at any depth. DownloadUrl and DownloadInfo are passed
            // through untouched apart from trimming. The many Possible and PermanentBuy flags stay
            // strings for the caller to compare.
            var ktSongDownloadInfo = from item in doc.Descendants("Song")
                                     select new KTSongDownloadInfo
                                                {
                                                    SongTitle = ((string)item.Element("SongTitle") ?? string.Empty).Trim(),
                                                    ArtistName = ((string)item.Element("ArtistName") ?? string.Empty).Trim(),
                                                    SongUid = ((string)item.Element("SongUid") ?? string.Empty).Trim(),
                                                    Price = ((string)item.Element("Price") ?? string.Empty).Trim(),
                                                    DownloadInfo = ((string)item.Element("DownloadInfo") ?? string.Empty).Trim(),
                                                    PeriodPrice = ((string)item.Element("PeriodPrice") ?? string.Empty).Trim(),
                                                    OwnPackagePrice = ((string)item.Element("OwnPackagePrice") ?? string.Empty).Trim(),
                                                    DrmPrice = ((string)item.Element("DrmPrice") ?? string.Empty).Trim(),
                                                    NonDrmPrice = ((string)item.Element("NonDrmPrice") ?? string.Empty).Trim(),
                                                    DrmPermanentBuy = ((string)item.Element("DrmPermanentBuy") ?? string.Empty).Trim(),
                                                    NonDrmPermanentBuy = ((string)item.Element("NonDrmPermanentBuy") ?? string.Empty).Trim(),
                                                    NonDrmPossible = ((string)item.Element("NonDrmPossible") ?? string.Empty).Trim(),
                                                    PeriodPossible = ((string)item.Element("PeriodPossible") ?? string.Empty).Trim(),
                                                    OwnPackagePossible = ((string)item.Element("OwnPackagePossible") ?? string.Empty).Trim(),
                                                    Under19Yn = ((string)item.Element("Under19Yn") ?? string.Empty).Trim(),
                                                    DownloadUrl = ((string)item.Element("DownloadUrl") ?? string.Empty).Trim(),
                                                };

            return ktSongDownloadInfo;
        }

        /// <summary>
        /// MusicVideo 다운로드를 위한 MusicVideo 목록 파싱
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected KTMusicVideoListDownloadInfo ParsingKTMusicVideoListDownloadInfo(XDocument doc)
        {
            // This is the music video counterpart of ParsingKTSongListDownloadInfo. It reads one
            // TotalPrice instead of the DRM and non-DRM totals, and it reads neither
            // RemainDownload nor OwnPackRemainCnt. The local variable holds the music video model
            // despite its name.
            var newSongListDownloadInfo = new KTMusicVideoListDownloadInfo();
            newSongListDownloadInfo.KTMusicVideoDownloadInfos = ParsingKTMusicVideoDownloadInfo(doc);
            newSongListDownloadInfo.TotalPrice = ((string)doc.Root.Element("TotalPrice") ?? string.Empty).Trim();

            // Uses the same empty-string fallback for a missing AccountInfo as the song version,
            // so Cash and Point are never left null by this parser.
            if (doc.Root.Element("AccountInfo") != null)
            {
                newSongListDownloadInfo.Cash = ((string)doc.Root.Element("AccountInfo").Element("Cash") ?? string.Empty).Trim();
                newSongListDownloadInfo.Point = ((string)doc.Root.Element("AccountInfo").Element("Point") ?? string.Empty).Trim();
            }
            else
            {
                newSongListDownloadInfo.Cash = string.Empty;
                newSongListDownloadInfo.Point = string.Empty;
            }

            return newSongListDownloadInfo;
        }

        protected IEnumerable<KTMusicVideoDownloadInfo> ParsingKTMusicVideoDownloadInfo(XDocument doc)
        {
            // MusicVideo elements are matched at any depth. SupportedFileRate is kept as one raw
            // string, and nothing here splits or checks it.
            var ktSongDownloadInfo = from item in doc.Descendants("MusicVideo")
                                     select new KTMusicVideoDownloadInfo
                                     {
                                         MusicVideoTitle = ((string)item.Element("MusicVideoTitle") ?? string.Empty).Trim(),
                                         ArtistName = ((string)item.Element("ArtistName") ?? string.Empty).Trim(),
                                         MusicVideoUid = ((string)item.Element("MusicVideoUid") ?? string.Empty).Trim(),
                                         SupportedFileRate = ((string)item.Element("SupportedFileRate") ?? string.Empty).Trim(),
                                         Price = ((string)item.Element("Price") ?? string.Empty).Trim(),
                                         MusicVideoBuy = ((string)item.Element("MusicVideoBuy") ?? string.Empty).Trim(),
                                         DownloadPossible = ((string)item.Element("DownloadPossible") ?? string.Empty).Trim(),
                                         Under19Yn = ((string)item.Element("Under19Yn") ?? string.Empty).Trim(),
                                         DownloadUrl = ((string)item.Element("DownloadUrl") ?? string.Empty).Trim(),
                                     };

            return ktSongDownloadInfo;
        }

        /// <summary>
        /// 사용내역 반환
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected KTPayList ParsingKTPayList(XDocument doc)
        {
            // Parses the usage history for BillingUseList. TotalCount comes from the inherited
            // ParsingTotalCount, as in ParsingKTCouponList, and PayList is deferred.
            return new KTPayList
                       {
                           TotalCount = ParsingTotalCount(doc),
                           PayList = ParsingKTPay(doc)
                       };
        }

        protected IEnumerable<KTPay> ParsingKTPay(XDocument doc)
        {
            // Descendants("Pay") matches every Pay element in the document at any depth.
            // ServiceName is read from a ServiceName element here, whereas ParsingKTBillingInfo
            // fills the same property from PackageName.
            var ktPayList = from item in doc.Descendants("Pay")
                            select new KTPay
                            {
                                PayListNo = ((string)item.Element("PayListNo") ?? string.Empty).Trim(),
                                PayUid = ((string)item.Element("PayUid") ?? string.Empty).Trim(),
                                ServiceName = ((string)item.Element("ServiceName") ?? string.Empty).Trim(),
                                ServiceDesc = ((string)item.Element("ServiceDesc") ?? string.Empty).Trim(),
                                CurrencyType = ((string)item.Element("CurrencyType") ?? string.Empty).Trim(),
                                PayPrice = ((string)item.Element("PayPrice") ?? string.Empty).Trim(),
                                PayDate = ((string)item.Element("PayDate") ?? string.Empty).Trim(),
                                ServiceStatus = ((string)item.Element("ServiceStatus") ?? string.Empty).Trim(),
                                ServiceType = ((string)item.Element("ServiceType") ?? string.Empty).Trim(),
                                PayType = ((string)item.Element("PayType") ?? string.Empty).Trim(),
                                ServicePeriod = ((string)item.Element("ServicePeriod") ?? string.Empty).Trim(),
                                PaySeqNo = ((string)item.Element("PaySeqNo") ?? string.Empty).Trim(),
                            };

            return ktPayList;
        }

        protected KTMemberBillingInfo ParsingMemberBillingInfo(XDocument doc)
        {
            // The root must contain BillingInfo; without it, each property read throws
            // NullReferenceException. The element is looked up once per property, and the expiry
            // dates stay as text.
            return new KTMemberBillingInfo
                       {
                           StreamingExpireDate = ((string)doc.Root.Element("BillingInfo").Element("StreamingExpireDate") ?? string.Empty).Trim(),
                           PeriodExpireDate = ((string)doc.Root.Element("BillingInfo").Element("PeriodExpireDate") ?? string.Empty).Trim(),
                           OwnPackRemainCnt = ((string)doc.Root.Element("BillingInfo").Element("OwnPackRemainCnt") ?? string.Empty).Trim(),
                       };
        }

        #endregion

        #region Override Functions

        protected override StoreSetting ParsingStoreSetting(XDocument doc)
        {
            // storeSetting is the shared object held by CommonResource. The defaults written below
            // therefore change it for every reader, and this same object is what the method
            // returns.
            StoreSetting storeSetting = CommonResource.StoreSetting;

            // The base parser runs on the document first, and its return value is discarded; the
            // method returns the CommonResource object captured above. Defaults are applied after
            // the base call, so they fill only values that are still null at that point.
            base.ParsingStoreSetting(doc);
            // Any exception thrown while the defaults are applied is swallowed by the empty catch,
            // and storeSetting is returned in whatever state it reached. Exceptions from
            // base.ParsingStoreSetting happen before the try and propagate to the caller.
            try
            {
                // This is a null check, not IsNullOrEmpty, so an empty string already set is kept
                // and the default is not applied. Each of the three SNS base URLs has its own
                // fixed default.
                if (storeSetting.SNSArtistBaseURL == null)
                    storeSetting.SNSArtistBaseURL = "http://portal.example/service/entertainment/music.iframe.do?param=musicstore&rtnUrl=http://musicstore.example/detail/artist.do?cond.artistUid=";

                if (storeSetting.SNSAlbumBaseURL == null)
                    storeSetting.SNSAlbumBaseURL = "http://portal.example/service/entertainment/music.iframe.do?param=musicstore&rtnUrl=http://musicstore.example/detail/album.do?cond.albumUid=";

                if (storeSetting.SNSMusicVideoBaseURL == null)
                    storeSetting.SNSMusicVideoBaseURL = "http://musicstore.example/player/musicVideo.do?mvUid=";
            }
            catch (Exception) { }

            return storeSetting;
        }

        protected override ServiceAvailabilityNotice ParsingServiceAvailabilityNotice(XDocument doc)
        {
            // NoticeInfo must exist under the root, or the first property read throws
            // NullReferenceException. Content is read from the Text element, while Title and
            // Period keep their names.
            return new ServiceAvailabilityNotice
                       {
                           Title = ((string)doc.Root.Element("NoticeInfo").Element("Title") ?? string.Empty).Trim(),
                           Content = ((string)doc.Root.Element("NoticeInfo").Element("Text") ?? string.Empty).Trim(),
                           Period = ((string)doc.Root.Element("NoticeInfo").Element("Period") ?? string.Empty).Trim()
                       };
        }

        /// <summary>
        /// Every value is a direct child of the root and defaults to an empty string when absent.
        /// The end date stays text in NoticeEndDateSTring and is not parsed into a date here.
        /// </summary>
        protected IContentsStoreModel ParsingSeviceMobileServiceNotice(XDocument doc)
        {
            // The element names in this reply are lowercase and differ from the model properties,
            // for example sam_URL fills QuavilorURL.
            return new NoticeQuavilorMobilService
                       {
                           State = ((string)doc.Root.Element("state") ?? string.Empty).Trim(),
                           ImagURL = ((string)doc.Root.Element("imgURL") ?? string.Empty).Trim(),
                           LoginURL = ((string)doc.Root.Element("sammo_login_URL") ?? string.Empty).Trim(),
                           QuavilorURL = ((string)doc.Root.Element("sam_URL") ?? string.Empty).Trim(),
                           QuavilorMobileURL = ((string)doc.Root.Element("sammo_home_URL") ?? string.Empty).Trim(),
                           NoticeEndDateSTring = ((string)doc.Root.Element("noticeEndDate") ?? string.Empty).Trim()
                       };
        }

        /// <summary>
        /// 응답받은 XML 문서를 파싱하여 Model을 리턴한다.
        /// </summary>
        public override IContentsStoreModel ParseData(IDataRequestParam dataRequestParam, string document)
        {
            // A null reply does not throw. It becomes a Result with ResultCode "0" and a message
            // naming the request type through its ToString. An empty string is not caught here and
            // reaches XDocument.Parse.
            if (document == null)
            {
                return new Result {ResultCode = "0", Message = dataRequestParam.DataRequestType + " is null"};
            }
            // XDocument.Parse throws XmlException for text that is not well-formed XML, and
            // nothing here catches it. Parsing once up front lets the error check and every parser
            // share one tree.
            var doc = XDocument.Parse(document);

            // The inherited ParsingError runs before any dispatch, so an error reply is returned
            // as its Error model whatever the request type. Only a null result lets the
            // type-specific parser run.
            Error error = ParsingError(doc);

            if (error != null)
            {
                return error;
            }

            // DataRequestType is tested against the shared enum first and then against
            // KTDataRequestTypes. A value of any other type falls through to the log line at the
            // end. Shared values that no case lists return null.
            if (dataRequestParam.DataRequestType is DataRequestTypes)
            {
                // 컨텐츠 타입으로 리졸브 하기때문에 하나로 묶을 수 없다.
                switch ((DataRequestTypes)dataRequestParam.DataRequestType)
                {
                    // Single-value requests each map to one parser. StoreSetting goes to the
                    // override in this class, which updates and returns the shared CommonResource
                    // setting.
                    case DataRequestTypes.JIDCheck:
                        return ParsingSessionAvailable(doc);

                    case DataRequestTypes.StoreSetting:
                        return ParsingStoreSetting(doc);

                    case DataRequestTypes.SearchResultCount:
                        return ParsingSingleStringModel(doc);

                    case DataRequestTypes.GoodsAgreement:
                        return ParsingGoodsAgreement(doc);

                    case DataRequestTypes.StringResource:
                        return ParsingStringResource(doc);

                    case DataRequestTypes.KTStringResource:
                        return ParsingKTStringResource(doc);

                    case DataRequestTypes.AreaList:
                        return ParsingContinentList(doc);

                    case DataRequestTypes.CategoryList:
                        return ParsingCategoryList(doc);

                    case DataRequestTypes.AlbumContents:
                        return GetAlbum(doc);

                    case DataRequestTypes.ReviewInfoForAlbum:
                        return GetAlbumReview(doc);

                    case DataRequestTypes.MusicVideoContents:
                        return GetMusicVideo(doc);

                    // These case groups map many request types onto three list parsers, and the
                    // reply must have the shape the parser expects. Moving a type between groups
                    // changes which model the caller receives. Types named for songs or videos in
                    // this group still come back from ParsingAlbumList.
                    case DataRequestTypes.RecentListenedItemList:
                    case DataRequestTypes.GenreMusicVideoList:
                    case DataRequestTypes.RecentRecommendedForYouList2:
                    case DataRequestTypes.RecentListenedMusicVideoList:
                    case DataRequestTypes.CP1ManMusicForYou:
                    case DataRequestTypes.GenreBestMusicVideoList:
                    case DataRequestTypes.CP8ManMusicForYou:
                    case DataRequestTypes.GenrePromotionMusicVideoList:
                    case DataRequestTypes.GenreNewSongList:
                    case DataRequestTypes.RecentListenedAlbumList:
                    case DataRequestTypes.GenreHotSongList:
                    case DataRequestTypes.GenreHotSongList2:
                    case DataRequestTypes.VideoPlayList:
                    case DataRequestTypes.RecentListenedMusicVideoSearchList:
                    case DataRequestTypes.Bootsvideo:
                    case DataRequestTypes.RecentListenedMusicVideoSearchList2:
                    case DataRequestTypes.DisplayVersionNewMusicVideoRightNow:
                    case DataRequestTypes.RecentMusicVideoSearchList:
                    case DataRequestTypes.ArtistSearchSummary:
                    case DataRequestTypes.RecentListenedVideoAlbumSearchList2:
                        return ParsingAlbumList(doc);

                    case DataRequestTypes.TopRatedItemList:
                    case DataRequestTypes.TodaysStarSongList:
                    case DataRequestTypes.TodaysStar:
                    case DataRequestTypes.HiddenBestMusicRightNow:
                    case DataRequestTypes.GenreNewMusicVideoList2:
                    case DataRequestTypes.GenreFitMusicVideoList:
                    case DataRequestTypes.Bootsvideo2:
                    case DataRequestTypes.GenrePopularMusicVideoList:
                    case DataRequestTypes.ReviewAverageForAlbum:
                    case DataRequestTypes.ArtistRelatedArtist:
                    case DataRequestTypes.RecentListenedAlbumSearchList:
                    case DataRequestTypes.RecentListenedVideoArtistSearchList:
                        return ParsingSongList(doc);

                    // StreamingSongInfo is requested with a songList in GetUri, and its reply is
                    // read as a song list like the group above.
                    case DataRequestTypes.StreamingSongInfo:
                        return ParsingSongList(doc);

                    // These types are read as music video lists even where the name mentions
                    // songs, for example ArtistSecretSongList.
                    case DataRequestTypes.NewMusicVideoList:
                    case DataRequestTypes.ArtistSecretSongList:
                    case DataRequestTypes.ArtistOnlyOnKTSongList:
                    case DataRequestTypes.ArtistSignatureSongList:
                    case DataRequestTypes.ArtistThemeSongList:
                    case DataRequestTypes.RecommendedMusicVideoList:
                    case DataRequestTypes.RecentListenedArtistSearchList:
                    case DataRequestTypes.MusicVideoSearch2:
                        return ParsingMusicVideoList(doc);

                    // Both artist search types use ParsingArtistList, although GetUri builds their
                    // URIs differently, with a trimmed name and 10 rows for ArtistSearch and the
                    // full name and 50 rows for ArtistSearch2.
                    case DataRequestTypes.ArtistSearch:
                    case DataRequestTypes.ArtistSearch2:
                        return ParsingArtistList(doc);

                    case DataRequestTypes.ArtistID:
                        return GetArtist(doc);

                    case DataRequestTypes.MachinePcList:
                        return ParsingDeviceList(doc);

                    case DataRequestTypes.WishListHeader:
                        return parsingWishHeader(doc);

                    // Download and package lists from the shared enum are read as wish-list items,
                    // split by content kind: songs here, music videos in the next case.
                    case DataRequestTypes.DownloadSongList:
                    case DataRequestTypes.BuyPackageSongList:
                        return ParsingWishItemAsSong(doc);

                    case DataRequestTypes.DownloadMusicVideoList:
                    case DataRequestTypes.BuyPackageMVList:
                        return ParsingWishItemAsMusicVideo(doc);

                    // ParsingResult receives the name of the element that holds the result.
                    // CartAdd reads AddCart and CartDelete reads DeleteCart.
                    case DataRequestTypes.CartAdd:
                        return ParsingResult(doc, "AddCart");

                    case DataRequestTypes.CartDelete:
                        return ParsingResult(doc, "DeleteCart");

                    case DataRequestTypes.CommentList:
                        return ParsingCommentList(doc);

                    // All three review actions read the same ValuationAction element, because
                    // GetUri sends them to one ReviewEval operation.
                    case DataRequestTypes.ReviewEvalInsert:
                    case DataRequestTypes.ReviewEvalUpdate:
                    case DataRequestTypes.ReviewEvalDelete:
                        return ParsingResult(doc, "ValuationAction");

                    case DataRequestTypes.CustomList:
                        // The parameter must be a CustomListDataRequestParam whose
                        // CustomListSetting is a CustomListInfo. If either as-cast yields null,
                        // the member access throws NullReferenceException. A null ContentsType
                        // also throws at ToLower.
                        var contentsType = ((dataRequestParam as CustomListDataRequestParam).CustomListSetting as CustomListInfo).ContentsType;

                        // The match ignores case, so "Album" and "ALBUM" both select the album
                        // parser. Any other content type falls to the return null after the
                        // switch.
                        switch (contentsType.ToLower())
                        {
                            case "album":
                                return ParsingAlbumList(doc);
                            case "video":
                                return ParsingMusicVideoList(doc);
                        }

                        return null;

                    case DataRequestTypes.BbsList:
                        return ParsingBbsList(doc);

                    case DataRequestTypes.BbsContents:
                        return GetBbs(doc);

                    case DataRequestTypes.FaqList:
                        return ParsingFaqList(doc);

                    case DataRequestTypes.FaqContents:
                        return GetFaq(doc);

                    // MusicHistory returns null without reading the document, even though GetUri
                    // builds a request for it.
                    case DataRequestTypes.MusicHistory:
                        return null;

                    case DataRequestTypes.PcRegist:
                        return ParsingResult(doc, "PcRegistResult");

                    case DataRequestTypes.NoticeInfo:
                        return ParsingServiceAvailabilityNotice(doc);

                    // NoticeInfo and MobileServiceNotice replies come from KTNoticeRequestUri
                    // rather than the data URI, as GetUri shows, but they pass through the same
                    // error check first.
                    case DataRequestTypes.MobileServiceNotice:
                        return ParsingSeviceMobileServiceNotice(doc);
                }

                return null;
            }
            // KT-specific requests. Several types share a parser: the three download list types
            // all use ParsingSongList, and all four billing and purchase replies use
            // ParsingKTBillingInfo.
            if (dataRequestParam.DataRequestType is KTDataRequestTypes)
            {
                switch ((KTDataRequestTypes)dataRequestParam.DataRequestType)
                {
                    // DownloadBell breaks out of the switch and so returns null below, the same as
                    // any KT value not listed.
                    case KTDataRequestTypes.DownloadBell:
                        break;

                    case KTDataRequestTypes.DownloadSongList:
                        return ParsingSongList(doc);

                    case KTDataRequestTypes.MyDownload_Music_Ownpack:
                        return ParsingSongList(doc);

                    case KTDataRequestTypes.DownloadPermanentList:
                        return ParsingSongList(doc);

                    case KTDataRequestTypes.DownloadMusicVideoList:
                        return ParsingMusicVideoList(doc);

                    case KTDataRequestTypes.RemainCoin:
                        // Because RemainCoin replies go through ParsingKTBillingInfo, they too
                        // must carry a BillingInfo element under the root.
                        return ParsingKTBillingInfo(doc);

                    case KTDataRequestTypes.CouponList:
                        return ParsingKTCouponList(doc);

                    case KTDataRequestTypes.RegistCoupon:
                        // Each coupon action reads its own result element. BatchPayCancel,
                        // MachineRegister and MachineUnRegister all read Authentication instead.
                        return ParsingResult(doc, "RegistCouponInfo");

                    case KTDataRequestTypes.ConsumeCoupon:
                        return ParsingResult(doc, "ConsumeCouponInfo");

                    case KTDataRequestTypes.CurrentServiceList:
                        return ParsingKTGoodsInfo(doc);

                    case KTDataRequestTypes.BatchPayCancel:
                        return ParsingResult(doc, "Authentication");

                    case KTDataRequestTypes.BillingUseList:
                        return ParsingKTPayList(doc);

                    case KTDataRequestTypes.MachineSong:
                        return ParsingKTMyDeviceList(doc);

                    case KTDataRequestTypes.MachinePcInfo:
                        // ParsingMyComputerList and ParsingPackageInfo are inherited parsers.
                        return ParsingMyComputerList(doc);

                    case KTDataRequestTypes.MachineRegister:
                        return ParsingResult(doc, "Authentication");

                    case KTDataRequestTypes.MachineUnRegister:
                        return ParsingResult(doc, "Authentication");

                    case KTDataRequestTypes.ServiceList:
                        return ParsingPackageInfo(doc);

                    case KTDataRequestTypes.PurchaseCheck:
                        return ParsingResult(doc, "BillingCheckInfo");

                    case KTDataRequestTypes.MemberBillingInfo:
                        return ParsingMemberBillingInfo(doc);

                    case KTDataRequestTypes.PayPackageResult:
                        return ParsingKTBillingInfo(doc);

                    // Song and album download requests share one model: the song _All, _Normal and
                    // _SaveBox variants, DownloadAlbumContentList_Normal and DownloadMusicInfo all
                    // return a KTSongListDownloadInfo.
                    case KTDataRequestTypes.DownloadSongContentList_All:
                    case KTDataRequestTypes.DownloadSongContentList_Normal:
                        return ParsingKTSongListDownloadInfo(doc);

                    case KTDataRequestTypes.DownloadAlbumContentList_Normal:
                        return ParsingKTSongListDownloadInfo(doc);

                    // All three music video download variants return a
                    // KTMusicVideoListDownloadInfo, mirroring the song variants above.
                    case KTDataRequestTypes.DownloadMusicVideoContentList_All:
                    case KTDataRequestTypes.DownloadMusicVideoContentList_Normal:
                        return ParsingKTMusicVideoListDownloadInfo(doc);

                    case KTDataRequestTypes.DownloadSongContentList_SaveBox:
                        return ParsingKTSongListDownloadInfo(doc);

                    case KTDataRequestTypes.DownloadMusicVideoContentList_SaveBox:
                        return ParsingKTMusicVideoListDownloadInfo(doc);

                    case KTDataRequestTypes.DownloadMusicInfo:
                        return ParsingKTSongListDownloadInfo(doc);

                    case KTDataRequestTypes.DownloadMusicVideoInfo:
                        return ParsingKTMusicVideoListDownloadInfo(doc);

                    // Both purchase results are read as billing info, like RemainCoin and
                    // PayPackageResult.
                    case KTDataRequestTypes.Payment_BuySongs:
                        return ParsingKTBillingInfo(doc);

                    case KTDataRequestTypes.Payment_BuyVideos:
                        return ParsingKTBillingInfo(doc);
                }

                return null;
            }

            // Reached only when DataRequestType is neither enum type. The failure is logged
            // through the plugin host's logger, and null is returned instead of throwing.
            MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[ParseData] Parse Error!");

            return null;
        }

        /// <summary>
        /// 해당 DataRequestType에 해당하는 URL을 반환한다.
        /// </summary>
        public override string GetUri(IDataRequestParam dataRequestParam)
        {
            // Every branch below either appends to this base string or, for the two notice types,
            // replaces it. Appending an enum value to a string uses its ToString, which is the
            // member name, so JIDCheck yields the base followed by "JIDCheck". Each query part
            // that follows begins with "&".
            var dataRequestUri = KTCommonResource.KTDataRequestUri;

            // The switch only appends, so any shared value without a case returns the base URI
            // with nothing added.
            if (dataRequestParam.DataRequestType is DataRequestTypes)
            {
                switch ((DataRequestTypes)dataRequestParam.DataRequestType)
                {
                    case DataRequestTypes.JIDCheck:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case DataRequestTypes.CustomList:
                        // The operation name is the RequestType of the CustomListInfo, and the
                        // paging is chosen by the view type. A null RequestType adds nothing,
                        // because string concatenation treats null as empty.
                        var customListInfo = (dataRequestParam as CustomListDataRequestParam).CustomListSetting as CustomListInfo;
                        dataRequestUri += customListInfo.RequestType;

                        // ViewType is cast to MusicStoreViewTypes. Views other than the five
                        // handled leave only the operation name, and SearchSong adds nothing
                        // either.
                        switch ((MusicStoreViewTypes)customListInfo.ViewType)
                        {
                            case MusicStoreViewTypes.SearchSong:
                                break;
                            case MusicStoreViewTypes.GenreRoute:
                                // Two RequestType values get a fixed category pair and 50 rows per
                                // page: VideoMainNewVideoList uses category1=all and
                                // GenreNewAlbumList uses category1=pop. Every other GenreRoute
                                // request sends only paging at 15 rows, with no category. Equals
                                // is case-sensitive, so a differently cased name takes the default
                                // branch.
                                if (!string.IsNullOrEmpty(customListInfo.RequestType) && customListInfo.RequestType.Equals("VideoMainNewVideoList"))
                                {
                                    dataRequestUri += string.Format("&category1=all&category2=all&currentPage={0}&dataPerPage={1}",
                                                                    dataRequestParam.PageNumber, 50);
                                } else if (!string.IsNullOrEmpty(customListInfo.RequestType) && customListInfo.RequestType.Equals("GenreNewAlbumList"))
                                {
                                    dataRequestUri += string.Format("&category1=pop&category2=all&currentPage={0}&dataPerPage={1}",
                                                                    dataRequestParam.PageNumber, 50);
                                } else {
                                    dataRequestUri += string.Format("&currentPage={0}&dataPerPage={1}",
                                                                    dataRequestParam.PageNumber, 15);
                                }
                                break;
                            case MusicStoreViewTypes.ArtistDetail:
                                // The three detail views send the artistUid of the model on
                                // screen, so Model must be the Artist, Album or MusicVideo
                                // matching the view; otherwise the as-cast gives null and reading
                                // ArtistUid throws. For page 2 under ArtistDetail the text
                                // appended is "&currentPage=2&dataPerPage=15&artistUid=" followed
                                // by the uid.
                                dataRequestUri += string.Format("&currentPage={0}&dataPerPage={1}&artistUid={2}",
                                                                dataRequestParam.PageNumber, 15,
                                                                (dataRequestParam.Model as Artist).ArtistUid);

                                break;
                            case MusicStoreViewTypes.AlbumDetail:
                                dataRequestUri += string.Format("&currentPage={0}&dataPerPage={1}&artistUid={2}",
                                                                dataRequestParam.PageNumber, 15,
                                                                (dataRequestParam.Model as Album).ArtistUid);

                                break;
                            case MusicStoreViewTypes.MusicVideoDetail:
                                dataRequestUri += string.Format("&currentPage={0}&dataPerPage={1}&artistUid={2}",
                                                                dataRequestParam.PageNumber, 15,
                                                                (dataRequestParam.Model as MusicVideo).ArtistUid);
                                break;
                        }
                        break;

                    // These types send only the operation name, with no parameters.
                    case DataRequestTypes.StoreInfo:
                    case DataRequestTypes.SearchResultCount:
                    case DataRequestTypes.StoreSetting:
                    case DataRequestTypes.StringResource:
                    case DataRequestTypes.AreaList:
                    case DataRequestTypes.GoodsAgreement:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case DataRequestTypes.KTStringResource:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case DataRequestTypes.CategoryList:
                        // Appends the enum member directly instead of the parameter's value. The
                        // text is the same, because this case only runs when the value is
                        // CategoryList.
                        dataRequestUri += DataRequestTypes.CategoryList;
                        break;

                    case DataRequestTypes.WishListHeader:
                    case DataRequestTypes.RecentListenedItemList:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case DataRequestTypes.RecentListenedMusicVideoList:
                        // Removes the last five characters of the enum member name before
                        // appending it, so a name of n characters contributes its first n minus 5.
                        // The same trimming appears for several list and search types below, while
                        // other types send the full name.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString().Remove(dataRequestParam.DataRequestType.ToString().Length - 5);
                        // The list requests below send the same four parameters in the same order:
                        // two category filters, here both "all", then the page number and the page
                        // size, here 30.
                        dataRequestUri +=
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all",
                                          dataRequestParam.PageNumber, 30);
                        break;

                    case DataRequestTypes.GenreBestMusicVideoList:
                        // The page size is the string "20" here. Formatting a string or an int
                        // produces the same query text.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString().Remove(dataRequestParam.DataRequestType.ToString().Length - 5) +
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, "20");
                        break;
                    // These three keep the full enum name and ask for 15 rows per page.
                    case DataRequestTypes.TodaysStarSongList:
                    case DataRequestTypes.TodaysStar:
                    case DataRequestTypes.HiddenBestMusicRightNow:
                        dataRequestUri += dataRequestParam.DataRequestType.ToString();
                        dataRequestUri +=
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, "15");
                        break;
                    // TopRatedItemList and GenreMusicVideoList share the trimmed-name form and ask
                    // for 10 rows per page.
                    case DataRequestTypes.TopRatedItemList:
                    case DataRequestTypes.GenreMusicVideoList:
                        dataRequestUri +=
                            dataRequestParam.DataRequestType.ToString().Remove(dataRequestParam.DataRequestType.ToString().Length - 5) +
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, "10");
                        break;
                    case DataRequestTypes.RecentRecommendedForYouList2:
                    case DataRequestTypes.CP1ManMusicForYou:
                    case DataRequestTypes.CP8ManMusicForYou:
                        // These use the full name and ask for 50 rows per page.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString() + String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, "50");
                        break;
                    case DataRequestTypes.GenrePromotionMusicVideoList:
                        // The operation sent is GenrePromotionAlbumList, not the enum name. The
                        // page is fixed at 1, so PageNumber is ignored and every call asks for the
                        // same first 15 rows.
                        dataRequestUri += "GenrePromotionAlbumList" + String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", 1, "15");
                        break;

                    case DataRequestTypes.GenreNewSongList:
                        // From here the operation name is a literal that differs from the enum
                        // member. GenreNewSongList and RecentListenedAlbumList both request
                        // GenreNewAlbumList, the two GenreHotSongList values request
                        // GenreHotAlbumList, GenreNewMusicVideoList2 requests GenreNewSongList,
                        // and GenreFitMusicVideoList requests GenreHotSongList. ParseData still
                        // chooses the parser by the enum value, not by the name sent.
                        dataRequestUri += "GenreNewAlbumList";
                        dataRequestUri +=
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, 30);
                        break;
                    case DataRequestTypes.RecentListenedAlbumList:
                        dataRequestUri += "GenreNewAlbumList";
                        dataRequestUri +=
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, 30);
                        break;
                    case DataRequestTypes.GenreHotSongList:
                        dataRequestUri += "GenreHotAlbumList";
                        dataRequestUri +=
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, 30);
                        break;
                    case DataRequestTypes.GenreHotSongList2:
                        dataRequestUri += "GenreHotAlbumList";
                        dataRequestUri +=
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, 30);
                        break;
                    case DataRequestTypes.GenreNewMusicVideoList2:
                        dataRequestUri += "GenreNewSongList";
                        dataRequestUri +=
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, 30);
                        break;
                    case DataRequestTypes.GenreFitMusicVideoList:
                        dataRequestUri += "GenreHotSongList";
                        dataRequestUri +=
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, 30);
                        break;

                    case DataRequestTypes.VideoPlayList:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        // The filter comes from the type of Model, tested in this order. A
                        // Category sends its id with category2 "none" and always page 1. A
                        // SubCategory or a CurrentCategory sends its two ids with the real page.
                        // Any other model, or null, adds no parameters, so only the operation name
                        // is sent.
                        if (dataRequestParam.Model is Category)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                            (dataRequestParam.Model as Category).CategoryID, "none",
                                                            "1", "30");
                        }
                        else if (dataRequestParam.Model is SubCategory)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                           (dataRequestParam.Model as SubCategory).MainCategoryID,
                                                           (dataRequestParam.Model as SubCategory).SubCategoryID,
                                                           dataRequestParam.PageNumber, "30");
                        }
                        else if (dataRequestParam.Model is CurrentCategory)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                           (dataRequestParam.Model as CurrentCategory).CategoryID,
                                                           (dataRequestParam.Model as CurrentCategory).SubCategoryID,
                                                           dataRequestParam.PageNumber, "30");
                        }
                        break;

                    case DataRequestTypes.RecentListenedMusicVideoSearchList:
                    case DataRequestTypes.RecentListenedMusicVideoSearchList2:
                        // Uses the same three model branches as VideoPlayList on the trimmed name.
                        // It adds a final branch that sends all/all with the real page for any
                        // other model, including null, since is is false for null.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString().Remove(dataRequestParam.DataRequestType.ToString().Length - 5);
                        if (dataRequestParam.Model is Category)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                             (dataRequestParam.Model as Category).CategoryID, "none",
                                                             "1", "30");
                        }
                        else if (dataRequestParam.Model is SubCategory)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                           (dataRequestParam.Model as SubCategory).MainCategoryID,
                                                           (dataRequestParam.Model as SubCategory).SubCategoryID,
                                                           dataRequestParam.PageNumber, "30");
                        }
                        else if (dataRequestParam.Model is CurrentCategory)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                           (dataRequestParam.Model as CurrentCategory).CategoryID,
                                                           (dataRequestParam.Model as CurrentCategory).SubCategoryID,
                                                           dataRequestParam.PageNumber, "30");
                        }
                        else
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                          "all", "all",
                                                          dataRequestParam.PageNumber, "30");
                        }
                        break;

                    case DataRequestTypes.Bootsvideo:
                    case DataRequestTypes.DisplayVersionNewMusicVideoRightNow:
                        dataRequestUri += dataRequestParam.DataRequestType.ToString();
                        // Works like the search-list case but with 50 rows. Both the Category
                        // branch and the fallback fix the page at 1, so only SubCategory and
                        // CurrentCategory page through results.
                        if (dataRequestParam.Model is Category)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                            (dataRequestParam.Model as Category).CategoryID,
                                                            "none",
                                                            1, 50);
                        }
                        else if (dataRequestParam.Model is SubCategory)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                           (dataRequestParam.Model as SubCategory).MainCategoryID,
                                                           (dataRequestParam.Model as SubCategory).SubCategoryID,
                                                            dataRequestParam.PageNumber, 50);
                        }
                        else if (dataRequestParam.Model is CurrentCategory)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                           (dataRequestParam.Model as CurrentCategory).CategoryID,
                                                           (dataRequestParam.Model as CurrentCategory).SubCategoryID,
                                                           dataRequestParam.PageNumber, 50);
                        }
                        else
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                           "all", "all", 1, 50);
                        }
                        break;

                    case DataRequestTypes.Bootsvideo2:
                    case DataRequestTypes.GenrePopularMusicVideoList:
                        // Asks for 15 rows. As in VideoPlayList there is no fallback branch, so a
                        // model of another type leaves only the operation name.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString();
                        if (dataRequestParam.Model is Category)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                            (dataRequestParam.Model as Category).CategoryID,
                                                            "none",
                                                            1, 15);
                        }
                        else if (dataRequestParam.Model is SubCategory)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                           (dataRequestParam.Model as SubCategory).MainCategoryID,
                                                           (dataRequestParam.Model as SubCategory).SubCategoryID,
                                                            dataRequestParam.PageNumber, 15);
                        }
                        else if (dataRequestParam.Model is CurrentCategory)
                        {
                            dataRequestUri += string.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                           (dataRequestParam.Model as CurrentCategory).CategoryID,
                                                           (dataRequestParam.Model as CurrentCategory).SubCategoryID,
                                                           dataRequestParam.PageNumber, 15);
                        }
                        break;

                    case DataRequestTypes.AlbumContents:
                    case DataRequestTypes.ReviewInfoForAlbum:
                    case DataRequestTypes.ReviewAverageForAlbum:
                        // Model must be an Album, and its AlbumUid is the only parameter. Review
                        // info and review average go to their own operation names with the same
                        // parameter.
                        dataRequestUri += dataRequestParam.DataRequestType + String.Format("&albumUid={0}",
                                                                                          (dataRequestParam.Model as
                                                                                           Album).AlbumUid);
                        break;
                    case DataRequestTypes.CommentList:
                        // Comments are always requested for an album, with contentType "A" and 15
                        // per page. Unlike most lists, dataPerPage comes before currentPage here.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&contentType={0}&contentUid={1}&dataPerPage={2}&currentPage={3}",
                                                        "A", (dataRequestParam.Model as Album).AlbumUid, 15,
                                                        dataRequestParam.PageNumber);
                        break;

                    case DataRequestTypes.ReviewEvalInsert:
                    case DataRequestTypes.ReviewEvalUpdate:
                    case DataRequestTypes.ReviewEvalDelete:
                        // Takes the six characters after "ReviewEval" in the enum name and
                        // lowercases them. Only the exact words insert, update and delete are
                        // turned into I, U and D. Any other slice is sent lowercased as it is.
                        string valuationAction = dataRequestParam.DataRequestType.ToString().Substring(10, 6).ToLower();
                        if (valuationAction.Equals("insert"))
                            valuationAction = "I";
                        else if (valuationAction.Equals("update"))
                            valuationAction = "U";
                        else if (valuationAction.Equals("delete"))
                            valuationAction = "D";

                        // Model must be a CommentList that carries MyValuationInfo. Only
                        // userReview goes through Uri.EscapeDataString, so spaces, ampersands and
                        // non-ASCII text arrive as one value: a review "good & loud" is sent as
                        // "good%20%26%20loud". contentUid, cvSeq and point are inserted as they
                        // are.
                        dataRequestUri += "ReviewEval" + string.Format("&valuationAction={0}&contentType={1}&contentUid={2}&cvSeq={3}&point={4}&userReview={5}",
                                                                       valuationAction,
                                                                       "A",
                                                                       (dataRequestParam.Model as CommentList).ContentUid,
                                                                       (dataRequestParam.Model as CommentList).MyValuationInfo.CvSeq,
                                                                       (dataRequestParam.Model as CommentList).MyValuationInfo.Point,
                                                                       Uri.EscapeDataString((dataRequestParam.Model as CommentList).MyValuationInfo.UserReview));
                        break;

                    case DataRequestTypes.ArtistID:
                    case DataRequestTypes.ArtistRelatedArtist:
                        // Model must be an Artist. Both the artist page and related artists use 30
                        // rows per page.
                        dataRequestUri += dataRequestParam.DataRequestType + String.Format("&artistUid={0}&currentPage={1}&dataPerPage={2}",
                                                                                          (dataRequestParam.Model as
                                                                                           Artist).ArtistUid, dataRequestParam.PageNumber,
                                                                                          30);
                        break;

                    case DataRequestTypes.NewMusicVideoList:
                        // Sends the full enum name with all/all and 30 rows per page.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString() +
                                          String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                        "all", "all", dataRequestParam.PageNumber, 30);
                        break;

                    case DataRequestTypes.ArtistSecretSongList:
                    case DataRequestTypes.ArtistSignatureSongList:
                        // These two use the trimmed name with 30 rows, while the pair in the next
                        // case keeps the full name with 50 rows.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString().Remove(dataRequestParam.DataRequestType.ToString().Length - 5) +
                            String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}", "all", "all", dataRequestParam.PageNumber, 30);
                        break;
                    case DataRequestTypes.ArtistOnlyOnKTSongList:
                    case DataRequestTypes.ArtistThemeSongList:
                        dataRequestUri += dataRequestParam.DataRequestType.ToString() +
                                          String.Format("&category1={0}&category2={1}&currentPage={2}&dataPerPage={3}",
                                                        "all", "all", dataRequestParam.PageNumber, 50);
                        break;

                    case DataRequestTypes.MusicVideoContents:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        // MusicVideoContents accepts either a MusicVideo or a Song and takes the
                        // music video uid and artist uid from whichever it is. Any other model, or
                        // null, sends the operation name with no uids.
                        if (dataRequestParam.Model is MusicVideo)
                        {
                            dataRequestUri += String.Format("&musicVideoUid={0}&artistUid={1}",
                                                            (dataRequestParam.Model as MusicVideo).MusicVideoUid,
                                                            (dataRequestParam.Model as MusicVideo).ArtistUid);
                        }
                        else if (dataRequestParam.Model is Song) {
                            dataRequestUri += String.Format("&musicVideoUid={0}&artistUid={1}",
                                                            (dataRequestParam.Model as Song).MusicVideoUid,
                                                            (dataRequestParam.Model as Song).ArtistUid);
                        }
                        break;

                    case DataRequestTypes.RecommendedMusicVideoList:
                        // The operation sent is VideoDetailAnotherVideoList: the first page of 50,
                        // filtered by the artist of the MusicVideo in Model.
                        dataRequestUri += "VideoDetailAnotherVideoList" + String.Format("&currentPage={0}&dataPerPage={1}&artistUid={2}",
                                                                                        1, 50,
                                                                                        (dataRequestParam.Model as MusicVideo).ArtistUid);
                        break;

                    case DataRequestTypes.ArtistSearch:
                    case DataRequestTypes.ArtistSearchSummary:
                    case DataRequestTypes.RecentListenedArtistSearchList:
                        // The search text is the Content of a SingleStringModel and is inserted
                        // without escaping. These types use the trimmed name with 10 results per
                        // page, and the order is query, dataPerPage, currentPage.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString().Remove(dataRequestParam.DataRequestType.ToString().Length - 5) +
                            String.Format("&query={0}&dataPerPage={1}&currentPage={2}", (dataRequestParam.Model as SingleStringModel).Content, 10, dataRequestParam.PageNumber);
                        break;
                    case DataRequestTypes.RecentListenedAlbumSearchList:
                        // This is a separate case, but it builds the same query shape and page
                        // size as the search types above.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString().Remove(dataRequestParam.DataRequestType.ToString().Length - 5) +
                           String.Format("&query={0}&dataPerPage={1}&currentPage={2}", (dataRequestParam.Model as SingleStringModel).Content, 10, dataRequestParam.PageNumber);
                        break;
                    case DataRequestTypes.ArtistSearch2:
                    case DataRequestTypes.RecentListenedVideoArtistSearchList:
                    case DataRequestTypes.RecentListenedVideoAlbumSearchList2:
                    case DataRequestTypes.MusicVideoSearch2:
                        // These keep the full enum name and ask for 50 results per page, still
                        // with the query inserted unescaped.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&query={0}&dataPerPage={1}&currentPage={2}",
                                                        (dataRequestParam.Model as SingleStringModel).Content,
                                                        50, dataRequestParam.PageNumber);
                        break;

                    case DataRequestTypes.DownloadSongList:
                    case DataRequestTypes.DownloadMusicVideoList:
                        // Remove(8) keeps only "Download" of the enum name. The single character
                        // at index 8 of the name, S or M, becomes contentType.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString().Remove(8) +
                                          String.Format("&contentType={0}&dataPerPage={1}&currentPage={2}",
                                                        dataRequestParam.DataRequestType.ToString().Substring(8, 1),
                                                        15, dataRequestParam.PageNumber);
                        break;

                    case DataRequestTypes.BuyPackageSongList:
                    case DataRequestTypes.BuyPackageMVList:
                        // Remove(10) keeps only "BuyPackage" of the enum name. contentType is the
                        // single character at index 10 of the name, S or M.
                        dataRequestUri += dataRequestParam.DataRequestType.ToString().Remove(10) +
                                          String.Format("&contentType={0}&dataPerPage={1}&currentPage={2}",
                                                        dataRequestParam.DataRequestType.ToString().Substring(10, 1),
                                                        20, dataRequestParam.PageNumber);
                        break;

                    case DataRequestTypes.CartAdd:
                        // addContentType holds the content type code (S song, A album, M music
                        // video). addContentIds holds the uids joined by underscores. Both start
                        // empty, so a model that matches no branch leaves them empty.
                        string addContentType = "";
                        string addContentIds = "";
                        if (dataRequestParam.Model is Song)
                        {
                            addContentType = "S";
                            addContentIds = (dataRequestParam.Model as Song).SongUid;
                        }
                        else if (dataRequestParam.Model is SongList)
                        {
                            addContentType = "S";
                            // Each uid is followed by "_", and the final underscore is cut off
                            // after the loop. For songs with uids "a" and "b" the string grows to
                            // "a_b_" and ends as "a_b". An empty list leaves it empty.
                            foreach (Song song in ((SongList)dataRequestParam.Model).Songs)
                            {
                                addContentIds += song.SongUid + "_";
                            }
                            if (addContentIds.Length > 0)
                                addContentIds = addContentIds.Substring(0, addContentIds.Length - 1);
                        }
                        else if (dataRequestParam.Model is Album)
                        {
                            addContentType = "A";
                            addContentIds = (dataRequestParam.Model as Album).AlbumUid;
                        }
                        else if (dataRequestParam.Model is AlbumList)
                        {
                            addContentType = "A";
                            foreach (Album album in (dataRequestParam.Model as AlbumList).Albums)
                            {
                                addContentIds += album.AlbumUid + "_";
                            }
                            if (addContentIds.Length > 0)
                                addContentIds = addContentIds.Substring(0, addContentIds.Length - 1);
                        }
                        else if (dataRequestParam.Model is MusicVideo)
                        {
                            addContentType = "M";
                            addContentIds = (dataRequestParam.Model as MusicVideo).MusicVideoUid;
                        }
                        else if (dataRequestParam.Model is MusicVideoList)
                        {
                            addContentType = "M";
                            foreach (MusicVideo musicVideo in (dataRequestParam.Model as MusicVideoList).MusicVideos)
                            {
                                addContentIds += musicVideo.MusicVideoUid + "_";
                            }
                            if (addContentIds.Length > 0)
                                addContentIds = addContentIds.Substring(0, addContentIds.Length - 1);
                        }
                        else if (dataRequestParam.Model is SelectedItemsIListModel)
                        {
                            // The list may mix kinds, but only one contentType is sent.
                            // addContentType ends up as the code of the last Song, Album or
                            // MusicVideo in the list, while addContentIds holds the uids of all of
                            // them. Items of other types are skipped.
                            var list = ((SelectedItemsIListModel)dataRequestParam.Model).Items;

                            foreach (var item in list) {
                                if (item is Song)
                                {
                                    addContentType = "S";
                                    addContentIds += (item as Song).SongUid + "_";
                                }
                                else if (item is Album)
                                {
                                    addContentType = "A";
                                    addContentIds += (item as Album).AlbumUid + "_";
                                }
                                else if (item is MusicVideo)
                                {
                                    addContentType = "M";
                                    addContentIds += (item as MusicVideo).MusicVideoUid + "_";
                                }
                            }

                            if (addContentIds.Length > 0)
                                addContentIds = addContentIds.Substring(0, addContentIds.Length - 1);
                        }

                        // The operation is added only when a content type was set and the id
                        // string is not blank. Otherwise the URI stays the bare base with no
                        // operation name at all.
                        if (addContentType.Length > 0 && addContentIds.Trim().Length > 0)
                        {
                            dataRequestUri += "CartAdd" +
                                              String.Format("&contentType={0}&contentList={1}", addContentType, addContentIds);
                        }
                        break;

                    case DataRequestTypes.CartDelete:
                        // CartDelete mirrors CartAdd but has no Album or AlbumList branch. An
                        // album model therefore leaves both strings empty, and no operation is
                        // appended.
                        string deleteContentType = "";
                        string deleteContentIds = "";
                        if (dataRequestParam.Model is Song)
                        {
                            deleteContentType = "S";
                            deleteContentIds = (dataRequestParam.Model as Song).SongUid;
                        }
                        else if (dataRequestParam.Model is SongList)
                        {
                            deleteContentType = "S";
                            foreach (Song song in ((SongList) dataRequestParam.Model).Songs)
                            {
                                deleteContentIds += song.SongUid + "_";
                            }
                            if (deleteContentIds.Length > 0)
                                deleteContentIds = deleteContentIds.Substring(0, deleteContentIds.Length - 1);
                        }
                        else if (dataRequestParam.Model is MusicVideo)
                        {
                            deleteContentType = "M";
                            deleteContentIds = (dataRequestParam.Model as MusicVideo).MusicVideoUid;
                        }
                        else if (dataRequestParam.Model is MusicVideoList)
                        {
                            deleteContentType = "M";
                            foreach (MusicVideo musicVideo in (dataRequestParam.Model as MusicVideoList).MusicVideos)
                            {
                                deleteContentIds += musicVideo.MusicVideoUid + "_";
                            }
                            if (deleteContentIds.Length > 0)
                                deleteContentIds = deleteContentIds.Substring(0, deleteContentIds.Length - 1);
                        }
                        else if (dataRequestParam.Model is SelectedItemsIListModel)
                        {
                            var list = ((SelectedItemsIListModel)dataRequestParam.Model).Items;

                            // Only Song and MusicVideo items are taken from the mixed list.
                            // deleteContentType ends up as the code of the last one seen, while
                            // the ids of both kinds are joined.
                            foreach (var item in list)
                            {
                                if (item is Song)
                                {
                                    deleteContentType = "S";
                                    deleteContentIds += (item as Song).SongUid + "_";
                                }
                                else if (item is MusicVideo)
                                {
                                    deleteContentType = "M";
                                    deleteContentIds += (item as MusicVideo).MusicVideoUid + "_";
                                }
                            }

                            if (deleteContentIds.Length > 0)
                                deleteContentIds = deleteContentIds.Substring(0, deleteContentIds.Length - 1);
                        }

                        // Uses the same guard as CartAdd: with no type or no ids, nothing is
                        // appended.
                        if (deleteContentType.Length > 0 && deleteContentIds.Trim().Length > 0)
                        {
                            dataRequestUri += "CartDelete" +
                                              String.Format("&contentType={0}&contentList={1}", deleteContentType, deleteContentIds);
                        }
                        break;

                    case DataRequestTypes.MachinePcList:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case DataRequestTypes.PcRegist:
                        // Model must be a MyComputer. Its id and nickname are inserted without
                        // escaping, under the operation name MachinePcRegist.
                        dataRequestUri += "MachinePcRegist" + String.Format("&deviceId={0}&nickName={1}",
                                                                            (dataRequestParam.Model as MyComputer).
                                                                                ComputerID,
                                                                            (dataRequestParam.Model as MyComputer).
                                                                                NickName);
                        break;

                    case DataRequestTypes.BbsList:
                        // bbsType is fixed at 1 with 15 posts per page.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&bbsType=1&currentPage={0}&dataPerPage={1}",
                                                        dataRequestParam.PageNumber, 15);
                        break;
                    case DataRequestTypes.BbsContents:
                        // BbsSeq comes from the Bbs in Model, and the parameter name is sent with
                        // a capital B.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&BbsSeq={0}", (dataRequestParam.Model as Bbs).BbsSeq);
                        break;

                    case DataRequestTypes.FaqList:
                        // Model must be a UriParameter whose Parameters hold "query" and
                        // "category" entries. Both are inserted as they are, after the paging
                        // values.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&currentPage={0}&dataPerPage={1}&query={2}&category={3}",
                                                        dataRequestParam.PageNumber, 15,
                                                        (dataRequestParam.Model as UriParameter).Parameters["query"],
                                                        (dataRequestParam.Model as UriParameter).Parameters["category"]);
                        break;
                    case DataRequestTypes.FaqContents:
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&FaqSeq={0}", (dataRequestParam.Model as Faq).FaqSeq);
                        break;

                    case DataRequestTypes.MusicHistory:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case DataRequestTypes.StreamingSongInfo:
                        // songList is the Content of a SingleStringModel exactly as given, so any
                        // joining of several ids must already be done in that string.
                        dataRequestUri += "StreamingSongInfo" +
                                          String.Format("&songList={0}", (dataRequestParam.Model as SingleStringModel).Content);
                        break;

                    case DataRequestTypes.NoticeInfo:
                        // The two notice types replace the whole URI with the notice base instead
                        // of appending to the data base. Notice.xml is a fixed file name, and
                        // MobileServiceNotice sends a fixed key.
                        dataRequestUri = KTCommonResource.KTNoticeRequestUri + "Notice.xml";
                        break;

                    case DataRequestTypes.MobileServiceNotice:
                        dataRequestUri = KTCommonResource.KTNoticeRequestUri + "mapping.action?key=MainPopup";
                        break;
                }

                // Every shared type returns here, whether or not a case matched.
                return dataRequestUri;
            }

            if (dataRequestParam.DataRequestType is KTDataRequestTypes)
            {
                switch ((KTDataRequestTypes) dataRequestParam.DataRequestType)
                {
                    // DownloadBell adds nothing, so the base URI is returned unchanged.
                    case KTDataRequestTypes.DownloadBell:
                        break;

                    case KTDataRequestTypes.DownloadSongList:
                        // The three download lists differ only in goodsType: D for
                        // DownloadSongList, U for DownloadPermanentList and N for
                        // MyDownload_Music_Ownpack, which sends DownloadSongList as its operation
                        // name. All three use 15 rows, and ParseData reads all three replies with
                        // ParsingSongList.
                        dataRequestUri += dataRequestParam.DataRequestType + String.Format("&goodsType={0}&dataPerPage={1}&currentPage={2}", "D", "15", dataRequestParam.PageNumber);
                        break;

                    case KTDataRequestTypes.DownloadPermanentList:
                        dataRequestUri += dataRequestParam.DataRequestType + String.Format("&goodsType={0}&dataPerPage={1}&currentPage={2}", "U", "15", dataRequestParam.PageNumber);
                        break;

                    case KTDataRequestTypes.MyDownload_Music_Ownpack:
                        dataRequestUri += "DownloadSongList" + String.Format("&goodsType={0}&dataPerPage={1}&currentPage={2}", "N", "15", dataRequestParam.PageNumber);
                        break;

                    case KTDataRequestTypes.DownloadMusicVideoList:
                        // Sends only paging, 15 rows per page.
                        dataRequestUri += dataRequestParam.DataRequestType + String.Format("&currentPage={0}&dataPerPage={1}",
                                                                                          dataRequestParam.PageNumber,
                                                                                          15);
                        break;

                    // Both types send only the operation name. RemainCoin replies are read as
                    // billing info, and CurrentServiceList replies as KTGoodsInfo.
                    case KTDataRequestTypes.RemainCoin:
                    case KTDataRequestTypes.CurrentServiceList:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case KTDataRequestTypes.BatchPayCancel:
                        // Model must be a KTGoods. Its PaySeqNo, as read by ParsingKTGoods from a
                        // CurrentServiceList reply, names the payment to cancel.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&paySeqNo={0}",
                                                        (dataRequestParam.Model as KTGoods).PaySeqNo);
                        break;

                    case KTDataRequestTypes.BillingUseList:
                        string startDate;
                        string endDate;
                        // With no Model, or a SingleStringModel whose Content is null, both dates
                        // are today's local date in yyyyMMdd form, so the history covers the
                        // current day only. A Model of any other type makes the as-cast null, and
                        // reading Content throws inside this condition.
                        if (dataRequestParam.Model == null || (dataRequestParam.Model as SingleStringModel).Content == null)
                        {
                            startDate = endDate = DateTime.Today.ToString("yyyyMMdd");
                        }
                        else {
                            // Otherwise Content must hold at least 16 characters: characters 0 to
                            // 7 are the start date and 8 to 15 the end date, each in the form
                            // YYYYMMDD. A Content of 20 characters has its last 4 ignored, and one
                            // shorter than 16 makes Substring throw ArgumentOutOfRangeException.
                            // Nothing checks that the digits form a real date.
                            startDate = (dataRequestParam.Model as SingleStringModel).Content.Substring(0, 8);
                            endDate = (dataRequestParam.Model as SingleStringModel).Content.Substring(8, 8);
                        }
                        dataRequestUri += dataRequestParam.DataRequestType + String.Format("&currentPage={0}&dataPerPage={1}&startDate={2}&endDate={3}",
                                                                                            dataRequestParam.PageNumber,
                                                                                            20,
                                                                                            startDate,
                                                                                            endDate);
                        break;

                    case KTDataRequestTypes.CouponList:
                        // The coupon list asks for 5 coupons per page.
                        dataRequestUri += dataRequestParam.DataRequestType + String.Format("&currentPage={0}&dataPerPage={1}",
                                                                                            dataRequestParam.PageNumber,
                                                                                            5);
                        break;

                    case KTDataRequestTypes.RegistCoupon:
                        // The coupon number is the Content of a SingleStringModel and is inserted
                        // unescaped.
                        dataRequestUri += dataRequestParam.DataRequestType + String.Format("&couponNo={0}",
                                                                                           (dataRequestParam.Model as SingleStringModel).Content);
                        break;

                    case KTDataRequestTypes.ConsumeCoupon:
                        // chargeNo is the Content of a SingleStringModel; ParsingKTCoupon exposes
                        // a ChargeNo on each coupon.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&chargeNo={0}",
                                                        (dataRequestParam.Model as SingleStringModel).Content);
                        break;

                    case KTDataRequestTypes.MachineSong:
                    case KTDataRequestTypes.MachinePcInfo:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case KTDataRequestTypes.MachineRegister:
                        // Model must be a KTMyDevice. ServiceCode is sent as applyServiceType, and
                        // the model name and serial number are inserted without escaping.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&applyServiceType={0}&deviceType={1}&modelName={2}&serialNo={3}",
                                                        (dataRequestParam.Model as KTMyDevice).ServiceCode,
                                                        (dataRequestParam.Model as KTMyDevice).DeviceType,
                                                        (dataRequestParam.Model as KTMyDevice).DeviceModelName,
                                                        (dataRequestParam.Model as KTMyDevice).SerialNo);
                        break;

                    case KTDataRequestTypes.MachineUnRegister:
                        // Unregistering sends DeviceType as applyServiceType, where registering
                        // sends ServiceCode, and sends DeviceSeq as udiSeq.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&applyServiceType={0}&udiSeq={1}",
                                                        (dataRequestParam.Model as KTMyDevice).DeviceType,
                                                        (dataRequestParam.Model as KTMyDevice).DeviceSeq);
                        break;

                    case KTDataRequestTypes.ServiceList:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case KTDataRequestTypes.PurchaseCheck:
                        // Model must be a Goods, and its SeqNo is sent as paySeqNo.
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&prodId={0}&collId={1}&paySeqNo={2}",
                                                        (dataRequestParam.Model as Goods).ProdId,
                                                        (dataRequestParam.Model as Goods).CollId,
                                                        (dataRequestParam.Model as Goods).SeqNo);
                        break;

                    case KTDataRequestTypes.MemberBillingInfo:
                        dataRequestUri += dataRequestParam.DataRequestType;
                        break;

                    case KTDataRequestTypes.PayPackageResult:
                        // Model must be a KTPackageResultParam. If it is not, ktPackageResultParam
                        // is null and the first property read throws NullReferenceException. The
                        // reply is read by ParsingKTBillingInfo.
                        var ktPackageResultParam = dataRequestParam.Model as KTPackageResultParam;
                        dataRequestUri += dataRequestParam.DataRequestType +
                                          String.Format("&payType={0}&prodId={1}&collId={2}&paySeqNo={3}&cash={4}&point={5}",
                                                        ktPackageResultParam.PayType,
                                                        ktPackageResultParam.ProdId,
                                                        ktPackageResultParam.CollId,
                                                        ktPackageResultParam.PaySeqNo,
                                                        ktPackageResultParam.Cash,
                                                        ktPackageResultParam.Point);
                        break;
                    // Both _All variants request DownloadWishList and differ only in contentType,
                    // S for songs and M for music videos. They send no list of ids.
                    case KTDataRequestTypes.DownloadSongContentList_All:
                        dataRequestUri += "DownloadWishList";
                        dataRequestUri += "&contentType=S";
                        break;

                    case KTDataRequestTypes.DownloadMusicVideoContentList_All:
                        dataRequestUri += "DownloadWishList";
                        dataRequestUri += "&contentType=M";
                        break;

                    // The _Normal and _SaveBox song variants differ only in isSaveBox, N or Y. The
                    // ContentIDList of the DownloadItem is sent as songList unchanged.
                    case KTDataRequestTypes.DownloadSongContentList_Normal:
                        dataRequestUri += "DownloadSongContentList" +
                                          String.Format("&songList={0}&isSaveBox={1}", (dataRequestParam.Model as DownloadItem).ContentIDList, "N");
                        break;

                    case KTDataRequestTypes.DownloadSongContentList_SaveBox:
                        dataRequestUri += "DownloadSongContentList" +
                                          String.Format("&songList={0}&isSaveBox={1}", (dataRequestParam.Model as DownloadItem).ContentIDList, "Y");
                        break;

                    // The album variant uses the same operation as the song variants but sends
                    // albumList instead of songList.
                    case KTDataRequestTypes.DownloadAlbumContentList_Normal:
                        dataRequestUri += "DownloadSongContentList" +
                                          String.Format("&albumList={0}&isSaveBox={1}", (dataRequestParam.Model as DownloadItem).ContentIDList, "N");
                        break;

                    case KTDataRequestTypes.DownloadMusicVideoContentList_Normal:
                        // Music video download lists use contentList with contentType fixed to
                        // "mv", and isSaveBox N here and Y in the next case.
                        dataRequestUri += "DownloadMusicVideoContentList" +
                                          String.Format("&contentList={0}&isSaveBox={1}&contentType={2}", (dataRequestParam.Model as DownloadItem).ContentIDList, "N", "mv");
                        break;

                    case KTDataRequestTypes.DownloadMusicVideoContentList_SaveBox:
                        dataRequestUri += "DownloadMusicVideoContentList" +
                                          String.Format("&contentList={0}&isSaveBox={1}&contentType={2}", (dataRequestParam.Model as DownloadItem).ContentIDList, "Y", "mv");
                        break;

                    case KTDataRequestTypes.DownloadMusicInfo:
                        // Model must be a ContentsContainer. The cases are tested in order:
                        // IsNonDrmPack.Equals(1) first, then IsDrm "N" together with DrmFileType
                        // "1". Both of those send contentType=own, and the first match wins. Any
                        // other combination leaves contentType out. The second test calls Equals
                        // on IsDrm and DrmFileType, so they must not be null when it is reached.
                        var contentsContainer = dataRequestParam.Model as ContentsContainer;

                        if (contentsContainer.IsNonDrmPack.Equals(1))
                        {
                            dataRequestUri += "DownloadInfo" +
                                              String.Format("&songList={0}&drmFileType={1}&isDrm={2}&contentType={3}",
                                                            contentsContainer.GetContentsID(),
                                                            contentsContainer.DrmFileType,
                                                            contentsContainer.IsDrm, "own");
                        }
                        else if (contentsContainer.IsDrm.Equals("N") && contentsContainer.DrmFileType.Equals("1"))
                        {
                            // The literal own here produces the same text as the "own" argument in
                            // the branch above, so both branches build identical queries for the
                            // same values.
                            dataRequestUri += "DownloadInfo" +
                                              String.Format("&songList={0}&drmFileType={1}&isDrm={2}&contentType=own",
                                                            contentsContainer.GetContentsID(),
                                                            contentsContainer.DrmFileType,
                                                            contentsContainer.IsDrm);
                        }
                        else {
                            dataRequestUri += "DownloadInfo" +
                                              String.Format("&songList={0}&drmFileType={1}&isDrm={2}",
                                                            contentsContainer.GetContentsID(),
                                                            contentsContainer.DrmFileType,
                                                            contentsContainer.IsDrm);    
                        }
                        

                        break;

                    case KTDataRequestTypes.DownloadMusicVideoInfo:
                        var contentsContainerVideo = dataRequestParam.Model as ContentsContainer;
                        // ContentResolution is sent as fileRate, contentType is fixed to mv, and
                        // GetContentsID supplies the content list.
                        dataRequestUri += "DownloadMusicVideoInfo" +
                                          String.Format("&contentList={0}&fileRate={1}&contentType={2}",
                                                        contentsContainerVideo.GetContentsID(),
                                                        contentsContainerVideo.ContentResolution,
                                                        "mv");
                        break;

                    case KTDataRequestTypes.Payment_BuySongs:
                        var paySongParameters = dataRequestParam.Model as ContentsContainer;
                        // Song purchase sends BillingWay as payType, along with IsDrm, Cash and
                        // Point as held by the container. ParseData reads the reply with
                        // ParsingKTBillingInfo.
                        dataRequestUri += "PaySongResult" +
                                          String.Format("&songList={0}&payType={1}&isDrm={2}&cash={3}&point={4}", 
                                                        paySongParameters.GetContentsID(),
                                                        paySongParameters.BillingWay,
                                                        paySongParameters.IsDrm,
                                                        paySongParameters.Cash,
                                                        paySongParameters.Point
                                                        );
                        break;

                    case KTDataRequestTypes.Payment_BuyVideos:
                        var payVideoParameters = dataRequestParam.Model as ContentsContainer;
                        // The video purchase sends no isDrm and fixes contentType to mv instead.
                        // Otherwise it matches the song purchase.
                        dataRequestUri += "PayMusicVideoResult" +
                                          String.Format("&contentList={0}&payType={1}&contentType={2}&cash={3}&point={4}",
                                                        payVideoParameters.GetContentsID(),
                                                        payVideoParameters.BillingWay,
                                                        "mv",
                                                        payVideoParameters.Cash,
                                                        payVideoParameters.Point
                                                        );
                        break;
                }

                return dataRequestUri;
            }
            // Reached only when DataRequestType is neither enum. The base URI is returned
            // unchanged after logging, so the caller still receives a string.
            MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[GetUri] Parse Error!");
            return dataRequestUri;
        }

        protected KTStringResource ParsingKTStringResource(XDocument doc)
        {
            // Writes into the shared KTCommonResource.StringResource object and returns that same
            // object, so earlier holders of it see the new texts. The root must have a
            // StringResource child; otherwise newStringResource is null and the first assignment
            // throws, leaving every entry as it was.
            var stringResource = KTCommonResource.StringResource;
            var newStringResource = doc.Root.Element("StringResource");

            // Each entry takes the trimmed text of the element with its own name, or an empty
            // string when that element is absent, so a reply that lacks an entry clears its old
            // value.
            stringResource.CP_RES0001 = ((string)newStringResource.Element("CP_RES0001") ?? string.Empty).Trim();
            stringResource.CP_RES0002 = ((string)newStringResource.Element("CP_RES0002") ?? string.Empty).Trim();
            stringResource.CP_RES0003 = ((string)newStringResource.Element("CP_RES0003") ?? string.Empty).Trim();
            stringResource.CP_RES0004 = ((string)newStringResource.Element("CP_RES0004") ?? string.Empty).Trim();
            stringResource.CP_RES0005 = ((string)newStringResource.Element("CP_RES0005") ?? string.Empty).Trim();
            stringResource.CP_RES0006 = ((string)newStringResource.Element("CP_RES0006") ?? string.Empty).Trim();
            stringResource.CP_RES0007 = ((string)newStringResource.Element("CP_RES0007") ?? string.Empty).Trim();
            // Some entries also have each "\n\n" replaced with "\n" after trimming. Replace scans
            // left to right without overlap, so "a\n\n\n\nb" becomes "a\n\nb", not "a\nb"; only
            // pairs are halved. The same treatment applies to 0009, 0010, 0210, 0214, 0219 to 0229
            // and 0235 to 0250.
            stringResource.CP_RES0008 = ((string)newStringResource.Element("CP_RES0008") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0009 = ((string)newStringResource.Element("CP_RES0009") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0010 = ((string)newStringResource.Element("CP_RES0010") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0011 = ((string)newStringResource.Element("CP_RES0011") ?? string.Empty).Trim();
            stringResource.CP_RES0012 = ((string)newStringResource.Element("CP_RES0012") ?? string.Empty).Trim();
            stringResource.CP_RES0013 = ((string)newStringResource.Element("CP_RES0013") ?? string.Empty).Trim();
            stringResource.CP_RES0014 = ((string)newStringResource.Element("CP_RES0014") ?? string.Empty).Trim();
            stringResource.CP_RES0015 = ((string)newStringResource.Element("CP_RES0015") ?? string.Empty).Trim();
            stringResource.CP_RES0016 = ((string)newStringResource.Element("CP_RES0016") ?? string.Empty).Trim();
            stringResource.CP_RES0017 = ((string)newStringResource.Element("CP_RES0017") ?? string.Empty).Trim();
            stringResource.CP_RES0018 = ((string)newStringResource.Element("CP_RES0018") ?? string.Empty).Trim();
            stringResource.CP_RES0019 = ((string)newStringResource.Element("CP_RES0019") ?? string.Empty).Trim();
            stringResource.CP_RES0020 = ((string)newStringResource.Element("CP_RES0020") ?? string.Empty).Trim();
            stringResource.CP_RES0021 = ((string)newStringResource.Element("CP_RES0021") ?? string.Empty).Trim();
            stringResource.CP_RES0022 = ((string)newStringResource.Element("CP_RES0022") ?? string.Empty).Trim();
            stringResource.CP_RES0023 = ((string)newStringResource.Element("CP_RES0023") ?? string.Empty).Trim();
            stringResource.CP_RES0024 = ((string)newStringResource.Element("CP_RES0024") ?? string.Empty).Trim();
            stringResource.CP_RES0025 = ((string)newStringResource.Element("CP_RES0025") ?? string.Empty).Trim();
            stringResource.CP_RES0026 = ((string)newStringResource.Element("CP_RES0026") ?? string.Empty).Trim();
            stringResource.CP_RES0027 = ((string)newStringResource.Element("CP_RES0027") ?? string.Empty).Trim();
            stringResource.CP_RES0028 = ((string)newStringResource.Element("CP_RES0028") ?? string.Empty).Trim();
            stringResource.CP_RES0029 = ((string)newStringResource.Element("CP_RES0029") ?? string.Empty).Trim();
            stringResource.CP_RES0030 = ((string)newStringResource.Element("CP_RES0030") ?? string.Empty).Trim();
            stringResource.CP_RES0031 = ((string)newStringResource.Element("CP_RES0031") ?? string.Empty).Trim();
            stringResource.CP_RES0032 = ((string)newStringResource.Element("CP_RES0032") ?? string.Empty).Trim();
            stringResource.CP_RES0033 = ((string)newStringResource.Element("CP_RES0033") ?? string.Empty).Trim();
            stringResource.CP_RES0034 = ((string)newStringResource.Element("CP_RES0034") ?? string.Empty).Trim();
            stringResource.CP_RES0035 = ((string)newStringResource.Element("CP_RES0035") ?? string.Empty).Trim();
            stringResource.CP_RES0036 = ((string)newStringResource.Element("CP_RES0036") ?? string.Empty).Trim();
            stringResource.CP_RES0037 = ((string)newStringResource.Element("CP_RES0037") ?? string.Empty).Trim();
            stringResource.CP_RES0038 = ((string)newStringResource.Element("CP_RES0038") ?? string.Empty).Trim();
            stringResource.CP_RES0039 = ((string)newStringResource.Element("CP_RES0039") ?? string.Empty).Trim();
            stringResource.CP_RES0040 = ((string)newStringResource.Element("CP_RES0040") ?? string.Empty).Trim();
            stringResource.CP_RES0041 = ((string)newStringResource.Element("CP_RES0041") ?? string.Empty).Trim();
            stringResource.CP_RES0042 = ((string)newStringResource.Element("CP_RES0042") ?? string.Empty).Trim();
            stringResource.CP_RES0043 = ((string)newStringResource.Element("CP_RES0043") ?? string.Empty).Trim();
            stringResource.CP_RES0044 = ((string)newStringResource.Element("CP_RES0044") ?? string.Empty).Trim();
            stringResource.CP_RES0045 = ((string)newStringResource.Element("CP_RES0045") ?? string.Empty).Trim();
            stringResource.CP_RES0046 = ((string)newStringResource.Element("CP_RES0046") ?? string.Empty).Trim();
            stringResource.CP_RES0047 = ((string)newStringResource.Element("CP_RES0047") ?? string.Empty).Trim();
            stringResource.CP_RES0048 = ((string)newStringResource.Element("CP_RES0048") ?? string.Empty).Trim();
            stringResource.CP_RES0049 = ((string)newStringResource.Element("CP_RES0049") ?? string.Empty).Trim();
            stringResource.CP_RES0050 = ((string)newStringResource.Element("CP_RES0050") ?? string.Empty).Trim();
            stringResource.CP_RES0051 = ((string)newStringResource.Element("CP_RES0051") ?? string.Empty).Trim();
            stringResource.CP_RES0052 = ((string)newStringResource.Element("CP_RES0052") ?? string.Empty).Trim();
            stringResource.CP_RES0053 = ((string)newStringResource.Element("CP_RES0053") ?? string.Empty).Trim();
            stringResource.CP_RES0054 = ((string)newStringResource.Element("CP_RES0054") ?? string.Empty).Trim();
            stringResource.CP_RES0055 = ((string)newStringResource.Element("CP_RES0055") ?? string.Empty).Trim();
            stringResource.CP_RES0056 = ((string)newStringResource.Element("CP_RES0056") ?? string.Empty).Trim();
            stringResource.CP_RES0057 = ((string)newStringResource.Element("CP_RES0057") ?? string.Empty).Trim();
            stringResource.CP_RES0058 = ((string)newStringResource.Element("CP_RES0058") ?? string.Empty).Trim();
            stringResource.CP_RES0059 = ((string)newStringResource.Element("CP_RES0059") ?? string.Empty).Trim();
            stringResource.CP_RES0060 = ((string)newStringResource.Element("CP_RES0060") ?? string.Empty).Trim();
            stringResource.CP_RES0061 = ((string)newStringResource.Element("CP_RES0061") ?? string.Empty).Trim();
            stringResource.CP_RES0062 = ((string)newStringResource.Element("CP_RES0062") ?? string.Empty).Trim();
            stringResource.CP_RES0063 = ((string)newStringResource.Element("CP_RES0063") ?? string.Empty).Trim();
            stringResource.CP_RES0064 = ((string)newStringResource.Element("CP_RES0064") ?? string.Empty).Trim();
            stringResource.CP_RES0065 = ((string)newStringResource.Element("CP_RES0065") ?? string.Empty).Trim();
            stringResource.CP_RES0066 = ((string)newStringResource.Element("CP_RES0066") ?? string.Empty).Trim();
            stringResource.CP_RES0067 = ((string)newStringResource.Element("CP_RES0067") ?? string.Empty).Trim();
            stringResource.CP_RES0068 = ((string)newStringResource.Element("CP_RES0068") ?? string.Empty).Trim();
            stringResource.CP_RES0069 = ((string)newStringResource.Element("CP_RES0069") ?? string.Empty).Trim();
            stringResource.CP_RES0070 = ((string)newStringResource.Element("CP_RES0070") ?? string.Empty).Trim();
            stringResource.CP_RES0071 = ((string)newStringResource.Element("CP_RES0071") ?? string.Empty).Trim();
            stringResource.CP_RES0072 = ((string)newStringResource.Element("CP_RES0072") ?? string.Empty).Trim();
            stringResource.CP_RES0073 = ((string)newStringResource.Element("CP_RES0073") ?? string.Empty).Trim();
            stringResource.CP_RES0074 = ((string)newStringResource.Element("CP_RES0074") ?? string.Empty).Trim();
            stringResource.CP_RES0075 = ((string)newStringResource.Element("CP_RES0075") ?? string.Empty).Trim();
            stringResource.CP_RES0076 = ((string)newStringResource.Element("CP_RES0076") ?? string.Empty).Trim();
            stringResource.CP_RES0077 = ((string)newStringResource.Element("CP_RES0077") ?? string.Empty).Trim();
            stringResource.CP_RES0078 = ((string)newStringResource.Element("CP_RES0078") ?? string.Empty).Trim();
            stringResource.CP_RES0079 = ((string)newStringResource.Element("CP_RES0079") ?? string.Empty).Trim();
            stringResource.CP_RES0080 = ((string)newStringResource.Element("CP_RES0080") ?? string.Empty).Trim();
            stringResource.CP_RES0081 = ((string)newStringResource.Element("CP_RES0081") ?? string.Empty).Trim();
            stringResource.CP_RES0082 = ((string)newStringResource.Element("CP_RES0082") ?? string.Empty).Trim();
            stringResource.CP_RES0083 = ((string)newStringResource.Element("CP_RES0083") ?? string.Empty).Trim();
            stringResource.CP_RES0084 = ((string)newStringResource.Element("CP_RES0084") ?? string.Empty).Trim();
            stringResource.CP_RES0085 = ((string)newStringResource.Element("CP_RES0085") ?? string.Empty).Trim();
            stringResource.CP_RES0086 = ((string)newStringResource.Element("CP_RES0086") ?? string.Empty).Trim();
            stringResource.CP_RES0087 = ((string)newStringResource.Element("CP_RES0087") ?? string.Empty).Trim();
            stringResource.CP_RES0088 = ((string)newStringResource.Element("CP_RES0088") ?? string.Empty).Trim();
            stringResource.CP_RES0089 = ((string)newStringResource.Element("CP_RES0089") ?? string.Empty).Trim();
            stringResource.CP_RES0090 = ((string)newStringResource.Element("CP_RES0090") ?? string.Empty).Trim();
            stringResource.CP_RES0091 = ((string)newStringResource.Element("CP_RES0091") ?? string.Empty).Trim();
            stringResource.CP_RES0092 = ((string)newStringResource.Element("CP_RES0092") ?? string.Empty).Trim();
            stringResource.CP_RES0093 = ((string)newStringResource.Element("CP_RES0093") ?? string.Empty).Trim();
            stringResource.CP_RES0094 = ((string)newStringResource.Element("CP_RES0094") ?? string.Empty).Trim();
            stringResource.CP_RES0095 = ((string)newStringResource.Element("CP_RES0095") ?? string.Empty).Trim();
            stringResource.CP_RES0096 = ((string)newStringResource.Element("CP_RES0096") ?? string.Empty).Trim();
            stringResource.CP_RES0097 = ((string)newStringResource.Element("CP_RES0097") ?? string.Empty).Trim();
            stringResource.CP_RES0098 = ((string)newStringResource.Element("CP_RES0098") ?? string.Empty).Trim();
            stringResource.CP_RES0099 = ((string)newStringResource.Element("CP_RES0099") ?? string.Empty).Trim();
            stringResource.CP_RES0100 = ((string)newStringResource.Element("CP_RES0100") ?? string.Empty).Trim();
            stringResource.CP_RES0101 = ((string)newStringResource.Element("CP_RES0101") ?? string.Empty).Trim();
            stringResource.CP_RES0102 = ((string)newStringResource.Element("CP_RES0102") ?? string.Empty).Trim();
            stringResource.CP_RES0103 = ((string)newStringResource.Element("CP_RES0103") ?? string.Empty).Trim();
            stringResource.CP_RES0104 = ((string)newStringResource.Element("CP_RES0104") ?? string.Empty).Trim();
            stringResource.CP_RES0105 = ((string)newStringResource.Element("CP_RES0105") ?? string.Empty).Trim();
            stringResource.CP_RES0106 = ((string)newStringResource.Element("CP_RES0106") ?? string.Empty).Trim();
            stringResource.CP_RES0107 = ((string)newStringResource.Element("CP_RES0107") ?? string.Empty).Trim();
            stringResource.CP_RES0108 = ((string)newStringResource.Element("CP_RES0108") ?? string.Empty).Trim();
            stringResource.CP_RES0109 = ((string)newStringResource.Element("CP_RES0109") ?? string.Empty).Trim();
            stringResource.CP_RES0110 = ((string)newStringResource.Element("CP_RES0110") ?? string.Empty).Trim();
            stringResource.CP_RES0111 = ((string)newStringResource.Element("CP_RES0111") ?? string.Empty).Trim();
            stringResource.CP_RES0112 = ((string)newStringResource.Element("CP_RES0112") ?? string.Empty).Trim();
            stringResource.CP_RES0113 = ((string)newStringResource.Element("CP_RES0113") ?? string.Empty).Trim();
            stringResource.CP_RES0114 = ((string)newStringResource.Element("CP_RES0114") ?? string.Empty).Trim();
            stringResource.CP_RES0115 = ((string)newStringResource.Element("CP_RES0115") ?? string.Empty).Trim();
            stringResource.CP_RES0116 = ((string)newStringResource.Element("CP_RES0116") ?? string.Empty).Trim();
            stringResource.CP_RES0117 = ((string)newStringResource.Element("CP_RES0117") ?? string.Empty).Trim();
            stringResource.CP_RES0118 = ((string)newStringResource.Element("CP_RES0118") ?? string.Empty).Trim();
            stringResource.CP_RES0119 = ((string)newStringResource.Element("CP_RES0119") ?? string.Empty).Trim();
            stringResource.CP_RES0120 = ((string)newStringResource.Element("CP_RES0120") ?? string.Empty).Trim();
            stringResource.CP_RES0121 = ((string)newStringResource.Element("CP_RES0121") ?? string.Empty).Trim();
            stringResource.CP_RES0122 = ((string)newStringResource.Element("CP_RES0122") ?? string.Empty).Trim();
            stringResource.CP_RES0123 = ((string)newStringResource.Element("CP_RES0123") ?? string.Empty).Trim();
            stringResource.CP_RES0124 = ((string)newStringResource.Element("CP_RES0124") ?? string.Empty).Trim();
            stringResource.CP_RES0125 = ((string)newStringResource.Element("CP_RES0125") ?? string.Empty).Trim();
            stringResource.CP_RES0126 = ((string)newStringResource.Element("CP_RES0126") ?? string.Empty).Trim();
            stringResource.CP_RES0127 = ((string)newStringResource.Element("CP_RES0127") ?? string.Empty).Trim();
            stringResource.CP_RES0128 = ((string)newStringResource.Element("CP_RES0128") ?? string.Empty).Trim();
            stringResource.CP_RES0129 = ((string)newStringResource.Element("CP_RES0129") ?? string.Empty).Trim();
            stringResource.CP_RES0130 = ((string)newStringResource.Element("CP_RES0130") ?? string.Empty).Trim();
            stringResource.CP_RES0131 = ((string)newStringResource.Element("CP_RES0131") ?? string.Empty).Trim();
            stringResource.CP_RES0132 = ((string)newStringResource.Element("CP_RES0132") ?? string.Empty).Trim();
            stringResource.CP_RES0133 = ((string)newStringResource.Element("CP_RES0133") ?? string.Empty).Trim();
            stringResource.CP_RES0134 = ((string)newStringResource.Element("CP_RES0134") ?? string.Empty).Trim();
            stringResource.CP_RES0135 = ((string)newStringResource.Element("CP_RES0135") ?? string.Empty).Trim();
            stringResource.CP_RES0136 = ((string)newStringResource.Element("CP_RES0136") ?? string.Empty).Trim();
            stringResource.CP_RES0137 = ((string)newStringResource.Element("CP_RES0137") ?? string.Empty).Trim();
            stringResource.CP_RES0138 = ((string)newStringResource.Element("CP_RES0138") ?? string.Empty).Trim();
            stringResource.CP_RES0139 = ((string)newStringResource.Element("CP_RES0139") ?? string.Empty).Trim();
            stringResource.CP_RES0140 = ((string)newStringResource.Element("CP_RES0140") ?? string.Empty).Trim();
            stringResource.CP_RES0141 = ((string)newStringResource.Element("CP_RES0141") ?? string.Empty).Trim();
            stringResource.CP_RES0142 = ((string)newStringResource.Element("CP_RES0142") ?? string.Empty).Trim();
            stringResource.CP_RES0143 = ((string)newStringResource.Element("CP_RES0143") ?? string.Empty).Trim();
            stringResource.CP_RES0144 = ((string)newStringResource.Element("CP_RES0144") ?? string.Empty).Trim();
            stringResource.CP_RES0145 = ((string)newStringResource.Element("CP_RES0145") ?? string.Empty).Trim();
            stringResource.CP_RES0146 = ((string)newStringResource.Element("CP_RES0146") ?? string.Empty).Trim();
            stringResource.CP_RES0147 = ((string)newStringResource.Element("CP_RES0147") ?? string.Empty).Trim();
            stringResource.CP_RES0148 = ((string)newStringResource.Element("CP_RES0148") ?? string.Empty).Trim();
            stringResource.CP_RES0149 = ((string)newStringResource.Element("CP_RES0149") ?? string.Empty).Trim();
            stringResource.CP_RES0150 = ((string)newStringResource.Element("CP_RES0150") ?? string.Empty).Trim();
            stringResource.CP_RES0151 = ((string)newStringResource.Element("CP_RES0151") ?? string.Empty).Trim();
            stringResource.CP_RES0152 = ((string)newStringResource.Element("CP_RES0152") ?? string.Empty).Trim();
            stringResource.CP_RES0153 = ((string)newStringResource.Element("CP_RES0153") ?? string.Empty).Trim();
            stringResource.CP_RES0154 = ((string)newStringResource.Element("CP_RES0154") ?? string.Empty).Trim();
            stringResource.CP_RES0155 = ((string)newStringResource.Element("CP_RES0155") ?? string.Empty).Trim();
            stringResource.CP_RES0156 = ((string)newStringResource.Element("CP_RES0156") ?? string.Empty).Trim();
            stringResource.CP_RES0157 = ((string)newStringResource.Element("CP_RES0157") ?? string.Empty).Trim();
            stringResource.CP_RES0158 = ((string)newStringResource.Element("CP_RES0158") ?? string.Empty).Trim();
            stringResource.CP_RES0159 = ((string)newStringResource.Element("CP_RES0159") ?? string.Empty).Trim();
            stringResource.CP_RES0160 = ((string)newStringResource.Element("CP_RES0160") ?? string.Empty).Trim();
            stringResource.CP_RES0161 = ((string)newStringResource.Element("CP_RES0161") ?? string.Empty).Trim();
            stringResource.CP_RES0162 = ((string)newStringResource.Element("CP_RES0162") ?? string.Empty).Trim();
            stringResource.CP_RES0163 = ((string)newStringResource.Element("CP_RES0163") ?? string.Empty).Trim();
            stringResource.CP_RES0164 = ((string)newStringResource.Element("CP_RES0164") ?? string.Empty).Trim();
            stringResource.CP_RES0165 = ((string)newStringResource.Element("CP_RES0165") ?? string.Empty).Trim();
            stringResource.CP_RES0166 = ((string)newStringResource.Element("CP_RES0166") ?? string.Empty).Trim();
            stringResource.CP_RES0167 = ((string)newStringResource.Element("CP_RES0167") ?? string.Empty).Trim();
            stringResource.CP_RES0168 = ((string)newStringResource.Element("CP_RES0168") ?? string.Empty).Trim();
            stringResource.CP_RES0169 = ((string)newStringResource.Element("CP_RES0169") ?? string.Empty).Trim();
            stringResource.CP_RES0170 = ((string)newStringResource.Element("CP_RES0170") ?? string.Empty).Trim();
            stringResource.CP_RES0171 = ((string)newStringResource.Element("CP_RES0171") ?? string.Empty).Trim();
            stringResource.CP_RES0172 = ((string)newStringResource.Element("CP_RES0172") ?? string.Empty).Trim();
            stringResource.CP_RES0173 = ((string)newStringResource.Element("CP_RES0173") ?? string.Empty).Trim();
            stringResource.CP_RES0174 = ((string)newStringResource.Element("CP_RES0174") ?? string.Empty).Trim();
            stringResource.CP_RES0175 = ((string)newStringResource.Element("CP_RES0175") ?? string.Empty).Trim();
            stringResource.CP_RES0176 = ((string)newStringResource.Element("CP_RES0176") ?? string.Empty).Trim();
            stringResource.CP_RES0177 = ((string)newStringResource.Element("CP_RES0177") ?? string.Empty).Trim();
            stringResource.CP_RES0178 = ((string)newStringResource.Element("CP_RES0178") ?? string.Empty).Trim();
            stringResource.CP_RES0179 = ((string)newStringResource.Element("CP_RES0179") ?? string.Empty).Trim();
            stringResource.CP_RES0180 = ((string)newStringResource.Element("CP_RES0180") ?? string.Empty).Trim();
            stringResource.CP_RES0181 = ((string)newStringResource.Element("CP_RES0181") ?? string.Empty).Trim();
            stringResource.CP_RES0182 = ((string)newStringResource.Element("CP_RES0182") ?? string.Empty).Trim();
            stringResource.CP_RES0183 = ((string)newStringResource.Element("CP_RES0183") ?? string.Empty).Trim();
            stringResource.CP_RES0184 = ((string)newStringResource.Element("CP_RES0184") ?? string.Empty).Trim();
            stringResource.CP_RES0185 = ((string)newStringResource.Element("CP_RES0185") ?? string.Empty).Trim();
            stringResource.CP_RES0186 = ((string)newStringResource.Element("CP_RES0186") ?? string.Empty).Trim();
            stringResource.CP_RES0187 = ((string)newStringResource.Element("CP_RES0187") ?? string.Empty).Trim();
            stringResource.CP_RES0188 = ((string)newStringResource.Element("CP_RES0188") ?? string.Empty).Trim();
            stringResource.CP_RES0189 = ((string)newStringResource.Element("CP_RES0189") ?? string.Empty).Trim();
            stringResource.CP_RES0190 = ((string)newStringResource.Element("CP_RES0190") ?? string.Empty).Trim();
            stringResource.CP_RES0191 = ((string)newStringResource.Element("CP_RES0191") ?? string.Empty).Trim();
            stringResource.CP_RES0192 = ((string)newStringResource.Element("CP_RES0192") ?? string.Empty).Trim();
            stringResource.CP_RES0193 = ((string)newStringResource.Element("CP_RES0193") ?? string.Empty).Trim();
            stringResource.CP_RES0194 = ((string)newStringResource.Element("CP_RES0194") ?? string.Empty).Trim();
            stringResource.CP_RES0195 = ((string)newStringResource.Element("CP_RES0195") ?? string.Empty).Trim();
            stringResource.CP_RES0196 = ((string)newStringResource.Element("CP_RES0196") ?? string.Empty).Trim();
            stringResource.CP_RES0197 = ((string)newStringResource.Element("CP_RES0197") ?? string.Empty).Trim();
            stringResource.CP_RES0198 = ((string)newStringResource.Element("CP_RES0198") ?? string.Empty).Trim();
            stringResource.CP_RES0199 = ((string)newStringResource.Element("CP_RES0199") ?? string.Empty).Trim();
            stringResource.CP_RES0200 = ((string)newStringResource.Element("CP_RES0200") ?? string.Empty).Trim();
            stringResource.CP_RES0201 = ((string)newStringResource.Element("CP_RES0201") ?? string.Empty).Trim();
            stringResource.CP_RES0202 = ((string)newStringResource.Element("CP_RES0202") ?? string.Empty).Trim();
            stringResource.CP_RES0203 = ((string)newStringResource.Element("CP_RES0203") ?? string.Empty).Trim();
            stringResource.CP_RES0204 = ((string)newStringResource.Element("CP_RES0204") ?? string.Empty).Trim();
            stringResource.CP_RES0205 = ((string)newStringResource.Element("CP_RES0205") ?? string.Empty).Trim();
            stringResource.CP_RES0206 = ((string)newStringResource.Element("CP_RES0206") ?? string.Empty).Trim();
            stringResource.CP_RES0207 = ((string)newStringResource.Element("CP_RES0207") ?? string.Empty).Trim();
            stringResource.CP_RES0208 = ((string)newStringResource.Element("CP_RES0208") ?? string.Empty).Trim();
            stringResource.CP_RES0209 = ((string)newStringResource.Element("CP_RES0209") ?? string.Empty).Trim();
            stringResource.CP_RES0210 = ((string)newStringResource.Element("CP_RES0210") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0211 = ((string)newStringResource.Element("CP_RES0211") ?? string.Empty).Trim();
            stringResource.CP_RES0212 = ((string)newStringResource.Element("CP_RES0212") ?? string.Empty).Trim();
            stringResource.CP_RES0213 = ((string)newStringResource.Element("CP_RES0213") ?? string.Empty).Trim();
            stringResource.CP_RES0214 = ((string)newStringResource.Element("CP_RES0214") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0215 = ((string)newStringResource.Element("CP_RES0215") ?? string.Empty).Trim();
            stringResource.CP_RES0216 = ((string)newStringResource.Element("CP_RES0216") ?? string.Empty).Trim();
            stringResource.CP_RES0217 = ((string)newStringResource.Element("CP_RES0217") ?? string.Empty).Trim();
            stringResource.CP_RES0218 = ((string)newStringResource.Element("CP_RES0218") ?? string.Empty).Trim();
            stringResource.CP_RES0219 = ((string)newStringResource.Element("CP_RES0219") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0220 = ((string)newStringResource.Element("CP_RES0220") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0221 = ((string)newStringResource.Element("CP_RES0221") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0222 = ((string)newStringResource.Element("CP_RES0222") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0223 = ((string)newStringResource.Element("CP_RES0223") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0224 = ((string)newStringResource.Element("CP_RES0224") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0225 = ((string)newStringResource.Element("CP_RES0225") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0226 = ((string)newStringResource.Element("CP_RES0226") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0227 = ((string)newStringResource.Element("CP_RES0227") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0228 = ((string)newStringResource.Element("CP_RES0228") ?? string.Empty).Trim().Replace("\n\n", "\n");
            // Entries 0230 to 0234 are not assigned in this method, so they keep whatever value
            // the shared object already held.
            stringResource.CP_RES0229 = ((string)newStringResource.Element("CP_RES0229") ?? string.Empty).Trim().Replace("\n\n", "\n");

            // 0235 ~ 0250 (additional)
            stringResource.CP_RES0235 = ((string)newStringResource.Element("CP_RES0235") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0236 = ((string)newStringResource.Element("CP_RES0236") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0237 = ((string)newStringResource.Element("CP_RES0237") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0238 = ((string)newStringResource.Element("CP_RES0238") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0239 = ((string)newStringResource.Element("CP_RES0239") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0240 = ((string)newStringResource.Element("CP_RES0240") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0241 = ((string)newStringResource.Element("CP_RES0241") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0242 = ((string)newStringResource.Element("CP_RES0242") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0243 = ((string)newStringResource.Element("CP_RES0243") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0244 = ((string)newStringResource.Element("CP_RES0244") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0245 = ((string)newStringResource.Element("CP_RES0245") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0246 = ((string)newStringResource.Element("CP_RES0246") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0247 = ((string)newStringResource.Element("CP_RES0247") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0248 = ((string)newStringResource.Element("CP_RES0248") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0249 = ((string)newStringResource.Element("CP_RES0249") ?? string.Empty).Trim().Replace("\n\n", "\n");
            stringResource.CP_RES0250 = ((string)newStringResource.Element("CP_RES0250") ?? string.Empty).Trim().Replace("\n\n", "\n");

            // Returns the shared instance, not a copy, so the caller and KTCommonResource refer to
            // the same updated object.
            return stringResource;
        }


        #endregion
    }
}
