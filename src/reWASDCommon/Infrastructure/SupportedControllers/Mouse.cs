/*
 * Describes the standard mouse, which derives from SupportedGamepadAndPeripheral and so supplies
 * both a button table and a key list, each built from its own group in Groups. It also gives a
 * controller type, a service type and an icon.
 */
using System.Collections.Generic;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;


namespace reWASDCommon.Infrastructure.SupportedControllers
{
    class Mouse : SupportedGamepadAndPeripheral
    {
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.MouseStandard;
        public override uint ServiceControllerType => 0x80000001;

        public override string Icon => "MiniGamepadMouse5btn";
        public override string IconBT => null;

        /// <summary>
        /// Both Buttons and Keys create a new group object on every read.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Groups.MouseStandardGamepadButtons().Buttons;
        public override List<SupportedKey> Keys => new Groups.MouseStandardKeys().Keys;
    }
}
