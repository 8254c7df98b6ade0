// Stand-in for the store's sign-in service, which is not rebuilt here: signing in gives the user
// whose id is the UserId setting, with no check against a server.
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.SignIn;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core
{
    /// <summary>
    /// The plug-in's sign-in: it keeps the signed-in KTUser and the billing state the store
    /// reports for it.
    /// </summary>
    public class KTSignInProvider : ISignInProvider
    {
        private KTUser _user;

        /// <summary>
        /// The id of the user who signs in (a setting).
        /// </summary>
        public static string UserId { get; set; } = "ktmusic";

        #region ISignInProvider

        public bool GetSignInState()
        {
            return _user != null;
        }

        public User GetUserInfo()
        {
            return _user;
        }

        public bool SignIn()
        {
            _user = new KTUser { UserID = UserId };
            return true;
        }

        /// <summary>
        /// Keeps a member-billing reply on the signed-in user, where the view models read it.
        /// </summary>
        public void UpdateBillingInfo(IContentsStoreModel billingInfo)
        {
            var memberBillingInfo = billingInfo as KTMemberBillingInfo;
            if (_user == null || memberBillingInfo == null)
            {
                return;
            }
            _user.StreamingExpireDate = memberBillingInfo.StreamingExpireDate;
            _user.PeriodExpireDate = memberBillingInfo.PeriodExpireDate;
            _user.RemainDownload = memberBillingInfo.OwnPackRemainCnt;
        }

        /// <summary>
        /// The host keeps no device list of its own here, so there is nothing to tell it.
        /// </summary>
        public void UpdateDeviceInfoForKiesHost()
        {
        }

        #endregion
    }
}
