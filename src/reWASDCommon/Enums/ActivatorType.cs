/*
 * StringEnumConverter writes these six members to JSON as names; numbering is implicit, so Single
 * is 0 and is the default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;

namespace reWASDCommon.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ActivatorType
    {
        Single,
        Long,
        Double,
        Triple,
        Start,
        Release,
    }
}
