/*
 * Collects a coupon number typed into four separate fields, joins the fields with hyphens and
 * sends the result as a coupon-registration request. OnRegisterCoupon, reached through the
 * RegisterCoupon command, refuses to send while any field is empty. The reply comes back through
 * OnModelLoaded, which stores it in ResultCoupon and then calls OnResult to show the outcome and,
 * on success, set PopupResult.
 */
using Kies.MVVM;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using static Kies.Plugin.MusicStore.CP.KTMusic.Models.KTCommonResource;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.WebData;
using Kies.UI.Dialogs;
using System;
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    public class CouponPopupVM : MusicStorePopupVMBase
    {
        #region Members
        /// <summary>
        /// The four coupon fields are plain storage: setting them raises no change notification,
        /// and they are read only when the command runs.
        /// </summary>
        private string _couponNo1;
        private string _couponNo2;
        private string _couponNo3;
        private string _couponNo4;
        /// <summary>
        /// Holds the reply to the last registration request; OnResult reads its ResultCode and
        /// Message.
        /// </summary>
        private Result _resultCoupon;
        private ICommand _registerCoupon;
        #endregion Members

        #region Constructor
        public CouponPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen)
            : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
        }
        #endregion Constructor

        #region Properties
        public string CouponNo1
        {
            get
            {
                return _couponNo1;
            }
            set
            {
                _couponNo1 = value;
            }
        }

        public string CouponNo2
        {
            get
            {
                return _couponNo2;
            }
            set
            {
                _couponNo2 = value;
            }
        }

        public string CouponNo3
        {
            get
            {
                return _couponNo3;
            }
            set
            {
                _couponNo3 = value;
            }
        }

        public string CouponNo4
        {
            get
            {
                return _couponNo4;
            }
            set
            {
                _couponNo4 = value;
            }
        }

        public Result ResultCoupon
        {
            get
            {
                return _resultCoupon;
            }
            set
            {
                _resultCoupon = value;
                OnPropertyChanged("ResultCoupon");
            }
        }

        public ICommand RegisterCoupon
        {
            get
            {
                // The command is created on first read and cached, so every binding shares one
                // instance; its parameter is passed along but not read.
                if (_registerCoupon == null)
                    _registerCoupon = new RelayCommand((param) => { OnRegisterCoupon(param); });
                return _registerCoupon;
            }
        }

        #endregion Properties

        #region Override Methods
        public override void OnModelLoaded(ModelLoadedEventArgs args)
        {
            base.OnModelLoaded(args);
            // The request type is cast to the KT enum, and replies to any other type fall through
            // the switch untouched.
            switch ((KTDataRequestTypes)args.DataRequestParam.DataRequestType)
            {
                case KTDataRequestTypes.RegistCoupon:
                    // ResultCoupon must be set before OnResult runs, because OnResult reads the
                    // property rather than the argument.
                    ResultCoupon = args.Model as Result;
                    OnResult();
                    break;
            }
        }
        #endregion Override Methods

        #region Private methods
        private void OnRegisterCoupon(object param)
        {
            // All four parts are required; a null or empty part shows a resource message and sends
            // nothing.
            if (string.IsNullOrEmpty(CouponNo1) || string.IsNullOrEmpty(CouponNo2) || string.IsNullOrEmpty(CouponNo3) || string.IsNullOrEmpty(CouponNo4))
            {
                KiesMessageBox.Show(StringResource.CP_RES0202, StringResource.CP_RES0024);
                return;
            }
            // For example, the parts "1234", "5678", "90AB" and "CDEF" become
            // "1234-5678-90AB-CDEF".
            string resultCouponNo = string.Format("{0}-{1}-{2}-{3}", CouponNo1, CouponNo2, CouponNo3, CouponNo4);

            RequestData(new DataRequestParam(KTDataRequestTypes.RegistCoupon, new SingleStringModel(resultCouponNo)));

        }

        private void OnResult()
        {
            // Only the exact codes "Success" and "Fail" are acted on; any other code shows nothing
            // and leaves PopupResult as it was.
            if (ResultCoupon.ResultCode.Equals("Success"))
            {
                KiesMessageBox.Show(StringResource.CP_RES0203, StringResource.CP_RES0024);
                PopupResult = true;
            }
            else if (ResultCoupon.ResultCode.Equals("Fail"))
            {
                // On failure the message text comes from the reply itself rather than from the
                // resource strings.
                KiesMessageBox.Show(ResultCoupon.Message, StringResource.CP_RES0024);
            }
        }
        #endregion Private methods
    }
}
