/*
 * Description for devices that expose both keys and gamepad buttons. It implements both the
 * gamepad and peripheral interfaces and fixes InfoType to GamepadAndPeripheral, so serialized
 * output carries Keys and Buttons alongside the base members.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.interfaces;
using System.Collections.Generic;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class SupportedGamepadAndPeripheral : SupportedControllerInfo, ISupportedGamepad, ISupportedPeripheral
    {
        [JsonProperty("Keys")]
        public abstract List<SupportedKey> Keys { get; }
        [JsonProperty("Buttons")]
        public abstract Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get; }

        public SupportedGamepadAndPeripheral() : base(SupportedControllerType.GamepadAndPeripheral)
        {
        }
    }
}
