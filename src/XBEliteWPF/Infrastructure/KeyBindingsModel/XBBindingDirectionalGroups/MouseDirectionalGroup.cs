/*
 * Treats mouse movement as a directional analog group: the four directions and the low, medium and
 * high zones, each as a whole zone and per direction, map to BTN_MOUSE values, and the default
 * zone thresholds come from mouse constants. Unlike the stick groups, it derives from
 * BaseDirectionalAnalogGroup and overrides no diagonal or click member. The constructor is the
 * only place that writes state; it sets spring mode and both scale factors. Json.NET writes only
 * members marked for it, and none of the members declared here are marked.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// Mouse movement seen as a stick: moving the mouse acts as four directions with zones. In
    /// spring mode the output returns to the centre after ReturnTime when the mouse stops.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MouseDirectionalGroup : BaseDirectionalAnalogGroup
    {
        /// <summary>
        /// The base constructor runs first, so the assignments below replace whatever values it
        /// set.
        /// </summary>
        public MouseDirectionalGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
            SpringMode = Constants.MouseStickDefaultSpringMode;
            // Both axes take the same scale factor, so by default horizontal and vertical mouse
            // motion are scaled alike.
            ScaleFactorX = Constants.MouseStickScaleFactor;
            ScaleFactorY = Constants.MouseStickScaleFactor;
        }

        public override GamepadButton LeftDirection => GamepadButton.BTN_MOUSE_LEFT;
        public override GamepadButton UpDirection => GamepadButton.BTN_MOUSE_UP;
        public override GamepadButton RightDirection => GamepadButton.BTN_MOUSE_RIGHT;
        public override GamepadButton DownDirection => GamepadButton.BTN_MOUSE_DOWN;
        /// <summary>
        /// Whole-zone roles; the per-direction zone members that follow pair each zone with one of
        /// the four directions.
        /// </summary>
        public override GamepadButton LowZone => GamepadButton.BTN_MOUSE_LOW;
        public override GamepadButton MedZone => GamepadButton.BTN_MOUSE_MED;
        public override GamepadButton HighZone => GamepadButton.BTN_MOUSE_HIGH;
        public override GamepadButton LowZoneUp => GamepadButton.BTN_MOUSE_LOW_UP;
        public override GamepadButton LowZoneDown => GamepadButton.BTN_MOUSE_LOW_DOWN;
        public override GamepadButton LowZoneLeft => GamepadButton.BTN_MOUSE_LOW_LEFT;
        public override GamepadButton LowZoneRight => GamepadButton.BTN_MOUSE_LOW_RIGHT;
        public override GamepadButton MedZoneUp => GamepadButton.BTN_MOUSE_MED_UP;
        public override GamepadButton MedZoneDown => GamepadButton.BTN_MOUSE_MED_DOWN;
        public override GamepadButton MedZoneLeft => GamepadButton.BTN_MOUSE_MED_LEFT;
        public override GamepadButton MedZoneRight => GamepadButton.BTN_MOUSE_MED_RIGHT;
        public override GamepadButton HighZoneUp => GamepadButton.BTN_MOUSE_HIGH_UP;
        public override GamepadButton HighZoneDown => GamepadButton.BTN_MOUSE_HIGH_DOWN;
        public override GamepadButton HighZoneLeft => GamepadButton.BTN_MOUSE_HIGH_LEFT;
        public override GamepadButton HighZoneRight => GamepadButton.BTN_MOUSE_HIGH_RIGHT;

        /// <summary>
        /// Each zone has separate X and Y defaults read from separate mouse constants.
        /// </summary>
        public override ushort DefaultXLow => Constants.MouseLowZone;
        public override ushort DefaultYLow => Constants.MouseLowZoneY;
        public override ushort DefaultXMed => Constants.MouseMedZone;
        public override ushort DefaultYMed => Constants.MouseMedZoneY;
        public override ushort DefaultXHigh => Constants.MouseHighZone;
        public override ushort DefaultYHigh => Constants.MouseHighZoneY;
    }
}
