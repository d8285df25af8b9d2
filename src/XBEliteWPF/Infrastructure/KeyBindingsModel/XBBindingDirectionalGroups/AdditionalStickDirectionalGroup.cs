/*
 * Maps the shared stick directional group onto the third thumbstick's button codes, so base-class
 * logic runs against that stick through these overrides. Every direction, diagonal and zone getter
 * returns a fixed enum value, and the default zone thresholds are constants.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups
{
    /// <summary>
    /// With opt-in serialization, only members marked JsonProperty are written; here that is
    /// IsNativeMode, so every mapping below comes from code, not saved data.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AdditionalStickDirectionalGroup : BaseStickDirectionalGroup
    {
        /// <summary>
        /// Hands the host collection straight to the base; this constructor sets no state of its
        /// own.
        /// </summary>
        public AdditionalStickDirectionalGroup(BaseXBBindingCollection baseHostCollection) : base(baseHostCollection)
        {
        }

        /// <summary>
        /// Saved and restored with the group; nothing in this class reads it.
        /// </summary>
        [JsonProperty]
        public bool IsNativeMode { get; set; }

        public string GroupLabel => "Additional Stick";
        public override GamepadButton LeftDirection => GamepadButton.BTN_THUMBSTICK_3_LEFT;
        public override GamepadButton UpDirection => GamepadButton.BTN_THUMBSTICK_3_UP;
        public override GamepadButton RightDirection => GamepadButton.BTN_THUMBSTICK_3_RIGHT;
        public override GamepadButton DownDirection => GamepadButton.BTN_THUMBSTICK_3_DOWN;
        public override GamepadButton UpLeft => GamepadButton.BTN_THUMBSTICK_3_UP_LEFT;
        /// <summary>
        /// These three diagonals, like GroupLabel, lack override, so code holding a
        /// BaseStickDirectionalGroup reference does not reach these values.
        /// </summary>
        public GamepadButton UpRight => GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT;
        public GamepadButton DownLeft => GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT;
        public GamepadButton DownRight => GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT;
        public override GamepadButton LowZone => GamepadButton.BTN_THUMBSTICK_3_LOW;
        public override GamepadButton MedZone => GamepadButton.BTN_THUMBSTICK_3_MED;
        public override GamepadButton HighZone => GamepadButton.BTN_THUMBSTICK_3_HIGH;
        public override GamepadButton LowZoneUp => GamepadButton.BTN_THUMBSTICK_3_LOW_UP;
        public override GamepadButton LowZoneDown => GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN;
        public override GamepadButton LowZoneLeft => GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT;
        public override GamepadButton LowZoneRight => GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT;
        public override GamepadButton MedZoneUp => GamepadButton.BTN_THUMBSTICK_3_MED_UP;
        public override GamepadButton MedZoneDown => GamepadButton.BTN_THUMBSTICK_3_MED_DOWN;
        public override GamepadButton MedZoneLeft => GamepadButton.BTN_THUMBSTICK_3_MED_LEFT;
        public override GamepadButton MedZoneRight => GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT;
        public override GamepadButton HighZoneUp => GamepadButton.BTN_THUMBSTICK_3_HIGH_UP;
        public override GamepadButton HighZoneDown => GamepadButton.BTN_THUMBSTICK_3_HIGH_DOWN;
        public override GamepadButton HighZoneLeft => GamepadButton.BTN_THUMBSTICK_3_HIGH_LEFT;
        public override GamepadButton HighZoneRight => GamepadButton.BTN_THUMBSTICK_3_HIGH_RIGHT;
        /// <summary>
        /// BTN_EMPTY means this stick has no click button to bind.
        /// </summary>
        public override GamepadButton Click => GamepadButton.BTN_EMPTY;

        /// <summary>
        /// Defaults rise in equal steps of 8306 (7849, 16155, 24461), with X and Y equal at each
        /// level.
        /// </summary>
        public override ushort DefaultXLow => 7849;

        public override ushort DefaultYLow => 7849;

        public override ushort DefaultXMed => 16155;

        public override ushort DefaultYMed => 16155;

        public override ushort DefaultXHigh => 24461;

        public override ushort DefaultYHigh => 24461;
    }
}
