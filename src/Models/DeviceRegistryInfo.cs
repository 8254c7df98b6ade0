/*
 * Plain data holder for one device's registry values: service and device type strings, name, UID,
 * and numeric device, external device and sub ids.
 */
namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class DeviceRegistryInfo
    {        
        public string ServiceTypeValue { get; set; }
        public string DeviceTypeValue { get; set; }
        public string DeviceName { get; set; }
        public string DeviceUID { get; set; }
        public int DeviceId { get; set; }
        public int ExternalDeviceID { get; set; }
        public int DeviceSubID { get; set; }
       
    }
}
