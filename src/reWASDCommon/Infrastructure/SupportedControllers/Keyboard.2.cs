/*
 * Describes the keyboard as a peripheral with a mini icon and no Bluetooth icon; its key list
 * comes from a new KeyboardStandard created on each read.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class Keyboard : SupportedPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Keyboard;

        public override string Icon => "MiniGamepadKeyboard";
        public override string IconBT => null;

        public override List<SupportedKey> Keys => new KeyboardStandard().Keys;
    }
}
