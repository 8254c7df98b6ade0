/*
 * Code-behind for the coupon check popup; its constructor only loads the XAML markup.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.Views.Popup
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for CouponCheckPopup.xaml
    /// </summary>
    public partial class CouponCheckPopup : UserControl
    {
        public CouponCheckPopup()
        {
            InitializeComponent();
        }
    }
}
