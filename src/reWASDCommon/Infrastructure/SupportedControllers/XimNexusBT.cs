/*
 * Bluetooth variant of the Nexus model: it keeps the USB model's picture and button table and
 * changes only the type codes and icon names.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{

    internal class XimNexusBT : XimNexusUSB
    {

        public override ControllerType ControllerType => ControllerType.XimNexusBT;
        public override uint ServiceControllerType => 2;

        public override string Icon => "MiniGamepadXimNexus";
        public override string IconBT => "MiniGamepadXimNexusBluetooth";

    }

}
