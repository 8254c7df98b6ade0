/*
 * Code-behind for a popup whose constructor just loads its XAML layout.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    public partial class MyCouponPopup
    {
        public MyCouponPopup()
        {
            InitializeComponent();
        }

    }
}
