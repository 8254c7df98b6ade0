/*
 * Holds a sequence of KTPay records with the total count kept as a string.
 */
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTPayList : IContentsStoreModel
    {
        public IEnumerable<KTPay> PayList { get; set; }
        public string TotalCount { get; set; }
    }
}
