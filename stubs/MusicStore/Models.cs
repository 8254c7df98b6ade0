// Stand-in for the host program, which is not available here: the music store's models
// (Kies.Plugin.MusicStore.Models), with the members the plug-in reads and the base parsers fill.
using System.Collections;
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.Models
{
    #region Contents

    public class Song : IContentsStoreModel
    {
        public string SongUid { get; set; }

        public string SongName { get; set; }

        public string ArtistUid { get; set; }

        public string ArtistName { get; set; }

        public string MusicVideoUid { get; set; }
    }

    public class SongList : IContentsStoreModel
    {
        public IList<Song> Songs { get; set; }

        public string TotalCount { get; set; }
    }

    public class MusicVideo : IContentsStoreModel
    {
        public string MusicVideoUid { get; set; }

        public string MusicVideoName { get; set; }

        public string ArtistUid { get; set; }

        public string ArtistName { get; set; }
    }

    public class MusicVideoList : IContentsStoreModel
    {
        public IList<MusicVideo> MusicVideos { get; set; }

        public string TotalCount { get; set; }
    }

    public class Album : IContentsStoreModel
    {
        public string AlbumUid { get; set; }

        public string ArtistUid { get; set; }
    }

    public class AlbumList : IContentsStoreModel
    {
        public IList<Album> Albums { get; set; }

        public string TotalCount { get; set; }
    }

    public class Artist : IContentsStoreModel
    {
        public string ArtistUid { get; set; }
    }

    public class ArtistList : IContentsStoreModel
    {
    }

    /// <summary>
    /// Items the user selected in a list, handed on as one model.
    /// </summary>
    public class SelectedItemsIListModel : IContentsStoreModel
    {
        public SelectedItemsIListModel(IList items)
        {
            Items = items;
        }

        public IList Items { get; private set; }
    }

    /// <summary>
    /// What a download popup is opened with: the items, and the folder they were dropped on
    /// ("NoDirectDrag" when they were not dragged).
    /// </summary>
    public class DownloadGoods : IContentsStoreModel
    {
        public IContentsStoreModel DownloadList { get; set; }

        public string MyComputerDirectDragDownload { get; set; }
    }

    /// <summary>
    /// Which wish list a download comes from.
    /// </summary>
    public enum WishListType
    {
        Music,
        MusicVideo
    }

    /// <summary>
    /// How a purchase is paid: by the period ticket, from the own pack, or item by item.
    /// </summary>
    public enum PackageType
    {
        Period,
        OwnPack,
        Private
    }

    /// <summary>
    /// Whether an item bought item by item is kept for good or only while a ticket lasts.
    /// </summary>
    public enum PermanentType
    {
        BuyPermanent,
        BuyTemporary
    }

    #endregion

    #region Browsing

    public class Category : IContentsStoreModel
    {
        public string CategoryID { get; set; }
    }

    public class CategoryList : IContentsStoreModel
    {
    }

    public class SubCategory : IContentsStoreModel
    {
        public string MainCategoryID { get; set; }

        public string SubCategoryID { get; set; }
    }

    public class CurrentCategory : IContentsStoreModel
    {
        public string CategoryID { get; set; }

        public string SubCategoryID { get; set; }
    }

    public class ValuationInfo
    {
        public string CvSeq { get; set; }

        public string Point { get; set; }

        public string UserReview { get; set; }
    }

    public class CommentList : IContentsStoreModel
    {
        public string ContentUid { get; set; }

        public ValuationInfo MyValuationInfo { get; set; }
    }

    public class Bbs : IContentsStoreModel
    {
        public string BbsSeq { get; set; }
    }

    public class BbsList : IContentsStoreModel
    {
    }

    public class Faq : IContentsStoreModel
    {
        public string FaqSeq { get; set; }
    }

    public class FaqList : IContentsStoreModel
    {
    }

    /// <summary>
    /// Named query parameters for a store address.
    /// </summary>
    public class UriParameter : IContentsStoreModel
    {
        public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
    }

    #endregion

    #region Store and account

    public class StoreSetting : IContentsStoreModel
    {
        public string SNSArtistBaseURL { get; set; }

        public string SNSAlbumBaseURL { get; set; }

        public string SNSMusicVideoBaseURL { get; set; }
    }

    public class ServiceAvailabilityNotice : IContentsStoreModel
    {
        public string Title { get; set; }

        public string Content { get; set; }

        public string Period { get; set; }
    }

    public class Device
    {
        public string DeviceType { get; set; }

        public string DeviceName { get; set; }

        public string DeviceImageUrl { get; set; }

        public string DeviceInfoUrl { get; set; }

        public string DeviceDetail { get; set; }

        public string DeviceResolution { get; set; }
    }

    public class DeviceList : IContentsStoreModel
    {
        public IEnumerable<Device> Devices { get; set; }
    }

    public class MyComputer : IContentsStoreModel
    {
        public string ComputerID { get; set; }

        public string NickName { get; set; }
    }

    public class MyComputerList : IContentsStoreModel
    {
    }

    /// <summary>
    /// A product (season ticket or package) on sale.
    /// </summary>
    public class Goods : IContentsStoreModel
    {
        public string ProdId { get; set; }

        public string CollId { get; set; }

        public string SeqNo { get; set; }

        public string GoodsName { get; set; }

        public string GoodsPrice { get; set; }

        public string ServiceType { get; set; }

        public string DayPeriod { get; set; }
    }

    /// <summary>
    /// A package with its season products.
    /// </summary>
    public class PackageBase : IContentsStoreModel
    {
        public IEnumerable<Goods> SeasonGoods { get; set; }
    }

    #endregion
}

namespace Kies.Plugin.MusicStore.Models.CommonResource
{
    /// <summary>
    /// The music store's own strings. The host loads them from the store (StringResource
    /// request); until then each holds its own name.
    /// </summary>
    public class StringResource : IContentsStoreModel
    {
        public static string MS_RES0199 { get; set; } = "MS_RES0199";

        public static string MS_RES0262 { get; set; } = "MS_RES0262";

        public static string MS_RES0301 { get; set; } = "MS_RES0301";

        public static string MS_RES0319 { get; set; } = "MS_RES0319";
    }
}
