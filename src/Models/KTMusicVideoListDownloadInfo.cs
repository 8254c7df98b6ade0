/*
 * Groups download details for several music videos with a total price and cash and point values,
 * all kept as strings.
 */
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTMusicVideoListDownloadInfo : IContentsStoreModel
    {
        public IEnumerable<KTMusicVideoDownloadInfo> KTMusicVideoDownloadInfos { get; set; }
        public string TotalPrice { get; set; }
        public string Cash { get; set; }
        public string Point { get; set; }
    }
}
