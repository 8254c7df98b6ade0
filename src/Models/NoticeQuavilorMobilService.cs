using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic
{
    /// <summary>
    /// The mobile-service notice (MobileServiceNotice request). State is "before" or "after" the
    /// services joined; the addresses are the pages the notice links to.
    /// </summary>
    public class NoticeQuavilorMobilService : IContentsStoreModel
    {
        public string State { get; set; }
        public string ImagURL { get; set; }
        public string LoginURL { get; set; }
        public string QuavilorURL { get; set; }
        public string QuavilorMobileURL { get; set; }
        public string NoticeEndDateSTring { get; set; }
    }
}
