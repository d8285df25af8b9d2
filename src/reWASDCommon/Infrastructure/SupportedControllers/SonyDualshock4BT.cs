/*
 * Describes the Bluetooth PlayStation 4 pad by inheriting SonyDualshock4USB and overriding only
 * ControllerType and ServiceControllerType; every other member, including buttons and icons, comes
 * unchanged from that base class.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    class SonyDualshock4BT : SonyDualshock4USB
    {
        public override ControllerType ControllerType => ControllerType.CONTROLLER_DUALSHOCK4_BT;

        public override uint ServiceControllerType
        {
            get { return 24; }
        }
    }
}
