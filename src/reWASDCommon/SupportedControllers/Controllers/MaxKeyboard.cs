/*
 * Describes a keyboard peripheral whose key list merges the standard, consumer and system keyboard
 * groups.
 */
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;

namespace reWASDCommon.SupportedControllers.Controllers
{
    class MaxKeyboard : SupportedPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.MaxKeyboard;
        public override string Icon => "MiniGamepadKeyboard";
        public override string IconBT => null;
        /// <summary>
        /// Each read builds fresh groups and a new list; Union keeps first occurrences in that
        /// order and drops any later key that compares equal.
        /// </summary>
        public override List<SupportedKey> Keys => new KeyboardStandard().Keys
                                                        .Union(new KeyboardConsumer().Keys)
                                                        .Union(new KeyboardSystem().Keys)
                                                        .ToList();
    }
}
