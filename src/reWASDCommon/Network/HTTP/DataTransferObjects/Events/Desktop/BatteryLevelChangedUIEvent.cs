/*
 * A UI-side battery report for one controller, tagged EventType.UIBatteryLevel. It holds the level
 * as its enum name plus an optional percentage, and unlike BatteryLevelChangedEvent it has no
 * charging state. GetTestInstance builds a fixed sample.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class BatteryLevelChangedUIEvent : BaseControllerEvent
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public BatteryLevel BatteryLevel;

        /// <summary>
        /// Flags whether BatteryLevelPercent carries a value; the test sample sets it to true with
        /// 99.
        /// </summary>
        public bool IsBatteryLevelPercentPresent;

        public byte BatteryLevelPercent;

        public BatteryLevelChangedUIEvent(string controllerId, string controllerDisplayName, BatteryLevel batteryLevel,
            bool isBatteryLevelPercentPresent, byte batteryLevelPercent)
            : base(controllerId, controllerDisplayName, EventType.UIBatteryLevel)
        {
            BatteryLevel = batteryLevel;
            IsBatteryLevelPercentPresent = isBatteryLevelPercentPresent;
            BatteryLevelPercent = batteryLevelPercent;
        }

        internal static BaseEvent GetTestInstance()
        {
            return new BatteryLevelChangedUIEvent("12345", "displayName", BatteryLevel.High, true, 99);
        }
    }
}
