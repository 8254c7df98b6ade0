/*
 * Code-behind for the continuous agreement popup: a PopupViewBase whose only code is a constructor
 * that loads its XAML.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    using Kies.Plugin.MusicStore.Core.Utils;
    using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
    using Kies.Plugin.MusicStore.ViewModels;
    using Kies.Plugin.StoreLib.Models;
    using Kies.Plugin.StoreLib.Popup;
    using Kies.Plugin.StoreLib.WebData;
    using Kies.UI.Dialogs;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ContinuousAgreementPopup.xaml
    /// </summary>
    public partial class ContinuousAgreementPopup : PopupViewBase
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the XAML markup.
        /// </summary>
        public ContinuousAgreementPopup()
        {
            InitializeComponent();
        }
    }
}
