/*
 * Holds the billing information shown after a package payment. The four-argument constructor only
 * sets up the popup. The five-argument constructor chains to it and then reads a KTBillingInfo
 * from the popup parameter's Model. If the parameter is missing or holds another type,
 * PackagePaymentResult stays null and the problem is written to the host's logger. Setting the
 * property raises a change notification.
 */
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.MusicStore.Core;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    /// <summary>
    /// 정기권 결제화면 Popup VM
    /// </summary>
    public class PackagePaymentResultPopupVM : MusicStorePopupVMBase
    {
        #region Properties

        /// <summary>
        /// PackagePaymentResult(정기권 결제 정보)
        /// </summary>
        private KTBillingInfo _packagePaymentResult;
        public KTBillingInfo PackagePaymentResult
        {
            get { return _packagePaymentResult; }
            set
            {
                _packagePaymentResult = value;
                OnPropertyChanged("PackagePaymentResult");
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="popupTitle"></param>
        /// <param name="hasCloseButton"></param>
        /// <param name="isFullScreenMode"></param>
        /// <param name="isCenterScreen"></param>
        public PackagePaymentResultPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen)
            :base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="popupTitle"></param>
        /// <param name="hasCloseButton"></param>
        /// <param name="isFullScreenMode"></param>
        /// <param name="isCenterScreen"></param>
        /// <param name="popupParam">정기권구매 결과(Param아직없음)</param>
        public PackagePaymentResultPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen, IPopupParam popupParam)
            : this(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
            // The "as" cast turns a parameter that is not a PopupParam into null, so the check
            // below covers both a missing parameter and one of the wrong type.
            var param = popupParam as PopupParam;
            
            // The "is" test rejects a null Model as well as any other model type before the cast
            // below.
            if (param != null && param.Model is KTBillingInfo)
            {
                PackagePaymentResult = param.Model as KTBillingInfo;
            }
            else
            {
                // No exception is raised here: the popup still opens, with PackagePaymentResult
                // left null.
                MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[PackagePaymentResultPopupVM] param is wrong-29");
            }
        }
        #endregion Constructors
    }
}
