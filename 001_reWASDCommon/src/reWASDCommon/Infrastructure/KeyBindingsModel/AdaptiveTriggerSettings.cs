using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;

namespace reWASDCommon.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// The adaptive trigger effect of one DualSense trigger in one layer: the effect mode and its
    /// parameters, and the preset it came from. In a shift layer the Inherited preset takes the
    /// main layer's effect and DoNotInherit switches the effect off.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AdaptiveTriggerSettings
    {
        [JsonProperty("Preset")]
        [JsonConverter(typeof(StringEnumConverter))]
        public AdaptiveTriggerPreset Preset { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("IsCustom")]
        public bool IsCustom { get; set; }

        /// <summary>
        /// The effect the controller runs; 0 is no effect.
        /// </summary>
        [JsonProperty("Mode")]
        public byte Mode { get; set; }

        [JsonProperty("StartResistance")]
        public byte StartResistance { get; set; }

        [JsonProperty("EndResistance")]
        public byte EndResistance { get; set; }

        [JsonProperty("Force")]
        public byte Force { get; set; }

        [JsonProperty("Strength")]
        public byte Strength { get; set; }

        [JsonProperty("Frequency")]
        public byte Frequency { get; set; }

        public bool IsInherited => Preset == AdaptiveTriggerPreset.Inherited;

        public bool IsDoNotInherit => Preset == AdaptiveTriggerPreset.DoNotInherit;

        public AdaptiveTriggerSettings(AdaptiveTriggerPreset preset)
        {
            Preset = preset;
        }

        /// <summary>
        /// Anything other than no preset and no effect.
        /// </summary>
        public bool AdaptiveTriggerSettingsNonDefault()
        {
            return Preset != AdaptiveTriggerPreset.None || Mode != 0 || StartResistance != 0 || EndResistance != 0 ||
                   Force != 0 || Strength != 0 || Frequency != 0;
        }

        /// <summary>
        /// Same effect: preset, mode and parameters; the name and custom flag are not compared.
        /// </summary>
        public bool EqualTo(AdaptiveTriggerSettings other)
        {
            return other != null && Preset == other.Preset && Mode == other.Mode && StartResistance == other.StartResistance &&
                   EndResistance == other.EndResistance && Force == other.Force && Strength == other.Strength &&
                   Frequency == other.Frequency;
        }
    }
}
