/*
 * Base for the devices of this catalog that offer both a button table and a key list, such as the
 * mouse: both are serialized, and the info type is GamepadAndPeripheral.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.interfaces;
using System.Collections.Generic;

namespace reWASDCommon.SupportedControllers.Base
{
    /// <summary>
    /// Device with gamepad-style buttons and keyboard-style keys; ControllersHelper finds its
    /// buttons through ISupportedGamepad like those of a gamepad.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class SupportedGamepadAndPeripheral : SupportedControllerInfo, ISupportedGamepad
    {
        [JsonProperty(nameof(Keys))]
        public abstract List<SupportedKey> Keys { get; }

        [JsonProperty(nameof(Buttons))]
        public abstract Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get; }

        public SupportedGamepadAndPeripheral() : base(SupportedControllerType.GamepadAndPeripheral)
        {
        }
    }
}
