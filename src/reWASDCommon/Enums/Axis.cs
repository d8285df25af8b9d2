/*
 * Two axes are serialized by name through StringEnumConverter, and each Description equals its
 * member name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace reWASDCommon.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Axis
    {
        [Description("X")]
        X,

        [Description("Y")]
        Y
    }
}
