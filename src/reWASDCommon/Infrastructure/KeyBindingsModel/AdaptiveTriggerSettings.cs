using Newtonsoft.Json;
using XBEliteWPF.Infrastructure.ReWASDProfileDataStructureModel;

namespace reWASDCommon.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// The adaptive trigger effect of one DualSense trigger on one layer: the preset it came from
    /// and the effect bytes the compiler sends (Mode, then the parameters that mode reads). A new
    /// object holds only the preset and its display name, with every byte 0.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AdaptiveTriggerSettings
    {
        [JsonProperty("Preset")]
        public AdaptiveTriggerPreset Preset { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("IsCustom")]
        public bool IsCustom { get; set; }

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

        /// <summary>
        /// A shift layer with this preset drops the main layer's effect instead of taking it over.
        /// </summary>
        public bool IsDoNotInherit => Preset == AdaptiveTriggerPreset.DoNotInherit;

        /// <summary>
        /// A shift layer with this preset takes over the main layer's effect.
        /// </summary>
        public bool IsInherited => Preset == AdaptiveTriggerPreset.Inherited;

        public AdaptiveTriggerSettings(AdaptiveTriggerPreset preset)
        {
            Preset = preset;
            Name = AdaptiveTriggerPresetExtensions.GetDescription(preset);
            IsCustom = preset == AdaptiveTriggerPreset.Custom;
        }

        /// <summary>
        /// True when the settings differ from a new object with preset None: another preset or any
        /// effect byte other than 0.
        /// </summary>
        public bool AdaptiveTriggerSettingsNonDefault()
        {
            return Preset != AdaptiveTriggerPreset.None || Mode != 0 || StartResistance != 0 ||
                   EndResistance != 0 || Force != 0 || Strength != 0 || Frequency != 0;
        }

        /// <summary>
        /// True when other would compile to the same effect: the same preset and the same bytes.
        /// Name and IsCustom are only for display and are not compared.
        /// </summary>
        public bool EqualTo(AdaptiveTriggerSettings other)
        {
            return other != null && Preset == other.Preset && Mode == other.Mode &&
                   StartResistance == other.StartResistance && EndResistance == other.EndResistance &&
                   Force == other.Force && Strength == other.Strength && Frequency == other.Frequency;
        }
    }
}
