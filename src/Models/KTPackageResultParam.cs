/*
 * String values returned for a package result: pay type, product and collection ids, pay sequence
 * number, cash and point.
 */
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTPackageResultParam : IContentsStoreModel
    {
        public string PayType { get; set; }
        public string ProdId { get; set; }
        public string CollId { get; set; }
        public string PaySeqNo { get; set; }
        public string Cash { get; set; }
        public string Point { get; set; }
    }

}
