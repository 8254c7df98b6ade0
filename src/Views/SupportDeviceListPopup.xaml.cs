/*
 * Code-behind for a popup whose constructor only loads its XAML layout.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
	public partial class SupportDeviceListPopup
	{
		public SupportDeviceListPopup()
		{
			this.InitializeComponent();
		}
	}
}
