/*
 * An emulator event of type VirtualGamepad carrying a nullable gamepad type. Json.NET writes a
 * null value as JSON null by default.
 */
using Newtonsoft.Json;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Extensions;
using XBEliteWPF.Services;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator
{
    [JsonObject(MemberSerialization.OptOut)]
    public class VirtualGamepadChangedEvent : EmulatorEvent
    {
        public VirtualGamepadType? VirtualGamepadType;

        public VirtualGamepadChangedEvent(VirtualGamepadType? virtualGamepadType)
            : base(EmulatorEventType.VirtualGamepad)
        {
            VirtualGamepadType = virtualGamepadType;
        }
    }
}
