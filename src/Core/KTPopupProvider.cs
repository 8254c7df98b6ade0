/*
 * Popups are chosen by the integer value of their type, so one switch serves both KTPopupTypes and
 * the host's DRMSupply. The chosen view model becomes the view's DataContext. A PropertyChanged
 * handler turns PopupResult into the view's DialogResult, and Closed always ends in PrepareClose.
 * ShowDialog blocks the caller until the popup is gone. Types with no case are passed back to
 * MusicStoreManager, or refused.
 */
using System;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.CP.KTMusic.Views;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Popup;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core
{
    /// <summary>
    /// Shows the plug-in's popups: for each popup type it creates the view and its view model,
    /// shows the view modally and returns the result. The view closes when the view model sets
    /// PopupResult. The title is the PopupParam's option when that is a string.
    /// </summary>
    public class KTPopupProvider : IPopupProvider
    {
        public bool Popup(IPopupParam popupParam)
        {
            // A missing option, or an option of any other type, gives an empty title.
            string title = popupParam.OptionType as string ?? string.Empty;
            PopupViewBase view;
            MusicStorePopupVMBase viewModel;

            // The host's popup types that stand for the plug-in's popups share their values.
            switch (Convert.ToInt32(popupParam.PopupType))
            {
                // Convert.ToInt32 on a null PopupType gives 0, so a missing type is matched like
                // the value 0.
                case (int)KTPopupTypes.KTDownload:
                    view = new KTDownloadPopup();
                    viewModel = new KTDownloadPopupVM(title, true, false, true, popupParam);
                    break;
                case (int)KTPopupTypes.KTMyDownload:
                    view = new KTMyDownloadPopup();
                    viewModel = new KTMyDownloadPopupVM(title, true, false, true, popupParam);
                    break;
                case (int)KTPopupTypes.SupportDeviceList:
                    view = new SupportDeviceListPopup();
                    // This view model and those for Coupon, MyCoupon,
                    // UnlimitedPackageTreminatedNotice, ContinuousAgreement and DRMSupply are
                    // built without the popupParam. Any option data beyond the title does not
                    // reach them.
                    viewModel = new SupportDeviceListPopupVM(title, true, false, true);
                    break;
                case (int)KTPopupTypes.Coupon:
                    view = new CouponPopup();
                    viewModel = new CouponPopupVM(title, true, false, true);
                    break;
                case (int)KTPopupTypes.MyCoupon:
                    view = new MyCouponPopup();
                    viewModel = new MyCouponPopupVM(title, true, false, true);
                    break;
                case (int)KTPopupTypes.SeasonAgreement:
                    view = new SeasonAgreementPopup();
                    viewModel = new SeasonAgreementPopupVM(title, true, false, true, popupParam);
                    break;
                case (int)KTPopupTypes.PackagePaymentResult:
                    view = new PackagePaymentResultPopup();
                    viewModel = new PackagePaymentResultPopupVM(title, true, false, true, popupParam);
                    break;
                case (int)KTPopupTypes.ProductRenewal:
                    view = new ProductRenewalPopup();
                    viewModel = new ProductRenewalPopupVM(title, true, false, true, popupParam);
                    break;
                case (int)KTPopupTypes.QuavilorMobileNotice:
                    view = new ServiceNotifications();
                    viewModel = new QuavilorMobilNoticePopupVM(title, true, false, true, popupParam);
                    break;
                case (int)KTPopupTypes.UnlimitedPackageTreminatedNotice:
                    view = new UnlimitedPackageTreminatedNoticePopup();
                    viewModel = new UnlimitedPackageTreminatedNoticePopupVM(title, true, false, true);
                    break;
                case (int)KTPopupTypes.ContinuousAgreement:
                    view = new ContinuousAgreementPopup();
                    viewModel = new ContinuousAgreementPopupVM(title, true, false, true);
                    break;
                case (int)MusicStorePopupTypes.DRMSupply:
                    view = new DRMMessagePopup();
                    viewModel = new DRMMessagePopupVM(title, true, false, true);
                    break;
                // A type with no case returns true only when it is a MusicStorePopupTypes and the
                // manager's Popup returns true. Any other type returns false without showing
                // anything.
                default:
                    // The host's own popups (a notice window, sign-in, cash charging) are the host's.
                    return popupParam.PopupType is MusicStorePopupTypes && MusicStoreManager.Instance.Popup(popupParam);
            }

            // Set before the handlers and ShowDialog, so the view's bindings see the view model
            // from the first render.
            view.DataContext = viewModel;
            // Both handlers are attached before ShowDialog, which blocks until the view closes.
            // Attaching them afterwards would leave PopupResult unable to close the popup.
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "PopupResult")
                    view.DialogResult = viewModel.PopupResult;
            };
            // Runs on every close, whether it came from PopupResult or from the window being
            // closed some other way.
            view.Closed += (sender, e) => viewModel.PrepareClose();
            // ShowDialog gives a nullable bool; only true counts as success, and false or null
            // both return false.
            return view.ShowDialog() == true;
        }
    }
}
