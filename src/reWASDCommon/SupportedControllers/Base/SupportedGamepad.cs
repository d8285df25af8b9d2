/*
 * Base for the gamepads of this catalog: a subclass supplies its button table, which is
 * serialized as "Buttons", and every gamepad gets the Gamepad info type.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.interfaces;
using System.Collections.Generic;

namespace reWASDCommon.SupportedControllers.Base
{
    /// <summary>
    /// Gamepad whose buttons sit in a table keyed by GamepadButton.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class SupportedGamepad : SupportedControllerInfo, ISupportedGamepad
    {
        [JsonProperty(nameof(Buttons))]
        public abstract Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get; }

        /// <summary>
        /// Whether the device shows a back side; gamepads without one override this with false.
        /// </summary>
        public virtual bool IsBackVisible => true;

        public SupportedGamepad() : base(SupportedControllerType.Gamepad)
        {
        }
    }
}
