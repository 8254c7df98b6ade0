/*
 * One payment record: list number, id, service name, description and type, currency, price, pay
 * date, status, pay type, service period and pay sequence number. Every value is a string, so
 * prices and dates need parsing before any arithmetic.
 */
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTPay : IContentsStoreModel
    {
        public string PayListNo { get; set; }
        public string PayUid { get; set; }
        public string ServiceName { get; set; }
        public string ServiceDesc { get; set; }
        public string CurrencyType { get; set; }
        public string PayPrice { get; set; }
        public string PayDate { get; set; }
        public string ServiceStatus { get; set; }
        public string ServiceType { get; set; }
        public string PayType { get; set; }
        public string ServicePeriod { get; set; }
        public string PaySeqNo { get; set; }
    }
}
