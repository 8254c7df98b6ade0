/*
 * Carries billing data as a store model: a result message, a KTPay value, and cash and point
 * figures.
 */
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTBillingInfo : IContentsStoreModel
    {
       public string ResultMessage
            { get; set; }
       public KTPay Pay
            { get; set; }
        /// <summary>
        /// Cash and Point are kept as unparsed text.
        /// </summary>
        public string Cash
        { get; set; }
        public string Point
        { get; set; }

        
    }
}
