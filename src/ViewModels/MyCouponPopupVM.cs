/*
 * Shows the user's coupons in a popup, one page at a time, and lets the user spend one of them.
 * The constructor starts on page "1" and requests the coupon list. Every server reply comes back
 * through OnModelLoaded, which uses the request type to decide where the model goes. A coupon list
 * replaces CouponList. A consume reply is stored in ResultConsume and shown to the user by
 * OnResult. The paging command updates CurrentPageNumber and requests that page again, so
 * CurrentPageNumber is the state shared by the constructor and paging.
 */
using System;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.StoreLib.WebData;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Arguments;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.StoreLib.ViewModels;
using Kies.Plugin.MusicStore.Core.Utils;
using Kies.Plugin.MusicStore.Models;
using Kies.UI.Dialogs;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    /// <summary>
    /// 내 쿠폰함 팝업 화면
    /// </summary>
    public class MyCouponPopupVM : MusicStorePopupVMBase, IListPagingVM
    {
        private bool _isCouponListLoading = false;
        /// <summary>
        /// Its name is passed to RequestData as the second argument when a page changes; the
        /// initial load in the constructor does not pass it.
        /// </summary>
        public bool IsCouponListLoading
        {
            get { return _isCouponListLoading; }
            set
            {
                _isCouponListLoading = value;
                OnPropertyChanged("IsCouponListLoading");
            }
        }

        #region Properties

        /// <summary>
        /// 쿠폰리스트
        /// </summary>
        private KTCouponList _couponList;
        public KTCouponList CouponList
        {
            get { return _couponList; }
            set
            {
                _couponList = value;
                OnPropertyChanged("CouponList");
            }
        }

        /// <summary>
        /// 사용한 쿠폰의 결과를 받는다.
        /// </summary>
        private Result _resultConsume;
        public Result ResultConsume
        {
            get { return _resultConsume; }
            set
            {
                _resultConsume = value;
                OnPropertyChanged("ResultConsume");
            }
        }

        private ICommand _consumeCouponCommand;
        public ICommand ConsumeCouponCommand
        {
            get
            {
                return _consumeCouponCommand ?? (_consumeCouponCommand = new RelayCommand((param) => OnConsumeCoupon(param)));
            }
        }

        /// <summary>
        /// 현재 리스트 페이중 번호
        /// </summary>
        private string _currentPageNumber;
        public string CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        /// <summary>
        /// 리스트페이징 변경시 발생
        /// </summary>
        private ICommand _listPagingChangedCommand;
        public ICommand ListPagingChangedCommand
        {
            get
            {
                return _listPagingChangedCommand ?? (_listPagingChangedCommand = new RelayCommand((param) => OnListPagingChanged(param)));
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// MyCouponPopupVM 생성자
        /// </summary>
        /// <param name="popupTitle">팝업타이틀</param>
        /// <param name="hasCloseButton">닫기버튼기능</param>
        /// <param name="isFullScreenMode">팝업크기</param>
        /// <param name="isCenterScreen">팝업 표시 위치</param>
        public MyCouponPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen) 
            : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
            // Set before the request below because the request reads this value as its page
            // argument.
            CurrentPageNumber = "1";

            // 쿠폰리스트 요청
            RequestData(new DataRequestParam(KTDataRequestTypes.CouponList, null, CurrentPageNumber));
        }
        #endregion Constructors

        #region Events

        /// <summary>
        /// Model 수신 완료 이벤트
        /// </summary>
        /// <param name="args"></param>
        public override void OnModelLoaded(ModelLoadedEventArgs args)
        {
            // The base handler runs first, so its handling of the reply happens before this class
            // stores the model.
            base.OnModelLoaded(args);

            // The request type echoed back with the reply tells whether the model is a coupon list
            // or a consume result; RegistCoupon and unknown types are ignored.
            switch ((KTDataRequestTypes)args.DataRequestParam.DataRequestType)
            {
                case(KTDataRequestTypes.CouponList):
                    // The "as" cast stores null when the model is not a KTCouponList, which clears
                    // the shown list instead of throwing.
                    CouponList = args.Model as KTCouponList;
                    break;
                case(KTDataRequestTypes.ConsumeCoupon):
                    ResultConsume = args.Model as Result;
                    // Called after ResultConsume is assigned because OnResult reads the stored
                    // result rather than the reply.
                    OnResult();
                    break;
                case (KTDataRequestTypes.RegistCoupon):
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 쿠폰 사용하기
        /// </summary>
        /// <param name="param"></param>
        private void OnConsumeCoupon(object param)
        {
            // Command parameters of any other type, including null, are ignored and no request is
            // sent.
            if (param is KTCoupon)
            {
                // Only the coupon's ChargeNo goes to the server, wrapped in a SingleStringModel;
                // the page number is not sent with this request.
                RequestData(new DataRequestParam(KTDataRequestTypes.ConsumeCoupon, new SingleStringModel((param as KTCoupon).ChargeNo)));
            }
        }

        /// <summary>
        /// 결과 팝업
        /// </summary>
        private void OnResult()
        {
            // Only "Success" sets PopupResult to true; "Fail" shows the message but leaves
            // PopupResult unchanged, and any other code shows nothing. The string comparison is
            // case-sensitive.
            if (ResultConsume.ResultCode.Equals("Success"))
            {
                KiesMessageBox.Show(ResultConsume.Message, KTCommonResource.StringResource.CP_RES0028);
                this.PopupResult = true;
            }
            else if (ResultConsume.ResultCode.Equals("Fail"))
            {
                KiesMessageBox.Show(ResultConsume.Message, KTCommonResource.StringResource.CP_RES0028);
            }
        }        

        #endregion Events

        #region IListPagingVM Members
        /// <summary>
        /// A page number string such as "3" sets CurrentPageNumber to "3" and requests page 3. A
        /// null or non-string parameter keeps the current page, so the same page is requested
        /// again.
        /// </summary>
        public void OnListPagingChanged(object param)
        {
            string pageNumber = param as string;
            if (pageNumber != null)
            {
                this.CurrentPageNumber = pageNumber;
            }
            // The name of IsCouponListLoading is taken from a lambda instead of a string literal,
            // so renaming the property keeps this argument in step.
            this.RequestData(new DataRequestParam(KTDataRequestTypes.CouponList, null, this.CurrentPageNumber), ReflectionUtility.GetPropertyName(() => IsCouponListLoading));
        }
        #endregion
    }
}
