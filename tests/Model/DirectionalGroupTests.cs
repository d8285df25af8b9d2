/*
 * Stick and gyro directional groups belong to a MainXBBindingCollection, and their changes are
 * read back through the layer. Inverting or unmapping a stick is stored as remaps of the layer's
 * direction bindings, which the layer's inverted flags then report. The zone and curve settings
 * start at defaults. Whether a curve may be used depends on the controller type, the
 * advanced-mapping flag passed in, and whether the curve still equals a preset.
 */
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;
using Xunit;

namespace Tests.Model
{
    public class DirectionalGroupTests
    {
        [Fact]
        public void StickDirectionsRemappedInTheLayerShowAsInvertedOrUnmapped()
        {
            var layer = new MainXBBindingCollection();
            // The group works on the layer's own direction bindings, so its changes show in the
            // layer's flags and indexer.
            var stick = layer.LeftStickDirectionalGroup;
            Assert.False(layer.IsLeftStickXInverted);
            Assert.True(stick.IsStickDirectionDefaultHwRemap(Stick.Left));

            // Only X is inverted: the left direction binding is remapped to the right one, and Y
            // is untouched.
            stick.InvertStickX(false, true);

            Assert.True(layer.IsLeftStickXInverted);
            Assert.False(layer.IsLeftStickYInverted);
            Assert.Equal(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, layer[GamepadButton.BTN_LEFT_THUMBSTICK_LEFT].RemapedTo.Button);
            Assert.False(stick.IsStickDirectionDefaultHwRemap(Stick.Left));
            Assert.True(stick.IsHardwareChangesPresent);
            Assert.False(stick.IsUnmapped);

            // Unmapping replaces the inversion and affects only the left stick group.
            stick.Unmap();

            Assert.True(stick.IsUnmapped);
            Assert.False(layer.IsLeftStickXInverted);
            Assert.False(layer.RightStickDirectionalGroup.IsUnmapped);
        }

        [Fact]
        public void AGroupStartsAtItsDefaultsAndItsCurveIsAllowedByControllerAndFeature()
        {
            var layer = new MainXBBindingCollection();
            var stick = layer.RightStickDirectionalGroup;
            Assert.False(stick.IsZoneChangesPresent());
            Assert.True(stick.IsSensitivityDefault());
            Assert.True(stick.IsSensitivityAllowedForController(ControllerType.Xbox360, false));
            // The gyro starts at its own default curve.
            Assert.True(layer.GyroTiltDirectionalGroup.IsSensitivityDefault());

            // Setting XMed to 100 is enough for the group to report a zone change.
            stick.XMed = 100;
            Assert.True(stick.IsZoneChangesPresent());

            // A preset curve may go to controllers mapped in hardware without the advanced
            // mapping feature, such as Steam, but not to an Xbox 360 pad.
            var delay = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            XBUtils.SetStickCurveDeflectionDefault(ref delay);
            // For both axes, points 0 and 1 are set to the first delay point and points 2 and 3 to
            // the second, with the rest of the curve left at its defaults.
            foreach (var points in new[] { delay.HorizontalPoint, delay.VerticalPoint })
            {
                points[0] = points[1] = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = Constants.StickDeflectionDelayPoint1TravelDistance, NewValue = Constants.StickDeflectionDelayPoint1NewValue };
                points[2] = points[3] = new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { TravelDistance = Constants.StickDeflectionDelayPoint2TravelDistance, NewValue = Constants.StickDeflectionDelayPoint2NewValue };
            }
            stick.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(delay);
            Assert.False(stick.IsSensitivityDefault());
            Assert.True(stick.IsSensitivityAllowedForController(ControllerType.Steam, false));
            Assert.False(stick.IsSensitivityAllowedForController(ControllerType.Xbox360, false));
            // When the feature flag is true, the same curve is allowed on an Xbox 360 pad.
            Assert.True(stick.IsSensitivityAllowedForController(ControllerType.Xbox360, true));

            // A hand-drawn curve needs the feature on every controller.
            stick.Sensitivity.VerticalPoint[0].NewValue += 1;
            // Moving a single point by 1 means the curve no longer equals the preset, so even
            // Steam refuses it without the feature.
            Assert.False(stick.IsSensitivityAllowedForController(ControllerType.Steam, false));
        }
    }
}
