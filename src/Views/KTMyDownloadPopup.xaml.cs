/*
 * Code-behind for a popup that only loads its XAML-defined layout.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    public partial class KTMyDownloadPopup
    {
        public KTMyDownloadPopup()
        {
            InitializeComponent();
        }
    }
}
