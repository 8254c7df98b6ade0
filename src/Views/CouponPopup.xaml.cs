/*
 * Code-behind for a four-box entry popup. Once loaded, it focuses the first box; when a key is
 * released in a box holding exactly four characters, focus moves to the next element, except from
 * the fourth box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    public partial class CouponPopup
    {
        private readonly TraversalRequest nextFocus = new TraversalRequest(FocusNavigationDirection.Next);

        public CouponPopup()
        {
            InitializeComponent();
            Loaded += CouponPopup_Loaded;
        }

        private void CouponPopup_Loaded(object sender, RoutedEventArgs e)
        {
            txtBox1.KeyUp += new KeyEventHandler(txtBox_KeyUp);
            txtBox2.KeyUp += new KeyEventHandler(txtBox_KeyUp);
            txtBox3.KeyUp += new KeyEventHandler(txtBox_KeyUp);
            txtBox4.KeyUp += new KeyEventHandler(txtBox_KeyUp);

            txtBox1.Focus();
        }

        private void txtBox_KeyUp(object sender, KeyEventArgs e)
        {
            var txtBox = sender as TextBox;
            // Length must equal 4, so a box holding more than four characters does not advance,
            // and txtBox4 never advances because it is the last box.
            if (txtBox != null && txtBox.Text.Length == 4 && !txtBox.Equals(txtBox4))
            {
                txtBox.MoveFocus(this.nextFocus);
            }
        }
    }
}
