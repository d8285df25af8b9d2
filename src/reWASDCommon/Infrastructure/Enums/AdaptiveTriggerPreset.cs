/*
 * Lists the trigger feedback presets a setting can hold. Each preset pairs an English display text
 * with a LocalizedDescription number, and JSON stores each preset by its member name.
 */
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
    /// <summary>
    /// JSON holds names such as "RigidSoft", so renaming a member breaks reading saved data, while
    /// reordering members only changes their numeric values.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AdaptiveTriggerPreset
    {
        /// <summary>
        /// None is 0, so an unset field of this type reads as None.
        /// </summary>
        [Description("None")]
        [LocalizedDescription(4403)]
        None, 
        [Description("Do not inherit")]
        [LocalizedDescription(11795)]
        DoNotInherit, 
        /// <summary>
        /// The display text is "Inherit" but the stored name is "Inherited", so display texts can't
        /// be parsed back as JSON values.
        /// </summary>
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
