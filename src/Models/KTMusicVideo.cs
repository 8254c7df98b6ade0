/*
 * Music video listing data: KTMusicVideoList holds a sequence of KTMusicVideo with total count,
 * goods type, page size and current page, all strings. Each KTMusicVideo carries ids, titles,
 * artist and album details, image and link URLs, price, provider, resolution and flags such as
 * DownloadPossible and Under19Yn, kept as strings rather than booleans, so callers compare text
 * values.
 */
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTMusicVideoList : IContentsStoreModel
    {
        /// <summary>
        /// Stays null until assigned; no empty default is created.
        /// </summary>
        public IEnumerable<KTMusicVideo> KTMusicVideos { get; set; }
        public string TotalCount { get; set; }
        public string GoodsType { get; set; }
        public string DataPerPage { get; set; }
        public string CurrentPage { get; set; }
    }

    public class KTMusicVideo : IContentsStoreModel
    {
        public string MusicVideoListNo { get; set; }
        public string MusicVideoUid { get; set; }
        public string DownloadPossible { get; set; }
        public string MusicVideoTitle { get; set; }
        public string SongTitle { get; set; }
        public string SongUid { get; set; }
        public string Under19Yn { get; set; }
        public string ArtistName { get; set; }
        public string ArtistUid { get; set; }
        public string ArtistLink { get; set; }
        public string MusicVideoImageUrl { get; set; }
        public string MusicVideoLink { get; set; }
        public string MusicVideoPrice { get; set; }
        public string AlbumUid { get; set; }
        public string AlbumTitle { get; set; }
        public string AlbumLink { get; set; }
        public string AlbumImageUrl { get; set; }
        public string ProviderName { get; set; }
        public string Resolution { get; set; }
        public string AlbumType { get; set; }
    }
}
