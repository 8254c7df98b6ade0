/*
 * Coupon data: KTCouponList pairs a sequence of KTCoupon entries with a total count kept as a
 * string, and each KTCoupon holds its list number, name, description, dates, use status and charge
 * number, all as strings.
 */
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{    
    public class KTCouponList : IContentsStoreModel
    {
        public IEnumerable<KTCoupon> KTCoupons { get; set; }
        public string TotalCount { get; set; }
    }

    public class KTCoupon : IContentsStoreModel
    {
        public string CouponListNo { get; set; }
        public string CouponName { get; set; }
        public string CouponDesc { get; set; }
        public string RegDate { get; set; }
        public string ValidDate { get; set; }
        public string UseStatus { get; set; }
        public string ChargeNo { get; set; }
    }
}
