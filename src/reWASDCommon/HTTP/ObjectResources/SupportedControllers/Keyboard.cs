/*
 * Describes the keyboard as a peripheral with no button map, exposing its key list from the
 * standard keyboard layout instead.
 */
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using System.Collections.Generic;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    internal class Keyboard: SupportedPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Keyboard;
        public override string Icon => "MiniGamepadKeyboard";
        public override string IconBT => null;

        /// <summary>
        /// Each read creates a new KeyboardStandard and returns that instance's Keys list.
        /// </summary>
        public override List<SupportedKey> Keys => new KeyboardStandard().Keys;
    }
}
