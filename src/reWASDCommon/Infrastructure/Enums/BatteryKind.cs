/*
 * Battery kinds, stored in JSON by name; None (0) and Unknown (3) are separate values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BatteryKind
    {
        None,
        Standard,
        Rechargeable,
        Unknown
    }
}
