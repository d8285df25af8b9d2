/*
 * Describes a mouse as both gamepad and peripheral. Its buttons come from the standard mouse
 * gamepad-button group, and its keys are the standard mouse keys followed by the full MaxKeyboard
 * key list.
 */
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Controllers
{
    internal class MaxMouse : SupportedGamepadAndPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.MaxMouse;
        public override string Icon => "MiniGamepadMouse5btn";
        public override string IconBT => null;
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // Each read constructs a new group and returns the map that instance exposes.
                return new MouseStandardGamepadButtons().Buttons;
            }
        }

        public override List<SupportedKey> Keys
        {
            get
            {
                // Mouse keys come first, then Union appends MaxKeyboard keys not already equal to
                // one seen, so a key shared by both lists appears once, in its mouse position.
                var keys = new MouseStandardKeys().Keys
                .Union(new MaxKeyboard().Keys);
                return keys.ToList();
            }
        }
    }
}
