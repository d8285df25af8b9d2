/*
 * Player LED mode choices with display texts, stored in JSON by member name. DeviceIsConnected is
 * 0, so it is the default value.
 */
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CustomPlayerLEDMode
    {
        [Description("Device is connected")]
        [LocalizedDescription(11964)]
        DeviceIsConnected,
        
        [Description("Remap is ON")]
        [LocalizedDescription(11971)]
        RemapIsON,
        
        [Description("Never")]
        [LocalizedDescription(11965)]
        Never
    }
}
