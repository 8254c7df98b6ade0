/*
 * Loads one My Account tab per navigation. The constructor, and RefreshView again later, reads the
 * tab name from the navigation param and sets SelectedTabIndex. It then either pages the purchase
 * history through KTPaymentListVM or sends a MachineSong or CurrentServiceList request.
 * OnModelLoaded stores the matching reply in MyDeviceList or CurrentServiceList, or marks the view
 * failed when the reply is an Error. Changing tab never edits SelectedTabIndex in place;
 * SelectTabCommand navigates to MyInformation again with the new tab name.
 */
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels.Member;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.WebData;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    /// <summary>
    /// The My Account page. Its tabs are the purchase history (0), the registered devices (1) and
    /// the season tickets (2); the navigation param names the tab to open by a
    /// KTMyAccountParamTypes name, and only that tab is loaded.
    /// </summary>
    public class KTMyAccountVM : MusicStoreNavigationVMBase
    {
        #region Fields

        private int _selectedTabIndex;
        private KTMyDeviceList _myDeviceList;
        private KTGoodsInfo _currentServiceList;
        private ICommand _selectTabCommand;

        #endregion

        #region Constructor

        public KTMyAccountVM(INavigationParam param)
            : base(param)
        {
            // With a null param the base constructor has already run. PaymentListVM stays null and
            // no tab is selected or loaded.
            if (param == null)
            {
                MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[KTMyAccountVM] param is null");
                return;
            }
            // Must come before Initialize, whose purchase-history branch calls
            // PaymentListVM.OnListPagingChanged. In the other order that call throws
            // NullReferenceException.
            PaymentListVM = new KTPaymentListVM(param);
            Initialize(param);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The purchase-history tab.
        /// </summary>
        public KTPaymentListVM PaymentListVM { get; private set; }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                OnPropertyChanged("SelectedTabIndex");
            }
        }

        /// <summary>
        /// The registered-devices tab.
        /// </summary>
        public KTMyDeviceList MyDeviceList
        {
            get { return _myDeviceList; }
            set
            {
                _myDeviceList = value;
                OnPropertyChanged("MyDeviceList");
            }
        }

        /// <summary>
        /// The season-tickets tab.
        /// </summary>
        public KTGoodsInfo CurrentServiceList
        {
            get { return _currentServiceList; }
            set
            {
                _currentServiceList = value;
                OnPropertyChanged("CurrentServiceList");
            }
        }

        /// <summary>
        /// Opens another tab by its KTMyAccountParamTypes name, by navigating to this page again.
        /// </summary>
        public ICommand SelectTabCommand
        {
            // Created on first read and then reused, so every binding gets the same command
            // object.
            get { return _selectTabCommand ?? (_selectTabCommand = new RelayCommand(param => OnSelectTab(param))); }
        }

        #endregion

        public override void RefreshView()
        {
            base.RefreshView();
            // Reloads the tab that NaviParam names, after the base refresh, rather than the tab
            // last shown.
            Initialize(NaviParam);
        }

        public override void OnModelLoaded(ModelLoadedEventArgs args)
        {
            // The base handler runs first. An Error reply stops here, so MyDeviceList and
            // CurrentServiceList keep their earlier values.
            base.OnModelLoaded(args);

            if (args.Model is Error)
            {
                IsFailToLoadView = true;
                return;
            }

            // Only MachineSong and CurrentServiceList replies are stored here; other request types
            // fall through. The as casts give null for an unexpected model, clearing the property.
            switch ((KTDataRequestTypes)args.DataRequestParam.DataRequestType)
            {
                case KTDataRequestTypes.MachineSong:
                    MyDeviceList = args.Model as KTMyDeviceList;
                    break;
                case KTDataRequestTypes.CurrentServiceList:
                    CurrentServiceList = args.Model as KTGoodsInfo;
                    break;
            }
        }

        /// <summary>
        /// A param that is not a string opens the purchase history; a string that names no tab
        /// is only logged.
        /// </summary>
        private void Initialize(INavigationParam param)
        {
            // The name is trimmed but compared case-sensitively. For example, "
            // RegisteredDeviceTab " opens tab 1, while "registereddevicetab" reaches the log
            // branch. A null Model, or any non-string model, opens the purchase history.
            var tabName = param.Model is SingleStringModel ? (param.Model as SingleStringModel).Content.Trim() : KTMyAccountParamTypes.PurchasedHistoryTab.ToString();

            if (tabName == KTMyAccountParamTypes.PurchasedHistoryTab.ToString())
            {
                SelectedTabIndex = 0;
                // Page 1 is passed as a string, the form the paging command also uses.
                PaymentListVM.OnListPagingChanged("1");
            }
            else if (tabName == KTMyAccountParamTypes.RegisteredDeviceTab.ToString())
            {
                SelectedTabIndex = 1;
                RequestData(new DataRequestParam(KTDataRequestTypes.MachineSong));
            }
            else if (tabName == KTMyAccountParamTypes.SeasonTicketTab.ToString())
            {
                SelectedTabIndex = 2;
                RequestData(new DataRequestParam(KTDataRequestTypes.CurrentServiceList));
            }
            else
            {
                // SelectedTabIndex keeps its previous value and nothing is requested.
                MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[KTMyAccountVM] Param is wrong: " + tabName);
            }
        }

        private void OnSelectTab(object param)
        {
            // The command's parameter becomes the tab name, so Execute("SeasonTicketTab") leads to
            // a MyInformation navigation whose Initialize selects tab 2. A null parameter throws
            // NullReferenceException here.
            NavigateView(MusicStoreViewTypes.MyInformation, new SingleStringModel(param.ToString()));
        }
    }
}
