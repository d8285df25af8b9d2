/*
 * Binds the gyroscope's buttons to the analog directional-group logic. The four tilt directions
 * feed the base class's remap, invert, unmap and virtual-mapping checks, and the low, medium and
 * high zone buttons, each with four directions, are passed to the analog base. IsTiltMode is saved
 * with the config and selects which default zone thresholds the group reports. The virtual-mapping
 * checks look bindings up through FindBinding, which creates none, so asking never adds empty
 * bindings to the layer, and a group with no host layer answers false.
 */
using System.Linq;
using BelsaZo;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// The gyroscope: turning the controller (gyro mode) or holding it tilted (tilt mode, with
    /// lean left and right) acts as four directions with zones.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GyroTiltDirectionalGroup : BaseDirectionalAnalogGroup
    {
        /// <summary>
        /// Runs after the base constructor, so the group starts with these gyro smoothing and scale
        /// values.
        /// </summary>
        public GyroTiltDirectionalGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
            MouseSmoothing = Constants.GyroVirtualMouseSmoothing;
            ScaleFactorX = Constants.GyroStickScaleFactor;
            ScaleFactorY = Constants.GyroStickScaleFactor;
        }

        /// <summary>
        /// Tilt mode reads the controller's angle, gyro mode its rotation speed; the default
        /// zones differ between the two.
        /// </summary>
        [JsonProperty("IsTiltMode")]
        public bool IsTiltMode { get; set; }

        /// <summary>
        /// Both modes use the same direction buttons; only the default zone thresholds change with
        /// IsTiltMode.
        /// </summary>
        public override GamepadButton LeftDirection => GamepadButton.BTN_GYRO_TILT_LEFT;
        public override GamepadButton UpDirection => GamepadButton.BTN_GYRO_TILT_UP;
        public override GamepadButton RightDirection => GamepadButton.BTN_GYRO_TILT_RIGHT;
        public override GamepadButton DownDirection => GamepadButton.BTN_GYRO_TILT_DOWN;
        /// <summary>
        /// Whole-zone buttons come first and per-direction zone buttons follow. The lean buttons
        /// are not among the four directions, so Unmap and the invert checks leave them alone.
        /// </summary>
        public override GamepadButton LowZone => GamepadButton.BTN_GYRO_TILT_LOW;
        public override GamepadButton MedZone => GamepadButton.BTN_GYRO_TILT_MED;
        public override GamepadButton HighZone => GamepadButton.BTN_GYRO_TILT_HIGH;
        public override GamepadButton LowZoneUp => GamepadButton.BTN_GYRO_TILT_LOW_UP;
        public override GamepadButton LowZoneDown => GamepadButton.BTN_GYRO_TILT_LOW_DOWN;
        public override GamepadButton LowZoneLeft => GamepadButton.BTN_GYRO_TILT_LOW_LEFT;
        public override GamepadButton LowZoneRight => GamepadButton.BTN_GYRO_TILT_LOW_RIGHT;
        public override GamepadButton MedZoneUp => GamepadButton.BTN_GYRO_TILT_MED_UP;
        public override GamepadButton MedZoneDown => GamepadButton.BTN_GYRO_TILT_MED_DOWN;
        public override GamepadButton MedZoneLeft => GamepadButton.BTN_GYRO_TILT_MED_LEFT;
        public override GamepadButton MedZoneRight => GamepadButton.BTN_GYRO_TILT_MED_RIGHT;
        public override GamepadButton HighZoneUp => GamepadButton.BTN_GYRO_TILT_HIGH_UP;
        public override GamepadButton HighZoneDown => GamepadButton.BTN_GYRO_TILT_HIGH_DOWN;
        public override GamepadButton HighZoneLeft => GamepadButton.BTN_GYRO_TILT_HIGH_LEFT;
        public override GamepadButton HighZoneRight => GamepadButton.BTN_GYRO_TILT_HIGH_RIGHT;

        /// <summary>
        /// Each default is read anew on every call, so toggling IsTiltMode changes all six defaults
        /// at once. X and Y have their own constants, so the two axes can default to different
        /// thresholds.
        /// </summary>
        public override ushort DefaultXLow => IsTiltMode ? Constants.TiltLowZone : Constants.GyroLowZone;
        public override ushort DefaultYLow => IsTiltMode ? Constants.TiltLowZoneY : Constants.GyroLowZoneY;
        public override ushort DefaultXMed => IsTiltMode ? Constants.TiltMedZone : Constants.GyroMedZone;
        public override ushort DefaultYMed => IsTiltMode ? Constants.TiltMedZoneY : Constants.GyroMedZoneY;
        public override ushort DefaultXHigh => IsTiltMode ? Constants.TiltHighZone : Constants.GyroHighZone;
        public override ushort DefaultYHigh => IsTiltMode ? Constants.TiltHighZoneY : Constants.GyroHighZoneY;

        /// <summary>
        /// Fills the deflection with the gyro curve defaults instead of the stick or trackpad ones.
        /// </summary>
        protected override void SetDefaultCurve(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflection)
        {
            XBUtils.SetGyroCurveDeflectionDefault(ref deflection);
        }

        /// <summary>
        /// True when any of the three whole-zone buttons has a virtual mapping on any activator. A
        /// zone without a binding in the layer counts as unmapped.
        /// </summary>
        public bool IsAnyZoneVirtualMappingPresent => new[] { LowZone, MedZone, HighZone }.Any(IsDirectionVirtualMappingPresent);

        /// <summary>
        /// Runs the same check over the twelve per-direction zone buttons. One mapped direction in
        /// any zone is enough to return true.
        /// </summary>
        public bool IsAnyZoneDirectionalVirtualMappingPresent => new[]
        {
            LowZoneUp, LowZoneDown, LowZoneLeft, LowZoneRight,
            MedZoneUp, MedZoneDown, MedZoneLeft, MedZoneRight,
            HighZoneUp, HighZoneDown, HighZoneLeft, HighZoneRight
        }.Any(IsDirectionVirtualMappingPresent);

        /// <summary>
        /// A lean (tilt-mode roll) or one of its zones has a virtual mapping.
        /// </summary>
        public bool IsLeanDirectionVirtualMappingPresent => new[]
        {
            GamepadButton.BTN_GYRO_TILT_LEAN_LEFT, GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT,
            GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT, GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT,
            GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT, GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT,
            GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_LEFT, GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_RIGHT
        }.Any(IsDirectionVirtualMappingPresent);
    }
}
