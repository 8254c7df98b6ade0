/*
 * Code-behind for a dialog whose Ok button closes it with DialogResult true and whose Yes button
 * closes it with false; a third handler opens the MBFusion popup without closing this one.
 */
using System.Windows;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.StoreLib.Popup;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    public partial class DRMMessagePopup
    {

        public DRMMessagePopup()
        {
            InitializeComponent();
        }


        private void ui_buttonOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void ui_buttonYes_Click(object sender, RoutedEventArgs e)
        {
            // Because Yes yields false, a caller that checks for true sees only Ok.
            this.DialogResult = false;
            this.Close();
        }

        private void SupplyModeo_Click(object sender, RoutedEventArgs e)
        {
            MusicStoreManager.Instance.Popup(new PopupParam(MusicStorePopupTypes.MBFusion));
        }
    }
}
