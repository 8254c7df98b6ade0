/*
 * Download details for one music video, with two read-only flags computed from SupportedFileRate
 * on each read.
 */
using System;
using System.Linq;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTMusicVideoDownloadInfo : IContentsStoreModel
    {
        public string MusicVideoTitle { get; set; }
        public string ArtistName { get; set; }
        public string MusicVideoUid { get; set; }
        public string SupportedFileRate { get; set; }
        /// <summary>
        /// True when SupportedFileRate contains the substring "16" and false when it is null; for
        /// example "16" gives true here but false for IsSupportNormalScreen, which looks for "4".
        /// </summary>
        public bool IsSupportWideScreen => SupportedFileRate != null && SupportedFileRate.Contains("16");
        public bool IsSupportNormalScreen => SupportedFileRate != null && SupportedFileRate.Contains("4");
        public string Price { get; set; }
        public string MusicVideoBuy { get; set; }
        public string DownloadPossible { get; set; }
        public string Under19Yn { get; set; }
        public string DownloadUrl { get; set; }
    }
}
