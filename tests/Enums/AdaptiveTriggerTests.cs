using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using reWASDCommon.Utils;
using XBEliteWPF.Infrastructure.ReWASDProfileDataStructureModel;
using Xunit;

namespace Tests.Enums
{
    public class UtilsCommonTests
    {
        [Fact]
        public void MacAddressTextRoundTripsWithAnySeparator()
        {
            const ulong address = 0x001A7DDA7113;
            Assert.Equal("00:1A:7D:DA:71:13", UtilsCommon.MacAddressToString(address));
            Assert.Equal("001A7DDA7113", UtilsCommon.MacAddressToString(address, ""));
            Assert.Equal(address, UtilsCommon.MacAddressToUlong("00:1A:7D:DA:71:13"));
            Assert.Equal(address, UtilsCommon.MacAddressToUlong("001a7dda7113"));
            Assert.Equal(0ul, UtilsCommon.MacAddressToUlong("00:1A:7D"));
        }

        [Fact]
        public void ByteArraysCompareByContentAndNullOnlyEqualsNull()
        {
            Assert.True(UtilsCommon.CompareTwoByteArrays(new byte[] { 255, 0 }, new byte[] { 255, 0 }));
            Assert.False(UtilsCommon.CompareTwoByteArrays(new byte[] { 255, 0 }, new byte[] { 255 }));
            Assert.False(UtilsCommon.CompareTwoByteArrays(null, new byte[0]));
            Assert.True(UtilsCommon.CompareTwoByteArrays(null, null));
        }

        [Fact]
        public void EachTouchpadDirectionTakesItsOwnPaddle()
        {
            var paddles = new[] { GamepadButton.BTN_TRACKPAD_1_UP, GamepadButton.BTN_TRACKPAD_1_DOWN, GamepadButton.BTN_TRACKPAD_1_LEFT, GamepadButton.BTN_TRACKPAD_1_RIGHT }
                .Select(UtilsCommon.ConvertTrackPadDirectionToPaddle).ToList();
            Assert.Equal(4, paddles.Distinct().Count());
            Assert.All(paddles, p => Assert.InRange(p, GamepadButton.BTN_LEFT_UPPER_PADDLE, GamepadButton.BTN_RIGHT_LOWER_PADDLE));
            Assert.Equal(GamepadButton.BUTTON_1, UtilsCommon.ConvertTrackPadDirectionToPaddle(GamepadButton.BUTTON_1));
        }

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
            Assert.False(main.AdaptiveTriggerSettingsNonDefault());

            main.Mode = 1;
            main.Force = 200;
            var shift = new AdaptiveTriggerSettings(AdaptiveTriggerPreset.None) { Mode = 1, Force = 200, Name = "other" };
            Assert.True(main.AdaptiveTriggerSettingsNonDefault());
            Assert.True(shift.EqualTo(main));

            shift.Preset = AdaptiveTriggerPreset.Choppy;
            Assert.False(shift.EqualTo(main));
            Assert.True(new AdaptiveTriggerSettings(AdaptiveTriggerPreset.DoNotInherit).IsDoNotInherit);
        }
    }
}
