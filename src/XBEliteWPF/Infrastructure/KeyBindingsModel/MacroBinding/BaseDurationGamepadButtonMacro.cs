/*
 * Abstract duration macro that also carries one GamepadButton, serialized under that name beside
 * the inherited duration fields.
 */
using System;
using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public abstract class BaseDurationGamepadButtonMacro : BaseDurationMacro
    {
        [JsonProperty("GamepadButton")]
        public GamepadButton GamepadButton { get; set; }

        protected BaseDurationGamepadButtonMacro()
        {
        }

        /// <summary>
        /// Passes the timing values through to BaseDurationMacro with the same defaults, then sets
        /// the button.
        /// </summary>
        protected BaseDurationGamepadButtonMacro(uint duration, GamepadButton gamepadButton,uint step = 10, uint minDuration = 10, uint maxDuration = UInt32.MaxValue) : base(duration, step, minDuration, maxDuration)
        {
            GamepadButton = gamepadButton;
        }
    }
}
