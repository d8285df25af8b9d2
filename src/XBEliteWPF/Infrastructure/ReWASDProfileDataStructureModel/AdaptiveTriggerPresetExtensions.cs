using JalraLia.NET.Common.Utils.ExtensionMethods;

namespace XBEliteWPF.Infrastructure.ReWASDProfileDataStructureModel
{
    /// <summary>
    /// Converts adaptive trigger presets to and from the English description that profiles store
    /// (the preset's Description attribute, for example "Do not inherit").
    /// </summary>
    public static class AdaptiveTriggerPresetExtensions
    {
        /// <summary>
        /// The Description text of the preset, or its member name when it has none.
        /// </summary>
        public static string GetDescription(AdaptiveTriggerPreset preset)
        {
            return preset.TryGetDescription();
        }

        /// <summary>
        /// The preset whose description or member name equals name; defaultPreset when none does.
        /// </summary>
        public static AdaptiveTriggerPreset GetPresetByName(AdaptiveTriggerPreset defaultPreset, string name)
        {
            foreach (var preset in System.Enum.GetValues<AdaptiveTriggerPreset>())
            {
                if (GetDescription(preset) == name || preset.ToString() == name)
                    return preset;
            }

            return defaultPreset;
        }
    }
}
