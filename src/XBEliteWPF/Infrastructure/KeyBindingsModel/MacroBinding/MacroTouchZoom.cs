/*
 * A macro step for a touchpad pinch, built like the swipe step. PossibleButtons limits
 * GamepadButton to zoom in or zoom out. Clone rebuilds the step through its constructor before
 * copying GamepadIndex and the range settings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    /// <summary>
    /// A pinch on the virtual touchpad, zooming in or out as GamepadButton says; Duration is the
    /// pinch length as the config stores it.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public class MacroTouchZoom : BaseDurationMultiGamepadButtonMacro
    {
        /// <summary>
        /// The two allowed buttons, shared by every instance through PossibleButtons.
        /// </summary>
        private static readonly List<GamepadButton> ZOOM_BUTTONS = new List<GamepadButton>
        {
            GamepadButton.BTN_TOUCHPAD_ZOOM_IN,
            GamepadButton.BTN_TOUCHPAD_ZOOM_OUT
        };

        [JsonProperty("GamepadIndex")]
        public byte GamepadIndex { get; set; }

        /// <summary>
        /// Left out of JSON because the list belongs to the type.
        /// </summary>
        [JsonIgnore]
        public override List<GamepadButton> PossibleButtons => ZOOM_BUTTONS;

        public override MacroItemType MacroItemType { get { return MacroItemType.GamepadTouchZoom; } }

        public MacroTouchZoom()
        {
        }

        public MacroTouchZoom(ushort duration, GamepadButton gamepadButton) : base(duration, gamepadButton)
        {
        }

        public override BaseMacro Clone()
        {
            // Duration is cast because the constructor takes a ushort.
            return new MacroTouchZoom((ushort)Duration, GamepadButton)
            {
                GamepadIndex = GamepadIndex,
                Step = Step,
                MinDuration = MinDuration,
                MaxDuration = MaxDuration
            };
        }
    }
}
