/*
 * Maps each controller maker, plus Other and Commands, to a hash-prefixed string of eight hex
 * digits held in its Description.
 */
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
    /// <summary>
    /// Values run from 0 in declaration order, so inserting a maker shifts the value of every maker
    /// after it.
    /// </summary>
    public enum ControllerManufacturer
    {
        /// <summary>
        /// Xbox, Razer and GameSir share this string, so reading the text back can't pick out a
        /// single maker.
        /// </summary>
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
        [Description("#FF006400")]
        GameSir,
        [Description("#FF006464")]
        Xim,
        [Description("#FF800000")]
        Engine,
        [Description("#00FFFFFF")]
        Other,
        [Description("#00FFFFFF")]
        Commands,
    }
}
