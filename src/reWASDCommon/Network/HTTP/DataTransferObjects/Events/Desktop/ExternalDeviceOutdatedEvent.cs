/*
 * A desktop event carrying an outdated external device. It implements IBaseEvent directly instead
 * of using the system or emulator bases.
 */
using Newtonsoft.Json;
using reWASDProtocol.Events;
using System;
using XBEliteWPF.Infrastructure.ExternalDevices;
using XBEliteWPF.Services;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ExternalDeviceOutdatedEvent : IBaseEvent
    {
        /// <summary>
        /// Expression-bodied with no setter, so Type is always ExternalDeviceOutdated. It is still
        /// serialized, but JSON input cannot change it.
        /// </summary>
        public EventType Type => EventType.ExternalDeviceOutdated;

        public ExternalDevice ExternalDevice { get; set; }

        public ExternalDeviceOutdatedEvent(ExternalDevice externalDevice)
        {
            ExternalDevice = externalDevice;
        }
    }
}
