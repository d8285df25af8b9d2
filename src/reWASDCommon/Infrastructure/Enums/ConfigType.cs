/*
 * Tells whether a config was newly made or imported, and is stored in JSON by name.
 */
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConfigType
    {
        New,
        Import
    }
}
