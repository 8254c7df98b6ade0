/*
 * Declares a popup view model with no behaviour of its own; the constructor only forwards the
 * title and the close-button, full-screen and centring flags to the popup base.
 */
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Navigation;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    public class DRMMessagePopupVM : MusicStorePopupVMBase
    {
        public DRMMessagePopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen)
            : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
        }
    }
}
