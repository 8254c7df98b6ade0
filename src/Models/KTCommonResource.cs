namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    /// <summary>
    /// The plug-in's shared values. Both addresses are settings: the host (or a test) points them
    /// at the store it uses.
    /// </summary>
    public static class KTCommonResource
    {
        /// <summary>
        /// The store's request address; GetUri appends the request type and its parameters.
        /// </summary>
        public static string KTDataRequestUri { get; set; } = "http://musicstore.example/mapping.action?key=";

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
