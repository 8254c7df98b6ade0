namespace Kies.Plugin.MusicStore.CP.KTMusic.Core
{
    /// <summary>
    /// DownloadItem uses this enum as a value, while DownloadEventInfo stores it as a string.
    /// </summary>
    public enum DownloadType
    {
        Song, 
        MusicVideo
    }

    /// <summary>
    /// Where downloaded content goes.
    /// </summary>
    public enum SaveboxType
    {
        PC,
        MyDevice,
        Stream,
    }

    public enum PurchaseType
    {
        Normal,
        Coupon,
        Package
    }

	/// <summary>
	/// Preview is a separate kind here, but PurchaseType has no matching value.
	/// </summary>
	public enum DownloadKind
	{
		Preview,
		Normal,
        Package
	}
}
