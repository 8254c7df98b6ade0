namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    /// <summary>
    /// The plug-in's shared values. The addresses are settings: the host (or a test) points them
    /// at the store and the notice host it uses.
    /// </summary>
    public static class KTCommonResource
    {
        /// <summary>
        /// The store's request address; GetUri appends the request type and its parameters.
        /// </summary>
        public static string KTDataRequestUri { get; set; } = "http://musicstore.example/mapping.action?key=";

        /// <summary>
        /// The notice host's address; the NoticeInfo and MobileServiceNotice requests append their paths to it.
        /// </summary>
        public static string KTNoticeRequestUri { get; set; } = "http://notice.example/";

        /// <summary>
        /// The store's cash-charge page.
        /// </summary>
        public static string KTDataRequestUri_ChargeCash { get; set; } = "http://musicstore.example/charge/chargeCash.do";

        /// <summary>
        /// The plug-in's strings, filled by the KTStringResource request.
        /// </summary>
        public static KTStringResource StringResource { get; } = new KTStringResource();
    }
}
