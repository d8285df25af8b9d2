/*
 * Explicit values run from 0 to 3 and are written to JSON by name; None is 0 and is the default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BatteryKind
    {
        None = 0,
        Standard = 1,
        Rechargeable = 2,
        Unknown = 3
    }
}
