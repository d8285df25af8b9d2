/*
 * Describes the mouse as a supported device: it reports the Mouse controller type, an icon name, a
 * null IconBT, and button and key tables taken from the mouse standard sets.
 */
using System.Collections.Generic;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    internal class Mouse : SupportedGamepadAndPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Mouse;

        public override string Icon => "MiniGamepadMouse5btn";

        public override string IconBT => null;

        /// <summary>
        /// Each read builds a new MouseStandardGamepadButtons object and returns its Buttons; Keys
        /// below works the same way.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new MouseStandardGamepadButtons().Buttons;

        public override List<SupportedKey> Keys => new MouseStandardKeys().Keys;
    }
}
