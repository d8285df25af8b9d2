/*
 * Describes a peripheral whose key list merges the standard, consumer and system keyboard groups.
 * IconBT is null, so serialized output carries null for it.
 */
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Controllers
{
    internal class MaxKeyboard : SupportedPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.MaxKeyboard;
        public override string Icon => "MiniGamepadKeyboard";
        public override string IconBT => null;

        public override List<SupportedKey> Keys
        {
            get
            {
                // Union keeps first-seen order and drops keys equal under SupportedKey's default
                // equality, so a key found in several groups appears once; each read builds new
                // groups and a new list.
                var keys = new KeyboardStandard().Keys
                .Union(new KeyboardConsumer().Keys)
                .Union(new KeyboardSystem().Keys);
                return keys.ToList();
            }
        }
    }
}
