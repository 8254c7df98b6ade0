/*
 * Code-behind for a notice popup that, once loaded, shows one of two views depending on the
 * IsBeforeIntegrated flag of a QuavilorMobilNoticePopupVM data context. Each button handler only
 * closes the popup; checking the box also records today's date with the store manager before
 * closing.
 */
using System;
using System.Windows;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.StoreLib.Popup;


namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    /// <summary>
    /// Interaction logic for ServiceNotifications.xaml
    /// </summary>
    public partial class ServiceNotifications : PopupViewBase
    {
        public ServiceNotifications()
        {
            InitializeComponent();
            this.Loaded += ServiceNotifications_Loaded;
        }

        void ServiceNotifications_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext is read only here, at Loaded; if it is null or of another type, both
            // views keep their XAML-set visibility, and a later DataContext change does not switch
            // them.
            QuavilorMobilNoticePopupVM quavilorMobilNoticePopupVM = this.DataContext as QuavilorMobilNoticePopupVM;

            if (quavilorMobilNoticePopupVM != null)
            {
                if (quavilorMobilNoticePopupVM.IsBeforeIntegrated)
                {
                    ui_BeforeView.Visibility = Visibility.Visible;
                    ui_AfterView.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ui_BeforeView.Visibility = Visibility.Collapsed;
                    ui_AfterView.Visibility = Visibility.Visible;
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // DateTime.Today carries no time of day, so the value recorded is the local date at
            // midnight.
            MusicStoreManager.Instance.SetIsTodayNotPopup(DateTime.Today);
            Close();
        }

        private void DetailButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void QuavilorMoveButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void quavilorLogin_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
