/*
 * Gamepad form of the controller description. Its constructor passes Gamepad to the base, so every
 * subclass reports InfoType Gamepad, and subclasses supply the serialized button map.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.interfaces;
using System.Collections.Generic;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class SupportedGamepad : SupportedControllerInfo, ISupportedGamepad
    {
        [JsonProperty("Buttons")]
        public abstract Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get; }

        /// <summary>
        /// Without JsonProperty, opt-in serialization leaves this out of the JSON; subclasses may
        /// override the default of true.
        /// </summary>
        public virtual bool IsBackVisible => true;

        public SupportedGamepad() : base(SupportedControllerType.Gamepad)
        {
        }
    }
}
