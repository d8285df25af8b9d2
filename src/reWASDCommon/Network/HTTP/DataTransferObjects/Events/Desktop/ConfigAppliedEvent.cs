/*
 * A controller event tagged EventType.ConfigApplied that names the game, the config and the slot
 * applied to a controller; Slot serializes by its enum name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ConfigAppliedEvent : BaseControllerEvent
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public Slot Slot;
        public string GameName;
        public string ConfigName;

        public ConfigAppliedEvent(string controllerID, string controllerDisplayName, string gameName, string configName, Slot slot)
            : base(controllerID, controllerDisplayName, EventType.ConfigApplied)
        {
            Slot = slot;
            GameName = gameName;
            ConfigName = configName;
        }

        internal static BaseEvent GetTestInstance()
        {
            // The constructor takes the game name, then the config name, then the slot, which
            // differs from the field order. This sample uses placeholders and Slot.Slot1.
            return new ConfigAppliedEvent("12345", "controllerName", "gameName", "configName", Slot.Slot1);
        }
    }
}
