// Stand-in for the host program, which is not available here: the host's store framework
// (Kies.Plugin.StoreLib: content-provider info, navigation, popups, sign-in, paging), as far as
// the plug-in uses it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.SignIn;
using Kies.Plugin.StoreLib.WebData;

namespace Kies.Plugin.StoreLib
{
    /// <summary>
    /// The host's store manager: it serves the content provider that is registered with it.
    /// </summary>
    public class ContentsStoreManager
    {
        /// <summary>
        /// The registered content provider's info.
        /// </summary>
        public ICPInfo CPInfo { get; protected set; }
    }

    /// <summary>
    /// What a content provider (CP) hands the host: its providers.
    /// </summary>
    public interface ICPInfo
    {
        IDataProvider GetDataProvider();

        INavigationProvider GetNavigationProvider();

        IPopupProvider GetPopupProvider();

        IDownloadProvider GetDownloadProvider();

        ISignInProvider GetSignInProvider();
    }

    /// <summary>
    /// Runs a content provider's downloads.
    /// </summary>
    public interface IDownloadProvider
    {
        /// <summary>
        /// Keeps a web client that a download uses, so that it can be cancelled.
        /// </summary>
        void AddWebClient(WebClient webClient);

        /// <summary>
        /// Queues a download and starts it.
        /// </summary>
        void AddDownloadItem(object downloadItem);
    }
}

namespace Kies.Plugin.StoreLib.Navigation
{
    /// <summary>
    /// Where to go: a view type and the model the view starts from.
    /// </summary>
    public interface INavigationParam
    {
        Enum StoreViewType { get; }

        IContentsStoreModel Model { get; }
    }

    /// <summary>
    /// A navigation as the host makes it.
    /// </summary>
    public class NavigationParam : INavigationParam
    {
        public NavigationParam(Enum storeViewType, IContentsStoreModel model)
        {
            StoreViewType = storeViewType;
            Model = model;
        }

        public Enum StoreViewType { get; private set; }

        public IContentsStoreModel Model { get; private set; }
    }

    /// <summary>
    /// A view model the host can show as a page.
    /// </summary>
    public interface INavigatableVM
    {
        void RefreshView();
    }

    /// <summary>
    /// Creates the view model of a page.
    /// </summary>
    public interface INavigationProvider
    {
        INavigatableVM CreateVM(INavigationParam naviParam);
    }
}

namespace Kies.Plugin.StoreLib.Popup
{
    /// <summary>
    /// What a popup is opened with.
    /// </summary>
    public interface IPopupParam
    {
        Enum PopupType { get; }

        IContentsStoreModel Model { get; }

        object OptionType { get; }
    }

    /// <summary>
    /// A popup's type, its model and an option; the popup may leave a model as its result.
    /// </summary>
    public class PopupParam : IPopupParam
    {
        public PopupParam(Enum popupType, IContentsStoreModel model = null, object optionType = null)
        {
            PopupType = popupType;
            Model = model;
            OptionType = optionType;
        }

        public Enum PopupType { get; private set; }

        public IContentsStoreModel Model { get; private set; }

        public object OptionType { get; private set; }

        public IContentsStoreModel ResultModel { get; set; }
    }

    /// <summary>
    /// Shows a content provider's popups.
    /// </summary>
    public interface IPopupProvider
    {
        /// <summary>
        /// Shows the popup modally and returns its result.
        /// </summary>
        bool Popup(IPopupParam popupParam);
    }

    /// <summary>
    /// The window every store popup view derives from.
    /// </summary>
    public class PopupViewBase : System.Windows.Window
    {
    }
}

namespace Kies.Plugin.StoreLib.SignIn
{
    /// <summary>
    /// The signed-in user as the host keeps it.
    /// </summary>
    public class User
    {
        public string UserID { get; set; }

        public string PeriodExpireDate { get; set; }

        /// <summary>
        /// The two device slots for DRM songs; "DSN_" is an empty slot, "DSN_" + UID a taken one.
        /// </summary>
        public List<string> DeviceList { get; set; } = new List<string> { "DSN_", "DSN_" };
    }

    /// <summary>
    /// A content provider's sign-in.
    /// </summary>
    public interface ISignInProvider
    {
        bool GetSignInState();

        User GetUserInfo();

        /// <summary>
        /// Signs the user in (the host's sign-in popup calls it).
        /// </summary>
        bool SignIn();

        /// <summary>
        /// Keeps a member-billing reply on the signed-in user.
        /// </summary>
        void UpdateBillingInfo(IContentsStoreModel billingInfo);

        /// <summary>
        /// Tells the host that the user's registered devices changed.
        /// </summary>
        void UpdateDeviceInfoForKiesHost();
    }
}

namespace Kies.Plugin.StoreLib.ViewModels
{
    /// <summary>
    /// A view model with a paged list; the paging control hands it the page number as a string.
    /// </summary>
    public interface IListPagingVM
    {
        ICommand ListPagingChangedCommand { get; }

        void OnListPagingChanged(object param);
    }
}

namespace Kies.Plugin.StoreLib.Utils
{
    /// <summary>
    /// Checks on values.
    /// </summary>
    public static class Verifier
    {
        /// <summary>
        /// True for an absolute http or https address.
        /// </summary>
        public static bool IsUrl(string text)
        {
            Uri uri;
            return Uri.TryCreate(text, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
