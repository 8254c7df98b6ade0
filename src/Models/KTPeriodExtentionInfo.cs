/*
 * Pairs the current KTGoods package with the extension being considered, which is either another
 * KTGoods or a PackageBase depending on which constructor built it.
 */
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.MusicStore.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTPeriodExtentionInfo : IContentsStoreModel
    {
        #region Construct
        /// <summary>
        /// Each constructor sets only one of ExtendingInfo and ExtendingPackageInfo and leaves the
        /// other null; both have private setters, so that choice is fixed after construction.
        /// </summary>
        public KTPeriodExtentionInfo(KTGoods currentPackageInfo, KTGoods extendingInfo)
        {
            CurrentPackageInfo = currentPackageInfo;
            ExtendingInfo = extendingInfo;
        }

        public KTPeriodExtentionInfo(KTGoods currentPackageInfo, PackageBase packageInfo)
        {
            CurrentPackageInfo = currentPackageInfo;
            ExtendingPackageInfo = packageInfo;
        }
        #endregion

        #region Proeprties
        public PackageBase ExtendingPackageInfo { get; private set; }
        public KTGoods ExtendingInfo { get; private set; }
        public KTGoods CurrentPackageInfo { get; set; }
        #endregion

        /// <summary>
        /// Reads ServicePeriod from both CurrentPackageInfo and ExtendingInfo, so both must be
        /// non-null; after the PackageBase constructor ExtendingInfo is null and this call throws.
        /// </summary>
        public string GetExtendedPeriod()
        {
            string now = CurrentPackageInfo.ServicePeriod;
            string ex = ExtendingInfo.ServicePeriod;
            return string.Empty;
        }
    }
}
