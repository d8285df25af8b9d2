/*
 * Binds the direction, diagonal, zone and click roles declared by BaseStickDirectionalGroup to the
 * left thumbstick's GamepadButton values, and supplies its default zone thresholds from left-stick
 * constants. Each override is an expression-bodied getter that returns a fixed value, so the class
 * holds no state of its own. Because the class is marked opt-in for Json.NET, only members with a
 * JsonProperty attribute are written, and none of the members declared here have one.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// The left thumbstick: its directions, diagonals, zones and click, and its default zone
    /// thresholds.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LeftStickDirectionalGroup : BaseStickDirectionalGroup
    {
        /// <summary>
        /// Holds no logic of its own; the host collection is only passed on to the base
        /// constructor.
        /// </summary>
        public LeftStickDirectionalGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
        }

        /// <summary>
        /// The four plain directions; RightStickDirectionalGroup maps the same roles to the
        /// RIGHT_THUMBSTICK values.
        /// </summary>
        public override GamepadButton LeftDirection => GamepadButton.BTN_LEFT_THUMBSTICK_LEFT;
        public override GamepadButton UpDirection => GamepadButton.BTN_LEFT_THUMBSTICK_UP;
        public override GamepadButton RightDirection => GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT;
        public override GamepadButton DownDirection => GamepadButton.BTN_LEFT_THUMBSTICK_DOWN;
        public override GamepadButton UpLeft => GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT;
        /// <summary>
        /// Each of the low, medium and high zones has a whole-zone member and four per-direction
        /// members, which makes twelve per-direction overrides in all.
        /// </summary>
        public override GamepadButton LowZone => GamepadButton.BTN_LEFT_THUMBSTICK_LOW;
        public override GamepadButton MedZone => GamepadButton.BTN_LEFT_THUMBSTICK_MED;
        public override GamepadButton HighZone => GamepadButton.BTN_LEFT_THUMBSTICK_HIGH;
        public override GamepadButton LowZoneUp => GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP;
        public override GamepadButton LowZoneDown => GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN;
        public override GamepadButton LowZoneLeft => GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT;
        public override GamepadButton LowZoneRight => GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT;
        public override GamepadButton MedZoneUp => GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP;
        public override GamepadButton MedZoneDown => GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN;
        public override GamepadButton MedZoneLeft => GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT;
        public override GamepadButton MedZoneRight => GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT;
        public override GamepadButton HighZoneUp => GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP;
        public override GamepadButton HighZoneDown => GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN;
        public override GamepadButton HighZoneLeft => GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT;
        public override GamepadButton HighZoneRight => GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT;
        /// <summary>
        /// The stick click is a numbered button rather than a THUMBSTICK value; the right stick
        /// uses BUTTON_10 for the same role.
        /// </summary>
        public override GamepadButton Click => GamepadButton.BUTTON_9;

        /// <summary>
        /// X and Y get separate thresholds for each zone, each read from its own constant, so
        /// changing one axis's default leaves the other unchanged.
        /// </summary>
        public override ushort DefaultXLow => Constants.LeftStickLowZone;
        public override ushort DefaultYLow => Constants.LeftStickLowZoneY;
        public override ushort DefaultXMed => Constants.LeftStickMedZone;
        public override ushort DefaultYMed => Constants.LeftStickMedZoneY;
        public override ushort DefaultXHigh => Constants.LeftStickHighZone;
        public override ushort DefaultYHigh => Constants.LeftStickHighZoneY;
    }
}
