/*
 * Opens the cash-charging popup, asking the user to sign in first when no one is signed in.
 */
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Models.CommonResource;
using Kies.Plugin.StoreLib;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Popup;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core.Helpers {
    public class KTCashChargingHelper {
        public void ChargeCash() {
            if (!MusicStoreManager.Instance.CPInfo.GetSignInProvider().GetSignInState()) {
                MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.SignIn));
                // The state is read again after the sign-in popup returns, so a user who dismisses
                // it gets no charge popup.
                if (!MusicStoreManager.Instance.CPInfo.GetSignInProvider().GetSignInState())
                    return;
            }
            MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.ChargeCash, new SingleStringModel(KTCommonResource.KTDataRequestUri_ChargeCash), StringResource.MS_RES0301));
        }
    }
}
