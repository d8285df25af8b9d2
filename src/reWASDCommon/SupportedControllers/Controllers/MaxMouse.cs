/*
 * Describes a mouse device whose zone and scroll buttons come from MouseStandardGamepadButtons and
 * whose keys are the five mouse keys followed by the MaxKeyboard keys.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;

namespace reWASDCommon.SupportedControllers.Controllers
{
    class MaxMouse : SupportedGamepadAndPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.MaxMouse;

        public override string Icon => "MiniGamepadMouse5btn";
        public override string IconBT => null;
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new MouseStandardGamepadButtons().Buttons;
        /// <summary>
        /// Union drops keyboard keys equal to a mouse key, and each read rebuilds both lists.
        /// </summary>
        public override List<SupportedKey> Keys => new MouseStandardKeys().Keys
                                                                    .Union(new MaxKeyboard().Keys).ToList();
    }
}
