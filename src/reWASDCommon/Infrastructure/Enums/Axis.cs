/*
 * Names the two axes, X and Y, which JSON stores by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Axis
    {
        [Description("X")] X,
        [Description("Y")] Y
    }
}
