/*
 * Creates one instance of each KT provider together with this object and keeps it in a readonly
 * field. Every Get call returns that same instance, so anything a provider holds is shared by all
 * its callers. One example is subscribers to the download provider's events.
 */
using Kies.Plugin.StoreLib;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.SignIn;
using Kies.Plugin.StoreLib.WebData;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core
{
    /// <summary>
    /// The plug-in's content-provider info: it hands the host one of each of its providers.
    /// </summary>
    public class KTCPInfo : ICPInfo
    {
        #region Fields

        private readonly KTDataProvider _dataProvider = new KTDataProvider();
        private readonly KTNavigationProvider _navigationProvider = new KTNavigationProvider();
        private readonly KTPopupProvider _popupProvider = new KTPopupProvider();
        /// <summary>
        /// Program casts what GetDownloadProvider returns to KTDownloadProvider. It subscribes to
        /// that object's progress event and queues a download on it, so both must be the same
        /// instance.
        /// </summary>
        private readonly KTDownloadProvider _downloadProvider = new KTDownloadProvider();
        private readonly KTSignInProvider _signInProvider = new KTSignInProvider();

        #endregion

        #region ICPInfo

        public IDataProvider GetDataProvider()
        {
            return _dataProvider;
        }

        public INavigationProvider GetNavigationProvider()
        {
            return _navigationProvider;
        }

        public IPopupProvider GetPopupProvider()
        {
            return _popupProvider;
        }

        public IDownloadProvider GetDownloadProvider()
        {
            return _downloadProvider;
        }

        public ISignInProvider GetSignInProvider()
        {
            return _signInProvider;
        }

        #endregion
    }
}
