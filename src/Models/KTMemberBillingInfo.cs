/*
 * Billing summary for a member: streaming and period expiry dates and the remaining own-pack
 * count, all kept as strings.
 */
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTMemberBillingInfo : IContentsStoreModel
    {
        public string StreamingExpireDate { get; set; }
        public string PeriodExpireDate { get; set; }
        public string OwnPackRemainCnt { get; set; }
    }
}
