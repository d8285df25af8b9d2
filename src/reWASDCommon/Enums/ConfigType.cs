/*
 * Stored in JSON by name; New is 0, so an unset value reads as New.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConfigType
    {
        New = 0,
        Import = 1
    }
}
