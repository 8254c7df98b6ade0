/*
 * Shared enumerations for the plugin: billing result codes, numbered data-request kinds,
 * parameters for the download, account and payment screens, content and package kinds, popup and
 * view identifiers, and save-box and package choices. Some enums pin explicit numbers and others
 * count up from zero. A value cast from an int or stored elsewhere therefore stays valid only
 * while existing members keep their positions and values.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.Core
{
    /// <summary>
    /// SUCCESS is 1, not 0, so an uninitialized EBillingError (value 0) matches no member; any code
    /// other than 1 or 1234 keeps its number when cast, but has no name.
    /// </summary>
    public enum EBillingError
    {
        SUCCESS = 1,
        SHORTAGE_CASH = 1234
    }

    public enum KTDataRequestTypes
    {
        /// <summary>
        /// Later members count up from 25000 with no gaps, so DownloadBell is 25001 and RemainCoin
        /// is 25006; inserting a member shifts the value of every member after it.
        /// </summary>
        DownloadDRM = 25000,
        DownloadBell,
        DownloadSongList,
        DownloadPermanentList,
        MyDownload_Music_Ownpack,
        DownloadMusicVideoList,
        RemainCoin,
        CouponList,
        RegistCoupon,
        ConsumeCoupon,
        CurrentServiceList,
        BatchPayCancel,
        BillingUseList,
        MyAccount_ChargeCash,
        MyAccount_ExtendSeasonTicket,
        MachineSong,
        MachinePcInfo,
        MachineRegister,
        MachineUnRegister,
        MyAccount_DeleteRegisteredPC,
        MemberBillingInfo,
        ServiceList,
        MyAccount_PayUnlimitedPackage,
        MyAccount_PayOwnPackage,
        MyAccount_PayQuavilorOnlyPackage,
        MyAccount_PayRecommandPackage,
        MyAccount_ConfirmOwnPackageWithDevice,
        MyAccount_ConfirmQuavilorOnlyPackageWithDevice,
        PurchaseCheck,
        Payment_BuySongs,
        Payment_BuyVideos,
        PayPackageResult,
        DownloadSongContentList_Normal,
        DownloadAlbumContentList_Normal,
        DownloadMusicVideoContentList_Normal,
        DownloadSongContentList_SaveBox,
        DownloadMusicVideoContentList_SaveBox,
        DownloadMusicInfo,
        DownloadMusicVideoInfo,
        DownloadSongContentList_All,
        DownloadMusicVideoContentList_All
    }

    public enum KTMyDownloadParamTypes
    {
        Music,
        MusicUnlimited,
        MusicOwnpack,
        MusicVideo
    }

    public enum KTMyAccountParamTypes
    {
        PurchasedHistoryTab,
        RegisteredDeviceTab,
        SeasonTicketTab
    }

    public enum KTPaymentParamTypes
    {
        SeasonTicket
    }
    
    /// <summary>
    /// Values start at 1, so default(EContentsType) is 0 and names no kind.
    /// </summary>
    public enum EContentsType
    {
        MUSIC = 1,
        VIDEO = 2,
        MUSICVIDEO = 3,
        AUDIOBOOK = 4,
        LECTURE = 5,
        GAME = 6
    }

    /// <summary>
    /// Each nonzero member is a distinct single bit (1, 2, 4, 16, 32, 64, 256), so OR-ing members
    /// never merges two of them; NO_PACKAGE is 0, which is also the default.
    /// </summary>
    public enum ERegPackageInfo // package구매
    {
        NO_PACKAGE = 0,
        STREAMING_PACKAGE = 0x00000001, // 스트리밍 서비스 
        UNLIMITED_PACKAGE = 0x00000002, // 정액상품 서비스 
        NONDRM_PACKAGE = 0x00000004, // Non DRM 무제한
        STREAMING_UNLIMITED_PACKAGE = 0x00000010,
        STREAMING_NONDRM_PACKAGE = 0x00000020,
        UNLIMITED_NONDRM_PACKAGE = 0x00000040,
        STREAMING_UNLIMITED_NONDRM = 0x00000100
    }

    // 사용자가 선택한 이용권
    public enum EChoicedPackage
    {
        /// <summary>
        /// Non_CHOICED is 0, which is the enum's default value.
        /// </summary>
        Non_CHOICED,
        PERIOD_CHOICED,
        NonDrm_CHOICED,
        PERMANENT_CHOICED
    }

    public enum PurchaseType
    {
        Normal,
        Savebox,
        CartDownload
    }
    
    public enum DownloadKind
    {
        Normal,
        Album,
        RecommendAlbum,
        Bell
    }
    
    /// <summary>
    /// SignIn=3 makes SupportDeviceList 4, KTDownload 5 and KTMyDownload 6. Coupon through
    /// ProductRenewal run from 10000 to 10004. StoreVideoAlramMessageBox resets the count to 13, so
    /// QuavilorMobileNotice is 14. UnlimitedPackageTreminatedNotice and ContinuousAgreement go on
    /// from 10005. New members must not reuse a value.
    /// </summary>
    public enum KTPopupTypes
    {
        SignIn = 3,
        SupportDeviceList,
        KTDownload,
        KTMyDownload,
        PaymentWebBrowser = 9,
        Coupon = 10000,
        MyCoupon,
        SeasonAgreement,
        PackagePaymentResult,
        ProductRenewal,

         StoreVideoAlramMessageBox = 13,
         QuavilorMobileNotice,
         UnlimitedPackageTreminatedNotice = 10005,
         ContinuousAgreement
    }

    public enum KTPopupOptionTypes
    {
        Normal_Song,
        Normal_Album,
        Normal_MusicVideo,
        Savebox_Period,
        Savebox_NonDrm,
        Savebox_DrmPermanent,
        Savebox_MultiMedia
    }

    /// <summary>
    /// The values are explicit, so listing 26 before 25 changes nothing.
    /// </summary>
    public enum MusicStoreViewExTypes
    {
        KTMyDownloadView = 26,
        KTMyAccountView = 25,
        KTSubView = 15000
    }

    //세이브박스 이용권
    public enum SaveboxType
    {
        Period,
        NonDrm,
        DrmPermanent,
        MultiMedia
    }

    //이용권 선택
    public enum EChoicedPermanent
    {
        /// <summary>
        /// Starting at 1 leaves 0, the default, without a name.
        /// </summary>
        PERMANENT_DRM_CHOICED = 1,
        PERMANENT_NONDRM_CHOICED = 2
    }
}
