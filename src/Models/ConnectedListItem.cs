/*
 * Mutable record for one connected device entry: name, type and UID, internal and external ids and
 * sub-ids, memory strings, and flags for checked, external-memory choice, DRM support and enabled
 * state. Every property is a plain auto-property with no logic.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.MusicStore.CP.KTMusic.Core;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
	public class ConnectedListItem
	{
		#region Properties
		public string DeviceName { get; set; }
		public int DeviceID { get; set; }
		public int ExternalDeviceID { get; set; }
		public bool Checked { get; set; }
        public string DeviceType { get; set; }
        public string DeviceUID { get; set; }
		public int DeviceInternalSubID { get; set; }
        public int DeviceExternalSubID { get; set; }
		public string InternalMem { get; set; }
		public string ExternalMem { get; set; }
		public bool SelectExternalMem { get; set; }
		public bool IsSupportDRM { get; set; }
        public bool IsEnabled { get; set; }
		#endregion
	}
}
