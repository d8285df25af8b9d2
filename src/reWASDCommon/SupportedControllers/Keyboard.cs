/*
 * Describes the keyboard as a peripheral whose key list comes from the standard keyboard group.
 */
using reWASDCommon.Enums;
using System.Collections.Generic;

namespace reWASDCommon.SupportedControllers
{
    internal class Keyboard : Base.SupportedPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Keyboard;

        public override string Icon => "MiniGamepadKeyboard";

        public override string IconBT => null;

        /// <summary>
        /// Each read creates a new group instance and returns its list.
        /// </summary>
        public override List<SupportedKey> Keys => new Groups.KeyboardStandard().Keys;
    }
}
