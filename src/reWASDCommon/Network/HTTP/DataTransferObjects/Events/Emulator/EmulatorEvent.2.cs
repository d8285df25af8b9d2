/*
 * The non-abstract base of the emulator events; it holds the EmulatorEventType tag that each
 * subclass fixes in its constructor.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator
{
    [JsonObject(MemberSerialization.OptOut)]
    public class EmulatorEvent
    {
        public EmulatorEventType Type { get; set; }

        public EmulatorEvent(EmulatorEventType type)
        {
            Type = type;
        }
    }
}
