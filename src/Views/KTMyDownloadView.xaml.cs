/*
 * Code-behind for the KT download view; the class only loads its XAML and leaves data binding and
 * DataContext to be set elsewhere.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    using Kies.Plugin.MusicStore.Core;
    using Kies.Plugin.MusicStore.Core.Interfaces;
    using Kies.Plugin.MusicStore.Core.Utils;
    using Kies.Plugin.MusicStore.CP.KTMusic.Core;
    using Kies.Plugin.MusicStore.CP.KTMusic.Core.Interfaces;
    using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
    using Kies.Plugin.MusicStore.Models;
    using Kies.Plugin.MusicStore.Views;
    using Kies.Plugin.StoreLib.Interfaces;
    using Kies.Plugin.StoreLib.Models;
    using Kies.UI.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using static Kies.Plugin.StoreLib.WebData.Constants;

    /// <summary>
    /// Interaction logic for KTMyDownloadView.xaml
    /// </summary>
    public partial class KTMyDownloadView : UserControl
    {
        /// <summary>
        /// Builds the visual tree from the XAML; named elements exist only after this call returns.
        /// </summary>
        public KTMyDownloadView()
        {
            InitializeComponent();
        }
    }
}
