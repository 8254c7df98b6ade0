/*
 * Holds one user's account details and error fields as plain settable strings on top of the base
 * User type, with no logic of its own.
 */
using Kies.Plugin.StoreLib;
using Kies.Plugin.StoreLib.SignIn;
using Kies.Plugin.Lib;
using Kies.Plugin.StoreLib.XML;
using Kies.Plugin.StoreLib.XML.Schema;
using Kies.Plugin.StoreLib.XML.Schema.KTMusic;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTUser : User
    {
        public string UserNo { get; set; }
        /// <summary>
        /// Dates, counts and flags stay unparsed strings, and nothing here checks their format.
        /// </summary>
        public string StreamingExpireDate { get; set; }
        public string BoughtPack { get; set; }
        public string RemainDownload { get; set; }
        public string IsAdult { get; set; }

        public string VideoSupportedDevice { get; set; }
        #region MusicStore error handling
        public string ErrorCode { get; set; }
        public string ErrorComment { get; set; }
        #endregion
    }
}
