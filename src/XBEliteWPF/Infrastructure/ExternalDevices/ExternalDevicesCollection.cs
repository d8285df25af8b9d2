/*
 * Serializable list of external adapters that raises change notifications and can find the
 * Bluetooth adapter among them.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Infrastructure.ExternalDevices
{
    [Serializable]
    public class ExternalDevicesCollection : ObservableCollection<ExternalDevice>
    {
        /// <summary>
        /// True when at least one adapter has type Bluetooth; GetBluetootDevice returns the first
        /// such adapter, or null when there is none.
        /// </summary>
        public bool IsBluetoothExist { get { return this.Any(item => item.DeviceType == ExternalDeviceType.Bluetooth); } }

        #region **constructors
        public ExternalDevicesCollection() : base() {}
        public ExternalDevicesCollection(ObservableCollection<ExternalDevice> collection) : base(collection) {} 
        #endregion

        public ExternalDevice GetBluetootDevice() 
        {
            return this.FirstOrDefault(item => item.DeviceType == ExternalDeviceType.Bluetooth);
        }
    }
}
