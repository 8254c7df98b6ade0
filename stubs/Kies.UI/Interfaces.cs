// Stand-in for the host program, which is not available here: the host's interfaces to devices,
// DRM, media types, the main window and the log (Kies.Interface.*), as far as the plug-in calls
// them. Devices and DRM licensing are the host's and the hardware's; the stand-in host has no
// device connected unless a caller hands one in.
using System;
using System.Collections.Generic;

namespace Kies.Interface.Util
{
    /// <summary>
    /// The host's log.
    /// </summary>
    public static class KiesLogger
    {
        /// <summary>
        /// Writes one line to the log (the console here).
        /// </summary>
        public static void Log(string message)
        {
            Console.WriteLine("[Log] " + message);
        }
    }
}

namespace Kies.Interface.MainUI
{
    /// <summary>
    /// The task a download reports its progress to in the host's task list.
    /// </summary>
    public interface ITaskProvider
    {
    }

    /// <summary>
    /// The host's folder-choice dialog.
    /// </summary>
    public interface IOpenFolderDialog
    {
        void Init(bool showNewFolderButton, string selectedPath);

        bool ShowDialog();

        string SelectedPath { get; }
    }
}

namespace Kies.Interface.Multimedia
{
    /// <summary>
    /// Media kinds the host's file-format manager tells apart. The category sits in the high bits
    /// (CategoryFlagMask); each format value carries its category.
    /// </summary>
    [Flags]
    public enum EMediaType
    {
        UnknownType = 0,
        CategoryNormalContents = 0x1000,
        CategoryDRMContents = 0x2000,
        CategoryFlagMask = 0xF000,
        DcfType = CategoryNormalContents | 0x01,
        VIDEO = CategoryNormalContents | 0x10,
        EXT_MM_VIDEO = CategoryNormalContents | 0x20,
        HumaxDRMType = CategoryDRMContents | 0x01
    }
}

namespace Kies.Interface.Multimedia.DRM
{
    /// <summary>
    /// The host's DRM licence issuer.
    /// </summary>
    public interface IDRMManager : IDisposable
    {
        bool IssueLicense(string userId, string userNo, string filePath, ref string url, ref int error, bool isPermanent, bool isUnregisteredDevice);
    }
}

namespace Kies.Interface.Device
{
    using Kies.Interface.Multimedia;

    public enum VolumeInfo
    {
        Internal,
        External
    }

    public enum DeviceType
    {
        NORMAL,
        PC,
        MP3,
        PHONE,
        CAMERA
    }

    public enum ConnectionMode
    {
        MTP,
        MSC,
        ADB
    }

    public enum DeviceOperation
    {
        CP,
        DEVEFFECT_NETSYNC
    }

    public enum DeviceServiceEnum
    {
        KIES,
        KT_MUSIC
    }

    public enum eContentsProfile
    {
        Video_size_H = 196636,
        Video_size_W = 196637
    }

    public enum CallStatus
    {
        Success,
        FileIOError,
        InterruptedByDeviceRemove
    }

    [Flags]
    public enum TransferDeviceASyncFlag
    {
        None = 0,
        ContinueToRetryWhenQuotaOver = 1,
        CheckFileInfo = 2,
        CreateMetaDataWhenAddFile = 4
    }

    /// <summary>
    /// Raised by the device centre when a device comes or goes.
    /// </summary>
    public delegate void DeviceEventHandler(IDeviceHelper deviceHelper);

    /// <summary>
    /// Called back for each file a transfer handles; returning true goes on.
    /// </summary>
    public delegate bool ExecCallback(CallbackInfo info);

    /// <summary>
    /// What a transfer callback reports.
    /// </summary>
    public class CallbackInfo
    {
        public CallStatus Status { get; set; }
    }

    /// <summary>
    /// The files to send to one connection of a device.
    /// </summary>
    public class TransferDeviceASyncParam
    {
        public TransferDeviceASyncParam(IDeviceConnectionInfo connection, string[] filePaths, ExecCallback callback)
        {
            Connection = connection;
            FilePaths = filePaths;
            Callback = callback;
        }

        public IDeviceConnectionInfo Connection { get; private set; }

        public string[] FilePaths { get; private set; }

        public ExecCallback Callback { get; private set; }
    }

    /// <summary>
    /// The host's list of connected devices.
    /// </summary>
    public interface IDeviceCenter
    {
        event DeviceEventHandler OnDeviceConnected;

        event DeviceEventHandler OnDeviceDisconnected;

        IEnumerable<IDeviceInfo> GetConnectedDeviceList();

        IEnumerable<IDeviceInfo> GetDeviceListForKTStore(bool includeFirmwareOnly);

        IDeviceHelper GetDeviceHelper(IDeviceInfo device);
    }

    /// <summary>
    /// Works on one connected device.
    /// </summary>
    public interface IDeviceHelper
    {
        bool CheckSupportApp(DeviceServiceEnum service);

        bool IsDriveReady(IDeviceConnectionInfo connection);

        void TransferToDevice(TransferDeviceASyncParam param, TransferDeviceASyncFlag flag);
    }

    /// <summary>
    /// A connected device.
    /// </summary>
    public interface IDeviceInfo
    {
        string UID { get; }

        string ModelName { get; }

        DeviceType Type { get; }

        string Operator { get; }

        string Platform { get; }

        bool IsFirmwareOnly { get; }

        bool IsSupportNetsync { get; }

        IEnumerable<IDeviceConnectionInfo> DeviceConnectionList { get; }

        IDevFileSystemInfo DevFileSystemInfo { get; }

        bool CheckWorking(DeviceOperation operation);

        IDeviceProfile GetDeviceProfile(string profileName);
    }

    /// <summary>
    /// One storage (internal or external memory) of a device.
    /// </summary>
    public interface IDeviceConnectionInfo
    {
        int DeviceConnectionID { get; }

        VolumeInfo VolumeInfo { get; }

        ConnectionMode ConnectionMode { get; }

        bool CanBeBrowsed { get; }

        IDeviceInfo Parent { get; }
    }

    /// <summary>
    /// The folders a device keeps.
    /// </summary>
    public interface IDevFileSystemInfo
    {
        bool IsExitDefaultFolder(EMediaType mediaType, IDeviceInfo device);
    }

    /// <summary>
    /// A device's profile values.
    /// </summary>
    public interface IDeviceProfile
    {
        string ConvProfilePath(int profileId);

        string GetPropertyValue(string path);
    }
}
