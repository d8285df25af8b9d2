/*
 * Lists adaptive trigger presets, each with an English Description and a LocalizedDescription id,
 * and StringEnumConverter stores them in JSON by name. Values are implicit, from None = 0 up to
 * Custom = 15, so inserting a member shifts the number of every later one while the JSON names
 * stay the same.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalraLia.NET.Common.Utils.Attributes;
using System.ComponentModel;

namespace reWASDCommon.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AdaptiveTriggerPreset
    {
        [Description("None")]
        [LocalizedDescription(4403)]
        None,

        /// <summary>
        /// DoNotInherit and Inherited are separate members, and the Description text of Inherited
        /// is "Inherit", not its member name.
        /// </summary>
        [Description("Do not inherit")]
        [LocalizedDescription(11795)]
        DoNotInherit,

        [Description("Inherit")]
        [LocalizedDescription(12301)]
        Inherited,

        [Description("Full Press")]
        [LocalizedDescription(12297)]
        FullPress,

        [Description("Soft Press")]
        [LocalizedDescription(12303)]
        SoftPress,

        [Description("Medium Press")]
        [LocalizedDescription(12304)]
        MediumPress,

        [Description("Hard Press")]
        [LocalizedDescription(12305)]
        HardPress,

        [Description("Pulse")]
        [LocalizedDescription(12298)]
        Pulse,

        [Description("Choppy")]
        [LocalizedDescription(12311)]
        Choppy,

        /// <summary>
        /// The three Rigid... members read as "... Rigidity" in their descriptions, so the word
        /// order of the display text and the member name differs.
        /// </summary>
        [Description("Soft Rigidity")]
        [LocalizedDescription(12299)]
        RigidSoft,

        [Description("Medium Rigidity")]
        [LocalizedDescription(12306)]
        RigidMedium,

        [Description("Max Rigidity")]
        [LocalizedDescription(12307)]
        RigidMax,

        [Description("Half Press")]
        [LocalizedDescription(12312)]
        HalfPress,

        [Description("Rifle")]
        [LocalizedDescription(12308)]
        Rifle,

        [Description("Vibration")]
        [LocalizedDescription(12229)]
        Vibration,

        [Description("Custom")]
        [LocalizedDescription(11620)]
        Custom
    }
}
