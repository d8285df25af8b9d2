/*
 * A macro step for a touchpad swipe. GamepadButton picks one of eight swipes: one or two fingers,
 * in four directions. PossibleButtons hands the base class that fixed list, while GamepadIndex
 * travels with the step into JSON and into clones.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    /// <summary>
    /// A one- or two-finger swipe on the virtual touchpad. GamepadButton names the swipe and
    /// Duration is the swipe length as the config stores it.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public class MacroTouchSwipe : BaseDurationMultiGamepadButtonMacro
    {
        /// <summary>
        /// A single static list: every instance returns this same object from PossibleButtons, so
        /// changing it would change it for all swipes.
        /// </summary>
        private static readonly List<GamepadButton> SWIPE_BUTTONS = new List<GamepadButton>
        {
            GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,
            GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN,
            GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT,
            GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,
            GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,
            GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,
            GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,
            GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT
        };

        [JsonProperty("GamepadIndex")]
        public byte GamepadIndex { get; set; }

        /// <summary>
        /// Kept out of JSON because the list comes from the type, not from the saved step.
        /// </summary>
        [JsonIgnore]
        public override List<GamepadButton> PossibleButtons => SWIPE_BUTTONS;

        public override MacroItemType MacroItemType { get { return MacroItemType.GamepadTouchSwipe; } }

        public MacroTouchSwipe()
        {
        }

        public MacroTouchSwipe(ushort duration, GamepadButton gamepadButton) : base(duration, gamepadButton)
        {
        }

        public override BaseMacro Clone()
        {
            // The constructor takes a ushort duration, hence the cast. GamepadIndex and the range
            // settings are copied after construction.
            return new MacroTouchSwipe((ushort)Duration, GamepadButton)
            {
                GamepadIndex = GamepadIndex,
                Step = Step,
                MinDuration = MinDuration,
                MaxDuration = MaxDuration
            };
        }
    }
}
