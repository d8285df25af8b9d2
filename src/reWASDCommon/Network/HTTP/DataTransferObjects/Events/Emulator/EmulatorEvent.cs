/*
 * Base for emulator events. Unlike SystemEvent it is not abstract, so a bare instance with any
 * EmulatorEventType can be created.
 */
using System;
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator
{
    [JsonObject(MemberSerialization.OptOut)]
    public class EmulatorEvent
    {
        public EmulatorEventType Type { get; set; }

        public EmulatorEvent(EmulatorEventType type)
        {
            this.Type = type;
        }
    }
}
