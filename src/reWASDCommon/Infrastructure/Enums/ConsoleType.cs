/*
 * Target consoles with display texts. JSON stores the member name, such as "PS4", not the text
 * "PlayStation 4".
 */
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConsoleType
    {
        /// <summary>
        /// Unknown is 0, so an unset field reads as Unknown.
        /// </summary>
        [Description("Unknown")]
        Unknown,

        [Description("PlayStation 4")]
        PS4,
        
        [Description("PlayStation 5")]
        PS5,
        
        [Description("Xbox One, X|S")]
        Xbox,
        
        [Description("Nintendo Switch")]
        NintendoSwitch
    }
}
