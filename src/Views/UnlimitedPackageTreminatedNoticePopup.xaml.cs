/*
 * Code-behind for a notice popup whose constructor only builds its XAML-defined content; it has no
 * event handlers of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.StoreLib.Popup;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    public partial class UnlimitedPackageTreminatedNoticePopup
    {
        public UnlimitedPackageTreminatedNoticePopup()
        {
            this.InitializeComponent();
        }
    }
}
