/*
 * Implicit numbering makes Wired 0, so an unset value reads as Wired, not Unknown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConnectionType
    {
        Wired,
        Wireless,
        Virtual,
        Unknown
    }
}
