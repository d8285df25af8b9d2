/*
 * A controller event tagged EventType.BatteryLevel that reports a battery change. It carries a
 * coarse BatteryLevel written as its enum name, an optional percentage with its presence flag, and
 * the charging state. The constructor only copies its arguments, and GetTestInstance builds one
 * fixed sample at 99 percent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class BatteryLevelChangedEvent : BaseControllerEvent
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public BatteryLevel BatteryLevel;

        public bool IsBatteryLevelPercentPresent;

        /// <summary>
        /// Carries no StringEnumConverter attribute of its own, unlike BatteryLevel above.
        /// </summary>
        public BatteryChargingState ChargingState;

        /// <summary>
        /// A byte, so the type allows 0 to 255; the constructor stores it unchecked, and
        /// IsBatteryLevelPercentPresent says whether a value was supplied.
        /// </summary>
        public byte BatteryLevelPercent;

        public BatteryLevelChangedEvent(string controllerID, string controllerDisplayName, BatteryLevel batteryLevel,
            bool isBatteryLevelPercentPresent, byte batteryLevelPercent, BatteryChargingState chargingState)
            : base(controllerID, controllerDisplayName, EventType.BatteryLevel)
        {
            BatteryLevel = batteryLevel;
            IsBatteryLevelPercentPresent = isBatteryLevelPercentPresent;
            BatteryLevelPercent = batteryLevelPercent;
            ChargingState = chargingState;
        }

        internal static BaseEvent GetTestInstance()
        {
            return new BatteryLevelChangedEvent("12345", "controllerName", BatteryLevel.High, true, 99, BatteryChargingState.Active);
        }
    }
}
