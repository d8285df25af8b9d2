/*
 * An emulator event tagged EmulatorEventType.LED that carries one color value, imported under the
 * zColor alias and set by the constructor.
 */
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator
{
    [JsonObject(MemberSerialization.OptOut)]
    public class LEDStateChangedEvent : EmulatorEvent
    {
        public zColor Color;
        public LEDStateChangedEvent(zColor color) 
            : base(EmulatorEventType.LED)
        {
            Color = color;
        }
    }
}
