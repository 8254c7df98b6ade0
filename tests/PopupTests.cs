/*
 * Builds popup view models directly, or through a PopupParam, and drives their commands against
 * the local store server, polling with StoreFixture.WaitFor for results that arrive on other
 * threads. The coupon tests check that PopupResult turns true only on a "Success" result and stays
 * false on "Fail". The renewal test checks the period arithmetic, and the device-list test checks
 * that the index stays within range. The package-payment test raises the server's balance and sets
 * it back to zero in finally. Server state carries across the collection, so a coupon registered
 * here stays registered for later tests.
 */
using System.Linq;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.StoreLib.Popup;
using Xunit;

namespace KTMusicStorePlugin.Tests
{
    /// <summary>
    /// J10, J11, J14, J15: popup view models as the popup provider creates them, against the
    /// store-server stand-in; J12's package payment through the host's request path.
    /// </summary>
    [Collection("Store")]
    public class PopupTests
    {
        private readonly StoreFixture _store;

        public PopupTests(StoreFixture store)
        {
            _store = store;
        }

        private static CouponPopupVM Coupon(string code)
        {
            // The code must have four dash-separated parts. With fewer, indexing the split array
            // throws.
            var parts = code.Split('-');
            return new CouponPopupVM(string.Empty, true, false, true) { CouponNo1 = parts[0], CouponNo2 = parts[1], CouponNo3 = parts[2], CouponNo4 = parts[3] };
        }

        [Fact]
        public void RegisteringACouponClosesThePopupOnlyOnSuccess()
        {
            var held = Coupon("GIFT-2000-BBBB-0002");
            held.RegisterCoupon.Execute(null);
            // Success closes the popup, so PopupResult itself is what the test waits for.
            StoreFixture.WaitFor(() => held.PopupResult);
            Assert.Equal("Success", held.ResultCoupon.ResultCode);
            Assert.True(held.PopupResult);

            var again = Coupon("GIFT-2000-BBBB-0002");
            again.RegisterCoupon.Execute(null);
            // The server answers a second registration of the same code with "Fail". The test
            // therefore waits for any result, not for PopupResult.
            StoreFixture.WaitFor(() => again.ResultCoupon != null);
            Assert.Equal("Fail", again.ResultCoupon.ResultCode);
            Assert.False(again.PopupResult);

            // Only three of the four fields are filled. After 300 ms no result has arrived, so
            // registration did not go through.
            var incomplete = new CouponPopupVM(string.Empty, true, false, true) { CouponNo1 = "GIFT", CouponNo2 = "3000", CouponNo3 = "CCCC" };
            incomplete.RegisterCoupon.Execute(null);
            System.Threading.Thread.Sleep(300);
            Assert.Null(incomplete.ResultCoupon);
        }

        [Fact]
        public void MyCouponsPageAndUseOne()
        {
            // Constructing the popup starts loading the first page of coupons.
            var popup = new MyCouponPopupVM(string.Empty, true, false, true);
            StoreFixture.WaitFor(() => popup.CouponList != null);
            // Coupons come five per page, so page 2 holds the total minus five.
            Assert.Equal(5, popup.CouponList.KTCoupons.Count());
            var firstPage = popup.CouponList;
            popup.ListPagingChangedCommand.Execute("2");
            StoreFixture.WaitFor(() => popup.CouponList != firstPage && !popup.IsCouponListLoading);
            Assert.Equal("2", popup.CurrentPageNumber);
            Assert.Equal(int.Parse(firstPage.TotalCount) - 5, popup.CouponList.KTCoupons.Count());

            // The coupon is searched across both pages, because the test does not fix which page
            // it lands on.
            var used = firstPage.KTCoupons.Concat(popup.CouponList.KTCoupons).First(c => c.ChargeNo == "CH0005");
            popup.ConsumeCouponCommand.Execute(used);
            StoreFixture.WaitFor(() => popup.ResultConsume != null);
            // Consuming CH0005 fails and leaves the popup open. Consuming CH0001 below succeeds
            // and closes it.
            Assert.Equal("Fail", popup.ResultConsume.ResultCode);
            Assert.False(popup.PopupResult);

            popup.ConsumeCouponCommand.Execute(firstPage.KTCoupons.Concat(popup.CouponList.KTCoupons).First(c => c.ChargeNo == "CH0001"));
            StoreFixture.WaitFor(() => popup.PopupResult);
            Assert.Equal("Success", popup.ResultConsume.ResultCode);
            Assert.True(popup.PopupResult);
        }

