/*
 * Code-behind for the KT payment list, a UserControl whose constructor just loads the markup and
 * adds no behaviour or DataContext in code.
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
    using Kies.Plugin.MusicStore.ViewModels;
    using Kies.Plugin.MusicStore.Views;
    using Kies.Plugin.MusicStore.Views.Controls;
    using Kies.Plugin.StoreLib.Interfaces;
    using Kies.Plugin.StoreLib.Models;
    using Kies.UI.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for KTPaymentList.xaml
    /// </summary>
    public partial class KTPaymentList : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and connects its named elements, so it has to come
        /// first in the constructor.
        /// </summary>
        public KTPaymentList()
        {
            InitializeComponent();
        }
    }
}
