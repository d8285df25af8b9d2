/*
 * An emulator event tagged EmulatorEventType.VirtualGamepad that carries a gamepad type; because
 * the field is nullable, null can be sent and appears as JSON null.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;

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
