/*
 * Wraps a sequence of KTMyDevice records; Devices stays null until assigned.
 */
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTMyDeviceList : IContentsStoreModel
    {
        public IEnumerable<KTMyDevice> Devices { get; set; }
    }
}
