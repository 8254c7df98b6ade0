/*
 * Three data classes for downloads, with no logic of their own. DownloadItem carries the content
 * id list, the chosen download, purchase, savebox and kind enum values, a count, a result flag and
 * where the download goes; DownloadEventInfo carries similar choices as strings;
 * DownloadSelectItems holds the device, external device and sub ids picked for a download.
 */
using System.Windows;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class DownloadItem : IContentsStoreModel
    {
        #region Baic Item Of Download
        public string ContentIDList { get; set; }
        public DownloadType DownloadType { get; set; }        
        public PurchaseType PurchaseType { get; set; }
        public SaveboxType SaveboxType { get; set; }     
        public DownloadKind DownloadKind { get; set; }     
        public int DownCount { get; set; }
        public bool Result { get; set; }
        #endregion

        #region Download Information
        public bool IsAdult { get; set; }

        public bool isDeviceDrop { get; set; }

        public int DeviceId { get; set; }

        public int albumTotalSongCount { get; set; }

        public string MyComputerDirectDragDownload { get; set; }

        public string TargetPath { get; set; }
        #endregion
    }

    /// <summary>
    /// Unlike DownloadItem, this keeps the content, location, savebox and download type choices as
    /// plain strings rather than enum values.
    /// </summary>
    public class DownloadEventInfo
    {
        public string ContentType { get; set; }
        public string DownlaodLocationType { get; set; }
        public string SaveboxType { get; set; }
        public string DownloadType { get; set; }      
        public int DeviceId { get; set; }      
        public bool isDeviceDrop { get; set; }
        public string MyComputerDirectDragDownload { get; set; }
        public string TargetPath { get; set; }
    }

    public class DownloadSelectItems
    {
        public int DeviceID { get; set; }
        public int ExternalDeviceID { get; set; }
        public int DeviceSubID { get; set; }
    }
}
