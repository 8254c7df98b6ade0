/*
 * Code-behind for the KT account view: a UserControl with no logic beyond loading its XAML, and it
 * sets no DataContext in code.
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
    /// Interaction logic for KTMyAccountView.xaml
    /// </summary>
    public partial class KTMyAccountView : UserControl
    {
        /// <summary>
        /// InitializeComponent creates the elements declared in the markup and must run before any
        /// named element is used.
        /// </summary>
        public KTMyAccountView()
        {
            InitializeComponent();
        }
    }
}
