/*
 * Each manufacturer's Description holds an eight-digit hex color string in #AARRGGBB layout
 * instead of display text. Several values repeat: Nintendo, Wii and ThrustMaster share one, and
 * Xbox and Razer share another, so a color cannot be mapped back to a single manufacturer.
 */
using System.ComponentModel;

namespace reWASDCommon.Enums
{
    public enum ControllerManufacturer
    {
        [Description("#FF006400")]
        Xbox,

        [Description("#FF00008B")]
        Sony,

        [Description("#FF483D8B")]
        Flydigi,

        [Description("#FF8B0000")]
        Nintendo,

        [Description("#FF8B0000")]
        Wii,

        [Description("#FF4682B4")]
        Azeron,

        [Description("#FF008000")]
        Nvidia,

        [Description("#FF191970")]
        Steam,

        [Description("#FF008B8B")]
        Logitech,

        [Description("#FFB8860B")]
        PowerA,

        [Description("#FF8B0000")]
        ThrustMaster,

        [Description("#FF006400")]
        Razer,

        [Description("#FFA52A2A")]
        Ipega,

        [Description("#FF008080")]
        BitDo,

        [Description("#FFFF8C00")]
        Google,

        /// <summary>
        /// Other and Commands start with 00 where every other member starts with FF.
        /// </summary>
        [Description("#00FFFFFF")]
        Other,

        [Description("#00FFFFFF")]
        Commands
    }
}
