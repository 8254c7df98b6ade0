/*
 * Download and pricing details for one song: title, artist, id, download info and URL, prices for
 * period, own-package, DRM and non-DRM purchase, and availability values for each purchase option
 * plus Under19Yn. Every value is a string, so the price fields must be parsed before any sum or
 * comparison.
 */
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTSongDownloadInfo : IContentsStoreModel
    {
        public string SongTitle { get; set; }
        public string ArtistName { get; set; }
        public string SongUid { get; set; }
        public string Price { get; set; }
        public string DownloadInfo { get; set; }
        public string DownloadUrl { get; set; }
        public string PeriodPrice { get; set; }
        public string OwnPackagePrice { get; set; }
        public string DrmPrice { get; set; }
        public string NonDrmPrice { get; set; }
        public string DrmPermanentBuy { get; set; }
        public string NonDrmPermanentBuy { get; set; }
        public string NonDrmPossible { get; set; }
        public string PeriodPossible { get; set; }
        public string OwnPackagePossible { get; set; }
        public string Under19Yn { get; set; }
    }
}
