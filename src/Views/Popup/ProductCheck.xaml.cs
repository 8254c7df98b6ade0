using System.Windows.Controls;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Views.Popup
{
    /// <summary>
    /// Interaction logic for ProductCheck.xaml
    /// </summary>
    public partial class ProductCheck : UserControl
    {
        /// <summary>
        /// A plain UserControl, not a PopupViewBase, so it has no popup close or result.
        /// </summary>
        public ProductCheck()
        {
            InitializeComponent();
        }
    }
}
