/*
 * Backs a notice popup whose single command records today's date with the store manager and then
 * closes the popup.
 */
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.WebData;
using System;
using System.Windows.Input;
using Kies.MVVM;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    public class UnlimitedPackageTreminatedNoticePopupVM : MusicStorePopupVMBase
    {
        /// <summary>
        /// Created lazily on the first read of TodayNotOpenCheckedCommand and reused afterwards.
        /// </summary>
        private ICommand _TodayNotOpenCheckedCommand;

        public UnlimitedPackageTreminatedNoticePopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen)
            : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {           
        }

        public ICommand TodayNotOpenCheckedCommand
        {
            get
            {
                if (_TodayNotOpenCheckedCommand == null)
                    _TodayNotOpenCheckedCommand = new RelayCommand(param => OnTodayNotOpenCheckedCommand(param));
                return _TodayNotOpenCheckedCommand;
            }
        }
        /// <summary>
        /// The date goes to SetIsTodayNotPopup before the close runs, and the same command
        /// parameter is passed on to PopupCloseCommand.
        /// </summary>
        private void OnTodayNotOpenCheckedCommand(object param)
        {
            
            MusicStoreManager.Instance.SetIsTodayNotPopup(DateTime.Today);
            PopupCloseCommand.Execute(param);
        }       
    }
}
