/*
 * Song listing data: KTSongList holds a page of KTSong entries with total count, goods type, page
 * size and current page, and each KTSong holds ids, titles, artist and album details, streaming
 * and image URLs, lyrics, price, genre, play time and availability flags. All values are strings,
 * including flags such as Under19Yn, AodStreamingPossible and DownloadPossible, so callers compare
 * text rather than booleans.
 */
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTSongList : IContentsStoreModel
    {
        /// <summary>
        /// Null until assigned; nothing here checks that the count strings match this sequence.
        /// </summary>
        public IEnumerable<KTSong> KTSongs { get; set; }
        public string TotalCount { get; set; }
        public string GoodsType { get; set; }
        public string DataPerPage { get; set; }
        public string CurrentPage { get; set; }
    }

    public class KTSong : IContentsStoreModel
    {
        public string SongSeq { get; set; }
        public string SongUid { get; set; }
        public string SongTitle { get; set; }
        public string ArtistUid { get; set; }
        public string ArtistName { get; set; }
        public string AlbumUid { get; set; }
        public string AlbumTitle { get; set; }
        public string OrderDate { get; set; }
        public string StreamingUrl { get; set; }
        public string LdbLyric { get; set; }
        public string AlbumImageUrl { get; set; }
        public string MusicVideoUid { get; set; }
        public string LyricsIconUrl { get; set; }
        public string HumanRoleName { get; set; }
        public string Under19Yn { get; set; }
        public string ArtistLink { get; set; }
        public string AlbumLink { get; set; }
        public string DrmTypeIconUrl { get; set; }
        public string SongPrice { get; set; }
        public string SongGenre { get; set; }
        public string SongPlayTime { get; set; }
        public string AodStreamingPossible { get; set; }
        public string DownloadPossible { get; set; }
    }
}
