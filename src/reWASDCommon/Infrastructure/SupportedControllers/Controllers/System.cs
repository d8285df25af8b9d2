/*
 * Describes a System peripheral that exposes keys rather than buttons. Three entries are picked
 * from the scan code table by index and merged with the standard keyboard key set into a list that
 * is rebuilt on each read.
 */
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using KeyboardStandard = reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups.KeyboardStandard;

namespace reWASDCommon.Infrastructure.SupportedControllers.Controllers
{
    internal class System : SupportedPeripheral
    {
        public override ControllerType ControllerType => ControllerType.System;
        public override uint ServiceControllerType => SupportedControllerList.SERVICE_CONTROLLER_TYPE_SYSTEM;

        public override string Icon => "MiniGamepadPlain";
        /// <summary>
        /// Null means this device has no Bluetooth icon.
        /// </summary>
        public override string? IconBT => null;
        /// <summary>
        /// Union drops a standard keyboard key only if it equals one of the three leading entries
        /// under SupportedKey's own equality; otherwise both stay, with the three picked keys
        /// first.
        /// </summary>
        public override List<SupportedKey> Keys => new List<SupportedKey>()
                                                    {
                                                        new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[222], "IcoKeyboard"),
                                                        new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[223], "IcoKeyboard"),
                                                        new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[227], "IcoKeyScanCodeWake")
                                                    }
                                                    .Union(new KeyboardStandard().Keys)
                                                    .ToList();
    }
}
