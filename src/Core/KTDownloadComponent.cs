/*
 * Declares content download types with fixed values 0 to 7, a three-state download status, and the
 * delegate signature for download process events carrying DownloadProcessEventArgs.
 */
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.StoreLib.Popup;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core
{
    public enum DownloadType
    {
        Music = 0,
        Video = 1,
        MusicVideo = 2,
        AudioBook = 3,
        Game = 4,
        LiveBell = 5,
        Ring = 6,
        Bell = 7
    }

    public enum DownloadStatus
    {
        DownloadInit,
        Downloading,
        DownloadCompleted
    }

    public delegate void DownloadProcessEventHandler(object sender, DownloadProcessEventArgs args);
}
