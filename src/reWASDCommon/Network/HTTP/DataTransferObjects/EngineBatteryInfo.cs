/*
 * Holds the battery level and charging state for a controller. Default builds a new object on each
 * access, with a full level of 100 and an unknown charging state.
 */
using Newtonsoft.Json;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class EngineBatteryInfo
    {
        public byte BatteryLevel;
        public BatteryChargingState ChargingState;

        public static EngineBatteryInfo Default => new EngineBatteryInfo()
        {
            BatteryLevel = 100, // full. 0/Min; 100/Max
            ChargingState = BatteryChargingState.Unknown
        };
    }
}
