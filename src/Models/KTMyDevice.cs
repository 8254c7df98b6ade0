/*
 * One registered device record: number, sequence, service code, type, model name, serial number
 * and registration date, every field a string with no logic.
 */
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTMyDevice : IContentsStoreModel
    {
        public string DeviceNo { get; set; }
        public string DeviceSeq { get; set; }
        public string ServiceCode { get; set; }
        public string DeviceType { get; set; }
        public string DeviceModelName { get; set; }
        public string SerialNo { get; set; }
        public string RegistDate { get; set; }
    }
}
