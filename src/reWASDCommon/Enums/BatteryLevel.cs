/*
 * Critical to High rise from 0 to 3, but Unknown is 4, so numeric comparisons rank Unknown above
 * High.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BatteryLevel
    {
        Critical = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        Unknown = 4
    }
}
