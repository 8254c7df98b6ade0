/*
 * Shows the payment history one page at a time. When the paging control reports a page,
 * OnListPagingChanged records the page number and requests a billing-use list for that page.
 * Whatever model the load returns is then placed in PayList for the view. CurrentPageNumber
 * carries state between requests, so a request that brings no new page repeats the last one.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using static Kies.Plugin.MusicStore.CP.KTMusic.Models.KTCommonResource;
using Kies.MVVM;
using Kies.MVVM.Views;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Core.Settings;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.NetworkModule;
using Kies.Plugin.StoreLib.ViewModels;
using Kies.Plugin.StoreLib.Views;
using Kies.Plugin.StoreLib.WebData;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.UI.Dialogs;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels.Member
{
    public class KTPaymentListVM : MusicStoreNavigationVMBase, IListPagingVM
    {
        #region Constructor
        public KTPaymentListVM(INavigationParam param)
            : base(param)
        {
            // A null parameter is only logged; it is still passed to the base, and construction
            // carries on.
            if (param == null)
            {
                MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[KTPaymentListVM] param is null");
            }
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// The page number is kept as text because it is sent unchanged as the request's page
        /// argument; it stays null until a page is first reported.
        /// </summary>
        private string _currentPageNumber;
        public string CurrentPageNumber
        {
            get
            {
                return _currentPageNumber;
            }
            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        private KTPayList _payList;
        /// <summary>
        /// The page of the payment history shown; null while loading or after an error.
        /// </summary>
        public KTPayList PayList
        {
            get
            {
                return _payList;
            }
            set
            {
                _payList = value;
                OnPropertyChanged("PayList");
            }
        }

        private ICommand _listPagingChangedCommand;
        public ICommand ListPagingChangedCommand
        {
            get
            {
                // The command is built once on first read and reused for every later read.
                if (_listPagingChangedCommand == null)
                    _listPagingChangedCommand = new RelayCommand((param) => { OnListPagingChanged(param); });
                return _listPagingChangedCommand;
            }
        }
        #endregion Properties

        #region Public Methods
        public void OnListPagingChanged(object param)
        {
            string paramCurrentPageNumber = param as string;
            // A parameter that is null or not a string keeps the previous page, so the same page
            // is requested again.
            if (paramCurrentPageNumber != null)
            {                
                CurrentPageNumber = paramCurrentPageNumber;
            }
            // The model is left null, so the provider asks for today's payments; only the page
            // number varies between requests.
            RequestData(new DataRequestParam(KTDataRequestTypes.BillingUseList, null, CurrentPageNumber));
        }

        /// <summary>
        /// Keeps the page of the payment history where the view binds it.
        /// </summary>
        public override void OnModelLoaded(ModelLoadedEventArgs args)
        {
            base.OnModelLoaded(args);
            // Every loaded model lands here whatever its request type, and a model that is not a
            // KTPayList sets PayList to null.
            PayList = args.Model as KTPayList;
        }
        #endregion Public Methods
    }
}
