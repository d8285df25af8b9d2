/*
 * An emulator event of type LED carrying one colour. The constructor sets the type and stores the
 * colour.
 */
using JalraLia.NET.Base.ColorStuff;
using Newtonsoft.Json;
using XBEliteWPF.Device;
using XBEliteWPF.Events.SDL;
using XBEliteWPF.Events.Settings;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Macro.Events;
using XBEliteWPF.Managers.ConfigurationManager;
using XBEliteWPF.Managers.HIDManager;
using XBEliteWPF.MapperREST.Infrastructure.Enums;
using XBEliteWPF.Models;
using XBEliteWPF.Models.Settings;
using XBEliteWPF.Services;
using XBEliteWPF.Utils.Logic;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator
{
    [JsonObject(MemberSerialization.OptOut)]
    public class LEDStateChangedEvent : EmulatorEvent
    {
        /// <summary>
        /// A public field rather than a property, yet still serialized because the class opts
        /// members out rather than in.
        /// </summary>
        public zColor Color;

        public LEDStateChangedEvent(zColor color) 
            : base(EmulatorEventType.LED)
        {
            Color = color;
        }
    }
}
