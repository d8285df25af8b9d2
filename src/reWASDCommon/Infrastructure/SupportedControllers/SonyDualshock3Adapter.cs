/*
 * Describes the adapter variant of the PlayStation 3 pad by inheriting SonyDualshock3 whole and
 * overriding only its two type codes, so its buttons, icons and picture stay identical.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    class SonyDualshock3Adapter : SonyDualshock3
    {
        public override ControllerType ControllerType => ControllerType.CONTROLLER_DUALSHOCK3_ADAPTER;

        public override uint ServiceControllerType
        {
            get { return 22; }
        }
    }
}
