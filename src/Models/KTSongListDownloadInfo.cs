/*
 * Groups download details for several songs with DRM and non-DRM totals, remaining download and
 * own-pack counts, and cash and point values, all kept as strings.
 */
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTSongListDownloadInfo : IContentsStoreModel
    {
        public IEnumerable<KTSongDownloadInfo> KTSongDownloadInfos { get; set; }
            
        public string DrmTotalPrice { get; set; }
        public string NonDrmTotalPrice { get; set; }
        public string RemainDownload { get; set; }
        public string OwnPackRemainCnt { get; set; }
        public string Cash {get;set;}
        public string Point { get; set; }

    }
}
