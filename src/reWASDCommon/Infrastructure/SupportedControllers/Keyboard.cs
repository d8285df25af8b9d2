/*
 * Describes the standard keyboard as a SupportedPeripheral: it supplies a controller type, a
 * numeric service type, an icon name with no Bluetooth icon, and a key list taken from the
 * KeyboardStandard group.
 */
using System.Collections.Generic;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    class Keyboard : SupportedPeripheral
    {
        //Standard Keyboard
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.Keyboard;
        public override uint ServiceControllerType => 0x80000000;

        public override string Icon => "MiniGamepadKeyboard";
        public override string IconBT => null;

        /// <summary>
        /// A new KeyboardStandard, and so a new list, is created on every read.
        /// </summary>
        public override List<SupportedKey> Keys => new reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups.KeyboardStandard().Keys;

   }
}
