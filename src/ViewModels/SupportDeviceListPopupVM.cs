/*
 * Shows a popup that lists supported devices, lets the user step through them, and opens a
 * device's information page. On setup it requests the machine PC list and passes the name of
 * IsDeviceListLoading with the request; the reply is stored as SupportDeviceList. The move command
 * shifts SelectedYeppIndex by a signed step, and the info command opens the chosen Device's URL.
 */
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.Utils;
using Kies.Plugin.StoreLib.WebData;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.MusicStore.Core.Utils;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    public class SupportDeviceListPopupVM : MusicStorePopupVMBase
    {
		/// <summary>
		/// Starts as true, before any request has been made.
		/// </summary>
		private bool _isDeviceListLoading = true;
        public bool IsDeviceListLoading
		{
		    get { return _isDeviceListLoading; }
            set { _isDeviceListLoading = value; OnPropertyChanged("IsDeviceListLoading"); }
		}

		private DeviceList _supportDeviceList;
        public DeviceList SupportDeviceList
        {
            get
            {
                return _supportDeviceList;
            }
            set
            {
                _supportDeviceList = value;
                OnPropertyChanged("SupportDeviceList");
            }
        }
        /// <summary>
        /// Position of the current device in SupportDeviceList.Devices; within this class only
        /// OnMoveYepp changes it.
        /// </summary>
        private int _selectedYeppIndex;
        public int SelectedYeppIndex
        {
            get
            {
                return _selectedYeppIndex;
            }
            set
            {
                _selectedYeppIndex = value;
                OnPropertyChanged("SelectedYeppIndex");
            }
        }
        private ICommand _moveYeppCommand;
        public ICommand MoveYeppCommand
        {
            get
            {
                if (_moveYeppCommand == null)
                    _moveYeppCommand = new RelayCommand(param => OnMoveYepp(param));
                return _moveYeppCommand;
            }
        }

        private ICommand _deviceInfoCommand;
        public ICommand DeviceInfoCommand
        {
            get
            {
                if (_deviceInfoCommand == null)
                    _deviceInfoCommand = new RelayCommand(param => OnDeviceInfo(param));
                return _deviceInfoCommand;
            }
        }

        public SupportDeviceListPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen)
            : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
        }

        protected override void RequestInitializingData()
        {
            base.RequestInitializingData();
            // Passes the name of IsDeviceListLoading, taken from a lambda, alongside the
            // MachinePcList request.
            base.RequestData(new DataRequestParam(MusicStore.Core.DataRequestTypes.MachinePcList), ReflectionUtility.GetPropertyName(() => IsDeviceListLoading));
        }

        public override void OnModelLoaded(ModelLoadedEventArgs args)
        {
            base.OnModelLoaded(args);

            switch ((MusicStore.Core.DataRequestTypes)args.DataRequestParam.DataRequestType)
            {
                case MusicStore.Core.DataRequestTypes.MachinePcList:
                    // A reply that is not a DeviceList sets the list to null; replies to other
                    // request types are ignored.
                    SupportDeviceList = args.Model as DeviceList;
					break;
				default:
                    break;
            }
        }

        /// <summary>
        /// The parameter's ToString must be an integer such as "1" or "-1". A negative step at
        /// index 0, or a positive step at or past the last device, is ignored; otherwise the step
        /// is added, so index 2 with "-1" becomes 1. Every move except a backward one from the
        /// start reads SupportDeviceList.Devices.
        /// </summary>
        private void OnMoveYepp(object param)
        {
            int movePoint = Int32.Parse(param.ToString());
            if (SelectedYeppIndex <= 0 && movePoint < 0)
                return;
            if (SelectedYeppIndex >= (SupportDeviceList.Devices.Count() - 1) && movePoint > 0)
                return;
            SelectedYeppIndex = SelectedYeppIndex + movePoint;
        }

        /// <summary>
        /// Only a Device with a non-empty URL that Verifier.IsUrl accepts is opened; Process.Start
        /// passes the URL to the system's default handler.
        /// </summary>
        private void OnDeviceInfo(object param)
        {
            if (param is Device)
            {
                Device device = param as Device;
                if (device != null 
                    && !string.IsNullOrEmpty(device.DeviceInfoUrl) 
                    && Verifier.IsUrl(device.DeviceInfoUrl))
                {
                    System.Diagnostics.Process.Start(device.DeviceInfoUrl);
                }
            }            
        }
    }
}
