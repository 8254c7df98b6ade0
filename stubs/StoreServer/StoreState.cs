// Stand-in for the store's web server, which cannot be had. The example and the tests use it in
// its place; it listens on the loopback address (127.0.0.1) only. This file holds the in-memory
// state (catalogue, purchases, coupons, devices, services, payments, balance, notices) and builds
// every XML reply from it.

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StoreServer
{
    public partial class StoreWebServer
    {
        #region State types

        private sealed class Content
        {
            public string Uid, Title, ArtistUid, ArtistName, AlbumUid, AlbumTitle, VideoUid, FileRate;
        }

        private sealed class Coupon
        {
            public string Code, ChargeNo, Name;
            public DateTime RegDate;
            public bool Used;
        }

        private sealed class Device
        {
            public int Seq;
            public string ServiceCode, DeviceType, ModelName, SerialNo;
            public DateTime RegistDate;
        }

        private sealed class Service
        {
            public string ProdId, Name, Type, PaySeqNo;
            public int Price, OwnPackTotal, OwnPackRemain;
            public DateTime Expires, OrderDate;
        }

        private sealed class Payment
        {
            public string Uid, ServiceName, ServiceType, PayType, ServicePeriod;
            public int Price;
            public DateTime Date;
        }

        #endregion

        #region State

        private const int DrmPrice = 500;
        private const int NonDrmPrice = 700;
        private const int VideoPrice = 1000;

        private readonly List<Content> _songs = new List<Content>();
        private readonly List<Content> _videos = new List<Content>();
        private readonly Dictionary<string, List<string>> _saveBox = new Dictionary<string, List<string>>();
        private readonly List<string> _boughtVideos = new List<string> { "M001", "M002", "M003" };
        private readonly HashSet<string> _withheld = new HashSet<string> { "S013", "S021", "M002" };
        private readonly Dictionary<string, string> _couponCodes = new Dictionary<string, string>();
        private readonly List<Coupon> _coupons = new List<Coupon>();
        private readonly List<Device> _devices = new List<Device>();
        private readonly Dictionary<string, int> _deviceSlots = new Dictionary<string, int> { { "S", 2 }, { "M", 1 } };
        private readonly string[] _supportedDevices =
        {
            "MP3|Player A1|PA-1|320x240", "MP3|Player A2|PA-2|400x240", "Phone|Phone P1|PP-1|480x800",
            "Phone|Phone P2|PP-2|720x1280", "PMP|Media M1|PM-1|800x480"
        };
        private readonly List<Service> _services = new List<Service>();
        private readonly List<Service> _packages = new List<Service>();
        private readonly List<Payment> _payments = new List<Payment>();
        private readonly string[] _serviceNotice = { "Store maintenance", "Downloads pause while the store is serviced.", "03:00-05:00" };
        private readonly string _mobileNoticeState = "before";
        private int _cash;
        private int _point;
        private int _nextNumber = 101;

        private void InitializeState()
        {
            for (int i = 1; i <= 40; i++)
            {
                int artist = (i - 1) / 5 + 1;
                int album = (i - 1) / 4 + 1;
                _songs.Add(new Content
                {
                    Uid = "S" + i.ToString("000"), Title = "Song " + i.ToString("00"), ArtistUid = "AR" + artist.ToString("00"),
                    ArtistName = "Artist " + artist, AlbumUid = "AL" + album.ToString("00"), AlbumTitle = "Album " + album.ToString("00"),
                    VideoUid = i % 5 == 1 ? "M" + artist.ToString("000") : string.Empty
                });
            }

            foreach (Content song in _songs.Where(s => s.VideoUid.Length > 0))
            {
                _videos.Add(new Content
                {
                    Uid = song.VideoUid, Title = "Music Video " + song.VideoUid.Substring(2), ArtistUid = song.ArtistUid,
                    ArtistName = song.ArtistName, FileRate = _videos.Count % 2 == 0 ? "4x3_16x9" : "16x9"
                });
            }

            _saveBox["D"] = Enumerable.Range(1, 20).Select(i => "S" + i.ToString("000")).ToList();
            _saveBox["U"] = Enumerable.Range(21, 4).Select(i => "S" + i.ToString("000")).ToList();
            _saveBox["N"] = Enumerable.Range(25, 3).Select(i => "S" + i.ToString("000")).ToList();

            for (int i = 1; i <= 6; i++)
            {
                _couponCodes["GIFT-0000-0000-000" + i] = "Gift coupon " + i;
                _coupons.Insert(0, new Coupon { Code = "GIFT-0000-0000-000" + i, ChargeNo = "CH000" + i, Name = "Gift coupon " + i, Used = i >= 5 });
                _coupons[0].RegDate = new DateTime(2024, 1, i);
            }

            _couponCodes["GIFT-1000-AAAA-0001"] = "Gift coupon 1000";
            _couponCodes["GIFT-2000-BBBB-0002"] = "Gift coupon 2000";
            _couponCodes["GIFT-3000-CCCC-0003"] = "Gift coupon 3000";
            _devices.Add(new Device { Seq = 1, ServiceCode = "S", DeviceType = "M", ModelName = "Player A1", SerialNo = "SN-0001" });
            _devices[0].RegistDate = new DateTime(2024, 1, 2);

            _packages.Add(new Service { ProdId = "P_UNLIMITED30", Name = "Unlimited Download 30 days", Price = 9000, Type = "U" });
            _packages.Add(new Service { ProdId = "P_OWNPACK40", Name = "Own Pack 40 songs", Price = 6000, Type = "N", OwnPackTotal = 40 });
            _services.Add(new Service
            {
                ProdId = "P_UNLIMITED30", Name = "Unlimited Download 30 days", Price = 9000, Type = "U",
                Expires = DateTime.Today.AddDays(20), PaySeqNo = "SEQ9001", OrderDate = DateTime.Today.AddDays(-10)
            });
            _services.Add(new Service
            {
                ProdId = "P_OWNPACK40", Name = "Own Pack 40 songs", Price = 6000, Type = "N", OwnPackTotal = 40, OwnPackRemain = 37,
                Expires = DateTime.Today.AddDays(10), PaySeqNo = "SEQ9002", OrderDate = DateTime.Today.AddDays(-20)
            });

            for (int i = 0; i < 25; i++)
            {
                bool package = i % 5 == 0;
                DateTime date = DateTime.Today.AddDays(i < 3 ? i - 3 : 0);
                _payments.Add(new Payment
                {
                    Uid = "PAY" + (i + 1).ToString("0000"), Date = date, Price = package ? 9000 : 550,
                    ServiceName = package ? "Unlimited Download 30 days" : "Song S" + (i + 1).ToString("000"),
                    ServiceType = package ? "U" : "D", PayType = i % 3 == 0 ? "point" : "cash",
                    ServicePeriod = package ? date.AddDays(30).ToString("yyyy-MM-dd") : string.Empty
                });
            }
        }

        #endregion

        #region Handlers

        private Dictionary<string, Func<NameValueCollection, XElement>> CreateHandlers()
        {
            return new Dictionary<string, Func<NameValueCollection, XElement>>
            {
                { "KTStringResource", q => StringResourceReply() },
                { "StoreSetting", q => Reply(Item("StoreSetting", "SNSArtistBaseURL", DomainName + "/artist.action?artistUid=")) },
                { "MemberBillingInfo", q => MemberBillingReply() },
                { "RemainCoin", q => BillingReply(true, null) },
                { "CouponList", CouponListReply },
                { "RegistCoupon", RegistCoupon },
                { "ConsumeCoupon", ConsumeCoupon },
                { "DownloadSongList", q => SaveBoxReply(q, q["goodsType"] ?? "D") },
                { "DownloadPermanentList", q => SaveBoxReply(q, "U") },
                { "DownloadMusicVideoList", VideoSaveBoxReply },
                { "BillingUseList", BillingUseListReply },
                { "MachineSong", q => MyDevicesReply() },
                { "MachineRegister", MachineRegister },
                { "MachinePcList", q => SupportedDevicesReply() },
                { "CurrentServiceList", CurrentServiceListReply },
                { "DownloadSongContentList", SongContentListReply },
                { "DownloadMusicVideoContentList", VideoContentListReply },
                { "DownloadInfo", DownloadInfoReply },
                { "DownloadMusicVideoInfo", VideoDownloadInfoReply },
                { "PaySongResult", q => PayContents(q, false) },
                { "PayMusicVideoResult", q => PayContents(q, true) },
                { "PayPackageResult", PayPackage },
                { "HoldbackInfo", HoldbackInfoReply },
                { "Notice.xml", q => Reply(Item("NoticeInfo", "Title", _serviceNotice[0], "Text", _serviceNotice[1], "Period", _serviceNotice[2])) },
                { "MainPopup", q => Item("Root", "state", _mobileNoticeState, "imgURL", DomainName + "/notice.png",
                    "sammo_login_URL", DomainName + "/login.action", "sam_URL", DomainName + "/home.action",
                    "sammo_home_URL", DomainName + "/mobile.action", "noticeEndDate", Day(DateTime.Today.AddDays(7))) }
            };
        }

        private XElement StringResourceReply()
        {
            // Keys read by the plug-in: 0001-0229 and 0235-0250. A key used as a format string
            // carries as many {n} as the plug-in passes; a few show the "\n\n" collapse.
            var formatArgs = new Dictionary<int, int>
            {
                { 135, 2 }, { 163, 1 }, { 166, 1 }, { 176, 1 }, { 177, 3 }, { 178, 1 }, { 179, 2 }, { 215, 1 }, { 216, 1 }
            };
            var twoLines = new HashSet<int> { 8, 9, 10, 210, 214 };
            var resources = new XElement("StringResource");
            foreach (int i in Enumerable.Range(1, 250).Where(n => n < 230 || n > 234))
            {
                string name = "CP_RES" + i.ToString("0000");
                int args;
                formatArgs.TryGetValue(i, out args);
                string text = name + string.Concat(Enumerable.Range(0, args).Select(k => " {" + k + "}"));
                resources.Add(new XElement(name, twoLines.Contains(i) ? text + "\n\nsecond line" : text));
            }

            return Reply(resources);
        }

        private XElement MemberBillingReply()
        {
            Service unlimited = ActiveService("U");
            Service ownPack = ActiveService("N");
            string expires = unlimited == null ? string.Empty : Day(unlimited.Expires);
            return Reply(Item("BillingInfo", "StreamingExpireDate", expires, "PeriodExpireDate", expires,
                "OwnPackRemainCnt", ownPack?.OwnPackRemain ?? 0));
        }

        private XElement CouponListReply(NameValueCollection q)
        {
            XElement pageInfo;
            List<Coupon> page = Page(q, _coupons, 5, out pageInfo);
            return Reply(pageInfo, new XElement("CouponList", page.Select(c => Item("Coupon",
                "CouponListNo", _coupons.IndexOf(c) + 1, "CouponName", c.Name, "CouponDesc", c.Name + " (" + c.Code + ")",
                "RegDate", Day(c.RegDate), "ValidDate", Day(c.RegDate.AddYears(1)), "UseStatus", c.Used ? "Y" : "N",
                "ChargeNo", c.ChargeNo))));
        }

        private XElement RegistCoupon(NameValueCollection q)
        {
            string code = (q["couponNo"] ?? string.Empty).Trim();
            if (!_couponCodes.ContainsKey(code) || _coupons.Any(c => c.Code == code))
            {
                string reason = _couponCodes.ContainsKey(code) ? "The coupon " + code + " is already registered."
                    : "Unknown coupon number: " + code;
                return ResultReply("RegistCouponInfo", false, reason);
            }

            var coupon = new Coupon { Code = code, ChargeNo = "CH" + NextNumber(), Name = _couponCodes[code], RegDate = DateTime.Today };
            _coupons.Insert(0, coupon);
            return ResultReply("RegistCouponInfo", true, "The coupon " + code + " is registered as " + coupon.ChargeNo + ".");
        }

        private XElement ConsumeCoupon(NameValueCollection q)
        {
            Coupon coupon = _coupons.FirstOrDefault(c => c.ChargeNo == q["chargeNo"]);
            if (coupon == null || coupon.Used)
            {
                string reason = coupon == null ? "Unknown charge number: " + q["chargeNo"]
                    : "The coupon " + coupon.ChargeNo + " is already used.";
                return ResultReply("ConsumeCouponInfo", false, reason);
            }

            coupon.Used = true;
            return ResultReply("ConsumeCouponInfo", true, "The coupon " + coupon.ChargeNo + " is used.");
        }

        private XElement SaveBoxReply(NameValueCollection q, string goodsType)
        {
            List<string> uids;
            if (!_saveBox.TryGetValue(goodsType, out uids))
            {
                return ErrorReply("E101", "Unknown goodsType: " + goodsType);
            }

            XElement pageInfo;
            List<Content> page = Pick(_songs, string.Join("_", Page(q, uids, 15, out pageInfo)), "songs", true);
            pageInfo.Add(new XElement("GoodsType", goodsType));
            return Reply(pageInfo, new XElement("SongList", page.Select(s => Item("Song", "SongUid", s.Uid, "SongName", s.Title,
                "ArtistUid", s.ArtistUid, "ArtistName", s.ArtistName, "AlbumUid", s.AlbumUid, "AlbumName", s.AlbumTitle,
                "MusicVideoUid", s.VideoUid))));
        }

        private XElement VideoSaveBoxReply(NameValueCollection q)
        {
            XElement pageInfo;
            List<Content> page = Pick(_videos, string.Join("_", Page(q, _boughtVideos, 15, out pageInfo)), "videos", true);
            return Reply(pageInfo, new XElement("MusicVideoList", page.Select(v => Item("MusicVideo",
                "MusicVideoUid", v.Uid, "MusicVideoName", v.Title, "ArtistUid", v.ArtistUid, "ArtistName", v.ArtistName))));
        }

        private XElement BillingUseListReply(NameValueCollection q)
        {
            // A missing or malformed date throws, which Dispatch answers with an Error reply.
            DateTime start = DateTime.ParseExact(q["startDate"], "yyyyMMdd", CultureInfo.InvariantCulture);
            DateTime end = DateTime.ParseExact(q["endDate"], "yyyyMMdd", CultureInfo.InvariantCulture);
            List<Payment> found = _payments.Where(p => p.Date.Date >= start && p.Date.Date <= end).OrderByDescending(p => p.Date).ToList();
            XElement pageInfo;
            List<Payment> page = Page(q, found, 20, out pageInfo);
            return Reply(pageInfo, new XElement("PayList", page.Select(p => Item("Pay",
                "PayListNo", found.IndexOf(p) + 1, "PayUid", p.Uid, "ServiceName", p.ServiceName, "ServiceDesc", p.ServiceName,
                "CurrencyType", p.PayType, "PayPrice", p.Price, "PayDate", Day(p.Date), "ServiceStatus", "Done",
                "ServiceType", p.ServiceType, "PayType", p.PayType, "ServicePeriod", p.ServicePeriod, "PaySeqNo", "SEQ" + p.Uid.Substring(3)))));
        }

        private XElement MyDevicesReply() => Reply(new XElement("DeviceList", _devices.Select(d => Item("Device",
                "DeviceNo", _devices.IndexOf(d) + 1, "DeviceSeq", d.Seq, "ServiceCode", d.ServiceCode, "DeviceType", d.DeviceType,
                "DeviceModelName", d.ModelName, "SerialNo", d.SerialNo, "RegistDate", Day(d.RegistDate)))));

        private XElement MachineRegister(NameValueCollection q)
        {
            string service = q["applyServiceType"] ?? string.Empty;
            string serial = q["serialNo"] ?? string.Empty;
            bool registered = _devices.Any(d => d.ServiceCode == service && d.SerialNo == serial);
            int slots;
            string reason = !_deviceSlots.TryGetValue(service, out slots) || serial.Length == 0
                ? "applyServiceType must be S or M, and serialNo is needed."
                : registered ? "The device " + serial + " is already registered."
                : _devices.Count(d => d.ServiceCode == service) >= slots ? "No free device slot: " + slots + " in use." : null;
            if (reason != null)
            {
                return ResultReply("Authentication", registered, reason);
            }

            int seq = _devices.Select(d => d.Seq).DefaultIfEmpty(0).Max() + 1;
            _devices.Add(new Device
            {
                Seq = seq, ServiceCode = service, DeviceType = q["deviceType"] ?? string.Empty, ModelName = q["modelName"] ?? string.Empty,
                SerialNo = serial, RegistDate = DateTime.Today
            });
            return ResultReply("Authentication", true, "The device " + serial + " is registered.");
        }

        private XElement SupportedDevicesReply()
        {
            return Reply(new XElement("DeviceList", _supportedDevices.Select(d => d.Split('|')).Select(d =>
                Item("Device", "DeviceType", d[0], "DeviceName", d[1], "DetailModel", d[2], "Resolution", d[3]))));
        }

        private XElement CurrentServiceListReply(NameValueCollection q)
        {
            XElement pageInfo;
            List<Service> page = Page(q, _services, 10, out pageInfo);
            return Reply(pageInfo, new XElement("GoodsList", page.Select(s => Item("Goods",
                "GoodsListNo", _services.IndexOf(s) + 1, "GoodsUid", s.ProdId, "GoodsName", s.Name, "GoodsPrice", s.Price,
                "ServiceName", s.Name, "ServiceDesc", s.Name, "ServicePeriod", Day(s.Expires), "ServiceType", s.Type,
                "OwnPackTotalCnt", s.OwnPackTotal, "OwnPackRemainCnt", s.OwnPackRemain, "PayType", "cash", "PaySeqNo", s.PaySeqNo,
                "AutoPayDay", s.OrderDate.Day, "OrderDate", Day(s.OrderDate), "BatchPayCancel", "Y", "Message", string.Empty))));
        }

        private XElement SongContentListReply(NameValueCollection q)
        {
            List<Content> songs = q["albumList"] == null ? Pick(_songs, q["songList"], "songList", false)
                : Pick(_songs, string.Join("_", SplitUids(q["albumList"]).SelectMany(AlbumSongs)), "albumList", false);
            songs = songs.Where(s => q["isSaveBox"] != "Y" || IsSongOwned(s.Uid)).ToList();
            Service unlimited = ActiveService("U");
            Service ownPack = ActiveService("N");
            return Reply(
                new XElement("SongList", songs.Select(s => Item("Song",
                    "SongTitle", s.Title, "ArtistName", s.ArtistName, "SongUid", s.Uid, "Price", DrmPrice, "PeriodPrice", 0,
                    "OwnPackagePrice", 0, "DrmPrice", DrmPrice, "NonDrmPrice", NonDrmPrice,
                    "DrmPermanentBuy", Flag(_saveBox["D"].Contains(s.Uid)), "NonDrmPermanentBuy", Flag(_saveBox["N"].Contains(s.Uid)),
                    "NonDrmPossible", "true", "PeriodPossible", Flag(unlimited != null), "OwnPackagePossible",
                    ownPack == null ? "false" : ownPack.OwnPackRemain > 0 || _saveBox["N"].Contains(s.Uid) ? "true" : "over",
                    "Under19Yn", "false"))),
                new XElement("DrmTotalPrice", songs.Count(s => !_saveBox["D"].Contains(s.Uid)) * DrmPrice),
                new XElement("NonDrmTotalPrice", songs.Count(s => !_saveBox["N"].Contains(s.Uid)) * NonDrmPrice),
                new XElement("RemainDownload", unlimited == null ? 0 : 150 - _saveBox["U"].Count),
                new XElement("OwnPackRemainCnt", ownPack?.OwnPackRemain ?? 0),
                AccountInfo());
        }

        private XElement VideoContentListReply(NameValueCollection q)
        {
            List<Content> videos = Pick(_videos, q["contentList"], "contentList", false)
                .Where(v => q["isSaveBox"] != "Y" || _boughtVideos.Contains(v.Uid)).ToList();
            return Reply(
                new XElement("MusicVideoList", videos.Select(v => Item("MusicVideo",
                    "MusicVideoTitle", v.Title, "ArtistName", v.ArtistName, "MusicVideoUid", v.Uid, "SupportedFileRate", v.FileRate,
                    "Price", VideoPrice, "MusicVideoBuy", Flag(_boughtVideos.Contains(v.Uid)), "DownloadPossible", "true",
                    "Under19Yn", "false"))),
                new XElement("TotalPrice", videos.Count(v => !_boughtVideos.Contains(v.Uid)) * VideoPrice),
                AccountInfo());
        }

        private XElement DownloadInfoReply(NameValueCollection q)
        {
            // An own-pack download takes one song of the pack; a period download (drmFileType 11)
            // is free while the unlimited service lasts. Any other song must have been paid.
            List<Content> songs = Pick(_songs, q["songList"], "songList", false);
            Service ownPack = ActiveService("N");
            foreach (Content song in songs)
            {
                if (q["contentType"] == "own" && ownPack != null && ownPack.OwnPackRemain > 0 && !_saveBox["N"].Contains(song.Uid))
                {
                    ownPack.OwnPackRemain--;
                    _saveBox["N"].Insert(0, song.Uid);
                }
                else if (q["drmFileType"] == "11" && ActiveService("U") != null && !_saveBox["U"].Contains(song.Uid))
                {
                    _saveBox["U"].Insert(0, song.Uid);
                }
            }

            return Reply(new XElement("SongList", songs.Select(s => Item("Song", "SongUid", s.Uid, "SongTitle", s.Title,
                "ArtistName", s.ArtistName, "DownloadUrl", DomainName + "/download.action?uid=" + s.Uid + "&type=song"))));
        }

        private XElement VideoDownloadInfoReply(NameValueCollection q)
        {
            List<Content> videos = Pick(_videos, q["contentList"], "contentList", false);
            return Reply(new XElement("MusicVideoList", videos.Select(v => Item("MusicVideo", "MusicVideoUid", v.Uid,
                "MusicVideoTitle", v.Title, "ArtistName", v.ArtistName, "SupportedFileRate", v.FileRate,
                "DownloadUrl", DomainName + "/download.action?uid=" + v.Uid + "&type=mv&fileRate=" + (q["fileRate"] ?? "16x9")))));
        }

        private XElement PayContents(NameValueCollection q, bool isVideo)
        {
            // Songs with isDrm=N go to the N (non-DRM) save box, other songs to D; 10 % tax is added.
            // Contents already bought are not charged again; nothing left to buy is a Success without Pay.
            List<Content> items = isVideo ? Pick(_videos, q["contentList"], "contentList", false)
                : Pick(_songs, q["songList"], "songList", false);
            List<string> box = isVideo ? _boughtVideos : _saveBox[q["isDrm"] == "N" ? "N" : "D"];
            List<Content> toBuy = items.Where(c => !box.Contains(c.Uid)).ToList();
            int total = toBuy.Count * (isVideo ? VideoPrice : q["isDrm"] == "N" ? NonDrmPrice : DrmPrice) * 110 / 100;
            if (toBuy.Count == 0 || !TryCharge(total, q))
            {
                return BillingReply(toBuy.Count == 0, null);
            }

            toBuy.ForEach(c => box.Insert(0, c.Uid));
            string name = (isVideo ? "Music videos " : "Songs ") + string.Join("_", items.Select(c => c.Uid));
            return BillingReply(true, AddPayment(name, isVideo ? "M" : "D", total, q["payType"], string.Empty));
        }

        private XElement PayPackage(NameValueCollection q)
        {
            Service package = _packages.FirstOrDefault(p => p.ProdId == q["prodId"]);
            if (package == null)
            {
                return ErrorReply("E105", "Unknown prodId: " + q["prodId"]);
            }

            if (!TryCharge(package.Price, q))
            {
                return BillingReply(false, null);
            }

            // A package of a type the user holds extends it; otherwise a new service starts.
            Service service = ActiveService(package.Type);
            if (service == null)
            {
                service = new Service { ProdId = package.ProdId, Name = package.Name, Price = package.Price, Type = package.Type };
                service.Expires = DateTime.Today;
                _services.Add(service);
            }

            service.Expires = service.Expires.AddDays(30);
            service.OwnPackTotal += package.OwnPackTotal;
            service.OwnPackRemain += package.OwnPackTotal;
            service.OrderDate = DateTime.Today;
            service.PaySeqNo = q["paySeqNo"] ?? "SEQ" + NextNumber();
            return BillingReply(true, AddPayment(package.Name, package.Type, package.Price, q["payType"], Day(service.Expires)));
        }

        private XElement HoldbackInfoReply(NameValueCollection q)
        {
            // For songs, an album uid stands for the songs of that album.
            bool isVideo = q["contentType"] == "mv";
            IEnumerable<string> uids = SplitUids(q["uidList"]);
            uids = isVideo ? uids : uids.SelectMany(u => u.StartsWith("AL") ? AlbumSongs(u) : new[] { u });
            return Reply(new XElement("HoldbackInfoList", uids.Where(_withheld.Contains).Distinct()
                .Select(u => Item("HoldbackInfo", isVideo ? "MvUid" : "SongUid", u))));
        }

        #endregion

        #region Helpers

        private static XElement Reply(params object[] content) => new XElement("Root", content);

        /// <summary>
        /// An element with one child per name/value pair: Item("Song", "SongUid", "S001", ...).
        /// </summary>
        private static XElement Item(string name, params object[] pairs)
        {
            var element = new XElement(name);
            for (int i = 0; i < pairs.Length; i += 2)
            {
                element.Add(new XElement((string)pairs[i], pairs[i + 1]));
            }

            return element;
        }

        private static XElement ErrorReply(string code, string message)
            => Reply(Item("Error", "ErrorCode", code, "ErrorMsg", message));

        private static XElement ResultReply(string element, bool success, string message)
            => Reply(Item(element, "ResultCode", success ? "Success" : "Fail", "Message", message));

        private XElement BillingReply(bool success, Payment pay)
        {
            XElement payElement = pay == null ? null
                : Item("Pay", "PackageName", pay.ServiceName, "PayPrice", pay.Price, "PayTool", pay.PayType, "PayDate", Day(pay.Date));
            return Reply(new XElement("BillingInfo", new XElement("ResultMessage", success ? "Success" : "Fail"), payElement, AccountInfo()));
        }

        private XElement AccountInfo() => Item("AccountInfo", "Cash", _cash, "Point", _point);

        private static List<T> Page<T>(NameValueCollection q, IList<T> items, int defaultPerPage, out XElement pageInfo)
        {
            int perPage = PositiveInt(q["dataPerPage"], defaultPerPage);
            int page = PositiveInt(q["currentPage"], 1);
            pageInfo = Item("PageInfo", "TotalCount", items.Count, "CurrentPage", page, "DataPerPage", perPage);
            return items.Skip((page - 1) * perPage).Take(perPage).ToList();
        }

        /// <summary>
        /// The contents named in a "_"-separated uid list; an unknown uid, or an empty list unless
        /// allowed, raises an ArgumentException that Dispatch turns into an Error reply.
        /// </summary>
        private static List<Content> Pick(List<Content> from, string list, string name, bool emptyAllowed)
        {
            List<Content> found = SplitUids(list).Select(u => from.FirstOrDefault(c => c.Uid == u)).ToList();
            if (found.Contains(null) || (found.Count == 0 && !emptyAllowed))
            {
                throw new ArgumentException("Unknown or missing " + name + ": " + list);
            }

            return found;
        }

        private static IEnumerable<string> SplitUids(string list)
            => (list ?? string.Empty).Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

        private static int PositiveInt(string text, int fallback)
        {
            int value;
            return int.TryParse(text, out value) && value > 0 ? value : fallback;
        }

        private static string Day(DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        private static string Flag(bool value) => value ? "true" : "false";

        private IEnumerable<string> AlbumSongs(string albumUid) => _songs.Where(s => s.AlbumUid == albumUid).Select(s => s.Uid);

        private bool IsSongOwned(string uid) => _saveBox.Values.Any(box => box.Contains(uid));

        private Service ActiveService(string type)
            => _services.FirstOrDefault(s => s.Type == type && s.Expires >= DateTime.Today);

        private string NextNumber() => (_nextNumber++).ToString("0000");

        /// <summary>
        /// Takes the points asked for (at most the balance) and the rest in cash, then more points
        /// if the cash runs short. False, with nothing taken, when cash and points cannot cover it.
        /// </summary>
        private bool TryCharge(int total, NameValueCollection q)
        {
            int usePoint = Math.Min(Math.Min(PositiveInt(q["point"], 0), _point), total);
            int useCash = total - usePoint;
            int more = Math.Max(0, Math.Min(useCash - _cash, _point - usePoint));
            usePoint += more;
            useCash -= more;
            if (useCash > _cash)
            {
                return false;
            }

            _cash -= useCash;
            _point -= usePoint;
            return true;
        }

        private Payment AddPayment(string name, string serviceType, int price, string payType, string period)
        {
            var payment = new Payment
            {
                Uid = "PAY" + (_payments.Count + 1).ToString("0000"), ServiceName = name, ServiceType = serviceType,
                PayType = payType ?? "cash", Price = price, Date = DateTime.Now, ServicePeriod = period
            };
            _payments.Add(payment);
            return payment;
        }

        #endregion
    }
}