        [Fact]
        public void RenewalPeriodFollowsTheCurrentPeriodAndTheChosenGoods()
        {
            var current = ((KTGoodsInfo)StoreFixture.Request(KTDataRequestTypes.CurrentServiceList).Model).KTGoods.First();
            var goods = new[] { new Goods { GoodsName = "30 days", DayPeriod = "30" }, new Goods { GoodsName = "15 days", DayPeriod = "15" } };
            var param = new PopupParam(KTPopupTypes.ProductRenewal, new KTPeriodExtentionInfo(current, new PackageBase { SeasonGoods = goods }));
            var popup = new ProductRenewalPopupVM(string.Empty, true, false, true, param);

            // The renewal starts the day after the current period's end and lasts the selected
            // goods' DayPeriod. For example, 30 days for the first goods, which is selected by
            // default.
            var start = System.DateTime.Parse(current.ServicePeriod).AddDays(1);
            Assert.Equal(start.ToString("yyyy.MM.dd") + " ~ " + start.AddDays(30).ToString("yyyy.MM.dd"), popup.ExtendingPeriod);
            // Changing SelectedGoods recomputes ExtendingPeriod at once, with no request, so no
            // wait is needed.
            popup.SelectedGoods = goods[1];
            Assert.Equal(start.ToString("yyyy.MM.dd") + " ~ " + start.AddDays(15).ToString("yyyy.MM.dd"), popup.ExtendingPeriod);

            popup.BuyGoodsCommand.Execute(null);
            // Buying writes the chosen goods into the parameter's ResultModel and closes the
            // popup.
            Assert.Same(goods[1], param.ResultModel);
            Assert.True(popup.PopupResult);

            // With a "start~end" period, only the end counts. The renewal runs from the day after
            // it for 30 days, here across a year boundary.
            var range = new KTGoods { ServicePeriod = "2026-11-15~2026-12-14" };
            var ranged = new ProductRenewalPopupVM(string.Empty, true, false, true, new PopupParam(KTPopupTypes.ProductRenewal, new KTPeriodExtentionInfo(range, new PackageBase { SeasonGoods = goods })));
            Assert.Equal("2026.12.15 ~ 2027.01.14", ranged.ExtendingPeriod);
        }

        [Fact]
        public void SupportedDeviceListLoadsAndBrowses()
        {
            var popup = new SupportDeviceListPopupVM(string.Empty, true, false, true);
            StoreFixture.WaitFor(() => popup.SupportDeviceList != null);
            Assert.False(popup.IsDeviceListLoading);
            var count = popup.SupportDeviceList.Devices.Count();
            Assert.True(count > 1);

            // Moving -1 from index 0 keeps the index at 0.
            popup.MoveYeppCommand.Execute("-1");
            Assert.Equal(0, popup.SelectedYeppIndex);
            // count + 1 forward moves stop at the last index, count - 1, rather than wrapping
            // around.
            for (int i = 0; i < count + 1; i++)
            {
                popup.MoveYeppCommand.Execute("1");
            }
            Assert.Equal(count - 1, popup.SelectedYeppIndex);
        }

        [Fact]
        public void PackagePaymentNeedsABalanceAndHeadsThePurchaseHistory()
        {
            var package = new KTPackageResultParam { PayType = "cash", ProdId = "P_OWNPACK40", CollId = "C1", PaySeqNo = "SEQ7001", Cash = "6000", Point = "0" };
            // With the balance the fixture leaves (zero), the payment is refused.
            Assert.Equal("Fail", ((KTBillingInfo)StoreFixture.Request(KTDataRequestTypes.PayPackageResult, package).Model).ResultMessage);

            // A balance of 8000 cash against a 6000 price leaves 2000, which the reply then
            // reports.
            _store.Server.SetBalance(8000, 0);
            try
            {
                var paid = (KTBillingInfo)StoreFixture.Request(KTDataRequestTypes.PayPackageResult, package).Model;
                Assert.Equal("Success", paid.ResultMessage);
                Assert.Equal("2000", paid.Cash);
                // The new payment heads the purchase history. This is why the My Account page test
                // accepts either 22 or 23 payments.
                var history = ((KTPayList)StoreFixture.Request(KTDataRequestTypes.BillingUseList).Model).PayList;
                Assert.Equal("Own Pack 40 songs", history.First().ServiceName);
                Assert.Equal("6000", history.First().PayPrice);
            }
            finally
            {
                // The balance goes back to zero even if an assertion fails, so later requests see
                // the server as before.
                _store.Server.SetBalance(0, 0);
            }
        }
    }
}
