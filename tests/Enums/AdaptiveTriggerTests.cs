/*
 * Checks adaptive trigger presets and settings. Presets map to and from their stored description
 * text, and an unknown name gives None. Settings compare by their effect, not by their name.
 */
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.ReWASDProfileDataStructureModel;
using Xunit;

namespace Tests.Enums
{
    public class AdaptiveTriggerTests
    {
        [Fact]
        public void AdaptiveTriggerPresetsAreFoundByTheirStoredDescription()
        {
            Assert.Equal("Do not inherit", AdaptiveTriggerPresetExtensions.GetDescription(AdaptiveTriggerPreset.DoNotInherit));
            Assert.Equal(AdaptiveTriggerPreset.RigidSoft, AdaptiveTriggerPresetExtensions.GetPresetByName(AdaptiveTriggerPreset.None, "Soft Rigidity"));
            Assert.Equal(AdaptiveTriggerPreset.None, AdaptiveTriggerPresetExtensions.GetPresetByName(AdaptiveTriggerPreset.None, "unknown"));
        }

        [Fact]
        public void AdaptiveTriggerSettingsCompareByEffectNotByName()
        {
            var main = new AdaptiveTriggerSettings(AdaptiveTriggerPreset.None);
            // A new settings object with preset None is not yet marked non-default.
            Assert.False(main.AdaptiveTriggerSettingsNonDefault());

            main.Mode = 1;
            main.Force = 200;
            // Same mode and force as main but a different Name; EqualTo below still reports them
            // equal.
            var shift = new AdaptiveTriggerSettings(AdaptiveTriggerPreset.None) { Mode = 1, Force = 200, Name = "other" };
            Assert.True(main.AdaptiveTriggerSettingsNonDefault());
            Assert.True(shift.EqualTo(main));

            // Changing only the preset makes the two settings unequal, so the preset takes part in
            // the comparison.
            shift.Preset = AdaptiveTriggerPreset.Choppy;
            Assert.False(shift.EqualTo(main));
            // Building settings with the DoNotInherit preset sets IsDoNotInherit.
            Assert.True(new AdaptiveTriggerSettings(AdaptiveTriggerPreset.DoNotInherit).IsDoNotInherit);
        }
    }
}
