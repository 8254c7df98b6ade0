using Kies.Plugin.MusicStore.Core;
using StoreLib = Kies.Plugin.StoreLib;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.CP.KTMusic.Views;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core
{
    public class KTNavigationProvider : MusicStoreNavigationBase
    {
        public override StoreLib.Navigation.INavigatableVM CreateVM( StoreLib.Navigation.INavigationParam naviParam )
        {
            // The base view model is always created first and kept for any view type not matched
            // below, so the two IXTADOR screens replace it rather than skip it.
            StoreLib.Navigation.INavigatableVM viewModel = base.CreateVM( naviParam );
            // The view type is read as the extended enum, so values outside it fall through
            // unchanged.
            switch (((MusicStoreViewExTypes) naviParam.StoreViewType))
            {
                case MusicStoreViewExTypes.KTMyDownloadView:
                    viewModel = new KTMyDownloadVM(naviParam);
                    break;
                case MusicStoreViewExTypes.KTMyAccountView:
            	    viewModel = new KTMyAccountVM( naviParam);
            	    break;
            }

            return viewModel;
        }

        /// <summary>
        /// Joins each of the plug-in's pages to its view.
        /// </summary>
        public override object CreateView(StoreLib.Navigation.INavigatableVM viewModel)
        {
            if (viewModel is KTMyDownloadVM)
                return new KTMyDownloadView { DataContext = viewModel };
            if (viewModel is KTMyAccountVM)
                return new KTMyAccountView { DataContext = viewModel };
            return base.CreateView(viewModel);
        }
    }
}
