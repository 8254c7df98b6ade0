/*
 * Declares a popup view model that adds nothing of its own. Its constructor passes the title and
 * the close-button, full-screen and centring flags straight to the shared popup base.
 */
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Navigation;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    public class ContinuousAgreementPopupVM : MusicStorePopupVMBase
    {
        public ContinuousAgreementPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen)
            : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
        }
    }
}
