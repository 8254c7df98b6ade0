/*
 * Enums for payment kinds, four priority categories named like KTMyDownloadParamTypes, and a
 * point-or-cash purchase input mode.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    public enum PaymentType
    {
        None,
        Unlimited,
        OwnPack,
        DRM,
        NonDRM
    };

    public enum Priority
    {
        Music,
        MusicUnlimited,
        MusicOwnpack,
        MusicVideo
    }

    public enum BuyInputMode
    {
        Point,
        Cash
    };
}
