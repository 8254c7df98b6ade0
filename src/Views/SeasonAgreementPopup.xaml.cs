/*
 * Code-behind for a popup whose constructor only loads its XAML-declared layout.
 */
using System.Windows;
using Kies.Plugin.StoreLib.Popup;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    public partial class SeasonAgreementPopup
    {
        public SeasonAgreementPopup()
        {
            InitializeComponent();
        }

    }
}
