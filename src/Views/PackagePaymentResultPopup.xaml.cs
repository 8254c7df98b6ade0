/*
 * Code-behind for a popup that only initializes its XAML-declared content.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    public partial class PackagePaymentResultPopup
    {
        public PackagePaymentResultPopup()
        {
            InitializeComponent();
        }
    }
}
